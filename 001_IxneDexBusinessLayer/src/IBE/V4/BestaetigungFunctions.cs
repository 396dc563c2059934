/*
 * Builds and sends the booking confirmation e-mails for a reservation. Send_Bestaetigung is the
 * entry point and acts only when Check_ReservierungVersandBestaetigung returns false. It sets the
 * cancellation-insurance flags, loads the hotel's general settings, and then either only notifies
 * the hotel or also writes a statistics entry, renders the guest text and sends it to the
 * configured recipients. Create_Bestaetigung fills a placeholder template per active room, using
 * nested room, guest-name and extra-service blocks, and falls back to a built-in German or English
 * layout when the stored template is empty or its markers are unbalanced. Create_BestaetigungHotel
 * writes a fixed-layout summary in the hotel's language, and Get_AlterKinder formats child ages
 * for both. The Send_ methods deliver over SMTP and log and report failures instead of throwing,
 * while the two tariff wrappers rethrow.
 */
using System;
using System.Net;
using System.Net.Mail;
using static IxneDex.BusinessLayer.IBE.V4.Allianz;
using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung;
using IxneDex.BusinessLayer.IBE.V4.Konfiguration;
using IxneDex.Database;
using System.Collections.Generic;
using System.Data;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System.IO;
using System.Text.RegularExpressions;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.Translation.IBE;

namespace IxneDex.BusinessLayer.IBE.V4
{
    /// <summary>
    /// Extends SixFunctions and keeps no fields, so every call builds its own helpers and calls do
    /// not share state. The private members are reached only through Send_Bestaetigung, which
    /// decides their order.
    /// </summary>
    public class BestaetigungFunctions : SixFunctions
    {
        public BestaetigungFunctions() { }

        /// <summary>
        /// Get_Tarife
        /// </summary>
        /// <param name="IBE_Temp"></param>
        public Allianz.AllianzIBE Get_Tarife(IBE IBE_Temp)
        {
            // The catch only rethrows, so any exception from creating the helper or from the
            // lookup reaches the caller with its original stack trace. Nothing is logged here,
            // unlike in the confirmation methods further down.
            try
            {
                // A fresh V4 helper is created on every call and used for this single lookup; the
                // whole booking object is handed over and the helper's result is returned
                // unchanged.
                var Allianz_Temp = new IxneDex.BusinessLayer.IBE.V4.AllianzFunctions();
                return Allianz_Temp.Get_Tarife(IBE_Temp);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Set_Tarif
        /// </summary>
        /// <param name="IBE_Temp"></param>
        public Allianz.TarifBuchenResponse.Elvia_InsuranceBookRS Set_Tarif(IBE IBE_Temp)
        {
            try
            {
                var Allianz_Temp = new IxneDex.BusinessLayer.IBE.V4.AllianzFunctions();
                // Unlike Get_Tarife, only the booking's AllianzIBE member is passed on, and the
                // typed booking response comes back untouched; exceptions propagate through the
                // bare rethrow.
                return Allianz_Temp.Set_Tarif(IBE_Temp.AllianzIBE);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Send_Bestaetigung
        /// </summary>
        /// <param name="IBE_Temp"></param>
        public void Send_Bestaetigung(IBE IBE_Temp, bool bBooking = false, bool bAenderung = false)
        {
            // Both helpers are created before the try block so that the catch at the end can still
            // use Functions_Temp to log and report the error.
            Functions Functions_Temp = new Functions();
            // SqlFunctions is used only for the template query on the non-booking path.
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                // The whole send sequence runs only when this check returns false for the hotel
                // and reservation number; otherwise the method returns without building, sending
                // or updating anything.
                if(Functions_Temp.Check_ReservierungVersandBestaetigung(IBE_Temp.sHotelId, IBE_Temp.sResNr) == false)
                {
                    // The insurance flags and agency number are written onto the booking before
                    // any mail is built, because Create_Bestaetigung reads bErvDe, bErvAt and
                    // bAllianz to decide which insurance link, if any, goes into each room block.
                    Get_Stornoversicherung(ref IBE_Temp);
                    IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions Allgemein_PC = new IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
                    // These settings drive every later branch: which recipients get mail, the
                    // hotel's language for the hotel mail, request-only mode, bank details, the
                    // hotel's addresses and the logo file name.
                    IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp = Allgemein_PC.Get_Allgemein(IBE_Temp.sHotelId);

                    // With bBooking set, only the hotel summary is built and sent, and only if
                    // bBestaetigungHotel is on. This path writes no statistics entry and sends no
                    // guest mail, no combined copy and no newsletter notice.
                    if (bBooking)
                    {
                        if (Allgemein_Temp.bBestaetigungHotel)
                        {
                            String sMailBestaetigung_Hotel = Create_BestaetigungHotel(IBE_Temp, Allgemein_Temp, bAenderung);
                            Send_MailHotel(IBE_Temp, Allgemein_Temp, sMailBestaetigung_Hotel, bAenderung);
                        }
                    }
                    else
                    {
                        // Label passed to Write_StatistikV4 to classify the booking; it keeps this
                        // default unless the source check below matches.
                        String sTypBuchung = "ixnedex";
                        // Both source fields are upper-cased, so the match ignores case. Because
                        // && binds tighter than ||, each null check guards only its own field, and
                        // either field alone can switch the label.
                        if (IBE_Temp.sQuelle != null && IBE_Temp.sQuelle.ToUpper().Contains("GOOGLE") || IBE_Temp.sQuelleKunde != null && IBE_Temp.sQuelleKunde.ToUpper().Contains("GOOGLE"))
                        {
                            sTypBuchung = "Google";
                        }

                        String sBestaetigung = "";
                        Boolean bLogo = false;
                        // The statistics entry is written before the template is loaded or any
                        // mail is sent, so it is recorded even if a later step throws into the
                        // catch below.
                        Functions_Temp.Write_StatistikV4(IBE_Temp, sTypBuchung);

                        // The hotel id passes through Check_Eingaben, and a null result becomes an
                        // empty string so Replace cannot throw. Every single quote is then doubled
                        // before the value goes inside the quoted SQL literal.
                        DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from BESTAETIGUNG where HOTEL_ID='" + (Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) ?? "").Replace("'", "''") + "'");

                        // Each row overwrites sBestaetigung, so after the loop it holds the text
                        // from the last row. With no rows it stays empty, and Create_Bestaetigung
                        // then falls back to its built-in layout.
                        for (int iIndex = 0; iIndex < DataTable_Temp.Rows.Count; iIndex++)
                        {
                            // Get_Bestaetigung resolves the row's text for the booking's language;
                            // an empty result triggers the retry below with the fixed code EN.
                            sBestaetigung = Functions_Temp.Get_Bestaetigung(DataTable_Temp, iIndex, IBE_Temp.sSprache, IBE_Temp.sHotelId);
                            if (sBestaetigung == "")
                            {
                                // Ist für die Sprache keine Bestätigung hinterlegt => auf Englisch ausweichen.
                                sBestaetigung = Functions_Temp.Get_Bestaetigung(DataTable_Temp, iIndex, "EN", IBE_Temp.sHotelId);

                            }
                        }
                        // The logo flag is read from the raw template before any placeholder is
                        // replaced, because Create_Bestaetigung turns {=Logo} into an image
                        // reference. Send_MailGast attaches the file only when this flag is true.
                        if (sBestaetigung.Contains("{=Logo}"))
                        {
                            bLogo = true;
                        }

                        // Both bodies are built before any send, so each recipient switch below
                        // can reuse them. The guest body also serves as the hotel's copy when
                        // bBestaetigungGastHotel is on.
                        String sMailBestaetigung = Create_Bestaetigung(IBE_Temp, sBestaetigung, Allgemein_Temp);
                        // The hotel summary is built even when bBestaetigungHotel is off, in which
                        // case it is simply not sent.
                        String sMailBestaetigung_Hotel = Create_BestaetigungHotel(IBE_Temp, Allgemein_Temp, bAenderung);

                        // The three recipient switches are independent. A hotel can receive its
                        // own summary and a copy of the guest text, each through a separate
                        // Send_MailHotel call with the same subject logic.
                        if (Allgemein_Temp.bBestaetigungGast)
                        {
                            Send_MailGast(IBE_Temp, Allgemein_Temp, sMailBestaetigung, bLogo);
                        }
                        if (Allgemein_Temp.bBestaetigungHotel)
                        {
                            Send_MailHotel(IBE_Temp, Allgemein_Temp, sMailBestaetigung_Hotel, bAenderung);
                        }
                        if (Allgemein_Temp.bBestaetigungGastHotel)
                        {
                            Send_MailHotel(IBE_Temp, Allgemein_Temp, sMailBestaetigung, bAenderung);
                        }

                        // When the booking carries the newsletter wish, the hotel gets a separate
                        // plain-text notice that the guest's consent still has to be confirmed.
                        if (IBE_Temp.bNews)
                        {
                            Send_MailHotelNewsletter(IBE_Temp, Allgemein_Temp);
                        }
                    }
                    // Reached on both paths after the mails are sent, but skipped when anything
                    // above throws, because the exception goes straight to the catch. The send
                    // methods catch their own SMTP errors, so a failed delivery does not stop this
                    // call.
                    Functions_Temp.Update_VormerkungBestaetigung(IBE_Temp.sHotelId, IBE_Temp.sResNr);
                }
            }
            catch (Exception e)
            {
                // Errors are written to the protocol and also reported by mail, and they are not
                // rethrown, so a caller cannot tell from this method whether any mail went out.
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehler(IBE_Temp.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }

        
        /// <summary>
        /// Get_Stornoversicherung
        /// </summary>
        /// <param name="IBE_Temp"></param>
        private void Get_Stornoversicherung(ref IBE IBE_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // The licence record and the three provider settings are all looked up before any
                // check. A failing lookup aborts the method through the catch and leaves the
                // booking's insurance flags as they were.
                LizenzFunctions Lizenz_PC = new LizenzFunctions();
                IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.AllianzFunctions Allianz_PC = new IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.AllianzFunctions();
                IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.ErvAtFunctions ErvAt_PC = new IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.ErvAtFunctions();
                IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.ErvDeFunctions ErvDe_PC = new IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.ErvDeFunctions();

                var Allianz_IBE = new IxneDex.BusinessLayer.IBE.V4.AllianzFunctions();
                var Lizenz_Temp = Lizenz_PC.Get_Lizenz(IBE_Temp.sHotelId, IBE_Temp.sUser, false);
                var Allianz_Temp = Allianz_PC.Get_Allianz(IBE_Temp.sHotelId);
                var ErvAt_Temp = ErvAt_PC.Get_ErvAt(IBE_Temp.sHotelId);
                var ErvDe_Temp = ErvDe_PC.Get_ErvDe(IBE_Temp.sHotelId);

                // Without a licence record no flag is set at all. Each provider needs its settings
                // record to exist and be active, and the matching licence bit must be true.
                if (Lizenz_Temp != null)
                {
                    // Sets the flag and copies the agency number, which Create_Bestaetigung later
                    // splits into two URL parameters for this provider.
                    if (ErvDe_Temp != null && ErvDe_Temp.bAktiv && Lizenz_Temp.bErvDe == true)
                    {
                        IBE_Temp.bErvDe = true;
                        IBE_Temp.sStornoVersAgentNr = ErvDe_Temp.sAgenturnummer;
                    }
                    // Same pattern for the second provider, whose agency number is later used
                    // whole as a single URL parameter.
                    if (ErvAt_Temp != null && ErvAt_Temp.bAktiv && Lizenz_Temp.bErvAt == true)
                    {
                        IBE_Temp.bErvAt = true;
                        IBE_Temp.sStornoVersAgentNr = ErvAt_Temp.sAgenturnummer;
                    }
                    // This provider sets only its flag. No agency number is copied, and the link
                    // built for it later contains no per-hotel or booking value.
                    if (Allianz_Temp != null && Allianz_Temp.bAktiv && Lizenz_Temp.bAllianz == true)
                    {
                        IBE_Temp.bAllianz = true;
                    }
                }

            }
            catch (Exception e)
            {
                // Failures here are only logged, not mailed or rethrown, so Send_Bestaetigung
                // continues with whatever flags were set before the failure.
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
        /// <summary>
        /// Create_Bestaetigung
        /// </summary>
        /// <param name="IBE_Temp"></param>
        /// <param name="sBestaetigung"></param>
        /// <param name="Allgemein_Temp"></param>
        private String Create_Bestaetigung(IBE IBE_Temp, String sBestaetigung, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Stored templates may carry escaped angle brackets, and turning &lt; and &gt;
                // back into characters restores the markup. A null template is first treated as
                // empty so that the Replace calls cannot throw.
                sBestaetigung = (sBestaetigung ?? "").Replace("&lt;", "<");
                sBestaetigung = sBestaetigung.Replace("&gt;", ">");

                // Each of the three block kinds must have as many start markers as end markers. In
                // these patterns a brace followed by letters is taken literally, so the counts are
                // plain occurrence counts. Any mismatch discards the template, which leads to the
                // built-in layout.
                if ((Regex.Matches(sBestaetigung, "{=TextBereichZimmer}").Count != Regex.Matches(sBestaetigung, "{=TextBereichZimmerEnde}").Count) || (Regex.Matches(sBestaetigung, "{=TextBereichGastnamen}").Count != Regex.Matches(sBestaetigung, "{=TextBereichGastnamenEnde}").Count) || (Regex.Matches(sBestaetigung, "{=TextBereichLeistungen}").Count != Regex.Matches(sBestaetigung, "{=TextBereichLeistungenEnde}").Count))
                {
                    sBestaetigung = "";
                }
                else
                {
                    // The order check works on a copy, so the real template keeps every marker for
                    // the extraction further down.
                    String sPruefung = sBestaetigung;

                    // Pairs are consumed from the left. The first start marker must come before
                    // the first end marker; then both, 20 and 24 characters long, are removed and
                    // the next pair is tested. The sequence start, end, start, end passes, while
                    // end, start, start, end fails in the first round and clears the template.
                    while (sPruefung.IndexOf("{=TextBereichZimmer}") > 0 && sPruefung.IndexOf("{=TextBereichZimmerEnde}") > 0)
                    {
                        if (sPruefung.IndexOf("{=TextBereichZimmer}") > sPruefung.IndexOf("{=TextBereichZimmerEnde}"))
                        {
                            sBestaetigung = "";
                            break;
                        }
                        sPruefung = sPruefung.Remove(sPruefung.IndexOf("{=TextBereichZimmer}"), 20);
                        sPruefung = sPruefung.Remove(sPruefung.IndexOf("{=TextBereichZimmerEnde}"), 24);
                    }

                    // Same order check for guest-name blocks, whose markers are 23 and 27
                    // characters long. After a failure the template is already cleared, but the
                    // loop below still runs on the copy.
                    while (sPruefung.IndexOf("{=TextBereichGastnamen}") > 0 && sPruefung.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                    {
                        if (sPruefung.IndexOf("{=TextBereichGastnamen}") > sPruefung.IndexOf("{=TextBereichGastnamenEnde}"))
                        {
                            sBestaetigung = "";
                            break;
                        }
                        sPruefung = sPruefung.Remove(sPruefung.IndexOf("{=TextBereichGastnamen}"), 23);
                        sPruefung = sPruefung.Remove(sPruefung.IndexOf("{=TextBereichGastnamenEnde}"), 27);
                    }

                    // Same order check for extra-service blocks, with markers of 24 and 28
                    // characters.
                    while (sPruefung.IndexOf("{=TextBereichLeistungen}") > 0 && sPruefung.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                    {
                        if (sPruefung.IndexOf("{=TextBereichLeistungen}") > sPruefung.IndexOf("{=TextBereichLeistungenEnde}"))
                        {
                            sBestaetigung = "";
                            break;
                        }
                        sPruefung = sPruefung.Remove(sPruefung.IndexOf("{=TextBereichLeistungen}"), 24);
                        sPruefung = sPruefung.Remove(sPruefung.IndexOf("{=TextBereichLeistungenEnde}"), 28);
                    }
                }

                // Salutations default to English. The German variants differ for female, male and
                // unspecified or other recipients, and the switch on enumReAnrede further down
                // picks one of the three.
                String sBriefanrede = "Dear";
                String sAnrede = "Dear";
                String sAnredeMeine = "Dear";
                // The language test is a substring check on the upper-cased language code, so any
                // code containing DE selects German here. It does not depend on the hotel's
                // language setting, which only the hotel summary uses.
                if (IBE_Temp.sSprache.ToString().ToUpper().Contains("DE"))
                {
                    sBriefanrede = "Sehr geehrte";
                    sAnrede = "Sehr geehrter";
                    sAnredeMeine = "Sehr geehrte*r";
                }

                String sBitteDank;
                String sIhreBuchung;
                String sDatenWerParucht;
                String sDatenStrasse;
                String sDatenOrt;
                String sDatenTelefon;
                String sDatenMail;
                String sDatenReNr;
                String sDatenResNr;
                String sDatenAnreise;
                String sDatenAbreise;
                String sDatenGesamtpreis;
                String sDatenNamenGaeste;
                String sDatenBuchungsbedingungen;
                String sDatenLand;
                String sDatenHotel;
                String sDatenErwachsene;
                String sDatenKinder;
                String sDatenVerpf;
                String sDatenNaechte;
                String sDatenRabatt;
                String sDatenZusatzleistungen;
                String sDatenIhrAnliegen;

                // An empty template is replaced by a built-in layout that uses the same
                // placeholders a stored template would. This happens when none was stored, the
                // stored one was empty, or the marker checks above rejected it.
                if (sBestaetigung == "")
                {
                    sBitteDank = "many thanks for your booking.";
                    sIhreBuchung = "We have made a binding booking for you as follows:";
                    sDatenWerParucht = "Data of the customer";
                    sDatenStrasse = "Street";
                    sDatenOrt = "Town";
                    sDatenTelefon = "Telephone";
                    sDatenMail = "E-Mail";
                    sDatenReNr = "Reservation number";
                    sDatenResNr = "Reservation code";
                    sDatenAnreise = "Arrival";
                    sDatenAbreise = "Departure";
                    sDatenGesamtpreis = "Total price for";
                    sDatenNamenGaeste = "Names of guests";
                    sDatenBuchungsbedingungen = "Booking conditions";
                    sDatenLand = "Country";
                    sDatenHotel = "Hotel";
                    sDatenErwachsene = "adults";
                    sDatenKinder = "children";
                    sDatenVerpf = "Board";
                    sDatenNaechte = "nights";
                    sDatenRabatt = "Discount";
                    sDatenZusatzleistungen = "Additional services";
                    sDatenIhrAnliegen = "Your request";

                    // The German labels are written with HTML entities because they are
                    // concatenated straight into the markup and never pass through HtmlEncode.
                    if (IBE_Temp.sSprache.ToString().ToUpper().Contains("DE"))
                    {
                        sBitteDank = "vielen Dank f&uuml;r Ihre Buchung.";
                        sIhreBuchung = "Wir haben f&uuml;r Sie wie folgt verbindlich gebucht:";
                        sDatenWerParucht = "Daten des Bestellers";
                        sDatenStrasse = "Stra&szlig;e";
                        sDatenOrt = "Ort";
                        sDatenTelefon = "Telefon";
                        sDatenMail = "E-Mail";
                        sDatenReNr = "Reservierungsnummer";
                        sDatenResNr = "Reservierungscode";
                        sDatenAnreise = "Anreise";
                        sDatenAbreise = "Abreise";
                        sDatenGesamtpreis = "Gesamtpreis f&uuml;r";
                        sDatenNamenGaeste = "Namen der G&auml;ste";
                        sDatenBuchungsbedingungen = "Buchungsbedingungen";
                        sDatenLand = "Land";
                        sDatenHotel = "Hotel";
                        sDatenErwachsene = "Erwachsene";
                        sDatenKinder = "Kinder";
                        sDatenVerpf = "Verpflegung";
                        sDatenNaechte = "N&auml;chte";
                        sDatenRabatt = "Rabatt";
                        sDatenZusatzleistungen = "Zusatzleistungen";
                        sDatenIhrAnliegen = "Ihr Anliegen";
                    }

                    // Currency symbol for the price lines of the built-in layout, with the euro
                    // sign for any unlisted value. Stored templates get no currency symbol from
                    // this code.
                    String sWaehrung = "";
                    switch (IBE_Temp.enumWaehrung)
                    {
                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro: sWaehrung = "€"; break;
                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar: sWaehrung = "$"; break;
                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund: sWaehrung = "£"; break;
                        case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken: sWaehrung = "CHF"; break;
                        default: sWaehrung = "€"; break;
                    }

                    // The layout puts the per-room part between the room markers, with the
                    // extra-service and guest-name blocks nested inside it, so these repeat for
                    // each room. The orderer and hotel data lie outside the room block and appear
                    // once.
                    sBestaetigung = "<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" +
    "<html xmlns = \"http://www.w3.org/1999/xhtml\" >" +
    "<head><meta http - equiv = \"Content-Type\" content = \"text/html; charset=utf-8\" /><title></title>" +
    "<style type = \"text/css\" >" +
    ".cs95E872D0{ text-align:left; text-indent:0pt; margin: 0pt 0pt 0pt 0pt}" +
    ".cs1B16EEB5{color:#000000;background-color:transparent;font-family:Verdana;font-size:10pt;" +
    "font-weight:normal;font-style:normal;}</style></head><body>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Briefanrede},</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sBitteDank + "</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sIhreBuchung + "</b></span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichZimmer}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenReNr + ": {=Reservierungsnummer}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenResNr + ": {=Reservierungscode}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenAnreise + ":</b> {=Anreise} - <b>" + sDatenAbreise + ":</b> {=Abreise}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=AnzahlErwachsene} " + sDatenErwachsene + ", {=AnzahlKinder} " + sDatenKinder + "</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>{=Bezeichnung}:</b></span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Beschreibung}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenVerpf + ":</b> {=Verpflegung}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenGesamtpreis + ":</b> {=AnzahlNaechte} " + sDatenNaechte + ": {=Gesamtpreis} " + sWaehrung + "</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenRabatt + ":</b> {=Rabatt}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenZusatzleistungen + ":</b> {=TextBereichLeistungen}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=ZusatzleistungAnzahl} x {=ZusatzleistungBezeichnung}: {=ZusatzleistungPreis} " + sWaehrung + "</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichLeistungenEnde}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenBuchungsbedingungen + ":</b>{=Stornobedingung}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenNamenGaeste + ":</b> {=TextBereichGastnamen}{=AnredeGast} {=VornameGast} {=NachnameGast} {=GeburtsdatumGast}{=TextBereichGastnamenEnde}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenIhrAnliegen + ":</b> {=Sonderwuensche}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichZimmerEnde}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenWerParucht + ":</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Anrede} {=Vorname} {=Nachname}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenStrasse + ": {=StrasseHausnummer}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenOrt + ": {=PlzOrt}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenLand + ": {=Land}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenTelefon + ": {=Telefon}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenMail + ": {=Emailadresse}</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenHotel + ":</span></p>" +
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

                // sTemp is a working copy from which block contents are cut out. The markers
                // themselves stay in sBestaetigung until the final replacement near the end.
                String sTemp = sBestaetigung;
                String sResultat = "";
                String sTemp_Zimmer = "";
                String sTemp_Gast = "";

                // L_S collects room-block templates, L_G guest-name templates and L_Z
                // extra-service templates, one entry per marker pair found.
                List<String> L_S = new List<string>();
                List<String> L_G = new List<string>();
                List<String> L_Z = new List<string>();

                // The text between the room markers is copied with any nested markers still
                // inside, and both room markers are removed so the next search finds the following
                // pair. In A{=TextBereichZimmer}XY{=TextBereichZimmerEnde}B the start is at 1 and
                // the length is 23 − 1 − 20 = 2, so XY is stored. This runs before any placeholder
                // replacement, so the copies keep their placeholders for per-room values.
                while (sTemp.IndexOf("{=TextBereichZimmer}") > 0 && sTemp.IndexOf("{=TextBereichZimmerEnde}") > 0)
                {
                    String sUnterer = sTemp.Substring(sTemp.IndexOf("{=TextBereichZimmer}") + 20, sTemp.IndexOf("{=TextBereichZimmerEnde}") - sTemp.IndexOf("{=TextBereichZimmer}") - 20);
                    L_S.Add(sUnterer);
                    sTemp = sTemp.Remove(sTemp.IndexOf("{=TextBereichZimmer}"), 20);
                    sTemp = sTemp.Remove(sTemp.IndexOf("{=TextBereichZimmerEnde}"), 24);
                }
                // Guest-name templates are taken from the same sTemp after the room markers are
                // gone, so a guest block inside a room block is still found. The stored text
                // excludes the 23-character start marker.
                while (sTemp.IndexOf("{=TextBereichGastnamen}") > 0 && sTemp.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                {
                    String sUnterer = sTemp.Substring(sTemp.IndexOf("{=TextBereichGastnamen}") + 23, sTemp.IndexOf("{=TextBereichGastnamenEnde}") - sTemp.IndexOf("{=TextBereichGastnamen}") - 23);
                    L_G.Add(sUnterer);
                    sTemp = sTemp.Remove(sTemp.IndexOf("{=TextBereichGastnamen}"), 23);
                    sTemp = sTemp.Remove(sTemp.IndexOf("{=TextBereichGastnamenEnde}"), 27);
                }
                // Extra-service templates are collected the same way, skipping the 24-character
                // start marker and ending before the 28-character end marker.
                while (sTemp.IndexOf("{=TextBereichLeistungen}") > 0 && sTemp.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                {
                    String sUnterer = sTemp.Substring(sTemp.IndexOf("{=TextBereichLeistungen}") + 24, sTemp.IndexOf("{=TextBereichLeistungenEnde}") - sTemp.IndexOf("{=TextBereichLeistungen}") - 24);
                    L_Z.Add(sUnterer);
                    sTemp = sTemp.Remove(sTemp.IndexOf("{=TextBereichLeistungen}"), 24);
                    sTemp = sTemp.Remove(sTemp.IndexOf("{=TextBereichLeistungenEnde}"), 28);
                }

                // The letter greeting and {=Anrede} follow the orderer's salutation. For a male or
                // female orderer the greeting joins the matching greeting word, the translated
                // title and the last name. Any other value gets the neutral form with first and
                // last name and an empty {=Anrede}.
                switch (IBE_Temp.enumReAnrede)
                {
                    case IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr:
                        sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sAnrede + " " + IxneDex.Translation.IBE.Beschriftung.Herr + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sReNachname, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.Herr));
                        break;
                    case IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau:
                        sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sBriefanrede + " " + IxneDex.Translation.IBE.Beschriftung.Frau + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sReNachname, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.Frau));
                        break;
                    default:
                        sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sAnredeMeine + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sReVorname, false) + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sReNachname, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(""));
                        break;
                }
                // Orderer placeholders are replaced across the whole outer template, each value
                // passing Check_Eingaben and HtmlEncode. The block templates copied above are not
                // affected, because they were taken before this point.
                sBestaetigung = sBestaetigung.Replace("{=Vorname}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReVorname, false)));
                sBestaetigung = sBestaetigung.Replace("{=Nachname}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReNachname, false)));
                sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReStrasse, false)));
                sBestaetigung = sBestaetigung.Replace("{=PlzOrt}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sRePlz, false) + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sReOrt, false)));
                // The country text comes from the orderer's country enum through Get_Land, not
                // from free input.
                sBestaetigung = sBestaetigung.Replace("{=Land}", WebUtility.HtmlEncode(Functions_Temp.Get_Land(IBE_Temp.enumReLand)));
                sBestaetigung = sBestaetigung.Replace("{=Emailadresse}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReEmail, false)));
                sBestaetigung = sBestaetigung.Replace("{=Firma}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReFirma, false)));
                sBestaetigung = sBestaetigung.Replace("{=Titel}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReTitel, false)));
                sBestaetigung = sBestaetigung.Replace("{=Telefon}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReTelefon, false)));
                sBestaetigung = sBestaetigung.Replace("{=Fax}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReFax, false)));

                #region Hotelangaben

                // Hotel values come straight from the settings and are HTML-encoded, without
                // passing through Check_Eingaben.
                sBestaetigung = sBestaetigung.Replace("{=Hotelname}", WebUtility.HtmlEncode(Allgemein_Temp.sHotelname));
                sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummerHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sStrasse));
                sBestaetigung = sBestaetigung.Replace("{=PlzOrtHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt));
                sBestaetigung = sBestaetigung.Replace("{=EmailadresseHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sEmail1));
                sBestaetigung = sBestaetigung.Replace("{=TelefonHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sTelefon));
                sBestaetigung = sBestaetigung.Replace("{=FaxHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sFax));
                sBestaetigung = sBestaetigung.Replace("{=WebseiteHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sHomepage));
                // The image reference uses the content id Logo, which matches the ContentId that
                // Send_MailGast gives the attached logo file.
                sBestaetigung = sBestaetigung.Replace("{=Logo}", "<img src=\"cid:Logo\" alt=\"\">");
                #endregion

                #region Zahlung Handling

                // Payment placeholders are resolved only in the outer template; the block copies
                // taken above are not touched here.
                if (IBE_Temp.bBezahlt)
                {
                    // The type code VCC is shown spelled out, and any other card type appears
                    // exactly as stored.
                    String sTyp = IBE_Temp.sKKTyp;
                    if (IBE_Temp.sKKTyp == "VCC") { sTyp = "Virtual Credit Card"; }

                    // sKKBetrag holds the amount in hundredths, so 12345 becomes 123.45 in the
                    // current culture's N2 format. That value and the currency code replace *#*,
                    // and +#+ receives the card type. A non-numeric amount throws, and the catch
                    // returns an empty body.
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag)) { sBestaetigung = sBestaetigung.Replace("{=Bezahlt}", WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.Bezahlt.Replace("*#*", (Convert.ToDouble(IBE_Temp.sKKBetrag) / 100).ToString("N2") + " " + IBE_Temp.sKKWaehrung).Replace("+#+", sTyp))); }
                    else { sBestaetigung = sBestaetigung.Replace("{=Bezahlt}", WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.Bezahlt1)); }
                }
                else { sBestaetigung = sBestaetigung.Replace("{=Bezahlt}", WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.NichtBezahlt)); }

                // Only whether a card token exists is reported; the token itself never goes into
                // the text.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sTokenKK)) { sBestaetigung = sBestaetigung.Replace("{=Kreditkarte}", WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.EingabeKreditkarteJa)); }
                else { sBestaetigung = sBestaetigung.Replace("{=Kreditkarte}", WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.EingabeKreditkarteNein)); }

                // Bank details are printed only for guaranteed bookings whose guarantee setting is
                // a defined enum value, and only when there is no card token. In every other case
                // the placeholder is removed.
                if (Allgemein_Temp.enumBuchungsart == Allgemein.EnumBuchungsart.Garantiert && Enum.IsDefined(typeof(Allgemein.EnumBuchungsgarantie), Allgemein_Temp.enumGarantie))
                {
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sTokenKK)) { sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", ""); }
                    else { sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", "IBAN: " + Allgemein_Temp.sIban + ", BIC: " + Allgemein_Temp.sBic); }
                }
                else { sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", ""); }


                #endregion

                #region Gutschein Handling

                // Voucher values appear only when no voucher error is recorded. A missing voucher
                // number or a zero amount leaves its placeholder untouched.
                if (string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                {
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr)) { sBestaetigung = sBestaetigung.Replace("{=GutscheinNummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sGutscheinNr, false))); }
                    if (IBE_Temp.dGutscheinBetrag != 0) { sBestaetigung = sBestaetigung.Replace("{=GutscheinBetrag}", IBE_Temp.dGutscheinBetrag.ToString("N2")); }
                }

                #endregion

                // Rooms are rendered in list order and inactive rooms are skipped. Each active
                // room produces one filled copy of every room-block template, and each copy is
                // appended to sResultat.
                if (IBE_Temp.L_BZ != null)
                {
                    for (int iZimmer = 0; iZimmer < IBE_Temp.L_BZ.Count; iZimmer++)
                    {
                        if (IBE_Temp.L_BZ[iZimmer].bAktiv == true)
                        {
                            for (int iIndex = 0; iIndex < L_S.Count; iIndex++)
                            {
                                // The guest and extra-service accumulators restart for every room
                                // and template, so the names and extras of one room never carry
                                // over into the next.
                                sTemp_Gast = "";
                                sTemp_Zimmer = "";
                                String sStornoLink = "";
                                String sTempZimmer = L_S[iIndex];
                                // A dash is used when the room has no special requests, so the
                                // label always has a value after it.
                                String sSonder = "-";
                                Boolean bVerpflegung = false;

                                if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].sSonderwuensche))
                                {
                                    sSonder = IBE_Temp.L_BZ[iZimmer].sSonderwuensche;
                                }

                                sTempZimmer = sTempZimmer.Replace("{=Reservierungsnummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sResNr, false)));
                                sTempZimmer = sTempZimmer.Replace("{=Reservierungscode}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sResCode, false)));
                                sTempZimmer = sTempZimmer.Replace("{=Anreise}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAnreise, false)));
                                sTempZimmer = sTempZimmer.Replace("{=Abreise}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAbreise, false)));
                                sTempZimmer = sTempZimmer.Replace("{=Buchungscode}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sBuCode, false)));
                                sTempZimmer = sTempZimmer.Replace("{=AnzahlErwachsene}", IBE_Temp.L_BZ[iZimmer].iAnzErwachsene.ToString());
                                sTempZimmer = sTempZimmer.Replace("{=AnzahlKinder}", Get_AlterKinder(IBE_Temp, iZimmer));
                                // Nights are the whole-day difference between departure and
                                // arrival after both are parsed by Get_Datetime. Arrival on the
                                // 3rd and departure on the 7th of the same month give 4.
                                sTempZimmer = sTempZimmer.Replace("{=AnzahlNaechte}", Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAbreise, false)).Subtract(Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAnreise, false))).Days.ToString());
                                sTempZimmer = sTempZimmer.Replace("{=Sonderwuensche}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(sSonder, false)));

                                #region Stornoversicherung

                                // At most one insurance link is built per room, with priority in
                                // the order of these three branches.
                                if (IBE_Temp.bErvDe)
                                {
                                    String sLand = "";
                                    // The country parameter becomes out for orderers whose country
                                    // is not Germany and stays empty otherwise.
                                    if (IBE_Temp.enumReLand != Admin.Konfiguration.Allgemein.EnumLand.Deutschland)
                                    {
                                        sLand = "out";
                                    }
                                    // The trimmed agency number is split into its first six
                                    // characters and the rest, so 123456789 yields 123456 and 789.
                                    // A number shorter than six characters throws, and the method
                                    // then returns an empty body. Prices and counts are appended
                                    // with default formatting.
                                    sStornoLink = "https://www.reiseversicherung.de/vrv/partner/ep-Assistent.html?/ctrl/state=dtl-interface&/data/agent/hagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(0, 6) + "&/data/agent/nagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(6) + "&/data/reise/preis/gpreis=" + IBE_Temp.L_BZ[iZimmer].dGesamtpreis + "&/data/reise/zeit/beginn=" + IBE_Temp.L_BZ[iZimmer].sAnreise + "&/data/reise/zeit/ende=" + IBE_Temp.L_BZ[iZimmer].sAbreise + "&/data/reise/teilnehmer/erw=" + IBE_Temp.L_BZ[iZimmer].iAnzErwachsene + "&/data/reise/kzn-inlaender=" + sLand + "&/data/provider/ass=2116";
                                }
                                else if (IBE_Temp.bErvAt)
                                {
                                    // Trip length is the day difference between departure and
                                    // arrival, parsed directly without Check_Eingaben, unlike the
                                    // nights count above.
                                    String sReisedauer = Functions_Temp.Get_Datetime(IBE_Temp.L_BZ[iZimmer].sAbreise).Subtract(Functions_Temp.Get_Datetime(IBE_Temp.L_BZ[iZimmer].sAnreise)).Days.ToString();
                                    sStornoLink = "https://secure.europaeische.at/booking?ProductCode=IN610&AgencyNr=" + IBE_Temp.sStornoVersAgentNr + "&NumberOfInsuredPersonAdult=" + IBE_Temp.L_BZ[iZimmer].iAnzErwachsene + "&TotalAmountOfInsurance=" + IBE_Temp.L_BZ[iZimmer].dGesamtpreis + "&DurationOfTrip=" + sReisedauer + "&TripStartDate=" + IBE_Temp.L_BZ[iZimmer].sAnreise + "&StepNr=3";
                                }
                                else if (IBE_Temp.bAllianz)
                                {
                                    sStornoLink = "https://www.magroup-online.com/WL/HPA/DE/de?agency=YOUR_AGENCY_ID";
                                }

                                // The link is inserted as raw HTML so the anchor renders. Without
                                // a link the placeholder is removed.
                                if (!string.IsNullOrWhiteSpace(sStornoLink))
                                {
                                    String sStorno = IxneDex.Translation.IBE.Beschriftung.StornoversicherungHinweis + " <a href=" + sStornoLink + " target=\"_blank\">" + IxneDex.Translation.IBE.Beschriftung.StornoversicherungLink + "</a>";
                                    sTempZimmer = sTempZimmer.Replace("{=StornoversicherungLink}", sStorno);
                                }
                                else { sTempZimmer = sTempZimmer.Replace("{=StornoversicherungLink}", ""); }
                                #endregion

                                #region Gutschein Handling

                                if (string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                                {
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr)) { sBestaetigung = sBestaetigung.Replace("{=GutscheinNummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sGutscheinNr, false))); }
                                    if (IBE_Temp.dGutscheinBetrag != 0) { sBestaetigung = sBestaetigung.Replace("{=GutscheinBetrag}", IBE_Temp.dGutscheinBetrag.ToString("N2")); }
                                }

                                #endregion

                                #region Zimmer

                                // Only the rate whose index equals the room's selected choice,
                                // sZiAuswahl read as an integer, fills the rate placeholders. If
                                // no index matches, those placeholders stay in the room text.
                                if (IBE_Temp.L_BZ[iZimmer].L_Z != null)
                                {
                                    for (int iIndexLeistung = 0; iIndexLeistung < IBE_Temp.L_BZ[iZimmer].L_Z.Count; iIndexLeistung++)
                                    {
                                        if (iIndexLeistung == Functions_Temp.Get_Integer(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sZiAuswahl, true)))
                                        {
                                            #region Storno

                                            // The prepayment, guarantee and cancellation-deadline
                                            // texts are joined with comma and space, skipping
                                            // empty ones, and the last two characters are cut off.
                                            // With only the first and third present, the result is
                                            // A, C.
                                            String sStorno = "";
                                            if (Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sVorauszahlung, false) != "")
                                            {
                                                sStorno = sStorno + Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sVorauszahlung, false) + ", ";
                                            }
                                            if (Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBuchungsgarantie, false) != "")
                                            {
                                                sStorno = sStorno + Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBuchungsgarantie, false) + ", ";
                                            }
                                            if (Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sStornofrist, false) != "")
                                            {
                                                sStorno = sStorno + Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sStornofrist, false) + ", ";
                                            }

                                            if (!string.IsNullOrWhiteSpace(sStorno)) { sStorno = sStorno.Substring(0, sStorno.Length - 2); }

                                            #endregion
                                            #region Werte

                                            if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sArrBez))
                                            {
                                                sTempZimmer = sTempZimmer.Replace("{=AngebotBezeichnung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sArrBez, false)));
                                            }
                                            else { sTempZimmer = sTempZimmer.Replace("{=AngebotBezeichnung}", ""); }

                                            if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sArrBes))
                                            {
                                                sTempZimmer = sTempZimmer.Replace("{=AngebotBeschreibung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sArrBes, false)));
                                            }
                                            else { sTempZimmer = sTempZimmer.Replace("{=AngebotBeschreibung}", ""); }

                                            // The shown price is the discounted total when that is
                                            // above zero, otherwise the normal total. The day
                                            // price divides it by the whole-day stay length and
                                            // rounds to two places, so 450 over 3 nights gives
                                            // 150.00.
                                            double dPreisGesamt = IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].dGesamtpreis;
                                            if (IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].dGesamtpreisRabatt > 0) { dPreisGesamt = IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].dGesamtpreisRabatt; }
                                            Int32 iTage = Convert.ToDateTime(IBE_Temp.L_BZ[iZimmer].sAbreise).Subtract(Convert.ToDateTime(IBE_Temp.L_BZ[iZimmer].sAnreise)).Days;
                                            Double dPreisTag = Math.Round(dPreisGesamt / iTage, 2);

                                            sTempZimmer = sTempZimmer.Replace("{=Bezeichnung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBez, false)));
                                            sTempZimmer = sTempZimmer.Replace("{=Beschreibung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBes, false)));
                                            sTempZimmer = sTempZimmer.Replace("{=Preis}", dPreisGesamt.ToString("N2"));
                                            // {=Gesamtpreis} takes the room's total, while
                                            // {=Preis} shows the rate price chosen above.
                                            sTempZimmer = sTempZimmer.Replace("{=Gesamtpreis}", IBE_Temp.L_BZ[iZimmer].dGesamtpreis.ToString("N2"));
                                            sTempZimmer = sTempZimmer.Replace("{=Tagespreis}", dPreisTag.ToString("N2"));
                                            sTempZimmer = sTempZimmer.Replace("{=Stornobedingung}", WebUtility.HtmlEncode(sStorno));
                                            sTempZimmer = sTempZimmer.Replace("{=Rabatt}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sRabatt, false)));

                                            #endregion
                                        }
                                    }
                                }

                                #region Verpflegung

                                // Board entries that are active or mandatory fill the board
                                // placeholders. Replace uses up each placeholder, so when several
                                // entries qualify only the first one's text appears, although
                                // every one of them sets the flag.
                                if (IBE_Temp.L_BZ[iZimmer].L_V != null)
                                {
                                    for (int iIndexVerpflegung = 0; iIndexVerpflegung < IBE_Temp.L_BZ[iZimmer].L_V.Count; iIndexVerpflegung++)
                                    {
                                        if (IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].bAktiv || IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].bBuchungPflicht)
                                        {
                                            sTempZimmer = sTempZimmer.Replace("{=Verpflegung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].sBez, false)));
                                            sTempZimmer = sTempZimmer.Replace("{=VerpflegungPreis}", IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].dPreis.ToString("N2"));
                                            bVerpflegung = true;
                                        }
                                    }
                                }
                                // Fallback when no board entry qualifies: the selected rate's own
                                // board text is used, unless it is blank or equals the translated
                                // optional label, and the board price placeholder is emptied.
                                if (!bVerpflegung && IBE_Temp.L_BZ[iZimmer].L_Z != null)
                                {
                                    for (int iIndexVerpflegung = 0; iIndexVerpflegung < IBE_Temp.L_BZ[iZimmer].L_Z.Count; iIndexVerpflegung++)
                                    {
                                        if (iIndexVerpflegung == Functions_Temp.Get_Integer(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sZiAuswahl, true)) &&
                                            !string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexVerpflegung].sVerpflegung) &&
                                            IBE_Temp.L_BZ[iZimmer].L_Z[iIndexVerpflegung].sVerpflegung != IxneDex.Translation.IBE.Beschriftung.VerpflegungOptional)
                                        {
                                            sTempZimmer = sTempZimmer.Replace("{=Verpflegung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexVerpflegung].sVerpflegung, false)));
                                            sTempZimmer = sTempZimmer.Replace("{=VerpflegungPreis}", "");
                                            bVerpflegung = true;
                                        }
                                    }
                                }
                                // When there is no board information at all, both placeholders are
                                // removed instead of being left visible.
                                if (!bVerpflegung)
                                {
                                    sTempZimmer = sTempZimmer.Replace("{=Verpflegung}", "");
                                    sTempZimmer = sTempZimmer.Replace("{=VerpflegungPreis}", "");
                                }

                                #endregion
                                #region Zusatzleistung

                                // For each extra with a quantity above zero, every service
                                // template is filled and appended, so two booked extras and one
                                // template give two lines. If the list exists but nothing is
                                // booked, the accumulator stays empty and the block disappears.
                                if (IBE_Temp.L_BZ[iZimmer].L_E != null)
                                {
                                    for (int iIndexExtra = 0; iIndexExtra < IBE_Temp.L_BZ[iZimmer].L_E.Count; iIndexExtra++)
                                    {
                                        if (IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].iMenge > 0)
                                        {
                                            for (int iIndexZ = 0; iIndexZ < L_Z.Count; iIndexZ++)
                                            {
                                                String sEigenschaftUnterer = L_Z[iIndexZ];
                                                sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=ZusatzleistungBezeichnung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].sBez, false)));
                                                sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=ZusatzleistungAnzahl}", IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].iMenge.ToString());
                                                sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=ZusatzleistungPreis}", IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].dPreis.ToString("N2"));
                                                sTemp_Zimmer = sTemp_Zimmer + sEigenschaftUnterer;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without an extras list, each template is appended once with
                                    // its values blanked, so any fixed text inside the service
                                    // block still shows.
                                    for (int iIndexZ = 0; iIndexZ < L_Z.Count; iIndexZ++)
                                    {
                                        String sEigenschaftUnterer = L_Z[iIndexZ];
                                        sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=ZusatzleistungBezeichnung}", "");
                                        sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=ZusatzleistungAnzahl}", "");
                                        sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=ZusatzleistungPreis}", "");
                                        sTemp_Zimmer = sTemp_Zimmer + sEigenschaftUnterer;
                                    }
                                }

                                #endregion

                                #endregion

                                #region Gast

                                // Every guest is combined with every guest-name template, and the
                                // pieces are joined with comma and space before the trailing
                                // separator is cut. Two guests and one template give Name1, Name2.
                                if (IBE_Temp.L_BZ[iZimmer].L_G != null)
                                {
                                    for (int iIndexGast = 0; iIndexGast < IBE_Temp.L_BZ[iZimmer].L_G.Count; iIndexGast++)
                                    {
                                        for (int iIndexZ = 0; iIndexZ < L_G.Count; iIndexZ++)
                                        {
                                            String sEigenschaftUnterer = L_G[iIndexZ];

                                            // Unspecified or other salutations print nothing. All
                                            // other salutations print the enum member name as it
                                            // stands, not a translated label.
                                            if (IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].enumAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe || IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].enumAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Divers)
                                            {
                                                sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=Anrede}", WebUtility.HtmlEncode(""));
                                                sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=AnredeGast}", WebUtility.HtmlEncode(""));
                                            }
                                            else
                                            {
                                                sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=Anrede}", WebUtility.HtmlEncode(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].enumAnrede.ToString()));
                                                sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=AnredeGast}", WebUtility.HtmlEncode(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].enumAnrede.ToString()));
                                            }
                                            // Both the plain and the Gast-suffixed name
                                            // placeholders get the guest's data, so inside a guest
                                            // block {=Vorname} means the guest, while in the outer
                                            // template it received the orderer's name.
                                            sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=Vorname}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sVorname, false)));
                                            sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=VornameGast}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sVorname, false)));
                                            sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=Nachname}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sNachname, false)));
                                            sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=NachnameGast}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sNachname, false)));
                                            sEigenschaftUnterer = sEigenschaftUnterer.Replace("{=GeburtsdatumGast}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sGeburtsdatum, false)));
                                            sTemp_Gast = sTemp_Gast + sEigenschaftUnterer + ", ";
                                        }
                                    }
                                    if (!string.IsNullOrWhiteSpace(sTemp_Gast))
                                    {
                                        sTemp_Gast = sTemp_Gast.Substring(0, sTemp_Gast.Length - 2);
                                    }
                                }

                                #endregion

                                // The whole guest block, markers included, is swapped for the
                                // joined guest text. Further guest blocks in the same room
                                // template each receive that same text.
                                while (sTempZimmer.IndexOf("{=TextBereichGastnamen}") > 0 && sTempZimmer.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                                {
                                    String sVortext = sTempZimmer.Substring(0, sTempZimmer.IndexOf("{=TextBereichGastnamen}"));
                                    String sNachtext = sTempZimmer.Substring(sTempZimmer.IndexOf("{=TextBereichGastnamenEnde}") + 27);
                                    sTempZimmer = sVortext + sTemp_Gast + sNachtext;
                                }

                                // Each extra-service block, markers included, is swapped for the
                                // accumulated service lines of this room.
                                while (sTempZimmer.IndexOf("{=TextBereichLeistungen}") > 0 && sTempZimmer.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                                {
                                    String sVortext = sTempZimmer.Substring(0, sTempZimmer.IndexOf("{=TextBereichLeistungen}"));
                                    String sNachtext = sTempZimmer.Substring(sTempZimmer.IndexOf("{=TextBereichLeistungenEnde}") + 28);
                                    sTempZimmer = sVortext + sTemp_Zimmer + sNachtext;
                                }

                                // Temp in Durchlauf einfügen
                                sResultat = sResultat + sTempZimmer;
                            }
                        }
                    }
                }

                // Each room-marker pair in the outer template is replaced, together with its
                // content, by the text of all rendered rooms. When the template has several room
                // blocks, each position receives the complete result.
                while (sBestaetigung.IndexOf("{=TextBereichZimmer}") > 0 && sBestaetigung.IndexOf("{=TextBereichZimmerEnde}") > 0)
                {
                    String sVortext = sBestaetigung.Substring(0, sBestaetigung.IndexOf("{=TextBereichZimmer}"));
                    String sNachtext = sBestaetigung.Substring(sBestaetigung.IndexOf("{=TextBereichZimmerEnde}") + 24);
                    sBestaetigung = sVortext + sResultat + sNachtext;
                }

                return sBestaetigung;
            }
            catch (Exception e)
            {
                // Any failure, such as an unparsable amount or date, is logged and yields an empty
                // body. Send_Bestaetigung still sends that empty body if the guest switch is on.
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Create_BestaetigungHotel
        /// </summary>
        /// <param name="IBE_Temp"></param>
        /// <param name="Allgemein_Temp"></param>
        private String Create_BestaetigungHotel(IBE IBE_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, Boolean bAenderung)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Labels and the subject start in English and are replaced as a set only when the
                // hotel's language setting is German, whatever language the guest used.
                String sBetreffBuchung = "New online booking (" + IBE_Temp.sResNr + ")";
                String sDatenWerParucht = "Data of the customer";
                String sDatenFirma = "Company";
                String sDatenNachname = "Name";
                String sDatenStrasse = "Street";
                String sDatenOrt = "Town";
                String sDatenLand = "Country";
                String sDatenTelefon = "Telephone";
                String sDatenFax = "Fax";
                String sDatenMail = "E-Mail";
                String sDatenZimmer = "Details Room";
                String sDatenReNr = "Reservation number";
                String sDatenResNr = "Reservation code";
                String sDatenAnreise = "Arrival";
                String sDatenAbreise = "Departure";
                String sDatenNaechte = "Number of nights";
                String sDatenErwachsene = "Number of adults";
                String sDatenKinder = "Number of children";
                String sDatenCode = "Booking code";
                String sDatenSonderwunsch = "Special requests";
                String sDatenBezeichnung = "Designation";
                String sDatenBeschreibung = "Description";
                String sDatenGesamtpreis = "Total price";
                String sDatenUebernachtungspreis = "Overnight price";
                String sDatenRabatt = "Rebate";
                String sDatenBuchungsbedingungen = "Booking conditions";
                String sDatenTagesPreise = "Daily prices";
                String sDatenVerpflegung = "Board";
                String sDatenVerpPreis = "Price board";
                String sDatenZusatzleistung = "Booked extra services";
                String sDatenAnzahl = "Number";
                String sDatenPreis = "Price";
                String sDatenNamenGaeste = "Names of guests";
                String sDatenKeineAngabe = "Not specified";
                String sBetreffNewsAbo = "The guest would like to subscribe to the hotel newsletter. The agreement has not yet been confirmed via the Double-Opt-In procedure. Please obtain this confirmation yourself, an automatic registration to your newsletter has therefore not taken place.";
                String sDatenZahlungsinformation = "Payment information";
                String sDatenGutscheinNr = "Voucher number";
                String sDatenGutscheinBetrag = "Voucher amount";

                // Subject precedence: a reservation change beats request-only mode, which beats a
                // normal booking. The German block below repeats the same order.
                if (Allgemein_Temp.bNurAnfragen)
                {
                    sBetreffBuchung = "New online request (" + IBE_Temp.sResNr + ")";
                }
                if (bAenderung)
                {
                    sBetreffBuchung = "Change of a reservation (" + IBE_Temp.sResNr + ")";
                }

                if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                {
                    sBetreffBuchung = "Neue Online-Buchung (" + IBE_Temp.sResNr + ")";
                    sDatenWerParucht = "Daten des Bestellers";
                    sDatenFirma = "Firma";
                    sDatenNachname = "Name";
                    sDatenStrasse = "Stra&szlig;e";
                    sDatenOrt = "Ort";
                    sDatenLand = "Land";
                    sDatenTelefon = "Telefon";
                    sDatenFax = "Fax";
                    sDatenMail = "E-Mail";
                    sDatenZimmer = "Details Zimmer";
                    sDatenReNr = "Reservierungsnummer";
                    sDatenResNr = "Reservierungscode";
                    sDatenAnreise = "Anreise";
                    sDatenAbreise = "Abreise";
                    sDatenNaechte = "Anzahl N&auml;chte";
                    sDatenErwachsene = "Anzahl Erwachsene";
                    sDatenKinder = "Anzahl Kinder";
                    sDatenCode = "Buchungscode";
                    sDatenSonderwunsch = "Sonderw&uuml;nsche";
                    sDatenBezeichnung = "Bezeichnung";
                    sDatenBeschreibung = "Beschreibung";
                    sDatenGesamtpreis = "Gesamtpreis";
                    sDatenUebernachtungspreis = "&Uuml;bernachtungspreis";
                    sDatenRabatt = "Rabatt";
                    sDatenBuchungsbedingungen = "Buchungsbedingungen";
                    sDatenTagesPreise = "Tagespreise";
                    sDatenVerpflegung = "Verpflegung";
                    sDatenVerpPreis = "Preis Verpflegung";
                    sDatenZusatzleistung = "Gebuchte Extraleistungen";
                    sDatenAnzahl = "Anzahl";
                    sDatenPreis = "Preis";
                    sDatenNamenGaeste = "Namen der G&auml;ste";
                    sDatenKeineAngabe = "Keine Angabe";
                    sBetreffNewsAbo = "Der Gast m&ouml;chte den Hotel-Newsletter abonnieren. Das Einverst&auml;ndnis wurde noch nicht über das Double-Opt-In Verfahren best&auml;tigt. Bitte holen Sie selbst diese Best&auml;tigung ein, eine automatische Anmeldung zu Ihrem Newsletter hat daher nicht stattgefunden.";
                    sDatenZahlungsinformation = "Zahlungsinformation";
                    sDatenGutscheinNr = "Gutschein-Nummer";
                    sDatenGutscheinBetrag = "Gutschein-Betrag";

                    if (Allgemein_Temp.bNurAnfragen)
                    {
                        sBetreffBuchung = "Neue Online-Anfrage (" + IBE_Temp.sResNr + ")";
                    }
                    if (bAenderung)
                    {
                        sBetreffBuchung = "Änderung einer Reservierung (" + IBE_Temp.sResNr + ")";
                    }
                }

                // The upper-cased subject doubles as the summary's heading, followed by the hotel
                // name, which is not encoded.
                String sMailBestaetigung = "<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" +
    "<html xmlns = \"http://www.w3.org/1999/xhtml\" >" +
    "<head><meta http - equiv = \"Content-Type\" content = \"text/html; charset=utf-8\" /><title></title>" +
    "<style type = \"text/css\" >.cs95E872D0{ text-align:left; text-indent:0pt; margin: 0pt 0pt 0pt 0pt}.cs1B16EEB5{color:#000000;background-color:transparent;" +
    "font-family:Verdana;font-size:10pt;font-weight:normal;font-style:normal;}</style></head><body><hr style=\"height:3px; background-color:black\">" +
    "<p><span style = \"font-weight:bold; font-size:20px\" >" + sBetreffBuchung.ToUpper() + " - " + Allgemein_Temp.sHotelname + "</span></p>" +
    "<hr style = \"height:3px; background-color:black\"><br><br>" +
    " <p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenWerParucht + ":</b></span></p>";
                // Orderer lines appear only for fields that are not blank, unlike the guest
                // template, where placeholders are replaced even with empty values.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReFirma)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenFirma + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReFirma, false)) + "</span></p>"; }
                // The name line appears when either name part is set. It starts with the
                // salutation enum name, or nothing for unspecified or other, and then appends
                // title, first name and last name, each after a space.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReVorname) || !string.IsNullOrWhiteSpace(IBE_Temp.sReNachname))
                {
                    if (IBE_Temp.enumReAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe || IBE_Temp.enumReAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Divers)
                    {
                        sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenNachname + ": " + WebUtility.HtmlEncode("");
                    }
                    else
                    {
                        sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenNachname + ": " + WebUtility.HtmlEncode(IBE_Temp.enumReAnrede.ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sReTitel))
                    {
                        sMailBestaetigung = sMailBestaetigung + " " + WebUtility.HtmlEncode(IBE_Temp.sReTitel);
                    }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sReVorname))
                    {
                        sMailBestaetigung = sMailBestaetigung + " " + WebUtility.HtmlEncode(IBE_Temp.sReVorname);
                    }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sReNachname))
                    {
                        sMailBestaetigung = sMailBestaetigung + " " + WebUtility.HtmlEncode(IBE_Temp.sReNachname);
                    }
                    sMailBestaetigung += "</span></p>";
                }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReStrasse)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenStrasse + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReStrasse, false)) + "</span></p>"; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sRePlz) || !string.IsNullOrWhiteSpace(IBE_Temp.sReOrt))
                {
                    sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenOrt + ":";
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sRePlz)) { sMailBestaetigung = sMailBestaetigung + " " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sRePlz, false)); }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sReOrt)) { sMailBestaetigung = sMailBestaetigung + " " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReOrt, false)); }
                    sMailBestaetigung += "</span></p>";
                }
                // The country line is always written, even when all the other address fields are
                // empty.
                sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenLand + ": " + WebUtility.HtmlEncode(Functions_Temp.Get_Land(IBE_Temp.enumReLand)) + "</span></p>";
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReTelefon)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenTelefon + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReTelefon, false)) + "</span></p>"; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReFax)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenFax + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReFax, false)) + "</span></p>"; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReEmail)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenMail + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sReEmail, false)) + "</span></p>"; }

                if (!string.IsNullOrWhiteSpace(IBE_Temp.sTokenKK)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.EingabeKreditkarteJa) + "</span></p>"; }
                else { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.EingabeKreditkarteNein) + "</span></p>"; }

                // Same payment wording and hundredths conversion as in the guest confirmation,
                // prefixed with the payment-information label.
                if (IBE_Temp.bBezahlt)
                {
                    String sTyp = IBE_Temp.sKKTyp;
                    if (IBE_Temp.sKKTyp == "VCC") { sTyp = "Virtual Credit Card"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenZahlungsinformation + ": " + WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.Bezahlt.Replace("*#*", (Convert.ToDouble(IBE_Temp.sKKBetrag) / 100).ToString("N2") + " " + IBE_Temp.sKKWaehrung).Replace("+#+", sTyp)) + "</span></p>"; }
                    else { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenZahlungsinformation + ": " + WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.Bezahlt1) + "</span></p>"; }
                }
                else { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenZahlungsinformation + ": " + WebUtility.HtmlEncode(IxneDex.Translation.IBE.Beschriftung.NichtBezahlt) + "</span></p>"; }

                // This note is informational only; when bNews is set, Send_Bestaetigung also sends
                // a separate notice mail on the non-booking path.
                if (IBE_Temp.bNews)
                {
                    sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sBetreffNewsAbo + "</span></p>";
                }

                #region Gutschein Handling

                if (string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                {
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenGutscheinNr + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sGutscheinNr, false)) + "</span></p>"; }
                    if (IBE_Temp.dGutscheinBetrag != 0) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenGutscheinBetrag + ": " + IBE_Temp.dGutscheinBetrag.ToString("N2") + "</span></p>"; }
                }

                #endregion

                sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
    "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>";

                if (IBE_Temp.L_BZ != null)
                {
                    for (int iZimmer = 0; iZimmer < IBE_Temp.L_BZ.Count; iZimmer++)
                    {
                        if (IBE_Temp.L_BZ[iZimmer].bAktiv == true)
                        {
                            String sSonder = "-";
                            if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].sSonderwuensche))
                            {
                                sSonder = IBE_Temp.L_BZ[iZimmer].sSonderwuensche;
                            }
                            // Rooms are numbered by list position plus one, and inactive rooms
                            // still count, so if the first room is inactive the first listed room
                            // is labelled 2.
                            sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sDatenZimmer + " " + (iZimmer + 1) + "</b>:</span></p>" +
                                "";
                            // Reservation numbers are left out in request-only mode. An external
                            // reservation number, when present, replaces both the room's number
                            // and its code on every room.
                            if (Allgemein_Temp.bNurAnfragen == false)
                            {
                                if (!string.IsNullOrWhiteSpace(IBE_Temp.sFremdResNr)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenReNr + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sFremdResNr, false)) + "</span></p>"; }
                                else { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenReNr + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sResNr, false)) + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenResNr + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sResCode, false)) + "</span></p>"; }
                            }
                            sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenAnreise + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAnreise, false)) + "</span></p>" +
                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenAbreise + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAbreise, false)) + "</span></p>" +
                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenNaechte + ": " + Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAbreise, false)).Subtract(Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sAnreise, false))).Days.ToString() + "</span></p>" +
                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenErwachsene + ": " + IBE_Temp.L_BZ[iZimmer].iAnzErwachsene.ToString() + "</span></p>" +
                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenKinder + ": " + Get_AlterKinder(IBE_Temp, iZimmer) + "</span></p>" +
                             "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenSonderwunsch + ": " + WebUtility.HtmlEncode(sSonder) + "</span></p>" +
                             "";
                            if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].sBuCode)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenCode + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sBuCode, false)) + "</span></p>"; }

                            // As in the guest mail, only the rate at the selected index is
                            // described.
                            if (IBE_Temp.L_BZ[iZimmer].L_Z != null)
                            {
                                for (int iIndexLeistung = 0; iIndexLeistung < IBE_Temp.L_BZ[iZimmer].L_Z.Count; iIndexLeistung++)
                                {
                                    if (iIndexLeistung == Functions_Temp.Get_Integer(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].sZiAuswahl, true)))
                                    {
                                        #region Storno

                                        String sStorno = "";
                                        if (Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sVorauszahlung, false) != "")
                                        {
                                            sStorno = sStorno + Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sVorauszahlung, false) + ", ";
                                        }
                                        if (Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBuchungsgarantie, false) != "")
                                        {
                                            sStorno = sStorno + Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBuchungsgarantie, false) + ", ";
                                        }
                                        if (Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sStornofrist, false) != "")
                                        {
                                            sStorno = sStorno + Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sStornofrist, false) + ", ";
                                        }

                                        if (!string.IsNullOrWhiteSpace(sStorno)) { sStorno = sStorno.Substring(0, sStorno.Length - 2); }

                                        #endregion

                                        // With an arrangement name, the line shows it followed by
                                        // the rate name in bold; otherwise it shows only the rate
                                        // name.
                                        if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sArrBez))
                                        {
                                            sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenBezeichnung + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sArrBez, false)) + " - <b>" + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBez, false)) + "</b></span></p>";
                                        }
                                        else { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenBezeichnung + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBez, false)) + "</span></p>"; }

                                        // The total price line shows the room's total, while the
                                        // overnight price line shows the rate's undiscounted
                                        // total.
                                        sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenBeschreibung + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sBes, false)) + "</span></p>" +
                                            "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenGesamtpreis + ": " + IBE_Temp.L_BZ[iZimmer].dGesamtpreis.ToString("N2") + "</span></p>" +
                                            "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenUebernachtungspreis + ": " + IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].dGesamtpreis.ToString("N2") + "</span></p>";
                                        // The discount is printed as discounted total minus normal
                                        // total, so 360 against 400 prints -40.00, followed by the
                                        // discount text in brackets.
                                        if (IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].dGesamtpreisRabatt > 0)
                                        {
                                            double dTemp = IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].dGesamtpreisRabatt - IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].dGesamtpreis;
                                            sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenRabatt + ": " + dTemp.ToString("N2") + " (" + IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].sRabatt + ")</span></p>";
                                        }

                                        if (!string.IsNullOrWhiteSpace(sStorno)) { sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenBuchungsbedingungen + ": " + WebUtility.HtmlEncode(sStorno) + "</span></p>"; }

                                        // When daily prices exist, one line per entry lists its
                                        // date and normal price, in list order.
                                        if (IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].L_P != null)
                                        {
                                            sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                                               "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenTagesPreise + ":</span></p>";
                                            for (int iIndexPreis = 0; iIndexPreis < IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].L_P.Count; iIndexPreis++)
                                            {
                                                sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].L_P[iIndexPreis].Datum.ToString("dd.MM.yyyy") + ": " + IBE_Temp.L_BZ[iZimmer].L_Z[iIndexLeistung].L_P[iIndexPreis].dPreisNormal.ToString("N2") + "</span></p>" +
                                                       "";
                                            }
                                        }
                                    }
                                }
                            }

                            // Every active or mandatory board entry is listed here, unlike the
                            // guest template, where only the first one fills its placeholder.
                            if (IBE_Temp.L_BZ[iZimmer].L_V != null)
                            {
                                for (int iIndexVerpflegung = 0; iIndexVerpflegung < IBE_Temp.L_BZ[iZimmer].L_V.Count; iIndexVerpflegung++)
                                {
                                    if (IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].bAktiv || IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].bBuchungPflicht)
                                    {
                                        sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                                              "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenVerpflegung + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].sBez, false)) + "</span></p>" +
                                                              "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenVerpPreis + ": " + IBE_Temp.L_BZ[iZimmer].L_V[iIndexVerpflegung].dPreis.ToString("N2") + "</span></p>";
                                    }
                                }
                            }

                            // The heading is written whenever the extras list exists, even if no
                            // extra has a quantity above zero.
                            if (IBE_Temp.L_BZ[iZimmer].L_E != null)
                            {
                                sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenZusatzleistung + ":</span></p>";
                                for (int iIndexExtra = 0; iIndexExtra < IBE_Temp.L_BZ[iZimmer].L_E.Count; iIndexExtra++)
                                {
                                    if (IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].iMenge > 0)
                                    {
                                        sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenBezeichnung + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].sBez, false)) +
                                        "</span></p>" +
                                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenAnzahl + ": " + IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].iMenge.ToString() + "</span></p>" +
                                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenPreis + ": " + IBE_Temp.L_BZ[iZimmer].L_E[iIndexExtra].dPreis.ToString("N2") + "</span></p>";
                                    }
                                }
                            }
                            // A guest with no name part gets the not-specified label, so the
                            // number of lines always matches the number of guest entries.
                            if (IBE_Temp.L_BZ[iZimmer].L_G != null)
                            {
                                sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                                "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenNamenGaeste + ":</span></p>";
                                for (int iIndexGast = 0; iIndexGast < IBE_Temp.L_BZ[iZimmer].L_G.Count; iIndexGast++)
                                {
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sVorname) || !string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sNachname))
                                    {
                                        if (IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].enumAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe || IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].enumAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Divers)
                                        {
                                            sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode("");
                                        }
                                        else
                                        {
                                            sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].enumAnrede.ToString());
                                        }
                                        if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sVorname))
                                        {
                                            sMailBestaetigung = sMailBestaetigung + " " + WebUtility.HtmlEncode(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sVorname.ToString());
                                        }
                                        if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sNachname))
                                        {
                                            sMailBestaetigung = sMailBestaetigung + " " + WebUtility.HtmlEncode(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sNachname.ToString());
                                        }
                                        if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sGeburtsdatum))
                                        {
                                            // The birth date, when set, is appended in brackets
                                            // exactly as stored.
                                            sMailBestaetigung = sMailBestaetigung + " (" + WebUtility.HtmlEncode(IBE_Temp.L_BZ[iZimmer].L_G[iIndexGast].sGeburtsdatum.ToString()) + ")";
                                        }
                                        sMailBestaetigung += "</span></p>";
                                    }
                                    else
                                    {
                                        sMailBestaetigung = sMailBestaetigung + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sDatenKeineAngabe + "</span></p>";
                                    }
                                }
                            }
                        }
                    }
                }

                sMailBestaetigung += "</body></html>";

                return sMailBestaetigung;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Formats a room's child count with the ages in brackets: two children aged 5 and 8 give 2
        /// (5, 8), and no children give a dash.
        /// </summary>
        private String Get_AlterKinder(IBE IBE_Temp, Int32 iIndex)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                String sErgebnis = "";

                // Only iAltK1 to iAltK10 are read, so a count above ten prints its full number but
                // only ten ages.
                if (IBE_Temp.L_BZ[iIndex].iAnzKinder > 0)
                {
                    sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAnzKinder.ToString() + " (";

                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 1)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK1.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 2)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK2.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 3)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK3.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 4)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK4.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 5)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK5.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 6)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK6.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 7)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK7.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 8)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK8.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 9)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK9.ToString() + ", ";
                    }
                    if (IBE_Temp.L_BZ[iIndex].iAnzKinder >= 10)
                    {
                        sErgebnis = sErgebnis + IBE_Temp.L_BZ[iIndex].iAltK10.ToString() + ", ";
                    }

                    // Removes the comma and space after the last age before the bracket is closed.
                    sErgebnis = sErgebnis.Substring(0, sErgebnis.Length - 2);
                    sErgebnis += ")";
                }
                else { sErgebnis = "-"; }

                return sErgebnis;
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // On failure, for example an index outside L_BZ, an empty string is returned so
                // that the surrounding text can still be built.
                return "";
            }
        }

        /// <summary>
        /// Sends the guest confirmation HTML to the orderer's address, with an optional inline
        /// logo.
        /// </summary>
        private void Send_MailGast(IBE IBE_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, String sBestaetigung, Boolean bLogo)
        {
            Functions Functions_Temp = new Functions();
            // The reply address is the hotel's primary address, or the shared no-reply address
            // when that is blank.
            String Von = Allgemein_Temp.sEmail1;
            if (string.IsNullOrWhiteSpace(Von))
            {
                Von = Common.sEmailNoreply;
            }

            try
            {
                // Without an orderer address nothing happens at all, not even the record in
                // Save_Bestaetigung.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReEmail))
                {
                    // The mail is recorded before it is sent, so a record exists even when the
                    // address fails validation or SMTP throws. The recorded subject always uses
                    // the booking wording, while the subject sent below switches to the request
                    // wording in request-only mode.
                    Functions_Temp.Save_Bestaetigung(IBE_Temp.sHotelId, Von, "reservierung@buchungsportal.example", IBE_Temp.sReEmail, "", Von, Allgemein_Temp.sEmail2, IxneDex.Translation.IBE.Beschriftung.BetreffBestaetigung.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", IBE_Temp.sResNr), sBestaetigung);

                    // The mail server host comes from the MailServer app setting, and the port is
                    // fixed at 25.
                    SmtpClient oMail = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    oMail.Port = 25;

                    MailMessage Mail = new MailMessage();
                    // From and Sender are the same fixed address for every mail; the hotel appears
                    // only in the reply list.
                    Mail.From = new MailAddress("reservierung@buchungsportal.example");
                    Mail.Sender = new MailAddress("reservierung@buchungsportal.example");
                    Mail.Body = sBestaetigung;
                    Mail.IsBodyHtml = true;
                    Mail.SubjectEncoding = System.Text.Encoding.UTF8;
                    Mail.BodyEncoding = System.Text.Encoding.UTF8;
                    // The Message-ID is built from the local time down to ten-thousandths of a
                    // second, plus a fixed domain part.
                    Mail.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.buchungsportal.example"));
                    Mail.To.Add(IBE_Temp.sReEmail);
                    // Replies go to the hotel or no-reply address and, further down, also to the
                    // hotel's second address when one is set.
                    Mail.ReplyToList.Add(new MailAddress(Von));
                    if (Allgemein_Temp.bNurAnfragen)
                    {
                        Mail.Subject = IxneDex.Translation.IBE.Beschriftung.BetreffBestaetigungAnfrage.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", IBE_Temp.sResNr);
                    }
                    else
                    {
                        Mail.Subject = IxneDex.Translation.IBE.Beschriftung.BetreffBestaetigung.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", IBE_Temp.sResNr);
                    }
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2)) { Mail.ReplyToList.Add(new MailAddress(Allgemein_Temp.sEmail2)); }

                    // The logo is attached only when the template asked for it. A missing file
                    // simply drops the attachment.
                    if (bLogo == true)
                    {
                        // The logo file is looked up in a per-hotel Logo folder below a fixed
                        // image root, using the file name from the settings.
                        String sLogoPfad = @"D:\Images\" + Allgemein_Temp.sHotelId + @"\Logo\" + Allgemein_Temp.sLogoDateiname;
                        if (File.Exists(sLogoPfad))
                        {
                            Attachment oLogo = new Attachment(sLogoPfad);
                            // Inline disposition plus the content id Logo let the image reference
                            // inserted by Create_Bestaetigung point at this attachment.
                            oLogo.ContentDisposition.Inline = true;
                            oLogo.ContentDisposition.DispositionType = "inline";
                            oLogo.ContentId = "Logo";
                            oLogo.ContentType.Name = Path.GetFileName(sLogoPfad);

                            // The media type follows the upper-cased text after the last dot.
                            // Unknown extensions, and names without a dot, which yield the whole
                            // name, are sent as PNG.
                            switch (Allgemein_Temp.sLogoDateiname.Substring(Allgemein_Temp.sLogoDateiname.LastIndexOf(".") + 1).Trim().ToUpper())
                            {
                                case "JPG":
                                case "JPEG":
                                    oLogo.ContentType.MediaType = "image/jpeg";
                                    break;

                                case "GIF":
                                    oLogo.ContentType.MediaType = "image/gif";
                                    break;

                                case "TIF":
                                    oLogo.ContentType.MediaType = "image/tiff";
                                    break;

                                case "PNG":
                                    oLogo.ContentType.MediaType = "image/png";
                                    break;

                                default:
                                    oLogo.ContentType.MediaType = "image/png";
                                    break;
                            }
                            Mail.Attachments.Add(oLogo);
                        }
                    }

                    // The mail is sent only when the address passes EmailAddressAttribute. An
                    // invalid address leaves the recorded mail undelivered and raises no error.
                    if (new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(IBE_Temp.sReEmail) == true)
                    {
                        oMail.Send(Mail);
                    }
                }
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Failures are logged and reported with the guest address and both hotel
                // addresses. This method passes true as the last argument, while the hotel senders
                // pass false and an empty guest address.
                Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sResNr, "Fehler beim Senden der Reservierungsbestätigung an den Gast", IBE_Temp.sReEmail, Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, true);
            }
        }

        /// <summary>
        /// Tells the hotel, in plain text and in the hotel's language, that the orderer asked for
        /// the newsletter and that double opt-in consent is still required.
        /// </summary>
        private void Send_MailHotelNewsletter(IBE IBE_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp)
        {
            Functions Functions_Temp = new Functions();
            String Hotel = "";
            if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1))
            {
                Hotel = Allgemein_Temp.sEmail1;
            }

            try
            {
                String SenderInfo = "";
                // The sender description starts with a salutation only for male or female
                // orderers, then adds first and last name with single spaces, then a comma and the
                // orderer's e-mail. With no salutation and no names it begins with the comma.
                if (IBE_Temp.enumReAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau)
                {
                    if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch) { SenderInfo = "Frau"; }
                    else { SenderInfo = "Mrs."; }
                }
                else if (IBE_Temp.enumReAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr)
                {
                    if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch) { SenderInfo = "Herr"; }
                    else { SenderInfo = "Mr."; }
                }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReVorname)) { if (!string.IsNullOrWhiteSpace(SenderInfo)) { SenderInfo = SenderInfo + " "; } SenderInfo = SenderInfo + IBE_Temp.sReVorname; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sReNachname)) { if (!string.IsNullOrWhiteSpace(SenderInfo)) { SenderInfo = SenderInfo + " "; } SenderInfo = SenderInfo + IBE_Temp.sReNachname; }
                SenderInfo = SenderInfo + ", " + IBE_Temp.sReEmail;

                String BodyDeutsch = "In der soeben vorgenommenen Online-Buchung hat der Besteller (" + SenderInfo + ") angegeben den Newsletter abonnieren zu wollen. Die Einwilligung des Gastes muss über das Double-Opt-In-Verfahren protokolliert werden.\r\n" +
                "Dem Gast muss hierzu zunächst von Ihnen eine E-Mail mit der Bestätigung seiner Newsletter-Anmeldung zugesandt werden. Diese E-Mail muss der Gast gegenüber Ihnen erneut bestätigen. Erst wenn Sie diese Bestätigung erhalten haben, darf der Gast Ihren Newsletter erhalten.\r\n" +
                "Die Bestätigung des Gastes ist Ihre rechtliche Absicherung, dass der Gast eingewilligt hat den Newsletter zu erhalten.\r\n\r\nDiese Nachricht wurde am " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " automatisch erzeugt. Es ist keine Antwort erforderlich!";

                String BodyEnglisch = "In the online booking just made, the orderer (" + SenderInfo + ") has indicated to want to subscribe to the newsletter. The guest's consent must be logged via the double opt-in procedure.\r\n" +
                "For this purpose, you must first send the guest an e-mail confirming his newsletter subscription. The guest must confirm this e-mail to you again. Only when you have received this confirmation may the guest receive your newsletter.\r\n" +
                "The guest's confirmation is your legal assurance that the guest has consented to receive the newsletter.\r\n\r\nThis message was created automatically on " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + ". No response is required!";

                // The English text is the default; the German body and subject are chosen only
                // when the hotel's language setting is German.
                String Body = BodyEnglisch;
                String Betreff = "New newsletter subscription";

                if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                {
                    Body = BodyDeutsch;
                    Betreff = "Neue Newsletter-Anmeldung";
                }

                // Nothing is sent when the hotel has no primary address. Unlike Send_MailHotel,
                // this notice is never recorded through Save_Bestaetigung.
                if (Hotel != "")
                {
                    SmtpClient oMailHotel = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    oMailHotel.Port = 25;

                    MailMessage MailHotel = new MailMessage();
                    MailHotel.From = new MailAddress("reservierung@buchungsportal.example");
                    MailHotel.Sender = new MailAddress("reservierung@buchungsportal.example");
                    MailHotel.Subject = Betreff;
                    // IsBodyHtml is left unset, so the body goes out as plain text and its CR LF
                    // pairs act as line breaks.
                    MailHotel.Body = Body;
                    MailHotel.SubjectEncoding = System.Text.Encoding.UTF8;
                    MailHotel.BodyEncoding = System.Text.Encoding.UTF8;
                    MailHotel.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.buchungsportal.example"));
                    MailHotel.To.Add(Hotel);
                    // The reply-to is the no-reply address, in line with the body's note that no
                    // answer is needed.
                    MailHotel.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));

                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2))
                    {
                        // The second hotel address is added only when it validates. The primary
                        // address is added unchecked but decides below whether anything is sent.
                        if (new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(Allgemein_Temp.sEmail2) == true) { MailHotel.To.Add(Allgemein_Temp.sEmail2); }
                    }

                    if (new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(Hotel) == true)
                    {
                        oMailHotel.Send(MailHotel);
                    }
                }
            }
            catch (Exception e)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sResNr, "Fehler beim Senden der Reservierungsbestätigung an das Hotel", "", Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, false);
            }
        }

        /// <summary>
        /// Sends an HTML body to the hotel; it is used both for the hotel summary and for the copy
        /// of the guest confirmation.
        /// </summary>
        private void Send_MailHotel(IBE IBE_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, String sBestaetigung, Boolean bAenderung)
        {
            Functions Functions_Temp = new Functions();
            String Hotel = "";
            if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1))
            {
                Hotel = Allgemein_Temp.sEmail1;
            }

            try
            {
                // Same subject precedence as the heading in Create_BestaetigungHotel: a change
                // beats request-only, which beats a booking, with German wording when the hotel's
                // language is German.
                String sTemp = "New online booking (" + IBE_Temp.sResNr + ")";
                if (Allgemein_Temp.bNurAnfragen)
                {
                    sTemp = "New online request (" + IBE_Temp.sResNr + ")";
                }
                if (bAenderung)
                {
                    sTemp = "Change of a reservation (" + IBE_Temp.sResNr + ")";
                }
                if (Allgemein_Temp.enumSprache == Allgemein.EnumSprache.deutsch)
                {
                    sTemp = "Neue Online-Buchung (" + IBE_Temp.sResNr + ")";
                    if (Allgemein_Temp.bNurAnfragen)
                    {
                        sTemp = "Neue Online-Anfrage (" + IBE_Temp.sResNr + ")";
                    }
                    if (bAenderung)
                    {
                        sTemp = "Änderung einer Reservierung (" + IBE_Temp.sResNr + ")";
                    }
                }

                // The mail is recorded even when the hotel has no primary address, in which case
                // nothing is sent afterwards.
                Functions_Temp.Save_Bestaetigung(IBE_Temp.sHotelId, "reservierung@buchungsportal.example", "reservierung@buchungsportal.example", Hotel, Allgemein_Temp.sEmail2, "reservierung@buchungsportal.example", "", sTemp, sBestaetigung);

                if (Hotel != "")
                {
                    SmtpClient oMailHotel = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    oMailHotel.Port = 25;

                    MailMessage MailHotel = new MailMessage();
                    MailHotel.From = new MailAddress("reservierung@buchungsportal.example");
                    MailHotel.Sender = new MailAddress("reservierung@buchungsportal.example");
                    MailHotel.Subject = sTemp;
                    MailHotel.Body = sBestaetigung;
                    MailHotel.IsBodyHtml = true;
                    MailHotel.SubjectEncoding = System.Text.Encoding.UTF8;
                    MailHotel.BodyEncoding = System.Text.Encoding.UTF8;
                    MailHotel.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.buchungsportal.example"));
                    MailHotel.To.Add(Hotel);
                    MailHotel.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                    // The second hotel address joins the To list only when it validates, so an
                    // invalid one is skipped without error.
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2))
                    {
                        if (new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(Allgemein_Temp.sEmail2) == true) { MailHotel.To.Add(Allgemein_Temp.sEmail2); }
                    }

                    // Delivery depends on the primary address validating, so an invalid primary
                    // address blocks the mail even when the second address is valid.
                    if (new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(Hotel) == true)
                    {
                        oMailHotel.Send(MailHotel);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and reported together with both hotel addresses, and are not
                // rethrown, so Send_Bestaetigung goes on with its remaining recipients.
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sResNr, "Fehler beim Senden der Reservierungsbestätigung an das Hotel", "", Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, false);
            }
        }
    }
}
