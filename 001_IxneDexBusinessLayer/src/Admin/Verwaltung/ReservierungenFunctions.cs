/*
 * Exports and loads hotel reservations from the RESERVIERUNG table into ReservierungListe and
 * Reservierung objects, and requests a card link from an external payment endpoint. The list and
 * lookup methods build SQL text, run it through SqlFunctions.Get_DataFromDatabase, and turn each
 * row into a Reservierung. The full mapping in Get_Daten then fills guests, extras, prices, gifts
 * and wishes, plus display names, with one or more extra queries per reservation.
 * Get_Reservierungliste first computes the date range fields on the list, and only then does
 * Get_Sql read them to add filters, so that order matters. Get_DownloadListe reloads the full data
 * and writes it as a semicolon-separated file. Most methods log failures through
 * Functions.Write_ProtokollFehler and rethrow; Get_Daten and Get_Verpflegung log and return
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using IxneDex.Database;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;

using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    /// <summary>
    /// Holds no fields: every method creates its own Functions and SqlFunctions helpers, so
    /// instances carry no state between calls. Any method can be called on a fresh instance.
    /// </summary>
    public class ReservierungenFunctions
    {
        public ReservierungenFunctions()
        {
            
        }

        /// <summary>
        /// Writes the filtered reservation list of one hotel to a CSV file and returns the file's
        /// full path. The caller's ReservierungListe supplies the hotel id and the filter values.
        /// It is reloaded with full detail, so its L_R and any empty booking-date filter strings
        /// are replaced as a side effect. The log folder, the Kunden subfolder and the hotel
        /// subfolder are created as needed. Any exception is logged with the hotel id and rethrown.
        /// </summary>
        public string Get_DownloadListe(ReservierungListe ReservierungListe_Temp)
        {
            Functions functions = new Functions();
            try
            {
                // The file ends up at <log folder>/Kunden/<sHotelId>/Reservierungen.csv. sHotelId
                // becomes a folder name as it stands, so it must be non-null and valid in a path.
                string sPfadLog = functions.Get_LogOrdner();
                // Each folder level is checked and created before the StreamWriter opens the file.
                // Without the hotel folder, opening the writer would throw
                // DirectoryNotFoundException.
                if (!System.IO.Directory.Exists(sPfadLog))
                {
                    System.IO.Directory.CreateDirectory(sPfadLog);
                }
                if (!System.IO.Directory.Exists(System.IO.Path.Combine(sPfadLog, "Kunden")))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(sPfadLog, "Kunden"));
                }
                if (!System.IO.Directory.Exists(System.IO.Path.Combine(sPfadLog, "Kunden", ReservierungListe_Temp.sHotelId)))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.Combine(sPfadLog, "Kunden", ReservierungListe_Temp.sHotelId));
                }
                // An earlier export of the same hotel is removed first. The writer below also
                // opens with append set to false, so the new file never keeps old rows.
                if (System.IO.File.Exists(System.IO.Path.Combine(sPfadLog, "Kunden", ReservierungListe_Temp.sHotelId, "Reservierungen.csv")))
                {
                    System.IO.File.Delete(System.IO.Path.Combine(sPfadLog, "Kunden", ReservierungListe_Temp.sHotelId, "Reservierungen.csv"));
                }
                // The export needs guests, extras, meal and category names, which only the full
                // mapping (bAlleDatenLaden = true) provides. The light path leaves those members
                // unassigned.
                ReservierungListe_Temp = Get_Reservierungliste(ReservierungListe_Temp, true);           
                // The encoding is the platform default, not forced UTF-8. Any program reading the
                // file must use the same code page to get umlauts right.
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(System.IO.Path.Combine(sPfadLog, "Kunden", ReservierungListe_Temp.sHotelId, "Reservierungen.csv"), false, System.Text.Encoding.Default))
                { 
                    // The header is one line of translated Beschriftung labels, each followed by
                    // ";". Its columns must stay in the same order and number as the fields
                    // appended to sInfo for each reservation below. Adding a column in one place
                    // without the other shifts every later column.
                    string sTextInfo = "";
                    sTextInfo = sTextInfo + Beschriftung.Buchungsdatum + ";";
                    sTextInfo = sTextInfo + Beschriftung.Reservierungsnummer + ";";
                    sTextInfo = sTextInfo + Beschriftung.Reservierungscode + ";";
                    sTextInfo = sTextInfo + Beschriftung.FremdsystemNummer + ";";
                    sTextInfo = sTextInfo + Beschriftung.Storniert + ";";
                    sTextInfo = sTextInfo + Beschriftung.StornoDatum + ";";
                    sTextInfo = sTextInfo + Beschriftung.Buchungscode + ";";
                    sTextInfo = sTextInfo + Beschriftung.Rabatt + ";";
                    sTextInfo = sTextInfo + Beschriftung.Anreise + ";";
                    sTextInfo = sTextInfo + Beschriftung.Abreise + ";";
                    sTextInfo = sTextInfo + Beschriftung.Kategorie + ";";
                    sTextInfo = sTextInfo + Beschriftung.Arrangements + ";";
                    sTextInfo = sTextInfo + Beschriftung.Verpflegung + ";";
                    sTextInfo = sTextInfo + Beschriftung.RateBezeichnung + ";";
                    sTextInfo = sTextInfo + Beschriftung.Newsletter + ";";
                    sTextInfo = sTextInfo + Beschriftung.Sonderwuensche + ";";
                    sTextInfo = sTextInfo + Beschriftung.Waehrung + ";";
                    sTextInfo = sTextInfo + Beschriftung.Quelle + ";";
                    sTextInfo = sTextInfo + Beschriftung.Bezahlt + ";";
                    sTextInfo = sTextInfo + Beschriftung.Kreditkarte + ";";
                    sTextInfo = sTextInfo + Beschriftung.GutscheinNummer + ";";
                    sTextInfo = sTextInfo + Beschriftung.Buchungsgarantie + ";";
                    sTextInfo = sTextInfo + Beschriftung.Vorauszahlung + ";";
                    sTextInfo = sTextInfo + Beschriftung.Stornofrist + ";";
                    sTextInfo = sTextInfo + Beschriftung.AnzahlErwachsene + ";";
                    sTextInfo = sTextInfo + Beschriftung.AnzahlKinder + ";";
                    sTextInfo = sTextInfo + Beschriftung.Gesamtpreis + ";";
                    sTextInfo = sTextInfo + Beschriftung.PreisUebernachtung + ";";
                    sTextInfo = sTextInfo + Beschriftung.PreisVerpflegung + ";";
                    sTextInfo = sTextInfo + Beschriftung.PreisExtraleistung + ";";
                    sTextInfo = sTextInfo + Beschriftung.InfoBesteller + ";";
                    sTextInfo = sTextInfo + Beschriftung.Anrede + ";";
                    sTextInfo = sTextInfo + Beschriftung.Titel + ";";
                    sTextInfo = sTextInfo + Beschriftung.Vorname + ";";
                    sTextInfo = sTextInfo + Beschriftung.Nachname + ";";
                    sTextInfo = sTextInfo + Beschriftung.Firma + ";";
                    sTextInfo = sTextInfo + Beschriftung.Straße + ";";
                    sTextInfo = sTextInfo + Beschriftung.Plz + ";";
                    sTextInfo = sTextInfo + Beschriftung.Ort + ";";
                    sTextInfo = sTextInfo + Beschriftung.Land + ";";
                    sTextInfo = sTextInfo + Beschriftung.Telefon + ";";
                    sTextInfo = sTextInfo + Beschriftung.Fax + ";";
                    sTextInfo = sTextInfo + Beschriftung.Email + ";";
                    // The second address block repeats Anrede through Land but has no Titel,
                    // Telefon, Fax or Email. This matches the eight sRe2 fields written per row.
                    sTextInfo = sTextInfo + Beschriftung.InfoRechnungsempfaenger + ";";
                    sTextInfo = sTextInfo + Beschriftung.Anrede + ";";
                    sTextInfo = sTextInfo + Beschriftung.Vorname + ";";
                    sTextInfo = sTextInfo + Beschriftung.Nachname + ";";
                    sTextInfo = sTextInfo + Beschriftung.Firma + ";";
                    sTextInfo = sTextInfo + Beschriftung.Straße + ";";
                    sTextInfo = sTextInfo + Beschriftung.Plz + ";";
                    sTextInfo = sTextInfo + Beschriftung.Ort + ";";
                    sTextInfo = sTextInfo + Beschriftung.Land + ";";
                    // The last two headings describe the subfields inside one cell: guests as
                    // "Anrede Vorname Nachname, Email, Geburtsdatum" and extras as "Anzahl,
                    // Bezeichnung, Gesamtpreis".
                    sTextInfo = sTextInfo + Beschriftung.GaesteNamen + " (" + Beschriftung.Anrede + " " + Beschriftung.Vorname + " " + Beschriftung.Nachname + ", " + Beschriftung.Email + ", "+Beschriftung.Geburtsdatum+");";
                    sTextInfo = sTextInfo + Beschriftung.Extraleistungen + " (" + Beschriftung.Anzahl + ", " + Beschriftung.Bezeichnung + ", " + Beschriftung.Gesamtpreis + ");";
                    writer.WriteLine(sTextInfo);
                    // Reservations are written in the order Get_Reservierungliste returned them,
                    // which is newest booking date first. With no matching rows, the file holds
                    // only the header line.
                    for (int i = 0;i< ReservierungListe_Temp.L_R.Count; i++)
                    {
                        double dPreisGes = 0;
                        // The total column is the sum of the three stored partial prices. For
                        // example, extras 50, nights 300 and meals 80 give 430, written as 430.00
                        // or 430,00 depending on the culture.
                        dPreisGes = ReservierungListe_Temp.L_R[i].dPreisExtra + ReservierungListe_Temp.L_R[i].dPreisNaechte + ReservierungListe_Temp.L_R[i].dPreisVerpf;
                        string sInfo = "";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].Buchungsdatum.ToString("dd.MM.yyyy") + ";";
                        // The booking number is written as number and suffix joined by a dash. For
                        // example, sResNr "1234" with iResZusatz 2 gives "1234-2", the same form
                        // that Get_Sql and Get_ReservierungZahlung split on the first dash.
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sResNr + "-" + ReservierungListe_Temp.L_R[i].iResZusatz.ToString() + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sResCode + ";";
                        // The foreign-system column prefers the foreign number and falls back to
                        // the foreign id. If both are blank, an empty cell keeps the column count
                        // intact.
                        if (!string.IsNullOrWhiteSpace(ReservierungListe_Temp.L_R[i].sResNrFremd))
                        {
                            sInfo = sInfo + ReservierungListe_Temp.L_R[i].sResNrFremd + ";";
                        }
                        else if (!string.IsNullOrWhiteSpace(ReservierungListe_Temp.L_R[i].sResIdFremd))
                        {
                            sInfo = sInfo + ReservierungListe_Temp.L_R[i].sResIdFremd + ";";
                        }
                        else
                        {
                            sInfo = sInfo + ";";
                        }
                        // Boolean columns are written as "1" when true and as an empty cell
                        // otherwise, never as "0" or "False".
                        sInfo = sInfo + (ReservierungListe_Temp.L_R[i].bStorno==true?"1;":";");
                        if (ReservierungListe_Temp.L_R[i].bStorno == true)
                        {
                            // The cancellation date is written only for cancelled reservations.
                            // For all others the cell stays empty, whatever STORNO_DATUM holds.
                            sInfo = sInfo + ReservierungListe_Temp.L_R[i].StornoDatum.ToString("dd.MM.yyyy") + ";";
                        }
                        else
                        {
                            sInfo = sInfo + ";";
                        }
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sBuchungscode + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRabatt + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].Anreise.ToString("dd.MM.yyyy") + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].Abreise.ToString("dd.MM.yyyy") + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sKBez + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sABez + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sVBez + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRate + ";";
                        sInfo = sInfo + (ReservierungListe_Temp.L_R[i].bNewsletter==true?"1;":";");
                        // Special requests are free text, so they go through Get_CsvFeld. A
                        // semicolon or line break in them would otherwise split the row.
                        sInfo = sInfo + Get_CsvFeld(ReservierungListe_Temp.L_R[i].sSonderwuensche);
                        // The currency cell shows the Name of the DisplayAttribute on the
                        // enumWaehrung value, not the enum name. A currency member without that
                        // attribute would fail at .Name, and that aborts the whole export.
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].enumWaehrung.GetAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>().Name + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sQuelle + ";";
                        sInfo = sInfo + (ReservierungListe_Temp.L_R[i].bBezahlt == true ? "1;" : ";");
                        // The card column only flags whether a card token is stored. The token
                        // itself is never written to the file.
                        if (!string.IsNullOrWhiteSpace(ReservierungListe_Temp.L_R[i].sTokenKK))
                        {
                            sInfo = sInfo + "1;";
                        }
                        else
                        {
                            sInfo = sInfo + ";";
                        }
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sGutscheinNummer + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sBuchungsgarantie + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sVorauszahlung + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sStornofrist + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].iAnzErw.ToString() + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].iAnzKind.ToString() + ";";
                        // The price cells use "N2" in the current culture, so they may contain a
                        // thousands separator. For example, 1234.5 becomes "1,234.50" or
                        // "1.234,50".
                        sInfo = sInfo + dPreisGes.ToString("N2") + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].dPreisNaechte.ToString("N2") + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].dPreisVerpf.ToString("N2") + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].dPreisExtra.ToString("N2") + ";";
                        // This empty cell sits under the InfoBesteller heading, which is a section
                        // label with no value of its own.
                        sInfo = sInfo + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReAnrede + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReTitel + ";";
                        // First and last names are quoted like other free text. Anrede, Titel,
                        // Firma and the address fields are written unquoted.
                        sInfo = sInfo + Get_CsvFeld(ReservierungListe_Temp.L_R[i].sReVorname);
                        sInfo = sInfo + Get_CsvFeld(ReservierungListe_Temp.L_R[i].sReNachname);
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReFirma + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReStrasse + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRePlz + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReOrt + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReLand + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReTelefon + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReFax + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sReEmail + ";";
                        // This empty cell sits under the InfoRechnungsempfaenger section heading,
                        // which starts the second address block.
                        sInfo = sInfo + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRe2Anrede + ";";
                        sInfo = sInfo + Get_CsvFeld(ReservierungListe_Temp.L_R[i].sRe2Vorname);
                        sInfo = sInfo + Get_CsvFeld(ReservierungListe_Temp.L_R[i].sRe2Nachname);
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRe2Firma + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRe2Strasse + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRe2Plz + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRe2Ort + ";";
                        sInfo = sInfo + ReservierungListe_Temp.L_R[i].sRe2Land + ";";
                        // All guests of a reservation are joined into one cell, in the iNummer
                        // order set by Get_Gaeste.
                        string sGast = "";
                        for (int g = 0; g < ReservierungListe_Temp.L_R[i].L_G.Count; g++)
                        {
                            string sGast2 = ReservierungListe_Temp.L_R[i].L_G[g].sAnrede + " " + ReservierungListe_Temp.L_R[i].L_G[g].sVorname + " " + ReservierungListe_Temp.L_R[i].L_G[g].sNachname;
                            // Name parts are joined with single spaces, so empty names leave only
                            // blanks, which IsNullOrWhiteSpace treats as empty. The ", " is then
                            // skipped. For example, no names with email "a@b" gives "  a@b"
                            // instead of ",  a@b".
                            sGast2 = sGast2 + (!string.IsNullOrWhiteSpace(sGast2) ? ", " : "") + ReservierungListe_Temp.L_R[i].L_G[g].sEmail;
                            sGast2 = sGast2 + (!string.IsNullOrWhiteSpace(sGast2) ? ", " : "") + ReservierungListe_Temp.L_R[i].L_G[g].sGeburtstag;
                            // " | " is added only between guests, never after the last one. It is
                            // also skipped when a guest's text is blank.
                            if (!String.IsNullOrWhiteSpace(sGast2) && g < ReservierungListe_Temp.L_R[i].L_G.Count-1)
                            {
                                sGast2 = sGast2 + " | ";
                            }
                            // Two guests give, for example, "Gast 1: Frau Eva Beispiel, eva@x,
                            // 01.02.1990 | Gast 2: Herr Max Beispiel, , ". The "Gast n:" prefix is
                            // added even when the guest text is empty.
                            sGast = sGast + String.Format("Gast {0}: {1}", g+1, sGast2);
                        }
                        sInfo = sInfo + Get_CsvFeld(sGast);
                        string sExtralsitung = "";
                        for(int j=0; j < ReservierungListe_Temp.L_R[i].L_E.Count; j++)
                        {
                            string sExtra = String.Format("{0} x ",ReservierungListe_Temp.L_R[i].L_E[j].iAnzahl);
                            sExtra = sExtra + ReservierungListe_Temp.L_R[i].L_E[j].sBez + ", ";
                            // Each extra reads "<Anzahl> x <Bezeichnung>, <Preis> ". For example,
                            // 2, "Massage" and 80 give "2 x Massage, 80.00 ". With the separator,
                            // the next entry follows after "  | ".
                            sExtra = sExtra + ReservierungListe_Temp.L_R[i].L_E[j].dPreis.ToString("N2") + " ";
                            if (!string.IsNullOrWhiteSpace(sExtra) && j < ReservierungListe_Temp.L_R[i].L_E.Count - 1)
                            {
                                sExtra = sExtra + " | ";
                            }
                            sExtralsitung = sExtralsitung + String.Format("Extraleistung {0}: {1}",j+1,sExtra);
                        }
                        // The extras text is the last column. It is appended with a closing ";"
                        // and, unlike the guest cell, is not passed through Get_CsvFeld.
                        sInfo = sInfo + sExtralsitung + ";";
                        writer.WriteLine(sInfo);
                    }
                }
                // The returned path is the same combination used to write the file, so the caller
                // can read or offer it for download right away.
                return System.IO.Path.Combine(sPfadLog, "Kunden", ReservierungListe_Temp.sHotelId, "Reservierungen.csv");
            }
            catch(Exception ex)
            {
                // The hotel id is logged with the error. If ReservierungListe_Temp itself was
                // null, this line throws a NullReferenceException in place of the original error.
                functions.Write_ProtokollFehler(ReservierungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace); 
                throw;
            }
        }

        /// <summary>
        /// A free-text column of the export: in quotes, inner quotes doubled, then the separator,
        /// so a semicolon or line break stays inside the column.
        /// </summary>
        private static string Get_CsvFeld(string sText)
        {
            // A null input becomes an empty quoted field. For example, He said "hi"; becomes "He
            // said ""hi"";" followed by the separator, so the inner semicolon stays part of the
            // text.
            return "\"" + (sText ?? "").Replace("\"", "\"\"") + "\";";
        }

        /// <summary>
        /// Loads the reservations of ReservierungListe_Temp.sHotelId that match its filters, newest
        /// booking first. Only rows with BEARBEITET and VORMERKUNG_ZAHLUNG set to 'False' are
        /// loaded. With bAlleDatenLaden false, each entry holds only the list fields. With true,
        /// each goes through Get_Daten, which costs several queries per row. The same list object
        /// is filled and returned.
        /// </summary>
        public ReservierungListe Get_Reservierungliste(ReservierungListe ReservierungListe_Temp, bool bAlleDatenLaden = false)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                // The Hotline V4 flag is read once per list and passed to every Get_Daten call. It
                // changes only the meal lookup in Get_Verpflegung.
                bool bHotlineV4 = functions.Check_HotlineV4Aktiv(ReservierungListe_Temp.sHotelId);
                // L_R is replaced, not appended to, so calling this twice on one list object does
                // not duplicate entries.
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                // Eight single-row queries find the earliest (asc) and latest (desc) departure,
                // arrival, booking and cancellation dates of the hotel. Get_Datum returns
                // DateTime.MinValue or MaxValue when the hotel has no rows.
                ReservierungListe_Temp.DateTime_AbMin = Get_Datum(ReservierungListe_Temp, "ABREISE", "asc");
                ReservierungListe_Temp.DateTime_AbMax = Get_Datum(ReservierungListe_Temp, "ABREISE", "desc");
                ReservierungListe_Temp.DateTime_AnMin = Get_Datum(ReservierungListe_Temp, "ANREISE", "asc");
                ReservierungListe_Temp.DateTime_AnMax = Get_Datum(ReservierungListe_Temp, "ANREISE", "desc");
                ReservierungListe_Temp.DateTime_BDatMin = Get_Datum(ReservierungListe_Temp, "BUCHUNGSDATUM", "asc");
                ReservierungListe_Temp.DateTime_BDatMax = Get_Datum(ReservierungListe_Temp, "BUCHUNGSDATUM", "desc");
                ReservierungListe_Temp.DateTime_SDatMin = Get_Datum(ReservierungListe_Temp, "STORNO_DATUM", "asc");
                ReservierungListe_Temp.DateTime_SDatMax = Get_Datum(ReservierungListe_Temp, "STORNO_DATUM", "desc");
                // With no reservations, the booking-date range defaults to the last day, from now
                // minus 24 hours up to now. Get_Sql uses these values when no booking-date filter
                // was entered.
                if (ReservierungListe_Temp.DateTime_BDatMin == DateTime.MinValue)
                {
                    ReservierungListe_Temp.DateTime_BDatMin = DateTime.Now.Subtract(new TimeSpan(1, 0, 0, 0));
                }
                // An empty cancellation range starts at the booking minimum, so it has a usable
                // lower bound.
                if (ReservierungListe_Temp.DateTime_SDatMin == DateTime.MinValue)
                {
                    ReservierungListe_Temp.DateTime_SDatMin = ReservierungListe_Temp.DateTime_BDatMin;
                }
                if (ReservierungListe_Temp.DateTime_BDatMax == DateTime.MaxValue)
                {
                    ReservierungListe_Temp.DateTime_BDatMax = DateTime.Now;
                }
                if (ReservierungListe_Temp.DateTime_SDatMax == DateTime.MaxValue)
                {
                    ReservierungListe_Temp.DateTime_SDatMax = DateTime.Now;
                }
                // false.ToString() yields "False", so the flag columns are compared as the text
                // 'False'. The database must store or convert them that way.
                string sSql = "select * from RESERVIERUNG where HOTEL_ID='" + functions.Check_Eingaben(ReservierungListe_Temp.sHotelId, true) + "' and BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "'";
                // Get_Sql appends the user filters. It must run after the DateTime_BDat fields
                // above are set, because it copies them into empty sBDatVon and sBDatBis.
                Get_Sql(ref sSql, ReservierungListe_Temp);
                
                // Newest bookings come first. The CSV export keeps this order.
                sSql = sSql + " order by BUCHUNGSDATUM DESC";
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase(sSql);
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // The mode is checked per row, so every entry of one call uses the same mode.
                    if (bAlleDatenLaden == true)
                    {
                        Reservierung Reservierung_Temp = new Reservierung();
                        Reservierung_Temp.L_E = new List<Extraleistung>();
                        Reservierung_Temp.L_G = new List<Gast>();
                        Reservierung_Temp.L_P = new List<Preis>();
                        Reservierung_Temp.L_Ges = new List<Geschenk>();
                        Reservierung_Temp.L_W = new List<Wunsch>();
                        Reservierung_Temp = Get_Daten(Reservierung_Temp, DataTable_Temp, i, ReservierungListe_Temp.sHotelId, bHotlineV4);
                        ReservierungListe_Temp.L_R.Add(Reservierung_Temp);
                    }
                    else
                    {
                        // Light mode copies only the columns needed for the overview list. L_E,
                        // L_G, L_P, names, codes and address details are not assigned here, so
                        // callers of light mode must not rely on them.
                        ReservierungListe_Temp.L_R.Add(
                            new Reservierung
                            {
                                Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                sHotelId = functions.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                sQuelle = functions.Check_NullValues(DataTable_Temp.Rows[i]["QUELLE"], "STRING").ToString(),
                                sResNr = functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString(),
                                iResZusatz = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSZUSATZ"], "INT")),
                                sResNrFremd = functions.Check_NullValues(DataTable_Temp.Rows[i]["FREMDSYSTEM_RESERVIERUNG_NUMMER"], "STRING").ToString(),
                                Anreise = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANREISE"], "DATETIME")),
                                Abreise = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["ABREISE"], "DATETIME")),
                                sReVorname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_VORNAME"], "STRING").ToString(),
                                sReNachname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_NACHNAME"], "STRING").ToString(),
                                Buchungsdatum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNGSDATUM"], "DATETIME")),
                                StornoDatum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNO_DATUM"], "DATETIME")),
                                bStorno = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNIERT"], "BOOL")),
                                bVormerkung = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["VORMERKUNG_ANGEBOT"], "BOOL")),
                                dPreisExtra = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_EXTRALEISTUNG"], "DOUBLE")),
                                dPreisNaechte = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_UEBERNACHTUNG"], "DOUBLE")),
                                dPreisVerpf = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_VERPFLEGUNG"], "DOUBLE")),
                                bBezahlt = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["BEZAHLT"], "BOOL")),
                                sTokenKK = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_TOKEN_NUMMER"], "STRING").ToString(),
                                iAnzErw= Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_ERWACHSENE"], "INT")),
                                iAnzKind= Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_KINDER"], "INT"))
                            }
                        );
                    }
                }
                // The returned object is the same instance that was passed in, now holding the
                // date range fields and L_R.
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(ReservierungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns a lightweight list of reservations not yet fetched by an external connection,
        /// across all hotels. Each entry holds only Id, hotel id, arrival, number and suffix.
        /// bStorniert chooses between cancelled reservations not yet fetched as cancellations, and
        /// reservations without a change flag not yet fetched at all. Both lists are ordered by
        /// booking date, oldest first.
        /// </summary>
        public ReservierungListe Get_ReservierunglisteConnectHelper(bool bStorniert)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe ReservierungListe_Temp = new ReservierungListe();
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                string sSql = "";
                if(bStorniert == true)
                {
                    // Cancelled, unprocessed, unpaid-reservation rows count as not yet fetched
                    // when ABGEHOLT_STORNO is null or 'False' and ABGEHOLT_STORNO_DATUM is null.
                    // The STORNIERT condition appears twice, which leaves the result unchanged.
                    sSql = "select * from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and STORNIERT='" + true.ToString() + "' and (ABGEHOLT_STORNO is null or ABGEHOLT_STORNO='" + false.ToString() + "') and ABGEHOLT_STORNO_DATUM is null and STORNIERT='" + true.ToString() + "' order by BUCHUNGSDATUM";
                }
                else
                {
                    // In this branch, not fetched means ABGEHOLT is null or 'False' and
                    // ABGEHOLT_DATUM is null. Rows flagged with AENDERUNG are left out, as are
                    // rows with VORMERKUNG_ZAHLUNG set.
                    sSql = "select * from RESERVIERUNG where AENDERUNG='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and (ABGEHOLT is null or ABGEHOLT='" + false.ToString() + "') and ABGEHOLT_DATUM is null order by BUCHUNGSDATUM";
                }
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase(sSql);
                // The DataTable rows are turned into light Reservierung entries and appended to
                // ReservierungListe_Temp.L_R.
                Get_ReservierungenConnectHelper(ref ReservierungListe_Temp, DataTable_Temp);
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same selection as Get_ReservierunglisteConnectHelper, but every row is fully mapped
        /// through Get_ReservierungenConnect and Get_Daten. This includes guests, extras, prices,
        /// gifts, wishes and names, so each row costs several extra queries.
        /// </summary>
        public ReservierungListe Get_ReservierunglisteConnect(bool bStorniert)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe ReservierungListe_Temp = new ReservierungListe();
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                string sSql = "";
                if (bStorniert == true)
                {
                    sSql = "select * from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and STORNIERT='" + true.ToString() + "' and (ABGEHOLT_STORNO is null or ABGEHOLT_STORNO='" + false.ToString() + "') and ABGEHOLT_STORNO_DATUM is null and STORNIERT='" + true.ToString() + "' order by BUCHUNGSDATUM";
                }
                else
                {
                    sSql = "select * from RESERVIERUNG where AENDERUNG='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and (ABGEHOLT is null or ABGEHOLT='" + false.ToString() + "') and ABGEHOLT_DATUM is null order by BUCHUNGSDATUM";
                }
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase(sSql);
                // The list's sHotelId is not set in this method, so the Hotline V4 check in
                // Get_ReservierungenConnect runs with whatever value a new ReservierungListe holds
                // there.
                Get_ReservierungenConnect(ref ReservierungListe_Temp, DataTable_Temp);
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the full reservations of one hotel flagged with VORMERKUNG_ANGEBOT that have not
        /// yet been fetched as such. Fetch state is tracked in ABGEHOLT_VORMERKUNG_ANGEBOT and its
        /// date column. Results are ordered oldest booking first.
        /// </summary>
        public ReservierungListe Get_ReservierunglisteVormerkungConnect(string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe ReservierungListe_Temp = new ReservierungListe();
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                // Rows with VORMERKUNG_ZAHLUNG set are left out here as in every other list query
                // of this class. A row counts as unfetched only when both its flag and its fetch
                // date are unset.
                string sSql = "select * from RESERVIERUNG where VORMERKUNG_ANGEBOT='" + true.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true) + "' and (ABGEHOLT_VORMERKUNG_ANGEBOT is null or ABGEHOLT_VORMERKUNG_ANGEBOT='" + false.ToString() + "') and ABGEHOLT_VORMERKUNG_ANGEBOT_DATUM is null order by BUCHUNGSDATUM";
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase(sSql);
                Get_ReservierungenConnect(ref ReservierungListe_Temp, DataTable_Temp);
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the full new reservations of one hotel not yet fetched. New means
        /// VORMERKUNG_ANGEBOT, AENDERUNG and VORMERKUNG_ZAHLUNG are all 'False', and ABGEHOLT is
        /// unset or 'False' with no ABGEHOLT_DATUM.
        /// </summary>
        public ReservierungListe Get_ReservierunglisteConnect(string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe ReservierungListe_Temp = new ReservierungListe();
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                // The hotel id goes through Functions.Check_Eingaben before it is placed into the
                // quoted literal, as in the other hotel-bound queries.
                string sSql = "select * from RESERVIERUNG where VORMERKUNG_ANGEBOT='" + false.ToString() + "' and AENDERUNG='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true) + "' and (ABGEHOLT is null or ABGEHOLT='" + false.ToString() + "') and ABGEHOLT_DATUM is null order by BUCHUNGSDATUM";
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase(sSql);
                Get_ReservierungenConnect(ref ReservierungListe_Temp, DataTable_Temp);
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the full changed reservations of one hotel not yet fetched as changes. Changed
        /// means AENDERUNG is 'True', while offers and processed rows are left out. Fetch state for
        /// changes is kept apart in ABGEHOLT_AENDERUNG and its date column, independent of
        /// ABGEHOLT.
        /// </summary>
        public ReservierungListe Get_ReservierunglisteAenderungConnect(string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe ReservierungListe_Temp = new ReservierungListe();
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                // A reservation can appear here and also in the Storno list, because this query
                // does not test STORNIERT.
                string sSql = "select * from RESERVIERUNG where VORMERKUNG_ANGEBOT='" + false.ToString() + "' and BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true) + "' and (ABGEHOLT_AENDERUNG is null or ABGEHOLT_AENDERUNG='" + false.ToString() + "') and ABGEHOLT_AENDERUNG_DATUM is null and AENDERUNG='" + true.ToString() + "' order by BUCHUNGSDATUM";
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase(sSql);
                Get_ReservierungenConnect(ref ReservierungListe_Temp, DataTable_Temp);
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the full cancelled reservations of one hotel not yet fetched as cancellations.
        /// Unlike the new and change lists, this query does not exclude offers
        /// (VORMERKUNG_ANGEBOT).
        /// </summary>
        public ReservierungListe Get_ReservierunglisteStornoConnect(string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe ReservierungListe_Temp = new ReservierungListe();
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                // Fetch state for cancellations uses ABGEHOLT_STORNO and ABGEHOLT_STORNO_DATUM.
                // Both must be unset or false for a row to appear.
                string sSql = "select * from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true) + "' and (ABGEHOLT_STORNO is null or ABGEHOLT_STORNO='" + false.ToString() + "') and ABGEHOLT_STORNO_DATUM is null and STORNIERT='" + true.ToString() + "' order by BUCHUNGSDATUM";
                DataTable DataTable_Temp = SqlFunctions.Get_DataFromDatabase(sSql);
                Get_ReservierungenConnect(ref ReservierungListe_Temp, DataTable_Temp);
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one light Reservierung per DataTable row to the list passed by reference. The
        /// row order is kept. An empty table leaves L_R unchanged.
        /// </summary>
        private void Get_ReservierungenConnectHelper(ref ReservierungListe ReservierungListe_Temp, DataTable DataTable_Temp)
        {
            Functions functions = new Functions();
            try
            {
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    ReservierungListe_Temp.L_R.Add(
                        new Reservierung
                        {
                            Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                            sHotelId = functions.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            Anreise = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANREISE"], "DATETIME")),
                            sResNr = functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString(),
                            iResZusatz = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSZUSATZ"], "INT"))
                        }
                    );
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one fully mapped Reservierung per row, with empty child lists created first so
        /// the Get_* loaders in Get_Daten can add to them. Errors from Get_Daten itself are
        /// swallowed there, so a failing row still yields an entry, possibly incomplete.
        /// </summary>
        private void Get_ReservierungenConnect(ref ReservierungListe ReservierungListe_Temp, DataTable DataTable_Temp)
        {
            Functions functions = new Functions();
            try
            {
                // The V4 flag comes from the list's sHotelId. Each row's own HOTEL_ID is read
                // inside Get_Daten but not used for this check.
                bool bHotlineV4 = functions.Check_HotlineV4Aktiv(ReservierungListe_Temp.sHotelId);
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Reservierung Reservierung_Temp = new Reservierung();
                    Reservierung_Temp.L_E = new List<Extraleistung>();
                    Reservierung_Temp.L_G = new List<Gast>();
                    Reservierung_Temp.L_P = new List<Preis>();
                    Reservierung_Temp.L_Ges = new List<Geschenk>();
                    Reservierung_Temp.L_W = new List<Wunsch>();
                    Reservierung_Temp = Get_Daten(Reservierung_Temp, DataTable_Temp, i, ReservierungListe_Temp.sHotelId, bHotlineV4);
                    ReservierungListe_Temp.L_R.Add(Reservierung_Temp);
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Maps row i of DataTable_Temp into the given Reservierung and returns that same instance.
        /// It then loads the child data and display names with further queries keyed by the
        /// reservation Id. The caller must have created L_E, L_G, L_P, L_Ges and L_W, because the
        /// loaders add to them. On any exception the error is logged and the partly filled object
        /// is returned, not rethrown.
        /// </summary>
        public Reservierung Get_Daten(Reservierung Reservierung_Temp, DataTable DataTable_Temp, int i, string sHotelId, bool bHotlineV4Aktiv)
        {
            Functions functions = new Functions();
            try
            {
                // Every column goes through Functions.Check_NullValues with a type hint before
                // conversion or casting, so DBNull is replaced before Convert or a cast sees it.
                Reservierung_Temp.Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");
                Reservierung_Temp.AId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID");
                Reservierung_Temp.KId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID");
                Reservierung_Temp.VId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["VERPFLEGUNG_ID"], "GUID");
                Reservierung_Temp.sRate = functions.Check_NullValues(DataTable_Temp.Rows[i]["RATE"], "STRING").ToString();
                Reservierung_Temp.sHotelId = functions.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString();
                Reservierung_Temp.bNewsletter = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["NEWSLETTER"], "BOOL"));
                Reservierung_Temp.bStorno = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNIERT"], "BOOL"));
                Reservierung_Temp.bVormerkung = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["VORMERKUNG_ANGEBOT"], "BOOL"));
                Reservierung_Temp.VormerkungDatum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["VORMERKUNG_ANGEBOT_GUELTIG_BIS"], "DATETIME"));
                Reservierung_Temp.bAenderung = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["AENDERUNG"], "BOOL"));
                Reservierung_Temp.Anreise = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANREISE"], "DATETIME"));
                Reservierung_Temp.Abreise = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["ABREISE"], "DATETIME"));
                Reservierung_Temp.Buchungsdatum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNGSDATUM"], "DATETIME"));
                Reservierung_Temp.dPreisExtra = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_EXTRALEISTUNG"], "DOUBLE"));
                Reservierung_Temp.dPreisNaechte = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_UEBERNACHTUNG"], "DOUBLE"));
                Reservierung_Temp.dPreisVerpf = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_VERPFLEGUNG"], "DOUBLE"));
                Reservierung_Temp.iAltK1 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND1"], "INT"));
                Reservierung_Temp.iAltK2 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND2"], "INT"));
                Reservierung_Temp.iAltK3 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND3"], "INT"));
                Reservierung_Temp.iAltK4 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND4"], "INT"));
                Reservierung_Temp.iAltK5 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND5"], "INT"));
                Reservierung_Temp.iAltK6 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND6"], "INT"));
                Reservierung_Temp.iAltK7 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND7"], "INT"));
                Reservierung_Temp.iAltK8 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND8"], "INT"));
                Reservierung_Temp.iAltK9 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND9"], "INT"));
                Reservierung_Temp.iAltK10 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND10"], "INT"));
                Reservierung_Temp.iAnzErw = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_ERWACHSENE"], "INT"));
                Reservierung_Temp.iAnzKind = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_KINDER"], "INT"));
                Reservierung_Temp.sResNr = functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString();
                Reservierung_Temp.sResCode = functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSCODE"], "STRING").ToString();
                Reservierung_Temp.iResZusatz = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSZUSATZ"], "INT"));
                Reservierung_Temp.sResIdFremd = functions.Check_NullValues(DataTable_Temp.Rows[i]["FREMDSYSTEM_RESERVIERUNG_ID"], "STRING").ToString();
                Reservierung_Temp.sResNrFremd = functions.Check_NullValues(DataTable_Temp.Rows[i]["FREMDSYSTEM_RESERVIERUNG_NUMMER"], "STRING").ToString();
                Reservierung_Temp.sBuchungscode = functions.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNGSCODE"], "STRING").ToString();
                Reservierung_Temp.sRabatt = functions.Check_NullValues(DataTable_Temp.Rows[i]["RABATT"], "STRING").ToString();
                Reservierung_Temp.sReAnrede = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_ANREDE"], "STRING").ToString();
                // Enum values are cast directly from the stored integer. An integer that matches
                // no member still casts without error and becomes an unnamed enum value.
                Reservierung_Temp.enumRechnungAnrede = (EnumAnrede)functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_ANREDE_ENUM"], "INT");
                Reservierung_Temp.sReVorname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_VORNAME"], "STRING").ToString();
                Reservierung_Temp.sReNachname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_NACHNAME"], "STRING").ToString();
                Reservierung_Temp.sReEmail = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_EMAIL"], "STRING").ToString();
                Reservierung_Temp.sReFax = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_FAX"], "STRING").ToString();
                Reservierung_Temp.sReFirma = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_FIRMA"], "STRING").ToString();
                Reservierung_Temp.sReOrt = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_ORT"], "STRING").ToString();
                Reservierung_Temp.enumReLand = (Konfiguration.Allgemein.EnumLand)functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_LAND"], "INT");
                // The readable country name is derived from the enum right after it is read, so
                // sReLand always matches enumReLand.
                Reservierung_Temp.sReLand = functions.Get_LandBezeichnung(Reservierung_Temp.enumReLand);
                Reservierung_Temp.sRePlz = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_PLZ"], "STRING").ToString();
                Reservierung_Temp.sReStrasse = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_STRASSE"], "STRING").ToString();
                Reservierung_Temp.sReTelefon = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_TELEFON"], "STRING").ToString();
                Reservierung_Temp.sReTitel = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_TITEL"], "STRING").ToString();
                Reservierung_Temp.sRe2Anrede = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_ANREDE"], "STRING").ToString();
                Reservierung_Temp.enumRechnung2Anrede = (EnumAnrede)functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_ANREDE_ENUM"], "INT");
                Reservierung_Temp.sRe2Vorname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_VORNAME"], "STRING").ToString();
                Reservierung_Temp.sRe2Nachname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_NACHNAME"], "STRING").ToString();
                Reservierung_Temp.sRe2Plz = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_PLZ"], "STRING").ToString();
                Reservierung_Temp.sRe2Strasse = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_STRASSE"], "STRING").ToString();
                Reservierung_Temp.sRe2Firma = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_FIRMA"], "STRING").ToString();
                Reservierung_Temp.sRe2Ort = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_ORT"], "STRING").ToString();
                Reservierung_Temp.enumRe2Land = (Konfiguration.Allgemein.EnumLand)functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_LAND"], "INT");
                Reservierung_Temp.sRe2Land = functions.Get_LandBezeichnung(Reservierung_Temp.enumRe2Land);
                Reservierung_Temp.sSonderwuensche = functions.Check_NullValues(DataTable_Temp.Rows[i]["SONDERWUENSCHE"], "STRING").ToString();
                Reservierung_Temp.sQuelle = functions.Check_NullValues(DataTable_Temp.Rows[i]["QUELLE"], "STRING").ToString();
                Reservierung_Temp.KKGueltigBis = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_GUELTIGBIS"], "DATETIME"));
                Reservierung_Temp.sKKInhaber = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_INHABER"], "STRING").ToString();
                Reservierung_Temp.sTokenKKCvv = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_TOKEN_CVV"], "STRING").ToString();
                Reservierung_Temp.sTokenKK = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_TOKEN_NUMMER"], "STRING").ToString();
                Reservierung_Temp.sKKTyp = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_TYP"], "STRING").ToString();
                Reservierung_Temp.sKKBetrag = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_BETRAG"], "STRING").ToString();
                Reservierung_Temp.sKKBetragZimmer = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_BETRAG_ZIMMER"], "STRING").ToString();
                Reservierung_Temp.sKKWaehrung = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_WAEHRUNG"], "STRING").ToString();
                Reservierung_Temp.enumWaehrung = (Konfiguration.Allgemein.EnumWaehrung)functions.Check_NullValues(DataTable_Temp.Rows[i]["WAEHRUNG"], "INT");
                Reservierung_Temp.enumAngebotArt = (EnumAngebotArt)functions.Check_NullValues(DataTable_Temp.Rows[i]["ANGEBOT_ART"], "INT");
                Reservierung_Temp.bBezahlt = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["BEZAHLT"], "BOOL"));
                Reservierung_Temp.bGarantie = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["GARANTIE"], "BOOL"));
                Reservierung_Temp.dAnzahlung = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHLUNG"], "DOUBLE"));
                Reservierung_Temp.StornoDatum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNO_DATUM"], "DATETIME"));
                Reservierung_Temp.sVorauszahlung = functions.Check_NullValues(DataTable_Temp.Rows[i]["VORAUSZAHLUNG"], "STRING").ToString();
                Reservierung_Temp.sBuchungsgarantie = functions.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNGSGARANTIE"], "STRING").ToString();
                Reservierung_Temp.sStornofrist = functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNOFRIST"], "STRING").ToString();
                Reservierung_Temp.sXml = functions.Check_NullValues(DataTable_Temp.Rows[i]["XML"], "STRING").ToString();
                Reservierung_Temp.sGutscheinNummer = functions.Check_NullValues(DataTable_Temp.Rows[i]["GUTSCHEIN_NUMMER"], "STRING").ToString();
                Reservierung_Temp.dGutscheinBetrag = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GUTSCHEIN_BETRAG"], "DOUBLE"));
                Reservierung_Temp.Stornofrist = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNOFRIST_UHRZEIT"], "DATETIME"));
                Reservierung_Temp.sSixToken = functions.Check_NullValues(DataTable_Temp.Rows[i]["SIX_REQUEST_TOKEN"], "STRING").ToString();
                Reservierung_Temp.sHobexCheckoutId = functions.Check_NullValues(DataTable_Temp.Rows[i]["HOBEX_CHECKOUT_ID"], "STRING").ToString();
                Reservierung_Temp.enumGarantie= (Rabatte.HotDeal.EnumGarantie)functions.Check_NullValues(DataTable_Temp.Rows[i]["HOTDEAL_GARANTIE"], "INT");
                // The child loaders run after Id and sHotelId are set, because their queries
                // filter on Reservierung_Temp.Id and their mappings use the hotel id. Any of them
                // rethrows on failure, which lands in this method's catch and stops the remaining
                // steps.
                Get_Extraleistungen(Reservierung_Temp);
                Get_Gaeste(Reservierung_Temp);
                Get_Preise(Reservierung_Temp);
                Get_Geschenke(Reservierung_Temp);
                Get_Wunsch(Reservierung_Temp);
                // Names and descriptions are looked up by Guid in the arrangement, category and
                // meal tables. An empty Guid or a missing row yields "".
                Reservierung_Temp.sABez = Get_Bezeichnung(Reservierung_Temp.AId, "ARRANGEMENT_DATEN", sHotelId);
                Reservierung_Temp.sABes = Get_Beschreibung(Reservierung_Temp.AId, "ARRANGEMENT_DATEN", sHotelId);
                Reservierung_Temp.sKBez = Get_Bezeichnung(Reservierung_Temp.KId, "KATEGORIE", sHotelId);
                Reservierung_Temp.sKBes = Get_Beschreibung(Reservierung_Temp.KId, "KATEGORIE", sHotelId);
                Reservierung_Temp.sVBez = Get_Bezeichnung(Reservierung_Temp.VId, "HPVPZUSCHLAEGE", sHotelId);
                // These ids map the booked items to the hotel's own setting ids through
                // Functions.Get_MappingIxneDexZurEinstellungId, one lookup per item type.
                Reservierung_Temp.sAMap = functions.Get_MappingIxneDexZurEinstellungId(Reservierung_Temp.sHotelId, "ARRANGEMENT_DATEN", Reservierung_Temp.AId);
                Reservierung_Temp.sKMap = functions.Get_MappingIxneDexZurEinstellungId(Reservierung_Temp.sHotelId, "KATEGORIE", Reservierung_Temp.KId);
                Reservierung_Temp.sVMap = functions.Get_MappingIxneDexZurEinstellungId(Reservierung_Temp.sHotelId, "HPVPZUSCHLAEGE", Reservierung_Temp.VId);
                // If the meal name is still empty and no arrangement was booked, the meal name is
                // taken from the category's meal view instead. Arrangement bookings keep an empty
                // meal name.
                if (string.IsNullOrWhiteSpace(Reservierung_Temp.sVBez) && Reservierung_Temp.AId == Guid.Empty)
                {
                    Reservierung_Temp.sVBez = Get_Verpflegung(Reservierung_Temp, bHotlineV4Aktiv);
                }
                // Hot-deal bookings are marked only in the category display text by appending "
                // HOT-DEAL". KId and the mapping stay unchanged.
                if (Reservierung_Temp.enumAngebotArt == EnumAngebotArt.HotDeal)
                {
                    Reservierung_Temp.sKBez = Reservierung_Temp.sKBez + " HOT-DEAL";
                }
                // The date is cleared only when the offer has not been fetched and the reservation
                // is not flagged as an offer. Fetched offers and flagged offers keep their
                // VORMERKUNG_ANGEBOT_GUELTIG_BIS date.
                if (Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["ABGEHOLT_VORMERKUNG_ANGEBOT"], "BOOL")) == false && Reservierung_Temp.bVormerkung == false)
                {
                    //Vormerkungsdatum soll erst angezeigt werden, wenn die Post in der Box ist.
                    Reservierung_Temp.VormerkungDatum = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged but not rethrown, so callers receive the object as far as it
                // was filled.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return Reservierung_Temp;
        }

        /// <summary>
        /// Looks up reservations of one hotel by a number the caller enters, for payment handling.
        /// The text may be the own number with or without a "-suffix", or a foreign-system id or
        /// number. Unlike the list queries, VORMERKUNG_ZAHLUNG is not filtered, so payment-pending
        /// rows are found too. All matches are fully mapped into a new L_R.
        /// </summary>
        public ReservierungListe Get_ReservierungZahlung(ReservierungListe ReservierungListe_Temp, string sReservierungsnummer)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                bool bHotlineV4 = functions.Check_HotlineV4Aktiv(ReservierungListe_Temp.sHotelId);
                // The base query ends with "and", and the next part starts with "(" directly. The
                // two must stay joined that way to form valid SQL.
                string sSql = "select * from RESERVIERUNG where HOTEL_ID='" + functions.Check_Eingaben(ReservierungListe_Temp.sHotelId, true) + "' and BEARBEITET='" + false.ToString() + "' and";
                // The text is split at the first dash. For example, "1234-2" matches
                // (RESERVIERUNGSNUMMER '1234' and RESERVIERUNGSZUSATZ '2') or a foreign id or
                // number equal to '1234'. "A-B-C" splits into "A" and the suffix "B-C". A null
                // sReservierungsnummer throws here and is logged and rethrown.
                if (sReservierungsnummer.Contains("-")){
                    sSql = sSql + "((RESERVIERUNGSNUMMER='" + functions.Check_Eingaben(sReservierungsnummer.Substring(0, sReservierungsnummer.IndexOf("-")), true) + "' and RESERVIERUNGSZUSATZ='" + functions.Check_Eingaben(sReservierungsnummer.Substring(sReservierungsnummer.IndexOf("-") + 1), true) + "')" +
                        " or FREMDSYSTEM_RESERVIERUNG_ID='" + functions.Check_Eingaben(sReservierungsnummer.Substring(0, sReservierungsnummer.IndexOf("-")), true) + "' or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + functions.Check_Eingaben(sReservierungsnummer.Substring(0, sReservierungsnummer.IndexOf("-")), true) + "')";
                }
                else 
                {
                    // Without a dash, all three number columns are compared for exact equality, so
                    // the own number matches every suffix of that reservation.
                    sSql = sSql + "(RESERVIERUNGSNUMMER='" + functions.Check_Eingaben(sReservierungsnummer, true) + "'" +
                    " or FREMDSYSTEM_RESERVIERUNG_ID='" + functions.Check_Eingaben(sReservierungsnummer, true) + "' or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + functions.Check_Eingaben(sReservierungsnummer, true) + "')";
                }
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase(sSql);
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Reservierung Reservierung_Temp = new Reservierung();
                    Reservierung_Temp.L_E = new List<Extraleistung>();
                    Reservierung_Temp.L_G = new List<Gast>();
                    Reservierung_Temp.L_P = new List<Preis>();
                    Reservierung_Temp.L_Ges = new List<Geschenk>();
                    Reservierung_Temp.L_W = new List<Wunsch>();
                    // Every match gets its own Reservierung with fresh child lists, so guests and
                    // extras of different rows never mix.
                    Reservierung_Temp = Get_Daten(Reservierung_Temp, DataTable_Temp, i, ReservierungListe_Temp.sHotelId, bHotlineV4);
                    ReservierungListe_Temp.L_R.Add(Reservierung_Temp);
                }
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(ReservierungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Loads one reservation by Id, limited to the given hotel, with full detail through
        /// Get_Daten. If nothing matches, the empty Reservierung with initialized child lists is
        /// returned, not null.
        /// </summary>
        public Reservierung Get_Reservierung(Guid ReservierungId, string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                bool bHotlineV4 = functions.Check_HotlineV4Aktiv(sHotelId);
                Reservierung Reservierung_Temp = new Reservierung();
                Reservierung_Temp.L_E = new List<Extraleistung>();
                Reservierung_Temp.L_G = new List<Gast>();
                Reservierung_Temp.L_P = new List<Preis>();
                Reservierung_Temp.L_Ges = new List<Geschenk>();
                Reservierung_Temp.L_W = new List<Wunsch>();
                // A Guid's ToString() contains only hex digits and dashes, so it is inserted into
                // the literal without further checks. The hotel id goes through Check_Eingaben.
                string sSql = "select * from RESERVIERUNG where ID='" + ReservierungId.ToString() + "' and HOTEL_ID='"+functions.Check_Eingaben(sHotelId,true)+"'";
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase(sSql);                
                // Every row is written into the same instance. Child lists fill from the
                // reservation Id, so only one row per Id is expected.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Reservierung_Temp = Get_Daten(Reservierung_Temp, DataTable_Temp, i, sHotelId, bHotlineV4);            
                }
                return Reservierung_Temp;      
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Loads one reservation of the list's hotel by its id string, restricted to unprocessed
        /// rows without VORMERKUNG_ZAHLUNG. The result replaces L_R and holds zero or one entries.
        /// The mapping is written inline and covers fewer members than Get_Daten.
        /// </summary>
        public ReservierungListe Get_Reservierung(ReservierungListe ReservierungListe_Temp, string sReservierungId)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                ReservierungListe_Temp.L_R = new List<Reservierung>();
                string sSql = "select * from RESERVIERUNG where HOTEL_ID='" + functions.Check_Eingaben(ReservierungListe_Temp.sHotelId, true) + "' and BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and ID='" + functions.Check_Eingaben(sReservierungId,true) + "'";
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase(sSql);
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // Compared with Get_Daten, this mapping skips L_P and Get_Preise, sABes, the
                    // mapping ids, enumRechnungAnrede, VormerkungDatum, bAenderung, bGarantie,
                    // dAnzahlung, the card fields beyond those listed, and enumGarantie. It also
                    // skips the meal fallback and the hot-deal suffix. Code that needs those must
                    // use Get_Reservierung(Guid, string) or Get_Daten instead.
                    Reservierung Reservierung_Temp = new Reservierung { 
                        L_E = new List<Extraleistung>(),
                        L_G = new List<Gast>(),
                        L_Ges = new List<Geschenk>(),
                        L_W = new List<Wunsch>(),
                        Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        AId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID"),
                        KId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"),
                        VId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["VERPFLEGUNG_ID"], "GUID"),
                        sRate = functions.Check_NullValues(DataTable_Temp.Rows[i]["RATE"], "STRING").ToString(),
                        sHotelId = functions.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        bNewsletter = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["NEWSLETTER"], "BOOL")),
                        bStorno = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNIERT"], "BOOL")),
                        bVormerkung = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["VORMERKUNG_ANGEBOT"], "BOOL")),
                        Anreise = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANREISE"], "DATETIME")),
                        Abreise = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["ABREISE"], "DATETIME")),
                        Buchungsdatum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNGSDATUM"], "DATETIME")),
                        dPreisExtra = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_EXTRALEISTUNG"], "DOUBLE")),
                        dPreisNaechte = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_UEBERNACHTUNG"], "DOUBLE")),
                        dPreisVerpf = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GESAMTPREIS_VERPFLEGUNG"], "DOUBLE")),
                        iAltK1 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND1"], "INT")),
                        iAltK2 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND2"], "INT")),
                        iAltK3 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND3"], "INT")),
                        iAltK4 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND4"], "INT")),
                        iAltK5 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND5"], "INT")),
                        iAltK6 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND6"], "INT")),
                        iAltK7 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND7"], "INT")),
                        iAltK8 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND8"], "INT")),
                        iAltK9 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND9"], "INT")),
                        iAltK10 = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ALTER_KIND10"], "INT")),
                        iAnzErw= Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_ERWACHSENE"], "INT")),
                        iAnzKind= Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL_KINDER"], "INT")),
                        sResNr = functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString(),
                        sResCode = functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSCODE"], "STRING").ToString(),
                        iResZusatz = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["RESERVIERUNGSZUSATZ"], "INT")),
                        sResIdFremd = functions.Check_NullValues(DataTable_Temp.Rows[i]["FREMDSYSTEM_RESERVIERUNG_ID"], "STRING").ToString(),
                        sResNrFremd = functions.Check_NullValues(DataTable_Temp.Rows[i]["FREMDSYSTEM_RESERVIERUNG_NUMMER"], "STRING").ToString(),
                        sBuchungscode = functions.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNGSCODE"], "STRING").ToString(),
                        sRabatt = functions.Check_NullValues(DataTable_Temp.Rows[i]["RABATT"], "STRING").ToString(),
                        sReAnrede = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_ANREDE"], "STRING").ToString(),
                        sReVorname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_VORNAME"], "STRING").ToString(),
                        sReNachname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_NACHNAME"], "STRING").ToString(),
                        sReEmail = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_EMAIL"], "STRING").ToString(),
                        sReFax = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_FAX"], "STRING").ToString(),
                        sReFirma = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_FIRMA"], "STRING").ToString(),
                        sReOrt = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_ORT"], "STRING").ToString(),
                        enumReLand = (Konfiguration.Allgemein.EnumLand)functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_LAND"], "INT"),
                        sRePlz = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_PLZ"], "STRING").ToString(),
                        sReStrasse = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_STRASSE"], "STRING").ToString(),
                        sReTelefon = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_TELEFON"], "STRING").ToString(),
                        sReTitel = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_TITEL"], "STRING").ToString(),
                        sRe2Anrede = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_ANREDE"], "STRING").ToString(),
                        enumRechnung2Anrede = (EnumAnrede)functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_ANREDE_ENUM"], "INT"),
                        sRe2Vorname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_VORNAME"], "STRING").ToString(),
                        sRe2Nachname = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_NACHNAME"], "STRING").ToString(),
                        sRe2Plz = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_PLZ"], "STRING").ToString(),
                        sRe2Strasse = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_STRASSE"], "STRING").ToString(),
                        sRe2Firma = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_FIRMA"], "STRING").ToString(),
                        sRe2Ort = functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_ORT"], "STRING").ToString(),
                        enumRe2Land = (Konfiguration.Allgemein.EnumLand)functions.Check_NullValues(DataTable_Temp.Rows[i]["RECHNUNG_2_LAND"], "INT"),
                        sSonderwuensche = functions.Check_NullValues(DataTable_Temp.Rows[i]["SONDERWUENSCHE"], "STRING").ToString(),
                        sQuelle = functions.Check_NullValues(DataTable_Temp.Rows[i]["QUELLE"], "STRING").ToString(),
                        KKGueltigBis = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_GUELTIGBIS"], "DATETIME")),
                        sKKInhaber = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_INHABER"], "STRING").ToString(),
                        sTokenKKCvv = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_TOKEN_CVV"], "STRING").ToString(),
                        sTokenKK = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_TOKEN_NUMMER"], "STRING").ToString(),
                        sKKTyp = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_TYP"], "STRING").ToString(),
                        sKKBetrag = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_BETRAG"], "STRING").ToString(),
                        sKKBetragZimmer = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_BETRAG_ZIMMER"], "STRING").ToString(),
                        sKKWaehrung = functions.Check_NullValues(DataTable_Temp.Rows[i]["KREDITKARTE_WAEHRUNG"], "STRING").ToString(),
                        sVorauszahlung = functions.Check_NullValues(DataTable_Temp.Rows[i]["VORAUSZAHLUNG"], "STRING").ToString(),
                        sBuchungsgarantie = functions.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNGSGARANTIE"], "STRING").ToString(),
                        sStornofrist = functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNOFRIST"], "STRING").ToString(),
                        enumWaehrung = (Konfiguration.Allgemein.EnumWaehrung)functions.Check_NullValues(DataTable_Temp.Rows[i]["WAEHRUNG"], "INT"),
                        sXml = functions.Check_NullValues(DataTable_Temp.Rows[i]["XML"], "STRING").ToString(),
                        sGutscheinNummer = functions.Check_NullValues(DataTable_Temp.Rows[i]["GUTSCHEIN_NUMMER"], "STRING").ToString(),
                        dGutscheinBetrag = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["GUTSCHEIN_BETRAG"], "DOUBLE")),
                        bBezahlt = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["BEZAHLT"], "BOOL")),
                        enumAngebotArt = (EnumAngebotArt)functions.Check_NullValues(DataTable_Temp.Rows[i]["ANGEBOT_ART"], "INT"),
                        Stornofrist = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNOFRIST_UHRZEIT"], "DATETIME")),
                        StornoDatum= Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["STORNO_DATUM"], "DATETIME"))
                    };
                    // The country names are set after the initializer, because they derive from
                    // the enums assigned inside it.
                    Reservierung_Temp.sReLand = functions.Get_LandBezeichnung(Reservierung_Temp.enumReLand);
                    Reservierung_Temp.sRe2Land = functions.Get_LandBezeichnung(Reservierung_Temp.enumRe2Land);
                    Get_Extraleistungen(Reservierung_Temp);
                    Get_Gaeste(Reservierung_Temp);
                    Get_Geschenke(Reservierung_Temp);
                    Get_Wunsch(Reservierung_Temp);
                    // The lookups use the list's hotel id, which is only used for logging inside
                    // Get_Bezeichnung and Get_Beschreibung.
                    Reservierung_Temp.sABez = Get_Bezeichnung(Reservierung_Temp.AId, "ARRANGEMENT_DATEN", ReservierungListe_Temp.sHotelId);
                    Reservierung_Temp.sKBez = Get_Bezeichnung(Reservierung_Temp.KId, "KATEGORIE", ReservierungListe_Temp.sHotelId);
                    Reservierung_Temp.sKBes = Get_Beschreibung(Reservierung_Temp.KId, "KATEGORIE", ReservierungListe_Temp.sHotelId);
                    Reservierung_Temp.sVBez = Get_Bezeichnung(Reservierung_Temp.VId, "HPVPZUSCHLAEGE", ReservierungListe_Temp.sHotelId);
                    ReservierungListe_Temp.L_R.Add(Reservierung_Temp);
                }
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(ReservierungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Asks the external card service for a link to the stored card of the first reservation in
        /// the list, and stores that link in L_R[0].sLinkKK. It does nothing when the list is null
        /// or empty. Only the first reservation is used, whatever L_R holds beyond it. Request and
        /// response are both logged as webservice traffic.
        /// </summary>
        public ReservierungListe Get_Kreditkarte(ReservierungListe ReservierungListe_Temp, string sSprache)
        {
            Functions functions = new Functions();
            try
            {
                if (ReservierungListe_Temp != null)
                {
                    if(ReservierungListe_Temp.L_R !=null && ReservierungListe_Temp.L_R.Count > 0)
                    {
                        AllgemeinFunctions allgemeinFunctions = new AllgemeinFunctions();
                        // The hotel's EMAIL1 setting is read from row 0 of the general settings
                        // table. If that table has no rows, this throws, and the error is logged
                        // and rethrown.
                        System.Data.DataTable DataTable_Allgemein = allgemeinFunctions.Get_AllgemeinDataTable(ReservierungListe_Temp.sHotelId, "EMAIL1");
                        string email = functions.Check_NullValues(DataTable_Allgemein.Rows[0]["EMAIL1"], "STRING").ToString();
                        // The key field is the lowercase SHA-256 hex of the two fixed strings, the
                        // card token and the hotel email, concatenated in that order. The language
                        // is the first two characters of sSprache, so "de-DE" becomes "de". A
                        // value shorter than two characters throws ArgumentOutOfRangeException.
                        KreditkarteRequest KreditkarteRequest_Temp = new KreditkarteRequest() {
                            sId = "<DATATRANS_MERCHANT_ID>",
                            sTokenKreditkarte = ReservierungListe_Temp.L_R[0].sTokenKK,
                            sTokenCvv = ReservierungListe_Temp.L_R[0].sTokenKKCvv,
                            sName = ReservierungListe_Temp.L_R[0].sKKInhaber,
                            sEmail = email,
                            sSchluessel = Get_HashSha256("<DATATRANS_SIGN_KEY>"+"<DATATRANS_MERCHANT_ID>" + ReservierungListe_Temp.L_R[0].sTokenKK+ email),
                            sSprache = sSprache.Substring(0,2)
                        };
                        // XmlSerializer writes the public members of KreditkarteRequest as XML
                        // into the memory stream. The stream bytes are then read back as UTF-8
                        // text to form the request body.
                        System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(KreditkarteRequest));
                        using (System.IO.MemoryStream memStm = new System.IO.MemoryStream())
                        {
                            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(memStm))
                            {
                                ser.Serialize(writer, KreditkarteRequest_Temp);
                                string sXmlRequest = Encoding.UTF8.GetString(memStm.ToArray());
                                // The body is posted as application/xml through
                                // Functions.Send_Request. The response text comes back as a string
                                // and is deserialized below.
                                string sXmlRequest2 = functions.Send_Request("https://api.datatrans.com/upp/services/v1/noshow/init", sXmlRequest, "", "", "application/xml", false, null, "POST", "", null, false, "");
                                // The request and the response are each logged in a separate call,
                                // both under the method name and the hotel id.
                                functions.Write_ProtokollWebservice("Admin", sXmlRequest, "Get_Kreditkarte", "https://api.datatrans.com/upp/services/v1/noshow/init Request", ReservierungListe_Temp.sHotelId, "PCI Proxy");
                                functions.Write_ProtokollWebservice("Admin", sXmlRequest2, "Get_Kreditkarte", "https://api.datatrans.com/upp/services/v1/noshow/init Response", ReservierungListe_Temp.sHotelId, "PCI Proxy");
                                
                                System.Xml.Serialization.XmlSerializer ser2 = new System.Xml.Serialization.XmlSerializer(typeof(KreditkarteResponse));
                                // The response is parsed as a KreditkarteResponse. XML that does
                                // not match that type throws InvalidOperationException, which is
                                // logged and rethrown.
                                KreditkarteResponse KreditkarteResponse_Temp = (KreditkarteResponse)ser2.Deserialize(new System.IO.StringReader(sXmlRequest2));
                                if (KreditkarteResponse_Temp != null)
                                {
                                    // Without a link in the response, sLinkKK keeps its earlier
                                    // value.
                                    if (KreditkarteResponse_Temp.sLink != null)
                                    {
                                        ReservierungListe_Temp.L_R[0].sLinkKK = KreditkarteResponse_Temp.sLink;
                                    }
                                }
                            }
                        }
                    }
                }
                // The same list instance is returned: null when null was passed, otherwise with
                // the link possibly set on L_R[0].
                return ReservierungListe_Temp;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(ReservierungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the SHA-256 digest of the UTF-8 bytes of sString as a 64-character lowercase hex
        /// string. For example, "abc" gives a value starting with ba7816bf. A null input throws
        /// inside GetBytes, and the error is logged and rethrown.
        /// </summary>
        public string Get_HashSha256(string sString)
        {
            Functions functions = new Functions();
            try
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(sString);
                var hash = new System.Security.Cryptography.SHA256Managed().ComputeHash(bytes);
                string hashString = string.Empty;
                foreach (byte x in hash)
                {
                    // "x2" writes each byte as two lowercase hex digits, with a leading zero where
                    // needed: 10 becomes "0a". This keeps the string at exactly two characters per
                    // byte.
                    hashString += String.Format("{0:x2}", x);
                }
                return hashString;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the display name of the row with the given Id from the table named by sTabelle,
        /// or "" when no row exists. The choice between the DEUTSCH and ENGLISCH column is made by
        /// Functions.Get_BezeichnungZumAnzeigen. sHotelId only labels the error log entry.
        /// </summary>
        private string Get_Bezeichnung(Guid Id, string sTabelle, string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                // The table name is concatenated into the SQL as it stands, so callers pass fixed
                // table names only. The query filters on ID alone, not on the hotel.
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select BEZEICHNUNG_DEUTSCH, BEZEICHNUNG_ENGLISCH from " + sTabelle + " where ID='" + Id.ToString() + "'");
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                {
                    return functions.Get_BezeichnungZumAnzeigen(DataTable_Temp, 0);
                }
                return "";
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Works like Get_Bezeichnung, but reads the description columns and chooses the text
        /// through Functions.Get_BeschreibungZumAnzeigen. A missing row gives "".
        /// </summary>
        private string Get_Beschreibung(Guid Id, string sTabelle, string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select BESCHREIBUNG_DEUTSCH, BESCHREIBUNG_ENGLISCH from " + sTabelle + " where ID='" + Id.ToString() + "'");
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                {
                    return functions.Get_BeschreibungZumAnzeigen(DataTable_Temp, 0);
                }
                return "";
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one Geschenk per gift row linked to the reservation to L_Ges, which must already
        /// exist. Each entry gets the gift's display name and the hotel's mapping id.
        /// </summary>
        private void Get_Geschenke(Reservierung Reservierung_Temp)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                // The left join keeps link rows whose gift no longer exists. Their joined columns
                // are then null and are handled by Check_NullValues and the display-name helper.
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select * from RESERVIERUNG_GESCHENK left join GESCHENK on GESCHENK.ID = RESERVIERUNG_GESCHENK.GESCHENK_ID where RESERVIERUNG_ID='" + Reservierung_Temp.Id.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Geschenk Geschenk_Temp = new Geschenk()
                    {
                        Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        GId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["GESCHENK_ID"], "GUID"),
                        bAktiv = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["AKTIV"], "BOOL")),
                        sBez = functions.Get_BezeichnungZumAnzeigen(DataTable_Temp, i)
                    };
                    // The mapping uses the gift id (GESCHENK_ID), not the link row id, so that it
                    // matches the hotel's gift settings.
                    Geschenk_Temp.sMap = functions.Get_MappingIxneDexZurEinstellungId(Reservierung_Temp.sHotelId, "GESCHENK", Geschenk_Temp.GId);
                    Reservierung_Temp.L_Ges.Add(Geschenk_Temp);
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one Wunsch per wish row linked to the reservation to L_W, which must already exist.
        /// It follows the same pattern as Get_Geschenke, with a left join, display name and hotel
        /// mapping keyed by WUNSCH_ID.
        /// </summary>
        private void Get_Wunsch(Reservierung Reservierung_Temp)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select * from RESERVIERUNG_WUNSCH left join WUNSCH on WUNSCH.ID = RESERVIERUNG_WUNSCH.WUNSCH_ID where RESERVIERUNG_ID='" + Reservierung_Temp.Id.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Wunsch Wunsch_Temp = new Wunsch()
                    {
                        Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        WId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["WUNSCH_ID"], "GUID"),
                        bAktiv = Convert.ToBoolean(functions.Check_NullValues(DataTable_Temp.Rows[i]["AKTIV"], "BOOL")),
                        sBez = functions.Get_BezeichnungZumAnzeigen(DataTable_Temp, i)
                    };
                    Wunsch_Temp.sMap = functions.Get_MappingIxneDexZurEinstellungId(Reservierung_Temp.sHotelId, "WUNSCH", Wunsch_Temp.WId);
                    Reservierung_Temp.L_W.Add(Wunsch_Temp);
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds one Extraleistung per booked extra to L_E, with amount, total and unit price, and
        /// price type from the reservation link row. Each extra then triggers a second query on the
        /// extras table for the maximum amount and the description, plus a mapping lookup. That
        /// makes three round trips per extra.
        /// </summary>
        private void Get_Extraleistungen(Reservierung Reservierung_Temp)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select * from RESERVIERUNG_EXTRALEISTUNG left join EXTRALEISTUNG on EXTRALEISTUNG.ID = RESERVIERUNG_EXTRALEISTUNG.EXTRALEISTUNG_ID where RESERVIERUNG_ID='" + Reservierung_Temp.Id.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++){
                    Extraleistung Extraleistung_Temp = new Extraleistung()
                    {
                        Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        EId = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["EXTRALEISTUNG_ID"], "GUID"),
                        iAnzahl = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["ANZAHL"], "INT")),
                        sBez = functions.Get_BezeichnungZumAnzeigen(DataTable_Temp, i),
                        dPreis = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["PREIS"], "DOUBLE")),
                        dEinzelpreis = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["EINZELPREIS"], "DOUBLE")),
                        enumPreisArt= (ExtraleistungDaten.EnumPreisgestaltung)functions.Check_NullValues(DataTable_Temp.Rows[i]["PREISART"], "INT")
                    };
                    // When the extra no longer exists in EXTRALEISTUNG, iMengeMax and sBes keep
                    // their defaults. The booked line is still added.
                    DataTable DataTable_Temp2 = sqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG where ID='" + Extraleistung_Temp.EId.ToString() + "'");
                    if (DataTable_Temp2.Rows.Count > 0)
                    {
                        Extraleistung_Temp.iMengeMax = Convert.ToInt32(functions.Check_NullValues(DataTable_Temp2.Rows[0]["ANZAHL"], "INT"));
                        Extraleistung_Temp.sBes = functions.Get_BeschreibungZumAnzeigen(DataTable_Temp2, 0);
                    }
                    // The mapping is keyed by the extra's own id EId, so it links to the hotel's
                    // extra settings and not to the booking row.
                    Extraleistung_Temp.sMap = functions.Get_MappingIxneDexZurEinstellungId(Reservierung_Temp.sHotelId, "EXTRALEISTUNG", Extraleistung_Temp.EId);
                    Reservierung_Temp.L_E.Add(Extraleistung_Temp);
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Finds a meal name for the reservation's category in VIEW_KATEGORIE_VERPFLEGUNG. Only
        /// active surcharge links are considered. When Hotline V4 is off, the category-meal link
        /// must be active too. The first matching row's label is returned in the current UI
        /// culture, or "" when nothing matches. Errors are logged and return "", so Get_Daten
        /// continues.
        /// </summary>
        private string Get_Verpflegung(Reservierung Reservierung_Temp, bool bHotlineV4Aktiv)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                DataTable DataTable_Temp = new DataTable();
                // With V4 active, KATEGORIE_VERPFLEGUNG_AKTIV is not tested, so more rows can
                // match than without V4.
                if (bHotlineV4Aktiv == true)
                {
                    DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select * from VIEW_KATEGORIE_VERPFLEGUNG where KATEGORIE_VERPFLEGUNG_KATEGORIE_ID='" + Reservierung_Temp.KId.ToString() + "' and HPVPZUSCHLAEGE_KATEGORIE_KATEGORIE_ID='" + Reservierung_Temp.KId.ToString() + "' and HOTEL_ID='" + functions.Check_Eingaben(Reservierung_Temp.sHotelId, true) + "' and HPVPZUSCHLAEGE_KATEGORIE_AKTIV='" + true.ToString() + "'");
                }
                else
                {
                    DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select * from VIEW_KATEGORIE_VERPFLEGUNG where KATEGORIE_VERPFLEGUNG_KATEGORIE_ID='" + Reservierung_Temp.KId.ToString() + "' and HPVPZUSCHLAEGE_KATEGORIE_KATEGORIE_ID='" + Reservierung_Temp.KId.ToString() + "' and HOTEL_ID='" + functions.Check_Eingaben(Reservierung_Temp.sHotelId, true) + "' and HPVPZUSCHLAEGE_KATEGORIE_AKTIV='" + true.ToString() + "' and KATEGORIE_VERPFLEGUNG_AKTIV='" + true.ToString() + "'");
                }
                if (DataTable_Temp.Rows.Count > 0)
                {
                    // Only row 0 is used, and the query has no order, so with several matches the
                    // database decides which name appears.
                    return functions.Get_BezeichnungIbe(DataTable_Temp, 0, System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                }
                return "";
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Adds one Preis per stored date and price row of the reservation to L_P, which must
        /// already exist. There is no order by, so the rows come in database order.
        /// </summary>
        private void Get_Preise(Reservierung Reservierung_Temp)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select * from RESERVIERUNG_PREISE where RESERVIERUNG_ID='" + Reservierung_Temp.Id.ToString() + "'");       
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Reservierung_Temp.L_P.Add(new Preis{
                        Datum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i]["DATUM"], "DATETIME")),
                        dPreis = Convert.ToDouble(functions.Check_NullValues(DataTable_Temp.Rows[i]["PREIS"], "DOUBLE"))
                    });
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Adds the reservation's guests to L_G and then sorts them by iNummer. Birthdays are kept
        /// as strings. A birthday that parses to DateTime.MinValue or to the code's new
        /// DateTime(1900,1,1) value is blanked, so that value never shows up as a real birthday.
        /// </summary>
        private void Get_Gaeste(Reservierung Reservierung_Temp)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase("select * from RESERVIERUNG_GAST where RESERVIERUNG_ID='" + Reservierung_Temp.Id.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Gast Gast_Temp = new Gast()
                    {
                        Id = (Guid)functions.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        sAnrede = functions.Check_NullValues(DataTable_Temp.Rows[i]["ANREDE"], "STRING").ToString(),
                        enumAnrede = (EnumAnrede)functions.Check_NullValues(DataTable_Temp.Rows[i]["ANREDE_ENUM"], "INT"),
                        sVorname = functions.Check_NullValues(DataTable_Temp.Rows[i]["VORNAME"], "STRING").ToString(),
                        sNachname = functions.Check_NullValues(DataTable_Temp.Rows[i]["NACHNAME"], "STRING").ToString(),
                        sGeburtstag = functions.Check_NullValues(DataTable_Temp.Rows[i]["GEBURTSDATUM"], "STRING").ToString(),
                        iNummer= Convert.ToInt32(functions.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")),
                        sEmail = functions.Check_NullValues(DataTable_Temp.Rows[i]["EMAIL"], "STRING").ToString()
                    };
                    DateTime dGeburtsdatum = DateTime.MinValue;
                    // TryParse uses the current culture. A birthday text that does not parse is
                    // kept unchanged, not cleared.
                    if (!string.IsNullOrWhiteSpace(Gast_Temp.sGeburtstag) && DateTime.TryParse(Gast_Temp.sGeburtstag, out dGeburtsdatum))
                    {
                        if(dGeburtsdatum== DateTime.MinValue || dGeburtsdatum == new DateTime(1900,1,1))
                        {
                            Gast_Temp.sGeburtstag = "";
                        }
                    }
                    Reservierung_Temp.L_G.Add(Gast_Temp);
                }
                // The list is replaced by a sorted copy. OrderBy is stable, so guests with equal
                // iNummer keep their query order.
                Reservierung_Temp.L_G = Reservierung_Temp.L_G.OrderBy(x => x.iNummer).ToList();
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends AND filters to sSql from the search fields of ReservierungListe_Temp. Empty
        /// sBDatVon and sBDatBis are filled from DateTime_BDatMin and DateTime_BDatMax, so those
        /// must be set first. Text values are quoted with doubled single quotes, and dates go in as
        /// DateTime.ToString() text in the current culture. Every "Bis" bound is made inclusive by
        /// comparing below the next midnight.
        /// </summary>
        private void Get_Sql(ref string sSql, ReservierungListe ReservierungListe_Temp)
        {
            Functions functions = new Functions();
            try
            {
                // A null sBNr skips the number filter. An empty string does not, and matches every
                // row through LIKE '%%'.
                if (ReservierungListe_Temp.sBNr != null)
                {
                    if (ReservierungListe_Temp.sBNr.Contains("-"))
                    {
                        // For "1234-2", the filter is (RESERVIERUNGSNUMMER LIKE '%1234%' and
                        // RESERVIERUNGSZUSATZ='2' or foreign id LIKE '%1234%' or foreign number
                        // LIKE '%1234%'). AND binds tighter than OR, so the suffix applies only to
                        // the own number.
                        sSql = sSql + " and (RESERVIERUNGSNUMMER LIKE '%" + ReservierungListe_Temp.sBNr.Substring(0, ReservierungListe_Temp.sBNr.IndexOf("-")).Replace("'", "''") + "%' and RESERVIERUNGSZUSATZ='" + ReservierungListe_Temp.sBNr.Substring(ReservierungListe_Temp.sBNr.IndexOf("-") + 1).Replace("'", "''") + "' or FREMDSYSTEM_RESERVIERUNG_ID LIKE '%" + ReservierungListe_Temp.sBNr.Substring(0, ReservierungListe_Temp.sBNr.IndexOf("-")).Replace("'", "''") + "%' or FREMDSYSTEM_RESERVIERUNG_NUMMER LIKE '%" + ReservierungListe_Temp.sBNr.Substring(0, ReservierungListe_Temp.sBNr.IndexOf("-")).Replace("'", "''") + "%')";
                    }
                    else
                    {
                        // Without a dash, the text is matched as a substring of the own number and
                        // of both foreign-system columns.
                        sSql = sSql + " and (RESERVIERUNGSNUMMER LIKE '%" + ReservierungListe_Temp.sBNr.Replace("'", "''") + "%' or FREMDSYSTEM_RESERVIERUNG_ID LIKE '%" + ReservierungListe_Temp.sBNr.Replace("'", "''") + "%' or FREMDSYSTEM_RESERVIERUNG_NUMMER LIKE '%" + ReservierungListe_Temp.sBNr.Replace("'", "''") + "%')";
                    }
                }
                // An upper bound of day D becomes "< D plus one day at 00:00", so bookings on D
                // itself are still included. The lower bounds use ">=" on the parsed value as it
                // stands.
                if (ReservierungListe_Temp.sAnVon != null) { sSql = sSql + " and ANREISE>='" + functions.Get_Datetime(ReservierungListe_Temp.sAnVon).ToString() + "'"; }
                if (ReservierungListe_Temp.sAnBis != null) { sSql = sSql + " and ANREISE<'" + functions.Get_Datetime(ReservierungListe_Temp.sAnBis).AddDays(1).ToString() + "'"; }
                if (ReservierungListe_Temp.sAbVon != null) { sSql = sSql + " and ABREISE>='" + functions.Get_Datetime(ReservierungListe_Temp.sAbVon).ToString() + "'"; }
                // sAbBis is parsed with Convert.ToDateTime under the current culture. The other
                // bounds go through Functions.Get_Datetime.
                if (ReservierungListe_Temp.sAbBis != null) { sSql = sSql + " and ABREISE<'" + Convert.ToDateTime(ReservierungListe_Temp.sAbBis).AddDays(1).ToString() + "'"; }
                // A name filter is skipped when the field still holds the label text
                // Beschriftung.Vorname or Beschriftung.Nachname. Otherwise it matches as a
                // substring of the billing name.
                if (ReservierungListe_Temp.sVorname != null && ReservierungListe_Temp.sVorname != Beschriftung.Vorname) { sSql = sSql + " and RECHNUNG_VORNAME LIKE '%" + ReservierungListe_Temp.sVorname.Replace("'", "''") + "%'"; }
                if (ReservierungListe_Temp.sNachname != null && ReservierungListe_Temp.sNachname != Beschriftung.Nachname) { sSql = sSql + " and RECHNUNG_NACHNAME LIKE '%" + ReservierungListe_Temp.sNachname.Replace("'", "''") + "%'"; }
                // The filled-in default is written back to the list object, so the caller sees the
                // booking-date range the query actually used.
                if (string.IsNullOrWhiteSpace(ReservierungListe_Temp.sBDatVon))
                {
                    ReservierungListe_Temp.sBDatVon = ReservierungListe_Temp.DateTime_BDatMin.ToShortDateString();
                }
                // The booking-date bounds are applied only when neither cancellation bound is
                // given. A cancellation search therefore covers all booking dates.
                if (string.IsNullOrWhiteSpace(ReservierungListe_Temp.sStornoVon) && string.IsNullOrWhiteSpace(ReservierungListe_Temp.sStornoBis))
                {
                    sSql = sSql + " and BUCHUNGSDATUM>='" + functions.Get_Datetime(ReservierungListe_Temp.sBDatVon).ToString() + "'";
                }
                if (string.IsNullOrWhiteSpace(ReservierungListe_Temp.sBDatBis))
                {
                    ReservierungListe_Temp.sBDatBis = ReservierungListe_Temp.DateTime_BDatMax.ToShortDateString();
                }
                if (string.IsNullOrWhiteSpace(ReservierungListe_Temp.sStornoVon) && string.IsNullOrWhiteSpace(ReservierungListe_Temp.sStornoBis))
                {
                    sSql = sSql + " and BUCHUNGSDATUM<'" + functions.Get_Datetime(ReservierungListe_Temp.sBDatBis).AddDays(1).ToString() + "'";
                }
                // Cancellation bounds work like the other date bounds, with the upper one
                // inclusive through the next-midnight comparison.
                if (!string.IsNullOrWhiteSpace(ReservierungListe_Temp.sStornoVon)) { sSql = sSql + " and STORNO_DATUM>='" + functions.Get_Datetime(ReservierungListe_Temp.sStornoVon).ToString() + "'"; }
                if (!string.IsNullOrWhiteSpace(ReservierungListe_Temp.sStornoBis)) { sSql = sSql + " and STORNO_DATUM<'" + functions.Get_Datetime(ReservierungListe_Temp.sStornoBis).AddDays(1).ToString() + "'"; }
                // Each EnumQuelle case adds one QUELLE condition. Some cases use exact values,
                // some use prefixes through LIKE 'x%'. One case matches everything outside the
                // listed prefixes. Any enum value without a case adds no source filter.
                switch (ReservierungListe_Temp.enumQuelle)
                {
                    case EnumQuelle.IxneDex:
                        sSql = sSql + " and (QUELLE='ixnedex' or QUELLE='Angebotmanager')";
                        break;
                    case EnumQuelle.Booking:
                        sSql = sSql + " and QUELLE='Booking.com'";
                        break;
                    case EnumQuelle.Expedia:
                        // This case selects by exclusion. If a new source prefix gets its own
                        // case, it must also be added to this NOT LIKE list, or its rows appear
                        // under both cases.
                        sSql = sSql + " and QUELLE NOT LIKE 'ixnedex%' and QUELLE NOT LIKE 'Angebotmanager%' and QUELLE NOT LIKE 'cleo%' and QUELLE NOT LIKE 'Booking.com%' and QUELLE NOT LIKE 'HRS%' and QUELLE NOT LIKE 'Lanlavik%' and QUELLE NOT LIKE 'Kurzurlaub%' and QUELLE NOT LIKE 'Kurzmalweg%' and QUELLE NOT LIKE 'Seekda%' and QUELLE NOT LIKE 'Feratel%' and QUELLE NOT LIKE 'Tomas%'";
                        break;
                    case EnumQuelle.Hrs:
                        sSql = sSql + " and QUELLE LIKE 'HRS%'";
                        break;
                    case EnumQuelle.Google:
                        sSql = sSql + " and QUELLE='ixnedex - Google'";
                        break;
                    case EnumQuelle.Lanlavik:
                        sSql = sSql + " and QUELLE LIKE 'Lanlavik%'";
                        break;
                    case EnumQuelle.Kurzurlaub:
                        sSql = sSql + " and QUELLE LIKE 'Kurzurlaub%'";
                        break;
                    case EnumQuelle.Kurzmalweg:
                        sSql = sSql + " and QUELLE LIKE 'Kurzmalweg%'";
                        break;
                    case EnumQuelle.Seekda:
                        sSql = sSql + " and QUELLE LIKE 'Seekda%'";
                        break;
                    case EnumQuelle.Feratel:
                        sSql = sSql + " and QUELLE LIKE 'Feratel%'";
                        break;
                    case EnumQuelle.Tomas:
                        sSql = sSql + " and QUELLE LIKE 'Tomas%'";
                        break;
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(ReservierungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns the value of column sSpalte from the first unprocessed, non-payment-pending
        /// reservation of the hotel, ordered by that column and sSortierung. With "asc" it is the
        /// earliest value, with "desc" the latest. When no row exists, it returns DateTime.MinValue
        /// for ascending and DateTime.MaxValue for descending, which is what Get_Reservierungliste
        /// tests for.
        /// </summary>
        private DateTime Get_Datum(ReservierungListe ReservierungListe_Temp, string sSpalte, string sSortierung)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                // The default depends on the direction: "desc" in any case and with surrounding
                // spaces selects MaxValue, and anything else selects MinValue.
                DateTime dDatum = DateTime.MinValue;
                if (sSortierung.Trim().ToUpper() == "DESC")
                {
                    dDatum = DateTime.MaxValue;
                }
                // Column name and direction are concatenated into the SQL as they stand, so
                // callers pass fixed values such as "ANREISE" and "asc". "top 1" limits the result
                // to a single row.
                string sSql = "select top 1 " + sSpalte + " from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='"+false.ToString()+"' and HOTEL_ID='" + functions.Check_Eingaben(ReservierungListe_Temp.sHotelId, true) + "' order by " + sSpalte + " " + sSortierung;
                DataTable DataTable_Temp = sqlFunctions.Get_DataFromDatabase(sSql);
                // The query returns at most one row, so this loop runs zero or one times. With
                // zero rows, the default from above is returned.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    dDatum = Convert.ToDateTime(functions.Check_NullValues(DataTable_Temp.Rows[i][sSpalte], "DATETIME"));
                }
                return dDatum;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(ReservierungListe_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
