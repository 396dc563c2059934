/*
 * Runs the offer manager's background jobs: it sends queued offer mails, cancels reservations
 * whose offer hold has run out, sends the automatic follow-up messages of each hotel, and flags
 * offers and reservations once every configured automatic message has been recorded. Each public
 * method builds its own Functions and Database.SqlFunctions helpers, reads and writes through SQL
 * strings built inline, and ends in a catch that logs the exception and mails it instead of
 * passing it on. Check_AutomatischeNachrichten hands mail-type messages to Send_Mail, which picks
 * the text by the user's culture code, stores a confirmation and a chat entry, sends the mail and
 * records the message in ANGEBOTE_AUTOMATISCHENACHRICHT.
 * Check_AlleAutomatischenNachrichtenGesendet reads those records and sets the done flags only when
 * every message of a group has one, and those flags keep the rows out of later queries of both
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Reflection;


namespace IxneDex.BusinessLayer.Connect.Angebotmanager
{
    /// <summary>
    /// Has no fields. Each method creates its own helper objects, so calls share nothing but the
    /// database and the order of calls between methods only matters through the flags and records
    /// they write.
    /// </summary>
    public class AngebotmanagerFunctions
    {

        #region ***** PUBLIC FUNCTIONS *****************************************************************************************



        /// <summary>
        ///     Angebotmanager:
        ///     diese Funktion sendet die Angebote-Mails
        /// </summary>
        public void Send_AngeboteMails()
        {
            // Created per call. The same helpers serve value conversion, SQL reads and writes, and
            // error logging throughout this method.
            Functions functions = new Functions();
            Database.SqlFunctions sqlfunctions = new Database.SqlFunctions();


            // Outer guard for the whole run. An error outside the per-row try, such as a failing
            // first query, is logged and mailed here and ends the run without throwing to the
            // caller.
            try
            {

                // Selects queued mails whose send date is already reached and which are not
                // flagged sent. DateTime.Now.ToString() and false.ToString() ("False") are put
                // into the SQL as text, so the match depends on how the database converts those
                // strings.
                DataTable DataTable_Emails = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_EMAILS where SEND_DATUM <= '" + DateTime.Now.ToString() + "' and " +
                                                                                    "IS_SENT='" + false.ToString() + "'");
                // A null table skips the whole run. An empty table simply yields no iterations.
                if (DataTable_Emails != null)
                {
                    // Rows are handled one at a time in table order. Each row gets its own try
                    // below, so later rows still run after an earlier one fails.
                    for (int i = 0; i < DataTable_Emails.Rows.Count; i++)
                    {
                        // Per-row guard: a failure is logged and mailed, and the loop continues
                        // with the next row. Because the IS_SENT update comes after this point, a
                        // row that failed here keeps IS_SENT false and is read again on the next
                        // run.
                        try
                        {
                            // Every column goes through functions.Check_NullValues with a type
                            // tag, and the string results are turned into text with ToString()
                            // before use.
                            string sEmpfaenger = functions.Check_NullValues(DataTable_Emails.Rows[i]["EMPFAENGER"], "STRING").ToString();
                            string sBetreff = functions.Check_NullValues(DataTable_Emails.Rows[i]["BETREFF"], "STRING").ToString();
                            string sText = functions.Check_NullValues(DataTable_Emails.Rows[i]["TEXT"], "STRING").ToString();
                            string sLogo = functions.Check_NullValues(DataTable_Emails.Rows[i]["LOGO"], "STRING").ToString();
                            string sBemerkung = functions.Check_NullValues(DataTable_Emails.Rows[i]["BEMERKUNG"], "STRING").ToString();
                            string sHotelId = functions.Check_NullValues(DataTable_Emails.Rows[i]["HOTEL_ID"], "STRING").ToString();
                            // The GUID results are cast straight to Guid, so this works only when
                            // Check_NullValues returns a boxed Guid for the "GUID" tag. Otherwise
                            // the cast throws into the per-row catch.
                            Guid guiAngebotId = (Guid)functions.Check_NullValues(DataTable_Emails.Rows[i]["ANGEBOT_ID"], "GUID");
                            Guid guiUserId = (Guid)functions.Check_NullValues(DataTable_Emails.Rows[i]["USER_ID"], "GUID");
                            // The stored number is cast to EnumSprache. It is used only further
                            // down, to choose the German or English prefix of the saved remark.
                            Admin.Konfiguration.Allgemein.EnumSprache enumSprache = (Admin.Konfiguration.Allgemein.EnumSprache)functions.Check_NullValues(DataTable_Emails.Rows[i]["SPRACHE"], "INT");


                            // Reads the hotel's reply addresses. Check_SqlText doubles any single
                            // quote in the id before it is placed inside the quoted SQL literal.
                            DataTable DataTable_Hotel = sqlfunctions.Get_DataFromDatabase("select EMAIL1, EMAIL2 from HOTEL where HOTEL_ID='" + Check_SqlText(sHotelId) + "'");
                            // Empty defaults. Without a hotel row, EMAIL1 stays empty and the mail
                            // block below is skipped.
                            string sHotelEmail1 = "";
                            string sHotelEmail2 = "";

                            // Only the first matching hotel row is used if several come back.
                            if ((DataTable_Hotel != null) && (DataTable_Hotel.Rows.Count > 0))
                            {
                                sHotelEmail1 = functions.Check_NullValues(DataTable_Hotel.Rows[0]["EMAIL1"], "STRING").ToString();
                                sHotelEmail2 = functions.Check_NullValues(DataTable_Hotel.Rows[0]["EMAIL2"], "STRING").ToString();
                            }






                            // The mail is only built when both the recipient and the first hotel
                            // address are present. Because the IS_SENT update sits inside this
                            // block, a row missing either address stays pending and is selected
                            // again on every run.
                            if ((!string.IsNullOrEmpty(sEmpfaenger)) && (!string.IsNullOrEmpty(sHotelEmail1)))
                            {
                                // The SMTP host comes from the MailServer app setting. The port is
                                // fixed to 25 on the next line.
                                System.Net.Mail.SmtpClient smtpclient = new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                                smtpclient.Port = 25;


                                // Separates send errors from the rest. The catch below swallows
                                // only two specific error texts and rethrows everything else to
                                // the per-row handler, which then skips the IS_SENT update.
                                try
                                {
                                    // The message is built with a fixed sender. Subject and body
                                    // come from the queued row, and the body is sent as HTML with
                                    // UTF-8 encoding for subject and body.
                                    System.Net.Mail.MailMessage mailmessage = new System.Net.Mail.MailMessage();
                                    mailmessage.From = new System.Net.Mail.MailAddress("reservierung@mail.example");
                                    mailmessage.Sender = new System.Net.Mail.MailAddress("reservierung@mail.example");
                                    mailmessage.Subject = sBetreff;
                                    mailmessage.Body = sText;
                                    mailmessage.IsBodyHtml = true;
                                    mailmessage.SubjectEncoding = System.Text.Encoding.UTF8;
                                    mailmessage.BodyEncoding = System.Text.Encoding.UTF8;
                                    // The Message-ID runs year, month, day, hour, minute, second
                                    // and four fraction digits together. Two mails built within
                                    // the same ten-thousandth of a second would therefore carry
                                    // the same id.
                                    mailmessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.example"));

                                    // MailAddressCollection.Add(string) parses the text and throws
                                    // for a malformed address. That error reaches the catch below
                                    // and, unless its message matches one of the two texts, goes
                                    // on to the row handler.
                                    mailmessage.To.Add(sEmpfaenger);
                                    // Replies go to the hotel, not to the fixed sender address.
                                    // The second hotel address is added only when it is not empty.
                                    mailmessage.ReplyToList.Add(new System.Net.Mail.MailAddress(sHotelEmail1));
                                    if (!string.IsNullOrEmpty(sHotelEmail2))
                                    {
                                        mailmessage.ReplyToList.Add(sHotelEmail2);
                                    }


                                    // The logo is attached only when the stored path names an
                                    // existing file. File.Exists returns false for an empty path
                                    // instead of throwing, so rows without a logo simply get no
                                    // attachment.
                                    if (System.IO.File.Exists(sLogo))
                                    {
                                        System.Net.Mail.Attachment attachment = new System.Net.Mail.Attachment(sLogo);
                                        // Inline disposition together with ContentId "Logo" lets
                                        // the HTML body reference the image as cid:Logo instead of
                                        // showing it as a separate attachment.
                                        attachment.ContentDisposition.Inline = true;
                                        attachment.ContentDisposition.DispositionType = "inline";
                                        attachment.ContentId = "Logo";
                                        // Uses only the file name, without the directory, as the
                                        // attachment name shown to the recipient.
                                        attachment.ContentType.Name = System.IO.Path.GetFileName(sLogo);

                                        // The extension is the text after the last dot, trimmed
                                        // and upper-cased, so "logo.Jpeg" gives "JPEG". With no
                                        // dot, LastIndexOf returns -1 and the whole path is
                                        // compared, which falls through to the default.
                                        switch (sLogo.Substring(sLogo.LastIndexOf(".") + 1).Trim().ToUpper())
                                        {
                                            case "JPG":
                                            case "JPEG":
                                                attachment.ContentType.MediaType = "image/jpeg";
                                                break;
                                            case "GIF":
                                                attachment.ContentType.MediaType = "image/gif";
                                                break;
                                            case "TIF":
                                                attachment.ContentType.MediaType = "image/tiff";
                                                break;
                                            case "PNG":
                                                attachment.ContentType.MediaType = "image/png";
                                                break;
                                            // Any extension not listed above is labelled
                                            // image/png.
                                            default:
                                                attachment.ContentType.MediaType = "image/png";
                                                break;
                                        }

                                        mailmessage.Attachments.Add(attachment);
                                    }

                                    //E-Mail an Angebot
                                    var emailValidator = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();
                                    // The recipient must also pass the DataAnnotations email
                                    // check. If it fails, no mail goes out, but the remark below
                                    // is still saved and the row is still marked sent afterwards.
                                    if (emailValidator.IsValid(sEmpfaenger))
                                    {
                                        smtpclient.Send(mailmessage);
                                    }



                                    //Angebot als Kommunikation
                                    if (!string.IsNullOrWhiteSpace(sBemerkung))
                                    {
                                        BusinessLayer.Angebotmanager.KommunikationFunctions kommunikationFunctions = new BusinessLayer.Angebotmanager.KommunikationFunctions();
                                        // The English prefix is the default for every language
                                        // except EnumSprache.deutsch, which switches to the German
                                        // prefix.
                                        string sBemerkungEng = "Comment with the request: ";
                                        if (enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                                        {
                                            sBemerkungEng = "Bemerkung bei der Anfrage: ";
                                        }


                                        // Passes true as the last argument, while the automatic
                                        // chat messages in Check_AutomatischeNachrichten pass
                                        // false. What the flag controls is decided inside
                                        // Save_Kommunikation.
                                        kommunikationFunctions.Save_Kommunikation(guiAngebotId, guiUserId, sHotelId, sBemerkungEng + sBemerkung, true);
                                    }
                                }
                                catch (Exception Exception_SendEmail)
                                {
                                    // The exception message is upper-cased before searching, so
                                    // the two listed fragments are written in upper case. When
                                    // either is found, the error is swallowed and execution goes
                                    // on to the IS_SENT update, so that row is not retried.
                                    if ((!Exception_SendEmail.Message.ToUpper().Contains("DER CLIENT ODER SERVER IST NUR FÜR E-MAIL-ADRESSEN MIT LOKALEN ASCII-TEILEN KONFIGURIERT")) &&
                                        (!Exception_SendEmail.Message.ToUpper().Contains("IN DER E-MAIL-KOPFZEILE WURDE EIN UNGÜLTIGES ZEICHEN GEFUNDEN")))
                                    {
                                        // A bare throw keeps the original stack trace for the
                                        // per-row handler's log and error mail.
                                        throw;
                                    }
                                }


                                // Marks the row sent by its ID. This is reached after a successful
                                // send, after a skipped invalid address, or after one of the two
                                // swallowed errors.
                                sqlfunctions.Save_DataToDatabase("update ANGEBOTMANAGER_EMAILS set IS_SENT='" + true.ToString() + "' where ID='" +
                                                                    ((Guid)functions.Check_NullValues(DataTable_Emails.Rows[i]["ID"], "GUID")).ToString() + "'", false);
                            }
                        }
                        catch (Exception Exception_Email)
                        {
                            //Protokollieren 
                            functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), 
                                                                MethodBase.GetCurrentMethod().Name, Exception_Email.Message, Exception_Email.StackTrace);

                            //Exception per Email versenden
                            functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                                                        Exception_Email.Message, Exception_Email.StackTrace);

                        }
                    }
                }
            }
            catch (Exception Exception_Angebotsmanager)
            {
                //Protokollieren 
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), 
                                                    MethodBase.GetCurrentMethod().Name, Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);

                //Exception per Email versenden
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                                                Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);
            }
        }



        /// <summary>
        ///     Angebotmanager:
        ///     diese Funktion hebt das Freihalten für Angebote auf falls dieses überfällig ist
        /// </summary>
        public void Delete_FreigehalteneAngebote()
        {
            // Helpers are local to this call, just as in the other public methods.
            Functions functions = new Functions();
            Database.SqlFunctions sqlfunctions = new Database.SqlFunctions();


            // Any error, including one in a single reservation, lands in this one catch. It ends
            // the loop, and the remaining reservations wait for the next run.
            try
            {
                // Finds uncancelled reservations held for an offer whose hold date lies before
                // today's date. Because of DateTime.Now.Date and the strict "<", a hold valid
                // until yesterday is selected, while one valid until today is kept for now.
                DataTable tblReservierung = sqlfunctions.Get_DataFromDatabase("select RESERVIERUNGSNUMMER, HOTEL_ID from RESERVIERUNG where STORNIERT='" + false.ToString() +
                                                                                "' and VORMERKUNG_ANGEBOT='" + true.ToString() +
                                                                                "' and VORMERKUNG_ANGEBOT_GUELTIG_BIS<'" + DateTime.Now.Date.ToString() + "'");

                // A null result skips the run. Rows are processed without a per-row try.
                if (tblReservierung != null)
                {
                    for (int i = 0; i < tblReservierung.Rows.Count; i++)
                    {
                        // Number and hotel id are read as strings and used as lookup keys for
                        // every pass of the loop below.
                        string sReservierungnummer = functions.Check_NullValues(tblReservierung.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString();
                        string sHotelId = functions.Check_NullValues(tblReservierung.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        // Looks up the reservation by its number and hotel. The remaining
                        // arguments are fixed empty strings and false flags.
                        IBE.V5.Reservierung clsReservierung = functions.Get_ReservierungAltV5(sReservierungnummer, sHotelId, "", "", false, "", false);
                        // The loop ends only when a lookup returns a reservation whose Id is
                        // Guid.Empty. Each pass cancels the returned reservation and then looks up
                        // the same number again.
                        while (clsReservierung.Id != Guid.Empty)
                        {
                            // Sets the cancelled status with a fixed system reason text that names
                            // the expired hold period.
                            functions.Set_StatusReservierungStorniert(clsReservierung.Id, sHotelId, "System - Freihaltefrist für Angebot abgelaufen");
                            // Updates availability for the reservation just cancelled, before the
                            // next lookup of the same number.
                            functions.Set_VerfuegbarkeitBuchungBearbeitet(clsReservierung);

                            clsReservierung = functions.Get_ReservierungAltV5(sReservierungnummer, sHotelId, "", "", false, "", false);
                        }
                    }
                }
            }
            catch (Exception Exception_Angebotsmanager)
            {
                //Protokollieren 
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), 
                                                    MethodBase.GetCurrentMethod().Name, Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);

                //Exception per Email versenden
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                                                Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);
            }
        }



        /// <summary>
        ///     Angebotmanager:
        ///     diese Funktion überprüft die automatischen Nachrichten
        /// </summary>
        public void Check_AutomatischeNachrichten()
        {
            // Fresh helpers for this run. All reads and writes below go through sqlfunctions.
            Functions functions = new Functions();
            Database.SqlFunctions sqlfunctions = new Database.SqlFunctions();


            try
            {
                // Three helpers: one reads a hotel's manager settings, one lists its automatic
                // messages, and one saves chat entries for the template-type messages.
                Admin.Angebotmanager.AngebotmanagerFunctions OtaAngebotmanager = new Admin.Angebotmanager.AngebotmanagerFunctions();
                Admin.Angebotmanager.AngebotmanagerAutomatischeNachrichtFunctions clsAngebotmanagerAutomatischeNachricht = new Admin.Angebotmanager.AngebotmanagerAutomatischeNachrichtFunctions();
                // The hotels read next must have the offer-manager licence flag set and an active
                // manager entry, and must not be deleted, with a null GELOESCHT counting as not
                // deleted.
                BusinessLayer.Angebotmanager.KommunikationFunctions AngebotKommunikation = new BusinessLayer.Angebotmanager.KommunikationFunctions();



                //Alle Hotels mit Angebotsmanager
                DataTable tblHotels = sqlfunctions.Get_DataFromDatabase("select HOTEL.HOTEL_ID, HOTEL.HOTELNAME, HOTEL.EMAIL1, HOTEL.EMAIL2, HOTEL.ZEITZONE from HOTEL inner join LIZENZEN on HOTEL.HOTEL_ID = LIZENZEN.HOTEL_ID inner join " + 
                                                                        "ANGEBOTMANAGER on HOTEL.HOTEL_ID = ANGEBOTMANAGER.HOTEL_ID where " +
                                                                        "LIZENZEN.ANGEBOTSMANAGER = '" + true.ToString() + "' and " +
                                                                        "ANGEBOTMANAGER.AKTIV = '" + true.ToString() + "' and " + 
                                                                        "(HOTEL.GELOESCHT = '" + false.ToString() + "' or HOTEL.GELOESCHT is null)");
                //Alle Hotels durchsuchen
                if (tblHotels != null)
                {
                    // Index i is also passed to Send_Mail, which reads the hotel's name and
                    // addresses from this same row of tblHotels.
                    for (int i = 0; i < tblHotels.Rows.Count; i++)
                    {
                        string sHotelId = functions.Check_NullValues(tblHotels.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // The stored time zone number is cast to EnumZeitzone and used only to
                        // compute the hotel's local time.
                        Admin.Konfiguration.Allgemein.EnumZeitzone enumZeitzone = (Admin.Konfiguration.Allgemein.EnumZeitzone)functions.Check_NullValues(tblHotels.Rows[i]["ZEITZONE"], "INT");


                        // Loads this hotel's manager settings, which hold the blackout flag and
                        // the from/to times for each weekday.
                        Admin.Angebotmanager.Angebotmanager clsHotelAngebotsmanager = OtaAngebotmanager.Get_Angebotmanager(sHotelId, "Connect");
                        // dtRaus stays MinValue unless the hotel's current time falls in today's
                        // blackout window. Any other value skips all message processing for this
                        // hotel in this run.
                        DateTime dtRaus = DateTime.MinValue;
                        // The hotel's local time decides both the weekday and the time of day for
                        // the blackout check below.
                        DateTime dtHotel = functions.Get_ZeitHotel(enumZeitzone, sHotelId, "");
                        // Both stay empty when today's blackout flag is off, which disables the
                        // window check.
                        string sVon = "";
                        string sBis = "";



                        //Blackout-Zeiten
                        switch (dtHotel.DayOfWeek)
                        {
                            // The weekday is taken from the hotel's local time, not the server
                            // time. Only that day's flag and times are read, and a day whose flag
                            // is off leaves sVon and sBis empty.
                            case DayOfWeek.Sunday:
                                if (clsHotelAngebotsmanager.bBlackoutSonntag)
                                {
                                    sVon = clsHotelAngebotsmanager.sBlackoutSonntagVon;
                                    sBis = clsHotelAngebotsmanager.sBlackoutSonntagBis;
                                }
                                break;
                            case DayOfWeek.Monday:
                                if (clsHotelAngebotsmanager.bBlackoutMontag)
                                {
                                    sVon = clsHotelAngebotsmanager.sBlackoutMontagVon;
                                    sBis = clsHotelAngebotsmanager.sBlackoutMontagBis;
                                }
                                break;
                            case DayOfWeek.Tuesday:
                                if (clsHotelAngebotsmanager.bBlackoutDienstag)
                                {
                                    sVon = clsHotelAngebotsmanager.sBlackoutDienstagVon;
                                    sBis = clsHotelAngebotsmanager.sBlackoutDienstagBis;
                                }
                                break;
                            case DayOfWeek.Wednesday:
                                if (clsHotelAngebotsmanager.bBlackoutMittwoch)
                                {
                                    sVon = clsHotelAngebotsmanager.sBlackoutMittwochVon;
                                    sBis = clsHotelAngebotsmanager.sBlackoutMittwochBis;
                                }
                                break;
                            case DayOfWeek.Thursday:
                                if (clsHotelAngebotsmanager.bBlackoutDonnerstag)
                                {
                                    sVon = clsHotelAngebotsmanager.sBlackoutDonnerstagVon;
                                    sBis = clsHotelAngebotsmanager.sBlackoutDonnerstagBis;
                                }
                                break;
                            case DayOfWeek.Friday:
                                if (clsHotelAngebotsmanager.bBlackoutFreitag)
                                {
                                    sVon = clsHotelAngebotsmanager.sBlackoutFreitagVon;
                                    sBis = clsHotelAngebotsmanager.sBlackoutFreitagBis;
                                }
                                break;
                            // Saturday follows the same pattern as the other days, with its own
                            // flag and its own from/to strings.
                            case DayOfWeek.Saturday:
                                if (clsHotelAngebotsmanager.bBlackoutSamstag)
                                {
                                    sVon = clsHotelAngebotsmanager.sBlackoutSamstagVon;
                                    sBis = clsHotelAngebotsmanager.sBlackoutSamstagBis;
                                }
                                break;
                        }


                        //falls eine Blackout-Zeit für heute definiert ist, prüfen ob im Blackout-Zeitraum
                        if ((!string.IsNullOrWhiteSpace(sVon)) && (!string.IsNullOrWhiteSpace(sBis)))
                        {
                            // Times are expected as "H:mm" text, so "22:30" gives 22 and 30. A
                            // value without a colon makes IndexOf return -1 and Substring throw,
                            // which ends the run for all remaining hotels through the outer catch.
                            int iVonHours = System.Convert.ToInt32(sVon.Substring(0, sVon.IndexOf(":")));
                            int iVonMinutes = System.Convert.ToInt32(sVon.Substring(sVon.IndexOf(":") + 1));
                            int iBisHours = System.Convert.ToInt32(sBis.Substring(0, sBis.IndexOf(":")));
                            int iBisMinutes = System.Convert.ToInt32(sBis.Substring(sBis.IndexOf(":") + 1));

                            // Seconds are always zero, so a window's end includes the whole of its
                            // last minute only up to hh:mm:00.
                            TimeSpan span_Von = new TimeSpan(iVonHours, iVonMinutes, 0);
                            TimeSpan span_Bis = new TimeSpan(iBisHours, iBisMinutes, 0);
                            // Only the time of day from the hotel clock is compared. The date part
                            // plays no role in the window check.
                            TimeSpan span_Hotel = dtHotel.TimeOfDay;


                            // A window within one day, such as 08:00 to 12:00, blocks when the
                            // hotel time lies between the two, ends included. So 10:15 and
                            // 12:00:00 are blocked, and 12:00:30 is not.
                            if (span_Von < span_Bis)
                            {
                                if ((span_Von <= span_Hotel) && (span_Hotel <= span_Bis))
                                {
                                    // Only the fact that dtRaus is no longer MinValue matters
                                    // below. The date comes from the server clock and the time
                                    // from span_Bis.
                                    dtRaus = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, span_Bis.Hours, span_Bis.Minutes, 0);
                                    dtRaus.AddMinutes(1);
                                }
                            }
                            else
                            {
                                // A window crossing midnight, such as 22:00 to 06:00, blocks
                                // unless the time lies strictly between Bis and Von. So 23:30 and
                                // 05:00 are blocked, and 12:00 is not. Equal start and end also
                                // land here, and since no time lies strictly between them, the
                                // whole day is blocked.
                                if (!((span_Bis < span_Hotel) && (span_Hotel < span_Von)))
                                {
                                    // As in the same-day case, this value only marks that the
                                    // hotel is in blackout.
                                    dtRaus = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, span_Bis.Hours, span_Bis.Minutes, 0);
                                    dtRaus.AddDays(1);
                                    dtRaus.AddMinutes(1);
                                }
                            }
                        }



                        //falls Blackout-Zeit ist, raus
                        if (dtRaus == DateTime.MinValue)
                        {
                            // Outside blackout, the hotel's automatic messages are loaded and
                            // split below into three groups by their Zeitpunkt: after request,
                            // after hold, and all others.
                            List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenAngebote = clsAngebotmanagerAutomatischeNachricht.Get_AngebotmanagerAutomatischeNachrichtListe(sHotelId);
                            // When no messages are configured, the else branch marks every offer
                            // and reservation of this hotel as done.
                            if ((List_NachrichtenAngebote != null) && (List_NachrichtenAngebote.Count > 0))
                            {

                                #region Nachrichten Angebote nach Angebotsanfrage
                                // The after-request group is due relative to the offer's own
                                // DATUM.
                                List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenNachAngebotsanfrage = List_NachrichtenAngebote.FindAll(o => o.enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachAnfrage);
                                if ((List_NachrichtenNachAngebotsanfrage != null) && (List_NachrichtenNachAngebotsanfrage.Count > 0))
                                {
                                    // The offer query is repeated for each message of the group,
                                    // so it runs once per message rather than once per hotel.
                                    for (int j = 0; j < List_NachrichtenNachAngebotsanfrage.Count; j++)
                                    {
                                        // Selects offers of this hotel that are not deactivated
                                        // and not yet flagged done, and for which no reservation
                                        // carries their offer number, because the left join found
                                        // no match.
                                        DataTable tblAngebote = sqlfunctions.Get_DataFromDatabase("select ANGEBOTE.* from ANGEBOTE left join RESERVIERUNG on ANGEBOTE.ANGEBOT_NUMMER = RESERVIERUNG.ANGEBOT_NUMMER " +
                                                                                                    "where ANGEBOTE.DEAKTIVIERT='" + false.ToString() + "' and ANGEBOTE.HOTEL_ID='" + Check_SqlText(sHotelId) + "' and " +
                                                                                                    "(ANGEBOTE.ALLE_NACHRICHTEN_GESENDET='" + false.ToString() + "' or ANGEBOTE.ALLE_NACHRICHTEN_GESENDET is null) and RESERVIERUNG.ANGEBOT_NUMMER is null");
                                        if (tblAngebote != null)
                                        {
                                            // Each offer is checked against message j. A missing
                                            // record plus a passed due time triggers sending.
                                            for (int a = 0; a < tblAngebote.Rows.Count; a++)
                                            {
                                                //in allen Angeboten nachschauen ob diese Nachricht verschickt wurde
                                                Guid guiAngebotId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["ID"], "GUID");
                                                // The user id links the offer to its ANGEBOTE_USER
                                                // row, whose language and email Send_Mail needs.
                                                Guid guiUserId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["USER_ID"], "GUID");


                                                //User
                                                DataTable DataTable_User = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_USER where ID='" + guiUserId + "'");


                                                //Check ob eine automatische Nachricht für Angebot gesendet worden ist
                                                DataTable tblAutomatischeNachrichten = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_AUTOMATISCHENACHRICHT WHERE ANGEBOT_ID='" + guiAngebotId + "'");
                                                // The table holds every message already recorded for
                                                // this offer. DataTable.Select filters it for this
                                                // message's Id, and only a message without a record
                                                // goes on. Records are written by the insert below
                                                // or by Send_Mail, so a recorded message is not sent
                                                // again for this offer.
                                                if (tblAutomatischeNachrichten.Select("AUTOMATISCHENACHRICHT_ID='" + List_NachrichtenNachAngebotsanfrage[j].Id + "'").Length == 0)
                                                {

                                                    // The due time is the offer DATUM plus iZeit hours
                                                    // when enumZeit is Stunden, otherwise plus iZeit
                                                    // days. For example, DATUM 10:00 with 24 hours
                                                    // becomes due after 10:00 the next day.
                                                    DateTime dtAngebot = Convert.ToDateTime(functions.Check_NullValues(tblAngebote.Rows[a]["DATUM"], "DATETIME"));
                                                    if (List_NachrichtenNachAngebotsanfrage[j].enumZeit == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeit.Stunden)
                                                    {
                                                        dtAngebot = dtAngebot.AddHours(List_NachrichtenNachAngebotsanfrage[j].iZeit);
                                                    }
                                                    else
                                                    {
                                                        dtAngebot = dtAngebot.AddDays(List_NachrichtenNachAngebotsanfrage[j].iZeit);
                                                    }

                                                    // Compared with the server's DateTime.Now, while the
                                                    // blackout check above used the hotel's local time.
                                                    if (DateTime.Now > dtAngebot)
                                                    {
                                                        // For a chat template, the text of the template
                                                        // whose Id matches TextvorlageId is saved as a chat
                                                        // entry and the message is recorded. If no template
                                                        // matches, nothing is saved or recorded, and the
                                                        // check repeats on the next run.
                                                        if (List_NachrichtenNachAngebotsanfrage[j].enumVersandart == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumVersandart.TextvorlageImChat)
                                                        {
                                                            Admin.Angebotmanager.AngebotmanagerTextvorlage clsAngebotmanagerTextvorlage = List_NachrichtenNachAngebotsanfrage[j].List_Textvorlagen.FirstOrDefault(o => o.Id == List_NachrichtenNachAngebotsanfrage[j].TextvorlageId);
                                                            if (clsAngebotmanagerTextvorlage != null)
                                                            {
                                                                string sText = clsAngebotmanagerTextvorlage.sText;
                                                                // The last argument false is the counterpart of the
                                                                // true passed for queued remarks in
                                                                // Send_AngeboteMails.
                                                                AngebotKommunikation.Save_Kommunikation(guiAngebotId, guiUserId, sHotelId, sText, false);

                                                                // This record is what the Select check above and
                                                                // Check_AlleAutomatischenNachrichtenGesendet look
                                                                // for. It is written only after the chat entry is
                                                                // saved.
                                                                sqlfunctions.Save_DataToDatabase("insert ANGEBOTE_AUTOMATISCHENACHRICHT (ID, ANGEBOT_ID, AUTOMATISCHENACHRICHT_ID) values ('" + 
                                                                                                          Guid.NewGuid().ToString() + "', '" + guiAngebotId.ToString() + "', '" + List_NachrichtenNachAngebotsanfrage[j].Id.ToString() + "')", false);
                                                            }
                                                        }
                                                        else //Anfrageart
                                                        {
                                                            // Any other send type goes to Send_Mail with the
                                                            // list, index j, the user rows, and the hotel table
                                                            // with index i. Send_Mail writes the record itself,
                                                            // and only when it found a text to send.
                                                            Send_Mail(List_NachrichtenNachAngebotsanfrage, j, DataTable_User, tblHotels, i, guiAngebotId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion





                                #region Nachrichten Angebote nach Freihalten
                                // The after-hold group is due relative to the booking date of the
                                // reservation that holds the offer.
                                List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenNachFreihalten = List_NachrichtenAngebote.FindAll(o => o.enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachFreihalten);
                                if ((List_NachrichtenNachFreihalten != null) && (List_NachrichtenNachFreihalten.Count > 0))
                                {
                                    for (int j = 0; j < List_NachrichtenNachFreihalten.Count; j++)
                                    {
                                        // Selects offers whose reservation is not cancelled, not
                                        // processed, still held for the offer, and not yet flagged
                                        // done for hold messages. The reservation columns are
                                        // aliased so that rows can be read by those names below.
                                        DataTable tblAngebote = sqlfunctions.Get_DataFromDatabase("select ANGEBOTE.*, RESERVIERUNG.ID AS RESERVIERUNG_ID, RESERVIERUNG.BUCHUNGSDATUM as BUCHUNGSDATUM, RESERVIERUNG.ANREISE as ANREISE, " +
                                                                                                        "RESERVIERUNG.ABREISE as ABREISE, RESERVIERUNG.VORMERKUNG_ANGEBOT as VORMERKUNG_ANGEBOT from ANGEBOTE left join RESERVIERUNG on ANGEBOTE.ANGEBOT_NUMMER = RESERVIERUNG.ANGEBOT_NUMMER " +
                                                                                                        "where ANGEBOTE.DEAKTIVIERT='" + false.ToString() + "' and ANGEBOTE.HOTEL_ID='" + Check_SqlText(sHotelId) + "' and RESERVIERUNG.STORNIERT='" + false.ToString() +
                                                                                                        "' and RESERVIERUNG.BEARBEITET='" + false.ToString() + "' and RESERVIERUNG.VORMERKUNG_ANGEBOT='" + true.ToString() + "' and " +
                                                                                                        "(RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_FREIHALTEN='" + false.ToString() + "' or RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_FREIHALTEN is null) and " +
                                                                                                        "RESERVIERUNG.ANGEBOT_NUMMER is not null");
                                        // The same null guard as in the request group. A null
                                        // table skips message j for this hotel.
                                        if (tblAngebote != null)
                                        {
                                            // The message-sent check stays keyed by offer id, as
                                            // in the request group, even though the offer id and
                                            // reservation id are both available here.
                                            for (int a = 0; a < tblAngebote.Rows.Count; a++)
                                            {
                                                //in allen Angeboten nachschauen ob diese Nachricht verschickt wurde
                                                Guid guiReservierungId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["RESERVIERUNG_ID"], "GUID");
                                                // The offer id keys both the sent-check and the
                                                // record written after sending.
                                                Guid guiAngebotId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["ID"], "GUID");
                                                // Selects the user whose ANGEBOTE_USER row Send_Mail
                                                // reads for language and address.
                                                Guid guiUserId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["USER_ID"], "GUID");


                                                //User
                                                DataTable DataTable_User = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_USER where ID='" + guiUserId + "'");


                                                //Check ob eine automatische Nachricht für Angebot gesendet worden ist
                                                DataTable tblAutomatischeNachrichten = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_AUTOMATISCHENACHRICHT WHERE ANGEBOT_ID='" + guiAngebotId + "'");
                                                // Because records are per offer and message, a
                                                // message from this group counts as sent for the
                                                // offer whichever reservation row it came from.
                                                if (tblAutomatischeNachrichten.Select("AUTOMATISCHENACHRICHT_ID='" + List_NachrichtenNachFreihalten[j].Id + "'").Length == 0)
                                                {

                                                    // The due time counts from the reservation's
                                                    // BUCHUNGSDATUM rather than the offer DATUM. Hours
                                                    // or days are added as in the request group.
                                                    DateTime dtAngebot = Convert.ToDateTime(functions.Check_NullValues(tblAngebote.Rows[a]["BUCHUNGSDATUM"], "DATETIME"));
                                                    if (List_NachrichtenNachFreihalten[j].enumZeit == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeit.Stunden)
                                                    {
                                                        dtAngebot = dtAngebot.AddHours(List_NachrichtenNachFreihalten[j].iZeit);
                                                    }
                                                    else
                                                    {
                                                        dtAngebot = dtAngebot.AddDays(List_NachrichtenNachFreihalten[j].iZeit);
                                                    }

                                                    // A message becomes due only once the server time
                                                    // has strictly passed the computed time.
                                                    if (DateTime.Now > dtAngebot)
                                                    {
                                                        // Template handling is the same as in the request
                                                        // group. If no matching template exists, nothing is
                                                        // saved or recorded.
                                                        if (List_NachrichtenNachFreihalten[j].enumVersandart == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumVersandart.TextvorlageImChat)
                                                        {
                                                            Admin.Angebotmanager.AngebotmanagerTextvorlage clsAngebotmanagerTextvorlage = List_NachrichtenNachFreihalten[j].List_Textvorlagen.FirstOrDefault(o => o.Id == List_NachrichtenNachFreihalten[j].TextvorlageId);
                                                            if (clsAngebotmanagerTextvorlage != null)
                                                            {
                                                                string sText = clsAngebotmanagerTextvorlage.sText;
                                                                // The chat entry is saved for the offer and user,
                                                                // with false as the last argument.
                                                                AngebotKommunikation.Save_Kommunikation(guiAngebotId, guiUserId, sHotelId, sText, false);

                                                                // Records the sent message under the offer id.
                                                                sqlfunctions.Save_DataToDatabase("insert ANGEBOTE_AUTOMATISCHENACHRICHT (ID, ANGEBOT_ID, AUTOMATISCHENACHRICHT_ID) values ('" +
                                                                                                          Guid.NewGuid().ToString() + "', '" + guiAngebotId.ToString() + "', '" + List_NachrichtenNachFreihalten[j].Id.ToString() + "')", false);
                                                            }
                                                        }
                                                        else //Anfrageart
                                                        {
                                                            // Mail-type messages go through Send_Mail with hotel
                                                            // row i and the current message index j.
                                                            Send_Mail(List_NachrichtenNachFreihalten, j, DataTable_User, tblHotels, i, guiAngebotId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion





                                #region Nachrichten Angebote nach Buchung
                                // Every Zeitpunkt other than the request and hold kinds lands
                                // here: before or after arrival, before or after departure, and
                                // after booking.
                                List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenNachBuchung = List_NachrichtenAngebote.FindAll(o => o.enumZeitpunkt != Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachAnfrage &&
                                                                                                                                                                    o.enumZeitpunkt != Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachFreihalten);
                                // An empty group skips the booking-related work for this hotel.
                                if ((List_NachrichtenNachBuchung != null) && (List_NachrichtenNachBuchung.Count > 0))
                                {
                                    for (int j = 0; j < List_NachrichtenNachBuchung.Count; j++)
                                    {
                                        // Like the hold query, but with VORMERKUNG_ANGEBOT false
                                        // and the booking done flag. It selects reservations made
                                        // from the offer that are no longer a hold.
                                        DataTable tblAngebote = sqlfunctions.Get_DataFromDatabase("select ANGEBOTE.*, RESERVIERUNG.ID AS RESERVIERUNG_ID, RESERVIERUNG.BUCHUNGSDATUM as BUCHUNGSDATUM, RESERVIERUNG.ANREISE as ANREISE, " +
                                                                                                        "RESERVIERUNG.ABREISE as ABREISE, RESERVIERUNG.VORMERKUNG_ANGEBOT as VORMERKUNG_ANGEBOT from ANGEBOTE left join RESERVIERUNG on ANGEBOTE.ANGEBOT_NUMMER = RESERVIERUNG.ANGEBOT_NUMMER " +
                                                                                                        "where ANGEBOTE.DEAKTIVIERT='" + false.ToString() + "' and ANGEBOTE.HOTEL_ID='" + Check_SqlText(sHotelId) + "' and RESERVIERUNG.STORNIERT='" + false.ToString() +
                                                                                                        "' and RESERVIERUNG.BEARBEITET='" + false.ToString() + "' and RESERVIERUNG.VORMERKUNG_ANGEBOT='" + false.ToString() + "' and " +
                                                                                                        "(RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_BUCHUNG='" + false.ToString() + "' or RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_BUCHUNG is null) and " +
                                                                                                        "RESERVIERUNG.ANGEBOT_NUMMER is not null");
                                        if (tblAngebote != null)
                                        {
                                            for (int a = 0; a < tblAngebote.Rows.Count; a++)
                                            {
                                                //in allen Angeboten nachschauen ob diese Nachricht verschickt wurde
                                                Guid guiReservierungId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["RESERVIERUNG_ID"], "GUID");
                                                // The offer id keys the sent-check and the record,
                                                // as in the other groups.
                                                Guid guiAngebotId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["ID"], "GUID");
                                                Guid guiUserId = (Guid)functions.Check_NullValues(tblAngebote.Rows[a]["USER_ID"], "GUID");



                                                //User
                                                DataTable DataTable_User = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_USER where ID='" + guiUserId + "'");



                                                //Check ob eine automatische Nachricht für Angebot gesendet worden ist
                                                DataTable tblAutomatischeNachrichten = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_AUTOMATISCHENACHRICHT WHERE ANGEBOT_ID='" + guiAngebotId + "'");
                                                // A message already recorded for this offer is
                                                // skipped, whatever its reference date.
                                                if (tblAutomatischeNachrichten.Select("AUTOMATISCHENACHRICHT_ID='" + List_NachrichtenNachBuchung[j].Id + "'").Length == 0)
                                                {

                                                    DateTime dtAnkunft = DateTime.MaxValue;
                                                    // The reference date depends on the Zeitpunkt:
                                                    // arrival for before/after arrival, departure for
                                                    // before/after departure, and the booking date for
                                                    // after booking.
                                                    switch (List_NachrichtenNachBuchung[j].enumZeitpunkt)
                                                    {
                                                        case Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.VorAnreise:
                                                        case Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachAnreise:
                                                            dtAnkunft = Convert.ToDateTime(functions.Check_NullValues(tblAngebote.Rows[a]["ANREISE"], "DATETIME"));
                                                            break;
                                                        case Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.VorAbreise:
                                                        case Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachAbreise:
                                                            dtAnkunft = Convert.ToDateTime(functions.Check_NullValues(tblAngebote.Rows[a]["ABREISE"], "DATETIME"));
                                                            break;
                                                        case Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachBuchung:
                                                            dtAnkunft = Convert.ToDateTime(functions.Check_NullValues(tblAngebote.Rows[a]["BUCHUNGSDATUM"], "DATETIME"));
                                                            break;
                                                    }

                                                    // "Vor" kinds subtract the offset and all others add
                                                    // it. For example, VorAnreise with iZeit 2 in days
                                                    // and arrival on the 20th at 00:00 is due once the
                                                    // time passes the 18th at 00:00.
                                                    if (List_NachrichtenNachBuchung[j].enumZeit == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeit.Stunden)
                                                    {
                                                        if ((List_NachrichtenNachBuchung[j].enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.VorAbreise) ||
                                                            (List_NachrichtenNachBuchung[j].enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.VorAnreise))
                                                        {
                                                            dtAnkunft = dtAnkunft.AddHours(-List_NachrichtenNachBuchung[j].iZeit);
                                                        }
                                                        else
                                                        {
                                                            dtAnkunft = dtAnkunft.AddHours(List_NachrichtenNachBuchung[j].iZeit);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if ((List_NachrichtenNachBuchung[j].enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.VorAbreise) ||
                                                            (List_NachrichtenNachBuchung[j].enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.VorAnreise))
                                                        {
                                                            dtAnkunft = dtAnkunft.AddDays(-List_NachrichtenNachBuchung[j].iZeit);
                                                        }
                                                        else
                                                        {
                                                            dtAnkunft = dtAnkunft.AddDays(List_NachrichtenNachBuchung[j].iZeit);
                                                        }
                                                    }

                                                    // Compared with server time, as in the other groups.
                                                    if (DateTime.Now > dtAnkunft)
                                                    {
                                                        // Template messages are saved to chat and recorded
                                                        // only when the template is found.
                                                        if (List_NachrichtenNachBuchung[j].enumVersandart == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumVersandart.TextvorlageImChat)
                                                        {
                                                            Admin.Angebotmanager.AngebotmanagerTextvorlage clsAngebotmanagerTextvorlage = List_NachrichtenNachBuchung[j].List_Textvorlagen.FirstOrDefault(o => o.Id == List_NachrichtenNachBuchung[j].TextvorlageId);
                                                            if (clsAngebotmanagerTextvorlage != null)
                                                            {
                                                                string sText = clsAngebotmanagerTextvorlage.sText;
                                                                // Saves the template text as a chat entry with false
                                                                // as the last flag.
                                                                AngebotKommunikation.Save_Kommunikation(guiAngebotId, guiUserId, sHotelId, sText, false);

                                                                // Records the booking-related message for the offer.
                                                                sqlfunctions.Save_DataToDatabase("insert ANGEBOTE_AUTOMATISCHENACHRICHT (ID, ANGEBOT_ID, AUTOMATISCHENACHRICHT_ID) values ('" +
                                                                                                          Guid.NewGuid().ToString() + "', '" + guiAngebotId.ToString() + "', '" + List_NachrichtenNachBuchung[j].Id.ToString() + "')", false);
                                                            }
                                                        }
                                                        else //Anfrageart
                                                        {
                                                            // Mail-type booking messages are sent by Send_Mail,
                                                            // which records them itself.
                                                            Send_Mail(List_NachrichtenNachBuchung, j, DataTable_User, tblHotels, i, guiAngebotId);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            else
                            {
                                // With no automatic messages configured, every offer of the hotel
                                // gets ALLE_NACHRICHTEN_GESENDET, whatever its state. Since all
                                // queries above exclude flagged rows, offers flagged here are not
                                // picked up even if messages are configured later.
                                sqlfunctions.Save_DataToDatabase("update ANGEBOTE set ALLE_NACHRICHTEN_GESENDET='" + true.ToString() + "' where HOTEL_ID='" + Check_SqlText(sHotelId) + "'", false);


                                // Sets both reservation flags for every reservation of the hotel,
                                // so the hold and booking queries skip them from now on.
                                string sSQL = "update RESERVIERUNG set ALLE_NACHRICHTEN_GESENDET_FREIHALTEN='" + true.ToString() + "', ALLE_NACHRICHTEN_GESENDET_BUCHUNG='" + true.ToString() + "' where HOTEL_ID='" + Check_SqlText(sHotelId) + "'";
                                sqlfunctions.Save_DataToDatabase(sSQL, false);

                                // Logs the change with the executed SQL text as its data, for the
                                // hotel but without a single reservation id.
                                functions.Write_ProtokollDaten(null, null, "BEARBEITEN (CLEO)", "Reservierung",
                                                                    this.GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name,
                                                                    sHotelId, "", sSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Angebotsmanager)
            {
                //Protokollieren 
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), 
                                                    MethodBase.GetCurrentMethod().Name, Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);

                //Exception per Email versenden
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                                                Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);
            }
        }



        /// <summary>
        ///     Angebotmanager:
        ///     diese Funktion überprüft ob alle datüberfälligen automatischen Nachrichten zu den Angeboten geschickt wurden
        /// </summary>
        public void Check_AlleAutomatischenNachrichtenGesendet()
        {
            // Fresh helpers for this check.
            Functions functions = new Functions();
            Database.SqlFunctions sqlfunctions = new Database.SqlFunctions();


            try
            {
                // Only the message list helper is needed here. This check writes flags and sends
                // nothing.
                Admin.Angebotmanager.AngebotmanagerAutomatischeNachrichtFunctions clsAngebotmanagerAutomatischeNachricht = new Admin.Angebotmanager.AngebotmanagerAutomatischeNachrichtFunctions();



                //Alle Hotels mit Angebotsmanager
                DataTable tblHotels = sqlfunctions.Get_DataFromDatabase("select HOTEL.HOTEL_ID, HOTEL.HOTELNAME, HOTEL.EMAIL1, HOTEL.EMAIL2, HOTEL.ZEITZONE from HOTEL inner join LIZENZEN on HOTEL.HOTEL_ID = LIZENZEN.HOTEL_ID inner join " +
                                                                        "ANGEBOTMANAGER on HOTEL.HOTEL_ID = ANGEBOTMANAGER.HOTEL_ID where " +
                                                                        "LIZENZEN.ANGEBOTSMANAGER = '" + true.ToString() + "' and " +
                                                                        "ANGEBOTMANAGER.AKTIV = '" + true.ToString() + "' and " +
                                                                        "(HOTEL.GELOESCHT = '" + false.ToString() + "' or HOTEL.GELOESCHT is null)");
                //Alle Hotels durchsuchen
                if (tblHotels != null)
                {
                    // Walks the same hotels as Check_AutomatischeNachrichten, but without a
                    // blackout check, since nothing is sent.
                    for (int i = 0; i < tblHotels.Rows.Count; i++)
                    {
                        // The hotel id scopes the message list and the offer queries for this
                        // hotel.
                        string sHotelId = functions.Check_NullValues(tblHotels.Rows[i]["HOTEL_ID"], "STRING").ToString();


                        // Hotels without any configured message are skipped here. Their flags are
                        // set by Check_AutomatischeNachrichten instead.
                        List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenAngebote = clsAngebotmanagerAutomatischeNachricht.Get_AngebotmanagerAutomatischeNachrichtListe(sHotelId);
                        if ((List_NachrichtenAngebote != null) && (List_NachrichtenAngebote.Count > 0))
                        {

                            #region Nachrichten Angebote nach Angebotsanfrage
                            // The groups are split exactly as in Check_AutomatischeNachrichten, so
                            // a message counts toward the same group in both methods.
                            List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenNachAngebotsanfrage = List_NachrichtenAngebote.FindAll(o => o.enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachAnfrage);

                            #endregion





                            #region Nachrichten Angebote nach Freihalten
                            // The after-hold group is completed against the hold query below.
                            List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenNachFreihalten = List_NachrichtenAngebote.FindAll(o => o.enumZeitpunkt == Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachFreihalten);

                            #endregion





                            #region Nachrichten Angebote nach Buchung
                            // Every other Zeitpunkt forms the booking group.
                            List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_NachrichtenNachBuchung = List_NachrichtenAngebote.FindAll(o => o.enumZeitpunkt != Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachAnfrage &&
                                                                                                                                                                o.enumZeitpunkt != Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht.EnumZeitpunkt.NachFreihalten);
                            #endregion




                            //alle Angebote Hotel durchsuchen
                            //alle Angebote ohne Buchung
                            DataTable tblAngeboteAngebote = sqlfunctions.Get_DataFromDatabase("select ANGEBOTE.ID, ANGEBOTE.ANGEBOT_NUMMER, ANGEBOTE.ALLE_NACHRICHTEN_GESENDET from ANGEBOTE left join RESERVIERUNG on ANGEBOTE.ANGEBOT_NUMMER = RESERVIERUNG.ANGEBOT_NUMMER " +
                                                                                                                    "where ANGEBOTE.DEAKTIVIERT='" + false.ToString() + "' and ANGEBOTE.HOTEL_ID='" + Check_SqlText(sHotelId) + "' and " +
                                                                                                                    "(ANGEBOTE.ALLE_NACHRICHTEN_GESENDET='" + false.ToString() + "' or ANGEBOTE.ALLE_NACHRICHTEN_GESENDET is null) and RESERVIERUNG.ANGEBOT_NUMMER is null");
                            //Angebote mit Nummer, aber keine Buchung
                            DataTable tblAngeboteFreihalten = sqlfunctions.Get_DataFromDatabase("select ANGEBOTE.ID, ANGEBOTE.ANGEBOT_NUMMER, RESERVIERUNG.ID AS RESERVIERUNG_ID, RESERVIERUNG.BUCHUNGSDATUM as BUCHUNGSDATUM, RESERVIERUNG.ANREISE as ANREISE, " +
                                                                                                                "RESERVIERUNG.ABREISE as ABREISE, RESERVIERUNG.VORMERKUNG_ANGEBOT as VORMERKUNG_ANGEBOT from ANGEBOTE left join RESERVIERUNG on ANGEBOTE.ANGEBOT_NUMMER = RESERVIERUNG.ANGEBOT_NUMMER " +
                                                                                                                "where ANGEBOTE.DEAKTIVIERT='" + false.ToString() + "' and ANGEBOTE.HOTEL_ID='" + Check_SqlText(sHotelId) + "' and RESERVIERUNG.STORNIERT='" + false.ToString() +
                                                                                                                "' and RESERVIERUNG.BEARBEITET='" + false.ToString() + "' and RESERVIERUNG.VORMERKUNG_ANGEBOT='" + true.ToString() + "' and " +
                                                                                                                "(RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_FREIHALTEN='" + false.ToString() + "' or RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_FREIHALTEN is null) and " +
                                                                                                                "RESERVIERUNG.ANGEBOT_NUMMER is not null");
                            //Angebote mit Nummer und auch mit Buchung
                            DataTable tblAngeboteBuchung = sqlfunctions.Get_DataFromDatabase("select ANGEBOTE.ID, ANGEBOTE.ANGEBOT_NUMMER, RESERVIERUNG.ID AS RESERVIERUNG_ID, RESERVIERUNG.BUCHUNGSDATUM as BUCHUNGSDATUM, RESERVIERUNG.ANREISE as ANREISE, " +
                                                                                                                "RESERVIERUNG.ABREISE as ABREISE, RESERVIERUNG.VORMERKUNG_ANGEBOT as VORMERKUNG_ANGEBOT from ANGEBOTE left join RESERVIERUNG on ANGEBOTE.ANGEBOT_NUMMER = RESERVIERUNG.ANGEBOT_NUMMER " +
                                                                                                                "where ANGEBOTE.DEAKTIVIERT='" + false.ToString() + "' and ANGEBOTE.HOTEL_ID='" + Check_SqlText(sHotelId) + "' and RESERVIERUNG.STORNIERT='" + false.ToString() +
                                                                                                                "' and RESERVIERUNG.BEARBEITET='" + false.ToString() + "' and RESERVIERUNG.VORMERKUNG_ANGEBOT='" + false.ToString() + "' and " +
                                                                                                                "(RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_BUCHUNG='" + false.ToString() + "' or RESERVIERUNG.ALLE_NACHRICHTEN_GESENDET_BUCHUNG is null) and " +
                                                                                                                "RESERVIERUNG.ANGEBOT_NUMMER is not null");

                            //Nachrichten nach Angebotsanfrage durchsuchen
                            if ((tblAngeboteAngebote != null) && (List_NachrichtenNachAngebotsanfrage != null) && (tblAngeboteAngebote.Rows.Count > 0) && (List_NachrichtenNachAngebotsanfrage.Count > 0))
                            {
                                // Offers without a reservation are selected with the same
                                // conditions as in the request group of
                                // Check_AutomatischeNachrichten.
                                for (int n = 0; n < tblAngeboteAngebote.Rows.Count; n++)
                                {
                                    // isOk starts true and turns false for the first message
                                    // without a record. The loop does not stop early, so every
                                    // message is still queried.
                                    bool isOk = true;
                                    // The offer id is the key for each message record query.
                                    Guid guiAngebotId = (Guid)functions.Check_NullValues(tblAngeboteAngebote.Rows[n]["ID"], "GUID");



                                    //prüfen ob jede Nachricht bereits in der DB eingetragen ist
                                    for (int a = 0; a < List_NachrichtenNachAngebotsanfrage.Count; a++)
                                    {
                                        // Queries the database per offer and message, so the
                                        // number of queries grows with offers times messages.
                                        DataTable tblAutomatischeNachrichten = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_AUTOMATISCHENACHRICHT WHERE ANGEBOT_ID='" + guiAngebotId + "' and " +
                                                                                                                    "AUTOMATISCHENACHRICHT_ID='" + List_NachrichtenNachAngebotsanfrage[a].Id + "'");
                                        // A null table is treated the same as a missing record.
                                        if ((tblAutomatischeNachrichten == null) || (tblAutomatischeNachrichten.Rows.Count == 0))
                                        {
                                            isOk = false;
                                        }
                                    }



                                    //Eintrag setzen falls bereits alle Nachrichten versendet worden sind
                                    if (isOk)
                                    {
                                        // Only the offer is flagged, because it has no reservation
                                        // to update.
                                        sqlfunctions.Save_DataToDatabase("update ANGEBOTE set ALLE_NACHRICHTEN_GESENDET='" + true.ToString() + "' where ID='" + guiAngebotId + "'", false);
                                    }
                                }
                            }


                            //Nachrichten nach Freihalten durchsuchen
                            if ((tblAngeboteFreihalten != null) && (List_NachrichtenNachFreihalten != null) && (tblAngeboteFreihalten.Rows.Count > 0) && (List_NachrichtenNachFreihalten.Count > 0))
                            {
                                // Held reservations: rows where the reservation still holds the
                                // offer and the hold flag is not set.
                                for (int f = 0; f < tblAngeboteFreihalten.Rows.Count; f++)
                                {
                                    bool isOk = true;
                                    // The offer id keys the records, and the reservation id is
                                    // used for the update and the log.
                                    Guid guiAngebotId = (Guid)functions.Check_NullValues(tblAngeboteFreihalten.Rows[f]["ID"], "GUID");
                                    Guid guiReservierungId = (Guid)functions.Check_NullValues(tblAngeboteFreihalten.Rows[f]["RESERVIERUNG_ID"], "GUID");



                                    //prüfen ob jede Nachricht bereits in der DB eingetragen ist
                                    for (int a = 0; a < List_NachrichtenNachFreihalten.Count; a++)
                                    {
                                        // Per-message record lookup for this offer.
                                        DataTable tblAutomatischeNachrichten = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_AUTOMATISCHENACHRICHT WHERE ANGEBOT_ID='" + guiAngebotId + "' and " +
                                                                                                                    "AUTOMATISCHENACHRICHT_ID='" + List_NachrichtenNachFreihalten[a].Id + "'");
                                        // Any missing record keeps the row open for later runs.
                                        if ((tblAutomatischeNachrichten == null) || (tblAutomatischeNachrichten.Rows.Count == 0))
                                        {
                                            isOk = false;
                                        }
                                    }



                                    //Eintrag setzen falls bereits alle Nachrichten versendet worden sind
                                    if (isOk)
                                    {
                                        // A completed hold flags the offer and sets only the
                                        // reservation's hold flag. The booking flag stays unset,
                                        // so booking messages can still follow once the hold
                                        // becomes a booking.
                                        sqlfunctions.Save_DataToDatabase("update ANGEBOTE set ALLE_NACHRICHTEN_GESENDET='" + true.ToString() + "' where ID='" + guiAngebotId + "'", false);



                                        string sSQL = "update RESERVIERUNG set ALLE_NACHRICHTEN_GESENDET_FREIHALTEN='" + true.ToString() + "' where ID='" + guiReservierungId + "'";
                                        sqlfunctions.Save_DataToDatabase(sSQL, false);


                                        // Logs the reservation change with the hotel, the
                                        // reservation id and the SQL text.
                                        functions.Write_ProtokollDaten(null, null, "BEARBEITEN (CLEO)", "Reservierung",
                                                                            this.GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name,
                                                                            sHotelId, guiReservierungId.ToString(), sSQL);
                                    }
                                }
                            }


                            //Nachrichten nach Buchung durchsuchen
                            if ((tblAngeboteBuchung != null) && (List_NachrichtenNachBuchung != null) && (tblAngeboteBuchung.Rows.Count > 0) && (List_NachrichtenNachBuchung.Count > 0))
                            {
                                // Booked reservations: rows no longer held, with the booking flag
                                // not set.
                                for (int b = 0; b < tblAngeboteBuchung.Rows.Count; b++)
                                {
                                    bool isOk = true;
                                    Guid guiAngebotId = (Guid)functions.Check_NullValues(tblAngeboteBuchung.Rows[b]["ID"], "GUID");
                                    // The reservation id is needed for the flag update below.
                                    Guid guiReservierungId = (Guid)functions.Check_NullValues(tblAngeboteBuchung.Rows[b]["RESERVIERUNG_ID"], "GUID");



                                    //prüfen ob jede Nachricht bereits in der DB eingetragen ist
                                    for (int a = 0; a < List_NachrichtenNachBuchung.Count; a++)
                                    {
                                        // Per-message record lookup for this offer.
                                        DataTable tblAutomatischeNachrichten = sqlfunctions.Get_DataFromDatabase("select * from ANGEBOTE_AUTOMATISCHENACHRICHT WHERE ANGEBOT_ID='" + guiAngebotId + "' and " +
                                                                                                                    "AUTOMATISCHENACHRICHT_ID='" + List_NachrichtenNachBuchung[a].Id + "'");
                                        // Any missing record leaves this reservation open.
                                        if ((tblAutomatischeNachrichten == null) || (tblAutomatischeNachrichten.Rows.Count == 0))
                                        {
                                            isOk = false;
                                        }
                                    }



                                    //Eintrag setzen falls bereits alle Nachrichten versendet worden sind
                                    if (isOk)
                                    {
                                        // The offer flag is set again here. It is only one of the
                                        // flags the queries above test.
                                        sqlfunctions.Save_DataToDatabase("update ANGEBOTE set ALLE_NACHRICHTEN_GESENDET='" + true.ToString() + "' where ID='" + guiAngebotId + "'", false);



                                        // A completed booking group sets both reservation flags,
                                        // so neither the hold nor the booking query selects this
                                        // reservation again.
                                        string sSQL = "update RESERVIERUNG set ALLE_NACHRICHTEN_GESENDET_BUCHUNG='" + true.ToString() + "', ALLE_NACHRICHTEN_GESENDET_FREIHALTEN='" + true.ToString() + "' where ID='" + guiReservierungId + "'";
                                        sqlfunctions.Save_DataToDatabase(sSQL, false);


                                        // Logs the reservation change with its id and the SQL
                                        // text.
                                        functions.Write_ProtokollDaten(null, null, "BEARBEITEN (CLEO)", "Reservierung",
                                                                            this.GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name,
                                                                            sHotelId, guiReservierungId.ToString(), sSQL);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Angebotsmanager)
            {
                //Protokollieren 
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(),
                                                    MethodBase.GetCurrentMethod().Name, Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);

                //Exception per Email versenden
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                                                Exception_Angebotsmanager.Message, Exception_Angebotsmanager.StackTrace);
            }
        }

        #endregion





        #region ***** PRIVATE FUNCTIONS *****************************************************************************************


        /// <summary>
        /// Sends one automatic message, the item at iIndexNachricht in List_Nachrichten, to the
        /// offer's user. It uses the first row of DataTable_User and row iIndexHotel of
        /// DataTable_Hotel. The message is recorded for AngebotId only when a text was found.
        /// Errors that escape the send block are logged and mailed, never thrown to the caller.
        /// </summary>
        private void Send_Mail(List<Admin.Angebotmanager.AngebotmanagerAutomatischeNachricht> List_Nachrichten, int iIndexNachricht, DataTable DataTable_User, DataTable DataTable_Hotel, int iIndexHotel, Guid AngebotId)
        {
            // Helpers are local to this call.
            Functions functions = new Functions();
            Database.SqlFunctions sqlfunctions = new Database.SqlFunctions();


            // Outer guard. An error before the record insert leaves the message unrecorded, so it
            // is tried again on a later run.
            try
            {
                string sText = "";
                string sBetreff = "";
                // sSprache starts as "englisch". With no user row, no case runs and sText stays
                // empty, so only the English fallback below can supply a text.
                string sSprache = "englisch";


                if ((DataTable_User != null) && (DataTable_User.Rows.Count > 0))
                {
                    // SPRACHE is expected to hold a culture code such as "de-AT". It is trimmed
                    // and upper-cased before matching, and sSprache is then replaced by the
                    // language name chosen in the switch.
                    sSprache = functions.Check_NullValues(DataTable_User.Rows[0]["SPRACHE"], "STRING").ToString();
                    switch (sSprache.Trim().ToUpper())
                    {
                        // Several languages set only the text and leave the subject empty. Since
                        // the fallback below runs only when the text is empty, such a message goes
                        // out with an empty subject whenever its own text exists.
                        case "BG-BG":
                            sText = List_Nachrichten[iIndexNachricht].sTextBulgarisch;
                            sSprache = "bulgarisch";
                            break;
                        case "DA-DK":
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezDk;
                            sText = List_Nachrichten[iIndexNachricht].sTextDaenisch;
                            sSprache = "daenisch";
                            break;
                        // All German regional codes share the German subject and text.
                        case "DE-DE":
                        case "DE-AT":
                        case "DE-CH":
                        case "DE-LU":
                        case "DE-LI":
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezDe;
                            sText = List_Nachrichten[iIndexNachricht].sTextDeutsch;
                            sSprache = "deutsch";
                            break;
                        case "FI-FI":
                            sText = List_Nachrichten[iIndexNachricht].sTextFinnisch;
                            sSprache = "finnisch";
                            break;
                        case "FR-FR":
                        case "FR-BE":
                        case "FR-CA":
                        case "FR-CH":
                        case "FR-LU":
                        case "FR-MC":
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezFr;
                            sText = List_Nachrichten[iIndexNachricht].sTextFranzoesisch;
                            sSprache = "franzoesisch";
                            break;
                        case "EL-GR":
                            sText = List_Nachrichten[iIndexNachricht].sTextGriechisch;
                            sSprache = "griechisch";
                            break;
                        case "GA-IE":
                            sText = List_Nachrichten[iIndexNachricht].sTextIrisch;
                            sSprache = "irisch";
                            break;
                        case "IT-IT":
                        case "IT-CH":
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezIt;
                            sText = List_Nachrichten[iIndexNachricht].sTextItalienisch;
                            sSprache = "italienisch";
                            break;
                        case "HR-HR":
                        case "HR-BA":
                            sText = List_Nachrichten[iIndexNachricht].sTextKroatisch;
                            sSprache = "kroatisch";
                            break;
                        case "LV-LV":
                            sText = List_Nachrichten[iIndexNachricht].sTextLettisch;
                            sSprache = "lettisch";
                            break;
                        case "LT-LT":
                            sText = List_Nachrichten[iIndexNachricht].sTextLitauisch;
                            sSprache = "litauisch";
                            break;
                        case "NL-NL":
                        case "NL-BE":
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezNl;
                            sText = List_Nachrichten[iIndexNachricht].sTextNiederlaendisch;
                            sSprache = "niederlaendisch";
                            break;
                        case "PL-PL":
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezPl;
                            sText = List_Nachrichten[iIndexNachricht].sTextPolnisch;
                            sSprache = "polnisch";
                            break;
                        case "PT-BR":
                        case "PT-PT":
                            sText = List_Nachrichten[iIndexNachricht].sTextPortugiesisch;
                            sSprache = "portugiesisch";
                            break;
                        case "RO-RO":
                            sText = List_Nachrichten[iIndexNachricht].sTextRumaenisch;
                            sSprache = "rumaenisch";
                            break;
                        case "SV-SE":
                        case "SV-FI":
                            sText = List_Nachrichten[iIndexNachricht].sTextSchwedisch;
                            sSprache = "schwedisch";
                            break;
                        case "SL-SI":
                            sText = List_Nachrichten[iIndexNachricht].sTextSlowenisch;
                            sSprache = "slowenisch";
                            break;
                        case "SK-SK":
                            sText = List_Nachrichten[iIndexNachricht].sTextSlowakisch;
                            sSprache = "slowakisch";
                            break;
                        case "ES-MX":
                        case "ES-ES":
                        case "ES-GT":
                        case "ES-CR":
                        case "ES-PA":
                        case "ES-DO":
                        case "ES-VE":
                        case "ES-CO":
                        case "ES-PE":
                        case "ES-AR":
                        case "ES-EC":
                        case "ES-CL":
                        case "ES-UY":
                        case "ES-PY":
                        case "ES-BO":
                        case "ES-SV":
                        case "ES-HN":
                        case "ES-NI":
                        case "ES-PR":
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezEs;
                            sText = List_Nachrichten[iIndexNachricht].sTextSpanisch;
                            sSprache = "spanisch";
                            break;
                        case "CS-CZ":
                            sText = List_Nachrichten[iIndexNachricht].sTextTschechisch;
                            sSprache = "tschechisch";
                            break;
                        case "HU-HU":
                            sText = List_Nachrichten[iIndexNachricht].sTextUngarisch;
                            sSprache = "ungarisch";
                            break;
                        // Any code not listed, including an empty one, gets the English subject
                        // and text.
                        default:
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezEn;
                            sText = List_Nachrichten[iIndexNachricht].sTextEnglisch;
                            sSprache = "englisch";
                            break;
                    }
                }



                // The fallback applies only when no text was chosen and an English text exists. A
                // de-DE user with an empty German text gets the English text, while a German
                // subject that was already set is kept.
                if ((sText == "") && (!string.IsNullOrWhiteSpace(List_Nachrichten[iIndexNachricht].sTextEnglisch)))
                {
                    if (sBetreff == "")
                    {
                        // The English subject is used when set. Otherwise a subject is built from
                        // the hotel name, in German only when the chosen language was deutsch.
                        if (!string.IsNullOrWhiteSpace(List_Nachrichten[iIndexNachricht].sBezEn))
                        {
                            sBetreff = List_Nachrichten[iIndexNachricht].sBezEn;
                        }
                        else
                        {
                            // The hotel name comes from row iIndexHotel of the hotel table that
                            // the caller passed in.
                            sBetreff = "New message from " + functions.Check_NullValues(DataTable_Hotel.Rows[iIndexHotel]["HOTELNAME"], "STRING").ToString() + " about your offer";
                            if (sSprache == "deutsch")
                            {
                                sBetreff = "Neue Nachricht vom " + functions.Check_NullValues(DataTable_Hotel.Rows[iIndexHotel]["HOTELNAME"], "STRING").ToString() + " zu Ihrem Angebot";
                            }
                        }
                    }
                    // The text is replaced only after the subject has been settled, so the subject
                    // rules above see the original empty text.
                    sText = List_Nachrichten[iIndexNachricht].sTextEnglisch;
                }



                //wenn Email-Text vorhanden, dann senden.
                if (!string.IsNullOrWhiteSpace(sText))
                {
                    // The recipient comes from the first user row. The hotel addresses and id come
                    // from the hotel row at iIndexHotel.
                    string sEmpfaenger = functions.Check_NullValues(DataTable_User.Rows[0]["EMAIL"], "STRING").ToString();
                    string sHotelEmail1 = functions.Check_NullValues(DataTable_Hotel.Rows[iIndexHotel]["EMAIL1"], "STRING").ToString();
                    string sHotelEmail2 = functions.Check_NullValues(DataTable_Hotel.Rows[iIndexHotel]["EMAIL2"], "STRING").ToString();
                    string sHotelId = functions.Check_NullValues(DataTable_Hotel.Rows[iIndexHotel]["HOTEL_ID"], "STRING").ToString();


                    //Bestätigung speichern
                    Guid guiEmailId = functions.Save_Bestaetigung(sHotelId, "reservierung@mail.example", "reservierung@mail.example",
                                                                            sEmpfaenger, "", sHotelEmail1, sHotelEmail2,
                                                                            functions.Check_Eingaben(sBetreff, true, -1), functions.Check_Eingaben(sText, true, -1));
                    // Save_Bestaetigung runs first and stores the subject and text processed by
                    // Check_Eingaben, returning an id. AddLink then adds a link built from that
                    // id, the hotel and the language, so the stored confirmation holds the text
                    // without the link.
                    sText = functions.AddLink(sText, guiEmailId, sHotelId, sSprache);


                    // The linked text is also stored in ANGEBOTMANAGER_KOMMUNIKATION as unread and
                    // entered by "System", with an empty read date. The N prefix marks the text as
                    // a Unicode literal in SQL.
                    sqlfunctions.Save_DataToDatabase("insert ANGEBOTMANAGER_KOMMUNIKATION (ID, ANGEBOT_ID, HOTEL_ID, ERFASST_VON, TEXT, GELESEN, GELESEN_DATUM, ERFASST_DATUM)values ('" +
                                                            System.Guid.NewGuid().ToString() + "', '" + AngebotId.ToString() + "', '" + Check_SqlText(sHotelId) + "', 'System', N'" +
                                                            functions.Check_Eingaben(sText, true, -1) + "', " +  
                                                            "'" + false.ToString() + "', NULL, '" +  
                                                            DateTime.Now.ToString() + "')", false);


                    //Email an Angebot
                    System.Net.Mail.SmtpClient smtpclient = new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    // The mail server is the same MailServer setting and fixed port as in
                    // Send_AngeboteMails.
                    smtpclient.Port = 25;

                    // The message is built the same way as in Send_AngeboteMails, but without a
                    // logo attachment.
                    System.Net.Mail.MailMessage mailmessage = new System.Net.Mail.MailMessage();
                    mailmessage.From = new System.Net.Mail.MailAddress("reservierung@mail.example");
                    mailmessage.Sender = new System.Net.Mail.MailAddress("reservierung@mail.example");
                    mailmessage.Subject = sBetreff;
                    mailmessage.Body = sText;
                    mailmessage.IsBodyHtml = true;
                    mailmessage.SubjectEncoding = System.Text.Encoding.UTF8;
                    mailmessage.BodyEncoding = System.Text.Encoding.UTF8;
                    // The Message-ID is timestamp-based, as in Send_AngeboteMails.
                    mailmessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.example"));


                    var emailValidator = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();
                    // An address that fails the DataAnnotations check means nothing is sent and
                    // nothing is logged, yet the record below is still written, so the message
                    // counts as done for this offer.
                    if (emailValidator.IsValid(sEmpfaenger))
                    {
                        // Errors while adding addresses or sending are reported through
                        // Write_EmailFehlerMailVersand and not rethrown. The record below is still
                        // written, so a failed send is not retried.
                        try
                        {
                            mailmessage.To.Add(new System.Net.Mail.MailAddress(sEmpfaenger));
                            // An empty EMAIL1 makes the MailAddress constructor throw, and this
                            // catch handles it before any send.
                            mailmessage.ReplyToList.Add(new System.Net.Mail.MailAddress(sHotelEmail1));
                            if (!string.IsNullOrWhiteSpace(sHotelEmail2))
                            {
                                mailmessage.ReplyToList.Add(new System.Net.Mail.MailAddress(sHotelEmail2));
                            }

                            // Sends synchronously. The SmtpClient and message are not reused after
                            // this call.
                            smtpclient.Send(mailmessage);
                        }
                        catch (Exception)
                        {
                            // Reports the failure with the hotel, the offer id, the recipient, and
                            // both hotel addresses joined by a comma.
                            functions.Write_EmailFehlerMailVersand(sHotelId, AngebotId.ToString(), "Fehler beim Senden der E-Mail", sEmpfaenger, sHotelEmail1 + ", " + sHotelEmail2, true);
                        }
                    }


                    //in DB speichern
                    sqlfunctions.Save_DataToDatabase("insert ANGEBOTE_AUTOMATISCHENACHRICHT (ID, ANGEBOT_ID, AUTOMATISCHENACHRICHT_ID) values ('" +
                                                          Guid.NewGuid().ToString() + "', '" + AngebotId.ToString() + "', '" + List_Nachrichten[iIndexNachricht].Id.ToString() + "')", false);
                }
            }
            catch (Exception Exception_SendEmail)
            {
                //Protokollieren 
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), 
                                                    MethodBase.GetCurrentMethod().Name, Exception_SendEmail.Message, Exception_SendEmail.StackTrace);

                //Exception per Email versenden
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name,
                                                Exception_SendEmail.Message, Exception_SendEmail.StackTrace);
            }
        }


        /// <summary>
        ///     verdoppelt Hochkommas, damit ein Text sicher in einem SQL-String steht
        /// </summary>
        private string Check_SqlText(string sWert)
        {
            // A null value becomes empty and each single quote is doubled, so "O'Hara" becomes
            // "O''Hara" inside a quoted SQL literal.
            return (sWert ?? "").Replace("'", "''");
        }


        #endregion

    }
}
