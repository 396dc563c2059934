/*
 * Writes booking-engine data back to the database and keeps per-hotel statistics counters. The
 * payment and availability methods build SQL update strings, pass them to
 * Database.SqlFunctions.Save_DataToDatabase and record each statement through
 * Write_ProtokollDaten. The two public availability overloads split a stay into calendar-year
 * slices, because Update_VerfuegbarkeitBuchungBearbeitet can only write within one row per year.
 * Confirmation helpers pick a stored text by language, log the sent mail with a new Guid, and use
 * that Guid to put a link at the top of the HTML. The statistics methods read each counter, add to
 * it and write it back.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Transactions;
using System.Web;
using BL_Functions = IxneDex.BusinessLayer.Functions;
using BL_IBE_Statistik = IxneDex.BusinessLayer.IBE.V4.Statistik;
using BL_IBE_V4 = IxneDex.BusinessLayer.IBE.V4.IBE;
using BL_IBEV5 = IxneDex.BusinessLayer.IBE.V5.IBE;

namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {
        #region Datenbank

        #region Datenbankzuweisung

        /// <summary>
        /// Copies the card type, amount and currency from the booking onto every reservation row of
        /// the booking number, plus each room's own card amount. Room i in List_BuchbareZimmer is
        /// matched to the row whose RESERVIERUNGSZUSATZ is i, so the list order must follow the
        /// suffix numbering. An empty room list writes nothing.
        /// </summary>
        public void Set_PaymentMethodV5(BL_IBEV5 IBE_Temp)
        {
            // Failures are logged but not rethrown. Rows already updated by earlier passes of the
            // loop stay changed, because each room is saved by its own call.
            try
            {
                Database.SqlFunctions SQLFunctions_Client = new Database.SqlFunctions();

                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                {
                    // Only KREDITKARTE_BETRAG_ZIMMER differs between passes. The other three
                    // values and the reservation number come from the booking itself, so every
                    // room row gets the same header values.
                    string sSql = "update RESERVIERUNG set " +
                                  "KREDITKARTE_TYP=N'" + Check_Eingaben(IBE_Temp.sKKTyp, true, -1) + "', " +
                                  "KREDITKARTE_BETRAG=N'" + Check_Eingaben(IBE_Temp.sKKBetrag, true, -1) + "', " +
                                  "KREDITKARTE_WAEHRUNG=N'" + Check_Eingaben(IBE_Temp.sKKWaehrung, true, -1) + "'," +
                                  "KREDITKARTE_BETRAG_ZIMMER=N'" + Check_Eingaben(IBE_Temp.List_BuchbareZimmer[i].sKKBetrag, true, -1) + "' " +
                                  "where RESERVIERUNGSNUMMER='" + Check_Eingaben(IBE_Temp.sReservierungsNr, true, -1) +
                                  "' and RESERVIERUNGSZUSATZ='" + i + "'";

                    SQLFunctions_Client.Save_DataToDatabase(sSql, true);
                    // Each statement is logged separately, together with the hotel and reservation
                    // number, so the log has one entry per room row.
                    Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType() + " - " + MethodBase.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sReservierungsNr, sSql);
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Verfügbarkeit in der Buchung bearbeiten
        /// </summary>
        public void Set_VerfuegbarkeitBuchungBearbeitet(IBE.V4.Reservierung Reservierung_Temp)
        {
            try
            {
                // Adds one to the category's availability for every night of an edited V4
                // reservation, one year slice at a time. Unlike Set_PaymentMethodV5, errors are
                // logged, mailed and then rethrown, so the caller sees the failure.
                DateTime DateTime_Start = Reservierung_Temp.Anreise;
                DateTime DateTime_Ende = Reservierung_Temp.Abreise;

                // The departure day is not a night stayed, so the last day counted is the day
                // before departure. For example, an arrival on 30 December and a departure on 2
                // January count the nights of 30 and 31 December and 1 January.
                DateTime_Ende = DateTime_Ende.AddDays(-1);

                // Update_VerfuegbarkeitBuchungBearbeitet addresses a single JAHR row and works
                // with DayOfYear. A range may therefore never cross a year end, which is why a
                // stay spanning New Year takes the loop below.
                if (DateTime_Start.Year == DateTime_Ende.Year)
                {
                    Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, DateTime_Start, DateTime_Ende, Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                }
                else
                {
                    // With arrival on 30 December of year Y and last night on 1 January of Y+2,
                    // the loop runs three times. It writes 30 to 31 December of Y, then all of
                    // Y+1, then 1 January of Y+2.
                    for (int i = DateTime_Start.Year; i <= DateTime_Ende.Year; i++)
                    {
                        if (i == DateTime_Start.Year)
                        {
                            // The first year runs from the arrival day to its 31 December.
                            Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, DateTime_Start, new DateTime(DateTime_Start.Year, 12, 31), Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                        }
                        else if (i == DateTime_Ende.Year)
                        {
                            // The final year starts on 1 January and ends on the last night.
                            Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, new DateTime(DateTime_Ende.Year, 1, 1), DateTime_Ende, Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                        }
                        else
                        {
                            // Any year strictly between arrival and last night is covered in full,
                            // from 1 January to 31 December.
                            Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, new DateTime(i, 1, 1), new DateTime(i, 12, 31), Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(Reservierung_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The rethrow comes after logging and mailing, so the same failure can also be
                // handled again further up the call stack.
                throw;
            }
        }

        /// <summary>
        /// Verfügbarkeit in der Buchung bearbeiten
        /// </summary>
        public void Set_VerfuegbarkeitBuchungBearbeitet(BusinessLayer.IBE.V5.Reservierung Reservierung_Temp)
        {
            // This is the same year-splitting logic as the V4 overload, applied to a V5
            // reservation. It reads the same members (Anreise, Abreise, KId, sHotelId, Id), so a
            // change to one overload usually has to be made in the other as well.
            try
            {
                DateTime DateTime_Start = Reservierung_Temp.Anreise;
                DateTime DateTime_Ende = Reservierung_Temp.Abreise;

                // The last night is the day before departure, exactly as in the V4 overload.
                DateTime_Ende = DateTime_Ende.AddDays(-1);

                if (DateTime_Start.Year == DateTime_Ende.Year)
                {
                    Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, DateTime_Start, DateTime_Ende, Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                }
                else
                {
                    // Each year the stay touches gets its own call, running from the arrival or
                    // from 1 January up to the last night or to 31 December.
                    for (int i = DateTime_Start.Year; i <= DateTime_Ende.Year; i++)
                    {
                        if (i == DateTime_Start.Year)
                        {
                            Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, DateTime_Start, new DateTime(DateTime_Start.Year, 12, 31), Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                        }
                        else if (i == DateTime_Ende.Year)
                        {
                            Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, new DateTime(DateTime_Ende.Year, 1, 1), DateTime_Ende, Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                        }
                        else
                        {
                            Update_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp.KId, new DateTime(i, 1, 1), new DateTime(i, 12, 31), Reservierung_Temp.sHotelId, Reservierung_Temp.Id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(Reservierung_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Erhöht die Verfügbarkeit einer Kategorie im angegebenen Zeitraum um 1
        /// </summary>
        private void Update_VerfuegbarkeitBuchungBearbeitet(Guid KategorieId, DateTime DateTime_Start, DateTime DateTime_Ende, string sHotelId, Guid ReservierungId)
        {
            // Expects both dates to lie in the same calendar year, because only
            // DateTime_Start.Year goes into the WHERE clause. If DateTime_Ende came from a later
            // year, its day numbers would be applied to the start year's row.
            try
            {
                Database.SqlFunctions SQLFunctions_Client = new Database.SqlFunctions();

                // Builds a single UPDATE statement that raises one column per day, so the whole
                // range is written in one database call.
                string sSql = "update VERFUEGBARKEIT SET ";

                // The day columns are indexed by DayOfYear. In a leap year 31 December is day 366,
                // so the loop can reach TAG366.
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    // Day numbers are padded to three digits to form the column name. Day 5
                    // becomes TAG005, and days 364 to 365 produce "TAG364=TAG364 + 1,
                    // TAG365=TAG365 + 1, ".
                    sSql = sSql + "TAG" + i.ToString().PadLeft(3, '0') + "=TAG" + i.ToString().PadLeft(3, '0') + " + 1, ";
                }

                // Removes the trailing ", " left by the last pass of the loop, so the SET list
                // ends on a column assignment before the WHERE clause is added.
                sSql = sSql.Substring(0, sSql.Length - 2);
                // The row is picked by category, year and hotel. The category Guid and the year go
                // in unescaped, and only the hotel id passes through Check_Eingaben.
                sSql = sSql + " where KATEGORIE_ID='" + KategorieId +
                       "' and JAHR='" + DateTime_Start.Year +
                       "' and HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "'";

                SQLFunctions_Client.Save_DataToDatabase(sSql, true);
                // The statement is logged under the label "STORNO", with the reservation id as the
                // reference, whichever public overload made the call.
                Write_ProtokollDaten(null, null, "BEARBEITEN", "Verfügbarkeiten", "STORNO", sHotelId, ReservierungId.ToString(), sSql);
            }
            catch (Exception ex)
            {
                // The error is logged and mailed and then rethrown, so the calling
                // Set_VerfuegbarkeitBuchungBearbeitet also logs and mails it before passing it on.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion

        #region Datenbanklesen

        /// <summary>
        /// Gibt die Bestätigung in der gewünschten Sprache zurück
        /// </summary>
        public string Get_Bestaetigung(DataTable DataTable_Temp, int iIndex, string sSprache, string sHotelId)
        {
            // Picks one language column from row iIndex of the given table. Any exception is
            // logged and turned into an empty string, such as a null sSprache, an index outside
            // the rows or a missing column. Callers therefore cannot tell a failure apart from an
            // empty text.
            try
            {
                // This stays empty and is returned only by the default case, for a language that
                // is not matched below.
                string sBestaetigung = "";

                // The value is trimmed and uppercased first, so " de-de " matches the "DE-DE"
                // case. Only the exact spellings listed below are recognised.
                switch (sSprache.Trim().ToUpper())
                {
                    case "DE":
                    case "DE-DE":
                    case "DEUTSCH":
                        // Check_NullValues with "STRING" handles a database null in the column
                        // before ToString is called.
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_DEUTSCH"], "STRING").ToString();
                    case "EN":
                    case "EN-US":
                    case "ENGLISCH":
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_ENGLISCH"], "STRING").ToString();
                    case "IT":
                    case "IT-IT":
                    case "ITALIENISCH":
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_ITALIENISCH"], "STRING").ToString();
                    case "ES":
                    case "ES-ES":
                    case "SPANISCH":
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_SPANISCH"], "STRING").ToString();
                    case "FR":
                    case "FR-FR":
                        // French only accepts "FR" and "FR-FR". There is no spelled-out language
                        // name here, unlike German, English, Italian and Spanish.
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_FRANZOESISCH"], "STRING").ToString();
                    case "DK":
                    case "DA-DK":
                    case "DAENISCH":
                        // Danish uses "DK" as the short form besides the culture name "DA-DK". A
                        // plain "DA" falls to the default case.
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_DAENISCH"], "STRING").ToString();
                    case "NL":
                    case "NL-NL":
                    case "NIEDERLAENDISCH":
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_NIEDERLAENDISCH"], "STRING").ToString();
                    case "PL":
                    case "PL-PL":
                        // Polish only accepts "PL" and "PL-PL".
                        return Check_NullValues(DataTable_Temp.Rows[iIndex]["SPRACHE_POLNISCH"], "STRING").ToString();
                    default:
                        return sBestaetigung;
                }
            }
            catch (Exception ex)
            {
                // The log is tagged with the IBE area, and the caller gets an empty string instead
                // of an exception.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }

        #endregion

        #region Datenbankspeichern

        /// <summary>
        /// Speichert die Bestätigung in die Datenbank
        /// </summary>
        public Guid Save_Bestaetigung(string sHotelId, string sMailFrom, string sMailSender, string sEmpfaengerMail1, string sEmpfaengerMail2, string sAntwortMail1, string sAntwortMail2, string sBetreff, string sBestaetigung)
        {
            // Inserts one EMAIL_LOG row describing a sent confirmation and returns its new Guid.
            // On failure it returns Guid.Empty, which callers can check before using the id, for
            // example in AddLink.
            Database.SqlFunctions SQLFunctions_Client = new Database.SqlFunctions();

            try
            {
                // The Guid is generated here, not by the database, so it is known before the
                // insert and can be returned without reading the row back.
                Guid Id = Guid.NewGuid();

                // Every text value goes through Check_Eingaben, including the full confirmation
                // body, before being placed between quotes.
                string sSql = "insert EMAIL_LOG (" +
                              "ID, " +
                              "HOTEL_ID, " +
                              "MAIL_FROM, " +
                              "MAIL_SENDER, " +
                              "EMPFAENGER_MAIL1, " +
                              "EMPFAENGER_MAIL2, " +
                              "ANTWORT_MAIL1, " +
                              "ANTWORT_MAIL2, " +
                              "BETREFF, " +
                              "BESTAETIGUNG, " +
                              "DATUM) values('" +
                              Id + "', '" +
                              Check_Eingaben(sHotelId, true, -1) + "', '" +
                              Check_Eingaben(sMailFrom, true, -1) + "', '" +
                              Check_Eingaben(sMailSender, true, -1) + "', '" +
                              Check_Eingaben(sEmpfaengerMail1, true, -1) + "', '" +
                              Check_Eingaben(sEmpfaengerMail2, true, -1) + "', '" +
                              Check_Eingaben(sAntwortMail1, true, -1) + "', '" +
                              Check_Eingaben(sAntwortMail2, true, -1) + "', '" +
                              Check_Eingaben(sBetreff, true, -1) + "', '" +
                              Check_Eingaben(sBestaetigung, true, -1) + "', '" +
                              DateTime.Now + "')";
                // DATUM is DateTime.Now turned into text by string concatenation, so its format
                // follows the current culture of the running thread.
                SQLFunctions_Client.Save_DataToDatabase(sSql, false);

                return Id;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Guid.Empty tells the caller that no row was written. The error is logged but not
                // mailed.
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Fügt an den Beginn der Bestätigung einen "Zugriff auf die Bestätigung" Link ein
        /// </summary>
        public string AddLink(string sBestaetigung, Guid Id, string sHotelId, string sSprache)
        {
            try
            {
                // Replaces the opening body tag of an HTML confirmation with a small centred table
                // holding a link built from the hotel id and the EMAIL_LOG Guid. If anything
                // fails, the error is logged and the original text comes back unchanged.
                int iBody_Start = sBestaetigung.IndexOf("<body");

                // Searches from "<body" onward for the first ">", which is where the tag ends.
                // With "<body style=\"x\">", iBody_Ende is 15 and the Substring below takes all 16
                // characters of the tag. If "<body" is missing, IndexOf gives -1, the Substring
                // throws, and the catch returns the input as it was.
                int iBody_Ende = sBestaetigung.Substring(iBody_Start).IndexOf(">");
                // Takes the complete opening tag, attributes included, as the text to replace.
                string sBestaetigungsLink = sBestaetigung.Substring(iBody_Start, iBody_Ende + 1);
                // English is the default link text. Only the check below switches it to German.
                string sBestaetigungsLinkInformation = "If this message is not displayed correctly, please click here";

                // The check looks for "DE" anywhere in the uppercased value. "de", "de-DE" and
                // "Deutsch" all choose the German text, while a language whose code does not
                // contain those letters keeps English.
                if (sSprache.ToString().ToUpper().Contains("DE"))
                {
                    sBestaetigungsLinkInformation = "Falls diese Nachricht nicht korrekt dargestellt werden sollte, klicken Sie bitte hier";
                }

                // String.Replace swaps every exact copy of the opening tag for the link table. The
                // opening body tag text itself is not kept in the result.
                sBestaetigung = sBestaetigung.Replace(sBestaetigungsLink, "<table style=\"width:100%; text-align:center\"><tr><td><a style=\"font-size:8px; width:100%; text-align:center\" href=\"https://offers.booking.example/Email/" + sHotelId + "/" + Id + "\" target=\"_blank\">" + sBestaetigungsLinkInformation + "</a><br /><br /></td></tr></table> ");
            }
            catch (Exception ex)
            {
                // The error is logged under the Angebotmanager area name, and sBestaetigung is
                // returned as it was before the Replace.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return sBestaetigung;
        }

        /// <summary>
        /// Marks every reservation row of this hotel and reservation number with VORMERKUNG_ZAHLUNG
        /// false and VERSAND_BESTAETIGUNG true. No room suffix is filtered, so all rooms of the
        /// booking are changed together. Errors are logged and mailed but not rethrown.
        /// </summary>
        public void Update_VormerkungBestaetigung(string sHotelId, string sReservierungsnummer)
        {
            Database.SqlFunctions SQLFunctions_Client = new Database.SqlFunctions();

            try
            {
                // The bool values turn into the strings "False" and "True" through concatenation,
                // and these go into the SQL as quoted text.
                string sSql = "update RESERVIERUNG set " +
                              "VORMERKUNG_ZAHLUNG='" + false + "', VERSAND_BESTAETIGUNG='" + true + "' " +
                              "where HOTEL_ID='" + Check_Eingaben(sHotelId, true, -1) + "' and RESERVIERUNGSNUMMER='" + Check_Eingaben(sReservierungsnummer, true, -1) + "'";

                SQLFunctions_Client.Save_DataToDatabase(sSql, false);
                Write_ProtokollDaten(null, null, "BEARBEITEN", "Reservierung", GetType() + " - " + MethodBase.GetCurrentMethod().Name, sHotelId, sReservierungsnummer, sSql);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region Statistik

        /// <summary>
        /// Schreibt Statistikeinträge
        /// </summary>
        public void Write_Statistik(Angebotmanager.IBE IBE_Temp, string sSystem)
        {
            // For each room, adds every selected offer to the running totals. The counters are a
            // count (+1), nights (+the room's nights) and revenue (+the price). Each counter is
            // read and then written back, and the same six updates run once with the last
            // Statistik argument true and once with false.
            BL_IBE_Statistik BL_IBE_Statistik_Temp = new BL_IBE_Statistik();
            try
            {
                // An exception in any Get_Statistik or Update_Statistik call ends the whole loop.
                // Counters already written stay changed and the rest are skipped; the catch only
                // logs.
                for (int i = 0; i < IBE_Temp.List_Zimmer.Count; i++)
                {
                    // Nights are the whole days between departure and arrival. For example, an
                    // arrival on the 10th and a departure on the 13th give 3.
                    int iNaechte = IBE_Temp.List_Zimmer[i].DateTime_Abreise.Subtract(IBE_Temp.List_Zimmer[i].DateTime_Anreise).Days;

                    for (int x = 0; x < IBE_Temp.List_Zimmer[i].List_Angebote.Count; x++)
                    {
                        // Every selected offer of a room is counted on its own, so a room with two
                        // selected offers adds 2 to the counts and twice the nights.
                        if (IBE_Temp.List_Zimmer[i].List_Angebote[x].bAusgewaehlt)
                        {
                            double dPreis = IBE_Temp.List_Zimmer[i].List_Angebote[x].dGesamtpreis;

                            #region Statistik

                            // A discounted total above zero replaces the normal total. With a
                            // total of 240.0 and a discounted total of 216.0, the revenue counters
                            // grow by 216.0, and when the discounted total is 0 the full 240.0 is
                            // used.
                            if (IBE_Temp.List_Zimmer[i].List_Angebote[x].dGesamtpreisRabatt > 0)
                            {
                                dPreis = IBE_Temp.List_Zimmer[i].List_Angebote[x].dGesamtpreisRabatt;
                            }

                            // All six current values are read before any write, so the writes that
                            // follow depend on these snapshots.
                            double dAnzahl_Gesamt = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, DateTime.Now, true);
                            double dNaechte_Gesamt = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, DateTime.Now, true);
                            double dUmsatz_Gesamt = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, DateTime.Now, true);

                            double iAnzahl_Gesamt_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, DateTime.Now, false);
                            double dNaechte_Gesamt_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, DateTime.Now, false);
                            double dUmsatz_Gesamt_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, DateTime.Now, false);

                            // Counts and nights go through Convert.ToInt32, which rounds the
                            // stored double to the nearest integer (halves go to the even number)
                            // before adding. Revenue is added as a double without rounding.
                            BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Gesamt) + 1), DateTime.Now, true);
                            BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Gesamt) + iNaechte), DateTime.Now, true);
                            BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatz_Gesamt + dPreis, DateTime.Now, true);

                            BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(iAnzahl_Gesamt_abgeschlossen) + 1), DateTime.Now, false);
                            BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Gesamt_abgeschlossen) + iNaechte), DateTime.Now, false);
                            BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatz_Gesamt_abgeschlossen + dPreis, DateTime.Now, false);

                            // Offers without an arrangement (empty ArrangementId) go to the
                            // BUCHUNG counters, and all others go to the ARRANGEMENT counters.
                            // Both groups get the same count, nights and price as the GESAMT
                            // counters above.
                            if (IBE_Temp.List_Zimmer[i].List_Angebote[x].ArrangementId == Guid.Empty)
                            {
                                double dAnzahl_Buchung = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, DateTime.Now, true);
                                double iNaechte_Buchung = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, DateTime.Now, true);
                                double dUmsatz_Buchung = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, DateTime.Now, true);

                                double iAnzahl_Buchung_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, DateTime.Now, false);
                                double iNaechte_Buchung_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, DateTime.Now, false);
                                double dUmsatz_Buchung_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, DateTime.Now, false);

                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Buchung) + 1), DateTime.Now, true);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(iNaechte_Buchung) + iNaechte), DateTime.Now, true);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatz_Buchung + dPreis, DateTime.Now, true);

                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(iAnzahl_Buchung_abgeschlossen) + 1), DateTime.Now, false);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(iNaechte_Buchung_abgeschlossen) + iNaechte), DateTime.Now, false);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatz_Buchung_abgeschlossen + dPreis, DateTime.Now, false);
                            }
                            else
                            {
                                // This mirrors the BUCHUNG branch using the ARRANGEMENT keys.
                                double dAnzahl_Arrangement = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, DateTime.Now, true);
                                double dNaechte_Arrangement = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, DateTime.Now, true);
                                double dUmsatz_Arrangement = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, DateTime.Now, true);

                                double dAnzahl_Arrangement_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, DateTime.Now, false);
                                double dNaechte_Arrangement_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, DateTime.Now, false);
                                double dUmsatz_Arrangement_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, DateTime.Now, false);

                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Arrangement) + 1), DateTime.Now, true);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Arrangement) + iNaechte), DateTime.Now, true);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatz_Arrangement + dPreis, DateTime.Now, true);

                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Arrangement_abgeschlossen) + 1), DateTime.Now, false);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Arrangement_abgeschlossen) + iNaechte), DateTime.Now, false);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatz_Arrangement_abgeschlossen + dPreis, DateTime.Now, false);
                            }

                            #endregion
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged but not rethrown, so a failure here never reaches the booking
                // flow that called it.
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/Angebotmanager", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Schreibt Statistikeinträge für die Spracheauswahl
        /// </summary>
        public void Write_StatistikIbeSprache(string sSprache, string sHotelId, string sSystem = "ixnedex")
        {
            // Counts one use of the booking engine in a language by raising a single counter. It
            // uses the V5 Statistik class, unlike the other statistics methods in this file, which
            // use the V4 one.
            BusinessLayer.IBE.V5.Statistik BL_IBE_Statistik_Temp = new BusinessLayer.IBE.V5.Statistik();

            try
            {
                string sSprachetyp = "";

                // Languages are matched by a lowercase prefix, so "de", "de-AT" and "Deutsch" all
                // count as IBE_DEUTSCH. A null sSprache throws here, and the catch only logs it.
                if (sSprache.ToLower().StartsWith("de"))
                {
                    sSprachetyp = "IBE_DEUTSCH";
                }
                else if (sSprache.ToLower().StartsWith("da"))
                {
                    // Danish is matched on "da", while Get_Bestaetigung uses "DK", so the two
                    // methods can treat the same input differently.
                    sSprachetyp = "IBE_DAENISCH";
                }
                else if (sSprache.ToLower().StartsWith("en"))
                {
                    sSprachetyp = "IBE_ENGLISCH";
                }
                else if (sSprache.ToLower().StartsWith("es"))
                {
                    sSprachetyp = "IBE_SPANISCH";
                }
                else if (sSprache.ToLower().StartsWith("fr"))
                {
                    sSprachetyp = "IBE_FRANZOESISCH";
                }
                else if (sSprache.ToLower().StartsWith("it"))
                {
                    sSprachetyp = "IBE_ITALIENISCH";
                }
                else if (sSprache.ToLower().StartsWith("nl"))
                {
                    sSprachetyp = "IBE_NIEDERLAENDISCH";
                }
                else if (sSprache.ToLower().StartsWith("pl"))
                {
                    sSprachetyp = "IBE_POLNISCH";
                }
                else
                {
                    // Anything not matched above, an empty string included, is counted under
                    // IBE_SONSTIGE.
                    sSprachetyp = "IBE_SONSTIGE";
                }

                // The stored double is rounded to an int, increased by one and written back. Only
                // the variant with the last argument true is updated.
                int i = Convert.ToInt32(BL_IBE_Statistik_Temp.Get_Statistik(sHotelId, sSprachetyp, sSystem, DateTime.Now, true));

                BL_IBE_Statistik_Temp.Update_Statistik(sHotelId, sSprachetyp, sSystem, i + 1, DateTime.Now, true);
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Schreibt Statistikeinträge
        /// </summary>
        public void Write_StatistikV4(BL_IBE_V4 IBE_Temp, string sSystem)
        {
            // This is the V4 version of Write_Statistik and works on the same counters. Rooms come
            // from L_BZ, only active entries are counted, and the chosen offer is picked by its
            // index string.
            BL_IBE_Statistik BL_IBE_Statistik_Temp = new BL_IBE_Statistik();

            try
            {
                for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
                {
                    // Inactive entries are skipped completely and do not change any counter.
                    if (IBE_Temp.L_BZ[i].bAktiv)
                    {
                        // Arrival and departure are kept as strings here, so they are converted to
                        // DateTime before the nights can be counted.
                        DateTime DateTime_Anreise_temp = Get_Datetime(Check_Eingaben(IBE_Temp.L_BZ[i].sAnreise, true, -1));
                        DateTime DateTime_Abreise_temp = Get_Datetime(Check_Eingaben(IBE_Temp.L_BZ[i].sAbreise, true, -1));

                        // The number of nights is the difference in whole days between the two
                        // parsed dates.
                        int iNaechte = DateTime_Abreise_temp.Subtract(DateTime_Anreise_temp).Days;

                        for (int x = 0; x < IBE_Temp.L_BZ[i].L_Z.Count; x++)
                        {
                            // The offer is chosen by comparing its index as a string with
                            // sZiAuswahl. "2" picks L_Z[2], while "02", an empty or a null value
                            // match nothing, and then nothing is counted for that entry. Because
                            // each index is distinct, at most one offer per entry is counted.
                            if (x.ToString() == IBE_Temp.L_BZ[i].sZiAuswahl)
                            {
                                double dPreis = IBE_Temp.L_BZ[i].L_Z[x].dGesamtpreis;

                                #region Statistik

                                // As in Write_Statistik, a discounted total above zero takes the
                                // place of the normal total.
                                if (IBE_Temp.L_BZ[i].L_Z[x].dGesamtpreisRabatt > 0)
                                {
                                    dPreis = IBE_Temp.L_BZ[i].L_Z[x].dGesamtpreisRabatt;
                                }

                                // Read-then-write, exactly as in Write_Statistik: the six GESAMT
                                // values are read first, then each is written back increased.
                                double dAnzahl_Gesamt = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, DateTime.Now, true);
                                double dNaechte_Gesamt = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, DateTime.Now, true);
                                double dUmsatz_Gesamt = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, DateTime.Now, true);

                                double dAnzahl_Gesamt_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, DateTime.Now, false);
                                double dNaechte_Gesamt_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, DateTime.Now, false);
                                double dUmsatz_Gesamt_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, DateTime.Now, false);

                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Gesamt) + 1), DateTime.Now, true);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Gesamt) + iNaechte), DateTime.Now, true);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatz_Gesamt + dPreis, DateTime.Now, true);

                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Gesamt_abgeschlossen) + 1), DateTime.Now, false);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_GESAMT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Gesamt_abgeschlossen) + iNaechte), DateTime.Now, false);
                                BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_GESAMT", sSystem, dUmsatz_Gesamt_abgeschlossen + dPreis, DateTime.Now, false);

                                // An empty ArrId sends the offer to the BUCHUNG counters. Any
                                // other value sends it to the ARRANGEMENT counters.
                                if (IBE_Temp.L_BZ[i].L_Z[x].ArrId == Guid.Empty)
                                {
                                    double dAnzahl_Buchung = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, DateTime.Now, true);
                                    double dNaechte_Buchung = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, DateTime.Now, true);
                                    double dUmsatz_Buchung = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, DateTime.Now, true);

                                    double dAnzahl_Buchung_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, DateTime.Now, false);
                                    double dNaechte_Buchung_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, DateTime.Now, false);
                                    double dUmsatz_Buchung_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, DateTime.Now, false);

                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Buchung) + 1), DateTime.Now, true);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Buchung) + iNaechte), DateTime.Now, true);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatz_Buchung + dPreis, DateTime.Now, true);

                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Buchung_abgeschlossen) + 1), DateTime.Now, false);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_BUCHUNG", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Buchung_abgeschlossen) + iNaechte), DateTime.Now, false);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_BUCHUNG", sSystem, dUmsatz_Buchung_abgeschlossen + dPreis, DateTime.Now, false);
                                }
                                else
                                {
                                    double dAnzahl_Arrangement = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, DateTime.Now, true);
                                    double dNaechte_Arrangement = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, DateTime.Now, true);
                                    double dUmsatz_Arrangement = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, DateTime.Now, true);

                                    double dAnzahl_Arrangement_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, DateTime.Now, false);
                                    double dNaechte_Arrangement_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, DateTime.Now, false);
                                    double dUmsatz_Arrangement_abgeschlossen = BL_IBE_Statistik_Temp.Get_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, DateTime.Now, false);

                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Arrangement) + 1), DateTime.Now, true);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Arrangement) + iNaechte), DateTime.Now, true);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatz_Arrangement + dPreis, DateTime.Now, true);

                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "ANZAHL_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dAnzahl_Arrangement_abgeschlossen) + 1), DateTime.Now, false);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "NAECHTE_ARRANGEMENT", sSystem, Convert.ToDouble(Convert.ToInt32(dNaechte_Arrangement_abgeschlossen) + iNaechte), DateTime.Now, false);
                                    BL_IBE_Statistik_Temp.Update_Statistik(IBE_Temp.sHotelId, "UMSATZ_ARRANGEMENT", sSystem, dUmsatz_Arrangement_abgeschlossen + dPreis, DateTime.Now, false);
                                }

                                #endregion
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. Counters written before the failure stay changed.
                Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #endregion
    }
}
