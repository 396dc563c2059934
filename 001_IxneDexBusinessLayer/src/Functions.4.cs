/*
 * Sends notification mails over SMTP and works out the next free mapping code for a configuration
 * table. One mail tells a hotel which categories a reservation has sold out. The others tell
 * support about a failed transfer to connect or a failed mail send. Each mail method builds its
 * own SmtpClient from the "MailServer" app setting on port 25 and uses the same fixed sender. It
 * logs any exception through Write_ProtokollFehler and swallows it. Get_NaechsterMappingcode logs
 * as well but rethrows, so its caller sees the failure.
 */
namespace IxneDex.BusinessLayer
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Reflection;
    using System.Net.Mail;
    using System.Text;
    using System.Text.RegularExpressions;
    using IxneDex.BusinessLayer.Admin.Konfiguration;
    using IxneDex.Database;
    using IxneDex.BusinessLayer.IBE.V5;

    public partial class Functions
    {
        /// <summary>
        /// E-Mail an das Hotel, dass eine Kategorie ausgebucht ist
        /// </summary>
        public void Write_EmailKategorieAusgebuchtV5(string sHotelId, string sReservierungsnummer, List<IBE.V5.Verfuegbarkeit> ListVerfuegbarkeit)
        {
            try
            {
                // Both the hotel settings and the category list are loaded before the flag is
                // checked, so every call reads both, even when no mail will be sent.
                AllgemeinFunctions commAllg = new AllgemeinFunctions();
                KategorieFunctions commKat = new KategorieFunctions();
                Allgemein Allgemein = commAllg.Get_Allgemein(sHotelId);
                List<Admin.Konfiguration.Kategorie> ListKategorie = commKat.Get_Kategorieliste(sHotelId, false ,"");

                // Nothing is sent unless the hotel has turned on sold-out notices and has a
                // primary address filled in.
                if (Allgemein.bEmailKategorieAusgebucht && !string.IsNullOrWhiteSpace(Allgemein.sEmail1))
                {
                    string sKatAusgebucht = "";
                    for (int i = 0; i < ListVerfuegbarkeit.Count; i++)
                    {
                        // Entries without a date list are skipped; the method never treats them as
                        // fully available or as sold out.
                        if (ListVerfuegbarkeit[i].ListDatumVerfuegbarkeit != null)
                        {
                            string sAusgebuchteTage = "";
                            for (int j = 0; j < ListVerfuegbarkeit[i].ListDatumVerfuegbarkeit.Count; j++)
                            {
                                // Any availability of zero or less counts as sold out. Each such
                                // date is written as dd.MM.yyyy and followed by ", ".
                                if (ListVerfuegbarkeit[i].ListDatumVerfuegbarkeit[j].iVerfuegbarkeit <= 0)
                                {
                                    sAusgebuchteTage += ListVerfuegbarkeit[i].ListDatumVerfuegbarkeit[j].DateTime_Datum.ToString("dd.MM.yyyy") + ", ";
                                }
                            }

                            if (!string.IsNullOrWhiteSpace(sAusgebuchteTage))
                            {
                                // The category is matched by id against the hotel's list. If no
                                // category matches, its sold-out days are dropped from the mail.
                                Admin.Konfiguration.Kategorie _Kategorie = ListKategorie.FirstOrDefault(o => o.Id == ListVerfuegbarkeit[i].KategorieId);
                                if (_Kategorie != null)
                                {
                                    // Cutting the last two characters removes the trailing ", ".
                                    // For example, "d1, d2, " becomes "d1, d2 in der Kategorie X,
                                    // ", and that trailing separator is kept for the next
                                    // category.
                                    sKatAusgebucht += (sAusgebuchteTage.Substring(0, sAusgebuchteTage.Length - 2) + " in der Kategorie " + _Kategorie.sBezDe + ", ");
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(sKatAusgebucht))
                    {
                        // Removes the separator after the last category, so the list ends cleanly
                        // inside the sentence of the body.
                        sKatAusgebucht = sKatAusgebucht.Substring(0, sKatAusgebucht.Length - 2);

                        // The SMTP host comes from the MailServer entry in appSettings; the port
                        // is fixed at 25.
                        SmtpClient smtpMail = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                        smtpMail.Port = 25;
                        
                        MailMessage msgMail = new MailMessage();
                        msgMail.From = new MailAddress("reservierung@reservations.example");
                        msgMail.Sender = new MailAddress("reservierung@reservations.example");
                        msgMail.Subject = "ixnedex: Kategorie ausgebucht";
                        msgMail.Body = "Durch eine soeben vorgenommene Online Reservierung Nr. " + sReservierungsnummer + " stehen dem Buchungssystem für die Tage "
                                     + sKatAusgebucht + " keine Zimmer für den Online-Verkauf zur Verfügung.\r\n\r\nDiese Nachricht wurde am " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss")
                                     + " automatisch erzeugt. Es ist keine Antwort erforderlich!\r\n\r\n";
                        msgMail.SubjectEncoding = Encoding.UTF8;
                        msgMail.BodyEncoding = Encoding.UTF8;

                        // The Message-ID is made from the current local time down to
                        // ten-thousandths of a second, under a fixed domain.
                        msgMail.Headers.Add("Message-ID", String.Format("<{0}@{1}>", new object[] { DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.reservations.example" }));

                        //Empfänger setzen
                        msgMail.To.Add(new MailAddress(Allgemein.sEmail1));
                        // Replies go to the shared no-reply address, not to the sender.
                        msgMail.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                        // The second hotel address is optional and is added only if
                        // EmailAddressAttribute accepts it.
                        if (!string.IsNullOrWhiteSpace(Allgemein.sEmail2) && new EmailAddressAttribute().IsValid(Allgemein.sEmail2))
                        {
                            msgMail.To.Add(Allgemein.sEmail2);
                        }

                        // The mail goes out only when the primary address passes the same
                        // validation.
                        if (new EmailAddressAttribute().IsValid(Allgemein.sEmail1))
                            smtpMail.Send(msgMail);
                    }
                }
            }
            catch (Exception exc)
            {
                // Any failure is logged under the hotel id and swallowed, so the reservation flow
                // that called this is never interrupted.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
            }
        }

        /// <summary>
        /// E-Mail-Versand an IT bei Fehler beim Connect
        /// </summary>
        public void Write_EmailFehlerConnectFuerSupport(string sHotelId, string sRequest, string sResponse, string sSystem, string sBetreffErgaenzung = "")
        {
            try
            {
                SmtpClient smtpMail = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                smtpMail.Port = 25;
                MailMessage msgMail = new MailMessage();
                msgMail.From = new MailAddress("reservierung@reservations.example");
                msgMail.Sender = new MailAddress("reservierung@reservations.example");
                // sBetreffErgaenzung is appended to the subject. When it is empty, the subject
                // ends with a trailing space.
                msgMail.Subject = sHotelId + ": Fehler bei der Übertragung in connect " + sBetreffErgaenzung;
                // The raw request and response are put into the body unchanged, so support sees
                // exactly what was exchanged.
                msgMail.Body = "Hotel-ID: " + sHotelId + "\r\n\r\nSystem: " + sSystem + "\r\n\r\nRequest: " + sRequest + "\r\n\r\nResponse: " + sResponse;
                msgMail.SubjectEncoding = Encoding.UTF8;
                msgMail.BodyEncoding = Encoding.UTF8;

                msgMail.Headers.Add("Message-ID", String.Format("<{0}@{1}>", new object[] { DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.reservations.example" }));

                //Empfänger setzen
                msgMail.To.Add(new MailAddress("info@support.example"));

                // With an empty hotel id the mail is built but not sent.
                if (sHotelId != "")
                    smtpMail.Send(msgMail);
            }
            catch (Exception exc)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
            }
        }

        public void Write_EmailFehler(string sHotelId, string sKlasse, string sFunktion, string sFehler, string sStacktrace)
        {
        }

        /// <summary>
        /// E-Mail-Versand an IT bei Fehler
        /// </summary>
        public void Write_EmailFehlerMailVersand(string sHotelId, string sReservierungsnummer, string sBetreff, string sEmailAdresseGast, string sEmailAdresseHotel, bool bGast)
        {
            try
            {
                SmtpClient smtpMail = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                smtpMail.Port = 25;
                MailMessage msgMail = new MailMessage();
                msgMail.From = new MailAddress("reservierung@reservations.example");
                msgMail.Sender = new MailAddress("reservierung@reservations.example");
                msgMail.Subject = sBetreff;
                // The guest address is left out here and appended below only for guest mails.
                msgMail.Body = "Hotel-ID: " + sHotelId + "\r\n" + 
                               "Reservierungsnummer: " + sReservierungsnummer + "\r\n" +
                               "E-Mailadressen Hotel: " + sEmailAdresseHotel;

                msgMail.Headers.Add("Message-ID", String.Format("<{0}@{1}>", new object[] { DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.reservations.example" }));

                //Empfänger setzen
                msgMail.To.Add(new MailAddress("info@support.example"));
                // bGast decides whether the guest address is part of the report.
                if (bGast)
                {
                    msgMail.Body += "\r\n" +
                                    "E-Mailadresse Gast: " + sEmailAdresseGast;
                }
                msgMail.SubjectEncoding = Encoding.UTF8;
                msgMail.BodyEncoding = Encoding.UTF8;

                // Unlike the other two mail methods, this one sends without any recipient or
                // hotel-id check.
                smtpMail.Send(msgMail);
            }
            catch (Exception exc)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
            }
        }

        /// <summary>
        /// Ermittelt den nächsten Mappingcode für eine Tabelle
        /// </summary>
        public string Get_NaechsterMappingcode(string sHotelId, string sTabelle)
        {
            try
            {
                //Mappingcode der jeweiligen Tabelle
                SqlFunctions dbFunctions = new SqlFunctions();
                // These are the start values returned when the table has no rows for the hotel.
                // For example, WUNSCH gives "1101" and any unlisted table gives "1".
                string sMappingcode = "1";
                bool bWiederholen = false;

                if (sTabelle == "ARRANGEMENT_DATEN") sMappingcode = "901";
                else if (sTabelle == "EXTRALEISTUNG") sMappingcode = "501";
                else if (sTabelle == "HPVPZUSCHLAEGE") sMappingcode = "701";
                else if (sTabelle == "WUNSCH") sMappingcode = "1101";
                else if (sTabelle == "GESCHENK") sMappingcode = "1301";

                //Tabellenname darf nur ein einfacher Bezeichner sein
                if (sTabelle == null || !Regex.IsMatch(sTabelle, "^[A-Za-z0-9_]+$"))
                    throw new ArgumentException("Ungültiger Tabellenname", "sTabelle");

                // The table name can only be put into the SQL as text, which is why it is checked
                // against the identifier pattern above. The hotel id goes through Check_Eingaben
                // before it is placed in the quoted literal.
                DataTable dt = dbFunctions.Get_DataFromDatabase("select ID from " + sTabelle + " where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "'");
                // If rows exist, the number of rows is the first candidate code, shifted into the
                // table's range. For example, 3 EXTRALEISTUNG rows give 503.
                if (dt != null && dt.Rows.Count > 0)
                {
                    //Anzahl der Datensätze = höchstmöglicher Mappingcode
                    sMappingcode = dt.Rows.Count.ToString();

                    //Nr muss über 901 liegen für Arrangements
                    if (sTabelle == "ARRANGEMENT_DATEN") sMappingcode = (Convert.ToInt32(sMappingcode) + 900).ToString();
                    //Nr muss über 500 liegen für Extraleistungen
                    else if (sTabelle == "EXTRALEISTUNG") sMappingcode = (Convert.ToInt32(sMappingcode) + 500).ToString();
                    //Nr muss über 700 liegen für HP/VP-Zuschläge
                    else if (sTabelle == "HPVPZUSCHLAEGE") sMappingcode = (Convert.ToInt32(sMappingcode) + 700).ToString();
                    //Nr muss über 1100 liegen für Wünsche
                    else if (sTabelle == "WUNSCH") sMappingcode = (Convert.ToInt32(sMappingcode) + 1100).ToString();
                    //Nr muss über 1300 liegen für Geschenke
                    else if (sTabelle == "GESCHENK") sMappingcode = (Convert.ToInt32(sMappingcode) + 1300).ToString();

                    // This counts how many candidates have been tried. The next candidate is
                    // always row count plus this count, so the loop moves up by one each time.
                    int iWiederholungen = 0;

                    do
                    {
                        //Mappingcode schon vorhanden?
                        bWiederholen = false;

                        iWiederholungen++;

                        // Checks whether the candidate is already used as MAPPING for this hotel.
                        // If it is, the loop tries again.
                        DataTable dt2 = dbFunctions.Get_DataFromDatabase("select MAPPING from " + sTabelle + " where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "'" +
                                                                        " and MAPPING='" + Check_Eingaben(sMappingcode, true, -1) + "'");
                        if (dt2 != null && dt2.Rows.Count > 0)
                        {
                            // Collision example: 3 rows with 503 taken gives 3+1+500 = 504. If 504
                            // is also taken, the next try is 505, and so on until a free code is
                            // found.
                            sMappingcode = (dt.Rows.Count + iWiederholungen).ToString();

                            //Nr muss über 901 liegen für Arrangements
                            if (sTabelle == "ARRANGEMENT_DATEN") sMappingcode = (Convert.ToInt32(sMappingcode) + 900).ToString();
                            //Nr muss über 500 liegen für Extraleistungen
                            else if (sTabelle == "EXTRALEISTUNG") sMappingcode = (Convert.ToInt32(sMappingcode) + 500).ToString();
                            //Nr muss über 700 liegen für HP/VP-Zuschläge
                            else if (sTabelle == "HPVPZUSCHLAEGE") sMappingcode = (Convert.ToInt32(sMappingcode) + 700).ToString();
                            //Nr muss über 1100 liegen für Wünsche
                            else if (sTabelle == "WUNSCH") sMappingcode = (Convert.ToInt32(sMappingcode) + 1100).ToString();
                            //Nr muss über 1300 liegen für Geschenke
                            else if (sTabelle == "GESCHENK") sMappingcode = (Convert.ToInt32(sMappingcode) + 1300).ToString();

                            bWiederholen = true;
                        }
                    } while (bWiederholen);
                }
                
                // The code is returned as a string, the same form in which it is compared with the
                // MAPPING column.
                return sMappingcode;
            }
            catch (Exception exc)
            {
                // The error is logged without a hotel id and under a fixed file name. Then it is
                // rethrown, because the caller needs a valid code to go on.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", "Functions.cs", MethodInfo.GetCurrentMethod().Name, exc.Message, exc.StackTrace);
                throw;
            }
        }
    }
}
