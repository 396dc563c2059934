/*
 * Handles a guest's cancellation of an online booking. Get_Reservierung finds a booking by hotel,
 * reservation number and code, limited to rows with STORNIERT and VORMERKUNG_ZAHLUNG false, and
 * fills a Reservierung with its data plus labels and mappings from related tables.
 * Delete_Reservierung then marks it cancelled, updates availability, can mail HTML confirmations
 * built by Create_Bestaetigung to guest and hotel, and writes statistics;
 * Send_StornoBestaetigungBooking sends only the hotel mail. Each mail passes through Send_MailGast
 * or Send_MailHotel, which first record it in EMAIL_LOG via Save_Bestaetigung and then send it
 * over SMTP.
 */
using SqlFunctions = IxneDex.Database.SqlFunctions;




using System;
using System.Data;


using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Mail;
using System.Text;


using System.Reflection;


using Allgemein = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using AllgemeinFunctions = IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions;
using Beschriftung = IxneDex.Translation.IBE.Beschriftung;



namespace IxneDex.BusinessLayer.IBE.V4
{
    /// <summary>
    /// Holds no fields; each method creates its own Functions and SqlFunctions helpers, so no state
    /// carries over between calls.
    /// </summary>
    public class StornierungFunctions
    {
        public StornierungFunctions()
        {
        }

        /// <summary>
        /// Returns the booking that matches the hotel id, reservation number and code in
        /// Stornierung_Temp, enriched with arrangement, category and meal plan labels and mappings;
        /// any exception is logged and then rethrown.
        /// </summary>
        public Reservierung Get_Reservierung(Stornierung Stornierung_Temp)
        {
            var cls_Functions = new Functions();
            var cls_SqlFunctions = new SqlFunctions();

            try
            {
                var cls_AllgemeinFunctions = new AllgemeinFunctions();
                Allgemein cls_Allgemein = cls_AllgemeinFunctions.Get_Allgemein(Stornierung_Temp.sHotelId);
                var cls_Reservierung = new Reservierung();

                // The boolean is concatenated as False; every user value passes through
                // Check_Eingaben before it is placed in the query.
                string sSQL = "select * from RESERVIERUNG where HOTEL_ID='" + cls_Functions.Check_Eingaben(Stornierung_Temp.sHotelId, true, -1) + "' and STORNIERT='false' and VORMERKUNG_ZAHLUNG='" + false + "' ";
                // A number such as 1234-2 is split at the first dash: 1234 must match
                // RESERVIERUNGSNUMMER and 2 must match RESERVIERUNGSZUSATZ. Without a dash the
                // suffix is not filtered, so several bookings sharing the number can match.
                if (cls_Functions.Check_Eingaben(Stornierung_Temp.sResNr, true, -1).Contains("-"))
                {
                    sSQL = sSQL + " and RESERVIERUNGSNUMMER='" + cls_Functions.Check_Eingaben(Stornierung_Temp.sResNr.Substring(0, Stornierung_Temp.sResNr.IndexOf("-")), true, -1) + "' and RESERVIERUNGSZUSATZ='" + cls_Functions.Check_Eingaben(Stornierung_Temp.sResNr.Substring(Stornierung_Temp.sResNr.IndexOf("-") + 1), true, -1) + "'";
                }
                else
                {
                    sSQL = sSQL + " and RESERVIERUNGSNUMMER='" + cls_Functions.Check_Eingaben(Stornierung_Temp.sResNr, true, -1) + "' ";
                }
                // Only the part before the first dash of the code is compared, so AB12-x matches
                // the code AB12 and anything after the dash is ignored.
                if (cls_Functions.Check_Eingaben(Stornierung_Temp.sResCode, true, -1).Contains("-"))
                {
                    sSQL = sSQL + " and RESERVIERUNGSCODE='" + cls_Functions.Check_Eingaben(Stornierung_Temp.sResCode.Substring(0, Stornierung_Temp.sResCode.IndexOf("-")), true, -1) + "'";
                }
                else
                {
                    sSQL = sSQL + " and RESERVIERUNGSCODE='" + cls_Functions.Check_Eingaben(Stornierung_Temp.sResCode, true, -1) + "'";
                }

                // Each row overwrites the same object, so with several matches the last row wins.
                // With no match the new Reservierung is returned without any field set here, not
                // even logo or homepage.
                DataTable dt_Reservierung = cls_SqlFunctions.Get_DataFromDatabase(sSQL);
                int iI = 0;
                for (iI = 0; iI <= dt_Reservierung.Rows.Count - 1; iI++)
                {
                    cls_Reservierung.sLogo = cls_Allgemein.sLogoDateiname;
                    cls_Reservierung.sHomepage = cls_Allgemein.sHomepage;
                    // Check_NullValues receives the expected type name for each column; the casts
                    // and conversions below rely on it returning a value of that type.
                    cls_Reservierung.Id = (Guid)cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["ID"], "GUID");
                    cls_Reservierung.AId = (Guid)cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["ARRANGEMENT_ID"], "GUID");
                    cls_Reservierung.KId = (Guid)cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["KATEGORIE_ID"], "GUID");
                    cls_Reservierung.VId = (Guid)cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["VERPFLEGUNG_ID"], "GUID");
                    cls_Reservierung.sHotelId = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["HOTEL_ID"], "STRING").ToString();
                    cls_Reservierung.Anreise = Convert.ToDateTime(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["ANREISE"], "DATETIME"));
                    cls_Reservierung.Abreise = Convert.ToDateTime(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["ABREISE"], "DATETIME"));
                    cls_Reservierung.Buchungsdatum = Convert.ToDateTime(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["BUCHUNGSDATUM"], "DATETIME"));
                    cls_Reservierung.dPreisExtraleistung = Convert.ToDouble(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["GESAMTPREIS_EXTRALEISTUNG"], "DOUBLE"));
                    cls_Reservierung.dPreisUebernachtung = Convert.ToDouble(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["GESAMTPREIS_UEBERNACHTUNG"], "DOUBLE"));
                    cls_Reservierung.dPreisVerpflegung = Convert.ToDouble(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["GESAMTPREIS_VERPFLEGUNG"], "DOUBLE"));
                    cls_Reservierung.iAnzErw = Convert.ToInt32(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["ANZAHL_ERWACHSENE"], "INT"));
                    cls_Reservierung.iAnzKind = Convert.ToInt32(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["ANZAHL_KINDER"], "INT"));
                    cls_Reservierung.sResNr = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RESERVIERUNGSNUMMER"], "STRING").ToString();
                    cls_Reservierung.sResCode = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RESERVIERUNGSCODE"], "STRING").ToString();
                    cls_Reservierung.iResZusatz = Convert.ToInt32(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RESERVIERUNGSZUSATZ"], "INT"));
                    cls_Reservierung.sReAnrede = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_ANREDE"], "STRING").ToString();
                    cls_Reservierung.sReVorname = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_VORNAME"], "STRING").ToString();
                    cls_Reservierung.sReNachname = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_NACHNAME"], "STRING").ToString();
                    cls_Reservierung.sReEmail = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_EMAIL"], "STRING").ToString();
                    cls_Reservierung.sReFax = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_FAX"], "STRING").ToString();
                    cls_Reservierung.sReFirma = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_FIRMA"], "STRING").ToString();
                    cls_Reservierung.sReOrt = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_ORT"], "STRING").ToString();
                    cls_Reservierung.sRePlz = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_PLZ"], "STRING").ToString();
                    cls_Reservierung.sReStrasse = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_STRASSE"], "STRING").ToString();
                    cls_Reservierung.sReTelefon = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_TELEFON"], "STRING").ToString();
                    cls_Reservierung.sReTitel = cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["RECHNUNG_TITEL"], "STRING").ToString();
                    // WAEHRUNG and ANGEBOT_ART are read as integers and cast to the currency and
                    // offer type enums.
                    cls_Reservierung.enumWaehrung = (Allgemein.EnumWaehrung)cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["WAEHRUNG"], "INT");
                    cls_Reservierung.enumAngebotArt = (EnumAngebotArt)cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["ANGEBOT_ART"], "INT");
                    cls_Reservierung.Stornofrist = Convert.ToDateTime(cls_Functions.Check_NullValues(dt_Reservierung.Rows[iI]["STORNOFRIST_UHRZEIT"], "DATETIME"));
                    // Labels and mappings come from separate lookups of one query each, so each
                    // row costs six extra queries.
                    cls_Reservierung.sABez = Get_Bezeichnung(cls_Reservierung.AId, "ARRANGEMENT_DATEN", Stornierung_Temp.sHotelId);
                    cls_Reservierung.sKBez = Get_Bezeichnung(cls_Reservierung.KId, "KATEGORIE", Stornierung_Temp.sHotelId);
                    cls_Reservierung.sVBez = Get_Bezeichnung(cls_Reservierung.VId, "HPVPZUSCHLAEGE", Stornierung_Temp.sHotelId);
                    cls_Reservierung.sAMap = Get_Mapping(cls_Reservierung.AId, "ARRANGEMENT_DATEN", Stornierung_Temp.sHotelId);
                    cls_Reservierung.sKMap = Get_Mapping(cls_Reservierung.KId, "KATEGORIE", Stornierung_Temp.sHotelId);
                    cls_Reservierung.sVMap = Get_Mapping(cls_Reservierung.VId, "HPVPZUSCHLAEGE", Stornierung_Temp.sHotelId);
                    // A deadline equal to MinValue skips the comparison entirely.
                    if (cls_Reservierung.Stornofrist != DateTime.MinValue)
                    {
                        // The current time is taken in UTC and compared with the deadline as
                        // converted by Get_ZeitHotel using the hotel's time zone setting.
                        DateTime dateNow = DateTime.Now.ToUniversalTime();
                        DateTime dateStornofrist = cls_Functions.Get_ZeitHotel(cls_Allgemein.enumZeitzone, Stornierung_Temp.sHotelId, cls_Reservierung.Stornofrist.ToString());
                        // While the deadline still lies ahead it is cleared to MinValue, so a
                        // deadline left set after this step has already passed. Example: deadline
                        // 18:00 and now 12:00 on the same day gives MinValue; now 20:00 keeps
                        // 18:00.
                        if (dateNow < dateStornofrist)
                        {
                            cls_Reservierung.Stornofrist = DateTime.MinValue;
                        }
                    }
                }

                return cls_Reservierung;
            }
            catch (Exception ex)
            {
                // Errors are written to the hotel's error log and rethrown, unlike the Send and
                // Delete methods, which return false instead.
                cls_Functions.Write_ProtokollFehler(Stornierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the display label of the row with the given ID in table sTabelle, or an empty
        /// string when no row exists. sTabelle is inserted into the query as given, so it must be
        /// an existing table name such as the three used above.
        /// </summary>
        private string Get_Bezeichnung(Guid Id, string sTabelle, string sHotelId)
        {
            var cls_Functions = new Functions();
            var cls_SqlFunctions = new SqlFunctions();

            try
            {
                DataTable dt_Temp = cls_SqlFunctions.Get_DataFromDatabase("select * from " + sTabelle + " where ID='" + Id + "'");
                int iI = 0;
                // The loop returns on its first pass, so only the first matching row is ever used.
                for (iI = 0; iI <= dt_Temp.Rows.Count - 1; iI++)
                {
                    return cls_Functions.Get_BezeichnungZumAnzeigen(dt_Temp, iI);
                }

                return "";
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same lookup as Get_Bezeichnung but reads only the MAPPING column; a database null
        /// becomes a string through Check_NullValues, and a missing row gives an empty string.
        /// </summary>
        private string Get_Mapping(Guid Id, string sTabelle, string sHotelId)
        {
            var cls_Functions = new Functions();
            var cls_SqlFunctions = new SqlFunctions();

            try
            {
                DataTable dt_Temp = cls_SqlFunctions.Get_DataFromDatabase("select MAPPING from " + sTabelle + " where ID='" + Id + "'");
                int iI = 0;
                for (iI = 0; iI <= dt_Temp.Rows.Count - 1; iI++)
                {
                    return cls_Functions.Check_NullValues(dt_Temp.Rows[iI]["MAPPING"], "STRING").ToString();
                }

                return "";
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Sends only the hotel copy of the cancellation confirmation, and only when hotel
        /// confirmations are enabled; it returns true even when nothing was sent.
        /// </summary>
        public bool Send_StornoBestaetigungBooking(Reservierung Reservierung_Temp)
        {
            var cls_Functions = new Functions();

            try
            {
                var cls_AllgemeinFunctions = new AllgemeinFunctions();
                Allgemein cls_Allgemein = cls_AllgemeinFunctions.Get_Allgemein(Reservierung_Temp.sHotelId);
                if (cls_Allgemein.bBestaetigungHotel)
                {
                    string sHotelMitAgent = Create_Bestaetigung(Reservierung_Temp, cls_Allgemein);
                    // Send_MailHotel catches its own errors, so a failed send still returns true.
                    // False comes only from failures while loading settings or building the text.
                    Send_MailHotel(Reservierung_Temp, cls_Allgemein, sHotelMitAgent);
                }

                return true;
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Runs the cancellation steps in a fixed order: status, availability, optional mails,
        /// statistics. If any step throws, it logs the error and returns false; steps already done
        /// are not reversed here.
        /// </summary>
        public bool Delete_Reservierung(Reservierung Reservierung_Temp, bool bEmail, string sSystem)
        {
            var cls_Functions = new Functions();

            try
            {
                var cls_AllgemeinFunctions = new AllgemeinFunctions();
                Allgemein cls_Allgemein = cls_AllgemeinFunctions.Get_Allgemein(Reservierung_Temp.sHotelId);
                // The reservation is marked cancelled with a fixed source text for guest
                // cancellations through the IBE, before availability is updated from the same
                // Reservierung.
                cls_Functions.Set_StatusReservierungStorniert(Reservierung_Temp.Id, Reservierung_Temp.sHotelId, "Gast über IBE");
                cls_Functions.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp);
                if (bEmail)
                {
                    // Two texts are built: the guest version keeps the Beschriftung labels, while
                    // the hotel version uses fixed German or English labels chosen by the hotel
                    // language.
                    string sGast = Create_Bestaetigung(Reservierung_Temp, cls_Allgemein, true);
                    string sHotel = Create_Bestaetigung(Reservierung_Temp, cls_Allgemein);
                    if (cls_Allgemein.bBestaetigungGast)
                    {
                        Send_MailGast(Reservierung_Temp, cls_Allgemein, sGast);
                    }

                    if (cls_Allgemein.bBestaetigungHotel)
                    {
                        Send_MailHotel(Reservierung_Temp, cls_Allgemein, sHotel);
                    }

                    // With this flag the hotel also receives the guest version, so it can get two
                    // mails for one cancellation.
                    if (cls_Allgemein.bBestaetigungGastHotel)
                    {
                        Send_MailHotel(Reservierung_Temp, cls_Allgemein, sGast);
                    }
                }

                // Statistics are written even when bEmail is false; sSystem is passed on
                // unchanged.
                cls_Functions.Write_StatistikStorniertV4(Reservierung_Temp, sSystem);
                return true;
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Builds the HTML cancellation confirmation as one string. With bGast false the labels are
        /// replaced by fixed German texts when the hotel language is German and by fixed English
        /// texts otherwise; with bGast true the Beschriftung labels stay.
        /// </summary>
        private string Create_Bestaetigung(Reservierung Reservierung_Temp, Allgemein Allgemein_Temp, bool bGast = false)
        {
            try
            {
                string sBetreff = Beschriftung.StornierungBetreff;
                string sText = Beschriftung.StornierungText;
                string sNummer = Beschriftung.Reservierungsnummer;
                string sAnreise = Beschriftung.Anreise;
                string sAbreise = Beschriftung.Abreise;
                string sGesamtpreis = Beschriftung.StornierungGesamtpreis;
                string sZimmer = Beschriftung.StornierungZimmer;
                string sGastname = Beschriftung.StornierungGastname;
                string sHotel = Beschriftung.StornierungHotel;
                string sRechnungsadresse = Beschriftung.Rechnungsadresse;
                string sGastAdresseZeile1 = "";
                string sGastAdresseZeile2 = "";
                if (!bGast)
                {
                    if ((int)Allgemein_Temp.enumSprache == (int)Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                    {
                        sBetreff = "Stornierung einer Online-Buchung";
                        sText = "Nachfolgende Buchung wurde storniert";
                        sNummer = "Reservierungsnummer";
                        sAnreise = "Anreise";
                        sAbreise = "Abreise";
                        sGesamtpreis = "Gesamtpreis";
                        sZimmer = "Gebuchtes Zimmer";
                        sHotel = "Gebuchtes Hotel";
                        sRechnungsadresse = "Rechnungsadresse";
                    }
                    else
                    {
                        sBetreff = "Cancellation of an online booking";
                        sText = "Subsequent posting was canceled";
                        sNummer = "Reservation Number";
                        sAnreise = "Arrival";
                        sAbreise = "Departure";
                        sGesamtpreis = "Total price";
                        sZimmer = "Booked room";
                        sHotel = "Booked Hotel";
                        sRechnungsadresse = "Invoice Address";
                    }
                }

                // The number shows as number-suffix, e.g. 1234-2, and dates use dd.MM.yyyy. The
                // total adds overnight, meal and extra prices and formats them with N2: 200 + 30.5
                // + 0 gives 230.50, with separators of the current culture.
                string sBestaetigung = "<!DOCTYPE HTML PUBLIC \" -//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\"><html><head></head><body style = \"font-family:verdana; font-size:10pt\"><h2>" + sBetreff + "</h2><div><label>" + sText + ":</label></div><br><div><label><b>" + sNummer + ":</b> " + Reservierung_Temp.sResNr + "-" + Reservierung_Temp.iResZusatz.ToString() + "</label></div><div><label><b>" + sAnreise + ":</b> " + Reservierung_Temp.Anreise.ToString("dd.MM.yyyy") + "</label></div><div><label><b>" + sAbreise + ":</b> " + Reservierung_Temp.Abreise.ToString("dd.MM.yyyy") + "</label></div><div><label><b>" + sGesamtpreis + ":</b> " + (Reservierung_Temp.dPreisUebernachtung + Reservierung_Temp.dPreisVerpflegung + Reservierung_Temp.dPreisExtraleistung).ToString("N2") + "</label></div><div><label><b>" + sZimmer + ":</b> " + Reservierung_Temp.sKBez + "</label></div><br><div><label><b> " + sRechnungsadresse + ":</b></label></div> ";
                // The first address line is salutation plus first and last name; it is added only
                // if a first or last name is present, so a salutation alone is never shown.
                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReVorname))
                {
                    // Guest-entered fields go through WebUtility.HtmlEncode, so markup characters
                    // in them show as text in the mail.
                    sGastAdresseZeile1 = sGastAdresseZeile1 + WebUtility.HtmlEncode(Reservierung_Temp.sReVorname) + " ";
                }

                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReNachname))
                {
                    sGastAdresseZeile1 = sGastAdresseZeile1 + WebUtility.HtmlEncode(Reservierung_Temp.sReNachname);
                }

                if (!string.IsNullOrWhiteSpace(sGastAdresseZeile1))
                {
                    sGastAdresseZeile1 = WebUtility.HtmlEncode(Reservierung_Temp.sReAnrede) + " " + sGastAdresseZeile1;
                    sBestaetigung = sBestaetigung + "<div><label>" + sGastAdresseZeile1 + "</label></div>";
                }

                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReFirma))
                {
                    sBestaetigung = sBestaetigung + "<div><label>" + WebUtility.HtmlEncode(Reservierung_Temp.sReFirma) + "</label></div>";
                }

                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReStrasse))
                {
                    sBestaetigung = sBestaetigung + "<div><label>" + WebUtility.HtmlEncode(Reservierung_Temp.sReStrasse) + "</label></div>";
                }

                // The second line joins postal code and city with spaces, e.g. 12345 Town; blank
                // parts are skipped, and the line is left out when both are blank.
                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sRePlz))
                {
                    sGastAdresseZeile2 = sGastAdresseZeile2 + WebUtility.HtmlEncode(Reservierung_Temp.sRePlz) + " ";
                }

                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReOrt))
                {
                    sGastAdresseZeile2 = sGastAdresseZeile2 + WebUtility.HtmlEncode(Reservierung_Temp.sReOrt) + " ";
                }

                if (!string.IsNullOrWhiteSpace(sGastAdresseZeile2))
                {
                    sBestaetigung = sBestaetigung + "<div><label>" + sGastAdresseZeile2 + "</label></div>";
                }

                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReEmail))
                {
                    sBestaetigung = sBestaetigung + "<div><label>" + WebUtility.HtmlEncode(Reservierung_Temp.sReEmail) + "</label></div>";
                }

                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReTelefon))
                {
                    sBestaetigung = sBestaetigung + "<div><label>" + WebUtility.HtmlEncode(Reservierung_Temp.sReTelefon) + "</label></div>";
                }

                sBestaetigung = sBestaetigung + "<br>";
                // The hotel block lists name, street, postal code with city, phone and primary
                // email from the settings, then closes the document.
                sBestaetigung = sBestaetigung + "<br><div><label><b>" + sHotel + ":</b></label></div>" + "<div><label>" + Allgemein_Temp.sHotelname + "</label></div>" + "<div><label>" + Allgemein_Temp.sStrasse + "</label></div>" + "<div><label>" + Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt + "</label></div>" + "<div><label>" + Allgemein_Temp.sTelefon + "</label></div>" + "<div><label>" + Allgemein_Temp.sEmail1 + "</label></div></body></html> ";
                return sBestaetigung;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Mails the guest confirmation to the billing email. Replies go to the hotel's primary
        /// email, or to the no-reply address when that is empty, plus the secondary email if one is
        /// set. Errors are logged and reported through Write_EmailFehlerMailVersand, never
        /// rethrown.
        /// </summary>
        private void Send_MailGast(Reservierung Reservierung_Temp, Allgemein Allgemein_Temp, string sBestaetigung)
        {
            var cls_Functions = new Functions();
            var cls_EmailAttribut = new EmailAddressAttribute();
            string sReplyMail = Allgemein_Temp.sEmail1;
            try
            {
                // Without a guest email nothing is logged or sent.
                if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sReEmail))
                {
                    if (sReplyMail == "")
                    {
                        sReplyMail = Common.sEmailNoreply;
                    }

                    // The mail is logged before sending, so a log entry exists even when the
                    // address later fails validation. The logged subject fills the *#* and +#+
                    // placeholders with the hotel name and the reservation number.
                    Save_Bestaetigung(Reservierung_Temp.sHotelId, sReplyMail, "reservierung@mailhost.example", Reservierung_Temp.sReEmail, "", sReplyMail, Allgemein_Temp.sEmail2, Beschriftung.BetreffBestaetigung.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", Reservierung_Temp.sResNr), sBestaetigung);
                    // The SMTP server comes from the MailServer app setting and is used on port
                    // 25.
                    var cls_SmtpClient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]) { Port = 25 };
                    var cls_MailMessage = new MailMessage()
                    {
                        From = new MailAddress("reservierung@mailhost.example"),
                        Sender = new MailAddress("reservierung@mailhost.example"),
                        Subject = Beschriftung.StornierungBetreff + " \"" + Allgemein_Temp.sHotelname + "\"",
                        Body = sBestaetigung,
                        IsBodyHtml = true,
                        SubjectEncoding = Encoding.UTF8,
                        BodyEncoding = Encoding.UTF8
                    };
                    // The Message-ID local part is the local time in yyyyMMddHHmmssffff format,
                    // giving 18 digits.
                    cls_MailMessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.mailhost.example"));
                    cls_MailMessage.To.Add(Reservierung_Temp.sReEmail);
                    cls_MailMessage.ReplyToList.Add(new MailAddress(sReplyMail));
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2))
                    {
                        cls_MailMessage.ReplyToList.Add(new MailAddress(Allgemein_Temp.sEmail2));
                    }

                    // The send happens only if the guest address passes EmailAddressAttribute
                    // validation; otherwise the mail is built but silently skipped.
                    if (cls_EmailAttribut.IsValid(Reservierung_Temp.sReEmail))
                    {
                        cls_SmtpClient.Send(cls_MailMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehlerMailVersand(Reservierung_Temp.sHotelId, Reservierung_Temp.sResNr.ToString(), "Fehler beim Senden der Stornobestätigung an den Gast", Reservierung_Temp.sReEmail, Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, true);
            }
        }

        /// <summary>
        /// Mails the hotel copy to the primary email, adding the secondary one as a second
        /// recipient when valid. The subject is German or English by hotel language, and replies go
        /// to the no-reply address.
        /// </summary>
        private void Send_MailHotel(Reservierung Reservierung_Temp, Allgemein Allgemein_Temp, string sBestaetigung)
        {
            var cls_Functions = new Functions();
            string sToHotel = "";
            if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1))
            {
                sToHotel = Allgemein_Temp.sEmail1;
            }

            try
            {
                string sBetreff = "Cancellation of an online booking";
                if ((int)Allgemein_Temp.enumSprache == (int)Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                {
                    sBetreff = "Stornierung einer Online-Buchung";
                }

                // The log entry is written even when the hotel has no primary email and no mail
                // goes out.
                Save_Bestaetigung(Reservierung_Temp.sHotelId, "reservierung@mailhost.example", "reservierung@mailhost.example", Allgemein_Temp.sEmail1, Allgemein_Temp.sEmail2, "reservierung@mailhost.example", "", sBetreff, sBestaetigung);
                if (sToHotel != "")
                {
                    var cls_SmtpClient = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]) { Port = 25 };
                    var cls_MailMessage = new MailMessage()
                    {
                        From = new MailAddress("reservierung@mailhost.example"),
                        Sender = new MailAddress("reservierung@mailhost.example"),
                        Subject = sBetreff,
                        Body = sBestaetigung,
                        IsBodyHtml = true,
                        SubjectEncoding = Encoding.UTF8,
                        BodyEncoding = Encoding.UTF8
                    };
                    cls_MailMessage.Headers.Add("Message-ID", string.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.mailhost.example"));
                    cls_MailMessage.To.Add(sToHotel);
                    cls_MailMessage.ReplyToList.Add(new MailAddress(Common.sEmailNoreply));
                    if (!string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2) && new EmailAddressAttribute().IsValid(Allgemein_Temp.sEmail2))
                    {
                        cls_MailMessage.To.Add(Allgemein_Temp.sEmail2);
                    }

                    // Sending depends on the primary address being valid; a valid secondary
                    // address alone does not trigger a send.
                    if (new EmailAddressAttribute().IsValid(sToHotel))
                    {
                        cls_SmtpClient.Send(cls_MailMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Unlike the guest case, the report passes an empty guest address and false as its
                // last argument.
                cls_Functions.Write_EmailFehlerMailVersand(Reservierung_Temp.sHotelId, Reservierung_Temp.sResNr.ToString(), "Fehler beim Senden der Stornobestätigung an das Hotel", "", Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, false);
            }
        }

        /// <summary>
        /// Writes one EMAIL_LOG row with a new GUID, every passed value run through Check_Eingaben,
        /// and DATUM set to the server's local time in the current culture's format. Errors are
        /// logged and swallowed, so a failed log entry never stops the send that follows.
        /// </summary>
        private void Save_Bestaetigung(string sHotelId, string sMailFrom, string sMailSender, string sEmpfaengerMail1, string sEmpfaengerMail2, string sAntwortMail1, string sAntwortMail2, string sBetreff, string sBestaetigung)
        {
            var cls_Functions = new Functions();
            var cls_SqlFunctions = new SqlFunctions();

            try
            {
                string sSQL = "insert EMAIL_LOG (ID, HOTEL_ID, MAIL_FROM, MAIL_SENDER, EMPFAENGER_MAIL1, EMPFAENGER_MAIL2, ANTWORT_MAIL1, ANTWORT_MAIL2, BETREFF, BESTAETIGUNG, DATUM) values(" + "'" + Guid.NewGuid().ToString() + "', '" + cls_Functions.Check_Eingaben(sHotelId, true, -1) + "', '" + cls_Functions.Check_Eingaben(sMailFrom, true, -1) + "', '" + cls_Functions.Check_Eingaben(sMailSender, true, -1) + "', '" + cls_Functions.Check_Eingaben(sEmpfaengerMail1, true, -1) + "', '" + cls_Functions.Check_Eingaben(sEmpfaengerMail2, true, -1) + "', '" + cls_Functions.Check_Eingaben(sAntwortMail1, true, -1) + "', '" + cls_Functions.Check_Eingaben(sAntwortMail2, true, -1) + "', '" + cls_Functions.Check_Eingaben(sBetreff, true, -1) + "', '" + cls_Functions.Check_Eingaben(sBestaetigung, true, -1) + "', '" + DateTime.Now.ToString() + "')";
                cls_SqlFunctions.Save_DataToDatabase(sSQL, false);
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
