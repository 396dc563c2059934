/*
 * Builds, stores and sends the HTML mails of an offer workflow. Send_BestaetigungAngebot applies
 * the hotel's remark rule and derives a delayed send time from weekday blackout windows or a set
 * delay. It then serializes the request to XML, saves user and offer rows through Save_Angebot,
 * fills a stored or built-in template through Create_Bestaetigung, and either sends at once or
 * queues the mail in a table. Send_BestaetigungBuchung sets insurance flags first, fills the
 * booking template's repeated room, guest and extra regions, and sends the guest, hotel and
 * newsletter mails. The IBE object passed along is the only state the methods share.
 */
using IxneDex.BusinessLayer.Admin.Angebotmanager;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Mime;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    /// <summary>
    /// The class has no fields; methods that need helper objects create them per call, so an
    /// instance keeps nothing between calls and the IBE object passed in is the only data that
    /// travels between the methods.
    /// </summary>
    public class BestaetigungFunctions
    {
        /// <summary>
        /// Entry point for an offer, hold or no-offer mail. An empty AngebotId means a new offer: a
        /// fresh id is made here and bAngebotIdNeu tells Save_Angebot to insert instead of update.
        /// Returns true only when the non-remark branch runs to its end. A null IBE_Temp, the
        /// remark-only branch and any caught exception all return false, so the return value does
        /// not separate these cases.
        /// </summary>
        public bool Send_BestaetigungAngebot(IBE IBE_Temp, string sPfadBilder, bool bFreihalten, Guid AngebotId, Guid UserId)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                // DateTime.MinValue stands for "send now"; any other value set by the blackout or
                // delay rules below is the time at which the mail is queued instead of sent.
                DateTime Zeitversand = System.DateTime.MinValue;
                bool bAngebotIdNeu = false;
                // This id can change again inside Save_Angebot, which makes its own new id for a
                // new offer and hands it back by ref; the link, the message entry and the queue
                // row all use the final value.
                if (AngebotId == System.Guid.Empty) { AngebotId = System.Guid.NewGuid(); bAngebotIdNeu = true; }
                if (IBE_Temp != null)
                {
                    AngeboteFunctions Angebote_Temp = new AngeboteFunctions();
                    IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions Konfiguration_Temp = new Admin.Konfiguration.AllgemeinFunctions();
                    AngebotmanagerFunctions AngebotmanagerFunctions = new AngebotmanagerFunctions();
                    // The hotel configuration supplies time zone, sender and reply addresses,
                    // language, logo file name and contact data used further down.
                    IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Konfiguration_Allgemein = Konfiguration_Temp.Get_Allgemein(IBE_Temp.sHotelId);
                    // The offer-manager settings hold the remark rule, the seven weekday blackout
                    // switches with their time strings, and the send delay in minutes.
                    IxneDex.BusinessLayer.Admin.Angebotmanager.Angebotmanager Angebotmanager_Angebotmanager = AngebotmanagerFunctions.Get_Angebotmanager(IBE_Temp.sHotelId, "Angebotmanager");
                    // E-Mail-Bemerkung
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerZusatzinfo) && Angebotmanager_Angebotmanager.enumAktionBeiBemerkung == Admin.Angebotmanager.Angebotmanager.EnumAktionBeiBemerkung.KeineAngeboteSenden)
                    {
                        // When the guest left a remark and the hotel chose not to send offers in
                        // that case, only a notice goes to the hotel. No offer or user row is
                        // saved, no guest mail is built, and the method ends with false.
                        Send_MailHotelBemerkung(IBE_Temp, Konfiguration_Allgemein);
                    }
                    else
                    {
                        // Blackout
                        DateTime DateTimeHotel = Functions_Temp.Get_ZeitHotel(Konfiguration_Allgemein.enumZeitzone, IBE_Temp.sHotelId, "");
                        // The weekday and the current time are taken in hotel time, so the
                        // blackout window is judged by the hotel's clock rather than the server's.
                        string sBlackoutVon = "";
                        string sBlackoutBis = "";
                        // Only today's weekday is read. Each case copies its from and to strings
                        // only when that day's switch is on, so a day switched off keeps both
                        // strings empty and no blackout applies.
                        switch (DateTimeHotel.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                if (Angebotmanager_Angebotmanager.bBlackoutSonntag)
                                {
                                    sBlackoutVon = Angebotmanager_Angebotmanager.sBlackoutSonntagVon;
                                    sBlackoutBis = Angebotmanager_Angebotmanager.sBlackoutSonntagBis;
                                }
                                break;
                            case DayOfWeek.Monday:
                                if (Angebotmanager_Angebotmanager.bBlackoutMontag)
                                {
                                    sBlackoutVon = Angebotmanager_Angebotmanager.sBlackoutMontagVon;
                                    sBlackoutBis = Angebotmanager_Angebotmanager.sBlackoutMontagBis;
                                }
                                break;
                            case DayOfWeek.Tuesday:
                                if (Angebotmanager_Angebotmanager.bBlackoutDienstag)
                                {
                                    sBlackoutVon = Angebotmanager_Angebotmanager.sBlackoutDienstagVon;
                                    sBlackoutBis = Angebotmanager_Angebotmanager.sBlackoutDienstagBis;
                                }
                                break;
                            case DayOfWeek.Wednesday:
                                if (Angebotmanager_Angebotmanager.bBlackoutMittwoch)
                                {
                                    sBlackoutVon = Angebotmanager_Angebotmanager.sBlackoutMittwochVon;
                                    sBlackoutBis = Angebotmanager_Angebotmanager.sBlackoutMittwochBis;
                                }
                                break;
                            case DayOfWeek.Thursday:
                                if (Angebotmanager_Angebotmanager.bBlackoutDonnerstag)
                                {
                                    sBlackoutVon = Angebotmanager_Angebotmanager.sBlackoutDonnerstagVon;
                                    sBlackoutBis = Angebotmanager_Angebotmanager.sBlackoutDonnerstagBis;
                                }
                                break;
                            case DayOfWeek.Friday:
                                if (Angebotmanager_Angebotmanager.bBlackoutFreitag)
                                {
                                    sBlackoutVon = Angebotmanager_Angebotmanager.sBlackoutFreitagVon;
                                    sBlackoutBis = Angebotmanager_Angebotmanager.sBlackoutFreitagBis;
                                }
                                break;
                            case DayOfWeek.Saturday:
                                if (Angebotmanager_Angebotmanager.bBlackoutSamstag)
                                {
                                    sBlackoutVon = Angebotmanager_Angebotmanager.sBlackoutSamstagVon;
                                    sBlackoutBis = Angebotmanager_Angebotmanager.sBlackoutSamstagBis;
                                }
                                break;
                        }
                        // Both ends must be set. Each string is split at its first colon into
                        // hours and minutes, e.g. "7:30" gives 7 and 30, and both parts are
                        // converted with Convert.ToInt32.
                        if (!string.IsNullOrWhiteSpace(sBlackoutVon) && !string.IsNullOrWhiteSpace(sBlackoutBis))
                        {
                            int iBlackoutVonStunden = Convert.ToInt32(sBlackoutVon.Substring(0, sBlackoutVon.IndexOf(":")));
                            int iBlackoutVonMinuten = Convert.ToInt32(sBlackoutVon.Substring(sBlackoutVon.IndexOf(":") + 1));
                            int iBlackoutBisStunden = Convert.ToInt32(sBlackoutBis.Substring(0, sBlackoutBis.IndexOf(":")));
                            int iBlackoutBisMinuten = Convert.ToInt32(sBlackoutBis.Substring(sBlackoutBis.IndexOf(":") + 1));
                            // As TimeSpan values the window ends can be compared directly with the
                            // hotel's TimeOfDay.
                            TimeSpan Blackout_Von = new TimeSpan(iBlackoutVonStunden, iBlackoutVonMinuten, 0);
                            TimeSpan Blackout_Bis = new TimeSpan(iBlackoutBisStunden, iBlackoutBisMinuten, 0);
                            TimeSpan CurrentTime = DateTimeHotel.TimeOfDay;
                            // Eingabebeispiel: 12:00 - 15:00
                            if (Blackout_Von < Blackout_Bis)
                            {
                                // Same-day window with both ends inclusive. Example 12:00–15:00:
                                // at 13:30 the mail is held until today 15:01, one minute after
                                // the window closes; at 11:00 or 16:00 Zeitversand stays unset and
                                // the mail is not delayed by the blackout.
                                if (Blackout_Von <= CurrentTime && CurrentTime <= Blackout_Bis)
                                {
                                    Zeitversand = new DateTime(DateTimeHotel.Year, DateTimeHotel.Month, DateTimeHotel.Day, Blackout_Bis.Hours, Blackout_Bis.Minutes, 0);
                                    Zeitversand = Zeitversand.AddMinutes(1);
                                }
                            }
                            // Eingabebeispiel: 15:00 - 12:00
                            else if (!(Blackout_Bis < CurrentTime && CurrentTime < Blackout_Von))
                            {
                                // Window across midnight (from later than to): the mail is held
                                // unless the time lies strictly between to and from. Example
                                // 22:00–06:00: at 03:00 it goes out today 06:01; at 23:00 the
                                // check below adds a day, giving tomorrow 06:01; at 10:00 nothing
                                // is delayed. Equal from and to also land in this branch and hold
                                // the mail at every time of day.
                                Zeitversand = new DateTime(DateTimeHotel.Year, DateTimeHotel.Month, DateTimeHotel.Day, Blackout_Bis.Hours, Blackout_Bis.Minutes, 0);
                                // The extra minute puts the send time just after the window's end.
                                Zeitversand = Zeitversand.AddMinutes(1);
                                // wenn wir vor 23:59:59 sind, dann +1Tag
                                // wenn wenn zwischen BlackoutBis und BlackoutVon, dann +1Tag
                                if (CurrentTime < new TimeSpan(23, 59, 59) && CurrentTime >= Blackout_Von) { Zeitversand = Zeitversand.AddDays(1); }
                            }
                        }
                        // E-Mail-Verzögerung
                        if (Angebotmanager_Angebotmanager.iEmailVerzoegerung > 0 && !bFreihalten && Zeitversand == DateTime.MinValue)
                        {
                            // The delay applies only when no blackout time was set and the mail is
                            // not a hold mail. It is added to the server clock via DateTime.Now,
                            // while the blackout time above is built from hotel time.
                            Zeitversand = System.DateTime.Now.AddMinutes(Angebotmanager_Angebotmanager.iEmailVerzoegerung);
                        }
                        string sAngebote = "";
                        string sNeuesPasswort = "";
                        // Offers are loaded into IBE_Temp only for normal offer mails; for a hold
                        // mail the object is serialized without this reload.
                        if (!bFreihalten) { Angebote_Temp.Get_AlleAngebote(ref IBE_Temp, sPfadBilder); }
                        using (MemoryStream Memory_Stream = new MemoryStream())
                        {
                            using (XmlWriter XML_Writer = XmlWriter.Create(Memory_Stream))
                            {
                                // The whole request, rooms and any loaded offers included, is
                                // serialized to XML; this string is what Save_Angebot stores with
                                // a new offer row.
                                XmlSerializer XML_Serializer = new XmlSerializer(typeof(IBE));
                                XML_Serializer.Serialize(XML_Writer, IBE_Temp);
                                // The bytes written to the stream are decoded as UTF-8. An empty
                                // result skips all saving and sending, yet the method still
                                // reaches return true.
                                sAngebote = Encoding.UTF8.GetString(Memory_Stream.ToArray());
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(sAngebote))
                        {
                            string sBetreff = "";
                            bool bLogo = false;
                            // Starts true and turns false as soon as any room has a null or empty
                            // offer list, e.g. two rooms where the second has no offers. Without a
                            // room list it stays true.
                            bool bAngebotVorhanden = true;
                            if (IBE_Temp.List_Zimmer != null)
                            {
                                for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                                {
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote == null || IBE_Temp.List_Zimmer[i].List_Angebote.Count == 0)
                                    {
                                        bAngebotVorhanden = false;
                                    }
                                }
                            }
                            if (bAngebotVorhanden)
                            {
                                // User and offer rows are written only when every room has offers.
                                // This call also settles AngebotId and UserId, which the link, the
                                // message entry and the queue row below rely on.
                                Save_Angebot(ref AngebotId, ref UserId, ref sNeuesPasswort, IBE_Temp, sAngebote, bAngebotIdNeu);
                            }
                            // The template type follows the flags, with no offers taking
                            // precedence over hold. sBetreff comes back by ref from the stored
                            // template and may be empty.
                            string sBestaetigung = Create_Bestaetigung(ref bLogo, ref sBetreff, bFreihalten, IBE_Temp, AngebotId, Konfiguration_Allgemein, bAngebotVorhanden);
                            // Fallback subject when no template supplied one; German when the
                            // language code contains "DE" in any letter case.
                            if (sBetreff == "") { sBetreff = "Your vacation request"; if (IBE_Temp.sSprache.ToUpper().Contains("DE")) { sBetreff = "Ihre Urlaubsanfrage"; } }
                            // The mail is recorded before any sending. The returned id is handed
                            // to AddLink together with the body, and the text AddLink returns is
                            // what gets stored and sent.
                            Guid BestaetigungId = Functions_Temp.Save_Bestaetigung(IBE_Temp.sHotelId, "reservierung@booking-portal.example", "reservierung@booking-portal.example", IBE_Temp.sBestellerEmail, "", "reservierung@booking-portal.example", "", Functions_Temp.Check_Eingaben(sBetreff, true), Functions_Temp.Check_Eingaben(sBestaetigung, true));
                            sBestaetigung = Functions_Temp.AddLink(sBestaetigung, BestaetigungId, IBE_Temp.sHotelId, IBE_Temp.sSprache);

                            // Kommunikation eintragen (Angebote können an einige Hotels nur per Mail verschickt werden)
                            if (bAngebotVorhanden)
                            {
                                // The message entry keeps the final body with its link, marked
                                // unread and attributed to System. It is written for immediate and
                                // queued mails alike, but only when offers exist.
                                SqlFunctions_Temp.Save_DataToDatabase("insert ANGEBOTMANAGER_KOMMUNIKATION (ID, ANGEBOT_ID, HOTEL_ID, ERFASST_VON, TEXT, GELESEN, GELESEN_DATUM, ERFASST_DATUM)" + "values ('" + System.Guid.NewGuid().ToString() + "', '" + AngebotId.ToString() + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "', 'System', N'" + Functions_Temp.Check_Eingaben(sBestaetigung, true) + "', '" + false.ToString() + "', NULL, '" + System.DateTime.Now.ToString() + "')", false);
                            }

                            // Unset Zeitversand means send now; any set time sends control to the
                            // queue branch below.
                            if (Zeitversand == DateTime.MinValue)
                            {
                                string sEmailFrom = Konfiguration_Allgemein.sEmail1;
                                // The hotel's first address becomes Reply-To; Common.sEmailNoreply
                                // is used when it is blank. From and Sender are fixed and do not
                                // depend on the hotel.
                                if (string.IsNullOrWhiteSpace(sEmailFrom)) { sEmailFrom = Common.sEmailNoreply; }
                                // Mail server host comes from the MailServer app setting; the port
                                // is fixed at 25.
                                SmtpClient SmtpClient_Temp = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]) { Port = 25 };
                                MailMessage MailMessage_Temp = new MailMessage() { From = new MailAddress("reservierung@booking-portal.example"), Sender = new MailAddress("reservierung@booking-portal.example"), Subject = sBetreff, Body = sBestaetigung, IsBodyHtml = true, SubjectEncoding = System.Text.Encoding.UTF8, BodyEncoding = System.Text.Encoding.UTF8 };
                                // The Message-ID combines the local time down to ten-thousandths
                                // of a second with a fixed host part.
                                MailMessage_Temp.Headers.Add("Message-ID", string.Format("<{0}@{1}>", System.DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                                MailMessage_Temp.To.Add((IBE_Temp.sBestellerEmail));
                                // Replies go to the hotel: the first address or its fallback, plus
                                // the second address when it is set.
                                MailMessage_Temp.ReplyToList.Add(new System.Net.Mail.MailAddress(sEmailFrom));
                                if (!string.IsNullOrWhiteSpace(Konfiguration_Allgemein.sEmail2)) { MailMessage_Temp.ReplyToList.Add(Konfiguration_Allgemein.sEmail2); }
                                // On this path the logo is attached whenever the file exists at
                                // this path under the hotel id and logo file name.
                                string sPfadLogo = @"D:\Images\" + Konfiguration_Allgemein.sHotelId + @"\Logo\" + Konfiguration_Allgemein.sLogoDateiname;
                                if (System.IO.File.Exists(sPfadLogo))
                                {
                                    Attachment Attachment_Temp = new Attachment(sPfadLogo);
                                    Attachment_Temp.ContentDisposition.Inline = true;
                                    Attachment_Temp.ContentDisposition.DispositionType = DispositionTypeNames.Inline;
                                    // The content id Logo matches the cid:Logo image source that
                                    // Create_Bestaetigung puts in place of {=Logo}, so mail
                                    // clients show the picture inline.
                                    Attachment_Temp.ContentId = "Logo";
                                    Attachment_Temp.ContentType.Name = Path.GetFileName(sPfadLogo);
                                    // The media type follows the text after the last dot, compared
                                    // in upper case. TIF maps to image/tiff; any other extension,
                                    // and a name without a dot (the whole name is then compared),
                                    // is sent as image/png.
                                    switch (Konfiguration_Allgemein.sLogoDateiname.Substring(Konfiguration_Allgemein.sLogoDateiname.LastIndexOf(".") + 1).Trim().ToUpper())
                                    {
                                        case "JPG":
                                        case "JPEG": Attachment_Temp.ContentType.MediaType = "image/jpeg"; break;
                                        case "GIF": Attachment_Temp.ContentType.MediaType = "image/gif"; break;
                                        case "TIF": Attachment_Temp.ContentType.MediaType = "image/tiff"; break;
                                        case "PNG": Attachment_Temp.ContentType.MediaType = "image/png"; break;
                                        default: Attachment_Temp.ContentType.MediaType = "image/png"; break;
                                    }
                                    MailMessage_Temp.Attachments.Add(Attachment_Temp);
                                }
                                // An address that fails EmailAddressAttribute is skipped without
                                // sending and without an error record, although the mail record
                                // and the message entry above already exist.
                                if ((new EmailAddressAttribute().IsValid((IBE_Temp.sBestellerEmail))))
                                {
                                    try
                                    {
                                        SmtpClient_Temp.Send(MailMessage_Temp);
                                    }
                                    catch (Exception)
                                    {
                                        // SMTP failures are recorded with guest and hotel
                                        // addresses and not rethrown, so the saved offer stays and
                                        // the method still returns true.
                                        Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, "Fehler beim Senden der Reservierungsbestätigung an den Gast", IBE_Temp.sBestellerEmail, sEmailFrom + ", " + Konfiguration_Allgemein.sEmail2, true);
                                    }
                                }
                                // The guest's remark is copied into the offer's messages only when
                                // offers exist and only on this immediate path; the queued path
                                // stores it in its BEMERKUNG column instead.
                                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerZusatzinfo) & bAngebotVorhanden)
                                {
                                    KommunikationFunctions Kommunikation_Temp = new KommunikationFunctions();
                                    // Bemerkung zur Anfrage bei den Kommunikationsnachrichten eintragen
                                    string sInfoZurAnfrage = "Comment with the request: ";
                                    // The label language follows the hotel's configured language,
                                    // not the guest's language code.
                                    if (Konfiguration_Allgemein.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch) { sInfoZurAnfrage = "Bemerkung bei der Anfrage: "; }
                                    Kommunikation_Temp.Save_Kommunikation(AngebotId, UserId, Konfiguration_Allgemein.sHotelId, sInfoZurAnfrage + IBE_Temp.sBestellerZusatzinfo, true);
                                }
                            }
                            else
                            {
                                // Queued path: the remark is kept for later sending and is blanked
                                // below when there are no offers.
                                string sBemerkung = Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerZusatzinfo, true);
                                // Nothing is attached here; only this logo path is stored in the
                                // LOGO column of the queue row.
                                string sPfadLogo = @"L:\Images\" + Konfiguration_Allgemein.sHotelId + @"\Logo\" + Konfiguration_Allgemein.sLogoDateiname;
                                if (!bAngebotVorhanden) { sBemerkung = ""; }
                                // The queue row carries what a later send needs: offer and user
                                // ids, hotel, language as the enum's integer, remark, recipient,
                                // subject, final linked body, logo path, SEND_DATUM from
                                // Zeitversand and IS_SENT false.
                                SqlFunctions_Temp.Save_DataToDatabase("insert ANGEBOTMANAGER_EMAILS (ID, ANGEBOT_ID, USER_ID, HOTEL_ID, SPRACHE, BEMERKUNG, EMPFAENGER, BETREFF, TEXT, LOGO, SEND_DATUM, IS_SENT)" + "values ('" + System.Guid.NewGuid().ToString() + "', '" + AngebotId.ToString() + "', '" + UserId.ToString() + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "', '" + ((int)Konfiguration_Allgemein.enumSprache).ToString() + "', N'" + Functions_Temp.Check_Eingaben(sBemerkung, true) + "', N'" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerEmail, true) + "', N'" + Functions_Temp.Check_Eingaben(sBetreff, true) + "', N'" + Functions_Temp.Check_Eingaben(sBestaetigung, true) + "', N'" + Functions_Temp.Check_Eingaben(sPfadLogo, true) + "', '" + Zeitversand.ToString() + "', '" + false.ToString() + "')", false);
                            }
                        }
                        return true;
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Exceptions from every step above end here, including those that
                // Create_Bestaetigung and Save_Angebot already logged and rethrew, so such errors
                // are logged twice before false is returned.
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Builds the body for an offer, hold or no-offer mail. It reads the hotel's stored
        /// template of the matching type, falls back to Get_StandardVorlage, then fills salutation,
        /// hold date, hotel contact, logo and offer-link placeholders. bLogo and sBetreff are
        /// returned by ref; errors are logged and rethrown.
        /// </summary>
        private string Create_Bestaetigung(ref bool bLogo, ref string sBetreff, bool bFreihalten, IBE IBE_Temp, System.Guid AngebotId, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, bool bAngeboteVorhanden)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            try
            {
                string sBestaetigung = "";
                EnumEditor Editor = EnumEditor.TextEditor;
                string sReference = "ANGEBOTE";
                if (bFreihalten) { sReference = "FREIHALTEN"; }
                // Assigned after the hold check, so a hold request without offers still reads the
                // KEINE_ANGEBOTE template.
                if (!bAngeboteVorhanden) { sReference = "KEINE_ANGEBOTE"; }
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ANGEBOTMANAGER_BESTAETIGUNG where HOTEL_ID='" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "' and TYP='" + sReference + "'");
                // Each row overwrites the result of the previous one, so with several rows the
                // last decides. For each row the guest's language is tried first, and "EN" is
                // tried separately for the body and for the subject when that part came back
                // empty.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    sBestaetigung = Functions_Temp.Get_Bestaetigung(DataTable_Temp, i, IBE_Temp.sSprache, IBE_Temp.sHotelId);
                    sBetreff = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, IBE_Temp.sSprache);
                    // The editor type decides below whether {=LinkAngebote} becomes a full anchor
                    // or only the URL text.
                    Editor = (EnumEditor)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ENUM_EDITOR"], "INT");
                    if (sBestaetigung == "") { sBestaetigung = Functions_Temp.Get_Bestaetigung(DataTable_Temp, i, "EN", IBE_Temp.sHotelId); }
                    if (sBetreff == "") { sBetreff = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, "EN"); }
                }
                // Wenn keine Bestätigung vorhanden ist, dann verwende diese Standardvorlage.
                if (sBestaetigung == "")
                {
                    // The built-in template leaves Editor at its TextEditor default, so it
                    // receives the anchor form of the link.
                    sBestaetigung = Get_StandardVorlage(bFreihalten, bAngeboteVorhanden, IBE_Temp.sSprache, IBE_Temp.sHotelId);
                }
                // Only reports whether the template uses a logo; the value goes back to the caller
                // by ref.
                if (sBestaetigung.Contains("{=Logo}")) { bLogo = true; }

                // Briefanrede
                string sBriefanrede = "Dear " + IBE_Temp.sBestellerVorname + " " + IBE_Temp.sBestellerNachname;
                string sLink = "Click here for the offer";
                // Frau and Herr get a title with the last name only; any other salutation value
                // uses first and last name.
                if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Frau) { sBriefanrede = "Dear Mrs. " + IBE_Temp.sBestellerNachname; }
                else if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Herr) { sBriefanrede = "Dear Mr. " + IBE_Temp.sBestellerNachname; }
                // Optionaler Teil (deutsche Sprache)
                if (IBE_Temp.sSprache.ToUpper().Contains("DE"))
                {
                    // German texts replace the English ones when the language code contains "DE";
                    // the same salutation rules apply, with a neutral form for other values.
                    sBriefanrede = "Sehr geehrte*r " + IBE_Temp.sBestellerVorname + " " + IBE_Temp.sBestellerNachname;
                    sLink = "Hier geht's zum Angebot";
                    if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Frau) { sBriefanrede = "Sehr geehrte Frau " + IBE_Temp.sBestellerNachname; }
                    else if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Herr) { sBriefanrede = "Sehr geehrter Herr " + IBE_Temp.sBestellerNachname; }
                }
                // Inserted values are HTML-encoded, while the template itself is taken as HTML as
                // stored.
                sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sBriefanrede));
                // Datum der Angebotsfreihaltung
                sBestaetigung = sBestaetigung.Replace("{=DatumFreihalten}", WebUtility.HtmlEncode(IBE_Temp.DateTime_AngebotFreihalten.ToString("dd.MM.yyyy")));
                // Kontaktdaten des Hotels
                sBestaetigung = sBestaetigung.Replace("{=Hotelname}", WebUtility.HtmlEncode(Allgemein_Temp.sHotelname));
                // Hotel contact placeholders are filled from the hotel configuration, not from the
                // request.
                sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummerHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sStrasse));
                sBestaetigung = sBestaetigung.Replace("{=PlzOrtHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt));
                sBestaetigung = sBestaetigung.Replace("{=EmailadresseHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sEmail1));
                sBestaetigung = sBestaetigung.Replace("{=TelefonHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sTelefon));
                sBestaetigung = sBestaetigung.Replace("{=FaxHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sFax));
                sBestaetigung = sBestaetigung.Replace("{=WebseiteHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sHomepage));
                // {=Logo} becomes an image that points at the inline attachment with content id
                // Logo.
                sBestaetigung = sBestaetigung.Replace("{=Logo}", "<img src=\"cid:Logo\" alt=\"\">");
                if (Editor == EnumEditor.TextEditor)
                {
                    // TextEditor templates get a complete anchor with the localized link text; the
                    // URL carries the hotel id and the final offer id.
                    sBestaetigung = sBestaetigung.Replace("{=LinkAngebote}", "<a target=\"_blank\" href=\"https://offers.booking-portal.example/Angebote/" + IBE_Temp.sHotelId + "/Angebot/true/" + AngebotId.ToString() + "\">" + sLink + "</a>");
                }
                else
                {
                    // Any other editor type gets only the URL text in place of the placeholder.
                    sBestaetigung = sBestaetigung.Replace("{=LinkAngebote}", "https://offers.booking-portal.example/Angebote/" + IBE_Temp.sHotelId + "/Angebot/true/" + AngebotId.ToString());
                }
                return sBestaetigung;
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging, so the caller's catch logs it again and the caller
                // returns false.
                throw;
            }
        }

        /// <summary>
        /// Built-in HTML template used when the hotel has none of the requested type. It joins
        /// fixed texts in English or German, adds or omits blocks by the two flags, and leaves
        /// placeholders such as {=Briefanrede}, {=LinkAngebote} and {=DatumFreihalten} for
        /// Create_Bestaetigung to fill afterwards.
        /// </summary>
        private string Get_StandardVorlage(bool bFreihalten, bool bAngeboteVorhanden, string sSprache, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Grunddaten der Vorlange
                string sBetreff = "Your vacation request";
                // The numbered names follow the order of the text blocks in the template; sBetreff
                // here only fills the HTML title, not the mail subject.
                string sTextAngebote2 = "we are glad that you would like to spend your vacation with us.";
                string sTextAngebote3 = "Click on the link below and go directly to your vacation offer:";
                string sTextAngebote5 = "We hope that our offer will meet your needs and look forward to welcoming you.";
                string sTextAngebote8 = "With best regards,";
                string sTextAngebote9 = "Your Team from ";
                // Bei mindestens einem Angebot
                string sTextAngebote11Freihalten1 = "We will keep your personal offer free for you until {=DatumFreihalten}.";
                // The hold texts, the first of which contains {=DatumFreihalten}, are added only
                // when bFreihalten is set; that placeholder is filled because Create_Bestaetigung
                // replaces it after this template is returned.
                string sTextAngebote11Freihalten2 = "If you would like to book this offer for a fee, please call up the above link before this deadline. After entering the password, your offer will appear, you can book it directly online.";
                // Bei keinem Angebot
                string sTextKeinAngebot2 = "Unfortunately we can not offer you a suitable offer for your desired period.";
                string sTextKeinAngebot7 = "You are welcome to request new offers for another period of time.";
                // Optionaler Teil (deutsche Sprache)
                if (sSprache.ToUpper().Contains("DE"))
                {
                    // The German set is chosen by the same "DE" containment test used elsewhere in
                    // the class.
                    sBetreff = "Ihre Urlaubsanfrage";
                    sTextAngebote2 = "wir freuen uns, dass Sie Ihren Urlaub bei uns verbringen möchten.";
                    sTextAngebote3 = "Klicken Sie auf nachstehenden Link und gelangen Sie direkt zu Ihrem Urlaubsangebot:";
                    sTextAngebote5 = "Wir hoffen, dass unser Angebot Ihren Wünschen entspricht und freuen uns, Sie bei uns begrüßen zu dürfen.";
                    sTextAngebote8 = "Mit herzlichen Grüßen,";
                    sTextAngebote9 = "Ihr Team vom ";
                    sTextAngebote11Freihalten1 = "Ihr persönliches Angebot wird von uns bis zum {=DatumFreihalten} für Sie freigehalten.";
                    sTextAngebote11Freihalten2 = "Wenn Sie dieses Angebot kostenpflichtig buchen möchten, rufen Sie bitte vor Ablauf dieser Frist den obigen Link auf. Nach Eingabe des Passwortes erscheint Ihr Angebot, dieses können Sie direkt online buchen.";
                    sTextKeinAngebot2 = "Leider können wir Ihnen kein passendes Angebot für Ihren Wunschzeitraum anbieten.";
                    sTextKeinAngebot7 = "Gerne dürfen Sie für einen anderen Zeitraum neue Angebote anfordern.";
                }
                // Bestätigung zusammenbauen
                string sTemplate = "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"https://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" +
                    "<html xmlns=\"https://www.w3.org/1999/xhtml\">" +
                    "<head><title>" + sBetreff + "</title>" +
                    "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />" +
                    "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\"/>" +
                    "</head>" +
                    "<body>" +
                    "<table>" +
                    "<tbody>" +
                    // Briefanrede Anfang
                    "<tr>" +
                    "<td>" +
                    "<p>" +
                    "<label>{=Briefanrede}</label><br /><br />" +
                    "<label>" + sTextAngebote2 + "</label><br />";
                    // Bei keinem Angebot
                    if (!bAngeboteVorhanden) { sTemplate += "<label>" + sTextKeinAngebot2 + "</label><br />" +
                                                            "<label>" + sTextKeinAngebot7 + "</label>"; }
                    else { sTemplate += "<label>" + sTextAngebote3 + "</label>"; }
                    // The greeting paragraph closes the same way whether the no-offer texts or the
                    // link introduction were added above.
                    sTemplate += "<br /><br />" +
                    "</p>" +
                    "</td>" +
                    "</tr>";
                    // The link block exists only with offers; a no-offer template therefore
                    // contains no {=LinkAngebote} to fill.
                    if (bAngeboteVorhanden)
                    {
                        sTemplate += "<tr>" +
                        "<td>" +
                        "<table cellpadding=15>" +
                        "<tbody>" +
                        "<tr>" +
                        "<td>" +
                        "{=LinkAngebote}" +
                        "</td>" +
                        "</tr>" +
                        "</tbody>" +
                        "</table>" +
                        "</td>" +
                        "</tr>";
                    }
                    sTemplate += "<tr>" +
                    "<td>" +
                    // Briefanrede Ende
                    "<p>";
                    // The hold notice depends only on bFreihalten, so it also appears in a
                    // no-offer template when the hold flag is set.
                    if (bFreihalten) { sTemplate += "<br /><br /><label>" + sTextAngebote11Freihalten1 + "</label><br />" + "<label>" + sTextAngebote11Freihalten2 + "</label>"; }
                    sTemplate += "<br /><br />";
                    // The closing wish needs offers; the signature and the hotel contact
                    // placeholders follow in every case.
                    if (bAngeboteVorhanden) { sTemplate += "<label>" + sTextAngebote5 + "</label>"; }
                    sTemplate += "<br /><br /><br />" +
                    "<label>" + sTextAngebote8 + "</label><br /><br />" +
                    "<label>" + sTextAngebote9 + " {=Hotelname}</label><br /><br />" +
                    "<label>{=Hotelname}</label><br />" +
                    "<label>{=StrasseHausnummerHotel}</label><br />" +
                    "<label>{=PlzOrtHotel}</label><br />" +
                    "<label>{=WebseiteHotel}</label><br />" +
                    "<label>{=EmailadresseHotel}</label><br />" +
                    "<label>{=TelefonHotel}</label>" +
                    "</p>" +
                    "</td>" +
                    "</tr>" +
                    "</tbody>" +
                    "</table>" +
                    "</body>" +
                    "</html>";
                return sTemplate;
            }
            catch (Exception Exception_Temp)
            {
                // Logged with the hotel id and rethrown to Create_Bestaetigung, which logs and
                // rethrows again.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Creates or refreshes the guest's user row for this hotel and e-mail, then inserts a new
        /// offer row or updates the existing one. AngebotId, UserId and the password come back by
        /// ref, so the caller's link, message entry and queue row use the same ids.
        /// </summary>
        private void Save_Angebot(ref Guid AngebotId, ref Guid UserId, ref string sPasswort, IBE IBE_Temp, string sAngebote, bool bNeuesAngebot)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            AngeboteFunctions Angebote_Temp = new AngeboteFunctions();
            try
            {
                // The user is identified by hotel id plus the guest's e-mail; only the first
                // matching row is read.
                DataTable DataTableAngebote_User = SqlFunctions_Temp.Get_DataFromDatabase("select ID,PASSWORT from ANGEBOTE_USER where HOTEL_ID='" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "' and EMAIL='" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerEmail, true) + "'");
                if (DataTableAngebote_User != null && DataTableAngebote_User.Rows.Count > 0)
                {
                    // Check_NullValues converts database values by the given type name before the
                    // password is checked and the id is taken over.
                    sPasswort = Functions_Temp.Check_NullValues(DataTableAngebote_User.Rows[0]["PASSWORT"], "STRING").ToString(); UserId = (Guid)Functions_Temp.Check_NullValues(DataTableAngebote_User.Rows[0]["ID"], "GUID");
                }
                // No row, or a row with an empty password, leads to a new user with a new GUID and
                // a password from Get_NeuesPasswort.
                if (sPasswort == "")
                {
                    sPasswort = Functions_Temp.Get_NeuesPasswort();
                    UserId = System.Guid.NewGuid();
                    SqlFunctions_Temp.Save_DataToDatabase("insert ANGEBOTE_USER (ID, HOTEL_ID, EMAIL, PASSWORT, ANREDE, VORNAME, NACHNAME, SPRACHE) values ('" + UserId.ToString() + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerEmail, true) + "', '" + sPasswort + "', '" + ((int)IBE_Temp.enumBestellerAnrede).ToString() + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerVorname, true) + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerNachname, true) + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sSprache, true) + "')", false);
                }
                else
                {
                    // Existing user: the salutation is always overwritten, while first name, last
                    // name and language change only when the request has a non-blank value, so
                    // blank input keeps the stored data.
                    string query = "update ANGEBOTE_USER set ANREDE='" + ((int)IBE_Temp.enumBestellerAnrede).ToString() + "'";
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname)) { query = query + ", VORNAME='" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerVorname, true) + "'"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname)) { query = query + ", NACHNAME='" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerNachname, true) + "'"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sSprache)) { query = query + ", SPRACHE='" + Functions_Temp.Check_Eingaben(IBE_Temp.sSprache, true) + "'"; }
                    query = query + " where ID='" + UserId.ToString() + "'";
                    SqlFunctions_Temp.Save_DataToDatabase(query, false);
                }
                // For a new offer this replaces the id the caller made with another new GUID; the
                // caller sees the new value through ref.
                if (bNeuesAngebot)
                {
                    DateTime Anreise = System.DateTime.MinValue, Abreise = System.DateTime.MinValue;
                    AngebotId = System.Guid.NewGuid();
                    // Arrival and departure come from the first room only, date part; without
                    // rooms both stay DateTime.MinValue and are written that way.
                    if (IBE_Temp.List_Zimmer != null && IBE_Temp.List_Zimmer.Count > 0) { Anreise = IBE_Temp.List_Zimmer[0].DateTime_Anreise.Date; Abreise = IBE_Temp.List_Zimmer[0].DateTime_Abreise.Date; }
                    // The offer row stores the serialized XML of the request with its offers, the
                    // current server time, the offer number and the requester's names and e-mail;
                    // DEAKTIVIERT starts false.
                    string query = "insert ANGEBOTE (ID, HOTEL_ID, USER_ID, ANGEBOTE, DATUM, ANGEBOT_NUMMER, DEAKTIVIERT, VORNAME, NACHNAME, EMAIL, ANREISE, ABREISE) values ('" + AngebotId.ToString() + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "', '" + UserId.ToString() + "', N'" + Functions_Temp.Check_Eingaben(sAngebote, true) + "', '" + System.DateTime.Now.ToString() + "', N'" + Functions_Temp.Check_Eingaben(IBE_Temp.sAngebotNummer, true) + "', '" + (false).ToString() + "', N'" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerVorname, true) + "', N'" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerNachname, true) + "', N'" + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerEmail, true) + "', '" + Anreise.ToString() + "', '" + Abreise.ToString() + "')";
                    SqlFunctions_Temp.Save_DataToDatabase(query, false);
                }
                else
                {
                    // Existing offer: Update_Angebot receives the current request object and the
                    // existing id.
                    Angebote_Temp.Update_Angebot(IBE_Temp, AngebotId);
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Rethrown after logging, so Send_BestaetigungAngebot also catches it and returns
                // false.
                throw;
            }
        }

        /// <summary>
        /// Runs after a booking on an offer. The hold flag is cleared and the offer updated first;
        /// insurance flags are set before the guest text is built, because the room sections read
        /// them; the mails follow as the hotel configuration allows. Errors are logged and reported
        /// by mail but not rethrown.
        /// </summary>
        public void Send_BestaetigungBuchung(IBE IBE_Temp, Guid AngebotId)
        {
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            AngeboteFunctions Angebote_Temp = new AngeboteFunctions();
            try
            {
                // The booking ends the hold, and the stored offer is updated with that state
                // before anything else happens.
                IBE_Temp.bAngebotFreihalten = false;
                Angebote_Temp.Update_Angebot(IBE_Temp, AngebotId);
                // Must run before Create_Bestaetigung: it sets bErvDe, bErvAt and the third
                // provider flag plus the agent number that the per-room cancellation-insurance
                // link uses.
                Get_Stornoversicherung(ref IBE_Temp);
                Admin.Konfiguration.AllgemeinFunctions Konfiguration_Temp = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.Allgemein Konfiguration_Allgemein = Konfiguration_Temp.Get_Allgemein(IBE_Temp.sHotelId);
                string sAllgemein_Text = "";
                bool bLogo = false;
                // Statistics are written for the offer-manager source before any mail is built, so
                // they are recorded even if a later step fails.
                Functions_Temp.Write_Statistik(IBE_Temp, "Angebotmanager");
                // BUCHUNG template rows: as in the offer mail the last row wins, with "EN" tried
                // when the guest's language text is empty. Without a row the text stays empty and
                // the built-in booking template is used.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ANGEBOTMANAGER_BESTAETIGUNG where HOTEL_ID='" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "' AND TYP='BUCHUNG'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    sAllgemein_Text = Functions_Temp.Get_Bestaetigung(DataTable_Temp, i, IBE_Temp.sSprache, IBE_Temp.sHotelId);
                    if (sAllgemein_Text == "") { sAllgemein_Text = Functions_Temp.Get_Bestaetigung(DataTable_Temp, i, "EN", IBE_Temp.sHotelId); }
                }
                // bLogo later decides whether Send_MailGast attaches the logo file.
                if (sAllgemein_Text.Contains("{=Logo}")) { bLogo = true; }
                // The guest text comes from the template; the hotel text is a fixed layout
                // independent of any template.
                string sBestaetigung = Create_Bestaetigung(IBE_Temp, sAllgemein_Text, Konfiguration_Allgemein);
                string sBestaetigungHotel = Create_BestaetigungHotel(IBE_Temp, Konfiguration_Allgemein);
                // Each switch works on its own; with bBestaetigungGastHotel the hotel also
                // receives the guest's text through the same Send_MailHotel path used for the
                // hotel notice.
                if (Konfiguration_Allgemein.bBestaetigungGast) { Send_MailGast(IBE_Temp, Konfiguration_Allgemein, sBestaetigung, bLogo, AngebotId); }
                if (Konfiguration_Allgemein.bBestaetigungHotel) { Send_MailHotel(IBE_Temp, Konfiguration_Allgemein, sBestaetigungHotel); }
                if (Konfiguration_Allgemein.bBestaetigungGastHotel) { Send_MailHotel(IBE_Temp, Konfiguration_Allgemein, sBestaetigung); }
                // The newsletter notice goes to the hotel only; the guest is not contacted about
                // it here.
                if (IBE_Temp.bNews) { Send_MailHotelNewsletter(IBE_Temp, Konfiguration_Allgemein); }
                // Marks the reservation's confirmation as done after the mails; send errors are
                // caught inside the send methods and do not stop this step.
                Functions_Temp.Update_VormerkungBestaetigung(IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer);
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // Besides the log entry an error mail is written; nothing is rethrown, so the
                // caller gets no sign of the failure from the call itself.
                Functions_Temp.Write_EmailFehler(IBE_Temp.sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Adds each selected offer's price to its room's dGesamtpreis: the discounted total when
        /// above zero, else the normal total, plus quantity times price for every extra with
        /// quantity above zero. Example: total 500, discounted 450, extras 2 × 15 gives 450 + 30 =
        /// 480 added. The sum is added to the value already present, so a second call adds it
        /// again.
        /// </summary>
        private void Get_Gesamtpreis(ref IBE IBE_Temp)
        {
            try
            {
                if (IBE_Temp.List_Zimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                    {
                        if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
                        {
                            for (int j = 0; j < IBE_Temp.List_Zimmer[i].List_Angebote.Count; j++)
                            {
                                // Gesamtpreis berechnen
                                if (IBE_Temp.List_Zimmer[i].List_Angebote[j].bAusgewaehlt)
                                {
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[j].dGesamtpreisRabatt > 0)
                                    {
                                        IBE_Temp.List_Zimmer[i].dGesamtpreis = IBE_Temp.List_Zimmer[i].dGesamtpreis + IBE_Temp.List_Zimmer[i].List_Angebote[j].dGesamtpreisRabatt;
                                    }
                                    else
                                    {
                                        IBE_Temp.List_Zimmer[i].dGesamtpreis = IBE_Temp.List_Zimmer[i].dGesamtpreis + IBE_Temp.List_Zimmer[i].List_Angebote[j].dGesamtpreis;
                                    }
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen != null)
                                    {
                                        for (int l = 0; l < IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen.Count; l++)
                                        {
                                            // Extraleistungen hinzurechnen
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen[l].iMenge > 0)
                                            {
                                                // Extras with zero or negative quantity add nothing
                                                // to the room total.
                                                IBE_Temp.List_Zimmer[i].dGesamtpreis = IBE_Temp.List_Zimmer[i].dGesamtpreis + (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen[l].iMenge * IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen[l].dPreis);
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
                // The catch only rethrows; this method writes no log entry of its own.
                throw;
            }
        }

        /// <summary>
        /// Sets the cancellation-insurance flags on the request from the hotel's provider settings.
        /// A provider counts only when the offer-manager license record exists, the provider is
        /// active and the license allows it. Exceptions are logged and swallowed, leaving the flags
        /// as they were before the call.
        /// </summary>
        private void Get_Stornoversicherung(ref IBE IBE_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Einzelne Stornoversicherungen ermitteln
                Admin.MasterLogin.LizenzFunctions Lizenz_MasterLogin = new Admin.MasterLogin.LizenzFunctions();
                Admin.Schnittstellen.Stornoversicherung.AllianzFunctions SVI_Allianz_Temp = new Admin.Schnittstellen.Stornoversicherung.AllianzFunctions();
                Admin.Schnittstellen.Stornoversicherung.ErvAtFunctions SVI_ErvAt_Temp = new Admin.Schnittstellen.Stornoversicherung.ErvAtFunctions();
                Admin.Schnittstellen.Stornoversicherung.ErvDeFunctions SVI_ErvDe_Temp = new Admin.Schnittstellen.Stornoversicherung.ErvDeFunctions();
                IxneDex.BusinessLayer.IBE.V5.AllianzFunctions SVI_IBE_Allianz_Temp = new IxneDex.BusinessLayer.IBE.V5.AllianzFunctions();
                // Without this license record none of the flags are set, even for providers that
                // are active.
                IxneDex.BusinessLayer.Admin.MasterLogin.Lizenz Lizenz_MasterLogin_Lizenzen = Lizenz_MasterLogin.Get_Lizenz(IBE_Temp.sHotelId, "Angebotmanager", false);
                IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.Allianz Allianz_Temp = SVI_Allianz_Temp.Get_Allianz(IBE_Temp.sHotelId);
                IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.ErvAt ErvAt_Temp = SVI_ErvAt_Temp.Get_ErvAt(IBE_Temp.sHotelId);
                IxneDex.BusinessLayer.Admin.Schnittstellen.Stornoversicherung.ErvDe ErvDe_Temp = SVI_ErvDe_Temp.Get_ErvDe(IBE_Temp.sHotelId);
                if (Lizenz_MasterLogin_Lizenzen != null)
                {
                    if (ErvDe_Temp != null)
                    {
                        if (ErvDe_Temp.bAktiv && Lizenz_MasterLogin_Lizenzen.bErvDe)
                        {
                            // Hotel nutzt die Reiseversicherungsschnittstelle vom Ergo-Versicherungsmakler GmbH
                            IBE_Temp.bErvDe = true;
                            // If the next provider also qualifies, its agent number replaces this
                            // one, and both flags remain true.
                            IBE_Temp.sStornoVersAgentNr = ErvDe_Temp.sAgenturnummer;
                        }
                    }
                    if (ErvAt_Temp != null)
                    {
                        if (ErvAt_Temp.bAktiv && Lizenz_MasterLogin_Lizenzen.bErvAt)
                        {
                            // Hotel nutzt die Reiseversicherungsschnittstelle vom Ergo-Versicherungsmakler GmbH. ERGO Austria
                            IBE_Temp.bErvAt = true;
                            IBE_Temp.sStornoVersAgentNr = ErvAt_Temp.sAgenturnummer;
                        }
                    }
                    if (Allianz_Temp != null)
                    {
                        // The third provider only sets its flag; no agent number is copied for it.
                        if (Allianz_Temp.bAktiv && Lizenz_MasterLogin_Lizenzen.bAllianz)
                        {
                            // Hotel nutzt Allianz Stornoversicherung
                            IBE_Temp.bAllianz = true;
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Fills the guest's booking confirmation. A stored template needs balanced, ordered region
        /// markers for rooms, guest names and extra services; otherwise, or when empty, a built-in
        /// template is used. Room regions repeat per room and per room template, guest-name and
        /// extra regions expand inside them, and global placeholders are filled on the whole text.
        /// On error it logs and returns an empty string.
        /// </summary>
        private string Create_Bestaetigung(IBE IBE_Temp, string sBestaetigung, Admin.Konfiguration.Allgemein Allgemein_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Prüfe Gültigkeit des Textes für die Reservierungen
                if (Regex.Matches(sBestaetigung, "{=TextBereichZimmer}").Count != Regex.Matches(sBestaetigung, "{=TextBereichZimmerEnde}").Count || Regex.Matches(sBestaetigung, "{=TextBereichGastnamen}").Count != Regex.Matches(sBestaetigung, "{=TextBereichGastnamenEnde}").Count || Regex.Matches(sBestaetigung, "{=TextBereichLeistungen}").Count != Regex.Matches(sBestaetigung, "{=TextBereichLeistungenEnde}").Count)
                {
                    sBestaetigung = "";
                }
                else
                {
                    // A scratch copy is checked so the template itself stays unchanged during the
                    // order check.
                    string Text = sBestaetigung;
                    while (Text.IndexOf("{=TextBereichZimmer}") > 0 && Text.IndexOf("{=TextBereichZimmerEnde}") > 0)
                    {
                        // Pairs are checked first start against first end; a start after its end
                        // discards the template and stops this region's check. 20 and 24 are the
                        // lengths of the room start and end markers and must change with those
                        // strings.
                        if (Text.IndexOf("{=TextBereichZimmer}") > Text.IndexOf("{=TextBereichZimmerEnde}")) { sBestaetigung = ""; break; }
                        Text = Text.Remove(Text.IndexOf("{=TextBereichZimmer}"), 20);
                        Text = Text.Remove(Text.IndexOf("{=TextBereichZimmerEnde}"), 24);
                    }
                    while (Text.IndexOf("{=TextBereichGastnamen}") > 0 && Text.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                    {
                        if (Text.IndexOf("{=TextBereichGastnamen}") > Text.IndexOf("{=TextBereichGastnamenEnde}")) { sBestaetigung = ""; break; }
                        // 23 and 27 are the lengths of the guest-name start and end markers.
                        Text = Text.Remove(Text.IndexOf("{=TextBereichGastnamen}"), 23);
                        Text = Text.Remove(Text.IndexOf("{=TextBereichGastnamenEnde}"), 27);
                    }
                    while (Text.IndexOf("{=TextBereichLeistungen}") > 0 && Text.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                    {
                        if (Text.IndexOf("{=TextBereichLeistungen}") > Text.IndexOf("{=TextBereichLeistungenEnde}")) { sBestaetigung = ""; break; }
                        // 24 and 28 are the lengths of the extra-service start and end markers.
                        Text = Text.Remove(Text.IndexOf("{=TextBereichLeistungen}"), 24);
                        Text = Text.Remove(Text.IndexOf("{=TextBereichLeistungenEnde}"), 28);
                    }
                }

                // Alle Übersetzungen (werden nur bei einer neuen Bestätigung verwendet)
                string sGrussAn1 = "Dear";
                string sGrussAn2 = "Dear";
                string sGrussAn3 = "Dear";
                string sFrau = "Ms.";
                string sHerr = "Mr.";
                // *#* is later replaced by amount and currency, +#+ by the payment type; these
                // texts are used for stored and built-in templates alike.
                string sZahlung = "*#* have already been paid online via +#+.";
                string sZahlungOffen = "The reservation has not yet been paid.";
                string sKreditkarteZahlen = "Enter your credit card details";
                string sKreditkarteKeine = "No credit card information";
                string sStornoscherungHotelText = "We recommend taking out hotel cancellation insurance so you will be reimbursed in case of cancellation fees.";
                string sStornoscherungHotelLink = "To hotel cancellation insurance";
                // Optionaler Teil (deutsche Sprache
                if (IBE_Temp.sSprache.ToString().ToUpper().Contains("DE"))
                {
                    // German variants: the three greetings differ by salutation, one for Frau, one
                    // for Herr and a neutral one for all other values.
                    sGrussAn1 = "Sehr geehrte";
                    sGrussAn2 = "Sehr geehrter";
                    sGrussAn3 = "Sehr geehrte*r";
                    sFrau = "Frau";
                    sHerr = "Herr";
                    sZahlung = "Es wurden bereits *#* über +#+ online bezahlt.";
                    sZahlungOffen = "Die Reservierung wurde noch nicht bezahlt.";
                    sKreditkarteZahlen = "Angabe der Kreditkartendaten";
                    sKreditkarteKeine = "Keine Angabe der Kreditkartendaten";
                    sStornoscherungHotelText = "Wir empfehlen den Abschluss einer Hotel-Stornoversicherung. Diese erstattet Ihnen im Fall der Fälle die Stornokosten.";
                    sStornoscherungHotelLink = "Zur Hotel-Stornoversicherung";
                }
                // Bestätigung zusammenbauen
                if (sBestaetigung == "")
                {
                    // Labels for the built-in template only. The German set is written with HTML
                    // entities because these labels are inserted into the HTML without encoding.
                    string _GrussAn1Vielen_Dank = "many thanks for your booking.";
                    string _WirHabenHierbeiFuerSieGebucht = "We have made a binding booking for you as follows:";
                    string _AngabeDesBestellers = "Data of the customer";
                    string _Strasse = "Street";
                    string _Ort = "Town";
                    string _Telefon = "Telephone";
                    string _EMail = "E-Mail";
                    string _Reservierungsnummer = "Reservation number";
                    string _Reservierungscode = "Reservation code";
                    string _Anreise = "Arrival";
                    string _Abreise = "Departure";
                    string _AnzahlNaechte = "Total price for";
                    string _Namen = "Names of guests";
                    string _Angebotsbedingungen = "Booking conditions";
                    string _Land = "Country";
                    string _Schriftzug1Hotel = "Hotel";
                    string _AnzahlErwachsene = "adults";
                    string _AnzahlKinder = "children";
                    string _Verpflegung = "Board";
                    string _Naechte = "nights";
                    string _Rabatt = "Discount";
                    string _Zusatzleistungen = "Additional services";
                    string _AnliegenDesGastes = "Your request";
                    if (IBE_Temp.sSprache.ToString().ToUpper().Contains("DE"))
                    {
                        _GrussAn1Vielen_Dank = "vielen Dank f&uuml;r Ihre Buchung.";
                        _WirHabenHierbeiFuerSieGebucht = "Wir haben f&uuml;r Sie wie folgt verbindlich gebucht:";
                        _AngabeDesBestellers = "Daten des Bestellers";
                        _Strasse = "Stra&szlig;e";
                        _Ort = "Ort";
                        _Telefon = "Telefon";
                        _EMail = "E-Mail";
                        _Reservierungsnummer = "Reservierungsnummer";
                        _Reservierungscode = "Reservierungscode";
                        _Anreise = "Anreise";
                        _Abreise = "Abreise";
                        _AnzahlNaechte = "Gesamtpreis f&uuml;r";
                        _Namen = "Namen der G&auml;ste";
                        _Angebotsbedingungen = "Buchungsbedingungen";
                        _Land = "Land";
                        _Schriftzug1Hotel = "Hotel";
                        _AnzahlErwachsene = "Erwachsene";
                        _AnzahlKinder = "Kinder";
                        _Verpflegung = "Verpflegung";
                        _Naechte = "N&auml;chte";
                        _Rabatt = "Rabatt";
                        _Zusatzleistungen = "Zusatzleistungen";
                        _AnliegenDesGastes = "Ihr Anliegen";
                    }
                    string sAnzeigeWaehrung = "";
                    // Currency symbol for the built-in template's price lines; any value not
                    // listed shows the euro sign.
                    switch (IBE_Temp.enumWaehrung)
                    {
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro: sAnzeigeWaehrung = "€"; break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar: sAnzeigeWaehrung = "$"; break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund: sAnzeigeWaehrung = "£"; break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken: sAnzeigeWaehrung = "CHF"; break;
                        default: sAnzeigeWaehrung = "€"; break;
                    }
                    // Built-in layout: the room region spans from the room heading to the special
                    // requests and contains the extra-service and guest-name regions, so those
                    // repeat per room; requester and hotel blocks sit outside and appear once.
                    sBestaetigung =
                        "<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"><html xmlns = \"http://www.w3.org/1999/xhtml\" ><head><meta http - equiv = \"Content-Type\" content = \"text/html; charset=utf-8\" /><title></title><style type = \"text/css\" >.cs95E872D0{ text-align:left; text-indent:0pt; margin: 0pt 0pt 0pt 0pt}.cs1B16EEB5{color:#000000;background-color:transparent;font-family:Verdana;font-size:10pt;font-weight:normal;font-style:normal;}</style></head>" +
                        "<body>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Briefanrede},</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _GrussAn1Vielen_Dank + "</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _WirHabenHierbeiFuerSieGebucht + "</b></span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichZimmer}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _Reservierungsnummer + ": {=Reservierungsnummer}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _Reservierungscode + ": {=Reservierungscode}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _Anreise + ":</b> {=Anreise} - <b>" + _Abreise + ":</b> {=Abreise}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=AnzahlErwachsene} " + _AnzahlErwachsene + ", {=AnzahlKinder} " + _AnzahlKinder + "</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>{=Bezeichnung}:</b></span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Beschreibung}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _Verpflegung + ":</b> {=Verpflegung}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _AnzahlNaechte + ":</b> {=AnzahlNaechte} " + _Naechte + ": {=Gesamtpreis} " + sAnzeigeWaehrung + "</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _Rabatt + ":</b> {=Rabatt}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _Zusatzleistungen + ":</b> {=TextBereichLeistungen}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=ZusatzleistungAnzahl} x {=ZusatzleistungBezeichnung}: {=ZusatzleistungPreis} " + sAnzeigeWaehrung + "</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichLeistungenEnde}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _Angebotsbedingungen + ":</b>{=Stornobedingung}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _Namen + ":</b> {=TextBereichGastnamen}{=AnredeGast} {=VornameGast} {=NachnameGast} {=GeburtsdatumGast}{=TextBereichGastnamenEnde}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + _AnliegenDesGastes + ":</b> {=Sonderwuensche}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=TextBereichZimmerEnde}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _AngabeDesBestellers + ":</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">{=Anrede} {=Vorname} {=Nachname}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _Strasse + ": {=StrasseHausnummer}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _Ort + ": {=PlzOrt}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _Land + ": {=Land}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _Telefon + ": {=Telefon}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _EMail + ": {=Emailadresse}</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>" +
                        "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + _Schriftzug1Hotel + ":</span></p>" +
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
                // Textbereiche für Zimmer, Gastnamen und Leistungen herauslösen
                string sKeepString = sBestaetigung;
                // sKeepString1 to 3 and sNeuerString serve as scratch buffers further down;
                // sNeuerString collects the finished text of all rooms.
                string sKeepString1 = "";
                string sKeepString2 = "";
                string sKeepString3 = "";
                string sNeuerString = "";
                // One list entry per region occurrence in the template, in template order.
                List<string> list_TextBereichZimmer_Dateien = new List<string> { };
                List<string> list_TextBereichGastnamen_Dateien = new List<string> { };
                List<string> list_TextBereichPreisleistungen_Dateien = new List<string> { };
                // Takes the text between each room start and end marker and removes both markers,
                // so the next pass finds the next pair. Example:
                // "A{=TextBereichZimmer}X{=TextBereichZimmerEnde}B" yields entry "X" and leaves
                // "AXB".
                while (sKeepString.IndexOf("{=TextBereichZimmer}") > 0 && sKeepString.IndexOf("{=TextBereichZimmerEnde}") > 0)
                {
                    string sText = sKeepString.Substring(sKeepString.IndexOf("{=TextBereichZimmer}") + 20, sKeepString.IndexOf("{=TextBereichZimmerEnde}") - sKeepString.IndexOf("{=TextBereichZimmer}") - 20);
                    list_TextBereichZimmer_Dateien.Add(sText);
                    sKeepString = sKeepString.Remove(sKeepString.IndexOf("{=TextBereichZimmer}"), 20);
                    sKeepString = sKeepString.Remove(sKeepString.IndexOf("{=TextBereichZimmerEnde}"), 24);
                }
                // Guest-name regions are read from the text after the room markers were removed;
                // in a nested layout the room entries still contain these markers, which the
                // per-room code expands later.
                while (sKeepString.IndexOf("{=TextBereichGastnamen}") > 0 && sKeepString.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                {
                    string sText = sKeepString.Substring(sKeepString.IndexOf("{=TextBereichGastnamen}") + 23, sKeepString.IndexOf("{=TextBereichGastnamenEnde}") - sKeepString.IndexOf("{=TextBereichGastnamen}") - 23);
                    list_TextBereichGastnamen_Dateien.Add(sText);
                    sKeepString = sKeepString.Remove(sKeepString.IndexOf("{=TextBereichGastnamen}"), 23);
                    sKeepString = sKeepString.Remove(sKeepString.IndexOf("{=TextBereichGastnamenEnde}"), 27);
                }
                // The same extraction for extra-service regions, using their marker lengths.
                while (sKeepString.IndexOf("{=TextBereichLeistungen}") > 0 && sKeepString.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                {
                    string sText = sKeepString.Substring(sKeepString.IndexOf("{=TextBereichLeistungen}") + 24, sKeepString.IndexOf("{=TextBereichLeistungenEnde}") - sKeepString.IndexOf("{=TextBereichLeistungen}") - 24);
                    list_TextBereichPreisleistungen_Dateien.Add(sText);
                    sKeepString = sKeepString.Remove(sKeepString.IndexOf("{=TextBereichLeistungen}"), 24);
                    sKeepString = sKeepString.Remove(sKeepString.IndexOf("{=TextBereichLeistungenEnde}"), 28);
                }
                {
                    // Füge Antworten ein
                    {
                        // These replacements act on sBestaetigung only. Room-region texts were
                        // copied out above, so placeholders inside them are filled by the per-room
                        // code, not here.
                        if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                        {
                            // Frau and Herr get the localized greeting, title and last name
                            // followed by ", "; all other values get the neutral greeting with
                            // first and last name.
                            sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sGrussAn1 + " " + sFrau + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerNachname, false) + ", "));
                            sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(sFrau));
                        }
                        else if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                        {
                            sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sGrussAn2 + " " + sHerr + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerNachname, false) + ", "));
                            sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(sHerr));
                        }
                        else
                        {
                            sBestaetigung = sBestaetigung.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sGrussAn3 + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerVorname, false) + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerNachname, false)));
                            sBestaetigung = sBestaetigung.Replace("{=Anrede}", WebUtility.HtmlEncode(""));
                        }
                        // Requester fields pass Check_Eingaben with false and then HtmlEncode
                        // before they are inserted.
                        sBestaetigung = sBestaetigung.Replace("{=Vorname}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerVorname, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Nachname}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerNachname, false)));
                        sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerStrasse, false)));
                        sBestaetigung = sBestaetigung.Replace("{=PlzOrt}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerPlz, false) + " " + Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerOrt, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Land}", WebUtility.HtmlEncode(Functions_Temp.Get_Land(IBE_Temp.enumBestellerLand)));
                        sBestaetigung = sBestaetigung.Replace("{=Emailadresse}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerEmail, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Firma}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerFirma, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Titel}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerTitel, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Telefon}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerTelefon, false)));
                        sBestaetigung = sBestaetigung.Replace("{=Fax}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerFax, false)));
                        // Hotel contact data come from the hotel configuration passed in.
                        sBestaetigung = sBestaetigung.Replace("{=Hotelname}", WebUtility.HtmlEncode((Allgemein_Temp.sHotelname)));
                        sBestaetigung = sBestaetigung.Replace("{=StrasseHausnummerHotel}", WebUtility.HtmlEncode((Allgemein_Temp.sStrasse)));
                        sBestaetigung = sBestaetigung.Replace("{=PlzOrtHotel}", WebUtility.HtmlEncode((Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt)));
                        sBestaetigung = sBestaetigung.Replace("{=EmailadresseHotel}", WebUtility.HtmlEncode((Allgemein_Temp.sEmail1)));
                        sBestaetigung = sBestaetigung.Replace("{=TelefonHotel}", WebUtility.HtmlEncode((Allgemein_Temp.sTelefon)));
                        sBestaetigung = sBestaetigung.Replace("{=FaxHotel}", WebUtility.HtmlEncode((Allgemein_Temp.sFax)));
                        sBestaetigung = sBestaetigung.Replace("{=WebseiteHotel}", WebUtility.HtmlEncode((Allgemein_Temp.sHomepage)));
                        sBestaetigung = sBestaetigung.Replace("{=Logo}", "<img src=\"cid:Logo\" alt=\"\">");
                        // Paid bookings show amount and payment type: sKKBetrag is read as a
                        // number in minor units and divided by 100, e.g. "12345" with EUR becomes
                        // 123.45 EUR, formatted with two decimals in the current culture; "VCC" is
                        // spelled out.
                        if (IBE_Temp.bBezahlt)
                        {
                            string sKKTyp = IBE_Temp.sKKTyp;
                            if (IBE_Temp.sKKTyp == "VCC") { sKKTyp = "Virtual Credit Card"; }
                            sBestaetigung = sBestaetigung.Replace("{=Bezahlt}", WebUtility.HtmlEncode(sZahlung.Replace("*#*", (Convert.ToDouble(IBE_Temp.sKKBetrag) / 100).ToString("N2") + " " + IBE_Temp.sKKWaehrung).Replace("+#+", sKKTyp)));
                        }
                        else
                        {
                            sBestaetigung = sBestaetigung.Replace("{=Bezahlt}", WebUtility.HtmlEncode(sZahlungOffen));
                        }
                        // Wenn ein Kreditkarten-Token vorhanden ist, dann den Text zur Angabe der Kreditkartendaten einsetzen
                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sTokenKK))
                        {
                            // Only the presence of a card token decides which card text appears;
                            // the token itself is never inserted.
                            sBestaetigung = sBestaetigung.Replace("{=Kreditkarte}", WebUtility.HtmlEncode(sKreditkarteZahlen));
                        }
                        else
                        {
                            sBestaetigung = sBestaetigung.Replace("{=Kreditkarte}", WebUtility.HtmlEncode(sKreditkarteKeine));
                        }
                        //  Wenn das Hotel als Buchungsart Garantiert hat und eine Garantieart eingestellt ist,... 
                        if (Allgemein_Temp.enumBuchungsart == Admin.Konfiguration.Allgemein.EnumBuchungsart.Garantiert && Enum.IsDefined(typeof(Admin.Konfiguration.Allgemein.EnumBuchungsgarantie), Allgemein_Temp.enumGarantie))
                        {
                            //...dann entweder Bankveindung entfernen (VORKASSE)...
                            if (!string.IsNullOrWhiteSpace(IBE_Temp.sTokenKK))
                            {
                                // Bank details appear only for guaranteed bookings with a defined
                                // guarantee type and no card token; with a token, or with any
                                // other booking type, the placeholder is removed.
                                sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", "");
                            }
                            //...oder Bankverbindung anzeigen (VORREZAHLUNG)
                            else
                            {
                                sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", "IBAN: " + Allgemein_Temp.sIban + ", BIC: " + Allgemein_Temp.sBic);
                            }
                        }
                        else
                        {
                            // Ansonsten Bankverbindung entfernen
                            sBestaetigung = sBestaetigung.Replace("{=Bankverbindung}", "");
                        }
                        // Wenn es Probleme mit dem Gutschein gab, dann den Gutschein entfernen
                        if (string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                        {
                            // Wenn sGutscheinNr und sGutscheinBetrag nicht leer sind, dann {=GutscheinNummer} und {=GutscheinBetrag} ersetzen
                            if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr))
                            {
                                // Voucher placeholders are filled only without a voucher error,
                                // the number when present and the amount when not zero; in the
                                // other cases they stay in the text as written.
                                sBestaetigung = sBestaetigung.Replace("{=GutscheinNummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sGutscheinNr, false)));
                            }
                            if (IBE_Temp.dGutscheinBetrag != 0)
                            {
                                sBestaetigung = sBestaetigung.Replace("{=GutscheinBetrag}", IBE_Temp.dGutscheinBetrag.ToString("N2"));
                            }
                        }
                    }
                    // Texte je Zimmer zusammenbauen
                    if (IBE_Temp.List_Zimmer != null)
                    {
                        // The guest and extra buffers are reset for every room template below, so
                        // each room text gets only its own guest names and extras.
                        string sNeuerStringGastnamen = "";
                        string sNeuerStringPreisleistungen = "";
                        // Output order is room by room and, within a room, template by template:
                        // two rooms and one room region give room 1 then room 2.
                        for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                        {
                            // Text für Zimmer vorbereiten
                            for (int j = 0; j < list_TextBereichZimmer_Dateien.Count; j++)
                            {
                                sKeepString2 = "";
                                sNeuerStringGastnamen = "";
                                sNeuerStringPreisleistungen = "";
                                string sText = list_TextBereichZimmer_Dateien[j];
                                // The requester's remark, or "-" when blank, is shown for every
                                // room.
                                string sBemerkung = "-";
                                bool bAddedPreistext = false;
                                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerZusatzinfo)) sBemerkung = IBE_Temp.sBestellerZusatzinfo;
                                sText = sText.Replace("{=Reservierungsnummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].sReservierungsnummer, false)));
                                sText = sText.Replace("{=Reservierungscode}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].sReservierungscode, false)));
                                sText = sText.Replace("{=Anreise}", WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].DateTime_Anreise.ToString("dd.MM.yyyy")));
                                sText = sText.Replace("{=Abreise}", WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].DateTime_Abreise.ToString("dd.MM.yyyy")));
                                sText = sText.Replace("{=Buchungscode}", "");
                                sText = sText.Replace("{=AnzahlErwachsene}", IBE_Temp.List_Zimmer[i].iAnzahlErwachsene.ToString());
                                // Children as count with ages from Get_AlterKinder, e.g. "2 (5,
                                // 8)", or "-" when there are none.
                                sText = sText.Replace("{=AnzahlKinder}", Get_AlterKinder(IBE_Temp, i));
                                // Nights are the difference of the date parts, e.g. arrival on the
                                // 3rd and departure on the 7th give 4.
                                sText = sText.Replace("{=AnzahlNaechte}", (IBE_Temp.List_Zimmer[i].DateTime_Abreise.Date - (IBE_Temp.List_Zimmer[i].DateTime_Anreise.Date)).Days.ToString());
                                sText = sText.Replace("{=Sonderwuensche}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(sBemerkung, false)));
                                // ERV.de
                                if (IBE_Temp.bErvDe)
                                {
                                    // The value is "out" for requesters whose country is not
                                    // EnumLand.Deutschland and empty otherwise.
                                    string sEMPS2 = "";
                                    if (IBE_Temp.enumBestellerLand != IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland)
                                    {
                                        sEMPS2 = "out";
                                    }
                                    // The link uses the room's own data: the trimmed agent number
                                    // split after six characters into two parameters, e.g.
                                    // "1234567890" gives "123456" and "7890", plus room total,
                                    // dates and adults. With fewer than six characters Substring
                                    // throws and the whole method returns an empty string.
                                    sKeepString2 = "https://www.reiseversicherung.de/vrv/partner/ep-Assistent.html?/ctrl/state=dtl-interface&/data/agent/hagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(0, 6) + "&/data/agent/nagtnr=" + IBE_Temp.sStornoVersAgentNr.Trim().Substring(6) + "&/data/reise/preis/gpreis=" + IBE_Temp.List_Zimmer[i].dGesamtpreis.ToString() + "&/data/reise/zeit/beginn=" + IBE_Temp.List_Zimmer[i].DateTime_Anreise.ToString("dd.MM.yyyy") + "&/data/reise/zeit/ende=" + IBE_Temp.List_Zimmer[i].DateTime_Abreise.ToString("dd.MM.yyyy") + "&/data/reise/teilnehmer/erw=" + IBE_Temp.List_Zimmer[i].iAnzahlErwachsene.ToString() + "&/data/reise/kzn-inlaender=" + sEMPS2 + "&/data/provider/ass=2116";
                                }
                                // ERG-Versicherungsmakler ERGO Österreich
                                else if (IBE_Temp.bErvAt)
                                {
                                    // Trip length in days for the second provider, computed like
                                    // the nights above.
                                    string sReisedauer = (IBE_Temp.List_Zimmer[i].DateTime_Abreise.Date - (IBE_Temp.List_Zimmer[i].DateTime_Anreise.Date)).Days.ToString();
                                    sKeepString2 = "https://secure.europaeische.at/booking?ProductCode=IN610&AgencyNr=" + IBE_Temp.sStornoVersAgentNr + "&NumberOfInsuredPersonAdult=" + IBE_Temp.List_Zimmer[i].iAnzahlErwachsene.ToString() + "&TotalAmountOfInsurance=" + IBE_Temp.List_Zimmer[i].dGesamtpreis.ToString() + "&DurationOfTrip=" + sReisedauer + "&TripStartDate=" + IBE_Temp.List_Zimmer[i].DateTime_Anreise.ToString("dd.MM.yyyy") + "&StepNr=3";
                                }
                                // Allianz
                                else if (IBE_Temp.bAllianz)
                                {
                                    // The third provider uses a fixed link that carries no request
                                    // data.
                                    sKeepString2 = "https://www.magroup-online.com/WL/HPA/DE/de?agency=YOUR_AGENCY_ID";
                                }
                                // At most one provider link per room, chosen in the order of the
                                // checks above; without a provider flag the placeholder is
                                // removed.
                                if (!string.IsNullOrWhiteSpace(sKeepString2))
                                {
                                    // Text and link label come from the language-dependent strings
                                    // set near the start of the method.
                                    sKeepString3 = sStornoscherungHotelText + " <a href=" + sKeepString2 + " target=\"_blank\">" + sStornoscherungHotelLink + "</a>";
                                    sText = sText.Replace("{=StornoversicherungLink}", sKeepString3);
                                }
                                else
                                {
                                    sText = sText.Replace("{=StornoversicherungLink}", "");
                                }
                                // Wenn es Probleme mit dem Gutschein gab, dann den Gutschein entfernen
                                if (string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                                {
                                    // Wenn sGutscheinNr und sGutscheinBetrag nicht leer sind, dann {=GutscheinNummer} und {=GutscheinBetrag} ersetzen
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr))
                                    {
                                        sBestaetigung = sBestaetigung.Replace("{=GutscheinNummer}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sGutscheinNr, false)));
                                    }
                                    if (IBE_Temp.dGutscheinBetrag != 0)
                                    {
                                        sBestaetigung = sBestaetigung.Replace("{=GutscheinBetrag}", IBE_Temp.dGutscheinBetrag.ToString("N2"));
                                    }
                                }
                                // Only selected offers fill the room text. Replace swaps every
                                // occurrence at once, so after the first selected offer its
                                // placeholders are gone and further selected offers can only add
                                // extras.
                                if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
                                {
                                    for (int k = 0; k < IBE_Temp.List_Zimmer[i].List_Angebote.Count; k++)
                                    {
                                        // Akzeptierte Angebote heraus suchen
                                        if (IBE_Temp.List_Zimmer[i].List_Angebote[k].bAusgewaehlt)
                                        {
                                            // Angebotsbedingungen zusammenfügen: VorauszahlungText, GarantieText, StornofristText
                                            sKeepString = "";
                                            // Prepayment, guarantee and cancellation texts are
                                            // joined with ", " and the trailing separator is cut,
                                            // e.g. "A, B, " becomes "A, B".
                                            if (Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sVorauszahlung, false) != "") { sKeepString = sKeepString + Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sVorauszahlung, false) + ", "; }
                                            if (Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sBuchungsgarantie, false) != "") { sKeepString = sKeepString + Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sBuchungsgarantie, false) + ", "; }
                                            if (Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sStornofrist, false) != "") { sKeepString = sKeepString + Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sStornofrist, false) + ", "; }
                                            if (!string.IsNullOrWhiteSpace(sKeepString)) sKeepString = sKeepString.Substring(0, sKeepString.Length - 2);
                                            if (!string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[i].List_Angebote[k].sArrangementBezeichnung))
                                            {
                                                sText = sText.Replace("{=AngebotBezeichnung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sArrangementBezeichnung, false)));
                                            }
                                            else
                                            {
                                                sText = sText.Replace("{=AngebotBezeichnung}", "");
                                            }
                                            if (!string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[i].List_Angebote[k].sArrangementBeschreibung))
                                            {
                                                sText = sText.Replace("{=AngebotBeschreibung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sArrangementBeschreibung, false)));
                                            }
                                            else
                                            {
                                                sText = sText.Replace("{=AngebotBeschreibung}", "");
                                            }
                                            // The offer price shown is the discounted total when
                                            // above zero, otherwise the normal total.
                                            double dGesamtpreis1 = IBE_Temp.List_Zimmer[i].List_Angebote[k].dGesamtpreis;
                                            // Wenn ein rabatt bei den Angeboten gibt, dann verwende diesen Preis zur Berechnung
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[k].dGesamtpreisRabatt > 0)
                                            {
                                                dGesamtpreis1 = IBE_Temp.List_Zimmer[i].List_Angebote[k].dGesamtpreisRabatt;
                                            }
                                            int iGesamtNaechte = (IBE_Temp.List_Zimmer[i].DateTime_Abreise.Date - (IBE_Temp.List_Zimmer[i].DateTime_Anreise.Date)).Days;
                                            // The per-night rate is that price divided by the
                                            // nights and rounded to two places, e.g. 450 over 3
                                            // nights gives 150.00.
                                            double dTagessatz = Math.Round((dGesamtpreis1 / iGesamtNaechte), 2);
                                            sText = sText.Replace("{=Bezeichnung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sKategorieBezeichnung, false)));
                                            sText = sText.Replace("{=Beschreibung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sKategorieBeschreibung, false)));
                                            sText = sText.Replace("{=Preis}", (dGesamtpreis1).ToString("N2"));
                                            // {=Gesamtpreis} shows the room total, while {=Preis}
                                            // shows the offer price chosen above.
                                            sText = sText.Replace("{=Gesamtpreis}", IBE_Temp.List_Zimmer[i].dGesamtpreis.ToString("N2"));
                                            sText = sText.Replace("{=Tagespreis}", dTagessatz.ToString("N2"));
                                            sText = sText.Replace("{=Stornobedingung}", WebUtility.HtmlEncode(sKeepString));
                                            sText = sText.Replace("{=Rabatt}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].sRabatt, false)));
                                            // Gewählte Verpflegung
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Verpflegungen != null)
                                            {
                                                for (int l = 0; l < IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Verpflegungen.Count; l++)
                                                {
                                                    // The first board that is active, mandatory or the
                                                    // chosen one fills the placeholders; later matches
                                                    // find nothing left to replace.
                                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Verpflegungen[l].bAktiv || IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Verpflegungen[l].bBuchungPflicht || IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Verpflegungen[l].Id == IBE_Temp.List_Zimmer[i].List_Angebote[k].VerpflegungId)
                                                    {
                                                        sText = sText.Replace("{=Verpflegung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Verpflegungen[l].sBezeichnung, false)));
                                                        sText = sText.Replace("{=VerpflegungPreis}", IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Verpflegungen[l].dPreis.ToString("N2")); // VerpflegungPreis beinhaltet den Aufpreis für diese Zusatzleistung
                                                        bAddedPreistext = true;
                                                    }
                                                }
                                            }
                                            // Without any matching board both board placeholders
                                            // are cleared.
                                            if (!bAddedPreistext)
                                            {
                                                sText = sText.Replace("{=Verpflegung}", "");
                                                sText = sText.Replace("{=VerpflegungPreis}", "");
                                            }
                                            // Kalkulierte Angebotssummen (mögliche Zusätze und Gäste)
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Extraleistungen != null)
                                            {
                                                for (int l = 0; l < IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Extraleistungen.Count; l++)
                                                {
                                                    // Every extra with quantity above zero adds one copy
                                                    // of each extra-service region body; zero quantities
                                                    // add nothing, so a list with only zero quantities
                                                    // leaves the region empty.
                                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Extraleistungen[l].iMenge > 0)
                                                    {
                                                        for (int m = 0; m < list_TextBereichPreisleistungen_Dateien.Count; m++)
                                                        {
                                                            sKeepString = list_TextBereichPreisleistungen_Dateien[m];
                                                            sKeepString = sKeepString.Replace("{=ZusatzleistungBezeichnung}", WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Extraleistungen[l].sBezeichnung, false)));
                                                            sKeepString = sKeepString.Replace("{=ZusatzleistungAnzahl}", IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Extraleistungen[l].iMenge.ToString());
                                                            sKeepString = sKeepString.Replace("{=ZusatzleistungPreis}", IBE_Temp.List_Zimmer[i].List_Angebote[k].List_Extraleistungen[l].dPreis.ToString("N2"));
                                                            sNeuerStringPreisleistungen = sNeuerStringPreisleistungen + sKeepString;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Without an extras list each region body is added
                                                // once with empty values, so its fixed text still
                                                // appears.
                                                for (int m = 0; m < list_TextBereichPreisleistungen_Dateien.Count; m++)
                                                {
                                                    sKeepString = list_TextBereichPreisleistungen_Dateien[m];
                                                    sKeepString = sKeepString.Replace("{=ZusatzleistungBezeichnung}", "");
                                                    sKeepString = sKeepString.Replace("{=ZusatzleistungAnzahl}", "");
                                                    sKeepString = sKeepString.Replace("{=ZusatzleistungPreis}", "");
                                                    sNeuerStringPreisleistungen = sNeuerStringPreisleistungen + sKeepString;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Gastnamen
                                if (IBE_Temp.List_Zimmer[i].List_Gaeste != null)
                                {
                                    // Each guest is rendered through every guest-name region body,
                                    // and the results are joined with ", ".
                                    for (int k = 0; k < IBE_Temp.List_Zimmer[i].List_Gaeste.Count; k++)
                                    {
                                        for (int l = 0; l < list_TextBereichGastnamen_Dateien.Count; l++)
                                        {
                                            string sGastname = list_TextBereichGastnamen_Dateien[l];
                                            // No salutation for KeineAngabe and Divers; other
                                            // values print the enum member name.
                                            if (IBE_Temp.List_Zimmer[i].List_Gaeste[k].enumAnrede == Admin.Verwaltung.EnumAnrede.KeineAngabe || IBE_Temp.List_Zimmer[i].List_Gaeste[k].enumAnrede == Admin.Verwaltung.EnumAnrede.Divers)
                                            {
                                                sGastname = sGastname.Replace("{=Anrede}", WebUtility.HtmlEncode(""));
                                                sGastname = sGastname.Replace("{=AnredeGast}", WebUtility.HtmlEncode(""));
                                            }
                                            else
                                            {
                                                sGastname = sGastname.Replace("{=Anrede}", WebUtility.HtmlEncode((IBE_Temp.List_Zimmer[i].List_Gaeste[k].enumAnrede.ToString())));
                                                sGastname = sGastname.Replace("{=AnredeGast}", WebUtility.HtmlEncode((IBE_Temp.List_Zimmer[i].List_Gaeste[k].enumAnrede.ToString())));
                                            }
                                            // Guest-name bodies accept both the short placeholder
                                            // names and the ...Gast forms.
                                            sGastname = sGastname.Replace("{=Vorname}", WebUtility.HtmlEncode((Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Gaeste[k].sVorname, false))));
                                            sGastname = sGastname.Replace("{=VornameGast}", WebUtility.HtmlEncode((Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Gaeste[k].sVorname, false))));
                                            sGastname = sGastname.Replace("{=Nachname}", WebUtility.HtmlEncode((Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Gaeste[k].sNachname, false))));
                                            sGastname = sGastname.Replace("{=NachnameGast}", WebUtility.HtmlEncode((Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Gaeste[k].sNachname, false))));
                                            // The birthday is nullable; without it the placeholder
                                            // is cleared.
                                            if (IBE_Temp.List_Zimmer[i].List_Gaeste[k].DateTime_Geburtstag != null)
                                            {
                                                sGastname = sGastname.Replace("{=GeburtsdatumGast}", WebUtility.HtmlEncode((IBE_Temp.List_Zimmer[i].List_Gaeste[k].DateTime_Geburtstag.Value.ToString("dd.MM.yyyy"))));
                                            }
                                            else
                                            {
                                                sGastname = sGastname.Replace("{=GeburtsdatumGast}", "");
                                            }
                                            sNeuerStringGastnamen = sNeuerStringGastnamen + sGastname + ", ";
                                        }
                                    }
                                    // Cuts the last ", " separator from the joined names.
                                    if (!string.IsNullOrWhiteSpace(sNeuerStringGastnamen)) { sNeuerStringGastnamen = sNeuerStringGastnamen.Substring(0, sNeuerStringGastnamen.Length - 2); }
                                }
                                // Each guest-name region in the room text, from its start marker
                                // through its end marker, is replaced by the same joined names
                                // until no pair is left.
                                while (sText.IndexOf("{=TextBereichGastnamen}") > 0 && sText.IndexOf("{=TextBereichGastnamenEnde}") > 0)
                                {
                                    sKeepString1 = sText.Substring(0, sText.IndexOf("{=TextBereichGastnamen}"));
                                    sKeepString3 = sText.Substring(sText.IndexOf("{=TextBereichGastnamenEnde}") + 27);
                                    sText = sKeepString1 + sNeuerStringGastnamen + sKeepString3;
                                }
                                // The same for extra-service regions, using the extras text built
                                // above.
                                while (sText.IndexOf("{=TextBereichLeistungen}") > 0 && sText.IndexOf("{=TextBereichLeistungenEnde}") > 0)
                                {
                                    sKeepString1 = sText.Substring(0, sText.IndexOf("{=TextBereichLeistungen}"));
                                    sKeepString3 = sText.Substring(sText.IndexOf("{=TextBereichLeistungenEnde}") + 28);
                                    sText = sKeepString1 + sNeuerStringPreisleistungen + sKeepString3;
                                }
                                // Appends this room's finished text to the total for all rooms.
                                sNeuerString = sNeuerString + sText;
                            }
                        }
                    }
                    // Every room region in the whole body is replaced by the combined text of all
                    // rooms; with no rooms, or a null room list, the region becomes empty.
                    while (sBestaetigung.IndexOf("{=TextBereichZimmer}") > 0 && sBestaetigung.IndexOf("{=TextBereichZimmerEnde}") > 0)
                    {
                        sKeepString1 = sBestaetigung.Substring(0, sBestaetigung.IndexOf("{=TextBereichZimmer}"));
                        sKeepString3 = sBestaetigung.Substring(sBestaetigung.IndexOf("{=TextBereichZimmerEnde}") + 24);
                        sBestaetigung = sKeepString1 + sNeuerString + sKeepString3;
                    }
                }
                // Turns encoded angle brackets back into < and > across the whole finished body,
                // template text and inserted values alike.
                sBestaetigung = sBestaetigung.Replace("&lt;", "<");
                sBestaetigung = sBestaetigung.Replace("&gt;", ">");
                return sBestaetigung;
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                // An empty body is returned to Send_BestaetigungBuchung, which passes it on to the
                // send methods.
                return "";
            }
        }

        /// <summary>
        /// Builds the hotel's booking notice as a fixed HTML layout with no template. Labels follow
        /// the hotel's configured language; the subject uses request wording for request-only
        /// hotels. Requester lines appear only when filled, then payment, newsletter and voucher
        /// lines, then one block per room with selected offers, daily prices, boards, extras and
        /// guests. On error it logs and returns an empty string.
        /// </summary>
        private string Create_BestaetigungHotel(IBE IBE_Temp, Admin.Konfiguration.Allgemein Allgemein_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Übersetzungen
                string sBetreff = "New online booking";
                string sBestellerdaten = "Data of the customer";
                string sFirma = "Company";
                string sName = "Name";
                string sStrasse = "Street";
                string sOrt = "Town";
                string sLand = "Country";
                string sTelefon = "Telephone";
                string sFax = "Fax";
                string sEmail = "E-Mail";
                string sZimmer = "Details Room";
                string sReservierungsnummer = "Reservation number";
                string sReservierungscode = "Reservation code";
                string sAnreise = "Arrival";
                string sAbreise = "Departure";
                string sNaechte = "Number of nights";
                string sErwachsene = "Number of adults";
                string sKinder = "Number of children";
                string sAnmerkung = "Special requests";
                string sAngebot = "Designation";
                string sBeschreibung = "Description";
                string sGesamtpreis = "Total price";
                string sTagespreis = "Overnight price";
                string sRabatt = "Rebate";
                string sBuchungsbedingungen = "Booking conditions";
                string sTagespreise = "Daily prices";
                string sVerpflegung = "Board";
                string sVerpflegungPreis = "Price board";
                string sGebuchteLeistungen = "Booked extra services";
                string sAnzahl = "Number";
                string sPreis = "Price";
                string sGaeste = "Names of guests";
                string sKeineAngabe = "Not specified";
                string sNewsletter = "The guest would like to subscribe to the hotel newsletter. The agreement has not yet been confirmed via the Double-Opt-In procedure. Please obtain this confirmation yourself, an automatic registration to your newsletter has therefore not taken place.";
                string sKreditkarteZahlen = "Payment information";
                string sKreditkarteAngabe = "Enter your credit card details";
                string sKreditkarteKeine = "No credit card information";
                string sZahlung = "*#* have already been paid online via +#+.";
                string sZahlungOffen = "The reservation has not yet been paid.";
                string sGutscheinNr = "Voucher number";
                string sGutscheinBetrag = "Voucher amount";
                // Request-only hotels get a different subject; the German branch repeats this test
                // because it overwrites sBetreff.
                if (Allgemein_Temp.bNurAnfragen) { sBetreff = "New online request"; }
                // Optionaler Teil (deutsche Sprache)
                if (Allgemein_Temp.enumSprache == IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                {
                    sBetreff = "Neue Online-Buchung";
                    sBestellerdaten = "Daten des Bestellers";
                    sFirma = "Firma";
                    sName = "Name";
                    sStrasse = "Stra&szlig;e";
                    sOrt = "Ort";
                    sLand = "Land";
                    sTelefon = "Telefon";
                    sFax = "Fax";
                    sEmail = "E-Mail";
                    sZimmer = "Details Zimmer";
                    sReservierungsnummer = "Reservierungsnummer";
                    sReservierungscode = "Reservierungscode";
                    sAnreise = "Anreise";
                    sAbreise = "Abreise";
                    sNaechte = "Anzahl N&auml;chte";
                    sErwachsene = "Anzahl Erwachsene";
                    sKinder = "Anzahl Kinder";
                    sAnmerkung = "Sonderw&uuml;nsche";
                    sAngebot = "Bezeichnung";
                    sBeschreibung = "Beschreibung";
                    sGesamtpreis = "Gesamtpreis";
                    sTagespreis = "&Uuml;bernachtungspreis";
                    sRabatt = "Rabatt";
                    sBuchungsbedingungen = "Buchungsbedingungen";
                    sTagespreise = "Tagespreise";
                    sVerpflegung = "Verpflegung";
                    sVerpflegungPreis = "Preis Verpflegung";
                    sGebuchteLeistungen = "Gebuchte Extraleistungen";
                    sAnzahl = "Anzahl";
                    sPreis = "Preis";
                    sGaeste = "Namen der G&auml;ste";
                    sKeineAngabe = "Keine Angabe";
                    sNewsletter = "Der Gast m&ouml;chte den Hotel-Newsletter abonnieren. Das Einverst&auml;ndnis wurde noch nicht über das Double-Opt-In Verfahren best&auml;tigt. Bitte holen Sie selbst diese Best&auml;tigung ein, eine automatische Anmeldung zu Ihrem Newsletter hat daher nicht stattgefunden.";
                    sKreditkarteZahlen = "Zahlungsinformation";
                    sKreditkarteAngabe = "Angabe der Kreditkartendaten";
                    sKreditkarteKeine = "Keine Angabe der Kreditkartendaten";
                    sZahlung = "Es wurden bereits *#* über +#+ online bezahlt.";
                    sZahlungOffen = "Die Reservierung wurde noch nicht bezahlt.";
                    sGutscheinNr = "Gutschein-Nummer";
                    sGutscheinBetrag = "Gutschein-Betrag";
                    if (Allgemein_Temp.bNurAnfragen) { sBetreff = "Neue Online-Anfrage"; }
                }
                // Bestätigung zusammenbauen
                string sKeepString = "<!DOCTYPE html PUBLIC \" -//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\"><html xmlns = \"http://www.w3.org/1999/xhtml\" ><head><meta http - equiv = \"Content-Type\" content = \"text/html; charset=utf-8\" /><title></title><style type = \"text/css\" >.cs95E872D0{ text-align:left; text-indent:0pt; margin: 0pt 0pt 0pt 0pt}.cs1B16EEB5{color:#000000;background-color:transparent;font-family:Verdana;font-size:10pt;font-weight:normal;font-style:normal;}</style></head><body>" +
                "<hr style=\"height:3px; background-color:black\">" +
                "<p>" +
                "<span style = \"font-weight:bold; font-size:20px\" >" + sBetreff.ToUpper() + " - " + Allgemein_Temp.sHotelname + "</span>" +
                "</p>" +
                "<hr style = \"height:3px; background-color:black\">" +
                "<br><br> <p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sBestellerdaten + ":</b></span></p>";
                // Each requester line is added only when its value is not blank.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerFirma)) { sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sFirma + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerFirma, false)) + "</span></p>"; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname) || !string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname))
                {
                    // Name line: the salutation as enum member name, left empty for KeineAngabe
                    // and Divers, then title, first and last name, each only when present.
                    if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.KeineAngabe || IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Divers)
                    {
                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sName + ": " + WebUtility.HtmlEncode("");
                    }
                    else
                    {
                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sName + ": " + WebUtility.HtmlEncode(IBE_Temp.enumBestellerAnrede.ToString());
                    }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerTitel)) sKeepString = sKeepString + " " + WebUtility.HtmlEncode(IBE_Temp.sBestellerTitel);
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname)) sKeepString = sKeepString + " " + WebUtility.HtmlEncode(IBE_Temp.sBestellerVorname);
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname)) sKeepString = sKeepString + " " + WebUtility.HtmlEncode(IBE_Temp.sBestellerNachname);
                    sKeepString = sKeepString + "</span></p>";
                }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerStrasse)) { sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sStrasse + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerStrasse, false)) + "</span></p>"; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerPlz) || !string.IsNullOrWhiteSpace(IBE_Temp.sBestellerOrt))
                {
                    sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sOrt + ":";
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerPlz)) sKeepString = sKeepString + " " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerPlz, false));
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerOrt)) sKeepString = sKeepString + " " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerOrt, false));
                    sKeepString = sKeepString + "</span></p>";
                }
                // The country line always appears; Get_Land turns the enum into text.
                sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sLand + ": " + WebUtility.HtmlEncode(Functions_Temp.Get_Land(IBE_Temp.enumBestellerLand)) + "</span></p>";
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerTelefon)) { sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sTelefon + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerTelefon, false)) + "</span></p>"; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerFax)) { sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sFax + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerFax, false)) + "</span></p>"; }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerEmail)) { sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sEmail + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sBestellerEmail, false)) + "</span></p>"; }
                // The card line only states whether a card token exists.
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sTokenKK))
                {
                    sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(sKreditkarteAngabe) + "</span></p>";
                }
                else
                {
                    sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(sKreditkarteKeine) + "</span></p>";
                }
                // The same paid-amount text as in the guest mail: minor units divided by 100 with
                // two decimals.
                if (IBE_Temp.bBezahlt)
                {
                    string sKKTyp = IBE_Temp.sKKTyp;
                    if (IBE_Temp.sKKTyp == "VCC") { sKKTyp = "Virtual Credit Card"; }
                    sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sKreditkarteZahlen + ": " + WebUtility.HtmlEncode(sZahlung.Replace("*#*", (Convert.ToDouble(IBE_Temp.sKKBetrag) / 100).ToString("N2") + " " + IBE_Temp.sKKWaehrung).Replace("+#+", sKKTyp)) + "</span></p>";
                }
                else
                {
                    sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sKreditkarteZahlen + ": " + WebUtility.HtmlEncode(sZahlungOffen) + "</span></p>";
                }
                // The newsletter wish appears here as a notice; the separate newsletter mail is
                // sent by Send_BestaetigungBuchung.
                if (IBE_Temp.bNews) { sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sNewsletter + "</span></p>"; }
                // Wenn es Probleme mit dem Gutschein gab, dann den Gutschein entfernen
                if (string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler))
                {
                    // Wenn sGutscheinNr und sGutscheinBetrag nicht leer sind, dann Gutschein-Nummer und Gutschein-Betrag anzeigen
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr))
                    {
                        // Voucher lines appear only without a voucher error: the number when
                        // present and the amount when not zero.
                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sGutscheinNr + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.sGutscheinNr, false)) + "</span></p>";
                    }
                    if (IBE_Temp.dGutscheinBetrag != 0)
                    {
                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sGutscheinBetrag + ": " + IBE_Temp.dGutscheinBetrag.ToString("N2") + "</span></p>";
                    }
                }
                sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p>";
                if (IBE_Temp.List_Zimmer != null)
                {
                    for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                    {
                        // The remark is the requester's and repeats in every room block.
                        string sBemerkung = "-";
                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerZusatzinfo)) sBemerkung = IBE_Temp.sBestellerZusatzinfo;
                        // Room blocks are numbered from 1.
                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\"><b>" + sZimmer + " " + (i + 1) + "</b>:</span></p>";
                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sReservierungsnummer + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].sReservierungsnummer, false)) + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sReservierungscode + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].sReservierungscode, false)) + "</span></p>" +
                       "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sAnreise + ": " + WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].DateTime_Anreise.ToString("dd.MM.yyyy")) + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sAbreise + ": " + WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].DateTime_Abreise.ToString("dd.MM.yyyy")) + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sNaechte + ": " + (IBE_Temp.List_Zimmer[i].DateTime_Abreise.Date - (IBE_Temp.List_Zimmer[i].DateTime_Anreise.Date)).Days + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sErwachsene + ": " + IBE_Temp.List_Zimmer[i].iAnzahlErwachsene + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sKinder + ": " + Get_AlterKinder(IBE_Temp, i) + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sAnmerkung + ": " + WebUtility.HtmlEncode(sBemerkung) + "</span></p>";
                        string sBuchungsbedingung = "";
                        if (IBE_Temp.List_Zimmer[i].List_Angebote != null)
                        {
                            for (int j = 0; j < IBE_Temp.List_Zimmer[i].List_Angebote.Count; j++)
                            {
                                // Akzeptierte Angebote heraus suchen
                                if (IBE_Temp.List_Zimmer[i].List_Angebote[j].bAusgewaehlt)
                                {
                                    // Angebotsbedingungen zusammenfügen: VorauszahlungText, GarantieText, StornofristText
                                    sBuchungsbedingung = "";
                                    // Conditions are joined as in the guest text and reset for
                                    // each selected offer.
                                    if (Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sVorauszahlung, false) != "") { sBuchungsbedingung = sBuchungsbedingung + Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sVorauszahlung, false) + ", "; }
                                    if (Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sBuchungsgarantie, false) != "") { sBuchungsbedingung = sBuchungsbedingung + Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sBuchungsgarantie, false) + ", "; }
                                    if (Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sStornofrist, false) != "") { sBuchungsbedingung = sBuchungsbedingung + Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sStornofrist, false) + ", "; }
                                    if (!string.IsNullOrWhiteSpace(sBuchungsbedingung)) sBuchungsbedingung = sBuchungsbedingung.Substring(0, (sBuchungsbedingung.Length - 2));
                                    // With an arrangement name the line shows it plus the category
                                    // in bold; otherwise only the category.
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[i].List_Angebote[j].sArrangementBezeichnung))
                                    {
                                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sAngebot + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sArrangementBezeichnung, false)) + " - <b>" + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sKategorieBezeichnung, false)) + "</b></span></p>";
                                    }
                                    else
                                    {
                                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sAngebot + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sKategorieBezeichnung, false)) + "</span></p>";
                                    }
                                    // The total line shows the room's dGesamtpreis; the next line
                                    // shows the offer's own dGesamtpreis.
                                    sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sBeschreibung + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].sKategorieBeschreibung, false)) +
                                        "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sGesamtpreis + ": " + IBE_Temp.List_Zimmer[i].dGesamtpreis.ToString("N2") + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sTagespreis + ": " + IBE_Temp.List_Zimmer[i].List_Angebote[j].dGesamtpreis.ToString("N2") + "</span></p>";
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[j].dGesamtpreisRabatt > 0)
                                    {
                                        // The discount amount is discounted total minus normal
                                        // total, e.g. 450 − 500 shows -50.00, followed by the
                                        // discount text in brackets.
                                        double dRabatt = IBE_Temp.List_Zimmer[i].List_Angebote[j].dGesamtpreisRabatt - IBE_Temp.List_Zimmer[i].List_Angebote[j].dGesamtpreis;
                                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sRabatt + ": " + dRabatt.ToString("N2") + " (" + IBE_Temp.List_Zimmer[i].List_Angebote[j].sRabatt + ")</span></p>";
                                    }
                                    if (!string.IsNullOrWhiteSpace(sBuchungsbedingung)) sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sBuchungsbedingungen + ": " + WebUtility.HtmlEncode(sBuchungsbedingung) + "</span></p>";
                                    // Daily prices are listed one line each as date and price.
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Tagespreise != null)
                                    {
                                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sTagespreise + ":</span></p>";
                                        for (int k = 0; k < IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Tagespreise.Count; k++)
                                        {
                                            sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Tagespreise[k].DateTime_Datum.ToString("dd.MM.yyyy") + ": " + IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Tagespreise[k].dPreis.ToString("N2") + "</span></p>";
                                        }
                                    }
                                    // Gewählte Verpflegung
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Verpflegungen != null)
                                    {
                                        // Unlike the guest text, every matching board is listed
                                        // here, not only the first.
                                        for (int l = 0; l < IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Verpflegungen.Count; l++)
                                        {
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Verpflegungen[l].bAktiv || IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Verpflegungen[l].bBuchungPflicht || IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Verpflegungen[l].Id == IBE_Temp.List_Zimmer[i].List_Angebote[j].VerpflegungId)
                                            {
                                                sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sVerpflegung + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Verpflegungen[l].sBezeichnung, false)) + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sVerpflegungPreis + ": " + IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Verpflegungen[l].dPreis.ToString("N2") + "</span></p>"; // VerpflegungPreis beinhaltet den Aufpreis für diese Zusatzleistung
                                            }
                                        }
                                    }
                                    // Gewählte Extraleistungen
                                    if (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen != null)
                                    {
                                        // The extras heading is added whenever the list exists,
                                        // even when no extra has a quantity above zero.
                                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sGebuchteLeistungen + ":</span></p>";
                                        for (int l = 0; l < IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen.Count; l++)
                                        {
                                            if (IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen[l].iMenge > 0)
                                            {
                                                sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sAngebot + ": " + WebUtility.HtmlEncode(Functions_Temp.Check_Eingaben(IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen[l].sBezeichnung, false)) + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sAnzahl + ": " + IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen[l].iMenge + "</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sPreis + ": " + IBE_Temp.List_Zimmer[i].List_Angebote[j].List_Extraleistungen[l].dPreis.ToString("N2") + "</span></p>";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Guests with neither first nor last name show the not-specified text;
                        // others get salutation, names and birthday in brackets.
                        if (IBE_Temp.List_Zimmer[i].List_Gaeste != null)
                        {
                            sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">&nbsp;</span></p><p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sGaeste + ":</span></p>";
                            for (int j = 0; j < IBE_Temp.List_Zimmer[i].List_Gaeste.Count; j++)
                            {
                                if (!string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[i].List_Gaeste[j].sVorname) || !string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[i].List_Gaeste[j].sNachname))
                                {
                                    if (IBE_Temp.List_Zimmer[i].List_Gaeste[j].enumAnrede == Admin.Verwaltung.EnumAnrede.KeineAngabe || IBE_Temp.List_Zimmer[i].List_Gaeste[j].enumAnrede == Admin.Verwaltung.EnumAnrede.Divers)
                                    {
                                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode("");
                                    }
                                    else
                                    {
                                        sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].List_Gaeste[j].enumAnrede.ToString());
                                    }
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[i].List_Gaeste[j].sVorname))
                                    {
                                        sKeepString = sKeepString + " " + WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].List_Gaeste[j].sVorname.ToString());
                                    }
                                    if (!string.IsNullOrWhiteSpace(IBE_Temp.List_Zimmer[i].List_Gaeste[j].sNachname))
                                    {
                                        sKeepString = sKeepString + " " + WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].List_Gaeste[j].sNachname.ToString());
                                    }
                                    if (IBE_Temp.List_Zimmer[i].List_Gaeste[j].DateTime_Geburtstag != null)
                                    {
                                        sKeepString = sKeepString + " (" + WebUtility.HtmlEncode(IBE_Temp.List_Zimmer[i].List_Gaeste[j].DateTime_Geburtstag.Value.ToString("dd.MM.yyyy")) + ")";
                                    }
                                    sKeepString = sKeepString + "</span></p>";
                                }
                                else
                                {
                                    sKeepString = sKeepString + "<p class=\"cs95E872D0\"><span class=\"cs1B16EEB5\">" + sKeineAngabe + "</span></p>";
                                }
                            }
                        }
                    }
                }
                sKeepString = sKeepString + "</body></html>";
                // The same angle-bracket reversal as in the guest text, applied to the whole body.
                sKeepString = sKeepString.Replace("&lt;", "<");
                sKeepString = sKeepString.Replace("&gt;", ">");
                return sKeepString;
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Formats a room's children as count and ages. Example: 2 children aged 5 and 8 give "2
        /// (5, 8)"; zero or fewer children give "-". Only ten age fields exist, so a count above
        /// ten still lists ten ages. On error, such as an index outside the room list, it logs and
        /// returns an empty string.
        /// </summary>
        private string Get_AlterKinder(IBE IBE_Temp, int iIndex)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string sAlterKinder = "";
                if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder > 0)
                {
                    sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder.ToString() + " (";
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 1) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind1.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 2) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind2.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 3) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind3.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 4) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind4.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 5) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind5.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 6) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind6.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 7) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind7.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 8) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind8.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 9) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind9.ToString() + ", "; }
                    if (IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder >= 10) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[iIndex].iAlterKind10.ToString() + ", "; }
                    // Removes the last ", " before the closing bracket is added.
                    sAlterKinder = sAlterKinder.Substring(0, sAlterKinder.Length - 2);
                    sAlterKinder = sAlterKinder + ")";
                }
                else
                {
                    sAlterKinder = "-";
                }
                return sAlterKinder;
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Sends the booking confirmation to the guest. It records the mail, adds the link through
        /// AddLink, stores the linked text as an offer message, then sends over SMTP with the hotel
        /// as Reply-To. Nothing happens without a guest address; SMTP errors are recorded, other
        /// errors logged, none rethrown.
        /// </summary>
        private void Send_MailGast(IBE IBE_Temp, Admin.Konfiguration.Allgemein Allgemein_Temp, string sBestaetigung, bool bLogo, Guid AngebotId)
        {
            // Initialize variables
            Functions Functions_Temp = new Functions();
            Database.SqlFunctions SqlFunctions_Temp = new Database.SqlFunctions();
            string sAllgemein_MailAbsender = Allgemein_Temp.sEmail1;
            // Sender fallback: the no-reply address when the hotel's first address is blank; the
            // value is used as recorded sender and as Reply-To.
            if (string.IsNullOrWhiteSpace(sAllgemein_MailAbsender)) { sAllgemein_MailAbsender = Common.sEmailNoreply; }
            try
            {
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerEmail))
                {
                    string sBetreff = "Your booking at";
                    string sBetreff2 = "Your booking request with";
                    // Subject language follows the guest's language code.
                    if (IBE_Temp.sSprache.ToUpper().Contains("DE"))
                    {
                        sBetreff = "Ihre Buchung bei";
                        sBetreff2 = "Ihre Buchungsanfrage bei";
                    }
                    // The recorded subject is the booking wording with the hotel name in quotes;
                    // the returned id goes to AddLink.
                    Guid EmailId = Functions_Temp.Save_Bestaetigung(IBE_Temp.sHotelId, sAllgemein_MailAbsender, "reservierung@booking-portal.example", IBE_Temp.sBestellerEmail, "", sAllgemein_MailAbsender, Allgemein_Temp.sEmail2, Functions_Temp.Check_Eingaben(sBetreff + " \"" + Allgemein_Temp.sHotelname + "\"", true), Functions_Temp.Check_Eingaben(sBestaetigung, true));
                    sBestaetigung = Functions_Temp.AddLink(sBestaetigung, EmailId, IBE_Temp.sHotelId, IBE_Temp.sSprache);
                    // The message entry is written under the offer id with the final linked body,
                    // marked unread.
                    SqlFunctions_Temp.Save_DataToDatabase("insert ANGEBOTMANAGER_KOMMUNIKATION (ID, ANGEBOT_ID, HOTEL_ID, ERFASST_VON, TEXT, GELESEN, GELESEN_DATUM, ERFASST_DATUM)" + "values ('" + System.Guid.NewGuid().ToString() + "', '" + AngebotId.ToString() + "', '" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "', 'System', N'" + Functions_Temp.Check_Eingaben(sBestaetigung, true) + "', '" + false.ToString() + "', NULL, '" + System.DateTime.Now.ToString() + "')", false);
                    SmtpClient SmtpClient_Temp = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]) { Port = 25 };
                    MailMessage MailMessage_Temp = new MailMessage() { From = new MailAddress("reservierung@booking-portal.example"), Sender = new MailAddress("reservierung@booking-portal.example"), Body = sBestaetigung, IsBodyHtml = true, SubjectEncoding = System.Text.Encoding.UTF8, BodyEncoding = System.Text.Encoding.UTF8 };
                    MailMessage_Temp.Headers.Add("Message-ID", string.Format("<{0}@{1}>", System.DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                    MailMessage_Temp.To.Add((IBE_Temp.sBestellerEmail));
                    MailMessage_Temp.ReplyToList.Add(new MailAddress(sAllgemein_MailAbsender));
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2)) { MailMessage_Temp.ReplyToList.Add(new MailAddress(Allgemein_Temp.sEmail2)); }
                    // Request-only hotels get the booking-request wording in the sent subject.
                    if (Allgemein_Temp.bNurAnfragen) { MailMessage_Temp.Subject = sBetreff2 + " \"" + Allgemein_Temp.sHotelname + "\""; }
                    else { MailMessage_Temp.Subject = sBetreff + " \"" + Allgemein_Temp.sHotelname + "\""; }
                    // The logo is attached only when the template used {=Logo} and the file
                    // exists; the content id Logo matches the image in the body.
                    if (bLogo)
                    {
                        string sPfadLogo = @"D:\Images\" + Allgemein_Temp.sHotelId + @"\Logo\" + Allgemein_Temp.sLogoDateiname;
                        if (System.IO.File.Exists(sPfadLogo))
                        {
                            Attachment Attachment_Temp = new Attachment(sPfadLogo);
                            Attachment_Temp.ContentDisposition.Inline = true;
                            Attachment_Temp.ContentDisposition.DispositionType = DispositionTypeNames.Inline;
                            Attachment_Temp.ContentId = "Logo";
                            Attachment_Temp.ContentType.Name = Path.GetFileName(sPfadLogo);
                            switch (Allgemein_Temp.sLogoDateiname.Substring(Allgemein_Temp.sLogoDateiname.LastIndexOf(".") + 1).Trim().ToUpper())
                            {
                                case "JPG":
                                case "JPEG": Attachment_Temp.ContentType.MediaType = "image/jpeg"; break;
                                case "GIF": Attachment_Temp.ContentType.MediaType = "image/gif"; break;
                                case "TIF": Attachment_Temp.ContentType.MediaType = "image/tiff"; break;
                                case "PNG": Attachment_Temp.ContentType.MediaType = "image/png"; break;
                                default: Attachment_Temp.ContentType.MediaType = "image/png"; break;
                            }
                            MailMessage_Temp.Attachments.Add(Attachment_Temp);
                        }
                    }
                    // An invalid guest address skips sending without an error record, after the
                    // mail record and the message entry were written.
                    if ((new EmailAddressAttribute().IsValid((IBE_Temp.sBestellerEmail))))
                    {
                        try
                        {
                            SmtpClient_Temp.Send(MailMessage_Temp);
                        }
                        catch (Exception)
                        {
                            // Send errors are recorded with guest and hotel addresses and not
                            // rethrown.
                            Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, "Fehler beim Senden der Reservierungsbestätigung an den Gast", IBE_Temp.sBestellerEmail, sAllgemein_MailAbsender + ", " + Allgemein_Temp.sEmail2, true);
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Notifies the hotel that a request with a remark got no automatic offers, listing guest
        /// data and requested rooms so staff can reply by hand. Labels follow the guest's language
        /// code. The mail is always recorded, but sent only when the hotel's first address is set
        /// and valid.
        /// </summary>
        private void Send_MailHotelBemerkung(IBE IBE_Temp, Admin.Konfiguration.Allgemein Allgemein_Temp)
        {
            Functions Functions_Temp = new Functions();
            string sAllgemein_MailAbsender = "";
            // A blank first address stays empty here, unlike the guest mail's no-reply fallback;
            // an empty value later skips sending.
            if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1)) { sAllgemein_MailAbsender = Allgemein_Temp.sEmail1; }
            try
            {
                string sBetreff = "New request via ixnedex";
                string sAchtung1 = "ATTENTION: According to your setting in ixnedex, the guest will not automatically receive the available category suggestions due to the entry of a remark.";
                string sAchtung2 = "Please send the offers to the guest manually by mail:";
                string sAngabeGast = "Guest data";
                string sAnredeMann = "Mr";
                string sAnredeFrau = "Mrs";
                string sName = "Name";
                string sStrasse = "Street";
                string sOrt = "City";
                string sLand = "Country";
                string sTelefon = "Phone number";
                string sFax = "Fax";
                string sEmail = "Email address";
                string sFirma = "Company";
                string sBemerkung = "Remark";
                string sAngabeAnfrage = "Request data";
                string sZimmer = "Room";
                string sAnreise = "Arrival";
                string sAbreise = "Departure";
                string sErwachsene = "Number of adults";
                string sKinder = "Number of children";
                // Optionaler Teil (deutsche Sprache)
                if (IBE_Temp.sSprache.ToUpper().Contains("DE"))
                {
                    sBetreff = "Neue Anfrage über ixnedex";
                    sAchtung1 = "ACHTUNG: Gemäß Ihrer Einstellung in ixnedex erhält der Gast, aufgrund der Eingabe einer Bemerkung, die verfügbaren Kategorie-Vorschläge nicht automatisch.";
                    sAchtung2 = "Bitte senden Sie dem Gast die Angebote manuell per Mail zu:";
                    sAngabeGast = "Daten des Gastes";
                    sAnredeMann = "Herr";
                    sAnredeFrau = "Frau";
                    sName = "Name";
                    sStrasse = "Straße";
                    sOrt = "Ort";
                    sLand = "Land";
                    sTelefon = "Telefon";
                    sFax = "Fax";
                    sEmail = "E-Mailadresse";
                    sFirma = "Firma";
                    sBemerkung = "Bemerkung";
                    sAngabeAnfrage = "Daten der Anfrage";
                    sZimmer = "Zimmer";
                    sAnreise = "Anreise";
                    sAbreise = "Abreise";
                    sErwachsene = "Anzahl Erwachsene";
                    sKinder = "Anzahl Kinder";
                }
                // Bestätigung zusammenbauen
                string sKeepString =
                    "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"https://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" +
                    "<html xmlns=\"https://www.w3.org/1999/xhtml\">" +
                    "<head><title>" + sBetreff + "</title>" +
                    "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />" +
                    "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\"/>" +
                    "<style type=\"text/css\">body {font-family:Verdana,Arial;font-size:10pt;}table {width:100%;max-width:500px;}hr {height:3px; background-color:black}.bold {font-weight:bold;}</style>" +
                    "</head>" +
                    "<body style=\"font-family:Verdana,Arial; font-size:10pt\">" +
                    "<table style=\"width:100%; max-width:500px\">" +
                    "<tbody>" +
                    "<tr>" +
                    "<td>" +
                    "<p><hr style=\"height:3px; background-color:black\"><p><span class=\"bold\" style=\"font-weight:bold; font-size:20px\" >" + sBetreff.ToUpper() + "</span></p><hr style = \"height:3px; background-color:black\"><br><br> </p>" +
                    "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" +
                    "<p>" +
                    "<label>" + sAchtung1 + "</label><br />" +
                    "<label>" + sAchtung2 + " <a href=\"mailto:" + WebUtility.HtmlEncode(IBE_Temp.sBestellerEmail) + "\">" + WebUtility.HtmlEncode(IBE_Temp.sBestellerEmail) + "</a></label>" +
                    "<br /><br />" +
                    "</p>" +
                    "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" +
                    "<p>" +
                    "<label class=\"bold\" style=\"font-weight:bold\">" + sAngabeGast + ":</label><br />";
                    // The name line appears when first name, last name or title is present; Frau
                    // and Herr add the localized salutation in front.
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname) || !string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname) || !string.IsNullOrWhiteSpace(IBE_Temp.sBestellerTitel))
                    {
                        string sName1 = "";
                        if (IBE_Temp.enumBestellerAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau)
                        {
                            sName1 = sName1 + sAnredeFrau + " ";
                        }
                        else if (IBE_Temp.enumBestellerAnrede == IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr)
                        {
                            sName1 = sName1 + sAnredeMann + " ";
                        }
                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerTitel)) { sName1 = sName1 + IBE_Temp.sBestellerTitel + " "; }
                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname)) { sName1 = sName1 + IBE_Temp.sBestellerVorname + " "; }
                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname)) sName1 = sName1 + IBE_Temp.sBestellerNachname;
                        sKeepString = sKeepString + "<label>" + sName + ": " + WebUtility.HtmlEncode(sName1) + "</label>";
                        sKeepString = sKeepString + "<br />";
                    }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerStrasse)) { sKeepString = sKeepString + "<label>" + sStrasse + ": " + WebUtility.HtmlEncode(IBE_Temp.sBestellerStrasse) + "</label>"; sKeepString = sKeepString + "<br />"; }
                    // The city line needs both postal code and town; with only one of them no city
                    // line appears.
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerPlz) && !string.IsNullOrWhiteSpace(IBE_Temp.sBestellerOrt))
                    {
                        string sOrt1 = "";
                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerPlz)) sOrt1 = IBE_Temp.sBestellerPlz + " ";
                        if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerOrt)) sOrt1 = sOrt1 + IBE_Temp.sBestellerOrt;
                        sKeepString = sKeepString + "<label>" + sOrt + ": " + WebUtility.HtmlEncode(sOrt1) + "</label>";
                        sKeepString = sKeepString + "<br />";
                    }
                    // The country line appears only when bLandSB is set; Get_LandBezeichnung
                    // supplies the text.
                    if (IBE_Temp.bLandSB) { sKeepString = sKeepString + "<label>" + sLand + ": " + WebUtility.HtmlEncode(Functions_Temp.Get_LandBezeichnung(IBE_Temp.enumBestellerLand)) + "</label>"; sKeepString = sKeepString + "<br />"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerFirma)) { sKeepString = sKeepString + "<label>" + sFirma + ": " + WebUtility.HtmlEncode(IBE_Temp.sBestellerFirma) + "</label>"; sKeepString = sKeepString + "<br />"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerEmail)) { sKeepString = sKeepString + "<label>" + sEmail + ": " + WebUtility.HtmlEncode(IBE_Temp.sBestellerEmail) + "</label>"; sKeepString = sKeepString + "<br />"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerTelefon)) { sKeepString = sKeepString + "<label>" + sTelefon + ": " + WebUtility.HtmlEncode(IBE_Temp.sBestellerTelefon) + "</label>"; sKeepString = sKeepString + "<br />"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerFax)) { sKeepString = sKeepString + "<label>" + sFax + ": " + WebUtility.HtmlEncode(IBE_Temp.sBestellerFax) + "</label>"; sKeepString = sKeepString + "<br />"; }
                    if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerZusatzinfo)) { sKeepString = sKeepString + "<label>" + sBemerkung + ": " + WebUtility.HtmlEncode(IBE_Temp.sBestellerZusatzinfo) + "</label>"; sKeepString = sKeepString + "<br />"; }
                    sKeepString = sKeepString +
                    "<br />" +
                    "</p>" +
                    "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" +
                    "<p>" +
                    "<label class=\"bold\" style=\"font-weight:bold\">" + sAngabeAnfrage + ": </label>" +
                    "<br />";
                    // One block per requested room, numbered from 1, with dates, adults and
                    // children.
                    for (int j = 0; j < IBE_Temp.List_Zimmer.Count; j++)
                    {
                        string sAlterKinder = "";
                        // Ages follow the count in brackets without a space, e.g. 2 children aged
                        // 5 and 8 show "2(5, 8)".
                        if (IBE_Temp.List_Zimmer[j].iAnzahlKinder > 0)
                        {
                            sAlterKinder = sAlterKinder + "(";
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 1) { sAlterKinder = sAlterKinder + IBE_Temp.List_Zimmer[j].iAlterKind1.ToString() + ""; }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 2) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind2.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 3) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind3.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 4) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind4.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 5) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind5.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 6) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind6.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 7) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind7.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 8) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind8.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 9) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind9.ToString(); }
                            if (IBE_Temp.List_Zimmer[j].iAnzahlKinder >= 10) { sAlterKinder = sAlterKinder + ", " + IBE_Temp.List_Zimmer[j].iAlterKind10.ToString(); }
                            sAlterKinder = sAlterKinder + ")";
                        }
                        sKeepString = sKeepString + "<label>" + sZimmer + " " + (j + 1).ToString() + ":</label><br />";
                        sKeepString = sKeepString + "<label>" + sAnreise + ": " + IBE_Temp.List_Zimmer[j].DateTime_Anreise.ToString("dd.MM.yyyy") + " </label> <br />";
                        sKeepString = sKeepString + "<label>" + sAbreise + ": " + IBE_Temp.List_Zimmer[j].DateTime_Abreise.ToString("dd.MM.yyyy") + " </label> <br />";
                        sKeepString = sKeepString + "<label>" + sErwachsene + ": " + IBE_Temp.List_Zimmer[j].iAnzahlErwachsene.ToString() + " </label> <br />";
                        sKeepString = sKeepString + "<label>" + sKinder + ": " + IBE_Temp.List_Zimmer[j].iAnzahlKinder.ToString() + sAlterKinder + " </label> <br /><br />";
                    }
                sKeepString = sKeepString +
                    "</p>" +
                    "</td>" +
                    "</tr>" +
                    "</tbody>" +
                    "</table>" +
                    "</body>" +
                    "</html>";
                // Recorded with the hotel's two addresses as recipients before any send attempt.
                Functions_Temp.Save_Bestaetigung(IBE_Temp.sHotelId, "reservierung@booking-portal.example", "reservierung@booking-portal.example", Allgemein_Temp.sEmail1, Allgemein_Temp.sEmail2, "reservierung@booking-portal.example", "", Functions_Temp.Check_Eingaben(sBetreff, true), Functions_Temp.Check_Eingaben(sKeepString, true));
                if (sAllgemein_MailAbsender != "")
                {
                    SmtpClient SmtpClient_Temp = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]) { Port = 25 };
                    MailMessage MailMessage_Temp = new MailMessage() { From = new MailAddress("reservierung@booking-portal.example"), Sender = new MailAddress("reservierung@booking-portal.example"), Subject = sBetreff, Body = sKeepString, IsBodyHtml = true, SubjectEncoding = System.Text.Encoding.UTF8, BodyEncoding = System.Text.Encoding.UTF8 };
                    MailMessage_Temp.Headers.Add("Message-ID", string.Format("<{0}@{1}>", System.DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                    MailMessage_Temp.To.Add((sAllgemein_MailAbsender));
                    MailMessage_Temp.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                    // The second hotel address becomes a further recipient only when valid;
                    // replies go to the no-reply address.
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2) && (new EmailAddressAttribute().IsValid((Allgemein_Temp.sEmail2)))) { MailMessage_Temp.To.Add(Allgemein_Temp.sEmail2); }
                    // Only the first address is validated here; an invalid one skips sending
                    // altogether.
                    if ((new EmailAddressAttribute().IsValid((sAllgemein_MailAbsender))))
                    {
                        try
                        {
                            SmtpClient_Temp.Send(MailMessage_Temp);
                        }
                        catch (Exception)
                        {
                            Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, "Fehler beim Senden der Reservierungsbestätigung an das Hotel", "", sAllgemein_MailAbsender + ", " + Allgemein_Temp.sEmail2, false);
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Sends a ready HTML body to the hotel's addresses; it is used both for the hotel notice
        /// and for the guest's text. The subject follows the hotel's language and request-only
        /// setting. The mail is recorded and linked first; sending needs a valid first hotel
        /// address.
        /// </summary>
        private void Send_MailHotel(IBE IBE_Temp, Admin.Konfiguration.Allgemein Allgemein_Temp, string sBestaetigung)
        {
            Functions Functions_Temp = new Functions();
            string sAllgemein_MailAbsender = "";
            if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1)) { sAllgemein_MailAbsender = Allgemein_Temp.sEmail1; }
            try
            {
                // Betreff für Bestätigung Buchung
                string sBetreff = "New online booking";
                if (Allgemein_Temp.bNurAnfragen) { sBetreff = "New online request"; }
                if (Allgemein_Temp.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                {
                    sBetreff = "Neue Online-Buchung";
                    if (Allgemein_Temp.bNurAnfragen) { sBetreff = "Neue Online-Anfrage"; }
                }
                // The returned id is passed to AddLink, and the text AddLink returns becomes the
                // sent body.
                Guid EmailId = Functions_Temp.Save_Bestaetigung(IBE_Temp.sHotelId, "reservierung@booking-portal.example", "reservierung@booking-portal.example", Allgemein_Temp.sEmail1, Allgemein_Temp.sEmail2, "reservierung@booking-portal.example", "", Functions_Temp.Check_Eingaben(sBetreff, true), Functions_Temp.Check_Eingaben(sBestaetigung, true));
                sBestaetigung = Functions_Temp.AddLink(sBestaetigung, EmailId, IBE_Temp.sHotelId, IBE_Temp.sSprache);
                if (sAllgemein_MailAbsender != "")
                {
                    SmtpClient SmtpClient_Temp = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]) { Port = 25 };
                    MailMessage MailMessage_Temp = new MailMessage() { From = new MailAddress("reservierung@booking-portal.example"), Sender = new MailAddress("reservierung@booking-portal.example"), Subject = sBetreff, Body = sBestaetigung, IsBodyHtml = true, SubjectEncoding = System.Text.Encoding.UTF8, BodyEncoding = System.Text.Encoding.UTF8 };
                    MailMessage_Temp.Headers.Add("Message-ID", string.Format("<{0}@{1}>", System.DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                    MailMessage_Temp.To.Add((sAllgemein_MailAbsender));
                    MailMessage_Temp.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                    // The second address is added as recipient only when it is set and valid.
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2) && (new EmailAddressAttribute().IsValid((Allgemein_Temp.sEmail2)))) { MailMessage_Temp.To.Add(Allgemein_Temp.sEmail2); }
                    if ((new EmailAddressAttribute().IsValid((sAllgemein_MailAbsender))))
                    {
                        try
                        {
                            SmtpClient_Temp.Send(MailMessage_Temp);
                        }
                        catch (Exception)
                        {
                            Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, "Fehler beim Senden der Reservierungsbestätigung an das Hotel", "", sAllgemein_MailAbsender + ", " + Allgemein_Temp.sEmail2, false);
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Tells the hotel that the requester asked for the newsletter and that consent must still
        /// be confirmed by double opt-in. The body is plain text in the hotel's language, with the
        /// requester's name, e-mail and the creation time. It is not recorded through
        /// Save_Bestaetigung; sending needs a valid first hotel address.
        /// </summary>
        private void Send_MailHotelNewsletter(IBE IBE_Temp, Admin.Konfiguration.Allgemein Allgemein_Temp)
        {
            Functions Functions_Temp = new Functions();
            string sAllgemein_MailAbsender = "";
            if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1)) { sAllgemein_MailAbsender = Allgemein_Temp.sEmail1; }
            try
            {
                // Anrede erstellen
                string sName = "";
                // Name parts are joined with single spaces only between present parts, then ", "
                // and the e-mail address follow; with no salutation and no name the text starts
                // with ", ".
                if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                {
                    if (Allgemein_Temp.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch) { sName = "Frau"; } else { sName = "Mrs."; }
                }
                else if (IBE_Temp.enumBestellerAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                {
                    if (Allgemein_Temp.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch) { sName = "Herr"; } else { sName = "Mr."; }
                }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerVorname))
                {
                    if (!string.IsNullOrWhiteSpace(sName)) { sName = sName + " "; }
                    sName = sName + IBE_Temp.sBestellerVorname;
                }
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sBestellerNachname))
                {
                    if (!string.IsNullOrWhiteSpace(sName)) { sName = sName + " "; }
                    sName = sName + IBE_Temp.sBestellerNachname;
                }
                sName = sName + ", " + IBE_Temp.sBestellerEmail;
                // Text für EMail an das HOtel zusammenbauen
                string sKeepString = "In the online booking just made, the orderer (" + sName + ") has indicated to want to subscribe to the newsletter. The guest's consent must be logged via the double opt-in procedure.\r\nFor this purpose, you must first send the guest an e-mail confirming his newsletter subscription. The guest must confirm this e-mail to you again. Only when you have received this confirmation may the guest receive your newsletter.\r\nThe guest's confirmation is your legal assurance that the guest has consented to receive the newsletter.\r\n\r\nThis message was created automatically on " + System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + ". No response is required!";
                // The German text replaces the English one when the hotel language is German; both
                // use CRLF line breaks because the body is plain text.
                if (Allgemein_Temp.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                {
                    sKeepString = "In der soeben vorgenommenen Online-Buchung hat der Besteller (" + sName + ") angegeben den Newsletter abonnieren zu wollen. Die Einwilligung des Gastes muss über das Double-Opt-In-Verfahren protokolliert werden.\r\nDem Gast muss hierzu zunächst von Ihnen eine E-Mail mit der Bestätigung seiner Newsletter-Anmeldung zugesandt werden. Diese E-Mail muss der Gast gegenüber Ihnen erneut bestätigen. Erst wenn Sie diese Bestätigung erhalten haben, darf der Gast Ihren Newsletter erhalten.\r\nDie Bestätigung des Gastes ist Ihre rechtliche Absicherung, dass der Gast eingewilligt hat den Newsletter zu erhalten.\r\n\r\nDiese Nachricht wurde am " + System.DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " automatisch erzeugt. Es ist keine Antwort erforderlich!";
                }
                // Betreff erstellen
                string sBetreff = "New newsletter subscription";
                if (Allgemein_Temp.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                {
                    sBetreff = "Neue Newsletter-Anmeldung";
                }
                if (sAllgemein_MailAbsender != "")
                {
                    SmtpClient SmtpClient_Temp = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]) { Port = 25 };
                    // IsBodyHtml is not set here, so the text with its CRLF breaks is sent as
                    // plain text.
                    MailMessage MailMessage_Temp = new MailMessage() { From = new MailAddress("reservierung@booking-portal.example"), Sender = new MailAddress("reservierung@booking-portal.example"), Subject = sBetreff, Body = sKeepString, SubjectEncoding = System.Text.Encoding.UTF8, BodyEncoding = System.Text.Encoding.UTF8 };
                    MailMessage_Temp.Headers.Add("Message-ID", string.Format("<{0}@{1}>", System.DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                    MailMessage_Temp.To.Add((sAllgemein_MailAbsender));
                    MailMessage_Temp.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2) && (new EmailAddressAttribute().IsValid((Allgemein_Temp.sEmail2)))) { MailMessage_Temp.To.Add(Allgemein_Temp.sEmail2); }
                    if ((new EmailAddressAttribute().IsValid((sAllgemein_MailAbsender))))
                    {
                        try
                        {
                            SmtpClient_Temp.Send(MailMessage_Temp);
                        }
                        catch (Exception)
                        {
                            Functions_Temp.Write_EmailFehlerMailVersand(IBE_Temp.sHotelId, IBE_Temp.sReservierungsnummer, "Fehler beim Senden der Reservierungsbestätigung an das Hotel", "", sAllgemein_MailAbsender + ", " + Allgemein_Temp.sEmail2, false);
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }
    }
}
