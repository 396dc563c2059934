/*
 * Turns the booking state held in an IBE object into reservation records. Insert_Buchung first
 * normalises the input with Check_NullWerte and may enforce mandatory board with
 * Check_VerpflegungPflicht. It then checks room and allotment availability and, inside one
 * TransactionScope, writes one RESERVIERUNG row per active rate plus child rows for nightly
 * prices, guests, extras, gifts and wishes. Delete_Buchung flags a booking's rows as processed and
 * calls the voucher reversal. Check_ZahlungPflicht decides whether an Adyen payment applies, and
 * Get_Token fills sTokenKK and sTokenKKCvv, the fields Insert_Buchung writes into the card token
 * columns. The class keeps no state between calls, and failures are logged through
 * Functions.Write_ProtokollFehler.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using IxneDex.Translation.IBE;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Transactions;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Holds no fields, so an instance carries nothing from one call to the next; each method
    /// creates its own Functions, SqlFunctions and configuration helpers.
    /// </summary>
    public class ZusammenfassungFunctions
    {
        public ZusammenfassungFunctions()
        {
        }

        /// <summary>
        /// Marks every reservation row found under the booking's reservation number and hotel as
        /// processed, one row per loop pass, and then calls the voucher reversal if the booking
        /// carried a voucher. It returns nothing, and errors are only logged, so a caller cannot
        /// tell whether anything was changed.
        /// </summary>
        public void Delete_Buchung(IBE IBE_Temp)
        {
            Functions fctFunctions = new Functions();
            SqlFunctions fctSql = new SqlFunctions();

            try
            {
                // Needs both the reservation number and the hotel id; if either is blank, nothing
                // is touched, not even the voucher.
                if (IBE_Temp != null && !string.IsNullOrWhiteSpace(IBE_Temp.sReservierungsNr) && !string.IsNullOrWhiteSpace(IBE_Temp.sHotelId))
                {
                    // The same lookup is repeated inside the loop, so these arguments must stay
                    // identical in both places or the loop will look at a different set of rows.
                    Reservierung Reservierung_Temp = fctFunctions.Get_ReservierungAltV5(IBE_Temp.sReservierungsNr, IBE_Temp.sHotelId, "", "", true, "", false);

                    if (Reservierung_Temp != null)
                    {
                        // The loop ends only when the repeated lookup returns a reservation whose
                        // Id is Guid.Empty, which depends on the update below changing what
                        // Get_ReservierungAltV5 returns next time. Each pass handles exactly one
                        // row, so a booking split into three rows takes three passes.
                        while (Reservierung_Temp.Id != Guid.Empty)
                        {
                            // Runs before the BEARBEITET flag is written, so the availability
                            // handler still receives the reservation in its unprocessed state.
                            fctFunctions.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp);

                            // true.ToString() yields "True", which SQL Server converts to 1 for a
                            // bit column; the row is addressed by its Guid Id, not by reservation
                            // number.
                            string sStatement = "update RESERVIERUNG set BEARBEITET='" + true.ToString() + "' where ID='" + Reservierung_Temp.Id.ToString() + "'";
                            fctSql.Save_DataToDatabase(sStatement, true);

                            // Fetched before the log entry is written. The log call below still
                            // receives the statement of the row just updated, not of the newly
                            // fetched one.
                            Reservierung_Temp = fctFunctions.Get_ReservierungAltV5(IBE_Temp.sReservierungsNr, IBE_Temp.sHotelId, "", "", true, "", false);

                            // One protocol entry per updated row, keyed by hotel and reservation
                            // number, with the executed SQL text as payload.
                            fctFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN (IBE)", "Reservierung", this.GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, sStatement);
                        }
                    }


                    // Uses the same test that guards Set_GutscheinZahlung in Insert_Buchung. When
                    // that charge fails, Insert_Buchung resets the number to an empty string and
                    // the amount to 0, so such a booking does not reach this branch.
                    if (IBE_Temp.sGutscheinNr != null && IBE_Temp.dGutscheinBetrag > 0)
                    {
                        Konfiguration.VoucherFunctions fctVoucherFunctions = new Konfiguration.VoucherFunctions();

                        fctVoucherFunctions.Delete_GutscheinZahlung(IBE_Temp.sHotelId, IBE_Temp.sGutscheinNr, IBE_Temp.dGutscheinBetrag);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and swallows the exception, so the caller sees a normal return even if some
                // rows were already flagged and others were not.
                fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Decides whether the booking must or may be paid through Adyen.
        /// Konfiguration.AdyenFunctions.Get_Data supplies the amount, and the hotel's licence and
        /// Adyen configuration supply the rest. It returns the possibly replaced IBE object; a
        /// filled sAdyenMerchantId is the outcome that enables payment.
        /// </summary>
        public IBE Check_ZahlungPflicht(IBE IBE_Temp)
        {
            Functions fctFunctions = new Functions();

            try
            {
                // Called first, as in Get_Token and Insert_Buchung, before any configuration or
                // translation lookup runs.
                fctFunctions.Check_Sprache(IBE_Temp.sSprache);

                Konfiguration.AdyenFunctions fctOnlineAdyenFunctions = new Konfiguration.AdyenFunctions();

                // Get_Data may hand back a different object, so the reference is replaced and
                // every later read, including dAdyenBetrag, uses the returned instance.
                IBE_Temp = fctOnlineAdyenFunctions.Get_Data(IBE_Temp);

                // Only a positive amount starts the licence and configuration checks; zero or a
                // negative amount falls through to clearing both payment flags.
                if (IBE_Temp.dAdyenBetrag > 0)
                {
                    // The licence object must exist and have bAdyen set. Otherwise the method
                    // returns at the end with the payment flags exactly as they came in.
                    Admin.MasterLogin.Lizenz Aktivierung = fctFunctions.Get_AktiveSchnittstellen(IBE_Temp.sHotelId);

                    if (Aktivierung != null && Aktivierung.bAdyen)
                    {
                        AdyenFunctions fctAdyenFunctions = new AdyenFunctions();
                        Konfiguration.AdyenFunctions fctWsAdyenFunctions = new Konfiguration.AdyenFunctions();

                        // Per-hotel Adyen settings; a null result skips the merchant assignment in
                        // the same way as an inactive configuration.
                        Adyen Adyen_Temp = fctAdyenFunctions.Get_Adyen(IBE_Temp.sHotelId);

                        // All four parts must hold: configuration present, active, with a
                        // non-blank merchant id, and payment wanted by the hotel (bZahlungPflicht)
                        // or by the booking itself (bZahlungOption or bZahlungPflicht). For
                        // example, an active configuration whose hotel flag is off still passes
                        // when the booking has bZahlungOption set.
                        if (Adyen_Temp != null && Adyen_Temp.bAktiv && !string.IsNullOrWhiteSpace(Adyen_Temp.sMerchantId) && (Adyen_Temp.bZahlungPflicht || IBE_Temp.bZahlungOption || IBE_Temp.bZahlungPflicht))
                        {
                            // Copying the merchant id is the only change this branch makes; the
                            // booking's own payment flags stay untouched.
                            IBE_Temp.sAdyenMerchantId = Adyen_Temp.sMerchantId;

                            // Returns early with the flags unchanged, as they came from the caller
                            // or from Get_Data.
                            return IBE_Temp;
                        }
                    }
                }
                else
                {
                    // With no amount to collect, both the optional and the mandatory payment flags
                    // are cleared, so later steps treat the booking as unpaid. With a positive
                    // amount but no licence or configuration, this branch is skipped and the flags
                    // survive.
                    IBE_Temp.bZahlungOption = false;
                    IBE_Temp.bZahlungPflicht = false;
                }

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Returns the object as it stood when the exception occurred, which may already be
                // the instance returned by Get_Data.
                fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return IBE_Temp;
            }
        }

        /// <summary>
        /// Replaces null text fields with empty strings and rewrites guest birth dates into
        /// dd.MM.yyyy. Insert_Buchung calls it before building its SQL text, so the concatenations
        /// there never meet these fields as null. It changes the passed object in place and also
        /// returns it.
        /// </summary>
        public IBE Check_NullWerte(IBE IBE_Temp)
        {
            Functions fctFunctions = new Functions();

            try
            {
                // Only the booker fields listed here are defaulted. The separate invoice fields
                // (sRechnung*) and the card fields are left as they are.
                if (IBE_Temp.sBestellerEmail == null)
                {
                    IBE_Temp.sBestellerEmail = "";
                }

                if (IBE_Temp.sBestellerFax == null)
                {
                    IBE_Temp.sBestellerFax = "";
                }

                if (IBE_Temp.sBestellerFirma == null)
                {
                    IBE_Temp.sBestellerFirma = "";
                }

                if (IBE_Temp.sBestellerNachname == null)
                {
                    IBE_Temp.sBestellerNachname = "";
                }

                if (IBE_Temp.sBestellerOrt == null)
                {
                    IBE_Temp.sBestellerOrt = "";
                }

                if (IBE_Temp.sBestellerPlz == null)
                {
                    IBE_Temp.sBestellerPlz = "";
                }

                if (IBE_Temp.sBestellerStrasse == null)
                {
                    IBE_Temp.sBestellerStrasse = "";
                }

                if (IBE_Temp.sBestellerTelefon == null)
                {
                    IBE_Temp.sBestellerTelefon = "";
                }

                if (IBE_Temp.sBestellerTitel == null)
                {
                    IBE_Temp.sBestellerTitel = "";
                }

                if (IBE_Temp.sBestellerVorname == null)
                {
                    IBE_Temp.sBestellerVorname = "";
                }

                // A null room list is allowed and leaves the booker defaults as the only change.
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        // Inactive rooms are skipped completely, so their wishes and guest fields
                        // may stay null; Insert_Buchung also ignores inactive rooms.
                        if (IBE_Temp.List_BuchbareZimmer[i].bAktiv)
                        {
                            if (IBE_Temp.List_BuchbareZimmer[i].sSonderwuensche == null)
                            {
                                IBE_Temp.List_BuchbareZimmer[i].sSonderwuensche = "";
                            }

                            if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste != null)
                            {
                                for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Gaeste.Count; j++)
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sNachname == null)
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sNachname = "";
                                    }

                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sVorname == null)
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sVorname = "";
                                    }

                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sEmail == null)
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sEmail = "";
                                    }

                                    // Three outcomes: null becomes an empty string, an empty
                                    // string stays empty, and any other text is parsed and either
                                    // normalised or cleared.
                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum == null)
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum = "";
                                    }
                                    else
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum != "")
                                        {
                                            DateTime DateTime_Geburtstag = DateTime.MinValue;
                                            // DateTime.TryParse uses the current thread culture,
                                            // so the same text can parse differently on servers
                                            // with other regional settings; text that does not
                                            // parse is replaced with an empty string.
                                            if (DateTime.TryParse(IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum, out DateTime_Geburtstag))
                                            {
                                                // A value that parses to DateTime.MinValue is
                                                // treated as no birth date and stored as an empty
                                                // string.
                                                if (DateTime_Geburtstag != DateTime.MinValue)
                                                {
                                                    // For example, an input in yyyy-MM-dd form is
                                                    // rewritten into dd.MM.yyyy. This is the form that
                                                    // reaches the GEBURTSDATUM column of
                                                    // RESERVIERUNG_GAST.
                                                    IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum = DateTime_Geburtstag.ToString("dd.MM.yyyy");
                                                }
                                                else
                                                {
                                                    IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum = "";
                                                }
                                            }
                                            else
                                            {
                                                IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum = "";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Logs and rethrows. Insert_Buchung's outer catch then logs the exception a second
                // time and returns false.
                fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Exchanges a card transaction id for card aliases by calling the payment provider's
        /// inline token service. It stores aliasCC in sTokenKK and aliasCVV in sTokenKKCvv.
        /// Requests that are only inquiries, or that have no transaction id, come back unchanged.
        /// </summary>
        public IBE Get_Token(IBE IBE_Temp)
        {
            Functions fctFunctions = new Functions();

            try
            {
                fctFunctions.Check_Sprache(IBE_Temp.sSprache);

                // Both conditions must hold; for an inquiry (bNurAnfrage) no remote call is made
                // even if a transaction id is present.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKTransactionId) && !IBE_Temp.bNurAnfrage)
                {
                    using (System.Net.WebClient client = new System.Net.WebClient())
                    {
                        // Forms the user:password pair that HTTP Basic authentication expects.
                        string credentials = string.Format("{0}:{1}", "<MERCHANT_ID>", "<API_PASSWORD>");
                        // Basic authentication sends the Base64 of the UTF-8 bytes of
                        // user:password after the word Basic.
                        client.Headers[System.Net.HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(new System.Text.UTF8Encoding().GetBytes(credentials));
                        client.Headers[System.Net.HttpRequestHeader.Accept] = "application/json";
                        client.Headers[System.Net.HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                        // The transaction id goes in the query string, because DownloadString
                        // issues a GET request without a body.
                        client.QueryString.Add("transactionId", IBE_Temp.sKKTransactionId);
                        client.Encoding = Encoding.UTF8;
                        // ServicePointManager.SecurityProtocol is process-wide, so this assignment
                        // affects every later HTTP connection in the same application domain, not
                        // just this client.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

                        try
                        {
                            // The response is parsed into a dynamic JSON object, so a misspelled
                            // or missing property is only found at run time.
                            dynamic dynJson_Response = JsonConvert.DeserializeObject(client.DownloadString("https://api.datatrans.com/upp/services/v1/inline/token"));

                            // A missing property yields null here. The assignment through dynamic
                            // binds at run time, and the token columns in Insert_Buchung then
                            // receive whatever Check_Eingaben makes of that value.
                            IBE_Temp.sTokenKKCvv = dynJson_Response.aliasCVV;
                            IBE_Temp.sTokenKK = dynJson_Response.aliasCC;
                        }
                        catch (WebException e)
                        {
                            var responseText = new System.IO.StreamReader(e.Response.GetResponseStream()).ReadToEnd();
                            // throw; keeps the original WebException and its stack; the outer
                            // catch logs it and rethrows it to the caller once more.
                            throw;
                        }
                    }
                }

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Any failure, network or parsing, reaches the caller after being logged, unlike
                // Check_ZahlungPflicht, which swallows its errors.
                throw;
            }
        }

        /// <summary>
        /// Returns false when a mandatory half or full board supplement would not be covered by the
        /// chosen arrangement, and true otherwise. As a side effect it sets
        /// IBE_Temp.bGarantiePflicht when a chosen rate demands a guarantee. Any exception is
        /// swallowed and yields true, so this check never blocks a booking because of its own
        /// failure.
        /// </summary>
        private bool Check_VerpflegungPflicht(IBE IBE_Temp)
        {
            Functions fctFunctions = new Functions();

            try
            {
                if (IBE_Temp != null && IBE_Temp.List_BuchbareZimmer != null)
                {
                    Admin.Konfiguration.AllgemeinFunctions fctAllgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
                    Konfiguration.VerpflegungFunctions fctVerpflegungFunctions = new Konfiguration.VerpflegungFunctions();
                    Admin.Konfiguration.KinderpreisstufenFunctions fctKinderpreisstufenFunctions = new Admin.Konfiguration.KinderpreisstufenFunctions();

                    // Read once per call and passed to every Get_HpVpZuschlaege call in the loops
                    // below.
                    bool bHotlineV4Aktiv = fctFunctions.Check_HotlineV4Aktiv(IBE_Temp.sHotelId);

                    fctAllgemeinFunctions.Get_Waehrung(IBE_Temp.sHotelId);
                    fctKinderpreisstufenFunctions.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);

                    // For each active booked room, only its first active Zimmer and, per active
                    // arrangement, only the first active rate are considered.
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                    {
                        if (IBE_Temp.List_BuchbareZimmer[i].bAktiv)
                        {
                            // Created once per booked room, outside the arrangement loop, so
                            // mandatory supplements collected for one arrangement are still in the
                            // list when later arrangements of the same room are checked.
                            List<Verpflegung> List_VerpflegungenPflicht = new List<Verpflegung>();

                            // FirstOrDefault on List_Zimmer would throw if that list were null;
                            // the exception lands in the empty catch and the method returns true.
                            Zimmer Zimmer_Temp = IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.FirstOrDefault(x => x.bAktiv);

                            if (Zimmer_Temp != null && Zimmer_Temp.List_RatenArrangement != null)
                            {
                                for (int j = 0; j < Zimmer_Temp.List_RatenArrangement.Count; j++)
                                {
                                    if (Zimmer_Temp.List_RatenArrangement[j].bAktiv && Zimmer_Temp.List_RatenArrangement[j].List_Raten != null)
                                    {
                                        // Arrangements without an active rate contribute nothing,
                                        // neither the guarantee flag nor supplement checks.
                                        Raten Raten_Temp = Zimmer_Temp.List_RatenArrangement[j].List_Raten.FirstOrDefault(x => x.bAktiv);

                                        if (Raten_Temp != null)
                                        {
                                            // Stays Guid.Empty unless the arrangement carries an
                                            // ArrangementId. Only with an empty value are
                                            // supplements added to the mandatory list below.
                                            Guid VerpflegungId = Guid.Empty;

                                            // Always true once Zimmer_Temp was found, because that
                                            // item came from this same list.
                                            if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer != null && IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.Count > 0)
                                            {
                                                if (Zimmer_Temp.List_RatenArrangement[j].ArrangementId != Guid.Empty)
                                                {
                                                    VerpflegungId = Zimmer_Temp.List_RatenArrangement[j].ArrangementId;
                                                }

                                                // Only ever sets the flag to true and never resets
                                                // it, so one rate with a guarantee marks the whole
                                                // booking.
                                                if (Raten_Temp.bGarantie)
                                                {
                                                    IBE_Temp.bGarantiePflicht = true;
                                                }
                                            }

                                            // Supplements are looked up for the room, the
                                            // arrangement's supplement type, the stay dates, the
                                            // hotel and the language.
                                            List<HpVpZuschlagDaten> List_HpVpZuschlaege = fctVerpflegungFunctions.Get_HpVpZuschlaege(Zimmer_Temp.Id, Zimmer_Temp.List_RatenArrangement[j].iZuschlagTyp, IBE_Temp.Anreise, IBE_Temp.Abreise, IBE_Temp.sHotelId, IBE_Temp.sSprache, bHotlineV4Aktiv);

                                            // Skipped when the arrangement has its own
                                            // ArrangementId; such arrangements add no mandatory
                                            // supplements.
                                            if (List_HpVpZuschlaege != null && VerpflegungId == Guid.Empty)
                                            {
                                                for (int k = 0; k < List_HpVpZuschlaege.Count; k++)
                                                {
                                                    Verpflegung Verpflegung_Temp = new Verpflegung
                                                    {
                                                        Id = List_HpVpZuschlaege[k].Id,
                                                        sMapping = fctFunctions.Check_Eingaben(List_HpVpZuschlaege[k].sMapping, false, -1),
                                                        sBezeichnung = fctFunctions.Check_Eingaben(List_HpVpZuschlaege[k].sBezDe, false, -1),
                                                        bAktiv = false,
                                                        bBuchungPflicht = List_HpVpZuschlaege[k].bBuchungPflicht,
                                                        enumZuschlagTyp = List_HpVpZuschlaege[k].enumZuschlagTyp
                                                    };

                                                    // Only supplements flagged bBuchungPflicht are kept,
                                                    // and they are marked active. Optional supplements
                                                    // built in this loop are discarded.
                                                    if (Verpflegung_Temp.bBuchungPflicht)
                                                    {
                                                        Verpflegung_Temp.bAktiv = true;

                                                        List_VerpflegungenPflicht.Add(Verpflegung_Temp);
                                                    }
                                                }
                                            }

                                            // Each mandatory supplement is compared with the
                                            // current arrangement; one failing comparison ends the
                                            // whole check with false.
                                            for (int k = 0; k < List_VerpflegungenPflicht.Count; k++)
                                            {
                                                // Maps the enum value 4 to -1 before comparing, so a
                                                // type-4 supplement only fails when the
                                                // arrangement's type is -1 or lower, or when it has
                                                // no VerpflegungId.
                                                int iZuschlagTyp = (int)List_VerpflegungenPflicht[k].enumZuschlagTyp;

                                                if (iZuschlagTyp == 4)
                                                    iZuschlagTyp = -1;

                                                // Example: a mandatory supplement of type 2 against
                                                // an arrangement with iZuschlagTyp 1 gives 1 <= 2
                                                // and fails; with iZuschlagTyp 3 it passes, provided
                                                // the arrangement has a VerpflegungId.
                                                if (Zimmer_Temp.List_RatenArrangement[j].iZuschlagTyp <= iZuschlagTyp || Zimmer_Temp.List_RatenArrangement[j].VerpflegungId == Guid.Empty)
                                                {
                                                    // Returns immediately, so later rooms are not
                                                    // checked and bGarantiePflicht may be only partly
                                                    // set.
                                                    return false;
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
            catch (Exception)
            {
            }

            // Reached after all rooms pass, when the room list is null, or after a swallowed
            // exception.
            return true;
        }

        /// <summary>
        /// Stores a booking and returns true when at least one reservation row was written and the
        /// transaction was completed; on any failure it returns false. IBE_Temp is passed by ref,
        /// and it is changed in place: defaults, voucher reset, source, dates, wishes, cancellation
        /// deadlines and the reservation numbers it hands back. A non-empty sReservierungsnummer
        /// that converts to a non-zero integer reuses that number and code and forces bAenderung to
        /// true. bReservierungUeberSchnittstelle and bBestimmteReservierungAbrufen relax the board
        /// and availability checks.
        /// </summary>
        public bool Insert_Buchung(ref IBE IBE_Temp, string sReservierungsnummer = "", string sReservierungscode = "", bool bVormerkungZahlung = false, bool bBestimmteReservierungAbrufen = false, bool bReservierungUeberSchnittstelle = true, bool bAenderung = false)
        {
            SqlFunctions fctSql = new SqlFunctions();
            Functions fctFunctions = new Functions();

            try
            {
                // As in the other entry points, this runs before anything reads hotel
                // configuration or uses the Translation labels for salutations.
                fctFunctions.Check_Sprache(IBE_Temp.sSprache);

                // Filled by Check_VerfuegbarkeitenV5 and later passed to
                // Write_EmailKategorieAusgebuchtV5. The allotment list is filled but not read
                // again in this method.
                List<Verfuegbarkeit> List_Verfuegbarkeit = new List<Verfuegbarkeit>();
                List<Verfuegbarkeit> List_KontingentVerfuegbarkeit = new List<Verfuegbarkeit>();

                // Must run before the SQL text is built; if it throws, the outer catch returns
                // false before any transaction starts.
                IBE_Temp = Check_NullWerte(IBE_Temp);

                // Bookings arriving through an interface, and re-fetches of a given reservation,
                // skip the mandatory board check and go straight to availability.
                if (!bReservierungUeberSchnittstelle && !bBestimmteReservierungAbrufen)
                {
                    if (!Check_VerpflegungPflicht(IBE_Temp))
                    {
                        fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, "Verpflichtende Verpflegung wurde nicht gebucht", "");

                        return false;
                    }
                }

                // Every statement from here on runs while this scope is open. An early return or
                // an exception disposes it without Complete, so the ambient transaction is rolled
                // back.
                using (TransactionScope scope = new TransactionScope())
                {
                    // Availability is not checked when a given reservation is re-fetched, so
                    // List_Verfuegbarkeit stays empty in that case.
                    if (!bBestimmteReservierungAbrufen && !fctFunctions.Check_VerfuegbarkeitenV5(ref List_Verfuegbarkeit, IBE_Temp, bReservierungUeberSchnittstelle))
                    {
                        fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, "Keine Verfügbarkeiten vorhanden", "");

                        return false;
                    }

                    // Only bookings with a KontingentId go through the allotment availability
                    // check; for others the whole condition is false.
                    if (IBE_Temp.KontingentId != Guid.Empty && (IBE_Temp.KontingentId == Guid.Empty || !fctFunctions.Check_VerfuegbarkeitenKontingentV5(ref List_KontingentVerfuegbarkeit, IBE_Temp)))
                    {
                        fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, "Keine Kontingent-Verfügbarkeiten vorhanden", "");

                        return false;
                    }

                    // Becomes true as soon as one RESERVIERUNG row has been written; it decides
                    // whether the scope is completed and what the method returns.
                    bool bRueckgabe = false;
                    // Passed to Get_NeueReservierungsnnummer. It is replaced by a fresh Guid for
                    // every rate row written, so child rows use the last value assigned.
                    Guid ReservierungId = Guid.NewGuid();

                    int iReservierungsnummer = 0;
                    int iReservierungscode = 0;

                    // A number string that converts to 0 counts as missing, so "0" and "" both
                    // lead to a newly drawn number.
                    if (sReservierungsnummer == "" || fctFunctions.Get_Integer(sReservierungsnummer) == 0)
                    {
                        // A new reservation number comes from the database, keyed by the Guid
                        // generated above.
                        iReservierungsnummer = fctSql.Get_NeueReservierungsnnummer(ReservierungId);
                        // The code is the sum of the current year, month, day, hour, minute,
                        // second and millisecond, so it exceeds the year by at most
                        // 12+31+23+59+59+999 = 1183. Two bookings can get the same code.
                        iReservierungscode = DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + DateTime.Now.Millisecond;
                    }
                    else
                    {
                        // Reuses the caller's number and code. A code string that does not convert
                        // yields whatever Get_Integer returns for it.
                        iReservierungsnummer = fctFunctions.Get_Integer(sReservierungsnummer);
                        iReservierungscode = fctFunctions.Get_Integer(sReservierungscode);
                        // Forces change mode whenever a number was supplied. bAngebot below then
                        // becomes true regardless of the payment interface.
                        bAenderung = true;
                    }

                    // Charges the voucher inside the transaction scope, before any reservation row
                    // exists.
                    if (IBE_Temp.sGutscheinNr != null && IBE_Temp.dGutscheinBetrag > 0)
                    {
                        Konfiguration.VoucherFunctions fctVoucherFunctions = new Konfiguration.VoucherFunctions();

                        // On failure the voucher is dropped from the booking and the booking is
                        // marked unpaid, so the rows below are written without voucher data.
                        if (!fctVoucherFunctions.Set_GutscheinZahlung(IBE_Temp.sHotelId, IBE_Temp.sGutscheinNr, IBE_Temp.dGutscheinBetrag))
                        {
                            IBE_Temp.sGutscheinNr = "";
                            IBE_Temp.dGutscheinBetrag = 0;
                            IBE_Temp.bBezahlt = false;
                        }
                    }

                    // A blank source, as judged by Check_Eingaben, falls back to "ixnedex".
                    if (fctFunctions.Check_Eingaben(IBE_Temp.sQuelle, true, -1) == "")
                    {
                        IBE_Temp.sQuelle = "ixnedex";
                    }

                    // A customer-specific source is appended, so "ixnedex" with customer source X
                    // becomes "ixnedex - X".
                    if (fctFunctions.Check_Eingaben(IBE_Temp.sQuelleKunde, true, -1) != "")
                    {
                        IBE_Temp.sQuelle = IBE_Temp.sQuelle + " - " + IBE_Temp.sQuelleKunde;
                    }

                    // Only active booked rooms produce rows; an inactive room writes nothing and
                    // gets no reservation number.
                    if (IBE_Temp.List_BuchbareZimmer != null)
                    {
                        for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                        {
                            if (IBE_Temp.List_BuchbareZimmer[i].bAktiv)
                            {
                                // A missing booking date takes the last-change date if there is
                                // one, otherwise the current time.
                                if (IBE_Temp.List_BuchbareZimmer[i].DateTime_Buchungsdatum == DateTime.MinValue)
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[i].DateTime_DatumLetzteAenderung != DateTime.MinValue)
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].DateTime_Buchungsdatum = IBE_Temp.List_BuchbareZimmer[i].DateTime_DatumLetzteAenderung;
                                    }
                                    else
                                    {
                                        IBE_Temp.List_BuchbareZimmer[i].DateTime_Buchungsdatum = DateTime.Now;
                                    }
                                }

                                // Runs after the step above, so a room with neither date ends up
                                // with both set to the same current time.
                                if (IBE_Temp.List_BuchbareZimmer[i].DateTime_DatumLetzteAenderung == DateTime.MinValue)
                                {
                                    IBE_Temp.List_BuchbareZimmer[i].DateTime_DatumLetzteAenderung = IBE_Temp.List_BuchbareZimmer[i].DateTime_Buchungsdatum;
                                }

                                // Walks room types, arrangements and rates, writing one
                                // RESERVIERUNG row per active rate under an active arrangement of
                                // an active room type.
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer != null)
                                {
                                    for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer.Count; j++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].bAktiv)
                                        {
                                            if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement != null)
                                            {
                                                for (int k = 0; k < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement.Count; k++)
                                                {
                                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].bAktiv)
                                                    {
                                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten != null)
                                                        {
                                                            for (int l = 0; l < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten.Count; l++)
                                                            {
                                                                // Two active rates in the same booked room produce
                                                                // two reservation rows with the same number, code
                                                                // and suffix.
                                                                if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].bAktiv)
                                                                {
                                                                    // Each rate row gets its own Guid. The guest, extra,
                                                                    // gift and wish rows after these loops attach to the
                                                                    // last Guid assigned for this booked room.
                                                                    ReservierungId = Guid.NewGuid();

                                                                    // Whether a payment interface is active for the
                                                                    // hotel is asked again for every rate row. The
                                                                    // answer feeds ABGEHOLT, ABGEHOLT_STORNO and
                                                                    // ABGEHOLT_AENDERUNG.
                                                                    bool bZahlung = fctFunctions.Check_SchnittstellenAktiv(IBE_Temp.sHotelId, false, true);
                                                                    // Reduces to !bZahlung || bAenderung. With a payment
                                                                    // interface, a new booking gives false and a change
                                                                    // gives true; without one, it is always true.
                                                                    bool bAngebot = !bZahlung || (bAenderung && bZahlung);

                                                                    // Starts from the rate's total price; the discount
                                                                    // total and the board share below may replace or
                                                                    // reduce it.
                                                                    double GesamtpreisUebernachtung = IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].dGesamtpreis;

                                                                    Guid VerpflegungId = IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].VerpflegungId;
                                                                    double GesamtpreisVerpflegung = 0;
                                                                    string qFremdsystemReservierungId = "";
                                                                    string qFremdsystemReservierungCode = "";
                                                                    // The suffix defaults to the room's position in the
                                                                    // list. This is the same index that is appended to
                                                                    // the room's reservation number and code at the end
                                                                    // of the loop body.
                                                                    int StatuszusatzInt = i;

                                                                    // Only when both number and code were passed in does
                                                                    // the suffix come from the room's external-system
                                                                    // value instead of the list index.
                                                                    if (sReservierungsnummer != "" && sReservierungscode != "")
                                                                    {
                                                                        StatuszusatzInt = IBE_Temp.List_BuchbareZimmer[i].sFremdsystemReservierungsZusatz;
                                                                    }

                                                                    // The room-level external number wins over the
                                                                    // booking-level one; with neither, an empty string
                                                                    // is stored.
                                                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[i].sFremdsystemReservierungsNr))
                                                                    {
                                                                        qFremdsystemReservierungId = IBE_Temp.List_BuchbareZimmer[i].sFremdsystemReservierungsNr;
                                                                    }
                                                                    else if (!string.IsNullOrWhiteSpace(IBE_Temp.sFremdsystemReservierungNr))
                                                                    {
                                                                        qFremdsystemReservierungId = IBE_Temp.sFremdsystemReservierungNr;
                                                                    }

                                                                    // The room-level external code wins, else the
                                                                    // booking's sFremdsystemReservierungId. The result
                                                                    // goes into FREMDSYSTEM_RESERVIERUNG_ID, and the
                                                                    // number above goes into
                                                                    // FREMDSYSTEM_RESERVIERUNG_NUMMER.
                                                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[i].sFremdsystemReservierungsCode))
                                                                    {
                                                                        qFremdsystemReservierungCode = IBE_Temp.List_BuchbareZimmer[i].sFremdsystemReservierungsCode;
                                                                    }
                                                                    else if (!string.IsNullOrWhiteSpace(IBE_Temp.sFremdsystemReservierungId))
                                                                    {
                                                                        qFremdsystemReservierungCode = IBE_Temp.sFremdsystemReservierungId;
                                                                    }

                                                                    // A positive discounted total replaces the normal
                                                                    // total; zero or negative leaves the normal total in
                                                                    // place.
                                                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].dGesamtpreisRabatt > 0)
                                                                    {
                                                                        GesamtpreisUebernachtung = IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].dGesamtpreisRabatt;
                                                                    }

                                                                    // The first board entry of the room that is active
                                                                    // or mandatory sets both the board id and its price,
                                                                    // overriding the arrangement's VerpflegungId.
                                                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen != null && IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen.Count > 0)
                                                                    {
                                                                        for (int m = 0; m < IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen.Count; m++)
                                                                        {
                                                                            if (IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen[m].bAktiv || IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen[m].bBuchungPflicht)
                                                                            {
                                                                                VerpflegungId = IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen[m].Id;
                                                                                GesamtpreisVerpflegung = IBE_Temp.List_BuchbareZimmer[i].List_Verpflegungen[m].dPreis;

                                                                                break;
                                                                            }
                                                                        }
                                                                    }

                                                                    // Without a priced board entry, a board share inside
                                                                    // the rate is split off. Example: total 300,
                                                                    // discounted 270, share 40 gives 230 for the night
                                                                    // and 40 for board.
                                                                    if (GesamtpreisVerpflegung == 0)
                                                                    {
                                                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].dPreisanteilVerpflegung > 0)
                                                                        {
                                                                            GesamtpreisUebernachtung = GesamtpreisUebernachtung - IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].dPreisanteilVerpflegung;
                                                                            GesamtpreisVerpflegung = IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].dPreisanteilVerpflegung;
                                                                        }
                                                                    }

                                                                    // Labels come from the Translation resources in the
                                                                    // language set by Check_Sprache. Any salutation
                                                                    // other than Frau or Herr stores an empty label,
                                                                    // while the enum value is still stored.
                                                                    string qKKAnrede = "";

                                                                    if (IBE_Temp.enumBestellerAnrede == EnumAnrede.Frau)
                                                                    {
                                                                        qKKAnrede = Translation.IBE.Beschriftung.Frau;
                                                                    }
                                                                    else if (IBE_Temp.enumBestellerAnrede == EnumAnrede.Herr)
                                                                    {
                                                                        qKKAnrede = Translation.IBE.Beschriftung.Herr;
                                                                    }

                                                                    string qRechnungAnrede = "";

                                                                    if (IBE_Temp.enumRechnungAnrede == EnumAnrede.Frau)
                                                                    {
                                                                        qRechnungAnrede = Translation.IBE.Beschriftung.Frau;
                                                                    }
                                                                    else if (IBE_Temp.enumRechnungAnrede == EnumAnrede.Herr)
                                                                    {
                                                                        qRechnungAnrede = Translation.IBE.Beschriftung.Herr;
                                                                    }

                                                                    // Default expiry when no usable card date is given:
                                                                    // January 1 of the current year.
                                                                    DateTime dKKGueltigBis = new DateTime(DateTime.Now.Year, 1, 1);

                                                                    // Needs at least seven characters, read as month at
                                                                    // positions 0-1 and a four-digit year at positions
                                                                    // 3-6. The resulting date is the last day of that
                                                                    // month, for example day 30 for month 04.
                                                                    if (IBE_Temp.sKKGueltigBis != null && IBE_Temp.sKKGueltigBis.Length > 6)
                                                                    {
                                                                        try
                                                                        {
                                                                            // Conversion errors such as a non-numeric month or a
                                                                            // month outside 1 to 12 are logged, and the default
                                                                            // date stays in place.
                                                                            dKKGueltigBis = new DateTime(Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(3, 4)), Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(0, 2)), DateTime.DaysInMonth(Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(3, 4)), Convert.ToInt32(IBE_Temp.sKKGueltigBis.Substring(0, 2))));
                                                                        }
                                                                        catch (Exception ex)
                                                                        {
                                                                            fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                                                        }
                                                                    }

                                                                    // A rate without a cancellation deadline gets the
                                                                    // departure date, and this is written back into
                                                                    // IBE_Temp because it is passed by ref.
                                                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].Stornofrist == DateTime.MinValue)
                                                                    {
                                                                        IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].Stornofrist = IBE_Temp.Abreise;
                                                                    }

                                                                    // Booking-level wishes are placed in front of the
                                                                    // room's own wishes, joined by "; ", or used alone
                                                                    // when the room has none.
                                                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sSonderwuensche))
                                                                    {
                                                                        if (!string.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[i].sSonderwuensche))
                                                                        {
                                                                            IBE_Temp.List_BuchbareZimmer[i].sSonderwuensche = IBE_Temp.sSonderwuensche + "; " + IBE_Temp.List_BuchbareZimmer[i].sSonderwuensche;
                                                                        }
                                                                        else
                                                                        {
                                                                            IBE_Temp.List_BuchbareZimmer[i].sSonderwuensche = IBE_Temp.sSonderwuensche;
                                                                        }
                                                                    }

                                                                    // Browser fields stay empty strings when no
                                                                    // BrowserData was sent, so the insert never meets a
                                                                    // null here.
                                                                    string sBrowser = "";
                                                                    string sBrowserName = "";
                                                                    string sBrowserVersion = "";
                                                                    string sBrowserLanguage = "";
                                                                    string sBrowserPlatform = "";
                                                                    string sBrowserUserAgent = "";
                                                                    string sBrowserHeight = "";
                                                                    string sBrowserWidth = "";

                                                                    if (IBE_Temp.BrowserData != null)
                                                                    {
                                                                        sBrowser = IBE_Temp.BrowserData.Browser;
                                                                        sBrowserName = IBE_Temp.BrowserData.BrowserName;
                                                                        sBrowserVersion = IBE_Temp.BrowserData.BrowserVersion;
                                                                        sBrowserLanguage = IBE_Temp.BrowserData.BrowserLanguage;
                                                                        sBrowserPlatform = IBE_Temp.BrowserData.Platform;
                                                                        sBrowserUserAgent = IBE_Temp.BrowserData.UserAgent;
                                                                        sBrowserHeight = IBE_Temp.BrowserData.Height;
                                                                        sBrowserWidth = IBE_Temp.BrowserData.Width;
                                                                    }

                                                                    // The values follow the column list position by
                                                                    // position, so adding or moving a column means
                                                                    // changing both lists in step. Booleans render as
                                                                    // True or False, and decimals have their comma
                                                                    // replaced by a dot, so 12,5 becomes 12.5. Dates use
                                                                    // the current culture's ToString. The RECHNUNG_*
                                                                    // columns take the booker fields, RECHNUNG_2_* take
                                                                    // the sRechnung* fields, and the SIX and HOBEX
                                                                    // columns get empty strings.
                                                                    string sStatement = "insert RESERVIERUNG ("
                                                                    + "ID, "
                                                                    + "VERPFLEGUNG_ID, "
                                                                    + "KATEGORIE_ID, "
                                                                    + "ARRANGEMENT_ID, "
                                                                    + "HOTEL_ID, "
                                                                    + "RESERVIERUNGSNUMMER, "
                                                                    + "RESERVIERUNGSCODE, "
                                                                    + "RESERVIERUNGSZUSATZ, "
                                                                    + "FREMDSYSTEM_RESERVIERUNG_ID, "
                                                                    + "FREMDSYSTEM_RESERVIERUNG_NUMMER, "
                                                                    + "STORNIERT, "
                                                                    + "BEARBEITET, "
                                                                    + "ANREISE, "
                                                                    + "ABREISE, "
                                                                    + "ANZAHL_ERWACHSENE, "
                                                                    + "ANZAHL_KINDER, "
                                                                    + "ALTER_KIND1, "
                                                                    + "ALTER_KIND2, "
                                                                    + "ALTER_KIND3, "
                                                                    + "ALTER_KIND4, "
                                                                    + "ALTER_KIND5, "
                                                                    + "ALTER_KIND6, "
                                                                    + "ALTER_KIND7, "
                                                                    + "ALTER_KIND8, "
                                                                    + "ALTER_KIND9, "
                                                                    + "ALTER_KIND10, "
                                                                    + "BUCHUNGSCODE, "
                                                                    + "WAEHRUNG, "
                                                                    + "GESAMTPREIS_UEBERNACHTUNG, "
                                                                    + "GESAMTPREIS_VERPFLEGUNG, "
                                                                    + "GESAMTPREIS_EXTRALEISTUNG, "
                                                                    + "RECHNUNG_ANREDE, "
                                                                    + "RECHNUNG_VORNAME, "
                                                                    + "RECHNUNG_NACHNAME, "
                                                                    + "RECHNUNG_FIRMA, "
                                                                    + "RECHNUNG_TITEL, "
                                                                    + "RECHNUNG_STRASSE, "
                                                                    + "RECHNUNG_PLZ, "
                                                                    + "RECHNUNG_ORT, "
                                                                    + "RECHNUNG_TELEFON, "
                                                                    + "RECHNUNG_FAX, "
                                                                    + "RECHNUNG_EMAIL, "
                                                                    + "SONDERWUENSCHE, "
                                                                    + "NEWSLETTER, "
                                                                    + "SIX_TRANSACTION_ID, "
                                                                    + "QUELLE, "
                                                                    + "BUCHUNGSDATUM, "
                                                                    + "KREDITKARTE_GUELTIGBIS, "
                                                                    + "KREDITKARTE_INHABER, "
                                                                    + "KREDITKARTE_TOKEN_CVV, "
                                                                    + "KREDITKARTE_TOKEN_NUMMER, "
                                                                    + "RECHNUNG_ANREDE_ENUM, "
                                                                    + "ABGEHOLT, "
                                                                    + "ABGEHOLT_STORNO, "
                                                                    + "RECHNUNG_LAND, "
                                                                    + "KREDITKARTE_TYP, "
                                                                    + "KREDITKARTE_BETRAG, "
                                                                    + "KREDITKARTE_WAEHRUNG, "
                                                                    + "VORAUSZAHLUNG, "
                                                                    + "BUCHUNGSGARANTIE, "
                                                                    + "STORNOFRIST, "
                                                                    + "XML, "
                                                                    + "ANGEBOT_ART, "
                                                                    + "STORNOFRIST_UHRZEIT, "
                                                                    + "GUTSCHEIN_NUMMER, "
                                                                    + "GUTSCHEIN_BETRAG, "
                                                                    + "ABGEHOLT_AENDERUNG, "
                                                                    + "AENDERUNG, "
                                                                    + "BEZAHLT, "
                                                                    + "GARANTIE, "
                                                                    + "ANZAHLUNG, "
                                                                    + "VORMERKUNG_ZAHLUNG, "
                                                                    + "RABATT, "
                                                                    + "SIX_REQUEST_TOKEN, "
                                                                    + "HOBEX_CHECKOUT_ID, "
                                                                    + "HOBEX_TRANSACTION_ID, "
                                                                    + "KREDITKARTE_BETRAG_ZIMMER, "
                                                                    + "RECHNUNG_2_ANREDE, "
                                                                    + "RECHNUNG_2_ANREDE_ENUM, "
                                                                    + "RECHNUNG_2_VORNAME, "
                                                                    + "RECHNUNG_2_NACHNAME, "
                                                                    + "RECHNUNG_2_FIRMA, "
                                                                    + "RECHNUNG_2_STRASSE, "
                                                                    + "RECHNUNG_2_PLZ, "
                                                                    + "RECHNUNG_2_ORT, "
                                                                    + "RECHNUNG_2_LAND, "
                                                                    + "RATE, "
                                                                    + "BROWSER, "
                                                                    + "BROWSER_NAME, "
                                                                    + "BROWSER_VERSION, "
                                                                    + "BROWSER_LANGUAGE, "
                                                                    + "BROWSER_PLATFORM, "
                                                                    + "BROWSER_USERAGENT, "
                                                                    + "BROWSER_HEIGHT, "
                                                                    + "BROWSER_WIDTH, "
                                                                    + "HOTDEAL_GARANTIE, "
                                                                    + "DATUM_LETZTE_AENDERUNG" +
                                                             ") values ('" + ReservierungId + "', '"
                                                                + VerpflegungId + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].Id + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].ArrangementId + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, 50) + "', '"
                                                                + iReservierungsnummer + "', '"
                                                                + iReservierungscode + "', '"
                                                                + StatuszusatzInt + "', N'"
                                                                + fctFunctions.Check_Eingaben(qFremdsystemReservierungCode, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(qFremdsystemReservierungId, true, 50) + "', '"
                                                                + false + "', '"
                                                                + false + "', '"
                                                                + IBE_Temp.Anreise + "', '"
                                                                + IBE_Temp.Abreise + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAnzahlErwachsene + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAnzahlKinder + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind1 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind2 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind3 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind4 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind5 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind6 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind7 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind8 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind9 + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].iAlterKind10 + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBuchungsCode, true, 50) + "', '"
                                                                + (int)IBE_Temp.enumWaehrung + "', '"
                                                                + GesamtpreisUebernachtung.ToString().Replace(",", ".") + "', '"
                                                                + GesamtpreisVerpflegung.ToString().Replace(",", ".") + "', '"
                                                                + Get_GesamtpreisExtraleistung(IBE_Temp, i).ToString().Replace(",", ".") + "', N'"
                                                                + fctFunctions.Check_Eingaben(qKKAnrede, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerVorname, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerNachname, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerFirma, true, 200) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerTitel, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerStrasse, true, 200) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerPlz, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerOrt, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerTelefon, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerFax, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sBestellerEmail, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].sSonderwuensche, true, -1) + "', '"
                                                                + IBE_Temp.bNews + "', N'"
                                                                + "" + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sQuelle, true, 50) + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].DateTime_Buchungsdatum + "', '"
                                                                + dKKGueltigBis + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sKKInhaber, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sTokenKKCvv, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sTokenKK, true, 50) + "', '"
                                                                + (int)IBE_Temp.enumBestellerAnrede + "', '"
                                                                + bAngebot + "', '"
                                                                + !bZahlung + "', '"
                                                                + (int)IBE_Temp.enumBestellerLand + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sKKTyp, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sKKBetrag, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sKKWaehrung, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].sVorauszahlung, true, 500) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].sBuchungsgarantie, true, 500) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].sStornofrist, true, 500) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sXml, true, -1) + "', '"
                                                                + (int)IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].enumAngebotArt + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].Stornofrist + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sGutscheinNr, true, 50) + "', '"
                                                                + IBE_Temp.dGutscheinBetrag.ToString().Replace(",", ".") + "', '"
                                                                + (!bZahlung).ToString() + "', '"
                                                                + bAenderung + "', '"
                                                                + IBE_Temp.bBezahlt + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].bGarantie + "', '"
                                                                + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].dAnzahlung.ToString().Replace(",", ".") + "', '"
                                                                + bVormerkungZahlung + "', '"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].sRabatt, true, -1) + "', N'"
                                                                + "" + "', N'"
                                                                + "" + "', N'"
                                                                + "" + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].sKKBetrag, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(qRechnungAnrede, true, 50) + "', '"
                                                                + (int)IBE_Temp.enumRechnungAnrede + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sRechnungVorname, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sRechnungNachname, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sRechnungFirma, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sRechnungStrasse, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sRechnungPlz, true, 50) + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.sRechnungOrt, true, 50) + "', '"
                                                                + (int)IBE_Temp.enumRechnungLand + "', N'"
                                                                + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].sBezeichnung, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowser, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowserName, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowserVersion, true, 300) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowserLanguage, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowserPlatform, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowserUserAgent, true, 300) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowserHeight, true, 100) + "', N'"
                                                                + fctFunctions.Check_Eingaben(sBrowserWidth, true, 100) + "', '"
                                                                + (int)IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].enumGarantie + "', N'"
                                                                + IBE_Temp.List_BuchbareZimmer[i].DateTime_DatumLetzteAenderung + "')";

                                                                    // The second argument is the same true passed in
                                                                    // every insert and update call in this file.
                                                                    fctSql.Save_DataToDatabase(sStatement, true);
                                                                    // Logged under the new row's Guid rather than the
                                                                    // reservation number, unlike the update log in
                                                                    // Delete_Buchung.
                                                                    fctFunctions.Write_ProtokollDaten(null, null, "ERSTELLEN", "Reservierung", this.GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, ReservierungId.ToString(), sStatement);
                                                                    // Set after the save call returns, so a save that
                                                                    // throws leaves it false and lands in the outer
                                                                    // catch.
                                                                    bRueckgabe = true;

                                                                    // One RESERVIERUNG_PREISE row per entry in the
                                                                    // rate's price list, each with its own Guid and the
                                                                    // normal price.
                                                                    if (IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise != null)
                                                                    {
                                                                        for (int m = 0; m < IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise.Count; m++)
                                                                        {
                                                                            // Stores dPreisNormal per date, not discounted
                                                                            // values, so these rows need not add up to the
                                                                            // overnight total stored above.
                                                                            string sStatementPreise = "insert RESERVIERUNG_PREISE ("
                                                                                + "ID, "
                                                                                + "RESERVIERUNG_ID, "
                                                                                + "DATUM, "
                                                                                + "PREIS" +
                                                                        ") values ('" + Guid.NewGuid().ToString() + "', '"
                                                                        + ReservierungId + "', '"
                                                                        + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise[m].Datum + "', '"
                                                                        + IBE_Temp.List_BuchbareZimmer[i].List_Zimmer[j].List_RatenArrangement[k].List_Raten[l].List_Preise[m].dPreisNormal.ToString().Replace(",", ".") + "')";

                                                                            fctSql.Save_DataToDatabase(sStatementPreise, true);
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

                                // Guest rows are written once per booked room, after all of its
                                // rate rows, and reference the last ReservierungId assigned.
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste != null)
                                {
                                    for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Gaeste.Count; j++)
                                    {
                                        // Same label mapping as for the booker, applied per guest.
                                        string qKKAnrede = "";

                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].enumAnrede == EnumAnrede.Frau)
                                        {
                                            qKKAnrede = Translation.IBE.Beschriftung.Frau;
                                        }
                                        else if (IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].enumAnrede == EnumAnrede.Herr)
                                        {
                                            qKKAnrede = Translation.IBE.Beschriftung.Herr;
                                        }

                                        // GEBURTSDATUM holds the dd.MM.yyyy text produced by
                                        // Check_NullWerte, or an empty string, not a date value.
                                        string sStatementGaeste = "insert RESERVIERUNG_GAST ("
                                        + "ID, "
                                        + "RESERVIERUNG_ID, "
                                        + "ANREDE, "
                                        + "VORNAME, "
                                        + "NACHNAME, "
                                        + "ANREDE_ENUM, "
                                        + "GEBURTSDATUM, "
                                        + "EMAIL, "
                                        + "NUMMER" +
                                 ") values ('" + Guid.NewGuid().ToString() + "', '"
                                        + ReservierungId + "', N'"
                                        + fctFunctions.Check_Eingaben(qKKAnrede, true, 50) + "', N'"
                                        + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sVorname, true, 150) + "', N'"
                                        + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sNachname, true, 150) + "', '"
                                        + (int)IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].enumAnrede + "', '"
                                        + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sGeburtsdatum, true, 50) + "', N'"
                                        + fctFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].sEmail, true, 100) + "', N'"
                                        + IBE_Temp.List_BuchbareZimmer[i].List_Gaeste[j].iNummer.ToString() + "')";

                                        fctSql.Save_DataToDatabase(sStatementGaeste, true);
                                    }
                                }

                                // Only extras with a positive quantity are stored, matching the
                                // filter in Get_GesamtpreisExtraleistung.
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen != null)
                                {
                                    for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen.Count; j++)
                                    {
                                        // Stores the line price, the quantity, the pricing type
                                        // and the unit price separately for each extra.
                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen[j].iMenge > 0)
                                        {
                                            string sStatementExtraleistungen = "insert RESERVIERUNG_EXTRALEISTUNG ("
                                                 + "ID, "
                                                 + "RESERVIERUNG_ID, "
                                                 + "EXTRALEISTUNG_ID, "
                                                 + "ANZAHL, "
                                                 + "PREIS, "
                                                 + "PREISART, "
                                                 + "EINZELPREIS" +
                                         ") values ('" + Guid.NewGuid().ToString() + "', '"
                                                         + ReservierungId + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen[j].Id.ToString() + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen[j].iMenge.ToString() + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen[j].dPreis.ToString().Replace(",", ".") + "', '"
                                                         + (int)IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen[j].enumPreisgestaltung + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Extraleistungen[j].dEinzelpreis.ToString().Replace(",", ".") + "')";

                                            fctSql.Save_DataToDatabase(sStatementExtraleistungen, true);
                                        }
                                    }
                                }

                                // Only active gifts are written, so the AKTIV column of each
                                // inserted row is always True.
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Geschenke != null)
                                {
                                    for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Geschenke.Count; j++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Geschenke[j].bAktiv)
                                        {
                                            string sStatementGeschenke = "insert RESERVIERUNG_GESCHENK ("
                                                 + "ID, "
                                                 + "RESERVIERUNG_ID, "
                                                 + "GESCHENK_ID, "
                                                 + "AKTIV" +
                                         ") values ('" + Guid.NewGuid().ToString() + "', '"
                                                         + ReservierungId + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Geschenke[j].Id.ToString() + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Geschenke[j].bAktiv.ToString() + "')";

                                            fctSql.Save_DataToDatabase(sStatementGeschenke, true);
                                        }
                                    }
                                }

                                // Same pattern as the gifts: only active wishes are stored, each
                                // under the room's last ReservierungId.
                                if (IBE_Temp.List_BuchbareZimmer[i].List_Wuensche != null)
                                {
                                    for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[i].List_Wuensche.Count; j++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[i].List_Wuensche[j].bAktiv)
                                        {
                                            string sStatementWuensche = "insert RESERVIERUNG_WUNSCH ("
                                                 + "ID, "
                                                 + "RESERVIERUNG_ID, "
                                                 + "WUNSCH_ID, "
                                                 + "AKTIV" +
                                         ") values ('" + Guid.NewGuid().ToString() + "', '"
                                                         + ReservierungId + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Wuensche[j].Id.ToString() + "', '"
                                                         + IBE_Temp.List_BuchbareZimmer[i].List_Wuensche[j].bAktiv.ToString() + "')";

                                            fctSql.Save_DataToDatabase(sStatementWuensche, true);
                                        }
                                    }
                                }

                                // The room's number and code get the list index as suffix, for
                                // example 4711-0 and 4711-1, even where the stored suffix came
                                // from the external-system value.
                                IBE_Temp.List_BuchbareZimmer[i].sReservierungsNr = iReservierungsnummer.ToString() + "-" + i.ToString();
                                // The code uses the same suffix as the number.
                                IBE_Temp.List_BuchbareZimmer[i].sReservierungsCode = iReservierungscode.ToString() + "-" + i.ToString();
                            }
                        }
                    }

                    // False when no active rate was found anywhere. The scope is then left
                    // uncompleted, so the voucher charge and any other statements inside it are
                    // rolled back.
                    if (bRueckgabe)
                    {
                        // Booking-level number and code are returned without suffix through the
                        // ref parameter.
                        IBE_Temp.sReservierungsCode = iReservierungscode.ToString();
                        IBE_Temp.sReservierungsNr = iReservierungsnummer.ToString();

                        // Re-fetches of a given reservation skip the sold-out notification, since
                        // their availability list was never filled.
                        if (!bBestimmteReservierungAbrufen)
                        {
                            // Passes the availability list filled by Check_VerfuegbarkeitenV5 to
                            // the sold-out mail routine.
                            if (List_Verfuegbarkeit.FindAll(delegate (Verfuegbarkeit o) { return o.ListDatumVerfuegbarkeit.FindAll(delegate (DatumVerfuegbarkeit p) { return p.iVerfuegbarkeit <= 0; }) != null; }) != null)
                            {
                                fctFunctions.Write_EmailKategorieAusgebuchtV5(IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, List_Verfuegbarkeit);
                            }
                        }

                        // The only place where the scope is completed, after every row and the
                        // notification call; only then is the ambient transaction committed at
                        // dispose.
                        scope.Complete();
                    }

                    // Returning inside the using block disposes the scope first, so a false result
                    // always comes with a rollback.
                    return bRueckgabe;
                }
            }
            catch (Exception ex)
            {
                // Errors, including those rethrown by Check_NullWerte and
                // Get_GesamtpreisExtraleistung, end here as a logged false, and the scope has
                // already been rolled back.
                fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Adds up dPreis times iMenge over the extras of the booked room at iIndex, counting only
        /// quantities above zero. Example: extras of 15.0 × 2 and 8.0 × 1 give 38.0. An empty or
        /// null list gives 0.
        /// </summary>
        private double Get_GesamtpreisExtraleistung(IBE IBE_Temp, int iIndex)
        {
            Functions fctFunctions = new Functions();

            try
            {
                double dGesamtpreisExtraleistung = 0;

                if (IBE_Temp.List_BuchbareZimmer[iIndex].List_Extraleistungen != null && IBE_Temp.List_BuchbareZimmer[iIndex].List_Extraleistungen.Count > 0)
                {
                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[iIndex].List_Extraleistungen.Count; i++)
                    {
                        // Zero or negative quantities add nothing, which matches the extras that
                        // Insert_Buchung writes to RESERVIERUNG_EXTRALEISTUNG.
                        if (IBE_Temp.List_BuchbareZimmer[iIndex].List_Extraleistungen[i].iMenge > 0)
                        {
                            // Uses dPreis, not dEinzelpreis, as the per-unit factor; both are
                            // stored in the extras table.
                            dGesamtpreisExtraleistung = dGesamtpreisExtraleistung + (IBE_Temp.List_BuchbareZimmer[iIndex].List_Extraleistungen[i].dPreis * IBE_Temp.List_BuchbareZimmer[iIndex].List_Extraleistungen[i].iMenge);
                        }
                    }
                }

                return dGesamtpreisExtraleistung;
            }
            catch (Exception ex)
            {
                fctFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows after logging, so a bad index makes Insert_Buchung's outer catch return
                // false.
                throw;
            }
        }
    }
}
