/*
 * Stores and loads the chat messages exchanged between a hotel and a guest about one offer, and
 * emails the other side whenever a message is saved. Save_Kommunikation inserts the row, marks the
 * opposite side's messages as read when the hotel writes, and then calls Send_Email. Send_Email
 * works out the recipient, language and greeting from the hotel and user tables, builds the body
 * through Create_Bestaetigung (falling back to Get_StandardVorlage), stores it as a confirmation
 * and sends it over SMTP. Get_Kommunikation and Set_KommunikationGelesen share the ERFASST_VON
 * values "Gast" and "Hotel" to tell the two sides apart. Errors are logged through
 * Functions.Write_ProtokollFehler and mostly swallowed, so callers get empty or partial results
 * rather than exceptions.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Reflection;
using System.Text;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public class KommunikationFunctions
    {
        public KommunikationFunctions()
        {

        }

        #region E-Mail
        /// <summary>
        /// Loads the stored body of a sent notification from EMAIL_LOG by its id. If the query
        /// fails or finds no row, the returned object carries only Id and sHotelId, with sEmail
        /// left at its default.
        /// </summary>
        public KommunikationEmail Get_Email(Guid EmailId, string sHotelId)
        {
            var sqlFunctions = new Database.SqlFunctions();
            var myFunctions = new Functions();
            var myKommunikationEmail = new KommunikationEmail();
            myKommunikationEmail.Id = EmailId;
            myKommunikationEmail.sHotelId = sHotelId;

            try
            {
                var myDataTable = sqlFunctions.Get_DataFromDatabase("select BESTAETIGUNG from EMAIL_LOG where ID='" + EmailId + "'");

                if (myDataTable != null)
                {
                    for (var x = 0; x < myDataTable.Rows.Count; x++)
                    {
                        // Each row overwrites sEmail, so with several rows the last one wins;
                        // doubled single quotes are collapsed back to one, e.g. "it''s" becomes
                        // "it's".
                        myKommunikationEmail.sEmail = myFunctions.Check_NullValues(myDataTable.Rows[x]["BESTAETIGUNG"], "STRING").ToString().Replace("''", "'");
                    }
                }
            }

            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return myKommunikationEmail;
        }
        #endregion

        #region Kommunikation

        /// <summary>
        /// Returns every message of one offer for one hotel, oldest first by ERFASST_DATUM. On an
        /// exception, the rows already added are still returned, so the list can be partial.
        /// </summary>
        public List<Kommunikation> Get_Kommunikation(Guid AngebotId, string sHotelId, bool bGast)
        {
            var sqlFunctions = new Database.SqlFunctions();
            var myFunctions = new Functions();
            var myKommunikation_List = new List<Kommunikation>();

            try
            {
                //setzen der Kommunikation als gelesen
                if (bGast)
                {
                    // When the guest opens the chat, the hotel's unread messages are marked read
                    // before loading, so the returned GELESEN values already reflect this visit.
                    Set_KommunikationGelesen(AngebotId, sHotelId, bGast);
                }

                var myDataTable = sqlFunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_KOMMUNIKATION where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true) + "' and ANGEBOT_ID='" + AngebotId + "' order by ERFASST_DATUM");

                if (myDataTable != null)
                {
                    for (var x = 0; x < myDataTable.Rows.Count; x++)
                    {
                        // Null database values are mapped by Check_NullValues according to the
                        // type tag, so an unread message can still carry a converted GELESEN_DATUM
                        // rather than null.
                        myKommunikation_List.Add(new Kommunikation
                        {
                            Id = (Guid)myFunctions.Check_NullValues(myDataTable.Rows[x]["ID"], "GUID"),
                            AngebotId = (Guid)myFunctions.Check_NullValues(myDataTable.Rows[x]["ANGEBOT_ID"], "GUID"),
                            sHotelId = sHotelId,
                            sGesendetVon = myFunctions.Check_NullValues(myDataTable.Rows[x]["ERFASST_VON"], "STRING").ToString(),
                            sText = myFunctions.Check_NullValues(myDataTable.Rows[x]["TEXT"], "STRING").ToString(),
                            bGelesen = Convert.ToBoolean(myFunctions.Check_NullValues(myDataTable.Rows[x]["GELESEN"], "BOOL")),
                            DateTime_Gelesen = Convert.ToDateTime(myFunctions.Check_NullValues(myDataTable.Rows[x]["GELESEN_DATUM"], "DATETIME")),
                            DateTime_Gesendet = Convert.ToDateTime(myFunctions.Check_NullValues(myDataTable.Rows[x]["ERFASST_DATUM"], "DATETIME"))
                        });
                    }
                }
            }

            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return myKommunikation_List;
        }

        /// <summary>
        /// Inserts one new message, sent by the guest when bGast is true and by the hotel
        /// otherwise, and then notifies the other side by email. It returns null if anything fails
        /// before the object is built. Failures inside Send_Email are logged there and do not
        /// change the result.
        /// </summary>
        public Kommunikation Save_Kommunikation(Guid AngebotId, Guid UserId, string sHotelId, string sText, bool bGast)
        {
            var sqlFunctions = new Database.SqlFunctions();
            var myFunctions = new Functions();
            Kommunikation myKommunikation = null;

            try
            {
                var KommunikationId = Guid.NewGuid();
                var myDateTime = DateTime.Now;

                // This sender label is what Set_KommunikationGelesen filters on: "Gast" for the
                // guest, and anything else counts as the hotel.
                var myUser = "Hotel";

                // A guest writing does not mark anything read. A hotel reply marks all unread
                // guest messages of this offer as read first.
                if (bGast) {
                    myUser = "Gast";
                }

                else
                {
                    //setzen der Kommunikation als gelesen
                    Set_KommunikationGelesen(AngebotId, sHotelId, bGast);
                }

                // Single quotes in the hotel id and text are doubled to stay inside the SQL
                // literals. The N prefix keeps the text as Unicode. A new message always starts
                // unread, with a NULL read date.
                var mySQL = "insert ANGEBOTMANAGER_KOMMUNIKATION (ID, ANGEBOT_ID, HOTEL_ID, ERFASST_VON, TEXT, GELESEN, GELESEN_DATUM, ERFASST_DATUM)" +
                    "values ('" + KommunikationId + "', '" + AngebotId + "', '" + (sHotelId ?? "").Replace("'", "''") + "', '" + myUser + "', N'" + (sText ?? "").Replace("'", "''") + "', '" + false + "', NULL, '" + myDateTime + "')";

                sqlFunctions.Save_DataToDatabase(mySQL, false);
                
                // The returned object mirrors the inserted row. DateTime.MinValue stands in for
                // the NULL read date.
                myKommunikation = new Kommunikation
                {
                    Id = KommunikationId,
                    AngebotId = AngebotId,
                    sHotelId = sHotelId,
                    sGesendetVon = myUser,
                    sText = sText,
                    bGelesen = false,
                    DateTime_Gelesen = DateTime.MinValue,
                    DateTime_Gesendet = myDateTime
                };

                // Runs only after the insert succeeded. The UserId identifies the guest user whose
                // data fills the greeting or recipient.
                Send_Email(sHotelId, AngebotId, UserId, bGast);
            }

            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Null when the insert or object creation threw, because the exception is caught and
            // only logged.
            return myKommunikation;
        }

        /// <summary>
        /// Builds and sends the notification for a new chat message to the side that did not write
        /// it. When bGast is true the hotel's EMAIL1 receives it; otherwise the guest user's EMAIL
        /// does. Nothing is sent when no recipient address is found or it fails
        /// EmailAddressAttribute validation.
        /// </summary>
        private void Send_Email(string sHotelId, Guid AngebotId, Guid UserId, bool bGast)
        {
            var myFunctions = new Functions();
            var sqlFunctions = new Database.SqlFunctions();

            try
            {
                //Hotelvariablen laden
                var myAllgemeinFunctions = new AllgemeinFunctions();
                // The hotel's general settings supply the address block for the template and the
                // EMAIL2 copy address for the stored confirmation.
                var myAllgemein = myAllgemeinFunctions.Get_Allgemein(sHotelId);

                //Hotelinformationen
                var myHotelDatatable = sqlFunctions.Get_DataFromDatabase("select EMAIL1, LOGO_DATEINAME, HOTELNAME, SPRACHE, ANSPRECHPARTNER from HOTEL where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true) + "'");

                //Benutzerinformationen
                var mySQL = "select EMAIL, ANREDE, VORNAME, NACHNAME, SPRACHE from ANGEBOTE_USER where ID='" + UserId + "' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true) + "'";
                // The user row is filtered by both UserId and hotel, so a user of another hotel
                // yields an empty table and default greeting values.
                var myUserDatatable = sqlFunctions.Get_DataFromDatabase(mySQL);

                //Logo
                var sLogo = "";

                // The logo file name is read for both directions, since the hotel's logo is
                // embedded either way.
                if (myHotelDatatable != null && myHotelDatatable.Rows.Count > 0)
                {
                    sLogo = myFunctions.Check_NullValues(myHotelDatatable.Rows[0]["LOGO_DATEINAME"], "STRING").ToString();
                }

                var sEmpfaenger = "";
                var sEmpfaenger_empty = "";
                var sAnsprechpartner = "";

                // Defaults apply when the relevant row is missing: English and no salutation,
                // which later yields the English subject and template.
                var sSprache = "en";

                var myAllgemeinSprache = Allgemein.EnumSprache.englisch;
                var myAllgemeinAnrede = EnumAnrede.KeineAngabe;

                // Guest wrote: the hotel is the recipient, and its contact person is greeted in
                // the hotel's configured language.
                if (bGast)
                {
                    if (myHotelDatatable != null && myHotelDatatable.Rows.Count > 0)
                    {
                        sEmpfaenger = myFunctions.Check_NullValues(myHotelDatatable.Rows[0]["EMAIL1"], "STRING").ToString();
                        myAllgemeinSprache = (Allgemein.EnumSprache)myFunctions.Check_NullValues(myHotelDatatable.Rows[0]["SPRACHE"], "INT");
                        sAnsprechpartner = myFunctions.Check_NullValues(myHotelDatatable.Rows[0]["ANSPRECHPARTNER"], "STRING").ToString();
                    }

                    //Benutzer (wichtig für die Anrede in der E-Mail-Bestätigung)
                    if (myUserDatatable != null && myUserDatatable.Rows.Count > 0)
                    {
                        // The guest's first and last name are read here.
                        var sVorname = myFunctions.Check_NullValues(myUserDatatable.Rows[0]["VORNAME"], "STRING").ToString();
                        var sNachname = myFunctions.Check_NullValues(myUserDatatable.Rows[0]["NACHNAME"], "STRING").ToString();

                        if (!string.IsNullOrWhiteSpace(sVorname)) { sEmpfaenger_empty += sVorname + " "; }
                        if (!string.IsNullOrWhiteSpace(sNachname)) { sEmpfaenger_empty += sNachname; }

                        // The German or English prefix is added only when a user row exists.
                        // Without it, sSprache stays "en" and the greeting is the bare contact
                        // name.
                        if (myAllgemeinSprache == Allgemein.EnumSprache.deutsch)
                        {
                            sSprache = "de";
                            sAnsprechpartner = "Sehr geehrte/r " + sAnsprechpartner;
                        }

                        else
                        {
                            sAnsprechpartner = "Dear Mr./Mrs. " + sAnsprechpartner;
                        }
                    }
                }

                else
                {
                    var sNachname = "";
                    var sVorname = "";

                    if (myUserDatatable != null && myUserDatatable.Rows.Count > 0)
                    {
                        // Hotel wrote: the guest is the recipient. The language comes from the
                        // user's SPRACHE string rather than the hotel's numeric setting.
                        sEmpfaenger = myFunctions.Check_NullValues(myUserDatatable.Rows[0]["EMAIL"], "STRING").ToString();
                        sNachname = myFunctions.Check_NullValues(myUserDatatable.Rows[0]["NACHNAME"], "STRING").ToString();
                        sVorname = myFunctions.Check_NullValues(myUserDatatable.Rows[0]["VORNAME"], "STRING").ToString();

                        // ANREDE selects the salutation. Any value other than Frau or Herr keeps
                        // the first-plus-last-name form.
                        myAllgemeinAnrede = (EnumAnrede)myFunctions.Check_NullValues(myUserDatatable.Rows[0]["ANREDE"], "INT");
                        sSprache = myFunctions.Check_NullValues(myUserDatatable.Rows[0]["SPRACHE"], "STRING").ToString();
                    }

                    if (myHotelDatatable != null && myHotelDatatable.Rows.Count > 0)
                    {
                        sEmpfaenger_empty = myFunctions.Check_NullValues(myHotelDatatable.Rows[0]["HOTELNAME"], "STRING").ToString();
                    }

                    sAnsprechpartner = "Dear " + sVorname + sNachname;

                    if (myAllgemeinAnrede == EnumAnrede.Frau)
                    {
                        sAnsprechpartner = "Dear Mrs. " + sNachname;
                    }

                    else if (myAllgemeinAnrede == EnumAnrede.Herr)
                    {
                        sAnsprechpartner = "Dear Mr. " + sNachname;
                    }

                    // The check is a substring test on the upper-cased value, so "de" and "de-DE"
                    // both give German. For example, ANREDE Herr with last name N yields "Sehr
                    // geehrter Herr N".
                    if (sSprache.ToUpper().Contains("DE"))
                    {
                        sAnsprechpartner = "Sehr geehrte*r " + sVorname + sNachname;

                        if (myAllgemeinAnrede == EnumAnrede.Frau)
                        {
                            sAnsprechpartner = "Sehr geehrte Frau " + sNachname;
                        }

                        else if (myAllgemeinAnrede == EnumAnrede.Herr)
                        {
                            sAnsprechpartner = "Sehr geehrter Herr " + sNachname;
                        }
                    }
                }

                // The subject is German unless the language lacks "DE", so the default "en" gives
                // "New message in the chat".
                var sSubject = "Neue Nachricht im Chat";

                if (!sSprache.ToUpper().Contains("DE"))
                {
                    sSubject = "New message in the chat";
                }

                // Set by Create_Bestaetigung when the template contains the logo placeholder. The
                // attachment below is added whenever the logo file exists, independent of this
                // flag.
                var bLogo = false;

                //Zusammenstellung des Textes für die Benachrichtigungsmail
                var sText = Create_Bestaetigung(ref bLogo, sHotelId, sSprache, AngebotId, UserId, bGast, myAllgemein, sAnsprechpartner);

                //speichern der Bestätigung
                var BestaetigungId = myFunctions.Save_Bestaetigung(sHotelId, "reservierung@booking-portal.example", "reservierung@booking-portal.example", sEmpfaenger, myAllgemein.sEmail2, "reservierung@booking-portal.example", "", myFunctions.Check_Eingaben(sSubject, true), myFunctions.Check_Eingaben(sText, true));

                //Anhangen des Links aus dem Typ
                sText = myFunctions.AddLink(sText, BestaetigungId, sHotelId, sSprache);

                //Email-Empfänger überprüfen
                if (sEmpfaenger != "")
                {
                    // The SMTP host comes from the MailServer app setting, with the port fixed at
                    // 25.
                    var mySmtpClient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"])
                    {
                        Port = 25
                    };

                    // The body is HTML, and both subject and body are encoded as UTF-8 so umlauts
                    // in German text survive.
                    var myMailMessage = new MailMessage()
                    {
                        From = new MailAddress("reservierung@booking-portal.example"),
                        Sender = new MailAddress("reservierung@booking-portal.example"),
                        Subject = sSubject,
                        Body = sText,
                        IsBodyHtml = true,
                        SubjectEncoding = Encoding.UTF8,
                        BodyEncoding = Encoding.UTF8
                    };

                    //selbst gewählte ID der gesendeten E-Mail
                    myMailMessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.booking-portal.example"));
                    // The same address is used for the validity check below. An address
                    // MailAddress cannot parse throws here and is logged by the outer catch.
                    myMailMessage.To.Add(sEmpfaenger);

                    //wenn Antwort an abweichende E-Mail, dann diese hier anfügen
                    myMailMessage.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));

                    //Bilder werden in die E-Mail eingebettet
                    var strPath = @"D:\Images\" + sHotelId + @"\Logo\" + sLogo;

                    // The logo is attached inline with ContentId "Logo", which matches the
                    // cid:Logo image reference that Create_Bestaetigung puts into the template.
                    if (System.IO.File.Exists(strPath))
                    {
                        var Attachment = new Attachment(strPath);

                        Attachment.ContentDisposition.Inline = true;
                        Attachment.ContentDisposition.DispositionType = "inline";
                        Attachment.ContentId = "Logo";
                        Attachment.ContentType.Name = System.IO.Path.GetFileName(strPath);

                        // The media type is derived from the text after the last dot, e.g.
                        // "logo.Jpeg" gives "JPEG" and image/jpeg. A name without a dot uses the
                        // whole upper-cased name and falls to the default.
                        switch (sLogo.Substring(sLogo.LastIndexOf(".") + 1).Trim().ToUpper())
                        {
                            case "JPG":
                            case "JPEG":
                                Attachment.ContentType.MediaType = "image/jpeg";

                                break;

                            case "GIF":
                                Attachment.ContentType.MediaType = "image/gif";

                                break;

                            case "TIF":
                                Attachment.ContentType.MediaType = "image/tiff";

                                break;

                            case "PNG":
                                Attachment.ContentType.MediaType = "image/png";

                                break;

                            default:
                                // Any other extension, including a name without one, is sent as
                                // image/png.
                                Attachment.ContentType.MediaType = "image/png";

                                break;
                        }

                        myMailMessage.Attachments.Add(Attachment);
                    }

                    //Überprüfung ob die E-Mailadresse gültig ist
                    var aEmailAddressAttribute = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();

                    // An invalid address skips sending without logging a failure, but the message
                    // and client are still disposed below.
                    if (aEmailAddressAttribute.IsValid(sEmpfaenger))
                    {
                        try
                        {
                            mySmtpClient.Send(myMailMessage);
                        }

                        catch (Exception)
                        {
                            // A send failure is recorded separately from the general error log.
                            // The recipient goes into the guest or hotel slot depending on bGast.
                            myFunctions.Write_EmailFehlerMailVersand(sHotelId, AngebotId.ToString(), "Fehler beim Senden der E-Mail", bGast ? sEmpfaenger : "", bGast ? "" : sEmpfaenger, bGast);
                        }
                    }

                    // Disposing the message also releases the attachment's open logo file.
                    myMailMessage.Dispose();
                    mySmtpClient.Dispose();
                }
            }

            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region Create

        /// <summary>
        /// Returns the HTML body for a chat notification. It uses the hotel's CHAT template in the
        /// requested language, then that template in English, then the built-in default.
        /// sEmpfaenger holds the greeting text, not an address. Exceptions are logged and rethrown,
        /// so Send_Email's catch ends the notification.
        /// </summary>
        private string Create_Bestaetigung(
            ref bool bLogo,
            string sHotelId,
            string sSprache,
            Guid AngebotId,
            Guid UserId,
            bool bGast,
            Allgemein Allgemein_Temp,
            string sEmpfaenger
        )
        {
            var myFunctions = new Functions();
            var sqlFunctions = new Database.SqlFunctions();

            try
            {
                var sHTML = "";
                var myEditor = Admin.Angebotmanager.EnumEditor.TextEditor;

                //Laden aller Vorlagen
                var myDataTable = sqlFunctions.Get_DataFromDatabase("select * from ANGEBOTMANAGER_BESTAETIGUNG where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true) + "' and TYP='CHAT'");

                // Every CHAT row is evaluated and each one overwrites sHTML and myEditor, so the
                // last row decides both the text and the link style.
                for (var x = 0; x < myDataTable.Rows.Count; x++)
                {
                    sHTML = myFunctions.Get_Bestaetigung(myDataTable, x, sSprache, sHotelId);
                    // The editor type of the template decides below whether the chat placeholder
                    // becomes a full anchor or a bare URL.
                    myEditor = (Admin.Angebotmanager.EnumEditor)myFunctions.Check_NullValues(myDataTable.Rows[x]["ENUM_EDITOR"], "INT");

                    //falls es nichts in der gewählten Sprache gibt
                    if (sHTML == "")
                    {
                        // This is an English fallback within the same template row when the
                        // requested language yields an empty string.
                        sHTML = myFunctions.Get_Bestaetigung(myDataTable, x, "EN", sHotelId);
                    }
                }

                //falls es immernoch nichts gibt
                if (sHTML == "")
                {
                    // The built-in template is used only when no row produced any text.
                    sHTML = Get_StandardVorlage(sSprache, sHotelId);
                }

                // Recorded before replacement, because the placeholder is gone once it has been
                // substituted.
                if (sHTML.Contains("{=Logo}"))
                {
                    bLogo = true;
                }

                //neue Nachricht
                var sNeueNachricht = "To the chat";

                // The link caption follows the same "DE" substring rule as the subject.
                if (sSprache.ToUpper().Contains("DE"))
                {
                    sNeueNachricht = "Zum Chat";
                }

                //Inhalt
                sHTML = sHTML.Replace("{=Briefanrede}", WebUtility.HtmlEncode(sEmpfaenger));

                //Text
                sHTML = sHTML.Replace("{=Hotelname}", WebUtility.HtmlEncode(Allgemein_Temp.sHotelname));
                // All hotel data is HTML-encoded before insertion, since the body is sent as HTML.
                // Postcode and city are joined with one space.
                sHTML = sHTML.Replace("{=StrasseHausnummerHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sStrasse));
                sHTML = sHTML.Replace("{=PlzOrtHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt));
                sHTML = sHTML.Replace("{=EmailadresseHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sEmail1));
                sHTML = sHTML.Replace("{=TelefonHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sTelefon));
                sHTML = sHTML.Replace("{=FaxHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sFax));
                sHTML = sHTML.Replace("{=WebseiteHotel}", WebUtility.HtmlEncode(Allgemein_Temp.sHomepage));

                //Logo
                sHTML = sHTML.Replace("{=Logo}", "<img src=\"cid:Logo\" alt=\"\">");

                //Linkauswahl
                if (myEditor == Admin.Angebotmanager.EnumEditor.TextEditor)
                {
                    // With the text editor, a complete anchor with the localized caption is
                    // inserted. The last URL segment is the negation of bGast, so a guest message
                    // yields "False".
                    sHTML = sHTML.Replace("{=LinkChat}", "<a target=\"_blank\" href=\"https://offers.booking-portal.example/Chat/" + sHotelId + "/" + AngebotId + "/" + UserId + "/" + !bGast + "\">" + sNeueNachricht + "</a>");
                }

                else
                {
                    // With other editors, only the raw URL is inserted, leaving the surrounding
                    // markup to the template itself.
                    sHTML = sHTML.Replace("{=LinkChat}", "https://offers.booking-portal.example/Chat/" + sHotelId + "/" + AngebotId + "/" + UserId + "/" + !bGast + "");
                }

                return sHTML;
            }

            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Vorlagen

        /// <summary>
        /// Builds the fallback HTML body with the same placeholders that Create_Bestaetigung
        /// replaces. Only the title and the team sign-off line are localized.
        /// </summary>
        private string Get_StandardVorlage(string sSprache, string sHotelId)
        {
            var myFunctions = new Functions();

            try
            {
                var sSubject = "New message in the chat";
                var sTeam = "Your Team from ";

                // German is chosen when the upper-cased language contains "DE"; everything else
                // stays English.
                if (sSprache.ToUpper().Contains("DE"))
                {
                    sSubject = "Neue Nachricht im Chat";
                    sTeam = "Ihr Team vom ";
                }

                //Textvorlage
                var mySQL =
                    "<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"https://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">" +
                    "<html xmlns=\"https://www.w3.org/1999/xhtml\">" +
                    "<head>" +
                    "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\" />" +
                    "<title>" + sSubject + "</title>" +
                    "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\"/>" +
                    "</head>" +
                    "<body>" +
                    "<table>" +
                    "<tbody>" +
                    "<tr>" +
                    "<td>" +
                    "<p>" +
                    "<br />" +
                    "<label class=\"center\">{=Briefanrede}</label>" +
                    "<br />" +
                    "</p>" +
                    "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" +
                    "<table cellpadding=15>" +
                    "<tbody>" +
                    "<tr>" +
                    "<td>{=LinkChat}</td>" +
                    "</tr>" +
                    "</tbody>" +
                    "</table>" +
                    "</td>" +
                    "</tr>" +
                    "<tr>" +
                    "<td>" +
                    "<p>" +
                    "<label>" + sTeam + "" + " {=Hotelname}</label><br /><br />" +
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

                // The placeholders are still unreplaced here. The caller fills them in afterwards.
                return mySQL;
            }

            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Set
        /// <summary>
        /// Marks the other side's unread messages of one offer as read, stamping the current time.
        /// Already-read rows keep their first read date because only GELESEN false rows are
        /// updated.
        /// </summary>
        public void Set_KommunikationGelesen(Guid AngebotId, string sHotelId, bool bGast)
        {
            var myFunctions = new Functions();
            var sqlFunctions = new Database.SqlFunctions();

            try
            {
                // When the guest reads, every message not written by "Gast" (the hotel's) is
                // marked read.
                if (bGast)
                {
                    sqlFunctions.Save_DataToDatabase("update ANGEBOTMANAGER_KOMMUNIKATION set GELESEN='" + true + "', GELESEN_DATUM='" + DateTime.Now + "' where " +
                        "GELESEN='" + false + "' and ERFASST_VON<>'Gast' and " +
                        "HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true) + "' and ANGEBOT_ID='" + AngebotId + "'", false);
                }

                else
                {
                    // When the hotel reads, only messages written by "Gast" are marked read.
                    sqlFunctions.Save_DataToDatabase("update ANGEBOTMANAGER_KOMMUNIKATION set GELESEN='" + true + "', GELESEN_DATUM='" + DateTime.Now + "' where " +
                        "GELESEN='" + false + "' and ERFASST_VON='Gast' and " +
                        "HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true) + "' and ANGEBOT_ID='" + AngebotId + "'", false);
                }
            }

            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
}
