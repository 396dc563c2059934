/*
 * Prepares and stores a hotel booking held in an IBE object at its summary step. It normalises
 * billing and guest fields, checks required fields and mandatory meal plans, decides whether an
 * online payment step is needed, fetches a card token, and undoes a booking whose payment was
 * abandoned. Insert_Buchung is the main write path: it runs Check_NullWerte and
 * Check_VerpflegungPflicht first, then checks availability. It then inserts the RESERVIERUNG,
 * RESERVIERUNG_PREISE, RESERVIERUNG_GAST and RESERVIERUNG_EXTRALEISTUNG rows inside one
 * TransactionScope. Check_Pflichtfelder trims the billing strings, so it relies on Check_NullWerte
 * having replaced nulls first. The class holds no state between calls; all booking data travels in
 * and out through the IBE argument, and most methods log caught exceptions through
 * Write_ProtokollFehler.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.IBE.V4.Konfiguration;
using IxneDex.Database;
using IxneDex.Translation.IBE;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Transactions;

namespace IxneDex.BusinessLayer.IBE.V4
{
    /// <summary>
    /// The class has no fields. Each method creates its own Functions and, where needed,
    /// SqlFunctions helpers, so calls are independent and can run in any order apart from the
    /// precondition noted on Check_Pflichtfelder.
    /// </summary>
    public class ZusammenfassungFunctions
    {
        /// <summary>
        /// Undoes a booking whose payment was cancelled. It releases availability and flags every
        /// matching reservation row as processed, then restores any voucher amount that was
        /// charged. Exceptions are logged and swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void Delete_Buchung(IBE IBE_Temp)
        {
            // Functions is created outside the try block so the catch block can still use it for
            // logging.
            var functions = new Functions();
            var db = new SqlFunctions();

            try
            {
                //Reservierung loeschen (bearbeitet auf true setzen, falls Storno oder änderbar auf false setzen)
                var reservierungAlten = functions.Get_ReservierungAltV4(IBE_Temp.sResNr, IBE_Temp.sHotelId, "", "", true);
                // The lookup is keyed by the booking's reservation number and hotel. A null result
                // means there is nothing to undo, and the method goes straight to the voucher
                // step.
                if (reservierungAlten != null)
                {
                    // The loop re-queries instead of walking a list. Each pass flags one row as
                    // BEARBEITET, and the next Get_ReservierungAltV4 call must return another
                    // unprocessed row or a record whose Id is Guid.Empty, which ends the loop.
                    while (reservierungAlten.Id != Guid.Empty)
                    {
                        // Availability is released before the row is flagged, using the record
                        // just loaded, so the counts freed belong to exactly this reservation.
                        functions.Set_VerfuegbarkeitBuchungBearbeitet(reservierungAlten);
                        // The bool is concatenated as text, so the column receives the string
                        // True. The ID comes from the loaded record's Guid, not from user input.
                        string sSql = "update RESERVIERUNG set BEARBEITET='" + true + "' where ID='" + reservierungAlten.Id + "'";
                        db.Save_DataToDatabase(sSql, true);
                        // The next row is fetched before the protocol entry is written, but the
                        // entry still records sSql, the statement for the row just processed.
                        reservierungAlten = functions.Get_ReservierungAltV4(IBE_Temp.sResNr, IBE_Temp.sHotelId, "", "", true);
                        // Each processed row gets its own protocol entry, tagged with the
                        // booking's reservation number rather than the row id.
                        functions.Write_ProtokollDaten(null, null, "BEARBEITEN (Zahlung abgebrochen)", "Reservierung", GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sResNr, sSql);
                    }
                }
                //Gutschein zurücksetzen
                if (IBE_Temp.sGutscheinNr != null && IBE_Temp.dGutscheinBetrag > 0)
                {
                    // The V4 voucher class is named in full to tell it apart from other
                    // VoucherFunctions types. The guard above limits this to a voucher number with
                    // a positive applied amount.
                    var functionsGutschein = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.VoucherFunctions();
                    // Hands back the same amount that Insert_Buchung charged through
                    // Set_GutscheinZahlung, so the voucher balance is restored by that value.
                    functionsGutschein.Delete_GutscheinZahlung(IBE_Temp.sHotelId, IBE_Temp.sGutscheinNr, IBE_Temp.dGutscheinBetrag);
                }
            }
            catch (Exception ex)
            {
                // Errors end the undo at the failing step. Rows already flagged stay flagged, and
                // the voucher is not restored if the failure came earlier.
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Decides whether the booking must go through an online payment step and, if so, prepares
        /// the provider's payment page or order on IBE_Temp. Returns false when a valid voucher
        /// covers the whole amount due, when no usable payment interface demands payment, or on any
        /// exception. bInlineIframe, bHeader and bOnePage only reach the Concardis order.
        /// </summary>
        public bool Check_ZahlungPflicht(IBE IBE_Temp, bool bInlineIframe, bool bHeader, bool bOnePage)
        {
            var functions = new Functions();

            try
            {
                // The amount due is computed only when a voucher is present without a voucher
                // error. Without a voucher the method goes straight to the payment interfaces,
                // whatever the price.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                {
                    // Accumulates, for each active booking's selected room, meals, extras and
                    // either the deposit or the full room price. The voucher is then subtracted
                    // once.
                    double dGesamtpreis = 0;
                    // Makes sure the voucher is subtracted only once across all bookings, right
                    // after the first selected room has been priced.
                    bool bGutscheinAbgezogen = false;
                    if (IBE_Temp.L_BZ != null)
                    {
                        for (int iIndexBzTotal = 0; iIndexBzTotal < IBE_Temp.L_BZ.Count; iIndexBzTotal++)
                        {
                            if (IBE_Temp.L_BZ[iIndexBzTotal].bAktiv)
                            {
                                if (IBE_Temp.L_BZ[iIndexBzTotal].L_Z != null)
                                {
                                    for (int iIndexZi = 0; iIndexZi < IBE_Temp.L_BZ[iIndexBzTotal].L_Z.Count; iIndexZi++)
                                    {
                                        // Only the room whose index matches sZiAuswahl counts.
                                        // Check_Eingaben with -1 and Get_Integer turn the
                                        // selection text into an index, so with "1" only L_Z[1] is
                                        // priced.
                                        if (iIndexZi == functions.Get_Integer(functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBzTotal].sZiAuswahl, true, -1)))
                                        {
                                            if (IBE_Temp.L_BZ[iIndexBzTotal].L_V != null)
                                            {
                                                for (int iIndexV = 0; iIndexV < IBE_Temp.L_BZ[iIndexBzTotal].L_V.Count; iIndexV++)
                                                {
                                                    // A mandatory meal plan is added even when the guest
                                                    // did not tick it. An unticked optional plan adds
                                                    // nothing.
                                                    if ((IBE_Temp.L_BZ[iIndexBzTotal].L_V[iIndexV].bAktiv) || (IBE_Temp.L_BZ[iIndexBzTotal].L_V[iIndexV].bBuchungPflicht))
                                                    {
                                                        dGesamtpreis += IBE_Temp.L_BZ[iIndexBzTotal].L_V[iIndexV].dPreis;
                                                    }
                                                }
                                            }
                                            if (IBE_Temp.L_BZ[iIndexBzTotal].L_E != null)
                                            {
                                                for (int iIndexE = 0; iIndexE < IBE_Temp.L_BZ[iIndexBzTotal].L_E.Count; iIndexE++)
                                                {
                                                    if (IBE_Temp.L_BZ[iIndexBzTotal].L_E[iIndexE].iMenge > 0)
                                                    {
                                                        // An extra counts price times quantity, so 2 × 15
                                                        // adds 30. Zero or negative quantities are ignored,
                                                        // the same rule Get_GesamtpreisExtraleistung uses
                                                        // for the stored extra total.
                                                        dGesamtpreis += IBE_Temp.L_BZ[iIndexBzTotal].L_E[iIndexE].dPreis * IBE_Temp.L_BZ[iIndexBzTotal].L_E[iIndexE].iMenge;
                                                    }
                                                }
                                            }
                                            // A guaranteed room with a positive deposit
                                            // contributes only the deposit, the part charged now.
                                            // Any other room contributes its full price.
                                            if (IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].bGarantie && IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dAnzahlung > 0)
                                            {
                                                // In percent mode, and always for hot deals,
                                                // dAnzahlung is a percentage of the room price. A
                                                // price of 500 with dAnzahlung 20 adds 500 / 100 ×
                                                // 20 = 100.
                                                if ((IBE_Temp.enumAnzArt == Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent) || (IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].enumAngebotArt == EnumAngebotArt.HotDeal))
                                                {
                                                    // The discounted price is used whenever it is
                                                    // positive, the same rule Insert_Buchung applies to
                                                    // GESAMTPREIS_UEBERNACHTUNG.
                                                    if (IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dGesamtpreisRabatt > 0)
                                                    {
                                                        dGesamtpreis = dGesamtpreis + ((IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dGesamtpreisRabatt / 100) * IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dAnzahlung);
                                                    }
                                                    else
                                                    {
                                                        dGesamtpreis = dGesamtpreis + ((IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dGesamtpreis / 100) * IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dAnzahlung);
                                                    }
                                                }
                                                else
                                                {
                                                    // In the other deposit mode dAnzahlung is a fixed
                                                    // amount and is added unchanged; a deposit of 50
                                                    // adds 50 whatever the room price.
                                                    dGesamtpreis = dGesamtpreis + IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dAnzahlung;
                                                }
                                            }
                                            else
                                            {
                                                // Without a guarantee deposit the full room price is
                                                // due, again taking the discounted total when it is
                                                // positive.
                                                if (IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dGesamtpreisRabatt > 0)
                                                {
                                                    dGesamtpreis = dGesamtpreis + (IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dGesamtpreisRabatt);
                                                }
                                                else
                                                {
                                                    dGesamtpreis = dGesamtpreis + (IBE_Temp.L_BZ[iIndexBzTotal].L_Z[iIndexZi].dGesamtpreis);
                                                }
                                            }
                                            //Gutschein
                                            if (!bGutscheinAbgezogen && !String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && IBE_Temp.dGutscheinBetrag > 0)
                                            {
                                                dGesamtpreis = dGesamtpreis - IBE_Temp.dGutscheinBetrag;
                                                bGutscheinAbgezogen = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A total at or below zero means the voucher covers everything, so no payment
                    // step is needed. For example, 300 due and a voucher of 300 gives 0, and the
                    // method returns false.
                    if (dGesamtpreis <= 0)
                    {
                        return false;
                    }
                }
                //Schnittstellen
                var modelAllgemein = functions.Get_AktiveSchnittstellen(IBE_Temp.sHotelId);
                // Only the first active interface flag is examined, in the order Six, Concardis,
                // Hobex, Adyen. If that provider is incomplete or inactive, the method returns
                // false without trying the others.
                if (modelAllgemein != null)
                {
                    //-> konfigurierte Schnittstelleneinstellungen überprüfen
                    if (modelAllgemein.bSix)
                    {
                        // Two classes share the name SixFunctions. The Admin one loads the hotel's
                        // stored settings; the IBE.V4.Konfiguration one builds the payment page.
                        // The other providers below follow the same split.
                        var functionsSix = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.SixFunctions();
                        var functionsSixIframe = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.SixFunctions();
                        Six modelSix = functionsSix.Get_Six(IBE_Temp.sHotelId);
                        if (modelSix != null)
                        {
                            // Six is used only when active with all four credentials filled, and
                            // when the provider demands payment or the booking offers or requires
                            // it.
                            if ((modelSix.bAktiv) && (!String.IsNullOrWhiteSpace(modelSix.sBenutzername)) && (!String.IsNullOrWhiteSpace(modelSix.sCustomerId)) && (!String.IsNullOrWhiteSpace(modelSix.sPasswort)) && (!String.IsNullOrWhiteSpace(modelSix.sTerminalId)) && ((modelSix.bZahlungPflicht) || (IBE_Temp.bZahlungOption) || (IBE_Temp.bZahlungPflicht)))
                            {
                                // Create_Iframe takes IBE_Temp by ref and writes the payment page
                                // data into it before true is returned.
                                functionsSixIframe.Create_Iframe(ref IBE_Temp, modelSix);
                                return true;
                            }
                        }
                    }
                    else if (modelAllgemein.bConcardis)
                    {
                        var functionsConcardis = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.ConcardisFunctions();
                        var functionsConcardisIframe = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.ConcardisFunctions();
                        Admin.Schnittstellen.WeitereSysteme.Concardis modelConcardis = functionsConcardis.Get_Concardis(IBE_Temp.sHotelId);
                        if (modelConcardis != null)
                        {
                            // Concardis needs only a merchant id and an API key. Both are copied
                            // onto the booking before the order is created, so later steps can
                            // read them from IBE_Temp.
                            if ((modelConcardis.bAktiv) && (!String.IsNullOrWhiteSpace(modelConcardis.sMerchantId)) && (!String.IsNullOrWhiteSpace(modelConcardis.sApiKey)) && ((modelConcardis.bZahlungPflicht) || (IBE_Temp.bZahlungOption) || (IBE_Temp.bZahlungPflicht)))
                            {
                                IBE_Temp.sConcardisApiKey = modelConcardis.sApiKey;
                                IBE_Temp.sConcardisMerchantId = modelConcardis.sMerchantId;
                                // The three display flags of this method reach only this call,
                                // which shapes the order for inline, header or one-page display.
                                functionsConcardisIframe.Create_Order(ref IBE_Temp, modelConcardis, bInlineIframe, bHeader, bOnePage);
                                return true;
                            }
                        }
                    }
                    else if (modelAllgemein.bHobex)
                    {
                        var functionsHobex = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.HobexFunctions();
                        var functionsHobexIframe = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.HobexFunctions();
                        Admin.Schnittstellen.WeitereSysteme.Hobex modelHobex = functionsHobex.Get_Hobex(IBE_Temp.sHotelId);
                        if (modelHobex != null)
                        {
                            // Hobex needs a bearer and an entity id, plus the same demand for
                            // payment as the other providers.
                            if ((modelHobex.bAktiv) && (!String.IsNullOrWhiteSpace(modelHobex.sBearer)) && (!String.IsNullOrWhiteSpace(modelHobex.sEntityId)) && ((modelHobex.bZahlungPflicht) || (IBE_Temp.bZahlungOption) || (IBE_Temp.bZahlungPflicht)))
                            {
                                functionsHobexIframe.Create_Iframe(ref IBE_Temp, modelHobex);
                                return true;
                            }
                        }
                    }
                    else if (modelAllgemein.bAdyen)
                    {
                        var functionsAdyen = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.AdyenFunctions();
                        var functionsAdyenIframe = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.AdyenFunctions();
                        Adyen modelAdyen = functionsAdyen.Get_Adyen(IBE_Temp.sHotelId);
                        if (modelAdyen != null)
                        {
                            // Adyen needs only an active configuration with a merchant id. Unlike
                            // the other providers, no payment page is prepared here; true only
                            // tells the caller that payment is needed.
                            if ((modelAdyen.bAktiv) && (!String.IsNullOrWhiteSpace(modelAdyen.sMerchantId)))
                            {
                                if ((modelAdyen.bZahlungPflicht) || (IBE_Temp.bZahlungOption) || (IBE_Temp.bZahlungPflicht))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }

                // Reached when no interface is active, the chosen one is unusable, or no side
                // demands payment.
                return false;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // An exception is logged and treated as "no payment step".
                return false;
            }
        }

        /// <summary>
        /// Replaces null billing strings with empty strings and normalises guest data, changing and
        /// returning the same IBE instance. Special requests and guest names are cleared of nulls,
        /// and birth dates are normalised, only for active bookings. Check_Pflichtfelder needs this
        /// to have run first, because it calls Trim on the billing strings. Insert_Buchung calls it
        /// as its first step.
        /// </summary>
        public IBE Check_NullWerte(IBE IBE_Temp)
        {
            var functions = new Functions();

            try
            {
                if (IBE_Temp.sReEmail == null)
                {
                    // An empty string, not null, is what the later Trim calls and the SQL built by
                    // Insert_Buchung expect for each billing field.
                    IBE_Temp.sReEmail = "";
                }
                if (IBE_Temp.sReFax == null)
                {
                    IBE_Temp.sReFax = "";
                }
                if (IBE_Temp.sReFirma == null)
                {
                    IBE_Temp.sReFirma = "";
                }
                if (IBE_Temp.sReNachname == null)
                {
                    IBE_Temp.sReNachname = "";
                }
                if (IBE_Temp.sReOrt == null)
                {
                    IBE_Temp.sReOrt = "";
                }
                if (IBE_Temp.sRePlz == null)
                {
                    IBE_Temp.sRePlz = "";
                }
                if (IBE_Temp.sReStrasse == null)
                {
                    IBE_Temp.sReStrasse = "";
                }
                if (IBE_Temp.sReTelefon == null)
                {
                    IBE_Temp.sReTelefon = "";
                }
                if (IBE_Temp.sReTitel == null)
                {
                    IBE_Temp.sReTitel = "";
                }
                if (IBE_Temp.sReVorname == null)
                {
                    IBE_Temp.sReVorname = "";
                }

                if (IBE_Temp.L_BZ != null)
                {
                    for (int iIndexBZ = 0; iIndexBZ < IBE_Temp.L_BZ.Count; iIndexBZ++)
                    {
                        // Inactive bookings are left as they are; Insert_Buchung skips them too.
                        if (IBE_Temp.L_BZ[iIndexBZ].bAktiv)
                        {
                            if (IBE_Temp.L_BZ[iIndexBZ].sSonderwuensche == null)
                            {
                                IBE_Temp.L_BZ[iIndexBZ].sSonderwuensche = "";
                            }
                            if (IBE_Temp.L_BZ[iIndexBZ].L_G != null)
                            {
                                for (int iIndexG = 0; iIndexG < IBE_Temp.L_BZ[iIndexBZ].L_G.Count; iIndexG++)
                                {
                                    // Guest names must be non-null because Insert_Buchung passes
                                    // them to Check_Eingaben for RESERVIERUNG_GAST.
                                    if (IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sNachname == null)
                                    {
                                        IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sNachname = "";
                                    }
                                    if (IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sVorname == null)
                                    {
                                        IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sVorname = "";
                                    }
                                    // After this block a birth date is either empty or in
                                    // dd.MM.yyyy form.
                                    if (IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum == null)
                                    {
                                        IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum = "";
                                    }
                                    else if (IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum != "")
                                    {
                                        DateTime dtDatum = DateTime.MinValue;
                                        // Parsing uses the current culture. Text that does not
                                        // parse, such as "abc", is cleared rather than stored raw.
                                        if (DateTime.TryParse(IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum, out dtDatum))
                                        {
                                            // A parsed value equal to DateTime.MinValue is treated
                                            // as no date and cleared.
                                            if (dtDatum != DateTime.MinValue)
                                            {
                                                // A fixed day.month.year layout means
                                                // RESERVIERUNG_GAST receives one format whatever
                                                // form the guest typed.
                                                IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum = dtDatum.ToString("dd.MM.yyyy");
                                            }
                                            else
                                            {
                                                IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum = "";
                                            }
                                        }
                                        else
                                        {
                                            IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum = "";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Returns the same instance it received; Insert_Buchung assigns it back to its ref
                // parameter.
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows after logging, so Insert_Buchung's own catch reports the failure and
                // returns false.
                throw;
            }
        }

        /// <summary>
        /// Returns false when a billing field is blank while both its PF and SB flags are set, or
        /// when a required booking guarantee is missing; otherwise returns true. Expects non-null
        /// billing strings as produced by Check_NullWerte. Any exception is logged and rethrown.
        /// </summary>
        public bool Check_Pflichtfelder(IBE IBE_Temp)
        {
            var functions = new Functions();

            try
            {
                //Garantie Zimmeranfrage
                bool bGarantieCheck = false;
                // bGarantieCheck becomes true if any active booking's selected room demands a
                // guarantee or is a hot deal.
                if (IBE_Temp.L_BZ != null)
                {
                    for (int iIndexBz = 0; iIndexBz < IBE_Temp.L_BZ.Count; iIndexBz++)
                    {
                        if ((IBE_Temp.L_BZ[iIndexBz].bAktiv) && (IBE_Temp.L_BZ[iIndexBz].L_Z != null))
                        {
                            for (int iIndexZi = 0; iIndexZi < IBE_Temp.L_BZ[iIndexBz].L_Z.Count; iIndexZi++)
                            {
                                // This converts sZiAuswahl with Convert.ToInt32. A null string
                                // gives 0, so the first room is checked, while non-numeric text
                                // throws FormatException and reaches the catch block.
                                if (iIndexZi == Convert.ToInt32(IBE_Temp.L_BZ[iIndexBz].sZiAuswahl))
                                {
                                    if (IBE_Temp.L_BZ[iIndexBz].L_Z[iIndexZi].bGarantie || IBE_Temp.L_BZ[iIndexBz].L_Z[iIndexZi].enumAngebotArt == EnumAngebotArt.HotDeal)
                                    {
                                        bGarantieCheck = true;
                                    }
                                }
                            }
                        }
                    }
                }

                // A field fails only when its text is blank after trimming and both its PF and SB
                // flags are true. With either flag off, an empty field passes.
                if ((IBE_Temp.sReEmail.Trim() == "") && (IBE_Temp.bEmailPF) && (IBE_Temp.bEmailSB)) { return false; }
                if ((IBE_Temp.sReFax.Trim() == "") && (IBE_Temp.bFaxPF) && (IBE_Temp.bFaxSB)) { return false; }
                if ((IBE_Temp.sReFirma.Trim() == "") && (IBE_Temp.bFirmaPF) && (IBE_Temp.bFirmaSB)) { return false; }
                if ((IBE_Temp.sReNachname.Trim() == "") && (IBE_Temp.bNachnamePF) && (IBE_Temp.bNachnameSB)) { return false; }
                if ((IBE_Temp.sReOrt.Trim() == "") && (IBE_Temp.bOrtPF) && (IBE_Temp.bOrtSB)) { return false; }
                if ((IBE_Temp.sRePlz.Trim() == "") && (IBE_Temp.bPlzPF) && (Convert.ToBoolean(IBE_Temp.bPlzSB))) { return false; }
                if ((IBE_Temp.sReStrasse.Trim() == "") && (IBE_Temp.bStrassePF) && (IBE_Temp.bStrasseSB)) { return false; }
                if ((IBE_Temp.sReTelefon.Trim() == "") && (IBE_Temp.bTelefonPF) && (IBE_Temp.bTelefonSB)) { return false; }
                if ((IBE_Temp.sReTitel.Trim() == "") && (IBE_Temp.bTitelPF) && (IBE_Temp.bTitelSB)) { return false; }
                if ((IBE_Temp.sReVorname.Trim() == "") && (IBE_Temp.bVornamePF) && (IBE_Temp.bVornameSB)) { return false; }
                // A guarantee is required only when the licence includes it, payment is not
                // already mandatory, and a selected room needs one. A defined EnumBuchungsgarantie
                // value or a non-blank card transaction id satisfies it.
                if ((IBE_Temp.bLizenzGarantie) && (!IBE_Temp.bZahlungPflicht) && (bGarantieCheck == true) && (!Enum.IsDefined(typeof(Allgemein.EnumBuchungsgarantie), IBE_Temp.enumGarantie)) && (string.IsNullOrWhiteSpace(IBE_Temp.sKKTransactionId))) { return false; }
                // All checks passed; the two guarantee inputs are not inspected further here.
                return true;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Exchanges the card transaction id from the inline card form for stored card aliases:
        /// aliasCC goes to sTokenKK and aliasCVV to sTokenKKCvv. For inquiry-only bookings or a
        /// blank id it returns the object unchanged without a request. Any failure is logged and
        /// rethrown.
        /// </summary>
        public IBE Get_Token(IBE IBE_Temp)
        {
            var functions = new Functions();
            try
            {
                // The null test and the whitespace test below together let only a non-blank id
                // through, and only for real bookings.
                if (IBE_Temp.sKKTransactionId != null && !IBE_Temp.bNurAnfrage)
                {
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sKKTransactionId))
                    {
                        // The using block disposes the WebClient after the single request,
                        // including when the request throws.
                        using (WebClient client = new WebClient())
                        {
                            string strUsernameMAC = "YOUR_DATATRANS_MERCHANT_ID";
                            string strPasswordMAC = "YOUR_DATATRANS_PASSWORD";

                            string strCredentialsMAC = String.Format("{0}:{1}", strUsernameMAC, strPasswordMAC);
                            // Basic authentication: merchant id and password joined by a colon,
                            // UTF-8 encoded, then Base64 encoded after the "Basic " prefix.
                            var auth = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(strCredentialsMAC));
                            client.Headers[HttpRequestHeader.Authorization] = auth;
                            client.Headers[HttpRequestHeader.Accept] = "application/json";
                            client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                            // The transaction id is sent as the transactionId query parameter of
                            // the GET request that DownloadString issues.
                            client.QueryString.Add("transactionId", IBE_Temp.sKKTransactionId);
                            client.Encoding = System.Text.Encoding.UTF8;
                            // ServicePointManager is process-wide, so this setting applies to
                            // every later connection in the application, not only to this client.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            try
                            {
                                // The JSON is parsed into a dynamic object, so aliasCVV and
                                // aliasCC are looked up by name at run time through the runtime
                                // binder.
                                dynamic jsonObject = JsonConvert.DeserializeObject(client.DownloadString("https://api.datatrans.com/upp/services/v1/inline/token"));
                                IBE_Temp.sTokenKKCvv = jsonObject.aliasCVV;
                                // The card alias replaces any earlier token on the booking, and
                                // Insert_Buchung stores it in KREDITKARTE_TOKEN_NUMMER.
                                IBE_Temp.sTokenKK = jsonObject.aliasCC;
                            }
                            catch (WebException ex)
                            {
                                // The body of an HTTP error response is read to its end, then the
                                // original WebException is rethrown to the outer catch, which logs
                                // it.
                                using (var rdr = new StreamReader(ex.Response.GetResponseStream()))
                                {
                                    string errorResponse = rdr.ReadToEnd();
                                    throw;
                                }
                            }
                        }
                    }
                }
                return IBE_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Checks each booking for mandatory meal plans of its selected room. Returns false when
        /// such a plan is neither booked nor covered by a higher meal level. Returns true for a
        /// null IBE or booking list, and also when any exception occurs, because exceptions are
        /// swallowed.
        /// </summary>
        private bool Check_VerpflegungPflicht(IBE IBE_Temp)
        {
            var functions = new Functions();
            try
            {
                if ((IBE_Temp != null) && (IBE_Temp.L_BZ != null))
                {
                    var functionsAllgemein = new IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
                    var functionsVerpflegung = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.VerpflegungFunctions();
                    var functionsKinderpreisstufen = new IxneDex.BusinessLayer.Admin.Konfiguration.KinderpreisstufenFunctions();

                    // The hotline flag is passed to the surcharge lookup, which can change which
                    // surcharges come back.
                    bool bHotline = functions.Check_HotlineV4Aktiv(IBE_Temp.sHotelId);

                    functionsAllgemein.Get_Waehrung(IBE_Temp.sHotelId);
                    functionsKinderpreisstufen.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);
                    for (int iIndexBZ = 0; iIndexBZ < IBE_Temp.L_BZ.Count; iIndexBZ++)
                    {
                        // The list is rebuilt for each booking, so one booking's mandatory plans
                        // are never checked against another booking's meal choices.
                        List<Verpflegung> List_VerpflegungPflicht = new List<Verpflegung>();

                        int iErwachseneGesamt = IBE_Temp.L_BZ[iIndexBZ].iAnzErwachsene;
                        if (IBE_Temp.L_BZ[iIndexBZ].L_Z != null)
                        {
                            for (int iIndexZi = 0; iIndexZi < IBE_Temp.L_BZ[iIndexBZ].L_Z.Count; iIndexZi++)
                            {
                                if (iIndexZi == functions.Get_Integer(functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].sZiAuswahl, true, -1)))
                                {
                                    int iErwachseneZimmer = IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].iBelErw;

                                    // Surcharges are looked up for the selected room over that
                                    // booking's arrival and departure dates and in the booking's
                                    // language.
                                    List<HpVpZuschlagDaten> ListHpVpZuschlag = functionsVerpflegung.Get_HpVpZuschlaege(IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].Id, IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].iZuschlagTyp, IBE_Temp.L_BZ[iIndexBZ].sAnreise, IBE_Temp.L_BZ[iIndexBZ].sAbreise, IBE_Temp.sHotelId, IBE_Temp.sSprache, bHotline);
                                    if (ListHpVpZuschlag != null)
                                    {
                                        // Mandatory plans are collected only when the room is not
                                        // part of an arrangement. With ArrId set nothing is added,
                                        // and the booking passes.
                                        if ((IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].ArrId == Guid.Empty))
                                        {
                                            for (int jIndexVp = 0; jIndexVp < ListHpVpZuschlag.Count; jIndexVp++)
                                            {
                                                // Copies id, mapping, name, mandatory flag and meal
                                                // type from each surcharge.
                                                Verpflegung VpPflicht = new Verpflegung
                                                {
                                                    Id = ListHpVpZuschlag[jIndexVp].Id,
                                                    sMap = functions.Check_Eingaben(ListHpVpZuschlag[jIndexVp].sMapping, false, -1),
                                                    sBez = functions.Check_Eingaben(ListHpVpZuschlag[jIndexVp].sBezDe, false, -1),
                                                    bAktiv = false,
                                                    bBuchungPflicht = ListHpVpZuschlag[jIndexVp].bBuchungPflicht,
                                                    enumZuschlagTyp = ListHpVpZuschlag[jIndexVp].enumZuschlagTyp
                                                };
                                                // Only mandatory surcharges enter the list, marked
                                                // active; optional ones are dropped.
                                                if (VpPflicht.bBuchungPflicht)
                                                {
                                                    VpPflicht.bAktiv = true;
                                                    List_VerpflegungPflicht.Add(VpPflicht);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //Check ob verpflichtende Verpflegung gebucht wurde
                        for (int i = 0; i < List_VerpflegungPflicht.Count; i++)
                        {
                            int iTypVerpflegung = (int)List_VerpflegungPflicht[i].enumZuschlagTyp; //FP kann gleich hochgestuft werden
                            if (iTypVerpflegung == 4) //FP gibt es in der Datenbank nicht, nur die anderen 5 Mahlzeiten/Inkl.
                            {
                                // With the level lowered to -1, any active meal plan of any type
                                // counts as covering this mandatory one.
                                iTypVerpflegung = -1;
                            }

                            // A mandatory plan is covered when the booking has any active meal
                            // plan with a higher type number. A mandatory type 1 with an active
                            // plan of type 2 passes without further checks.
                            if ((IBE_Temp.L_BZ[iIndexBZ].L_V.FirstOrDefault(x => ((int)x.enumZuschlagTyp > iTypVerpflegung && x.bAktiv)) == null))
                            {
                                // Without such a higher plan, the mandatory plan itself must
                                // appear in L_V with the same Id and still carry bBuchungPflicht.
                                // Its bAktiv flag is not tested.
                                Verpflegung VpMatch = IBE_Temp.L_BZ[iIndexBZ].L_V.FirstOrDefault(x => x.Id == List_VerpflegungPflicht[i].Id);

                                if (VpMatch == null)
                                {
                                    // The mandatory plan is missing from the booking's meal list,
                                    // so the whole check fails at once without looking at later
                                    // bookings.
                                    return false;
                                }
                                else if (VpMatch.bBuchungPflicht == false)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when all bookings pass, when there was nothing to check, or after a
            // swallowed exception.
            return true;
        }

        /// <summary>
        /// Writes the whole booking to the database and returns true on success. It normalises
        /// nulls, checks mandatory meals, verifies availability and contingent, and charges the
        /// voucher. It then inserts one RESERVIERUNG row per active booking with its daily prices,
        /// guests and extras, and writes the resulting numbers back into the by-ref IBE_Temp. A
        /// given sReservierungsnummer reuses that number and code; bBestimmteReservierungAbrufen
        /// skips the meal check, the general availability check and the sold-out mail.
        /// </summary>
        public bool Insert_Buchung(ref IBE IBE_Temp, string sReservierungsnummer = "", string sReservierungscode = "", bool bVormerkungZahlung = false, bool bBestimmteReservierungAbrufen = false)
        {
            SqlFunctions db = new SqlFunctions();
            var functions = new Functions();

            try
            {
                // Filled by reference by the availability checks; L_Verfuegbarkeiten is later
                // passed to the sold-out notification.
                List<Verfuegbarkeit> L_Verfuegbarkeiten = new List<Verfuegbarkeit>();
                List<Verfuegbarkeit> L_VerfuegbarkeitenKontingent = new List<Verfuegbarkeit>();

                //Check für NullDatum
                IBE_Temp = Check_NullWerte(IBE_Temp);

                //Check ob verpflichtende Verpflegung gebucht wurde
                if (!Check_VerpflegungPflicht(IBE_Temp) && !bBestimmteReservierungAbrufen)
                {
                    functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, "Verpflichtende Verpflegung wurde nicht gebucht", "");
                    // Returning here happens before the transaction scope opens, so nothing has
                    // been written or charged yet.
                    return false;
                }

                // Complete is called only on the success path. Every early return or exception
                // disposes the scope without completing it, so work enlisted in it is rolled back.
                using (var transaction = new TransactionScope())
                {
                    // The general availability check is skipped when a given reservation is
                    // re-fetched, but the contingent check below always runs.
                    if ((bBestimmteReservierungAbrufen == true) || (functions.Check_VerfuegbarkeitenV4(ref L_Verfuegbarkeiten, IBE_Temp) == true)) //verfügbarkeitsprüfung übergeben
                    {
                        if (functions.Check_VerfuegbarkeitenKontingentV4(ref L_VerfuegbarkeitenKontingent, IBE_Temp) == true) //verfügbarkeitsprüfung übergeben
                        {
                            // resGuid is used only to draw a new reservation number; each
                            // RESERVIERUNG row gets its own Guid in g_Res.
                            Guid resGuid = Guid.NewGuid();
                            Guid g_Res = resGuid;

                            int resNr = 0;
                            int resCode = 0;

                            bool bExistiertReservierung = false;
                            // An empty number means a new reservation, with a number drawn from
                            // the database and a code derived from the clock. Otherwise the given
                            // number and code are parsed, and the rows are flagged through
                            // AENDERUNG.
                            if (sReservierungsnummer == "")
                            {
                                resNr = db.Get_NeueReservierungsnnummer(resGuid);
                                // The code is the arithmetic sum of the current year, month, day,
                                // hour, minute, second and millisecond, not a concatenated
                                // timestamp. It therefore exceeds the year by between 2 and 1183.
                                resCode = DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + DateTime.Now.Millisecond;
                            }
                            else
                            {
                                // Get_Integer converts the passed strings. The existing flag is
                                // stored in AENDERUNG and forces ABGEHOLT to true when an
                                // interface is active.
                                resNr = functions.Get_Integer(sReservierungsnummer);
                                resCode = functions.Get_Integer(sReservierungscode);
                                bExistiertReservierung = true;
                            }

                            //Check 0 Werte bzw Null
                            if ((IBE_Temp.sGutscheinNr != null) && (IBE_Temp.dGutscheinBetrag > 0))
                            {
                                // The voucher is charged before any row is written. If
                                // Set_GutscheinZahlung fails, the voucher is dropped from the
                                // booking and bBezahlt is reset, so the rows are stored without
                                // voucher data.
                                var functionsGutschein = new IxneDex.BusinessLayer.IBE.V4.Konfiguration.VoucherFunctions();
                                if (!functionsGutschein.Set_GutscheinZahlung(IBE_Temp.sHotelId, IBE_Temp.sGutscheinNr, IBE_Temp.dGutscheinBetrag))
                                {
                                    IBE_Temp.sGutscheinNr = "";
                                    IBE_Temp.dGutscheinBetrag = 0;
                                    IBE_Temp.bBezahlt = false;
                                }
                            }
                            // A blank source becomes "ixnedex", with the customer source appended
                            // after " - " when present. A non-blank sQuelle is kept as it is.
                            if (functions.Check_Eingaben(IBE_Temp.sQuelle, true, -1) == "")
                            {
                                IBE_Temp.sQuelle = "ixnedex";
                                if (functions.Check_Eingaben(IBE_Temp.sQuelleKunde, true, -1) != "")
                                {
                                    IBE_Temp.sQuelle = IBE_Temp.sQuelle + " - " + IBE_Temp.sQuelleKunde;
                                }
                            }

                            if (IBE_Temp.L_BZ != null)
                            {
                                for (int iIndexBZ = 0; iIndexBZ < IBE_Temp.L_BZ.Count; iIndexBZ++)
                                {
                                    //aktuelle Buchung
                                    if (IBE_Temp.L_BZ[iIndexBZ].bAktiv)
                                    {
                                        if (IBE_Temp.L_BZ[iIndexBZ].DateTime_Buchungsdatum == DateTime.MinValue)
                                        {
                                            // A booking without a booking date gets the current
                                            // time, and that value is written back to the IBE
                                            // object as well as into BUCHUNGSDATUM.
                                            IBE_Temp.L_BZ[iIndexBZ].DateTime_Buchungsdatum = DateTime.Now;
                                        }

                                        if (IBE_Temp.L_BZ[iIndexBZ].L_Z != null)
                                        {
                                            for (int iIndexZi = 0; iIndexZi < IBE_Temp.L_BZ[iIndexBZ].L_Z.Count; iIndexZi++)
                                            {
                                                // Only the selected room of each booking is
                                                // inserted, so each active booking produces at most
                                                // one RESERVIERUNG row.
                                                if (iIndexZi == functions.Get_Integer(functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].sZiAuswahl, true, -1)))
                                                {
                                                    // A new Guid is drawn per room, and the guest and
                                                    // extra rows below are linked to whatever value
                                                    // g_Res holds at that point.
                                                    g_Res = Guid.NewGuid();
                                                    // With an active interface, a new reservation is
                                                    // stored as not yet fetched so the external system
                                                    // can collect it. Without one it counts as already
                                                    // fetched.
                                                    bool bSchnittstelle = functions.Check_SchnittstellenAktiv(IBE_Temp.sHotelId, false, true);
                                                    bool bAbgeholt = !bSchnittstelle;

                                                    // A changed reservation with an interface is marked
                                                    // fetched. ABGEHOLT_AENDERUNG, written as false in
                                                    // that case, carries the pending change instead.
                                                    if ((bExistiertReservierung == true) && (bSchnittstelle == true))
                                                    {
                                                        bAbgeholt = true;
                                                    }

                                                    // The normal room price is the fallback; the
                                                    // positive discounted total below replaces it.
                                                    double dGesamtpreis = IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].dGesamtpreis;
                                                    Guid g_Verpflegung = Guid.Empty;
                                                    double dVerpflegungPreis = 0;
                                                    string sAnredeRechnung = "";
                                                    // The default card expiry is the first of January of
                                                    // the current year, kept when no parsable expiry
                                                    // text is given.
                                                    DateTime dtGueltigBis = new DateTime(DateTime.Now.Year, 1, 1);
                                                    if (IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].dGesamtpreisRabatt > 0)
                                                    {
                                                        dGesamtpreis = IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].dGesamtpreisRabatt;
                                                    }
                                                    //Verpflegung

                                                    if (IBE_Temp.L_BZ[iIndexBZ].L_V != null && IBE_Temp.L_BZ[iIndexBZ].L_V.Count > 0)
                                                    {
                                                        // Only the first meal plan that is active or
                                                        // mandatory is stored, in VERPFLEGUNG_ID and
                                                        // GESAMTPREIS_VERPFLEGUNG; later ones are not
                                                        // recorded on the row.
                                                        for (int iIndexV = 0; iIndexV < IBE_Temp.L_BZ[iIndexBZ].L_V.Count; iIndexV++)
                                                        {
                                                            if (IBE_Temp.L_BZ[iIndexBZ].L_V[iIndexV].bAktiv || IBE_Temp.L_BZ[iIndexBZ].L_V[iIndexV].bBuchungPflicht)
                                                            {
                                                                g_Verpflegung = IBE_Temp.L_BZ[iIndexBZ].L_V[iIndexV].Id;
                                                                dVerpflegungPreis = IBE_Temp.L_BZ[iIndexBZ].L_V[iIndexV].dPreis;
                                                                break;
                                                            }
                                                        }
                                                    }

                                                    //Anrede
                                                    if (IBE_Temp.enumReAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                                                    {
                                                        // Salutation text comes from the translation
                                                        // resources, and any value other than Frau or Herr
                                                        // leaves it empty. The numeric enum value is stored
                                                        // separately in RECHNUNG_ANREDE_ENUM.
                                                        sAnredeRechnung = Beschriftung.Frau;
                                                    }
                                                    else if (IBE_Temp.enumReAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                                                    {
                                                        sAnredeRechnung = Beschriftung.Herr;
                                                    }

                                                    //KK GültigBis
                                                    if ((IBE_Temp.sKKGueltigBis != null) && (IBE_Temp.sKKGueltigBis.Length > 6))
                                                    {
                                                        try
                                                        {
                                                            // sKKGueltigBis is read as a two-digit month, one
                                                            // separator and a four-digit year, and the date
                                                            // becomes the last day of that month; month 02 of a
                                                            // leap year gives day 29. Malformed text is logged
                                                            // and the default is kept.
                                                            dtGueltigBis = new DateTime(Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(3, 4)), Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(0, 2)), DateTime.DaysInMonth(Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(3, 4)), Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(0, 2))));
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                                        }
                                                    }

                                                    //Storno
                                                    if (IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].Stornofrist == DateTime.MinValue)
                                                    {
                                                        // A missing cancellation deadline defaults to the
                                                        // booking's departure date.
                                                        IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].Stornofrist = functions.Get_Datetime(IBE_Temp.L_BZ[iIndexBZ].sAbreise);
                                                    }

                                                    // The RESERVIERUNG row is built by concatenation.
                                                    // Decimal values have commas replaced by dots, so a
                                                    // comma-decimal culture still yields a dotted
                                                    // number. Text fields pass through Check_Eingaben
                                                    // with each column's length limit, and
                                                    // RESERVIERUNGSZUSATZ receives the booking's index
                                                    // in L_BZ.
                                                    string sSql = "insert RESERVIERUNG (ID, VERPFLEGUNG_ID, KATEGORIE_ID, ARRANGEMENT_ID, HOTEL_ID, RESERVIERUNGSNUMMER, RESERVIERUNGSCODE, RESERVIERUNGSZUSATZ, FREMDSYSTEM_RESERVIERUNG_ID, FREMDSYSTEM_RESERVIERUNG_NUMMER, STORNIERT, BEARBEITET, ANREISE, ABREISE, ANZAHL_ERWACHSENE, ANZAHL_KINDER, ALTER_KIND1, ALTER_KIND2, ALTER_KIND3, ALTER_KIND4, ALTER_KIND5, ALTER_KIND6, ALTER_KIND7, ALTER_KIND8, ALTER_KIND9, ALTER_KIND10, BUCHUNGSCODE, WAEHRUNG, GESAMTPREIS_UEBERNACHTUNG, GESAMTPREIS_VERPFLEGUNG, GESAMTPREIS_EXTRALEISTUNG, RECHNUNG_ANREDE, RECHNUNG_VORNAME, RECHNUNG_NACHNAME, RECHNUNG_FIRMA, RECHNUNG_TITEL, RECHNUNG_STRASSE, RECHNUNG_PLZ, RECHNUNG_ORT, RECHNUNG_TELEFON, RECHNUNG_FAX, RECHNUNG_EMAIL, SONDERWUENSCHE, NEWSLETTER, SIX_TRANSACTION_ID, QUELLE, BUCHUNGSDATUM, KREDITKARTE_GUELTIGBIS, KREDITKARTE_INHABER, KREDITKARTE_TOKEN_CVV, KREDITKARTE_TOKEN_NUMMER, RECHNUNG_ANREDE_ENUM, ABGEHOLT, ABGEHOLT_STORNO, RECHNUNG_LAND, KREDITKARTE_TYP, KREDITKARTE_BETRAG, KREDITKARTE_WAEHRUNG, VORAUSZAHLUNG, BUCHUNGSGARANTIE, STORNOFRIST, XML, ANGEBOT_ART, STORNOFRIST_UHRZEIT, GUTSCHEIN_NUMMER, GUTSCHEIN_BETRAG, ABGEHOLT_AENDERUNG, AENDERUNG, BEZAHLT, GARANTIE, ANZAHLUNG, VORMERKUNG_ZAHLUNG, RABATT, SIX_REQUEST_TOKEN, HOBEX_CHECKOUT_ID, HOBEX_TRANSACTION_ID, KREDITKARTE_BETRAG_ZIMMER" +
                                                                              ") values ('" + g_Res + "', '" + g_Verpflegung + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].Id + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].ArrId + "', N'" + functions.Check_Eingaben(IBE_Temp.sHotelId, true, 50) + "', '" + resNr + "', '" + resCode + "', '" + iIndexBZ + "', N'" + functions.Check_Eingaben(IBE_Temp.sFremdResId, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sFremdResNr, true, 50) + "', '" + false + "', '" + false + "', '" + functions.Get_Datetime(functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].sAnreise, true, -1)) + "', '" + functions.Get_Datetime(functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].sAbreise, true, -1)) + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAnzErwachsene + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAnzKinder + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK1 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK2 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK3 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK4 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK5 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK6 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK7 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK8 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK9 + "', '" + IBE_Temp.L_BZ[iIndexBZ].iAltK10 + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].sBuCode, true, 50) + "', '" + Convert.ToInt32(IBE_Temp.enumWaehrung) + "', '" + dGesamtpreis.ToString().Replace(",", ".") + "', '" + dVerpflegungPreis.ToString().Replace(",", ".") + "', '" + Get_GesamtpreisExtraleistung(IBE_Temp, iIndexBZ).ToString().Replace(",", ".") + "', N'" + functions.Check_Eingaben(sAnredeRechnung, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReVorname, true, 100) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReNachname, true, 100) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReFirma, true, 200) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReTitel, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReStrasse, true, 200) + "', N'" + functions.Check_Eingaben(IBE_Temp.sRePlz, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReOrt, true, 100) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReTelefon, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReFax, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sReEmail, true, 100) + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].sSonderwuensche, true, -1) + "', '" + IBE_Temp.bNews + "', N'" + functions.Check_Eingaben(IBE_Temp.sSixTransactionId, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sQuelle, true, 50) + "', '" + IBE_Temp.L_BZ[iIndexBZ].DateTime_Buchungsdatum + "', '" + dtGueltigBis + "', N'" + functions.Check_Eingaben(IBE_Temp.sKKInhaber, true, 100) + "', N'" + functions.Check_Eingaben(IBE_Temp.sTokenKKCvv, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sTokenKK, true, 50) + "', '" + Convert.ToInt32(IBE_Temp.enumReAnrede) + "', '" + bAbgeholt + "', '" + !bSchnittstelle + "', '" + Convert.ToInt32(IBE_Temp.enumReLand) + "', N'" + functions.Check_Eingaben(IBE_Temp.sKKTyp, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sKKBetrag, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sKKWaehrung, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].sVorauszahlung, true, 500) + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].sBuchungsgarantie, true, 500) + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].sStornofrist, true, 500) + "', N'" + functions.Check_Eingaben(IBE_Temp.sXml, true, -1) + "', '" + Convert.ToInt32(IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].enumAngebotArt) + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].Stornofrist + "', N'" + functions.Check_Eingaben(IBE_Temp.sGutscheinNr, true, 50) + "', '" + IBE_Temp.dGutscheinBetrag.ToString().Replace(",", ".") + "', '" + !bSchnittstelle + "', '" + bExistiertReservierung + "', '" + IBE_Temp.bBezahlt + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].bGarantie + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].dAnzahlung.ToString().Replace(",", ".") + "', '" + bVormerkungZahlung + "', '" + (IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].sRabatt ?? "").Replace("'", "''") + "', N'" + functions.Check_Eingaben(IBE_Temp.sSixToken, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sHobexCheckoutId, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.sHobexTransactionId, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].sKKBetrag, true, 50) + "')";
                                                    db.Save_DataToDatabase(sSql, true);
                                                    // The protocol entry is keyed by the new row's Guid
                                                    // and keeps the full statement.
                                                    functions.Write_ProtokollDaten(null, null, "ERSTELLEN", "Reservierung", GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, g_Res.ToString(), sSql);

                                                    //Reservierung_Preise
                                                    if (IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].L_P != null)
                                                    {
                                                        for (int iIndexZiPreise = 0; iIndexZiPreise < IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].L_P.Count; iIndexZiPreise++)
                                                        {
                                                            // One RESERVIERUNG_PREISE row is written per entry
                                                            // of L_P, storing its date and normal price, linked
                                                            // to the reservation row just inserted.
                                                            string SqlInsertResPreise = "insert RESERVIERUNG_PREISE (ID, RESERVIERUNG_ID, DATUM, PREIS" +
                                                                  ") values ('" + Guid.NewGuid() + "', '" + g_Res + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].L_P[iIndexZiPreise].Datum + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_Z[iIndexZi].L_P[iIndexZiPreise].dPreisNormal.ToString().Replace(",", ".") + "')";
                                                            db.Save_DataToDatabase(SqlInsertResPreise, true);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //Gäste Buchung

                                        //RESERVIERUNG_GAST
                                        if (IBE_Temp.L_BZ[iIndexBZ].L_G != null)
                                        {
                                            // Each guest row is linked through g_Res. Birth dates
                                            // arrive already normalised to dd.MM.yyyy or empty by
                                            // Check_NullWerte.
                                            for (int iIndexG = 0; iIndexG < IBE_Temp.L_BZ[iIndexBZ].L_G.Count; iIndexG++)
                                            {
                                                string SqlInsertResGast = "";
                                                string sAnrede = "";
                                                if (IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].enumAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                                                {
                                                    sAnrede = Beschriftung.Frau;
                                                }
                                                else if (IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].enumAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                                                {
                                                    sAnrede = Beschriftung.Herr;
                                                }
                                                // The guest salutation follows the same rule as the
                                                // billing salutation: text only for Frau or Herr,
                                                // with the enum number always stored.
                                                SqlInsertResGast = "insert RESERVIERUNG_GAST (ID, RESERVIERUNG_ID, ANREDE, VORNAME, NACHNAME, ANREDE_ENUM, GEBURTSDATUM" +
                                                  ") values ('" + Guid.NewGuid() + "', '" + g_Res + "', N'" + functions.Check_Eingaben(sAnrede, true, 50) + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sVorname, true, 150) + "', N'" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sNachname, true, 150) + "', '" + Convert.ToInt32(IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].enumAnrede) + "', '" + functions.Check_Eingaben(IBE_Temp.L_BZ[iIndexBZ].L_G[iIndexG].sGeburtsdatum, true, 50) + "')";
                                                db.Save_DataToDatabase(SqlInsertResGast, true);
                                            }
                                        }

                                        //Reservierung_Extraleistung
                                        if (IBE_Temp.L_BZ[iIndexBZ].L_E != null)
                                        {
                                            for (int iIndexE = 0; iIndexE < IBE_Temp.L_BZ[iIndexBZ].L_E.Count; iIndexE++)
                                            {
                                                // Extras with zero quantity are not stored, the same
                                                // rule as in the extra price total.
                                                if (IBE_Temp.L_BZ[iIndexBZ].L_E[iIndexE].iMenge > 0)
                                                {
                                                    string SqlInsertResExtra = "insert RESERVIERUNG_EXTRALEISTUNG (ID, RESERVIERUNG_ID, EXTRALEISTUNG_ID, ANZAHL, PREIS, PREISART, EINZELPREIS" +
                                                      ") values ('" + Guid.NewGuid() + "', '" + g_Res + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_E[iIndexE].Id + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_E[iIndexE].iMenge + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_E[iIndexE].dPreis.ToString().Replace(",", ".") + "', '" + Convert.ToInt32(IBE_Temp.L_BZ[iIndexBZ].L_E[iIndexE].enumPreisgestaltung) + "', '" + IBE_Temp.L_BZ[iIndexBZ].L_E[iIndexE].dEinzelpreis.ToString().Replace(",", ".") + "')";
                                                    db.Save_DataToDatabase(SqlInsertResExtra, true);
                                                }
                                            }
                                        }

                                        // Each booking's number is the main number plus its index
                                        // in L_BZ, so main number 1234 with the third booking
                                        // gives 1234-2. The code gets the same suffix.
                                        IBE_Temp.L_BZ[iIndexBZ].sResNr = resNr + "-" + iIndexBZ;
                                        IBE_Temp.L_BZ[iIndexBZ].sResCode = resCode + "-" + iIndexBZ;
                                    }
                                }
                            }

                            //Hauptreservierung
                            IBE_Temp.sResCode = resCode.ToString();
                            // The main booking carries the plain number and code without a suffix,
                            // for the caller to show or use in later lookups.
                            IBE_Temp.sResNr = resNr.ToString();

                            //Check ob Kategorie ausverkauft ist
                            if (bBestimmteReservierungAbrufen == false)
                            {
                                // Only new bookings pass the availability list to the sold-out
                                // notification; re-fetching a given reservation skips it.
                                if (L_Verfuegbarkeiten.FindAll(o => o.ListDatumVerfuegbarkeit.FindAll(p => p.iVerfuegbarkeit <= 0) != null) != null)
                                {
                                    functions.Write_EmailKategorieAusgebuchtV4(IBE_Temp.sHotelId, IBE_Temp.sResNr, L_Verfuegbarkeiten);
                                }
                            }
                            // Marks the transaction for commit; without this call, disposing the
                            // scope rolls everything back.
                            transaction.Complete();
                            return true;
                        }
                        else
                        {
                            functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, "Keine Kontingent-Verfügbarkeiten vorhanden", "");
                            // Contingent failure rolls back the scope, including the rows of any
                            // booking not yet written, since nothing has been inserted at this
                            // point.
                            return false;
                        }
                    }
                    else
                    {
                        // Also reached before any insert, so the scope is disposed with nothing
                        // written.
                        functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, "Keine Verfügbarkeiten vorhanden", "");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Any exception disposes the scope without completing it, then the method logs and
                // returns false rather than rethrowing.
                return false;
            }
        }

        /// <summary>
        /// Sums price times quantity over the extras of L_BZ[iIndex], ignoring entries with
        /// quantity zero or below. For example, 2 × 15 plus 1 × 40 gives 70. Returns 0 for a null
        /// or empty list; any exception is logged and rethrown, which aborts the insert that is
        /// building its SQL.
        /// </summary>
        private double Get_GesamtpreisExtraleistung(IBE IBE_Temp, int iIndex)
        {
            var functions = new Functions();
            try
            {
                double dPreis = 0;
                if (IBE_Temp.L_BZ[iIndex].L_E != null)
                {
                    if (IBE_Temp.L_BZ[iIndex].L_E.Count > 0)
                    {
                        for (int iIndexE = 0; iIndexE < IBE_Temp.L_BZ[iIndex].L_E.Count; iIndexE++)
                        {
                            if (IBE_Temp.L_BZ[iIndex].L_E[iIndexE].iMenge > 0)
                            {
                                dPreis += IBE_Temp.L_BZ[iIndex].L_E[iIndexE].dPreis * IBE_Temp.L_BZ[iIndex].L_E[iIndexE].iMenge;
                            }
                        }
                    }
                }
                // The result is written into GESAMTPREIS_EXTRALEISTUNG after the comma-to-dot
                // replacement in Insert_Buchung.
                return dPreis;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
