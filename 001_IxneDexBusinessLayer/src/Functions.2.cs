/*
 * Runs database lookups that answer yes/no or ID questions about hotels, interface accounts,
 * licences and reservations, plus two text converters. Each lookup creates its own SqlFunctions
 * instance and builds a SQL string by concatenation: values such as hotel IDs, passwords and
 * reservation numbers first pass through Check_Eingaben, and table or column names first pass
 * IstGueltigerSqlBezeichner. The SQL is then sent to Get_DataFromDatabase, and the method reports
 * whether rows came back, or returns the Guid from the first row. Failures are logged with
 * Write_ProtokollFehler, and every lookup except Check_MasterLogin also calls Write_EmailFehler;
 * each then either rethrows or returns a fallback. Check_Umlaute rewrites accented and special
 * characters as plain letters, words or HTML entity names, or drops them, while
 * Check_UmlauteWebservice turns a fixed set of named entities back into characters.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace IxneDex.BusinessLayer
{
    partial class Functions
    {
        // Master-Login kontrollieren
        public bool Check_MasterLogin(string sPasswort)
        {
            // A new SqlFunctions instance is created for each call and released in finally, so no
            // database helper state is shared between these checks.
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // The password goes through Check_Eingaben before it is placed between the quotes,
                // and it is compared in SQL rather than in C#.
                System.Data.DataTable dt_Data = sqlFunctions.Get_DataFromDatabase("select * from MASTERLOGIN where PASSWORT='" + Check_Eingaben(sPasswort, true) + "'");
                // Any matching row counts as a valid master login; with zero rows the answer is
                // false.
                if (dt_Data.Rows.Count > 0)
                { return true; }
                else
                { return false; }
            }
            catch(Exception ex)
            {
                // Unlike the other lookups, this one only writes to the log, with an empty hotel
                // ID and no e-mail, and then rethrows, so the caller sees the failure.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
            finally
            { sqlFunctions = null; }
        }




        // Hotel ID und Kennwort prüfen
        public bool Check_HotelIdKennwort(string sHotelId, string sPasswort, string sSystem)
        {
            // Returns false rather than throwing on every path, including empty input, a rejected
            // system name and any exception.
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // A blank system or hotel ID skips the query and falls through to false.
                if (!string.IsNullOrWhiteSpace(sSystem) && !string.IsNullOrWhiteSpace(sHotelId))
                {
                    // sSystem becomes part of the table name, so it must consist only of letters,
                    // digits and underscores before it is concatenated.
                    if (!IstGueltigerSqlBezeichner(sSystem))
                    { return false; }

                    // The table name is built as SCHNITTSTELLE_ plus the trimmed, upper-cased
                    // system, e.g. " abc " gives SCHNITTSTELLE_ABC.
                    System.Data.DataTable dt_Data = sqlFunctions.Get_DataFromDatabase("select * from SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + " where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'");

                    // Only the last returned row's KENNWORT is compared, after trimming both
                    // sides, so " pw " matches a stored "pw". The comparison is case-sensitive. A
                    // null sPasswort throws here and ends in the catch, which returns false.
                    if (dt_Data.Rows.Count > 0 && (sPasswort.Trim() == Check_NullValues(dt_Data.Rows[dt_Data.Rows.Count - 1]["KENNWORT"], "STRING").ToString().Trim()))
                    { return true; }
                }
                return false;
            }
            catch(Exception ex)
            {
                // The hotel ID is passed to both the log and the e-mail so the failure can be tied
                // to a hotel, and the exception is swallowed.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
            finally
            { sqlFunctions = null; }
        }


        // Schnittstelle_AccountID holen
        public Guid Get_SchnittstelleAccountId(string sHotelId, bool bStandardSchnittstelle, string sSystem)
        {
            // Guid.Empty is the single "not found" value: a rejected system name, zero rows and
            // any exception all end there.
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                if (!IstGueltigerSqlBezeichner(sSystem))
                { return Guid.Empty; }

                DataTable dt_Data = new DataTable();

                // The standard table holds several systems and is filtered by its SYSTEM column,
                // while a dedicated interface has its own SCHNITTSTELLE_<SYSTEM> table.
                if (bStandardSchnittstelle)
                {
                    // Here sSystem is compared as a value, upper-cased, so the stored SYSTEM text
                    // must be upper case to match.
                    dt_Data = sqlFunctions.Get_DataFromDatabase("select ID from SCHNITTSTELLE_STANDARD where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and SYSTEM='" + sSystem.Trim().ToUpper() + "'");
                }
                else
                {
                    dt_Data = sqlFunctions.Get_DataFromDatabase("select ID from SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + " where HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "'");
                }

                // If several rows match, only the first row's ID is returned. Check_NullValues is
                // called with the "GUID" mode and its result is cast to Guid; a failing cast lands
                // in the catch.
                if (dt_Data.Rows.Count > 0)
                { return (Guid)Check_NullValues(dt_Data.Rows[0]["ID"], "GUID"); }
            }
            catch(Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            finally
            { sqlFunctions = null; }
            // Reached when there are no rows, when an exception was logged, or not at all after an
            // early return.
            return Guid.Empty;
        }



        // Schnittstelle prüfen
        public bool Check_Schnittstelle(string sHotelId, string sSystem, string sSystemLizenzen = "", bool bStandardSchnittstelle = false)
        {
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // With no separate licence name given, the licence column is assumed to share the
                // system's name, e.g. system "xyz" checks LIZENZEN.XYZ.
                if (sSystemLizenzen == "")
                { sSystemLizenzen = sSystem; }

                // Both names are concatenated as identifiers, the table or system name and the
                // LIZENZEN column name, so each must pass the character check. A null
                // sSystemLizenzen is not replaced by the line above and fails here, giving false.
                if (!IstGueltigerSqlBezeichner(sSystem) || !IstGueltigerSqlBezeichner(sSystemLizenzen))
                { return false; }
                
                DataTable dt_Data = new DataTable();

                // Both branches join the interface table to LIZENZEN by HOTEL_ID and require AKTIV
                // and the licence column to hold the text of true.ToString(), which is "True";
                // flag columns are therefore compared as strings.
                if (bStandardSchnittstelle)
                {
                    // In the standard variant the system is matched against the SYSTEM column,
                    // while the licence column name can differ from the system through
                    // sSystemLizenzen.
                    dt_Data = sqlFunctions.Get_DataFromDatabase("select SCHNITTSTELLE_STANDARD.HOTEL_ID from SCHNITTSTELLE_STANDARD inner join LIZENZEN on SCHNITTSTELLE_STANDARD.HOTEL_ID = LIZENZEN.HOTEL_ID where SCHNITTSTELLE_STANDARD.HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and SCHNITTSTELLE_STANDARD.SYSTEM='" + sSystem.Trim().ToUpper() + "' and AKTIV='" + true.ToString() + "' and " + sSystemLizenzen.Trim().ToUpper() + "='" + true.ToString() + "'");
                }
                else
                {
                    // The per-system table name is repeated in the SELECT, the FROM, the join and
                    // the WHERE, so all four use the same trimmed, upper-cased sSystem.
                    dt_Data = sqlFunctions.Get_DataFromDatabase("select SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + ".HOTEL_ID from SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + " inner join LIZENZEN on SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + ".HOTEL_ID = LIZENZEN.HOTEL_ID where SCHNITTSTELLE_" + sSystem.Trim().ToUpper() + ".HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and AKTIV='" + true.ToString() + "' and " + sSystemLizenzen.Trim().ToUpper() + "='" + true.ToString() + "'");
                }

                // At least one joined row means the hotel has an active interface record and the
                // licence flag set.
                if (dt_Data.Rows.Count > 0)
                { return true; }
                else
                { return false; }
            }
            catch(Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Errors are reported and then hidden as "no interface", so callers cannot tell a
                // failure from a missing licence.
                return false;
            }
            finally
            { sqlFunctions = null; }
        }


        // Prüfen, ob ein Tabellen- bzw. Spaltenname nur erlaubte Zeichen enthält
        private static bool IstGueltigerSqlBezeichner(string sBezeichner)
        {
            // The name is trimmed before matching because callers trim it before concatenating.
            // The pattern needs at least one character from A–Z, a–z, 0–9 or underscore and
            // nothing else, so "Abc_1" passes, while "", "a b" and "x;y" fail, and null returns
            // false without calling Regex.
            return sBezeichner != null && Regex.IsMatch(sBezeichner.Trim(), "^[A-Za-z0-9_]+$");
        }


        // Prüfen, ob Reservierung letztmalig versand wurde
        public bool Check_ReservierungVersandBestaetigung(string sHotelId, string sReservierungNummer)
        {
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // Matches only reservations whose VERSAND_BESTAETIGUNG is the text "True", for the
                // given hotel and RESERVIERUNGSNUMMER.
                string sSQLBefehl = "select VERSAND_BESTAETIGUNG from RESERVIERUNG where VERSAND_BESTAETIGUNG='" + true.ToString() + "' and HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and RESERVIERUNGSNUMMER='" + Check_Eingaben(sReservierungNummer, true) + "'";

                DataTable dt_Data = sqlFunctions.Get_DataFromDatabase(sSQLBefehl);

                // The null check on the DataTable treats a null result like zero rows, i.e. false.
                if ((dt_Data != null) && (dt_Data.Rows.Count > 0))
                { return true; }
                else
                { return false; }
            }
            catch(Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // After logging and e-mailing, the exception is rethrown, unlike
                // Check_Schnittstelle, so callers must handle it.
                throw;
            }
            finally
            { sqlFunctions = null; }
        }




        // Prüfen, ob Reservierung vorhanden
        public bool Check_ReservierungVorhanden(string sHotelId, string sReservierungId, string sReservierungNummer)
        {
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // Counts a reservation as present only if it is not processed, not marked for
                // payment and not cancelled (all compared to "False"), and matches the hotel and
                // the foreign-system number.
                string sSQLBefehl = "select ID from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and STORNIERT='" + false.ToString() + "' and HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungNummer, true) + "'";
                // The foreign-system ID narrows the match only when supplied; when it is blank,
                // any matching number qualifies.
                if (!string.IsNullOrWhiteSpace(sReservierungId))
                { sSQLBefehl += " and FREMDSYSTEM_RESERVIERUNG_ID='" + Check_Eingaben(sReservierungId, true) + "'"; }

                DataTable dt_Data = sqlFunctions.Get_DataFromDatabase(sSQLBefehl);

                if ((dt_Data != null) && (dt_Data.Rows.Count > 0))
                { return true; }
                else
                { return false; }
            }
            catch(Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
            finally
            { sqlFunctions = null; }
        }


        // Prüfen, ob Reservierungsänderung vorhanden
        public bool Check_ReservierungAenderungVorhanden(string sHotelId, string sReservierungId, string sReservierungNummer, DateTime dateTime_Aenderung)
        {
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // The change timestamp is matched as text produced by DateTime.ToString() in the
                // current culture, so it only finds rows whose stored value has that exact format
                // and precision. Otherwise it uses the same filters as
                // Check_ReservierungVorhanden.
                string sSQLBefehl = "select ID from RESERVIERUNG where DATUM_LETZTE_AENDERUNG='" + dateTime_Aenderung.ToString() + "' and BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and STORNIERT='" + false.ToString() + "' and HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungNummer, true) + "'";
                if (!string.IsNullOrWhiteSpace(sReservierungId))
                { sSQLBefehl += " and FREMDSYSTEM_RESERVIERUNG_ID='" + Check_Eingaben(sReservierungId, true) + "'"; }

                DataTable dt_Data = sqlFunctions.Get_DataFromDatabase(sSQLBefehl);

                if ((dt_Data != null) && (dt_Data.Rows.Count > 0))
                { return true; }
                else
                { return false; }
            }
            catch(Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
            finally
            { sqlFunctions = null; }
        }


        // Prüfen, ob stornierte Reservierung vorhanden
        public bool Check_ReservierungStornoVorhanden(string sHotelId, string sReservierungId, string sReservierungNummer)
        {
            IxneDex.Database.SqlFunctions sqlFunctions = new IxneDex.Database.SqlFunctions();

            try
            {
                // Same query shape as Check_ReservierungVorhanden except that STORNIERT must be
                // "True", so it looks for an unprocessed cancellation record.
                string sSQLBefehl = "select ID from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + false.ToString() + "' and STORNIERT='" + true.ToString() + "' and HOTEL_ID='" + Check_Eingaben(sHotelId, true) + "' and FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungNummer, true) + "'";
                if (!string.IsNullOrWhiteSpace(sReservierungId))
                { sSQLBefehl += " and FREMDSYSTEM_RESERVIERUNG_ID='" + Check_Eingaben(sReservierungId, true) + "'"; }

                DataTable dt_Data = sqlFunctions.Get_DataFromDatabase(sSQLBefehl);

                if ((dt_Data != null) && (dt_Data.Rows.Count > 0))
                { return true; }
                else
                { return false; }
            }
            catch(Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
            finally
            { sqlFunctions = null; }
        }

        // Prüfen, ob Text Umlaute enthält und diese dann entfernen
        public string Check_Umlaute(string sText, string sHotelId, string sSystem = "")
        {
            // A null sText throws a NullReferenceException on the first Replace, which is logged
            // and rethrown.
            try
            {
                // The ampersand replacements must run before the later replacements that emit
                // entities such as "&THORN;" or "&Gamma;". If they ran afterwards, "Γ" would end
                // up as "undGamma;".
                sText = sText.Replace("＆", "und");   //(voller) Kaufmännisches Und
                sText = sText.Replace("&", "und");   //(normales) Kaufmännisches Und

                // Replacements run one after another on the growing result, so a later rule sees
                // the output of earlier ones. German umlauts expand to two letters, e.g. "Größe"
                // becomes "Groesse", while most other accented letters lose only the accent.
                sText = sText.Replace("Ä", "Ae");  // Großes A Umlaut
                sText = sText.Replace("Ë", "E");
                sText = sText.Replace("Ï", "I");
                sText = sText.Replace("Ö", "Oe");  // Großes O Umlaut
                sText = sText.Replace("Ü", "Ue");  // Großes U Umlaut

                sText = sText.Replace("ä", "ae");  // Kleines a Umlaut
                sText = sText.Replace("ë", "e");
                sText = sText.Replace("ï", "i");
                sText = sText.Replace("ö", "oe");  // Kleines O Umlaut
                sText = sText.Replace("ü", "ue");  // Kleines U Umlaut
                sText = sText.Replace("ß", "ss");

                sText = sText.Replace("Á", "A");
                sText = sText.Replace("á", "a");
                sText = sText.Replace("É", "E");
                sText = sText.Replace("é", "e");
                sText = sText.Replace("Í", "I");
                sText = sText.Replace("í", "i");
                sText = sText.Replace("Ó", "O");
                sText = sText.Replace("ó", "o");
                sText = sText.Replace("Ú", "U");
                sText = sText.Replace("ú", "u");

                sText = sText.Replace("À", "A");
                sText = sText.Replace("à", "a");
                sText = sText.Replace("È", "E");
                sText = sText.Replace("è", "e");
                sText = sText.Replace("Ì", "I");
                sText = sText.Replace("ì", "i");
                sText = sText.Replace("Ò", "O");
                sText = sText.Replace("ò", "o");
                sText = sText.Replace("Ù", "U");
                sText = sText.Replace("ù", "u");

                sText = sText.Replace("Â", "A");
                sText = sText.Replace("â", "a");
                sText = sText.Replace("Ê", "E");
                sText = sText.Replace("ê", "e");
                sText = sText.Replace("Î", "I");
                sText = sText.Replace("î", "i");
                sText = sText.Replace("Ô", "O");
                sText = sText.Replace("ô", "o");
                sText = sText.Replace("Û", "U");
                sText = sText.Replace("û", "u");

                sText = sText.Replace("Ã", "A");
                sText = sText.Replace("Å", "A");
                sText = sText.Replace("ã", "a");
                sText = sText.Replace("å", "a");

                sText = sText.Replace("Ð", "D");
                sText = sText.Replace("Õ", "O");
                sText = sText.Replace("õ", "o");
                sText = sText.Replace("ħ", "h");
                sText = sText.Replace("Ø", "O");
                sText = sText.Replace("ø", "o");
                // These letters have no simple ASCII form here and are written as HTML entity
                // names, which keep their ampersand because the "&" rule has already run.
                sText = sText.Replace("Þ", "&THORN;");
                sText = sText.Replace("ð", "&eth;");
                sText = sText.Replace("þ", "&thorn;");
                sText = sText.Replace("ƒ", "&fnof;");

                sText = sText.Replace("Ç", "C");
                sText = sText.Replace("ç", "c");
                sText = sText.Replace("Ñ", "N");
                sText = sText.Replace("ñ", "n");
                sText = sText.Replace("Ý", "Y");
                sText = sText.Replace("Ÿ", "Y");
                sText = sText.Replace("ÿ", "y");
                sText = sText.Replace("Š", "S");
                sText = sText.Replace("š", "s");

                // This group removes degree signs, carets and curly or angled quotes, and spells
                // out symbols such as © as "(C)" and … as "...".
                sText = sText.Replace("°", "");
                sText = sText.Replace("^", ""); 
                sText = sText.Replace("“", ""); 
                sText = sText.Replace("”", ""); 
                sText = sText.Replace("„", ""); 
                sText = sText.Replace("«", ""); 
                sText = sText.Replace("»", ""); 
                sText = sText.Replace("‹", ""); 
                sText = sText.Replace("›", ""); 
                sText = sText.Replace("‘", ""); 
                sText = sText.Replace("’", ""); 
                sText = sText.Replace("‚", ""); 
                sText = sText.Replace("„", ""); 
                sText = sText.Replace("©", "(C)");
                sText = sText.Replace("®", "(R)");
                sText = sText.Replace("™", "(TM)");
                sText = sText.Replace("•", "-");
                sText = sText.Replace("·", "-");
                sText = sText.Replace("–", "-");
                sText = sText.Replace("—", "-");
                sText = sText.Replace("…", "...");
                sText = sText.Replace("¨", "");
                sText = sText.Replace("§", "Paragraph");
                sText = sText.Replace("°", "Grad");
                sText = sText.Replace("¡", "!");
                sText = sText.Replace("¿", "?");
                sText = sText.Replace("¦", "-");
                sText = sText.Replace("|", "-");

                sText = sText.Replace("€", "EUR");
                sText = sText.Replace("£", "GBP");
                // Currency signs become codes or words, e.g. "10$" becomes "10USD", and vulgar
                // fractions become slash notation.
                sText = sText.Replace("$", "USD");
                sText = sText.Replace("¢", "US-Cent");
                sText = sText.Replace("¥", "Yen");
                sText = sText.Replace("¼", "1/4");
                sText = sText.Replace("½", "1/2");
                sText = sText.Replace("¾", "3/4");

                sText = sText.Replace("✓", ""); // Das ist das non-bold Checkmark
                sText = sText.Replace("✔", ""); // Das ist das bold Checkmark.
                sText = sText.Replace("✖", ""); // Das ist das X.
                sText = sText.Replace("✗", ""); //Das ist ein X, aber anders.
                sText = sText.Replace("♪", "");
                sText = sText.Replace("♥", "");
                sText = sText.Replace("❤", "");
                sText = sText.Replace("★", "");
                sText = sText.Replace("☎", "");
                sText = sText.Replace("✆", "");
                sText = sText.Replace("✉", "");
                sText = sText.Replace("✈", "");

                // Angle brackets, acute and grave accents and the straight apostrophe are removed
                // outright, e.g. "O'Neil" becomes "ONeil".
                sText = sText.Replace("<", "");
                sText = sText.Replace("‹", "");
                sText = sText.Replace(">", "");
                sText = sText.Replace("›", "");
                sText = sText.Replace("´", "");
                sText = sText.Replace("`", "");
                sText = sText.Replace("'", "");
                sText = sText.Replace("µ", "");
                sText = sText.Replace("¸", "");
                sText = sText.Replace("Æ", "");
                sText = sText.Replace("æ", "");
                sText = sText.Replace("Œ", "");
                sText = sText.Replace("œ", "");
                sText = sText.Replace("˜", "");
                sText = sText.Replace("†", "");
                sText = sText.Replace("‡", "");
                sText = sText.Replace("~", "");
                sText = sText.Replace("#", "");
                sText = sText.Replace("*", "");
                sText = sText.Replace("¹", "1");
                sText = sText.Replace("²", "2");
                sText = sText.Replace("₂", "2");
                sText = sText.Replace("³", "3");
                sText = sText.Replace("₃", "3");
                // Square and curly brackets and the angle brackets further down are turned into
                // round brackets instead of being removed.
                sText = sText.Replace("[", "(");
                sText = sText.Replace("]", ")");
                sText = sText.Replace("{", "(");
                sText = sText.Replace("}", ")");
                sText = sText.Replace("¬", "");
                sText = sText.Replace("¯", "");
                sText = sText.Replace("±", "");
                sText = sText.Replace("×", "");
                sText = sText.Replace("÷", "");
                sText = sText.Replace("‰", ""); //Promille
                sText = sText.Replace("⁄", "/");
                sText = sText.Replace("∑", "");
                sText = sText.Replace("−", "-");
                sText = sText.Replace("√", "");
                sText = sText.Replace("∞", "");
                sText = sText.Replace("∠", "");
                sText = sText.Replace("∼", "");
                sText = sText.Replace("≅", "");
                sText = sText.Replace("≈", "");
                sText = sText.Replace("≠", "");
                sText = sText.Replace("≡", "");
                sText = sText.Replace("≤", "");
                sText = sText.Replace("≥", "");
                sText = sText.Replace("⊕", "");
                sText = sText.Replace("⊗", "");
                sText = sText.Replace("¶", "");
                sText = sText.Replace("ª", "");
                sText = sText.Replace("º", "");
                sText = sText.Replace("‾", "");
                sText = sText.Replace("〈", "(");
                sText = sText.Replace("〉", ")");
                sText = sText.Replace("∗", "");

                // Greek letters are kept as HTML entity names rather than ASCII letters, e.g. "α"
                // becomes "&alpha;".
                sText = sText.Replace("Γ", "&Gamma;");
                sText = sText.Replace("Δ", "&Delta;");
                sText = sText.Replace("Θ", "&Theta;");
                sText = sText.Replace("Λ", "&Lambda;");
                sText = sText.Replace("Ξ", "&Xi;");
                sText = sText.Replace("Π", "&Pi;");
                sText = sText.Replace("Σ", "&Sigma;");
                sText = sText.Replace("Φ", "&Phi;");
                sText = sText.Replace("Ψ", "&Psi;");
                sText = sText.Replace("Ω", "&Omega;");
                sText = sText.Replace("α", "&alpha;");
                sText = sText.Replace("β", "&beta;");
                sText = sText.Replace("γ", "&gamma;");
                sText = sText.Replace("δ", "&delta;");
                sText = sText.Replace("ε", "&epsilon;");
                sText = sText.Replace("ζ", "&zeta;");
                sText = sText.Replace("η", "&eta;");
                sText = sText.Replace("θ", "&theta;");
                sText = sText.Replace("ι", "&iota;");
                sText = sText.Replace("κ", "&kappa;");
                sText = sText.Replace("λ", "&lambda;");
                sText = sText.Replace("μ", "&mu;");
                sText = sText.Replace("ξ", "&xi;");
                sText = sText.Replace("π", "&pi;");
                sText = sText.Replace("ρ", "&rho;");
                sText = sText.Replace("ς", "&sigmaf;");
                sText = sText.Replace("σ", "&sigma;");
                sText = sText.Replace("τ", "&tau;");
                sText = sText.Replace("υ", "&upsilon;");
                sText = sText.Replace("φ", "&phi;");
                sText = sText.Replace("χ", "&chi;");
                sText = sText.Replace("ψ", "&psi;");
                sText = sText.Replace("ω", "&omega;");
                sText = sText.Replace("ϑ", "&thetasym;");
                sText = sText.Replace("ϒ", "&upsih;");
                sText = sText.Replace("ϖ", "&piv;");

                // The result can contain "&...;" entity text, so a consumer that displays it
                // literally shows the entity names.
                return sText;
            }
            catch (Exception ex)
            {
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Only logged, with the hotel ID but no e-mail, then rethrown to the caller.
                throw;
            }
        }




        // Webservice-Daten prüfen, ob Umlaute enthalten sind und dann entfernen
        public string Check_UmlauteWebservice(string sDaten)
        {
            try
            {
                // A null input returns "" rather than null, so callers always get a string back.
                if(sDaten != null)
                {
                    // Decodes only the named entities listed here; any other entity, including
                    // "&amp;", is left as it is.
                    sDaten = sDaten.Replace("&Auml;", "Ä");
                    sDaten = sDaten.Replace("&Ouml;", "Ö");
                    sDaten = sDaten.Replace("&Uuml;", "Ü");

                    sDaten = sDaten.Replace("&auml;", "ä");
                    sDaten = sDaten.Replace("&ouml;", "ö");
                    sDaten = sDaten.Replace("&uuml;", "ü");
                    sDaten = sDaten.Replace("&szlig;", "ß");

                    sDaten = sDaten.Replace("&sup2;", "²");

                    // "&minus;" becomes a plain hyphen, while "&ndash;" and "&mdash;" become the
                    // real dash characters, which Check_Umlaute would later turn into hyphens.
                    sDaten = sDaten.Replace("&minus;", "-");
                    sDaten = sDaten.Replace("&ndash;", "–");
                    sDaten = sDaten.Replace("&mdash;", "—");

                    sDaten = sDaten.Replace("&lsquo;", "‘");
                    sDaten = sDaten.Replace("&rsquo;", "’");
                    sDaten = sDaten.Replace("&sbquo;", "‚");
                    sDaten = sDaten.Replace("&ldquo;", "“");
                    sDaten = sDaten.Replace("&rdquo;", "”");
                    sDaten = sDaten.Replace("&bdquo;", "„");

                    // Quote and apostrophe entities are decoded to the literal characters, so the
                    // output can contain ' and " again.
                    sDaten = sDaten.Replace("&quot;", "\"");
                    sDaten = sDaten.Replace("&apos;", "'");

                    sDaten = sDaten.Replace("&acute;", "´");

                    sDaten = sDaten.Replace("pppꚜ", "ppp+ppz"); //Einfügung des ppz bei den musikalischen Zeichen ppp zu ppp+ppz

                    return sDaten;
                }
                else { return ""; }
            }
            catch(Exception ex)
            {
                // The error is logged with an empty hotel ID and not rethrown.
                Write_ProtokollFehler("", "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Returns sDaten as it stood when the exception happened, i.e. with the
                // replacements up to that point applied.
                return sDaten;
            }
        }
    }
}
