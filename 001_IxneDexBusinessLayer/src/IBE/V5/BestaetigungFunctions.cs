/*
 * Builds HTML booking confirmations for the guest and the hotel and sends them over SMTP, with
 * Send_Bestaetigung as the entry point. That method continues only when it is called for a booking
 * or when a per-reservation check returns false. It then sets the cancellation-insurance flags on
 * the booking, loads the hotel's settings, renders the guest text from a stored template through
 * Create_Bestaetigung and builds the hotel summary through Create_BestaetigungHotel. The Send_Mail
 * methods deliver these texts according to the hotel's flags, and the reservation is then updated
 * through Update_VormerkungBestaetigung. Failures are caught and logged inside the methods, so
 * callers receive null, an empty string or nothing rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.Database;
using static IxneDex.BusinessLayer.IBE.V5.Allianz;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Keeps no state between calls. Every method creates its own helper objects, such as Functions
    /// and SqlFunctions, so nothing is shared between calls and no setup call is needed before any
    /// method.
    /// </summary>
    public class BestaetigungFunctions
    {
        /// <summary>
        /// Empty constructor; none of the methods depends on anything prepared here.
        /// </summary>
        public BestaetigungFunctions()
        {

        }

        /// <summary>
        /// Passes the whole booking to the tariff helper and returns whatever that helper produces.
        /// Any exception becomes a null return value, so callers must test for null; they cannot
        /// catch a failure.
        /// </summary>
        public AllianzIBE Get_Tarife(IBE IBE_Temp)
        {
            try
            {
                AllianzFunctions clsAllianz = new AllianzFunctions();
                return clsAllianz.Get_Tarife(IBE_Temp);
            }
            catch (Exception)
            {
                // Nothing is logged on this path, so a null result is the only sign of failure and
                // carries no cause.
                return null;
            }
        }

        /// <summary>
        /// Books the tariff held in the booking's nested tariff object, not the booking itself, and
        /// returns the helper's response. If IBE_Temp is null, reading its member throws inside the
        /// try block, and that case also ends in a null return.
        /// </summary>
        public TarifBuchenResponse.Elvia_InsuranceBookRS Set_Tarif(IBE IBE_Temp)
        {
            try
            {
                AllianzFunctions clsAllianz = new AllianzFunctions();
                return clsAllianz.Set_Tarif(IBE_Temp.AllianzIBE);
            }
            catch (Exception)
            {
                // As in Get_Tarife, the failure is swallowed without logging and only null reaches
                // the caller.
                return null;
            }
        }

        /// <summary>
        /// When bBooking is true, only the hotel summary goes out, and only if the hotel enables
        /// it. When bBooking is false, the guest template is rendered and up to three mails plus a
        /// newsletter notice are sent. bAenderung only changes the subject and title wording of
        /// hotel mails. An exception anywhere is logged to the protocol and mailed, and is never
        /// passed back to the caller.
        /// </summary>
        public void Send_Bestaetigung(IBE IBE_Temp, bool bBooking = false, bool bAenderung = false)
        {
            // Created before the try block so that the catch block can use clsFunctions for
            // logging even when the first call inside the try throws.
            Functions clsFunctions = new Functions();
            SqlFunctions clsSqlFunctions = new SqlFunctions();
            try
            {
                clsFunctions.Check_Sprache(IBE_Temp.sSprache);
                // Because || short-circuits, the per-reservation lookup runs only when bBooking is
                // false. A booking call always proceeds, whatever that check would return.
                if (bBooking == true || clsFunctions.Check_ReservierungVersandBestaetigung(IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr) == false)
                {
                    // Runs before any text is built, because Create_Bestaetigung reads the
                    // provider flags and the agent number to choose the insurance link. The ref
                    // parameter makes the changes to IBE_Temp visible to this method.
                    Get_Stornoversicherung(ref IBE_Temp);

                    AllgemeinFunctions clsAllgemeinFunctions = new AllgemeinFunctions();
                    // Hotel-level settings supply the three mail enable flags, the hotel language,
                    // addresses, bank details and the logo file name. A null result would throw at
                    // the first flag access below and end in this method's catch.
                    Allgemein Allgemein_Temp = clsAllgemeinFunctions.Get_Allgemein(IBE_Temp.sHotelId);
                    
                    // Booking path: only the hotel summary can be produced. No statistic is
                    // written, and there is no guest mail and no newsletter notice.
                    if (bBooking == true)
                    {
                        if (Allgemein_Temp.bBestaetigungHotel == true)
                        {
                            // On an internal error this returns an empty string, which
                            // Send_MailHotel then stores and sends as the body.
                            String sBestaetigungHotel = Create_BestaetigungHotel(IBE_Temp, Allgemein_Temp, bAenderung);
                            Send_MailHotel(IBE_Temp, Allgemein_Temp, sBestaetigungHotel, bAenderung);
                        }
                    }
                    else
                    {
                        // Channel label passed to the statistics. It becomes "Google" when either
                        // source field contains that word in any letter case. Each field is
                        // upper-cased first, and a null field is skipped rather than dereferenced.
                        String cAusgangsart = "ixnedex";
                        if ((IBE_Temp.sQuelle != null && IBE_Temp.sQuelle.ToUpper().Contains("GOOGLE")) || (IBE_Temp.sQuelleKunde != null && IBE_Temp.sQuelleKunde.ToUpper().Contains("GOOGLE")))
                        {
                            cAusgangsart = "Google";
                        }

                        string sBestaetigung = "";
                        Boolean bLogo = false;
                        // The statistic is written before the template is loaded or any mail is
                        // built, so it is recorded even when rendering or sending fails later.
                        clsFunctions.Write_StatistikV5(IBE_Temp, cAusgangsart);
                        // Loads every template row stored for this hotel. The hotel id passes
                        // through Check_Eingaben before it is concatenated into the query text.
                        DataTable dt = clsSqlFunctions.Get_DataFromDatabase("select * from BESTAETIGUNG where HOTEL_ID='" + clsFunctions.Check_Eingaben(IBE_Temp.sHotelId, true) + "'");
                        // Each row is asked for its text in the booking language. With no rows,
                        // sBestaetigung stays empty, and Create_Bestaetigung then falls back to
                        // its built-in layout.
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            sBestaetigung = clsFunctions.Get_Bestaetigung(dt, i, IBE_Temp.sSprache, IBE_Temp.sHotelId);
                            // If the booking language gives an empty text, the EN text of the same
                            // row is tried instead. If that is empty too, the built-in layout is
                            // used later.
                            if (sBestaetigung == "")
                            {
                                sBestaetigung = clsFunctions.Get_Bestaetigung(dt, i, "EN", IBE_Temp.sHotelId);
                            }

                        }
                        // The logo flag is read from the raw template, before rendering replaces
                        // {=Logo} with an image tag. It tells Send_MailGast to attach the logo
                        // file inline so that the tag can resolve. The built-in layout contains no
                        // {=Logo}, so it never sets the flag.
                        if (sBestaetigung.Contains("{=Logo}"))
                        {
                            bLogo = true;
                        }

                        // Both texts are built before any mail is sent. The guest text is reused
                        // below as the body of a hotel copy.
                        String sBestaetigungGast = Create_Bestaetigung(IBE_Temp, sBestaetigung, Allgemein_Temp);
                        String sBestaetigungHotel = Create_BestaetigungHotel(IBE_Temp, Allgemein_Temp, bAenderung);

                        // The three flags are independent. A hotel can receive its own summary and
                        // a copy of the guest text as two separate mails, in addition to the
                        // guest's mail.
                        if (Allgemein_Temp.bBestaetigungGast == true)
                        {
                            Send_MailGast(IBE_Temp, Allgemein_Temp, sBestaetigungGast, bLogo);
                        }
                        if (Allgemein_Temp.bBestaetigungHotel == true)
                        {
                            Send_MailHotel(IBE_Temp, Allgemein_Temp, sBestaetigungHotel, bAenderung);
                        }
                        // Sends the guest-facing text to the hotel's addresses through
                        // Send_MailHotel, so it carries the hotel's new-booking or change subject
                        // rather than the guest subject.
                        if (Allgemein_Temp.bBestaetigungGastHotel == true)
                        {
                            Send_MailHotel(IBE_Temp, Allgemein_Temp, sBestaetigungGast, bAenderung);
                        }
                        // The newsletter wish is only reported to the hotel; the guest gets no
                        // opt-in mail from this code.
                        if (IBE_Temp.bNews == true)
                        {
                            Send_MailHotelNewsletter(IBE_Temp, Allgemein_Temp);
                        }
                    }

                    // Runs on both paths after all sending. The Send_Mail methods catch their own
                    // errors, so a failed SMTP delivery still leads to this update.
                    clsFunctions.Update_VormerkungBestaetigung(IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr);
                }
            }
            catch (Exception ex)
            {
                // An exception here skips the update above. It is logged to the protocol and also
                // reported by mail, and it is not rethrown.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunctions.Write_EmailFehler(IBE_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #region Stornoversicherung
        /// <summary>
        /// Sets the booking's three cancellation-insurance flags. A provider is switched on only
        /// when its hotel record exists, is active, and the hotel's licence allows it. Flags are
        /// only ever set to true here and never reset, so values already on the booking are kept.
        /// When the licence lookup returns null, nothing changes.
        /// </summary>
        private void Get_Stornoversicherung(ref IBE IBE_Temp)
        {
            // Kept outside the try block so that the catch block can log with it.
            Functions clsFunctions = new Functions();
            try
            {
                LizenzFunctions clsLizenzFunctions = new LizenzFunctions();
                Admin.Schnittstellen.Stornoversicherung.AllianzFunctions clsAllianzFunctions = new Admin.Schnittstellen.Stornoversicherung.AllianzFunctions();
                ErvAtFunctions clsErvAtFunctions = new ErvAtFunctions();
                ErvDeFunctions clsErvDeFunctions = new ErvDeFunctions();
                AllianzFunctions clsAllianz = new AllianzFunctions();
                // The licence record gates all three providers; the other three lookups return
                // each provider's per-hotel configuration.
                Lizenz Lizenz_Temp = clsLizenzFunctions.Get_Lizenz(IBE_Temp.sHotelId, IBE_Temp.sUser, false);
                Admin.Schnittstellen.Stornoversicherung.Allianz Allianz_Temp = clsAllianzFunctions.Get_Allianz(IBE_Temp.sHotelId);
                ErvAt ErvAt_Temp = clsErvAtFunctions.Get_ErvAt(IBE_Temp.sHotelId);
                ErvDe ErvDe_Temp = clsErvDeFunctions.Get_ErvDe(IBE_Temp.sHotelId);
                // Without a licence record, none of the three checks runs and every flag keeps its
                // previous value.
                if (Lizenz_Temp != null)
                {
                    // First provider: this sets its flag and copies its agent number onto the
                    // booking. Create_Bestaetigung splits that number into two URL parts.
                    if (ErvDe_Temp != null && ErvDe_Temp.bAktiv == true && Lizenz_Temp.bErvDe == true)
                    {
                        IBE_Temp.bErvDe = true;
                        IBE_Temp.sStornoVersAgentNr = ErvDe_Temp.sAgenturnummer;
                    }
                    // Second provider. If the first provider also qualified, this assignment runs
                    // later and leaves this provider's agent number on the booking.
                    if (ErvAt_Temp != null && ErvAt_Temp.bAktiv == true && Lizenz_Temp.bErvAt == true)
                    {
                        IBE_Temp.bErvAt = true;
                        IBE_Temp.sStornoVersAgentNr = ErvAt_Temp.sAgenturnummer;
                    }
                    // Third provider: only the flag is set, because its link in
                    // Create_Bestaetigung uses no agent number from the booking.
                    if (Allianz_Temp != null && Allianz_Temp.bAktiv == true && Lizenz_Temp.bAllianz == true)
                    {
                        IBE_Temp.bAllianz = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only protocol logging happens here, with no error mail. The booking keeps
                // whatever flags were set before the exception, and Send_Bestaetigung carries on.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region Bestätigung erstellen
        /// <summary>
        /// Renders the guest confirmation HTML from a template that contains {=Name} placeholders.
        /// Three block kinds, each framed by a start and an end marker (rooms, guest names, extra
        /// services), act as repeatable sections. Room blocks repeat per active booked room, guest
        /// blocks per guest and service blocks per ordered service. A template that fails
        /// validation, or is empty, is replaced by a built-in layout in the booking language. The
        /// method returns the finished HTML, or an empty string on error.
        /// </summary>
        private String Create_Bestaetigung(IBE IBE_Temp, string sBestaetigung, Allgemein Allgemein_Temp)
        {
            // Created before the try block so that the catch block can log with it.
            Functions clsFunctions = new Functions();
            try
            {
                // First validation step: for each block kind, the number of start markers must
                // equal the number of end markers, and any mismatch empties the template. The
                // Regex calls only count occurrences. A brace that does not start a valid
                // quantifier is matched literally, so the patterns find the marker text as
                // written.
                if (Regex.Matches(sBestaetigung, "{=TextBereichZimmer}").Count != Regex.Matches(sBestaetigung, "{=TextBereichZimmerEnde}").Count || Regex.Matches(sBestaetigung, "{=TextBereichGastnamen}").Count != Regex.Matches(sBestaetigung, "{=TextBereichGastnamenEnde}").Count || Regex.Matches(sBestaetigung, "{=TextBereichLeistungen}").Count != Regex.Matches(sBestaetigung, "{=TextBereichLeistungenEnde}").Count)
                {
                    sBestaetigung = "";
                }
                else
                {
                    // Second validation step, run on a copy so that the real template keeps its
                    // markers. Marker pairs are stripped from the copy one at a time. If the first
                    // remaining start marker ever lies after the first remaining end marker, the
                    // template is rejected.
                    String cPruefung = sBestaetigung;
                    while (cPruefung.IndexOf("{=TextBereichZimmer}") > 0 && cPruefung.IndexOf("{=TextBereichZimmerEnde}") > 0)
                    {
                        // Example: "x{=TextBereichZimmerEnde}y{=TextBereichZimmer}" has matching
                        // counts, but the end marker comes first, so the template is emptied here.
                        if (cPruefung.IndexOf("{=TextBereichZimmer}") > cPruefung.IndexOf("{=TextBereichZimmerEnde}"))
                        {
                            sBestaetigung = "";
                            // break only leaves this loop. The guest and service checks below
                            // still run on the copy, but by then the template is already empty.
                            break;
                        }
                        // Removes the first start marker and then the first end marker. The next
                        // pass therefore compares the following pair, so nested or repeated blocks
                        // are checked pair by pair.
                        cPruefung = cPruefung.Remove(cPruefung.IndexOf("{=TextBereichZimmer}"), "{=TextBereichZimmer}".Length);
                        cPruefung = cPruefung.Remove(cPruefung.IndexOf("{=TextBereichZimmerEnde}"), "{=TextBereichZimmerEnde}".Length);
                    }
                    // Same ordering check for guest-name blocks. It runs on the copy from which
                    // room markers have already been removed.
                    while (cPruefung.IndexOf("{=TextBereichGastnamen}") > 0 && cPruefung.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                    {
                        if (cPruefung.IndexOf("{=TextBereichGastnamen}") > cPruefung.IndexOf("{=TextBereichGastnamenEnde}"))
                        {
                            sBestaetigung = "";
                            break;
                        }
                        cPruefung = cPruefung.Remove(cPruefung.IndexOf("{=TextBereichGastnamen}"), "{=TextBereichGastnamen}".Length);
                        cPruefung = cPruefung.Remove(cPruefung.IndexOf("{=TextBereichGastnamenEnde}"), "{=TextBereichGastnamenEnde}".Length);
                    }
                    // Same ordering check for service blocks.
                    while (cPruefung.IndexOf("{=TextBereichLeistungen}") > 0 && cPruefung.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                    {
                        if (cPruefung.IndexOf("{=TextBereichLeistungen}") > cPruefung.IndexOf("{=TextBereichLeistungenEnde}"))
                        {
                            sBestaetigung = "";
                            break;
                        }
                        cPruefung = cPruefung.Remove(cPruefung.IndexOf("{=TextBereichLeistungen}"), "{=TextBereichLeistungen}".Length);
                        cPruefung = cPruefung.Remove(cPruefung.IndexOf("{=TextBereichLeistungenEnde}"), "{=TextBereichLeistungenEnde}".Length);
                    }
                }

                // Labels that are placed into placeholder values and links. English is the
                // default, and the German set applies when the language code contains DE in any
                // case. A null language code throws at that check, and the method returns an empty
                // string.
                String cMs = "Ms";
                String cMr = "Mr";
                String cDear1 = "Dear";
                String cDear2 = "Dear";
                String cDear3 = "Dear";
                // *#* takes the paid amount with its currency and +#+ takes the card type.
                // Example: 150.00 EUR paid by card type VISA gives "150.00 EUR have already been
                // paid online via VISA."; the number separators follow the current culture.
                String cPreisInfo = "*#* have already been paid online via +#+.";
                String cNotPayed = "The reservation has not yet been paid.";
                String cCreditcard = "Enter your credit card details";
                String cNoCreditcard = "No credit card information";
                String cHunsch = "Chosen wishes";
                String cGeschenke = "Chosen gifts";
                // *#* takes the room's list index. The result is used only when more than one
                // active room is booked.
                String cFuerZimmer = "for room *#*";
                String cEmpfehlung = "We recommend taking out hotel cancellation insurance so you will be reimbursed in case of cancellation fees.";
                String cZumStorno = "To hotel cancellation insurance";
                // Never shown to the guest. It is a marker text: a rate arrangement whose board
                // text equals this sentence is skipped when the board is looked up below.
                String cZusaetzliche = "Optional services can be booked in the next step";
                // Contains("DE") also matches longer codes that include those letters, for example
                // "DE-AT".
                if (IBE_Temp.sSprache.ToString().ToUpper().Contains("DE"))
                {
                    cMs = "Frau";
                    cMr = "Herr";
                    cDear1 = "Sehr geehrte";
                    cDear2 = "Sehr geehrter";
                    cDear3 = "Sehr geehrte*r";
                    cPreisInfo = "Es wurden bereits *#* über +#+ online bezahlt.";
                    cNotPayed = "Die Reservierung wurde noch nicht bezahlt.";
                    cCreditcard = "Angabe der Kreditkartendaten";
                    cNoCreditcard = "Keine Angabe der Kreditkartendaten";
                    cHunsch = "Gewählte Wünsche";
                    cGeschenke = "Gewählte Geschenke";
                    cFuerZimmer = "für Zimmer *#*";
                    cEmpfehlung = "Wir empfehlen den Abschluss einer Hotel-Stornoversicherung. Diese erstattet Ihnen im Fall der Fälle die Stornokosten.";
                    cZumStorno = "Zur Hotel-Stornoversicherung";
                    cZusaetzliche = "Optionale Leistungen können im nächsten Schritt gebucht werden";
                }


                // Labels used only by the built-in layout. They are concatenated into the HTML
                // without encoding, which is why several German forms are written as entities such
                // as &uuml;.
                string cDanke = "many thanks for your booking.";
                string cWirHaben = "We have made a binding booking for you as follows:";
                string cTeilnehmer = "Data of the customer";
                string cTeilnehmerRechnung = "Data of the invoice recipient";
                string cStrasse = "Street";
                string cOrt = "Town";
                string cTelefon = "Telephone";
                string cEmail = "E-Mail";
                string cReservierungsnummer = "Reservation number";
                string cReservierungsCode = "Reservation code";
                string cAnreise = "Arrival";
                string cAbreise = "Departure";
                string cGesamtpreisFuer = "Total price for";
                string cNamenDerGaeste = "Names of guests";
                string cBuchungsbedingungen = "Booking conditions";
                string cLand = "Country";
                string cHotel = "Hotel";
                string cErwachsene = "adults";
                string cKinder = "children";
                string cVerpflegung = "Board";
                string cNaechte = "nights";
                string cRabatt = "Discount";
                string cZusatzleistungen = "Additional services";
                string cAnliegen = "Your request";
                // Same language test as above, so the label set and the built-in layout always
                // share one language.
                if (IBE_Temp.sSprache.ToString().ToUpper().Contains("DE"))
                {
                    cDanke = "vielen Dank f&uuml;r Ihre Buchung.";
                    cWirHaben = "Wir haben f&uuml;r Sie wie folgt verbindlich gebucht:";
                    cTeilnehmer = "Daten des Bestellers";
                    cTeilnehmerRechnung = "Daten des Rechnungsempfängers";
                    cStrasse = "Stra&szlig;e";
                    cOrt = "Ort";
                    cTelefon = "Telefon";
                    cEmail = "E-Mail";
                    cReservierungsnummer = "Reservierungsnummer";
                    cReservierungsCode = "Reservierungscode";
                    cAnreise = "Anreise";
                    cAbreise = "Abreise";
                    cGesamtpreisFuer = "Gesamtpreis f&uuml;r";
                    cNamenDerGaeste = "Namen der G&auml;ste";
                    cBuchungsbedingungen = "Buchungsbedingungen";
                    cLand = "Land";
                    cHotel = "Hotel";
                    cErwachsene = "Erwachsene";
                    cKinder = "Kinder";
                    cVerpflegung = "Verpflegung";
                    cNaechte = "N&auml;chte";
                    cRabatt = "Rabatt";
                    cZusatzleistungen = "Zusatzleistungen";
                    cAnliegen = "Ihr Anliegen";
                }

                // Only the built-in layout uses this symbol. Stored templates must supply their
                // own currency text.
                String cWaehrung = "";
                switch (IBE_Temp.enumWaehrung)
                {
                    case Allgemein.EnumWaehrung.Euro:
                        cWaehrung = "€";
                        break;
                    case Allgemein.EnumWaehrung.Dollar:
                        cWaehrung = "$";
                        break;
                    case Allgemein.EnumWaehrung.BritischePfund:
                        cWaehrung = "£";
                        break;
                    case Allgemein.EnumWaehrung.SchweizerFranken:
                        cWaehrung = "CHF";
                        break;
                    // Any currency value not listed above is shown as €.
                    default:
                        cWaehrung = "€";
                        break;
                }

                // Built-in layout, used when no template text was found or validation emptied it.
                // It uses the same placeholders and block markers as stored templates, so it
                // passes through exactly the same rendering below.
                if (sBestaetigung == "")
                {
                    sBestaetigung = "<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"><html xmlns = \"http://www.w3.org/1999/xhtml\" ><head><meta http - equiv = \"Content-Type\" content = \"text/html; charset=utf-8\" /><title></title><style type = \"text/css\" >.cs95E872D0{ text-align:left; text-indent:0pt; margin: 0pt 0pt 0pt 0pt}.cs1B16EEB5{color:#000000;background-color:transparent;font-family:Verdana;font-size:10pt;font-weight:normal;font-style:normal;}</style></head><body>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Briefanrede},</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cDanke + "</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cWirHaben + "</b></span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichZimmer}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cReservierungsnummer + ": {=Reservierungsnummer}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cReservierungsCode + ": {=Reservierungscode}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cAnreise + ":</b> {=Anreise} - <b>" + cAbreise + ":</b> {=Abreise}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=AnzahlErwachsene} " + cErwachsene + ", {=AnzahlKinder} " + cKinder + "</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>{=Bezeichnung}:</b></span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Beschreibung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cVerpflegung + ":</b> {=Verpflegung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cGesamtpreisFuer + ":</b> {=AnzahlNaechte} " + cNaechte + ": {=Gesamtpreis} " + cWaehrung + "</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cRabatt + ":</b> {=Rabatt}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cZusatzleistungen + ":</b> {=TextBereichLeistungen}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=ZusatzleistungAnzahl} x {=ZusatzleistungBezeichnung}: {=ZusatzleistungPreis} " + cWaehrung + "</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichLeistungenEnde}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cBuchungsbedingungen + ":</b>{=Stornobedingung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cNamenDerGaeste + ":</b> {=TextBereichGastnamen}{=AnredeGast} {=VornameGast} {=NachnameGast} {=GeburtsdatumGast}{=TextBereichGastnamenEnde}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cAnliegen + ":</b> {=Sonderwuensche}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichZimmerEnde}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cTeilnehmer + ":</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Anrede} {=Vorname} {=Nachname}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cStrasse + ": {=StrasseHausnummer}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cOrt + ": {=PlzOrt}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cLand + ": {=Land}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cTelefon + ": {=Telefon}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cEmail + ": {=Emailadresse}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cTeilnehmerRechnung + ":</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=FirmaRechnung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=AnredeRechnung} {=VornameRechnung} {=NachnameRechnung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cStrasse + ": {=StrasseHausnummerRechnung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cOrt + ": {=PlzOrtRechnung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cHotel + ":</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Hotelname}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=StrasseHausnummerHotel}, {=PlzOrtHotel}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=WebseiteHotel}, {=EmailadresseHotel}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TelefonHotel}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Bankverbindung}</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + IBE_Temp.sPreisInfo + " + </span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                            "</body></html>";
                }

                // Stored templates may hold their markup entity-escaped. Turning &lt; and &gt;
                // back into angle brackets restores the tags before any value is inserted, so
                // inserted values, which are encoded, are not unescaped.
                sBestaetigung = sBestaetigung.Replace("&lt;", "<");
                sBestaetigung = sBestaetigung.Replace("&gt;", ">");

                // sRueckgabe is a scratch copy used only to cut out block bodies. sBestaetigung
                // keeps its markers so that the rendered blocks can replace the marked regions at
                // the end.
                String sRueckgabe = sBestaetigung;
                String cHlp = "";
                String cAnschlusszimmer = "";
                String cAnschlussGaeste = "";
                String cAnschlussLeistung = "";

                // Block bodies in document order. A template may contain several blocks of one
                // kind, and each body is rendered and concatenated in turn.
                List<String> cListZimmer = new List<string>();
                List<String> cListGaeste = new List<string>();
                List<String> cListLeistungen = new List<string>();
                // Each pass takes the text between the first start marker and the first end
                // marker, then removes both markers so that the next pass finds the next pair. A
                // room body keeps any guest or service markers inside it; these are resolved per
                // room later.
                while (sRueckgabe.IndexOf("{=TextBereichZimmer}") > 0 && sRueckgabe.IndexOf("{=TextBereichZimmerEnde}") > 0)
                {
                    // 20 is the length of "{=TextBereichZimmer}". Example: for
                    // "a{=TextBereichZimmer}XY{=TextBereichZimmerEnde}" the start is at 1 and the
                    // end at 23, so Substring(21, 2) yields "XY".
                    String cListItem = sRueckgabe.Substring(sRueckgabe.IndexOf("{=TextBereichZimmer}") + 20, sRueckgabe.IndexOf("{=TextBereichZimmerEnde}") - sRueckgabe.IndexOf("{=TextBereichZimmer}") - 20);
                    cListZimmer.Add(cListItem);
                    sRueckgabe = sRueckgabe.Remove(sRueckgabe.IndexOf("{=TextBereichZimmer}"), "{=TextBereichZimmer}".Length);
                    sRueckgabe = sRueckgabe.Remove(sRueckgabe.IndexOf("{=TextBereichZimmerEnde}"), "{=TextBereichZimmerEnde}".Length);
                }
                // Guest bodies are taken from the copy after the room markers were removed. Guest
                // blocks nested inside a room block are therefore found as well.
                while (sRueckgabe.IndexOf("{=TextBereichGastnamen}") > 0 && sRueckgabe.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                {
                    // 23 is the length of "{=TextBereichGastnamen}".
                    String cListItem = sRueckgabe.Substring(sRueckgabe.IndexOf("{=TextBereichGastnamen}") + 23, sRueckgabe.IndexOf("{=TextBereichGastnamenEnde}") - sRueckgabe.IndexOf("{=TextBereichGastnamen}") - 23);
                    cListGaeste.Add(cListItem);
                    sRueckgabe = sRueckgabe.Remove(sRueckgabe.IndexOf("{=TextBereichGastnamen}"), "{=TextBereichGastnamen}".Length);
                    sRueckgabe = sRueckgabe.Remove(sRueckgabe.IndexOf("{=TextBereichGastnamenEnde}"), "{=TextBereichGastnamenEnde}".Length);
                }
                // Service block bodies, extracted the same way as the room and guest bodies.
                while (sRueckgabe.IndexOf("{=TextBereichLeistungen}") > 0 && sRueckgabe.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                {
                    // 24 is the length of "{=TextBereichLeistungen}".
                    String cListItem = sRueckgabe.Substring(sRueckgabe.IndexOf("{=TextBereichLeistungen}") + 24, sRueckgabe.IndexOf("{=TextBereichLeistungenEnde}") - sRueckgabe.IndexOf("{=TextBereichLeistungen}") - 24);
                    cListLeistungen.Add(cListItem);
                    sRueckgabe = sRueckgabe.Remove(sRueckgabe.IndexOf("{=TextBereichLeistungen}"), "{=TextBereichLeistungen}".Length);
                    sRueckgabe = sRueckgabe.Remove(sRueckgabe.IndexOf("{=TextBereichLeistungenEnde}"), "{=TextBereichLeistungenEnde}".Length);
                }

                //Alle für die Buchung relevanten Daten laden
                #region Buchungsdaten
                if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                {
                    // Letter greeting for Frau: cDear1, cMs and the surname, for example "Sehr
                    // geehrte Frau X" in German. The whole greeting is passed through
                    // Check_Eingaben piece by piece and then HTML-encoded once. These
                    // document-wide replacements only take effect outside the room region, because
                    // that region is later replaced by content built from the extracted bodies.
                    sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(cDear1 + " " + cMs + " " + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerNachname)));
                    sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(cMs));
                }
                else if (IBE_Temp.enumBestellerAnrede == EnumAnrede.Herr)
                {
                    // Herr uses cDear2 and cMr, giving "Dear Mr X" in English.
                    sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(cDear2 + " " + cMr + " " + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerNachname)));
                    sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(cMr));
                }
                else
                {
                    // Any other salutation value gets the neutral greeting with first and last
                    // name and no title word, and {=Anrede} becomes empty.
                    sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(cDear3 + " " + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerVorname) + " " + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerNachname)));
                    sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(""));
                }
                // Customer fields: each user-supplied value passes through Check_Eingaben and then
                // HtmlEncode before it is inserted. {=Land} instead comes from Get_Land, which
                // maps the country enum to text.
                sBestaetigung = sBestaetigung.Replace("{=Vorname}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerVorname)));
                sBestaetigung = sBestaetigung.Replace("{=Nachname}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerNachname)));
                sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummer}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerStrasse)));
                sBestaetigung = sBestaetigung.Replace("{=PlzOrt}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerPlz) + " " + clsFunctions.Check_Eingaben(IBE_Temp.sBestellerOrt)));
                sBestaetigung = sBestaetigung.Replace("{=Land}", WebUtility.HtmlEncode(clsFunctions.Get_Land(IBE_Temp.enumBestellerLand)));
                sBestaetigung = sBestaetigung.Replace("{=Emailadresse}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerEmail)));
                sBestaetigung = sBestaetigung.Replace("{=Firma}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerFirma)));
                sBestaetigung = sBestaetigung.Replace("{=Titel}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerTitel)));
                sBestaetigung = sBestaetigung.Replace("{=Telefon}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerTelefon)));
                sBestaetigung = sBestaetigung.Replace("{=Fax}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerFax)));
                // Hotel fields from the settings are only encoded. A null value encodes to null,
                // and Replace treats a null replacement as empty, so the placeholder simply
                // disappears.
                sBestaetigung = sBestaetigung.Replace("{=Hotelname}", WebUtility.HtmlEncode(Allgemein_Temp.sHotelname));
                sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummerHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sStrasse));
                sBestaetigung = sBestaetigung.Replace("{=PlzOrtHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt));
                sBestaetigung = sBestaetigung.Replace("{=EmailadresseHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sEmail1));
                sBestaetigung = sBestaetigung.Replace("{=TelefonHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sTelefon));
                sBestaetigung = sBestaetigung.Replace("{=FaxHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sFax));
                sBestaetigung = sBestaetigung.Replace("{=WebseiteHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sHomepage));
                // Inserted without encoding because it is markup. The cid reference matches the
                // ContentId "Logo" that Send_MailGast gives the inline attachment; if that file
                // does not exist, no attachment is added and the image has nothing to refer to.
                sBestaetigung = sBestaetigung.Replace("{=Logo}", "<img src=\"cid:Logo\" alt=\"\">");
                // Billing-recipient fields follow the same rule as the customer fields:
                // Check_Eingaben first, then HtmlEncode.
                sBestaetigung = sBestaetigung.Replace("{=VornameRechnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungVorname)));
                sBestaetigung = sBestaetigung.Replace("{=NachnameRechnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungNachname)));
                sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummerRechnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungStrasse)));
                sBestaetigung = sBestaetigung.Replace("{=PlzOrtRechnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungPlz) + " " + clsFunctions.Check_Eingaben(IBE_Temp.sRechnungOrt)));
                sBestaetigung = sBestaetigung.Replace("{=LandRechnung}", WebUtility.HtmlEncode(clsFunctions.Get_Land(IBE_Temp.enumRechnungLand)));
                sBestaetigung = sBestaetigung.Replace("{=FirmaRechnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungFirma)));
                // Billing salutation uses the same language-dependent words as the customer
                // salutation. Any value other than Frau or Herr leaves it empty.
                if (IBE_Temp.enumRechnungAnrede == EnumAnrede.Frau)
                {
                    sBestaetigung = sBestaetigung.Replace("{=AnredeRechnung}", WebUtility.HtmlEncode(cMs));
                }
                else if (IBE_Temp.enumRechnungAnrede == EnumAnrede.Herr)
                {
                    sBestaetigung = sBestaetigung.Replace("{=AnredeRechnung}", WebUtility.HtmlEncode(cMr));
                }
                else
                {
                    sBestaetigung = sBestaetigung.Replace("{=AnredeRechnung}", WebUtility.HtmlEncode(""));
                }

                if (IBE_Temp.bBezahlt == true)
                {
                    String AcceptedCreditCards = IBE_Temp.sKKTyp;
                    // The card type is printed as stored, except that "VCC" is spelled out.
                    if(IBE_Temp.sKKTyp == "VCC")
                    {
                        AcceptedCreditCards = "Virtual Credit Card";
                    }
                    sBestaetigung = sBestaetigung.Replace("{=Bezahlt}", WebUtility.HtmlEncode(cPreisInfo.Replace("*#*", (Convert.ToDouble(IBE_Temp.sKKBetrag) / 100).ToString("N2") + " " + IBE_Temp.sKKWaehrung).Replace("+#+", AcceptedCreditCards)));
                }
                else
                {
                    // An unpaid booking gets the fixed not-paid sentence instead of the amount.
                    sBestaetigung = sBestaetigung.Replace("{=Bezahlt}", WebUtility.HtmlEncode(cNotPayed));
                }
                // Only whether a card token exists decides the text. The token itself is never
                // written into the mail.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sTokenKK))
                {
                    sBestaetigung = sBestaetigung.Replace("{=Kreditkarte}", WebUtility.HtmlEncode(cCreditcard));
                }
                else
                {
                    sBestaetigung = sBestaetigung.Replace("{=Kreditkarte}", WebUtility.HtmlEncode(cNoCreditcard));
                }

                // Bank details appear only when the hotel books as guaranteed and its guarantee
                // setting is a defined member of the enum.
                if (Allgemein_Temp.enumBuchungsart == Allgemein.EnumBuchungsart.Garantiert && Enum.IsDefined(typeof(Allgemein.EnumBuchungsgarantie), Allgemein_Temp.enumGarantie))
                {
                    // With a card token, the bank details are left out even for guaranteed
                    // bookings.
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sTokenKK))
                    {
                        sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", "");
                    }
                    else
                    {
                        // IBAN and BIC from the hotel settings are inserted without encoding.
                        sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", "IBAN: " + Allgemein_Temp.sIban + ", BIC: " + Allgemein_Temp.sBic);
                    }
                }
                else
                {
                    // Non-guaranteed bookings never show bank details.
                    sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", "");
                }

                // Voucher number and amount are filled only when no voucher error is recorded, the
                // number is not blank and the amount is not zero.
                if (String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                {
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr))
                    {
                        sBestaetigung = sBestaetigung.Replace("{=GutscheinNummer}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sGutscheinNr)));
                    }
                    if (IBE_Temp.dGutscheinBetrag != 0)
                    {
                        sBestaetigung = sBestaetigung.Replace("{=GutscheinBetrag}", IBE_Temp.dGutscheinBetrag.ToString("N2"));
                    }
                }

                // With no room list, cAnschlusszimmer stays empty. Every room region in the
                // document is then replaced by nothing at the end.
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    // True when more than one room is active. Gift and wish lists then add a "for
                    // room n" suffix so that rooms can be told apart.
                    Boolean bDeutsch = false;
                    if (IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv == true).Count() > 1)
                    {
                        bDeutsch = true;
                    }
                    // For each active booked room, every room block body is rendered once and
                    // appended. Two active rooms and one room block give two rendered copies, in
                    // list order.
                    for (int iListing = 0; iListing < IBE_Temp.List_BuchbareZimmer.Count; iListing++)
                    {
                        // Inactive entries of the booked-room list are skipped completely and
                        // produce no output.
                        if (IBE_Temp.List_BuchbareZimmer[iListing].bAktiv == true)
                        {
                            // The per-block accumulators are reset here. Without this, guest and
                            // service text from a previous block or room would carry over into
                            // this one.
                            for (int iVorlage = 0; iVorlage < cListZimmer.Count; iVorlage++)
                            {
                                cAnschlussLeistung = "";
                                cAnschlussGaeste = "";
                                String cURLstorno = "";
                                String cListItem = cListZimmer[iVorlage];
                                cHlp = "";
                                // Active gifts are joined with ", " and the last separator is cut
                                // off. Example: gifts A and B in room index 1 with several active
                                // rooms give "Chosen gifts for room 1: A, B". The room number is
                                // the zero-based list index.
                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Geschenke != null)
                                {
                                    String cGeschenk = "";
                                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[iListing].List_Geschenke.Count; i++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[iListing].List_Geschenke[i].bAktiv == true)
                                        {
                                            // Each active gift adds its name plus ", "; the
                                            // trailing separator is removed once after the loop.
                                            cGeschenk += IBE_Temp.List_BuchbareZimmer[iListing].List_Geschenke[i].sBezeichnung + ", ";
                                        }
                                    }
                                    if (!String.IsNullOrWhiteSpace(cGeschenk))
                                    {
                                        // Cuts the last two characters, the final ", ". This runs
                                        // only when at least one gift was collected.
                                        cGeschenk = cGeschenk.Substring(0, cGeschenk.Length - 2);
                                        if (bDeutsch == true)
                                        {
                                            // With a single active room, the else branch leaves
                                            // out the room number.
                                            cHlp += cGeschenke + " " + cFuerZimmer.Replace("*#*", iListing.ToString()) + ": " + cGeschenk + ", ";
                                        }
                                        else
                                        {
                                            cHlp += cGeschenke + ": " + cGeschenk + ", ";
                                        }
                                    }
                                }
                                // Wishes are collected exactly like gifts, with their own label.
                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Wuensche != null)
                                {
                                    String cWuensche = "";
                                    for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[iListing].List_Wuensche.Count; i++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[iListing].List_Wuensche[i].bAktiv == true)
                                        {
                                            cWuensche += IBE_Temp.List_BuchbareZimmer[iListing].List_Wuensche[i].sBezeichnung + ", ";
                                        }
                                    }
                                    if (!String.IsNullOrWhiteSpace(cWuensche))
                                    {
                                        cWuensche = cWuensche.Substring(0, cWuensche.Length - 2);
                                        if (bDeutsch == true)
                                        {
                                            cHlp += cHunsch + " " + cFuerZimmer.Replace("*#*", iListing.ToString()) + ": " + cWuensche + ", ";
                                        }
                                        else
                                        {
                                            cHlp += cHunsch + ": " + cWuensche + ", ";
                                        }
                                    }
                                }
                                // The room's free-text special wishes are appended as typed. They
                                // are only checked and encoded with the whole text below.
                                if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[iListing].sSonderwuensche))
                                {
                                    cHlp += IBE_Temp.List_BuchbareZimmer[iListing].sSonderwuensche + ", ";
                                }
                                // Drops the final ", " of the combined text. If nothing was
                                // collected, the field shows "-" instead of being empty.
                                if (!String.IsNullOrWhiteSpace(cHlp))
                                {
                                    cHlp = cHlp.Substring(0, cHlp.Length - 2);
                                }
                                else
                                {
                                    cHlp = "-";
                                }

                                // Reservation number and code come from the individual room. Dates
                                // and the booking code are booking-wide, so every room block shows
                                // the same values for them.
                                cListItem = cListItem.Replace("{=Reservierungsnummer}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].sReservierungsNr)));
                                cListItem = cListItem.Replace("{=Reservierungscode}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].sReservierungsCode)));
                                // Dates are always written as dd.MM.yyyy, whatever the booking
                                // language.
                                cListItem = cListItem.Replace("{=Anreise}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.Anreise.ToString("dd.MM.yyyy"))));
                                cListItem = cListItem.Replace("{=Abreise}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.Abreise.ToString("dd.MM.yyyy"))));
                                cListItem = cListItem.Replace("{=Buchungscode}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBuchungsCode)));
                                // The adult count is inserted as a plain number; only text values
                                // are encoded.
                                cListItem = cListItem.Replace("{=AnzahlErwachsene}", IBE_Temp.List_BuchbareZimmer[iListing].iAnzahlErwachsene.ToString());
                                // Children are rendered as count plus ages, for example "2 (4,
                                // 9)", or "-" when there are none (see Get_AlterKinder).
                                cListItem = cListItem.Replace("{=AnzahlKinder}", Get_AlterKinder(IBE_Temp, iListing));
                                // Both dates are formatted to dd.MM.yyyy and turned back into
                                // dates with Get_Datetime. The strings carry no time of day, so
                                // only calendar days count: 01.03 15:00 to 04.03 10:00 gives 3
                                // nights.
                                cListItem = cListItem.Replace("{=AnzahlNaechte}", (clsFunctions.Get_Datetime(clsFunctions.Check_Eingaben(IBE_Temp.Abreise.ToString("dd.MM.yyyy")))).Subtract(clsFunctions.Get_Datetime(clsFunctions.Check_Eingaben(IBE_Temp.Anreise.ToString("dd.MM.yyyy")))).Days.ToString());

                                // The combined gifts, wishes and free-text string is checked and
                                // encoded as one value.
                                cListItem = cListItem.Replace("{=Sonderwuensche}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(cHlp)));
                                // At most one insurance link per room block. The first provider
                                // flag that is set, checked in this order, decides the link. The
                                // links carry the booking's total price, dates and this room's
                                // adult count as URL parameters.
                                if (IBE_Temp.bErvDe == true)
                                {
                                    string temp_cLand = "";
                                    // Customers outside Germany get "out" in the domestic-flag
                                    // parameter; German customers leave it empty.
                                    if (IBE_Temp.enumBestellerLand != Allgemein.EnumLand.Deutschland)
                                    {
                                        temp_cLand = "out";
                                    }
                                    // The trimmed agent number is split after six characters into
                                    // two parameters. For example, "12345678" gives "123456" and
                                    // "78". A trimmed number shorter than six characters makes
                                    // Substring throw, and the method returns an empty string.
                                    cURLstorno = "https://www.reiseversicherung.de/vrv/partner/ep-Assistent.html?/ctrl/state=dtl-interface&/data/agent/hagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(0, 6) + "&/data/agent/nagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(6) + "&/data/reise/preis/gpreis=" + IBE_Temp.dGesamtpreis + "&/data/reise/zeit/beginn=" + IBE_Temp.Anreise.ToString("dd.MM.yyyy") + "&/data/reise/zeit/ende=" + IBE_Temp.Abreise.ToString("dd.MM.yyyy") + "&/data/reise/teilnehmer/erw=" + IBE_Temp.List_BuchbareZimmer[iListing].iAnzahlErwachsene + "&/data/reise/kzn-inlaender=" + temp_cLand + "&/data/provider/ass=2116";
                                }
                                else if (IBE_Temp.bErvAt == true)
                                {
                                    // Stay length for the duration parameter. This uses the raw
                                    // DateTime difference, so a time-of-day component counts,
                                    // unlike the night count above.
                                    TimeSpan t = IBE_Temp.Abreise.Subtract(IBE_Temp.Anreise);
                                    string aufenthalt = t.Days.ToString();
                                    // This link passes the whole agent number and the booking
                                    // total with no split.
                                    cURLstorno = "https://secure.europaeische.at/booking?ProductCode=IN610&AgencyNr=" + IBE_Temp.sStornoVersAgentNr + "&NumberOfInsuredPersonAdult=" + IBE_Temp.List_BuchbareZimmer[iListing].iAnzahlErwachsene + "&TotalAmountOfInsurance=" + IBE_Temp.dGesamtpreis + "&DurationOfTrip=" + aufenthalt + "&TripStartDate=" + IBE_Temp.Anreise.ToString("dd.MM.yyyy") + "&StepNr=3";
                                }
                                else if (IBE_Temp.bAllianz == true)
                                {
                                    cURLstorno = "https://www.magroup-online.com/WL/HPA/DE/de?agency=YOUR_AGENCY_ID";
                                }
                                // The recommendation and the anchor are inserted unencoded, as
                                // HTML. Without any provider, the placeholder is removed.
                                if (!String.IsNullOrWhiteSpace(cURLstorno))
                                {
                                    // The href value is not quoted, so the URL must not contain
                                    // spaces.
                                    String sEmpfehlung = cEmpfehlung + " <a href=" + cURLstorno + " target=\"_blank\">" + cZumStorno + "</a>";
                                    cListItem = cListItem.Replace("{=StornoversicherungLink}", sEmpfehlung);
                                }
                                else
                                {
                                    // Removing the placeholder keeps "{=StornoversicherungLink}"
                                    // from reaching the guest when no provider is active.
                                    cListItem = cListItem.Replace("{=StornoversicherungLink}", "");
                                }

                                if (String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                                {
                                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr))
                                    {
                                        sBestaetigung = sBestaetigung.Replace("{=GutscheinNummer}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sGutscheinNr)));
                                    }
                                    if (IBE_Temp.dGutscheinBetrag != 0)
                                    {
                                        sBestaetigung = sBestaetigung.Replace("{=GutscheinBetrag}", IBE_Temp.dGutscheinBetrag.ToString("N2"));
                                    }
                                }

                                // Walks room types, then rate arrangements, then rates, and
                                // considers only active entries at every level. String.Replace
                                // replaces every occurrence, so after the first active rate has
                                // filled the placeholders, later rates find nothing left to
                                // replace. In effect, the first active rate supplies the values
                                // for this block.
                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer != null)
                                {
                                    for (int k = 0; k < IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer.Count; k++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].bAktiv == true)
                                        {
                                            // Declared per room type, so the conditions of several
                                            // rates under one room type add up in the same string.
                                            String cStorno = "";
                                            if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement != null)
                                            {
                                                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement.Count; i++)
                                                {
                                                    // An arrangement with no rate list is skipped
                                                    // instead of being dereferenced.
                                                    if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].bAktiv == true && IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten != null)
                                                    {
                                                        for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten.Count; j++)
                                                        {
                                                            if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].bAktiv == true)
                                                            {
                                                                // Prepayment, guarantee and cancellation-deadline
                                                                // texts are joined with ", ", and empty items are
                                                                // left out. The comparison uses the value after
                                                                // Check_Eingaben, so a value that Check_Eingaben
                                                                // turns empty counts as missing.
                                                                if (clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sVorauszahlung) != "")
                                                                {
                                                                    cStorno += clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sVorauszahlung) + ", ";
                                                                }
                                                                if (clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sBuchungsgarantie) != "")
                                                                {
                                                                    cStorno += clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sBuchungsgarantie) + ", ";
                                                                }
                                                                if (clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sStornofrist) != "")
                                                                {
                                                                    cStorno += clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sStornofrist) + ", ";
                                                                }
                                                                // Trims the final ", ". With no condition texts,
                                                                // cStorno stays empty and {=Stornobedingung} becomes
                                                                // empty.
                                                                if (!String.IsNullOrWhiteSpace(cStorno))
                                                                {
                                                                    cStorno = cStorno.Substring(0, cStorno.Length - 2);
                                                                }

                                                                // A missing arrangement name clears the placeholder
                                                                // instead of leaving the marker text.
                                                                if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].sBezeichnung))
                                                                {
                                                                    cListItem = cListItem.Replace("{=AngebotBezeichnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].sBezeichnung)));
                                                                }
                                                                else
                                                                {
                                                                    cListItem = cListItem.Replace("{=AngebotBezeichnung}", "");
                                                                }
                                                                // Rate description: an empty value clears the
                                                                // placeholder in the same way.
                                                                if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sBeschreibung))
                                                                {
                                                                    cListItem = cListItem.Replace("{=AngebotBeschreibung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sBeschreibung)));
                                                                }
                                                                else
                                                                {
                                                                    cListItem = cListItem.Replace("{=AngebotBeschreibung}", "");
                                                                }
                                                                // The base price is the room's discounted total when
                                                                // that is above zero, otherwise the normal total.
                                                                // dNetto starts from the same base.
                                                                Double dGesamtpreis = IBE_Temp.List_BuchbareZimmer[iListing].dGesamtpreis;
                                                                Double dNetto = IBE_Temp.List_BuchbareZimmer[iListing].dGesamtpreis;
                                                                if (IBE_Temp.List_BuchbareZimmer[iListing].dGesamtpreisRabatt > 0)
                                                                {
                                                                    dGesamtpreis = IBE_Temp.List_BuchbareZimmer[iListing].dGesamtpreisRabatt;
                                                                    dNetto = IBE_Temp.List_BuchbareZimmer[iListing].dGesamtpreisRabatt;
                                                                }
                                                                // dNetto subtracts this rate's board share, giving
                                                                // the lodging-only figure for {=Preis}. Example:
                                                                // discounted total 360 and board share 60 give
                                                                // dGesamtpreis 360 and dNetto 300.
                                                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].dPreisanteilVerpflegung > 0)
                                                                {
                                                                    dNetto = dNetto - IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].dPreisanteilVerpflegung;
                                                                }
                                                                // The daily price divides the base total, before
                                                                // extras, by the raw number of days and rounds to
                                                                // cents. Example: 360 / 3 = 120.00.
                                                                int iTage = (IBE_Temp.Abreise.Subtract(IBE_Temp.Anreise)).Days;
                                                                Double dTaesglicherPreis = Math.Round(dGesamtpreis / iTage, 2);
                                                                // The room type name gets " - Rate: " and the rate
                                                                // name appended when the rate has one.
                                                                String sBezeichnung = IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].sBezeichnung;
                                                                if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sBezeichnung))
                                                                {
                                                                    sBezeichnung = sBezeichnung + " - Rate: " + IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sBezeichnung;
                                                                }

                                                                // Extras with a quantity above zero are added after
                                                                // the daily price was taken, so {=Tagespreis}
                                                                // excludes them and {=Gesamtpreis} includes them.
                                                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen != null)
                                                                {
                                                                    for (int iLeistungen = 0; iLeistungen < IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen.Count; iLeistungen++)
                                                                    {
                                                                        if (IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].iMenge > 0)
                                                                        {
                                                                            // Example: base 360 plus 2 × 15 gives 390 for
                                                                            // {=Gesamtpreis}.
                                                                            dGesamtpreis = dGesamtpreis + (IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].iMenge * IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].dPreis);
                                                                        }
                                                                    }
                                                                }

                                                                // Name and description pass through Check_Eingaben
                                                                // and HtmlEncode. The numeric values are formatted
                                                                // with two decimals, using the current culture.
                                                                cListItem = cListItem.Replace("{=Bezeichnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(sBezeichnung)));
                                                                cListItem = cListItem.Replace("{=Beschreibung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].sBeschreibung)));
                                                                // {=Preis} is the lodging-only figure without extras
                                                                // or board.
                                                                cListItem = cListItem.Replace("{=Preis}", dNetto.ToString("N2"));
                                                                cListItem = cListItem.Replace("{=Gesamtpreis}", dGesamtpreis.ToString("N2"));
                                                                cListItem = cListItem.Replace("{=Tagespreis}", dTaesglicherPreis.ToString("N2"));
                                                                // cStorno was already checked per item, so here it
                                                                // is only encoded.
                                                                cListItem = cListItem.Replace("{=Stornobedingung}", WebUtility.HtmlEncode(cStorno));
                                                                // The rate's discount text is inserted as text. The
                                                                // hotel summary computes an amount for the discount
                                                                // instead.
                                                                cListItem = cListItem.Replace("{=Rabatt}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[k].List_RatenArrangement[i].List_Raten[j].sRabatt)));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                //Verpflegung
                                Boolean bGefunden = false;
                                // First board source: the room's board list, where an entry counts
                                // when it is active or mandatory. The first match fills the
                                // placeholders. Later matches still set bGefunden, but find
                                // nothing left to replace.
                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Verpflegungen != null)
                                {
                                    for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[iListing].List_Verpflegungen.Count; j++)
                                    {
                                        // A mandatory board counts even if it is not marked
                                        // active.
                                        if (IBE_Temp.List_BuchbareZimmer[iListing].List_Verpflegungen[j].bAktiv == true || IBE_Temp.List_BuchbareZimmer[iListing].List_Verpflegungen[j].bBuchungPflicht == true)
                                        {
                                            cListItem = cListItem.Replace("{=Verpflegung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Verpflegungen[j].sBezeichnung)));
                                            cListItem = cListItem.Replace("{=VerpflegungPreis}", IBE_Temp.List_BuchbareZimmer[iListing].List_Verpflegungen[j].dPreis.ToString("N2"));
                                            bGefunden = true;
                                        }
                                    }
                                }
                                // The arrangement's board text is used only when the rate is
                                // active and the text is neither blank nor the marker sentence
                                // cZusaetzliche. That sentence is compared in the booking
                                // language. The price shown is that rate's board share.
                                if (bGefunden == false) //wenn nichts gefunden wird, wird der Preisanteil der Raten durchsucht
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer != null)
                                    {
                                        for (int j = 0; j < IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer.Count; j++)
                                        {
                                            if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].bAktiv == true && IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement != null)
                                            {
                                                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement.Count; i++)
                                                {
                                                    if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].bAktiv == true && IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].List_Raten != null)
                                                    {
                                                        for (int k = 0; k < IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].List_Raten.Count; k++)
                                                        {
                                                            // All three conditions must hold for this rate;
                                                            // otherwise the search moves on to the next rate or
                                                            // arrangement.
                                                            if (IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].List_Raten[k].bAktiv == true && String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].sVerpflegung) == false && IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].sVerpflegung != cZusaetzliche)
                                                            {
                                                                cListItem = cListItem.Replace("{=Verpflegung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].sVerpflegung)));
                                                                cListItem = cListItem.Replace("{=VerpflegungPreis}", IBE_Temp.List_BuchbareZimmer[iListing].List_Zimmer[j].List_RatenArrangement[i].List_Raten[k].dPreisanteilVerpflegung.ToString("N2"));
                                                                bGefunden = true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Neither source matched, so both board placeholders are removed
                                // and no raw marker reaches the guest.
                                if (bGefunden == false)
                                {
                                    cListItem = cListItem.Replace("{=Verpflegung}", "");
                                    cListItem = cListItem.Replace("{=VerpflegungPreis}", "");
                                }

                                //Zusatzleistungen
                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen != null)
                                {
                                    // Each ordered extra (quantity above zero) renders every
                                    // service block body once, and the results are concatenated.
                                    // Two ordered extras and one body give two lines. With none
                                    // ordered, the accumulator stays empty and the service regions
                                    // vanish.
                                    for (int iLeistungen = 0; iLeistungen < IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen.Count; iLeistungen++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].iMenge > 0)
                                        {
                                            for (int i = 0; i < cListLeistungen.Count; i++)
                                            {
                                                // Each body is a fresh copy from the extracted list,
                                                // so one extra's values never carry over into the
                                                // next.
                                                cHlp = cListLeistungen[i];
                                                cHlp = cHlp.Replace("{=ZusatzleistungBezeichnung}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].sBezeichnung)));
                                                cHlp = cHlp.Replace("{=ZusatzleistungAnzahl}", IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].iMenge.ToString());
                                                cHlp = cHlp.Replace("{=ZusatzleistungPreis}", IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].dPreis.ToString("N2"));
                                                cHlp = cHlp.Replace("{=ZusatzleistungText}", WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[iListing].List_Extraleistungen[iLeistungen].sKommentar));
                                                // Unlike the guest names, service entries are
                                                // appended without a separator; any spacing must
                                                // come from the block body itself.
                                                cAnschlussLeistung += cHlp;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With no extras list at all, each body is kept once with its
                                    // placeholders blanked, so fixed text inside a service block
                                    // still appears once.
                                    for (int i = 0; i < cListLeistungen.Count; i++)
                                    {
                                        cHlp = cListLeistungen[i];
                                        cHlp = cHlp.Replace("{=ZusatzleistungBezeichnung}", "");
                                        cHlp = cHlp.Replace("{=ZusatzleistungAnzahl}", "");
                                        cHlp = cHlp.Replace("{=ZusatzleistungPreis}", "");
                                        cHlp = cHlp.Replace("{=ZusatzleistungText}", "");
                                        cAnschlussLeistung += cHlp;
                                    }
                                }

                                // Each guest renders every guest block body. The results are
                                // joined with ", " and the last separator is removed. Without a
                                // guest list, the accumulator stays empty and the guest regions
                                // are removed.
                                if (IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste != null)
                                {
                                    for (int iGast = 0; iGast < IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste.Count; iGast++)
                                    {
                                        for (int i = 0; i < cListGaeste.Count; i++)
                                        {
                                            cHlp = cListGaeste[i];
                                            // KeineAngabe and Divers produce no salutation. Any
                                            // other value prints the enum member name as it is,
                                            // for example Frau or Herr, untranslated.
                                            if (IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].enumAnrede == EnumAnrede.KeineAngabe || IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].enumAnrede == EnumAnrede.Divers)
                                            {
                                                cHlp = cHlp.Replace("{=Anrede}", WebUtility.HtmlEncode(""));
                                                cHlp = cHlp.Replace("{=AnredeGast}", WebUtility.HtmlEncode(""));
                                            }
                                            else
                                            {
                                                cHlp = cHlp.Replace("{=Anrede}", WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].enumAnrede.ToString()));
                                                cHlp = cHlp.Replace("{=AnredeGast}", WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].enumAnrede.ToString()));
                                            }
                                            // Both the customer placeholder names ({=Vorname}) and
                                            // the guest forms ({=VornameGast}) are accepted inside
                                            // a guest block, and both receive this guest's values.
                                            cHlp = cHlp.Replace("{=Vorname}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].sVorname)));
                                            cHlp = cHlp.Replace("{=VornameGast}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].sVorname)));
                                            cHlp = cHlp.Replace("{=Nachname}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].sNachname)));
                                            cHlp = cHlp.Replace("{=NachnameGast}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].sNachname)));
                                            cHlp = cHlp.Replace("{=Emailadresse}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].sEmail)));
                                            cHlp = cHlp.Replace("{=EmailadresseGast}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].sEmail)));
                                            cHlp = cHlp.Replace("{=GeburtsdatumGast}", WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[iListing].List_Gaeste[iGast].sGeburtsdatum)));
                                            // The separator is added after every rendered body, so
                                            // one guest with two bodies also gets ", " between
                                            // them.
                                            cAnschlussGaeste += cHlp + ", ";
                                        }
                                    }
                                    // Removes the final ", " only when something was rendered.
                                    if (!String.IsNullOrWhiteSpace(cAnschlussGaeste))
                                    {
                                        cAnschlussGaeste = cAnschlussGaeste.Substring(0, cAnschlussGaeste.Length - 2);
                                    }
                                }

                                // Replaces each guest region, markers included, with the joined
                                // guest text. The loop repeats because a room body can contain
                                // several regions, and every region gets the same text.
                                while (cListItem.IndexOf("{=TextBereichGastnamen}") > 0 && cListItem.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                                {
                                    String cAnfang = cListItem.Substring(0, cListItem.IndexOf("{=TextBereichGastnamen}"));
                                    String cEnde = cListItem.Substring(cListItem.IndexOf("{=TextBereichGastnamenEnde}") + "{=TextBereichGastnamenEnde}".Length);
                                    cListItem = cAnfang + cAnschlussGaeste + cEnde;
                                }

                                // Same replacement for service regions. Cutting at the markers
                                // removes the original body with them, so it is not rendered
                                // twice.
                                while (cListItem.IndexOf("{=TextBereichLeistungen}") > 0 && cListItem.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                                {
                                    String cAnfang = cListItem.Substring(0, cListItem.IndexOf("{=TextBereichLeistungen}"));
                                    String cEnde = cListItem.Substring(cListItem.IndexOf("{=TextBereichLeistungenEnde}") + "{=TextBereichLeistungenEnde}".Length);
                                    cListItem = cAnfang + cAnschlussLeistung + cEnde;
                                }

                                // Adds this rendered room block to the text for all rooms.
                                cAnschlusszimmer += cListItem;
                            }
                        }
                    }
                }
                // Every room region of the full document, markers included, is replaced by the
                // concatenation of all rendered room blocks. With no rendered rooms, the regions
                // are simply removed.
                while (sBestaetigung.IndexOf("{=TextBereichZimmer}") > 0 && sBestaetigung.IndexOf("{=TextBereichZimmerEnde}") > 0)
                {
                    String cAnfang = sBestaetigung.Substring(0, sBestaetigung.IndexOf("{=TextBereichZimmer}"));
                    String cEnde = sBestaetigung.Substring(sBestaetigung.IndexOf("{=TextBereichZimmerEnde}") + "{=TextBereichZimmerEnde}".Length);
                    sBestaetigung = cAnfang + cAnschlusszimmer + cEnde;
                }
                #endregion

                // Returns the document with every placeholder this method knows filled.
                // Placeholders that no branch touches stay as written.
                return sBestaetigung;
            }
            catch (Exception ex)
            {
                // Only protocol logging. Send_Bestaetigung receives the empty string and passes it
                // on unchanged.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Builds the hotel's booking summary directly as HTML, without any template. Labels follow
        /// the hotel's configured language, not the guest's. Order of sections: title bar, customer
        /// block with payment, newsletter and voucher notes, billing block, then one section per
        /// active room with rates, board, extras and guests. Returns an empty string on error.
        /// </summary>
        private String Create_BestaetigungHotel(IBE IBE_Temp, Allgemein Allgemein_Temp, bool bAenderung)
        {
            Functions clsFunctions = new Functions();
            try
            {
                // Shown upper-cased in the title bar. For German hotels it is assigned again
                // below, so the change wording is applied a second time there.
                String sBetreff = "New online booking (" + IBE_Temp.sReservierungsNr + ")";
                String cTeilnehmer = "Data of the customer";
                String cTeilnehmerRechnung = "Data of the invoice recipient";
                String cFirma = "Company";
                String cName = "Name";
                String cStrasse = "Street";
                String cOrt = "Town";
                String cLand = "Country";
                String cTelefon = "Telephone";
                String cFax = "Fax";
                String cEmail = "E-Mail";
                String cDaten = "Details Room";
                String cReservierungsnummer = "Reservation number";
                String cReservierungscode = "Reservation code";
                String cAnreise = "Arrival";
                String cAbreise = "Departure";
                String cAnzahlNaechte = "Number of nights";
                String cAnzahlErwachsene = "Number of adults";
                String cAnzahlKinder = "Number of children";
                String cBuchungsCode = "Booking code";
                String cUnsch = "Special requests";
                String cBezeichnung = "Designation";
                String cBeschreibung = "Description";
                String cGesamtpreis = "Total price";
                String cPreisProNacht = "Overnight price";
                String cRabatt = "Rebate";
                String cStorno = "Booking conditions";
                String cPreisDetails = "Daily prices";
                String cVerpflegung = "Board";
                String cVerpflegungspreis = "Price board";
                String cZusatzleistung = "Booked extra services";
                String cMenge = "Number";
                String cPreis = "Price";
                String cGaeste = "Names of guests";
                // Printed for guests who have neither first name, last name nor e-mail.
                String cKeineAngabe = "Not specified";
                // Added to the summary only when the customer asked for the newsletter.
                // Send_MailHotelNewsletter sends a separate notice as well.
                String cNewsletter = "The guest would like to subscribe to the hotel newsletter. The agreement has not yet been confirmed via the Double-Opt-In procedure. Please obtain this confirmation yourself, an automatic registration to your newsletter has therefore not taken place.";
                String cZahlung = "Payment information";
                String cGutscheinnummer = "Voucher number";
                String cGutscheinbetrag = "Voucher amount";
                String cHunsch = "Chosen wishes";
                String cGeschenke = "Chosen gifts";
                String cFuerZimmer = "for room *#*";
                String cKommentar = "Comment";
                String cPreisInfo = "*#* have already been paid online via +#+.";
                String cNotPayed = "The reservation has not yet been paid.";
                String cCreditcard = "Enter your credit card details";
                String cNoCreditcard = "No credit card information";
                // Must equal the board text stored on rate arrangements to be skipped. Here the
                // hotel's language picks the variant, while the guest text uses the booking
                // language.
                String cZusaetzliche = "Optional services can be booked in the next step";
                // Applies the change wording in the English set; a German hotel overwrites it in
                // the next block.
                if (bAenderung == true)
                {
                    sBetreff = "Change of a reservation (" + IBE_Temp.sReservierungsNr + ")";
                }
                // Only the hotel's language enum decides; the booking's language code plays no
                // part in this method.
                if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                {
                    sBetreff = "Neue Online-Buchung (" + IBE_Temp.sReservierungsNr + ")";
                    cTeilnehmer = "Daten des Bestellers";
                    cTeilnehmerRechnung = "Daten des Rechnungsempfängers";
                    cFirma = "Firma";
                    cName = "Name";
                    cStrasse = "Stra&szlig;e";
                    cOrt = "Ort";
                    cLand = "Land";
                    cTelefon = "Telefon";
                    cFax = "Fax";
                    cEmail = "E-Mail";
                    cDaten = "Details Zimmer";
                    cReservierungsnummer = "Reservierungsnummer";
                    cReservierungscode = "Reservierungscode";
                    cAnreise = "Anreise";
                    cAbreise = "Abreise";
                    cAnzahlNaechte = "Anzahl N&auml;chte";
                    cAnzahlErwachsene = "Anzahl Erwachsene";
                    cAnzahlKinder = "Anzahl Kinder";
                    cBuchungsCode = "Buchungscode";
                    cUnsch = "Sonderw&uuml;nsche";
                    cBezeichnung = "Bezeichnung";
                    cBeschreibung = "Beschreibung";
                    cGesamtpreis = "Gesamtpreis";
                    cPreisProNacht = "&Uuml;bernachtungspreis";
                    cRabatt = "Rabatt";
                    cStorno = "Buchungsbedingungen";
                    cPreisDetails = "Tagespreise";
                    cVerpflegung = "Verpflegung";
                    cVerpflegungspreis = "Preis Verpflegung";
                    cZusatzleistung = "Gebuchte Extraleistungen";
                    cMenge = "Anzahl";
                    cPreis = "Preis";
                    cGaeste = "Namen der G&auml;ste";
                    cKeineAngabe = "Keine Angabe";
                    cNewsletter = "Der Gast m&ouml;chte den Hotel-Newsletter abonnieren. Das Einverst&auml;ndnis wurde noch nicht über das Double-Opt-In Verfahren best&auml;tigt. Bitte holen Sie selbst diese Best&auml;tigung ein, eine automatische Anmeldung zu Ihrem Newsletter hat daher nicht stattgefunden.";
                    cZahlung = "Zahlungsinformation";
                    cGutscheinnummer = "Gutschein-Nummer";
                    cGutscheinbetrag = "Gutschein-Betrag";
                    cHunsch = "Gewählte Wünsche";
                    cGeschenke = "Gewählte Geschenke";
                    cFuerZimmer = "für Zimmer *#*";
                    cKommentar = "Kommentar";
                    cPreisInfo = "Es wurden bereits *#* über +#+ online bezahlt.";
                    cNotPayed = "Die Reservierung wurde noch nicht bezahlt.";
                    cCreditcard = "Angabe der Kreditkartendaten";
                    cNoCreditcard = "Keine Angabe der Kreditkartendaten";
                    cZusaetzliche = "Optionale Leistungen können im nächsten Schritt gebucht werden";
                    // Needed because the German default subject above has just replaced the
                    // English change wording.
                    if (bAenderung == true)
                    {
                        sBetreff = "Änderung einer Reservierung (" + IBE_Temp.sReservierungsNr + ")";
                    }
                }

                // Starts the document with a title bar that combines the upper-cased subject and
                // the hotel name. It uses the same CSS classes as the guest layout.
                String sBestaetigung = "<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"><html xmlns = \"http://www.w3.org/1999/xhtml\" ><head><meta http - equiv = \"Content-Type\" content = \"text/html; charset=utf-8\" /><title></title><style type = \"text/css\" >.cs95E872D0{ text-align:left; text-indent:0pt; margin: 0pt 0pt 0pt 0pt}.cs1B16EEB5{color:#000000;background-color:transparent;font-family:Verdana;font-size:10pt;font-weight:normal;font-style:normal;}</style></head><body>" +
                                       "<hr style=\"height:3px; background-color:black\">" +
                                       "<p><span style = \"font-weight:bold; font-size:20px\" >" + sBetreff.ToUpper() + " - " + Allgemein_Temp.sHotelname + "</span></p>" +
                                       "<hr style = \"height:3px; background-color:black\">" +
                                       "<br><br> " +
                                       "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cTeilnehmer + ":</b></span></p>";

                // Customer lines are emitted only for fields that are not blank, so the hotel mail
                // has no empty rows. The country line further down is always printed.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerFirma))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cFirma + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerFirma)) + "</span></p>";
                }
                // The name line appears when either name part exists. Salutation, title, first and
                // last name are joined with single spaces.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname) || !String.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname))
                {
                    // KeineAngabe and Divers give no salutation word. Other values print the enum
                    // member name.
                    if (IBE_Temp.enumBestellerAnrede == EnumAnrede.KeineAngabe || IBE_Temp.enumBestellerAnrede == EnumAnrede.Divers)
                    {
                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cName + ": " + WebUtility.HtmlEncode("");
                    }
                    else
                    {
                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cName + ": " + WebUtility.HtmlEncode(IBE_Temp.enumBestellerAnrede.ToString());
                    }
                    // Title and names are HTML-encoded here but do not pass through
                    // Check_Eingaben, unlike the other customer fields.
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerTitel))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.sBestellerTitel);
                    }
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.sBestellerVorname);
                    }
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.sBestellerNachname);
                    }
                    sBestaetigung += "</span></p>";
                }
                // Street: Check_Eingaben, then encoding, as in the guest text.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerStrasse))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cStrasse + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerStrasse)) + "</span></p>";
                }
                // Postcode and town share one line. Each part is added only when present, so there
                // is no stray space.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerPlz) || !String.IsNullOrWhiteSpace(IBE_Temp.sBestellerOrt))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cOrt + ":";
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerPlz))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerPlz));
                    }
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerOrt))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerOrt));
                    }
                    sBestaetigung += "</span></p>";
                }
                // Always printed, even when no country was chosen; Get_Land supplies the text.
                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cLand + ": " + WebUtility.HtmlEncode(clsFunctions.Get_Land(IBE_Temp.enumBestellerLand)) + "</span></p>";
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerTelefon))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cTelefon + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerTelefon)) + "</span></p>";
                }
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerFax))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cFax + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerFax)) + "</span></p>";
                }
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerEmail))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cEmail + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBestellerEmail)) + "</span></p>";
                }
                // Same token rule as the guest text: only whether a card token exists is reported.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sTokenKK))
                {
                    sBestaetigung = sBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(cCreditcard) + "</span></p>";
                }
                else
                {
                    sBestaetigung = sBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(cNoCreditcard) + "</span></p>";
                }

                // Same amount rule as the guest text: the stored amount is in hundredths and is
                // divided by 100. A VCC card type is spelled out.
                if (IBE_Temp.bBezahlt == true)
                {
                    String AcceptedCreditCards = IBE_Temp.sKKTyp;
                    if (IBE_Temp.sKKTyp == "VCC")
                    {
                        AcceptedCreditCards = "Virtual Credit Card";
                    }
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cZahlung + ": " + WebUtility.HtmlEncode(cPreisInfo.Replace("*#*", (Convert.ToDouble(IBE_Temp.sKKBetrag) / 100).ToString("N2") + " " + IBE_Temp.sKKWaehrung).Replace("+#+", AcceptedCreditCards)) + "</span></p>";
                }
                else
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cZahlung + ": " + WebUtility.HtmlEncode(cNotPayed) + "</span></p>";
                }
                // Only the hotel summary carries this note; the guest text has none.
                if (IBE_Temp.bNews == true)
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cNewsletter + "</span></p>";
                }
                // Voucher lines use the same conditions as the guest text: no voucher error, a
                // number that is not blank and an amount that is not zero.
                if (String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                {
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr))
                    {
                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cGutscheinnummer + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sGutscheinNr)) + "</span></p>";
                    }
                    if (IBE_Temp.dGutscheinBetrag != 0)
                    {
                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cGutscheinbetrag + ": " + IBE_Temp.dGutscheinBetrag.ToString("N2") + "</span></p>";
                    }
                }

                // Two empty paragraphs separate the customer block from the billing block.
                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cTeilnehmerRechnung + ":</b></span></p>";
                // Billing fields follow the customer rules: only non-blank values get a line.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungFirma))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cFirma + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungFirma)) + "</span></p>";
                }
                // Same salutation rule as the customer name; no title is printed for the billing
                // recipient.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungVorname) || !String.IsNullOrWhiteSpace(IBE_Temp.sRechnungNachname))
                {
                    if (IBE_Temp.enumRechnungAnrede == EnumAnrede.KeineAngabe || IBE_Temp.enumRechnungAnrede == EnumAnrede.Divers)
                    {
                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cName + ": " + WebUtility.HtmlEncode("");
                    }
                    else
                    {
                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cName + ": " + WebUtility.HtmlEncode(IBE_Temp.enumRechnungAnrede.ToString());
                    }
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungVorname))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.sRechnungVorname);
                    }
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungNachname))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.sRechnungNachname);
                    }
                    sBestaetigung += "</span></p>";
                }
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungStrasse))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cStrasse + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungStrasse)) + "</span></p>";
                }
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungPlz) || !String.IsNullOrWhiteSpace(IBE_Temp.sRechnungOrt))
                {
                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cOrt + ":";
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungPlz))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungPlz));
                    }
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sRechnungOrt))
                    {
                        sBestaetigung += " " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sRechnungOrt));
                    }
                    sBestaetigung += "</span></p>";
                }
                // Billing country is always printed, like the customer country.
                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cLand + ": " + WebUtility.HtmlEncode(clsFunctions.Get_Land(IBE_Temp.enumRechnungLand)) + "</span></p>";
                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>";

                // With no room list, the summary ends after the billing block.
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    Boolean bDeutsch = false;
                    // More than one active room adds the "for room n" suffix to gift and wish
                    // lists, as in the guest text.
                    if (IBE_Temp.List_BuchbareZimmer.Where(x => x.bAktiv == true).Count() > 1)
                    {
                        bDeutsch = true;
                    }
                    // c is the position in the full list, including inactive entries, so room
                    // numbers can have gaps.
                    for (int c = 0; c < IBE_Temp.List_BuchbareZimmer.Count; c++)
                    {
                        if (IBE_Temp.List_BuchbareZimmer[c].bAktiv == true)
                        {
                            // Gifts, wishes and free text are combined per room, as in the guest
                            // text, and "-" is used when empty.
                            String cHlp = "";
                            if (IBE_Temp.List_BuchbareZimmer[c].List_Geschenke != null)
                            {
                                String cGeschenk = "";
                                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[c].List_Geschenke.Count; i++)
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[c].List_Geschenke[i].bAktiv == true)
                                    {
                                        cGeschenk += IBE_Temp.List_BuchbareZimmer[c].List_Geschenke[i].sBezeichnung + ", ";
                                    }
                                }
                                if (!String.IsNullOrWhiteSpace(cGeschenk))
                                {
                                    cGeschenk = cGeschenk.Substring(0, cGeschenk.Length - 2);
                                    if (bDeutsch == true)
                                    {
                                        cHlp += cGeschenke + " " + cFuerZimmer.Replace("*#*", c.ToString()) + ": " + cGeschenk + ", ";
                                    }
                                    else
                                    {
                                        cHlp += cGeschenke + ": " + cGeschenk + ", ";
                                    }
                                }
                            }
                            if (IBE_Temp.List_BuchbareZimmer[c].List_Wuensche != null)
                            {
                                String cWuensche = "";
                                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[c].List_Wuensche.Count; i++)
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[c].List_Wuensche[i].bAktiv == true)
                                    {
                                        cWuensche += IBE_Temp.List_BuchbareZimmer[c].List_Wuensche[i].sBezeichnung + ", ";
                                    }
                                }
                                if (!String.IsNullOrWhiteSpace(cWuensche))
                                {
                                    cWuensche = cWuensche.Substring(0, cWuensche.Length - 2);
                                    if (bDeutsch == true)
                                    {
                                        cHlp += cHunsch + " " + cFuerZimmer.Replace("*#*", c.ToString()) + ": " + cWuensche + ", ";
                                    }
                                    else
                                    {
                                        cHlp += cHunsch + ": " + cWuensche + ", ";
                                    }
                                }
                            }
                            if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].sSonderwuensche))
                            {
                                cHlp += IBE_Temp.List_BuchbareZimmer[c].sSonderwuensche + ", ";
                            }
                            if (!String.IsNullOrWhiteSpace(cHlp))
                            {
                                cHlp = cHlp.Substring(0, cHlp.Length - 2);
                            }
                            else
                            {
                                cHlp = "-";
                            }

                            // The section header counts rooms from 1 (c + 1), while the "for room"
                            // suffix above uses c itself.
                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + cDaten + " " + (c + 1) + "</b>:</span></p>";
                            // Request-only hotels get no reservation number or code at all.
                            if (Allgemein_Temp.bNurAnfragen == false)
                            {
                                // An external system number, when present, replaces the per-room
                                // number and code. The same number then appears for every room.
                                if (!String.IsNullOrWhiteSpace(IBE_Temp.sFremdsystemReservierungNr))
                                {
                                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cReservierungsnummer + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sFremdsystemReservierungNr)) + "</span></p>";
                                }
                                else
                                {
                                    sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cReservierungsnummer + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].sReservierungsNr)) + "</span></p>" +
                                                       "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cReservierungscode + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].sReservierungsCode)) + "</span></p>";
                                }
                            }
                            // Dates, night count and children are computed exactly as in the guest
                            // text. The special-wish line is always printed, with "-" when empty.
                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cAnreise + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.Anreise.ToString("dd.MM.yyyy"))) + "</span></p>" +
                                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cAbreise + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.Abreise.ToString("dd.MM.yyyy"))) + "</span></p>" +
                                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cAnzahlNaechte + ": " + ((clsFunctions.Get_Datetime(clsFunctions.Check_Eingaben(IBE_Temp.Abreise.ToString("dd.MM.yyyy")))).Subtract(clsFunctions.Get_Datetime(clsFunctions.Check_Eingaben(IBE_Temp.Anreise.ToString("dd.MM.yyyy")))).Days) + "</span></p>" +
                                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cAnzahlErwachsene + ": " + IBE_Temp.List_BuchbareZimmer[c].iAnzahlErwachsene + "</span></p>" +
                                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cAnzahlKinder + ": " + Get_AlterKinder(IBE_Temp, c) + "</span></p>" +
                                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cUnsch + ": " + WebUtility.HtmlEncode(cHlp) + "</span></p>";

                            // The booking code line appears only when a code was entered.
                            if (!String.IsNullOrWhiteSpace(IBE_Temp.sBuchungsCode))
                            {
                                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cBuchungsCode + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.sBuchungsCode)) + "</span></p>";
                            }

                            // Walks room types, arrangements and rates, active entries only.
                            // Unlike the guest text, every active rate appends its own lines, so
                            // several active rates give several entries.
                            if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer != null)
                            {
                                for (int d = 0; d < IBE_Temp.List_BuchbareZimmer[c].List_Zimmer.Count; d++)
                                {
                                    // A room type is used only if it is active and has an
                                    // arrangement list.
                                    if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].bAktiv == true && IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement != null)
                                    {
                                        for (int e = 0; e < IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement.Count; e++)
                                        {
                                            if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].bAktiv == true && IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten != null)
                                            {
                                                for (int f = 0; f < IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten.Count; f++)
                                                {
                                                    // Each active rate gets its own designation, prices,
                                                    // conditions and daily prices.
                                                    if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].bAktiv == true)
                                                    {
                                                        // Conditions are joined per rate; cAngebot is reset
                                                        // for each rate.
                                                        String cAngebot = "";
                                                        // The room type name gets " - Rate: " and the rate
                                                        // name appended when one exists.
                                                        String cRate = IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].sBezeichnung;
                                                        if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sBezeichnung))
                                                        {
                                                            cRate += " - Rate: " + IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sBezeichnung;
                                                        }
                                                        // Prepayment, guarantee and cancellation-deadline
                                                        // texts are joined with ", ", and blank items are
                                                        // skipped.
                                                        if (clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sVorauszahlung) != "")
                                                        {
                                                            cAngebot += clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sVorauszahlung) + ", ";
                                                        }
                                                        if (clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sBuchungsgarantie) != "")
                                                        {
                                                            cAngebot += clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sBuchungsgarantie) + ", ";
                                                        }
                                                        if (clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sStornofrist) != "")
                                                        {
                                                            cAngebot += clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sStornofrist) + ", ";
                                                        }
                                                        if (!String.IsNullOrWhiteSpace(cAngebot))
                                                        {
                                                            cAngebot = cAngebot.Substring(0, cAngebot.Length - 2);
                                                        }

                                                        // When the arrangement has a name, it comes first,
                                                        // followed by the room and rate name in bold.
                                                        if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].sBezeichnung))
                                                        {
                                                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cBezeichnung + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].sBezeichnung)) + " - <b>" + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(cRate)) + "</b></span></p>";
                                                        }
                                                        else
                                                        {
                                                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cBezeichnung + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(cRate)) + "</span></p>";
                                                        }
                                                        // dPreis and dGesamtpreis both start from the room
                                                        // total, or from the discounted total when that is
                                                        // above zero.
                                                        Double dGesamtpreis = IBE_Temp.List_BuchbareZimmer[c].dGesamtpreis;
                                                        Double dPreis = IBE_Temp.List_BuchbareZimmer[c].dGesamtpreis;
                                                        if (IBE_Temp.List_BuchbareZimmer[c].dGesamtpreisRabatt > 0)
                                                        {
                                                            dPreis = IBE_Temp.List_BuchbareZimmer[c].dGesamtpreisRabatt;
                                                            dGesamtpreis = IBE_Temp.List_BuchbareZimmer[c].dGesamtpreisRabatt;
                                                        }
                                                        // dGesamtpreis loses the rate's board share, and
                                                        // dPreis gains the extras. Example: discounted 360,
                                                        // board 60 and extras 2 × 15 give 390.00 on the
                                                        // total line and 300.00 on the second line.
                                                        if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].dPreisanteilVerpflegung > 0)
                                                        {
                                                            dGesamtpreis = dGesamtpreis - IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].dPreisanteilVerpflegung;
                                                        }
                                                        // Only extras with a quantity above zero add to
                                                        // dPreis.
                                                        if (IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen != null)
                                                        {
                                                            for (int z = 0; z < IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen.Count; z++)
                                                            {
                                                                if (IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[z].iMenge > 0)
                                                                {
                                                                    dPreis = dPreis + (IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[z].iMenge * IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[z].dPreis);
                                                                }
                                                            }
                                                        }

                                                        // Description, total price and the second price
                                                        // line. Both amounts use two decimals in the current
                                                        // culture.
                                                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cBeschreibung + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].sBeschreibung)) + "</span></p>" +
                                                                         "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cGesamtpreis + ": " + dPreis.ToString("N2") + "</span></p>" +
                                                                         "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cPreisProNacht + ": " + dGesamtpreis.ToString("N2") + "</span></p>";
                                                        // Shown when the rate itself has a discounted total.
                                                        // The amount is the discounted minus the normal rate
                                                        // total, for example 360 − 400 gives −40.00,
                                                        // followed by the encoded discount text.
                                                        if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].dGesamtpreisRabatt > 0)
                                                        {
                                                            // Uses the rate's own totals, not the booked room's
                                                            // totals used above.
                                                            Double dRabatt = IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].dGesamtpreisRabatt - IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].dGesamtpreis;
                                                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cRabatt + ": " + dRabatt.ToString("N2") + " (" + WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].sRabatt) + ")</span></p>";
                                                        }
                                                        // The booking-conditions line appears only when at
                                                        // least one condition text exists.
                                                        if (!String.IsNullOrWhiteSpace(cAngebot))
                                                        {
                                                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cStorno + ": " + WebUtility.HtmlEncode(cAngebot) + "</span></p>";
                                                        }

                                                        // Daily prices are listed whenever the rate has a
                                                        // price list. Each entry shows its date and normal
                                                        // price, without any active filter.
                                                        if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].List_Preise != null)
                                                        {
                                                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                                                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cPreisDetails + ":</span></p>";
                                                            // One line per day in list order; the entries' dates
                                                            // are not checked against arrival and departure.
                                                            for (int g = 0; g < IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].List_Preise.Count; g++)
                                                            {
                                                                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].List_Preise[g].Datum.ToString("dd.MM.yyyy") + ": " + IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].List_Preise[g].dPreisNormal.ToString("N2") + "</span></p>";
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // First board source: the room's board list. Unlike the guest text,
                            // every active or mandatory entry adds its own lines.
                            Boolean bPreisgefunden = false;
                            if (IBE_Temp.List_BuchbareZimmer[c].List_Verpflegungen != null)
                            {
                                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[c].List_Verpflegungen.Count; i++)
                                {
                                    // Mandatory entries count even when they are not marked
                                    // active.
                                    if (IBE_Temp.List_BuchbareZimmer[c].List_Verpflegungen[i].bAktiv == true || IBE_Temp.List_BuchbareZimmer[c].List_Verpflegungen[i].bBuchungPflicht == true)
                                    {
                                        bPreisgefunden = true;
                                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                                         "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cVerpflegung + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Verpflegungen[i].sBezeichnung)) + "</span></p>" +
                                                         "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cVerpflegungspreis + ": " + IBE_Temp.List_BuchbareZimmer[c].List_Verpflegungen[i].dPreis.ToString("N2") + "</span></p>";
                                    }
                                }
                            }

                            // Fallback board source, used only when no board list entry matched:
                            // the board text on active arrangements of active room types.
                            if (bPreisgefunden == false)
                            {
                                if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer != null)
                                {
                                    for (int d = 0; d < IBE_Temp.List_BuchbareZimmer[c].List_Zimmer.Count; d++)
                                    {
                                        if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].bAktiv == true)
                                        {
                                            //Verpflegung
                                            if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement != null)
                                            {
                                                for (int e = 0; e < IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement.Count; e++)
                                                {
                                                    if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].bAktiv == true && IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten != null)
                                                    {
                                                        for (int f = 0; f < IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten.Count; f++)
                                                        {
                                                            // The marker sentence cZusaetzliche, in the hotel's
                                                            // language, and blank board texts are skipped. Each
                                                            // matching rate adds its own board lines.
                                                            if (IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].bAktiv == true && String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].sVerpflegung) == false && IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].sVerpflegung != cZusaetzliche)
                                                            {
                                                                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                                                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cVerpflegung + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].sVerpflegung)) + "</span></p>" +
                                                                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cVerpflegungspreis + ": " + IBE_Temp.List_BuchbareZimmer[c].List_Zimmer[d].List_RatenArrangement[e].List_Raten[f].dPreisanteilVerpflegung.ToString("N2") + "</span></p>";
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The extras heading is printed whenever the list exists, even if no
                            // item has a quantity above zero.
                            if (IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen != null)
                            {
                                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cZusatzleistung + ":</span></p>";

                                // Only extras with a quantity above zero get name, quantity, price
                                // and comment lines.
                                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen.Count; i++)
                                {
                                    if (IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[i].iMenge > 0)
                                    {
                                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cBezeichnung + ": " + WebUtility.HtmlEncode(clsFunctions.Check_Eingaben(IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[i].sBezeichnung)) + "</span></p>" +
                                                         "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cMenge + ": " + IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[i].iMenge + "</span></p>" +
                                                         "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cPreis + ": " + IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[i].dPreis.ToString("N2") + "</span></p>" +
                                                         "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cKommentar + ": " + WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[c].List_Extraleistungen[i].sKommentar) + "</span></p>";
                                    }
                                }
                            }
                            // The guest heading is printed whenever a guest list exists, and every
                            // guest gets a line.
                            if (IBE_Temp.List_BuchbareZimmer[c].List_Gaeste != null)
                            {
                                sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                                 "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cGaeste + ":</span></p>";

                                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer[c].List_Gaeste.Count; i++)
                                {
                                    // A guest with neither first name, last name nor e-mail prints
                                    // the "not specified" label instead.
                                    if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sVorname) || !String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sNachname) || !String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sEmail))
                                    {
                                        // KeineAngabe and Divers give no salutation. Other values
                                        // print the enum member name.
                                        if (IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].enumAnrede == EnumAnrede.KeineAngabe || IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].enumAnrede == EnumAnrede.Divers)
                                        {
                                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode("");
                                        }
                                        else
                                        {
                                            sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].enumAnrede.ToString());
                                        }
                                        if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sVorname))
                                        {
                                            sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sVorname.ToString());
                                        }
                                        if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sNachname))
                                        {
                                            sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sNachname.ToString());
                                        }
                                        // The birth date is shown in parentheses after the name,
                                        // exactly as stored.
                                        if (String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sGeburtsdatum) == false)
                                        {
                                            sBestaetigung += " (" + WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sGeburtsdatum.ToString()) + ")";
                                        }
                                        // The guest's e-mail follows the name on the same line.
                                        if (!String.IsNullOrWhiteSpace(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sEmail))
                                        {
                                            sBestaetigung += " " + WebUtility.HtmlEncode(IBE_Temp.List_BuchbareZimmer[c].List_Gaeste[i].sEmail);
                                        }
                                        sBestaetigung += "</span></p>";
                                    }
                                    else
                                    {
                                        // The label is inserted without encoding; it is a fixed
                                        // text from this method.
                                        sBestaetigung += "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + cKeineAngabe + "</span></p>";
                                    }
                                }
                                // Empty paragraph after the guest list of each room.
                                sBestaetigung += "<p></p>";
                            }
                        }
                    }
                }
                // Closes the document opened at the start; it is reached whether or not rooms were
                // rendered.
                sBestaetigung += "</body></html>";
                return sBestaetigung;
            }
            catch (Exception ex)
            {
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Formats a room's child count with ages, for example 2 children aged 4 and 9 give "2 (4,
        /// 9)". A count of zero or less gives "-". Ages come from the fixed fields iAlterKind1 to
        /// iAlterKind10, so a higher count still lists at most ten ages. An index outside the room
        /// list throws, and the method returns an empty string.
        /// </summary>
        private String Get_AlterKinder(IBE IBE_Temp, int iIndex)
        {
            Functions clsFunctions = new Functions();
            try
            {
                String cAnzahlKinder = "";
                // Only a positive count produces the bracketed list.
                if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder > 0)
                {
                    // The count comes first, then " (" opens the age list.
                    cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder + " (";

                    // Each threshold adds one more age, so a count of 3 adds the first three ages.
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 1)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind1 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 2)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind2 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 3)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind3 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 4)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind4 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 5)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind5 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 6)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind6 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 7)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind7 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 8)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind8 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 9)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind9 + ", ";
                    }
                    if (IBE_Temp.List_BuchbareZimmer[iIndex].iAnzahlKinder >= 10)
                    {
                        cAnzahlKinder += IBE_Temp.List_BuchbareZimmer[iIndex].iAlterKind10 + ", ";
                    }

                    // Removes the trailing ", " after the last age before the bracket is closed.
                    // At least one age was added, because the count is at least 1 here.
                    cAnzahlKinder = cAnzahlKinder.Substring(0, cAnzahlKinder.Length - 2);
                    cAnzahlKinder += ")";
                }
                else
                {
                    // Rooms without children show "-", the same as empty special wishes.
                    cAnzahlKinder = "-";
                }
                return cAnzahlKinder;
            }
            catch (Exception ex)
            {
                // Only protocol logging. The empty string then appears in place of the child
                // information.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Stores and sends the guest's confirmation. Nothing happens when the customer has no
        /// e-mail address. The copy is saved before sending, so it is recorded even when address
        /// validation or SMTP delivery fails. Reply-To points at the hotel's addresses, falling
        /// back to the no-reply address.
        /// </summary>
        private void Send_MailGast(IBE IBE_Temp, Allgemein Allgemein_Temp, string sBestaetigung, Boolean bLogo)
        {
            Functions clsFunctions = new Functions();
            // Read before the try block so that it is known when the catch block runs. It is used
            // only as a Reply-To address, never as a recipient.
            String cEmail = Allgemein_Temp.sEmail1;
            try
            {
                // Without a customer address, no copy is saved and no mail is built.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerEmail))
                {
                    // *#* takes the hotel name and +#+ the reservation number. Example: hotel "H"
                    // and number "R1" give 'Your booking at "H" (R1)'.
                    String cBetreff = "Your booking at \"*#*\" (+#+)";
                    String cBetreff1 = "Your booking request with \"*#*\" (+#+)";
                    if (IBE_Temp.sSprache.ToString().ToUpper().Contains("DE"))
                    {
                        cBetreff = "Ihre Buchung bei \"*#*\" (+#+)";
                        cBetreff1 = "Ihre Buchungsanfrage bei \"*#*\" (+#+)";
                    }

                    // An empty hotel address is replaced by the no-reply address, so the Reply-To
                    // list never gets an empty entry.
                    if (String.IsNullOrWhiteSpace(cEmail))
                    {
                        cEmail = Common.sEmailNoreply;
                    }

                    // The saved copy always carries the booking wording of the subject, even when
                    // the sent mail uses the request wording below.
                    clsFunctions.Save_Bestaetigung(IBE_Temp.sHotelId, Allgemein_Temp.sEmail1, "reservierung@booking-portal.example", IBE_Temp.sBestellerEmail, "", Allgemein_Temp.sEmail1, Allgemein_Temp.sEmail2, cBetreff.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", IBE_Temp.sReservierungsNr), sBestaetigung);

                    // The server name comes from the MailServer app setting; the port is fixed at
                    // 25.
                    SmtpClient smtpclient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    smtpclient.Port = 25;
                    // HTML body with UTF-8 subject and body, so the raw umlauts in the labels
                    // arrive intact.
                    MailMessage mailMessage = new MailMessage
                    {
                        From = new MailAddress("reservierung@booking-portal.example"),
                        Sender = new MailAddress("reservierung@booking-portal.example"),
                        Body = sBestaetigung,
                        IsBodyHtml = true,
                        SubjectEncoding = System.Text.Encoding.UTF8,
                        BodyEncoding = System.Text.Encoding.UTF8
                    };
                    // The Message-ID is built from the local time down to 1/10000 second, plus a
                    // fixed host part.
                    mailMessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));

                    // The address is added unvalidated here; validation only decides whether Send
                    // is called at the end.
                    mailMessage.To.Add(IBE_Temp.sBestellerEmail);
                    // The hotel's primary address, or the no-reply fallback, receives guest
                    // replies.
                    mailMessage.ReplyToList.Add(new MailAddress(cEmail));

                    // Request-only hotels get the booking-request wording in the subject.
                    if (Allgemein_Temp.bNurAnfragen == true)
                    {
                        mailMessage.Subject = cBetreff1.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", IBE_Temp.sReservierungsNr);
                    }
                    else
                    {
                        mailMessage.Subject = cBetreff.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", IBE_Temp.sReservierungsNr);
                    }
                    // The second hotel address is added to Reply-To only when it is not blank.
                    if (!String.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2))
                    {
                        mailMessage.ReplyToList.Add(new MailAddress(Allgemein_Temp.sEmail2));
                    }
                    // Set only when the template contained {=Logo}, so the cid reference in the
                    // body has a matching attachment.
                    if (bLogo == true)
                    {
                        // The logo file is looked up in a per-hotel folder on a fixed local drive,
                        // built from the hotel id and the configured file name.
                        string sDatei = @"D:\Images\" + Allgemein_Temp.sHotelId + @"\Logo\" + Allgemein_Temp.sLogoDateiname; //Pfad zur Logo-Datei 

                        // If the file is missing, the mail still goes out, just without the logo.
                        if (File.Exists(sDatei))
                        {
                            Attachment att = new Attachment(sDatei);
                            // Marking the attachment inline and giving it the ContentId "Logo"
                            // lets the "cid:Logo" image in the body show the file instead of
                            // listing it as a separate attachment.
                            att.ContentDisposition.Inline = true;
                            att.ContentDisposition.DispositionType = "inline";
                            att.ContentId = "Logo";
                            att.ContentType.Name = Path.GetFileName(sDatei);
                            // The media type follows the file extension in upper case; for example
                            // "logo.Jpeg" gives JPEG and image/jpeg. A name without a dot uses the
                            // whole name, which falls to the default.
                            switch (Allgemein_Temp.sLogoDateiname.Substring(Allgemein_Temp.sLogoDateiname.LastIndexOf(".") + 1).Trim().ToUpper())
                            {
                                case "JPG":
                                case "JPEG":
                                    att.ContentType.MediaType = "image/jpeg";
                                    break;
                                case "GIF":
                                    att.ContentType.MediaType = "image/gif";
                                    break;
                                case "TIF":
                                    att.ContentType.MediaType = "image/tiff";
                                    break;
                                case "PNG":
                                    att.ContentType.MediaType = "image/png";
                                    break;
                                // Unknown extensions are sent as image/png.
                                default:
                                    att.ContentType.MediaType = "image/png";
                                    break;
                            }
                            mailMessage.Attachments.Add(att);
                        }
                    }
                    // Send runs only when the customer address passes EmailAddressAttribute. An
                    // invalid address means no mail and no error, while the copy has already been
                    // saved.
                    EmailAddressAttribute emailAddressAttribute = new EmailAddressAttribute();
                    if (emailAddressAttribute.IsValid(IBE_Temp.sBestellerEmail))
                    {
                        smtpclient.Send(mailMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and also reported through Write_EmailFehlerMailVersand with
                // the customer address and both hotel addresses.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunctions.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, "Fehler beim Senden der Reservierungsbestätigung an den Gast", IBE_Temp.sBestellerEmail, Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, true);
            }
        }
        /// <summary>
        /// Tells the hotel, in a plain-text mail, that the customer asked for the newsletter, with
        /// instructions for double opt-in. Nothing is sent to the guest and no copy is saved.
        /// </summary>
        private void Send_MailHotelNewsletter(IBE IBE_Temp, Allgemein Allgemein_Temp)
        {
            Functions clsFunctions = new Functions();
            // Set before the try block so that the catch block can name the attempted address. It
            // stays empty when the hotel has no primary address, and then nothing is sent.
            String cEmail = "";
            if (!String.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1))
            {
                cEmail = Allgemein_Temp.sEmail1;
            }
            try
            {
                string sBetreff = "";
                String cGuest = "";

                // Builds "salutation first last, e-mail" with single spaces only between parts
                // that exist. For example, Herr with first name A and last name B gives "Mr. A B,
                // " followed by the e-mail in English.
                if (IBE_Temp.enumBestellerAnrede == EnumAnrede.Frau)
                {
                    if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                    {
                        cGuest = "Frau";
                    }
                    else
                    {
                        cGuest = "Mrs.";
                    }
                }
                else if (IBE_Temp.enumBestellerAnrede == EnumAnrede.Herr)
                {
                    if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                    {
                        cGuest = "Herr";
                    }
                    else
                    {
                        cGuest = "Mr.";
                    }
                }
                // The first name is added with a leading space only when something came before it.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname))
                {
                    if (!String.IsNullOrWhiteSpace(cGuest))
                    {
                        cGuest += " ";
                    }
                    cGuest += IBE_Temp.sBestellerVorname;
                }
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname))
                {
                    if (!String.IsNullOrWhiteSpace(cGuest))
                    {
                        cGuest += " ";
                    }
                    cGuest += IBE_Temp.sBestellerNachname;
                }

                // The comma and e-mail are always appended, so an empty customer name leaves the
                // text starting with ", ".
                cGuest = cGuest + ", " + IBE_Temp.sBestellerEmail;

                // The body uses \r\n line breaks because the mail is sent as plain text. The
                // timestamp is the local server time.
                string sText = "In the online booking just made, the orderer (" + cGuest + ") has indicated to want to subscribe to the newsletter. The guest's consent must be logged via the double opt-in procedure.\r\n" +
                                "For this purpose, you must first send the guest an e-mail confirming his newsletter subscription. The guest must confirm this e-mail to you again. Only when you have received this confirmation may the guest receive your newsletter.\r\n" +
                                "The guest's confirmation is your legal assurance that the guest has consented to receive the newsletter.\r\n\r\nThis message was created automatically on " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + ". No response is required!";
                if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                {
                    sText = "In der soeben vorgenommenen Online-Buchung hat der Besteller (" + cGuest + ") angegeben den Newsletter abonnieren zu wollen. Die Einwilligung des Gastes muss über das Double-Opt-In-Verfahren protokolliert werden.\r\n" +
                            "Dem Gast muss hierzu zunächst von Ihnen eine E-Mail mit der Bestätigung seiner Newsletter-Anmeldung zugesandt werden. Diese E-Mail muss der Gast gegenüber Ihnen erneut bestätigen. Erst wenn Sie diese Bestätigung erhalten haben, darf der Gast Ihren Newsletter erhalten.\r\n" +
                            "Die Bestätigung des Gastes ist Ihre rechtliche Absicherung, dass der Gast eingewilligt hat den Newsletter zu erhalten.\r\n\r\nDiese Nachricht wurde am " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " automatisch erzeugt. Es ist keine Antwort erforderlich!";
                }

                // The subject follows the hotel's language, like the body text.
                sBetreff = "New newsletter subscription";
                if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                {
                    sBetreff = "Neue Newsletter-Anmeldung";
                }

                // With no primary hotel address, the method ends without sending and without
                // logging.
                if (cEmail != "")
                {
                    SmtpClient smtpclient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    smtpclient.Port = 25;
                    // IsBodyHtml is left at its default, so the text goes out as plain text.
                    MailMessage mailMessage = new MailMessage
                    {
                        From = new MailAddress("reservierung@booking-portal.example"),
                        Sender = new MailAddress("reservierung@booking-portal.example"),
                        Subject = sBetreff,
                        Body = sText,
                        SubjectEncoding = System.Text.Encoding.UTF8,
                        BodyEncoding = System.Text.Encoding.UTF8
                    };
                    mailMessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                    // The primary address is always the first recipient; the optional second
                    // address follows.
                    mailMessage.To.Add(cEmail);
                    // Replies are directed to the no-reply address.
                    mailMessage.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                    // The second hotel address is added only when it passes validation.
                    if (!String.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2))
                    {
                        EmailAddressAttribute emailAddressAttribute = new EmailAddressAttribute();
                        if (emailAddressAttribute.IsValid(Allgemein_Temp.sEmail2))
                        {
                            mailMessage.To.Add(Allgemein_Temp.sEmail2);
                        }
                    }
                    // The primary address is validated last, and it alone decides whether anything
                    // is sent.
                    EmailAddressAttribute emailAddressAttribute1 = new EmailAddressAttribute();
                    if (emailAddressAttribute1.IsValid(cEmail))
                    {
                        smtpclient.Send(mailMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported together with both hotel addresses.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunctions.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, "Fehler beim Senden der Reservierungsbestätigung an das Hotel", "", cEmail + ", " + Allgemein_Temp.sEmail2, false);
            }
        }
        /// <summary>
        /// Stores and sends an HTML mail to the hotel's primary address and, when valid, its
        /// secondary address. It serves both the hotel summary and the hotel copy of the guest
        /// text. The subject depends on the hotel language and on bAenderung.
        /// </summary>
        private void Send_MailHotel(IBE IBE_Temp, Allgemein Allgemein_Temp, string sBestaetigung, bool bAenderung)
        {
            Functions clsFunctions = new Functions();
            // Set before the try block so that the catch block can name the attempted address. It
            // stays empty when the hotel has no primary address.
            String cEmail = "";
            if (!String.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1))
            {
                cEmail = Allgemein_Temp.sEmail1;
            }
            try
            {
                // Subject as in Create_BestaetigungHotel: new booking or change, plus the
                // reservation number.
                string sBetreff = "New online booking (" + IBE_Temp.sReservierungsNr + ")";
                if (bAenderung == true)
                {
                    sBetreff = "Change of a reservation (" + IBE_Temp.sReservierungsNr + ")";
                }
                // The German branch reassigns the subject and then applies the change wording
                // again when needed.
                if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                {
                    sBetreff = "Neue Online-Buchung (" + IBE_Temp.sReservierungsNr + ")";
                    if(bAenderung == true)
                    {
                        sBetreff = "Änderung einer Reservierung (" + IBE_Temp.sReservierungsNr + ")";
                    }
                }

                // The copy is saved before any address check, so it is recorded even when the
                // hotel has no address or the send fails.
                clsFunctions.Save_Bestaetigung(IBE_Temp.sHotelId, "reservierung@booking-portal.example", "reservierung@booking-portal.example", Allgemein_Temp.sEmail1, Allgemein_Temp.sEmail2, "reservierung@booking-portal.example", "", sBetreff, sBestaetigung);

                // With no primary address, nothing is sent and no error is logged.
                if (cEmail != "")
                {
                    SmtpClient smtpclient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    smtpclient.Port = 25;
                    // HTML body with UTF-8 encoding, the same as the guest mail.
                    MailMessage mailMessage = new MailMessage
                    {
                        From = new MailAddress("reservierung@booking-portal.example"),
                        Sender = new MailAddress("reservierung@booking-portal.example"),
                        Subject = sBetreff,
                        Body = sBestaetigung,
                        IsBodyHtml = true,
                        SubjectEncoding = System.Text.Encoding.UTF8,
                        BodyEncoding = System.Text.Encoding.UTF8
                    };
                    mailMessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                    // The primary address is always the first recipient.
                    mailMessage.To.Add(cEmail);
                    // Hotel replies go to the no-reply address, not to the guest.
                    mailMessage.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                    // The second address is added only when it is not blank and passes
                    // EmailAddressAttribute.
                    if (!String.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2))
                    {
                        EmailAddressAttribute emailAddressAttribute = new EmailAddressAttribute();
                        if (emailAddressAttribute.IsValid(Allgemein_Temp.sEmail2))
                        {
                            mailMessage.To.Add(Allgemein_Temp.sEmail2);
                        }
                    }
                    // The primary address must pass validation, otherwise nothing is sent even if
                    // the second address is valid.
                    EmailAddressAttribute emailAddressAttribute1 = new EmailAddressAttribute();
                    if (emailAddressAttribute1.IsValid(cEmail))
                    {
                        smtpclient.Send(mailMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and reported together with both hotel addresses.
                clsFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clsFunctions.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, "Fehler beim Senden der Reservierungsbestätigung an das Hotel", "", cEmail + ", " + Allgemein_Temp.sEmail2, false);
            }
        }
        #endregion
    }
}
