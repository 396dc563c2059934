/*
 * Loads an active reservation by number and code, builds an HTML cancellation notice and mails it
 * to the guest and/or the hotel, recording every mail in EMAIL_LOG. Get_Reservierung reads the
 * RESERVIERUNG row, resolves the offer, room and board names and mappings through Get_Bezeichnung
 * and Get_Mapping, and compares the cancellation deadline with the current time.
 * Delete_Reservierung marks the reservation cancelled and rebuilds availability. It then calls
 * Create_Bestaetigung and the Send_Mail methods according to the hotel's Allgemein flags, and
 * finally writes statistics. Send_StornoBestaetigungBooking only builds and sends the hotel's
 * notice. Each Send_Mail method first records the mail via Save_Bestaetigung and then sends it
 * over SMTP.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Web;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class StornierungFunctions
    {
        public StornierungFunctions()
        {
        }

        /// <summary>
        /// Returns a Reservierung filled from the matching row. When no row matches, the new object
        /// comes back with its default values. When several rows match, each row overwrites the
        /// previous one, so the last row wins. Errors are logged and rethrown, so callers receive
        /// the original exception.
        /// </summary>
        public Reservierung Get_Reservierung(Stornierung Stornierung_Temp)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // Allgemein ermitteln
                IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions AllgemeinFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
                // The hotel configuration supplies logo, homepage and time zone. An exception here
                // ends the method before any reservation query runs.
                IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein = AllgemeinFunctions.Get_Allgemein(Stornierung_Temp.sHotelId);

                Reservierung Reservierung_Temp = new Reservierung();

                // Candidates are limited to rows of the given hotel that are not cancelled and
                // whose VORMERKUNG_ZAHLUNG holds the text of false.ToString(), "False". Every
                // value passes through Check_Eingaben before it is concatenated into the query.
                string sSqlBefehl = "select * from RESERVIERUNG where HOTEL_ID='" + Functions.Check_Eingaben(Stornierung_Temp.sHotelId) + "' and STORNIERT='false' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' ";
                // A number containing a dash is split at its first dash, e.g. "1234-2" gives
                // RESERVIERUNGSNUMMER '1234' and RESERVIERUNGSZUSATZ '2'. Without a dash only the
                // number is compared, so a row with any suffix of that number matches.
                if (Functions.Check_Eingaben(Stornierung_Temp.sResNr).Contains("-"))
                    sSqlBefehl += " and RESERVIERUNGSNUMMER='" + Functions.Check_Eingaben(Stornierung_Temp.sResNr.Substring(0, Stornierung_Temp.sResNr.IndexOf("-"))) + "' and RESERVIERUNGSZUSATZ='" + Functions.Check_Eingaben(Stornierung_Temp.sResNr.Substring(Stornierung_Temp.sResNr.IndexOf("-") + 1)) + "'";
                else
                    sSqlBefehl += " and RESERVIERUNGSNUMMER='" + Functions.Check_Eingaben(Stornierung_Temp.sResNr) + "' ";
                // For the code only the part before the first dash is compared, e.g. "AB7-2" is
                // matched as RESERVIERUNGSCODE 'AB7', and the rest is dropped.
                if (Functions.Check_Eingaben(Stornierung_Temp.sResCode).Contains("-"))
                    sSqlBefehl += " and RESERVIERUNGSCODE='" + Functions.Check_Eingaben(Stornierung_Temp.sResCode.Substring(0, Stornierung_Temp.sResCode.IndexOf("-"))) + "'";
                else
                    sSqlBefehl += " and RESERVIERUNGSCODE='" + Functions.Check_Eingaben(Stornierung_Temp.sResCode) + "'";

                // The query has no ordering, so when several rows match, the one that ends up in
                // the result depends on the order the database returns.
                System.Data.DataTable MyDataTable = SqlFunctions.Get_DataFromDatabase(sSqlBefehl);

                for (int i = 0; i < MyDataTable.Rows.Count; i++)
                {
                    // Logo and homepage are copied inside the loop, so with zero rows they also
                    // stay at their defaults.
                    Reservierung_Temp.sLogo = Allgemein.sLogoDateiname;
                    Reservierung_Temp.sHomepage = Allgemein.sHomepage;
                    // Every column passes through Check_NullValues with a type tag that matches
                    // the cast or Convert call applied to its result.
                    Reservierung_Temp.Id = (Guid)Functions.Check_NullValues(MyDataTable.Rows[i]["ID"], "GUID");
                    Reservierung_Temp.AId = (Guid)Functions.Check_NullValues(MyDataTable.Rows[i]["ARRANGEMENT_ID"], "GUID");
                    Reservierung_Temp.KId = (Guid)Functions.Check_NullValues(MyDataTable.Rows[i]["KATEGORIE_ID"], "GUID");
                    Reservierung_Temp.VId = (Guid)Functions.Check_NullValues(MyDataTable.Rows[i]["VERPFLEGUNG_ID"], "GUID");
                    Reservierung_Temp.sHotelId = Functions.Check_NullValues(MyDataTable.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    Reservierung_Temp.Anreise = Convert.ToDateTime(Functions.Check_NullValues(MyDataTable.Rows[i]["ANREISE"], "DATETIME"));
                    Reservierung_Temp.Abreise = Convert.ToDateTime(Functions.Check_NullValues(MyDataTable.Rows[i]["ABREISE"], "DATETIME"));
                    Reservierung_Temp.Buchungsdatum = Convert.ToDateTime(Functions.Check_NullValues(MyDataTable.Rows[i]["BUCHUNGSDATUM"], "DATETIME"));
                    Reservierung_Temp.dPreisExtraleistung = Convert.ToDouble(Functions.Check_NullValues(MyDataTable.Rows[i]["GESAMTPREIS_EXTRALEISTUNG"], "DOUBLE"));
                    Reservierung_Temp.dPreisUebernachtung = Convert.ToDouble(Functions.Check_NullValues(MyDataTable.Rows[i]["GESAMTPREIS_UEBERNACHTUNG"], "DOUBLE"));
                    Reservierung_Temp.dPreisVerpflegung = Convert.ToDouble(Functions.Check_NullValues(MyDataTable.Rows[i]["GESAMTPREIS_VERPFLEGUNG"], "DOUBLE"));
                    Reservierung_Temp.iAnzErw = Convert.ToInt32(Functions.Check_NullValues(MyDataTable.Rows[i]["ANZAHL_ERWACHSENE"], "INT"));
                    Reservierung_Temp.iAnzKind = Convert.ToInt32(Functions.Check_NullValues(MyDataTable.Rows[i]["ANZAHL_KINDER"], "INT"));
                    // Number and suffix are stored separately here. Create_Bestaetigung joins them
                    // again as number-suffix, which is the form this method accepts as input.
                    Reservierung_Temp.sResNr = Functions.Check_NullValues(MyDataTable.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString();
                    Reservierung_Temp.sResCode = Functions.Check_NullValues(MyDataTable.Rows[i]["RESERVIERUNGSCODE"], "STRING").ToString();
                    Reservierung_Temp.iResZusatz = Convert.ToInt32(Functions.Check_NullValues(MyDataTable.Rows[i]["RESERVIERUNGSZUSATZ"], "INT"));
                    Reservierung_Temp.sReAnrede = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_ANREDE"], "STRING").ToString();
                    Reservierung_Temp.sReVorname = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_VORNAME"], "STRING").ToString();
                    Reservierung_Temp.sReNachname = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_NACHNAME"], "STRING").ToString();
                    Reservierung_Temp.sReEmail = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_EMAIL"], "STRING").ToString();
                    Reservierung_Temp.sReFax = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_FAX"], "STRING").ToString();
                    Reservierung_Temp.sReFirma = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_FIRMA"], "STRING").ToString();
                    Reservierung_Temp.sReOrt = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_ORT"], "STRING").ToString();
                    Reservierung_Temp.sRePlz = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_PLZ"], "STRING").ToString();
                    Reservierung_Temp.sReStrasse = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_STRASSE"], "STRING").ToString();
                    Reservierung_Temp.sReTelefon = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_TELEFON"], "STRING").ToString();
                    Reservierung_Temp.sReTitel = Functions.Check_NullValues(MyDataTable.Rows[i]["RECHNUNG_TITEL"], "STRING").ToString();
                    Reservierung_Temp.enumWaehrung = (IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung)Functions.Check_NullValues(MyDataTable.Rows[i]["WAEHRUNG"], "INT");
                    Reservierung_Temp.enumAngebotArt = (EnumAngebotArt)Functions.Check_NullValues(MyDataTable.Rows[i]["ANGEBOT_ART"], "INT");
                    Reservierung_Temp.Stornofrist = Convert.ToDateTime(Functions.Check_NullValues(MyDataTable.Rows[i]["STORNOFRIST_UHRZEIT"], "DATETIME"));

                    // Angebotsbezeichnungen ermitteln
                    Reservierung_Temp.sABez = Get_Bezeichnung(Reservierung_Temp.AId, "ARRANGEMENT_DATEN", Stornierung_Temp.sHotelId);
                    // Each id is looked up in the table for its kind: the arrangement id in
                    // ARRANGEMENT_DATEN, the category id in KATEGORIE and the board id in
                    // HPVPZUSCHLAEGE. An id without a row yields an empty name, and sKBez is the
                    // name that Create_Bestaetigung prints as the booked room.
                    Reservierung_Temp.sKBez = Get_Bezeichnung(Reservierung_Temp.KId, "KATEGORIE", Stornierung_Temp.sHotelId);
                    Reservierung_Temp.sVBez = Get_Bezeichnung(Reservierung_Temp.VId, "HPVPZUSCHLAEGE", Stornierung_Temp.sHotelId);

                    // Mappingbuchungssysteme ermitteln
                    Reservierung_Temp.sAMap = Get_Mapping(Reservierung_Temp.AId, "ARRANGEMENT_DATEN", Stornierung_Temp.sHotelId);
                    // Mappings come from the MAPPING column of the same three tables and are empty
                    // when no row has the id.
                    Reservierung_Temp.sKMap = Get_Mapping(Reservierung_Temp.KId, "KATEGORIE", Stornierung_Temp.sHotelId);
                    Reservierung_Temp.sVMap = Get_Mapping(Reservierung_Temp.VId, "HPVPZUSCHLAEGE", Stornierung_Temp.sHotelId);

                    // Stornofrist mit der aktuellen Zeit vergleichen
                    if (Reservierung_Temp.Stornofrist != DateTime.MinValue)
                    {
                        // After this check, a Stornofrist other than DateTime.MinValue means the
                        // deadline has already passed. While the current UTC time is still before
                        // the deadline returned by Get_ZeitHotel for the hotel's time zone, the
                        // field is cleared to MinValue. A stored MinValue skips the comparison.
                        // Example: current time 10:00 and deadline 12:00 clears the field, while
                        // 13:00 keeps it.
                        DateTime dtValidFrom = System.DateTime.Now.ToUniversalTime();
                        // The deadline is handed over as text via ToString, so Get_ZeitHotel
                        // receives it in the current culture's date format.
                        DateTime dtValidTo = Functions.Get_ZeitHotel(Allgemein.enumZeitzone, Stornierung_Temp.sHotelId, Reservierung_Temp.Stornofrist.ToString());
                        if (dtValidFrom < dtValidTo)
                            Reservierung_Temp.Stornofrist = DateTime.MinValue;
                    }
                }

                return Reservierung_Temp;
            }
            catch (Exception ex)
            {
                // The log entry carries hotel id, class and method name. The rethrow then leaves
                // the reaction to the caller.
                Functions.Write_ProtokollFehler(Stornierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the name that Functions.Get_BezeichnungZumAnzeigen builds from the first row
        /// with the given id in sTabelle, or an empty string when no row exists. The loop body
        /// returns at once, so only row 0 is ever read. In this class sTabelle is only ever a fixed
        /// table name.
        /// </summary>
        private string Get_Bezeichnung(Guid Id, string sTabelle, string sHotelId)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // The Guid is concatenated in its default hyphenated text form for the comparison
                // with ID.
                System.Data.DataTable MyDataTable = SqlFunctions.Get_DataFromDatabase("select * from " + sTabelle + " where ID='" + Id + "'");
                for (int i = 0; i < MyDataTable.Rows.Count; i++)
                {
                    return Functions.Get_BezeichnungZumAnzeigen(MyDataTable, i);
                }
                // Reached only when no row carries the id.
                return "";
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Follows the same lookup pattern as Get_Bezeichnung but reads only the MAPPING column of
        /// the first matching row, and returns an empty string when there is none. Errors are
        /// logged and rethrown, so a failing lookup aborts Get_Reservierung.
        /// </summary>
        private string Get_Mapping(Guid Id, string sTabelle, string sHotelId)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                System.Data.DataTable MyDataTable = SqlFunctions.Get_DataFromDatabase("select MAPPING from " + sTabelle + " where ID='" + Id + "'");
                for (int i = 0; i < MyDataTable.Rows.Count; i++)
                {
                    return Functions.Check_NullValues(MyDataTable.Rows[i]["MAPPING"], "STRING").ToString();
                }
                return "";
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Bestätigung an den Hotelier senden
        /// </summary>
        /// <param name="Reservierung_Temp"></param>
        /// <returns></returns>
        public Boolean Send_StornoBestaetigungBooking(Reservierung Reservierung_Temp)
        {
            // Returns true both when the notice was sent and when the hotel has bBestaetigungHotel
            // switched off. It returns false only when an exception reaches this method.
            // Send_MailHotel catches its own errors, so a failed SMTP send still yields true.
            Functions Functions = new Functions();
            try
            {
                // Allgemein ermitteln
                IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions AllgemeinFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp = AllgemeinFunctions.Get_Allgemein(Reservierung_Temp.sHotelId);

                // E-Mail an das Hotel senden (falss gewünscht)
                if (Allgemein_Temp.bBestaetigungHotel == true)
                {
                    // Bestätigung erstellen inkl. Übersetzung anhand der Sprache im Hotel
                    Boolean bStambuch = false;
                    // Passing false as bGast gives the notice the fixed German or English labels
                    // chosen by the hotel language instead of the translated resources.
                    String sBestaetigung = Create_Bestaetigung(Reservierung_Temp, Allgemein_Temp, bStambuch);

                    // Bestätigung an die Hotelmitarbeiter senden
                    Send_MailHotel(Reservierung_Temp, Allgemein_Temp, sBestaetigung);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Fehler in die Datenbank schreiben
                Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The exception is not passed on, so false is the caller's only sign of failure.
                return false;
            }
        }

        /// <summary>
        /// Cancels the reservation and runs its follow-up steps in a fixed order: status,
        /// availability, optional mails, statistics. It returns true when all steps finish. Any
        /// exception is logged and turns into false, and nothing in this method reverts the steps
        /// already done. sUser goes to the status change and sSystem to the statistics; without
        /// sUser, the system name is used for both.
        /// </summary>
        public Boolean Delete_Reservierung(Reservierung Reservierung_Temp, Boolean bEmail, String sSystem, String sUser = "")
        {
            Functions Functions = new Functions();
            try
            {
                // sUser auf sSystem setzen, falls der Parameter nicht übergeben wurde
                if (sUser == "") { sUser = sSystem; }

                // Allgemein ermitteln
                IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions AllgemeinFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
                IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp = AllgemeinFunctions.Get_Allgemein(Reservierung_Temp.sHotelId);

                // Reservierung stornieren, Verfügbarkeit neu erstellen
                Functions.Set_StatusReservierungStorniert(Reservierung_Temp.Id, Reservierung_Temp.sHotelId, sUser);
                Functions.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp);

                // With bEmail false no text is built and no mail is sent, but the statistics entry
                // is still written afterwards.
                if (bEmail == true)
                {
                    // Bestätigung erstellen inkl. Übersetzung anhand der Sprache im Hotel
                    Boolean bStambuch = true;
                    // The first text, built with bGast true, keeps the translated resource labels
                    // and goes to the guest and as the guest copy to the hotel. The second, built
                    // with bGast false, uses the fixed labels of the hotel language and is the
                    // hotel's own notice.
                    String sBestaetigungHotel = Create_Bestaetigung(Reservierung_Temp, Allgemein_Temp, bStambuch);
                    bStambuch = false;
                    String sBestaetigungGast = Create_Bestaetigung(Reservierung_Temp, Allgemein_Temp, bStambuch);

                    // Each flag is checked independently, so the hotel can receive up to two
                    // mails: its own notice and the copy of the guest text.
                    if (Allgemein_Temp.bBestaetigungGast == true)
                    {
                        // E-Mail an den Gast senden
                        Send_MailGast(Reservierung_Temp, Allgemein_Temp, sBestaetigungHotel);
                    }
                    if (Allgemein_Temp.bBestaetigungHotel == true)
                    {
                        // E-Mail an das Hotel senden
                        Send_MailHotel(Reservierung_Temp, Allgemein_Temp, sBestaetigungGast);
                    }
                    if (Allgemein_Temp.bBestaetigungGastHotel == true)
                    {
                        // Kopie der Gast-Bestätigung an das Hotel senden
                        Send_MailHotel(Reservierung_Temp, Allgemein_Temp, sBestaetigungHotel);
                    }
                }

                // In Statistiktabelle schreiben
                Functions.Write_StatistikStorniertV5(Reservierung_Temp, sSystem);

                return true;
            }
            catch (Exception ex)
            {
                // Fehler in die Datenbank schreiben
                Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Builds the HTML body as one string. It contains a heading, intro, reservation number
        /// with suffix, dates, total price, booked room, the billing address lines that are not
        /// blank, and the hotel's contact block. With bGast false every label is replaced by fixed
        /// German text when the hotel language is deutsch and by fixed English text otherwise. With
        /// bGast true the labels from the translation resources remain.
        /// </summary>
        private String Create_Bestaetigung(Reservierung Reservierung_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, Boolean bGast = false)
        {
            try
            {
                // These resource labels stay in use only when bGast is true.
                String sBetreff = IxneDex.Translation.IBE.Beschriftung.StornierungBetreff;
                String sText1 = IxneDex.Translation.IBE.Beschriftung.StornierungText;
                String sResNr = IxneDex.Translation.IBE.Beschriftung.Reservierungsnummer;
                String sAnreise = IxneDex.Translation.IBE.Beschriftung.Anreise;
                String sAbreise = IxneDex.Translation.IBE.Beschriftung.Abreise;
                String sPreis = IxneDex.Translation.IBE.Beschriftung.StornierungGesamtpreis;
                String sZimmer = IxneDex.Translation.IBE.Beschriftung.StornierungZimmer;
                String sName = IxneDex.Translation.IBE.Beschriftung.StornierungGastname;
                String sHotel = IxneDex.Translation.IBE.Beschriftung.StornierungHotel;
                String sRechnungsadresse = IxneDex.Translation.IBE.Beschriftung.Rechnungsadresse;

                String sRechnungsname = "";
                String sRechnungsadresse2 = "";

                if (bGast == false)
                {
                    if (Allgemein_Temp.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
                    {
                        sBetreff = "Stornierung einer Online-Buchung";
                        sText1 = "Nachfolgende Buchung wurde storniert";
                        sResNr = "Reservierungsnummer";
                        sAnreise = "Anreise";
                        sAbreise = "Abreise";
                        sPreis = "Gesamtpreis";
                        sZimmer = "Gebuchtes Zimmer";
                        sHotel = "Gebuchtes Hotel";
                        sRechnungsadresse = "Rechnungsadresse";
                    }
                    else
                    {
                        sBetreff = "Cancellation of an online booking";
                        sText1 = "Subsequent posting was canceled";
                        sResNr = "Reservation Number";
                        sAnreise = "Arrival";
                        sAbreise = "Departure";
                        sPreis = "Total price";
                        sZimmer = "Booked room";
                        sHotel = "Booked Hotel";
                        sRechnungsadresse = "Invoice Address";
                    }
                }

                // The text is assembled as a complete HTML 4.01 page with inline Verdana styling
                // and is sent with IsBodyHtml set.
                String sBestaetigung = "<!DOCTYPE HTML PUBLIC \" -//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">";
                sBestaetigung = sBestaetigung + "<html>";
                sBestaetigung = sBestaetigung + "<head>";
                sBestaetigung = sBestaetigung + "</head>";
                sBestaetigung = sBestaetigung + "<body style = \"font-family:verdana; font-size:10pt\">";

                sBestaetigung = sBestaetigung + "<h2>" + sBetreff + "</h2>";
                sBestaetigung = sBestaetigung + "<div><label>" + sText1 + ":</label></div><br>";
                // The number is shown with its suffix, e.g. sResNr "1234" and iResZusatz 2 give
                // "1234-2".
                sBestaetigung = sBestaetigung + "<div><label><b>" + sResNr + ":</b> " + Reservierung_Temp.sResNr + "-" + Reservierung_Temp.iResZusatz + "</label></div>";
                // Both dates use the fixed pattern dd.MM.yyyy, whatever the label language.
                sBestaetigung = sBestaetigung + "<div><label><b>" + sAnreise + ":</b> " + Reservierung_Temp.Anreise.ToString("dd.MM.yyyy") + "</label></div>";
                sBestaetigung = sBestaetigung + "<div><label><b>" + sAbreise + ":</b> " + Reservierung_Temp.Abreise.ToString("dd.MM.yyyy") + "</label></div>";
                // The total is the sum of overnight, board and extras, e.g. 300 + 80 + 20.5 =
                // 400.5. It is shown with two decimals in the current culture's number format.
                sBestaetigung = sBestaetigung + "<div><label><b>" + sPreis + ":</b> " + (Reservierung_Temp.dPreisUebernachtung + Reservierung_Temp.dPreisVerpflegung + Reservierung_Temp.dPreisExtraleistung).ToString("N2") + "</label></div>";

                sBestaetigung = sBestaetigung + "<div><label><b>" + sZimmer + ":</b> " + Reservierung_Temp.sKBez + "</label></div>";

                sBestaetigung = sBestaetigung + "<br><div><label><b> " + sRechnungsadresse + ":</b></label></div> ";

                // A name line appears only if first or last name is non-blank, and the salutation
                // is then put in front, e.g. salutation "Herr" with only the last name "Muster"
                // gives "Herr Muster".
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReVorname) == false)
                    sRechnungsname = sRechnungsname + Reservierung_Temp.sReVorname + " ";
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReNachname) == false)
                    sRechnungsname = sRechnungsname + Reservierung_Temp.sReNachname;
                if (string.IsNullOrWhiteSpace(sRechnungsname) == false)
                {
                    sRechnungsname = Reservierung_Temp.sReAnrede + " " + sRechnungsname;
                    sBestaetigung = sBestaetigung + "<div><label>" + sRechnungsname + "</label></div>";
                }

                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReFirma) == false)
                    sBestaetigung = sBestaetigung + "<div><label>" + Reservierung_Temp.sReFirma + "</label></div>";

                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReStrasse) == false)
                    sBestaetigung = sBestaetigung + "<div><label>" + Reservierung_Temp.sReStrasse + "</label></div>";

                // Postcode and town share one line, each followed by a space, e.g. "12345" and
                // "Town" give "12345 Town ". The line is left out when both are blank.
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sRePlz) == false)
                    sRechnungsadresse2 = sRechnungsadresse2 + Reservierung_Temp.sRePlz + " ";
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReOrt) == false)
                    sRechnungsadresse2 = sRechnungsadresse2 + Reservierung_Temp.sReOrt + " ";
                if (string.IsNullOrWhiteSpace(sRechnungsadresse2) == false)
                    sBestaetigung = sBestaetigung + "<div><label>" + sRechnungsadresse2 + "</label></div>";

                // E-mail and phone follow as separate lines when non-blank. Fax and title of the
                // reservation are not shown.
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReEmail) == false)
                    sBestaetigung = sBestaetigung + "<div><label>" + Reservierung_Temp.sReEmail + "</label></div>";
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReTelefon) == false)
                    sBestaetigung = sBestaetigung + "<div><label>" + Reservierung_Temp.sReTelefon + "</label></div>";

                sBestaetigung = sBestaetigung + "<br>";

                // The hotel block is always written, one line per configuration field, even when a
                // field is empty.
                sBestaetigung = sBestaetigung + "<br><div><label><b>" + sHotel + ":</b></label></div>";
                sBestaetigung = sBestaetigung + "<div><label>" + Allgemein_Temp.sHotelname + "</label></div>";
                sBestaetigung = sBestaetigung + "<div><label>" + Allgemein_Temp.sStrasse + "</label></div>";
                sBestaetigung = sBestaetigung + "<div><label>" + Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt + "</label></div>";
                sBestaetigung = sBestaetigung + "<div><label>" + Allgemein_Temp.sTelefon + "</label></div>";
                sBestaetigung = sBestaetigung + "<div><label>" + Allgemein_Temp.sEmail1 + "</label></div>";

                sBestaetigung = sBestaetigung + "</body>";
                sBestaetigung = sBestaetigung + "</html> ";


                return sBestaetigung;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends the notice to the guest's billing e-mail and does nothing when that address is
        /// blank. The mail is recorded through Save_Bestaetigung before sending, so the log holds
        /// it even when the address then fails the format check and nothing goes out. Errors are
        /// logged and reported via Write_EmailFehlerMailVersand but not rethrown, so the calling
        /// cancellation still counts as done.
        /// </summary>
        private void Send_MailGast(Reservierung Reservierung_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, String sBestaetigung)
        {
            Functions Functions = new Functions();
            String sTo_noreply = Allgemein_Temp.sEmail1;

            try
            {
                // Nur senden, wenn der Gast eine Mailadresse angegeben hat
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sReEmail) == false)
                {
                    // Only an exactly empty first hotel address falls back to
                    // Common.sEmailNoreply, and the result becomes the reply-to address. The
                    // logged subject is BetreffBestaetigung with "*#*" replaced by the hotel name
                    // and "+#+" by the reservation number, while the sent subject is built from
                    // StornierungBetreff and the quoted hotel name.
                    if (sTo_noreply == "") { sTo_noreply = Common.sEmailNoreply; }

                    // E-Mail im Mail-Log speichern
                    Save_Bestaetigung(Reservierung_Temp.sHotelId, Allgemein_Temp.sEmail1, "reservierung@reservations.example", Reservierung_Temp.sReEmail, "", Allgemein_Temp.sEmail1, Allgemein_Temp.sEmail2, IxneDex.Translation.IBE.Beschriftung.BetreffBestaetigung.Replace("*#*", Allgemein_Temp.sHotelname).Replace("+#+", Reservierung_Temp.sResNr), sBestaetigung);

                    // Mail zusammenbauen
                    System.Net.Mail.SmtpClient SmtpClient = new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    // The server name comes from the MailServer app setting, and the port is fixed
                    // to 25.
                    SmtpClient.Port = 25;
                    System.Net.Mail.MailMessage MailMessage = new System.Net.Mail.MailMessage();
                    MailMessage.From = new System.Net.Mail.MailAddress("reservierung@reservations.example");
                    MailMessage.Sender = new System.Net.Mail.MailAddress("reservierung@reservations.example");
                    MailMessage.Subject = IxneDex.Translation.IBE.Beschriftung.StornierungBetreff + " \"" + Allgemein_Temp.sHotelname + "\"";
                    // The Message-ID is built from the local time down to ten-thousandths of a
                    // second in the pattern yyyyMMddHHmmssffff.
                    MailMessage.Headers.Add("Message-ID", String.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.reservations.example"));
                    MailMessage.Body = sBestaetigung;
                    MailMessage.IsBodyHtml = true;
                    MailMessage.SubjectEncoding = System.Text.Encoding.UTF8;
                    MailMessage.BodyEncoding = System.Text.Encoding.UTF8;
                    MailMessage.To.Add(Reservierung_Temp.sReEmail);
                    MailMessage.ReplyToList.Add(new System.Net.Mail.MailAddress(sTo_noreply));
                    if (string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2) == false)
                        MailMessage.ReplyToList.Add(new System.Net.Mail.MailAddress(Allgemein_Temp.sEmail2));

                    // EmailAddressAttribute decides whether the mail goes out. A rejected address
                    // ends the method quietly after the log entry has been written.
                    if (new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(Reservierung_Temp.sReEmail) == true)
                        SmtpClient.Send(MailMessage);
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The final argument true marks the failure as a guest mail; Send_MailHotel passes
                // false.
                Functions.Write_EmailFehlerMailVersand(Reservierung_Temp.sHotelId, Reservierung_Temp.sResNr.ToString(), "Fehler beim Senden der Stornobestätigung an den Gast", Reservierung_Temp.sReEmail, Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, true);
            }
        }

        /// <summary>
        /// Sends the hotel notice to the first hotel address and, if valid, to the second. The
        /// subject is fixed German for a German hotel language and English otherwise, and replies
        /// go to Common.sEmailNoreply. Failures are logged and reported, never rethrown.
        /// </summary>
        private void Send_MailHotel(Reservierung Reservierung_Temp, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, String sBestaetigung)
        {
            Functions Functions = new Functions();
            String sTo = "";

            // to
            if (string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail1) == false)
                sTo = Allgemein_Temp.sEmail1;

            try
            {
                // Betreff definieren
                String sSubject = "Cancellation of an online booking";
                if (Allgemein_Temp.enumSprache == Admin.Konfiguration.Allgemein.EnumSprache.deutsch) { sSubject = "Stornierung einer Online-Buchung"; }

                // E-Mail im Mail-Log speichern
                Save_Bestaetigung(Reservierung_Temp.sHotelId, "reservierung@reservations.example", "reservierung@reservations.example", Allgemein_Temp.sEmail1, Allgemein_Temp.sEmail2, "reservierung@reservations.example", "", sSubject, sBestaetigung);

                // Without a first address the method ends after the log entry, so the second
                // address alone never receives the notice.
                if (sTo != "")
                {
                    // Mail zusammenbauen
                    System.Net.Mail.SmtpClient SmtpClient = new System.Net.Mail.SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
                    SmtpClient.Port = 25;
                    System.Net.Mail.MailMessage MailMessage = new System.Net.Mail.MailMessage();
                    MailMessage.From = new System.Net.Mail.MailAddress("reservierung@reservations.example");
                    MailMessage.Sender = new System.Net.Mail.MailAddress("reservierung@reservations.example");
                    MailMessage.Subject = sSubject;
                    MailMessage.Headers.Add("Message-ID", String.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "mail.reservations.example"));
                    MailMessage.Body = sBestaetigung;
                    MailMessage.IsBodyHtml = true;
                    MailMessage.SubjectEncoding = System.Text.Encoding.UTF8;
                    MailMessage.BodyEncoding = System.Text.Encoding.UTF8;
                    MailMessage.To.Add(sTo);
                    MailMessage.ReplyToList.Add(new System.Net.Mail.MailAddress(Common.sEmailNoreply));
                    // The second address is added only when it is non-blank and passes the format
                    // check, so a malformed second address is skipped and the mail still goes to
                    // the first.
                    if (string.IsNullOrWhiteSpace(Allgemein_Temp.sEmail2) == false && new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(Allgemein_Temp.sEmail2) == true)
                        MailMessage.To.Add(Allgemein_Temp.sEmail2);

                    if (new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(sTo) == true)
                        SmtpClient.Send(MailMessage);
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehlerMailVersand(Reservierung_Temp.sHotelId, Reservierung_Temp.sResNr.ToString(), "Fehler beim Senden der Stornobestätigung an das Hotel", "", Allgemein_Temp.sEmail1 + ", " + Allgemein_Temp.sEmail2, false);
            }
        }

        /// <summary>
        /// Writes one EMAIL_LOG row with a new Guid as id, each text value passed through
        /// Check_Eingaben, and the local time as DATUM in the current culture's format. Errors are
        /// only logged, so a failing log insert does not stop the mail that follows.
        /// </summary>
        private void Save_Bestaetigung(String sHotelId, String sMailFrom, String sMailSender, String sEmpfaengerMail1, String sEmpfaengerMail2, String sAntwortMail1, String sAntwortMail2, String sBetreff, String sBestaetigung)
        {
            Functions Functions = new Functions();
            IxneDex.Database.SqlFunctions SqlFunctions = new IxneDex.Database.SqlFunctions();
            try
            {
                String sSqlBefehl = "insert EMAIL_LOG (ID, HOTEL_ID, MAIL_FROM, MAIL_SENDER, EMPFAENGER_MAIL1, EMPFAENGER_MAIL2, ANTWORT_MAIL1, ANTWORT_MAIL2, BETREFF, BESTAETIGUNG, DATUM) values(" +
                                                "'" + Guid.NewGuid().ToString() + "', " +
                                                "'" + Functions.Check_Eingaben(sHotelId) + "', " +
                                                "'" + Functions.Check_Eingaben(sMailFrom) + "', " +
                                                "'" + Functions.Check_Eingaben(sMailSender) + "', " +
                                                "'" + Functions.Check_Eingaben(sEmpfaengerMail1) + "', " +
                                                "'" + Functions.Check_Eingaben(sEmpfaengerMail2) + "', " +
                                                "'" + Functions.Check_Eingaben(sAntwortMail1) + "', " +
                                                "'" + Functions.Check_Eingaben(sAntwortMail2) + "', " +
                                                "'" + Functions.Check_Eingaben(sBetreff) + "', " +
                                                "'" + Functions.Check_Eingaben(sBestaetigung) + "', " +
                                                "'" + System.DateTime.Now.ToString() + "')";
                SqlFunctions.Save_DataToDatabase(sSqlBefehl, false);
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
