/*
 * Manages per-hotel booking confirmation texts, stored as one row per hotel in BESTAETIGUNG with
 * one SPRACHE_ column per language, and the matching per-hotel Word templates on disk. Each
 * language string is checked against a fixed list before it becomes a column name, and hotel IDs
 * and language names are checked as single path components before they are used in file paths. On
 * save, embedded base64 images are first written out as files and replaced by URLs, and then the
 * language column is updated, or a new row is inserted. Reading falls back to German and to an
 * empty record, and resetting blanks the column and swaps the hotel's .docx back to the shared
 * template. Errors are written to the error log, and most methods rethrow them.
 */
using IxneDex.Database;
using IxneDex.Translation.Admin;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Transactions;

namespace IxneDex.BusinessLayer.Admin.Konfiguration
{
    /// <summary>
    /// Confirmation record for one hotel and one language, carrying the active-language data
    /// inherited from AktiveSprachen; bVorschau, bFehler and sMeldung are not set by any method in
    /// this file.
    /// </summary>
    public class Bestaetigung : AktiveSprachen
    {
        [Key]
        public Guid Id { get; set; }
        public string sHotelId { get; set; }
        public string sSprache { get; set; }
        public string sBestaetigung { get; set; }
        public bool bVorschau { get; set; }
        public bool bFehler { get; set; }
        public string sMeldung { get; set; }
    }
    public class BestaetigungFunctions
    {
        /// <summary>
        /// Allowed language names; each one maps to a SPRACHE_&lt;name&gt; column, which matches
        /// the eight language columns written by the insert statement.
        /// </summary>
        private static readonly string[] aSprachen = { "DEUTSCH", "ENGLISCH", "FRANZOESISCH", "ITALIENISCH", "NIEDERLAENDISCH", "POLNISCH", "SPANISCH", "DAENISCH" };

        /// <summary>
        /// Funktion: Sprachspalte prüfen und zurückgeben
        /// </summary>
        private static string Get_SpracheSpalte(string sSprache)
        {
            // Comparison ignores case and surrounding spaces, so " englisch " becomes "ENGLISCH"
            // and yields "SPRACHE_ENGLISCH"; a null language throws here before the check.
            string sSpalte = sSprache.Trim().ToUpper();
            if (!aSprachen.Contains(sSpalte))
            {
                // Any name outside the list stops the caller before the string can reach SQL as a
                // column name.
                throw new ArgumentException("Ungültige Sprache: " + sSprache);
            }
            return "SPRACHE_" + sSpalte;
        }
        /// <summary>
        /// Funktion: Ordner- bzw. Dateinamen prüfen (ein einzelner Pfadbestandteil)
        /// </summary>
        private static void Check_Pfadname(string sName)
        {
            // GetInvalidFileNameChars includes the directory separators, so the name must be one
            // path component; names made only of dots, such as "." or "..", trim to length 0 and
            // are rejected, while "a.b" passes.
            if (string.IsNullOrEmpty(sName) || sName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || sName.Trim('.').Length == 0)
            {
                throw new ArgumentException("Ungültiger Name: " + sName);
            }
        }
        /// <summary>
        /// Funktion: Schnellzugriff abspeichern
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sSprache)
        {
            // Registers a quick-access entry for the confirmation edit page in the given language,
            // with a German and an English label; failures are only logged and are not passed to
            // the caller.
            Functions functions = new Functions();
            try
            {
                functions.Set_Schnellzugriff(sHotelId, "Bestaetigung", "Edit", "", "sSprache=" + sSprache, sUser, "Buchungsbestätigung (" + sSprache + ")", 
                    "Confirmation of Booking (" + sSprache + ")");
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        /// <summary>
        /// Funktion: Bestätigung abholen.
        /// </summary>
        public Bestaetigung Get_Bestaetigung(string sSprache, string sHotelId)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                Bestaetigung Bestaetigung = new Bestaetigung();
                // A blank or null language falls back to German, so both the column lookup and the
                // returned sSprache use "DEUTSCH".
                if (string.IsNullOrWhiteSpace(sSprache))
                {
                    sSprache = "DEUTSCH";
                }
                // With a null hotel ID no query runs, and the record keeps its default values
                // before the active languages are added.
                if(sHotelId != null)
                {
                    // Get_SpracheSpalte rejects unknown languages with an ArgumentException, which
                    // the catch block logs and rethrows.
                    DataTable Daten = sqlFunctions.Get_DataFromDatabase("select ID, HOTEL_ID, " + Get_SpracheSpalte(sSprache) + " from BESTAETIGUNG where HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true) + "'");
                    // Each row overwrites the same object, so if several rows match the hotel, the
                    // last one wins.
                    for (int i = 0; i < Daten.Rows.Count; i++)
                    {
                        Bestaetigung.Id = (Guid)functions.Check_NullValues(Daten.Rows[i]["ID"], "GUID");
                        Bestaetigung.sHotelId = functions.Check_NullValues(Daten.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Builds the same column name as Get_SpracheSpalte, so the selected column
                        // and the read column agree.
                        Bestaetigung.sBestaetigung = functions.Check_NullValues(Daten.Rows[i]["SPRACHE_"+sSprache.Trim().ToUpper()], "STRING").ToString();
                        Bestaetigung.sSprache = sSprache;
                    }
                    // No stored row yields an empty text with Guid.Empty as its ID, so the caller
                    // can tell a new record from an existing one.
                    if (Daten.Rows.Count == 0)
                    {
                        Bestaetigung.Id = Guid.Empty;
                        Bestaetigung.sHotelId = sHotelId;
                        Bestaetigung.sBestaetigung = "";
                        Bestaetigung.sSprache = sSprache;
                    }
                }
                // The active-language data is filled in on the returned object in every case,
                // including when the hotel ID was null.
                Bestaetigung = functions.Get_AktiveSprachen(Bestaetigung, sHotelId);
                return Bestaetigung;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Funktion: Bestätigung abspeichern
        /// </summary>
        public Boolean InsertOrUpdateData(Bestaetigung Bestaetigung_Temp, string sUser, string sPfad)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                if (Bestaetigung_Temp != null)
                {
                    // Saving only happens when the checked text is longer than 616 characters;
                    // shorter text, or a null record, falls through and returns false without
                    // touching the database.
                    if (functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, false).Length > 616)
                    {
                        // Inline images are extracted before any SQL is built, so the stored HTML
                        // holds image URLs instead of base64 data.
                        Bestaetigung_Temp.sBestaetigung = Check_ImageVorhanden(Bestaetigung_Temp.sBestaetigung, Bestaetigung_Temp.sHotelId, sPfad);
                        // An existing row for the hotel decides between update and insert; the
                        // selected column also validates the language before either statement
                        // runs.
                        DataTable Daten = sqlFunctions.Get_DataFromDatabase("select ID, HOTEL_ID, " + Get_SpracheSpalte(Bestaetigung_Temp.sSprache) + " from BESTAETIGUNG where HOTEL_ID='" + functions.Check_Eingaben(Bestaetigung_Temp.sHotelId, true) + "'");
                        if (Daten != null && Daten.Rows.Count > 0)
                        {
                            //Update
                            string sSQL = "update BESTAETIGUNG set " +
                                Get_SpracheSpalte(Bestaetigung_Temp.sSprache) + "='" + functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true) + "', " +
                                "GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true) + "', " +
                                "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                                "where HOTEL_ID='" + functions.Check_Eingaben(Bestaetigung_Temp.sHotelId, true) + "'";
                            // Only the chosen language column and the change audit fields are
                            // changed, so the other languages stored in the row stay as they are.
                            sqlFunctions.Save_DataToDatabase(sSQL, false);

                            //Protokoll schreiben
                            functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Bestaetigung)), Bestaetigung_Temp, "BEARBEITEN", "Bestätigung", sUser, Bestaetigung_Temp.sHotelId, Bestaetigung_Temp.Id.ToString());
                        }
                        else
                        {
                            //Insert
                            string sDeutsch = "", sEnglisch = "", sFranzoesisch = "", sItaliensich = "", sNiederlaendisch = "", sPolnisch = "", sSpanisch = "", sDaenisch = "";
                            // Exactly one local variable gets the text; every other language
                            // column is inserted as an empty string, and a value that matches no
                            // case leaves all eight empty.
                            switch (functions.Check_Eingaben(Bestaetigung_Temp.sSprache, true).Trim().ToUpper())
                            {
                                case "DAENISCH":
                                    sDaenisch = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                case "DEUTSCH":
                                    sDeutsch = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                case "ENGLISCH":
                                    sEnglisch = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                case "FRANZOESISCH":
                                    sFranzoesisch = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                case "ITALIENISCH":
                                    sItaliensich = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                case "NIEDERLAENDISCH":
                                    sNiederlaendisch = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                case "POLNISCH":
                                    sPolnisch = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                case "SPANISCH":
                                    sSpanisch = functions.Check_Eingaben(Bestaetigung_Temp.sBestaetigung, true);
                                    break;
                                default:
                                    break;
                            }
                            // A new row gets a fresh GUID, and both the created and changed audit
                            // fields get the same user and current time.
                            string sSQL = "insert BESTAETIGUNG (ID, HOTEL_ID, SPRACHE_DEUTSCH, SPRACHE_ENGLISCH, SPRACHE_FRANZOESISCH, " +
                                "SPRACHE_ITALIENISCH, SPRACHE_NIEDERLAENDISCH, SPRACHE_POLNISCH, SPRACHE_SPANISCH, SPRACHE_DAENISCH, " +
                                "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values(" +
                                "'" + Guid.NewGuid().ToString() + "', " +
                                "'" + functions.Check_Eingaben(Bestaetigung_Temp.sHotelId, true) + "', " +
                                "'" + functions.Check_Eingaben(sDeutsch, true) + "', " +
                                "'" + functions.Check_Eingaben(sEnglisch, true) + "', " +
                                "'" + functions.Check_Eingaben(sFranzoesisch, true) + "', " +
                                "'" + functions.Check_Eingaben(sItaliensich, true) + "', " +
                                "'" + functions.Check_Eingaben(sNiederlaendisch, true) + "', " +
                                "'" + functions.Check_Eingaben(sPolnisch, true) + "', " +
                                "'" + functions.Check_Eingaben(sSpanisch, true) + "', " +
                                "'" + functions.Check_Eingaben(sDaenisch, true) + "', " +
                                "'" + functions.Check_Eingaben(sUser, true) + "', " +
                                "'" + DateTime.Now.ToString() + "', " +
                                "'" + functions.Check_Eingaben(sUser, true) + "', " +
                                "'" + DateTime.Now.ToString() + "')";
                            sqlFunctions.Save_DataToDatabase(sSQL, false);

                            //Protokoll schreiben
                            functions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(typeof(Bestaetigung)), Bestaetigung_Temp, "ERSTELLEN", "Bestätigung", sUser, Bestaetigung_Temp.sHotelId, Bestaetigung_Temp.Id.ToString());
                        }
                        // True is returned only after the statement and the data log entry have
                        // gone through; any exception is logged in the catch block and turns into
                        // false.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(Bestaetigung_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            return false;
        }
        /// <summary>
        /// Funktion: Bestätigung auf Default zurücksetzen
        /// </summary>
        public void Reset_Bestaetigung(string sSprache, string sHotelId, string sUser, string sPfad)
        {
            Functions functions = new Functions();
            SqlFunctions sqlFunctions = new SqlFunctions();
            try
            {
                // Both values later become parts of file paths, so they are checked before any
                // database or file step runs.
                Check_Pfadname(sHotelId);
                Check_Pfadname(sSprache);
                // Complete is reached only after the update and the file steps have succeeded, so
                // an exception in between leaves the scope uncompleted and goes to the catch
                // block.
                using (TransactionScope transactionScope = new TransactionScope())
                {
                    // Resetting blanks only this language column for the hotel and records who
                    // changed it and when.
                    string sSQL = "update BESTAETIGUNG set " +
                        Get_SpracheSpalte(sSprache) + "='', " +
                        "GEAENDERT_VON='" + functions.Check_Eingaben(sUser, true) + "', " +
                        "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' " +
                        "where HOTEL_ID='" + functions.Check_Eingaben(sHotelId, true) + "'";
                    sqlFunctions.Save_DataToDatabase(sSQL, false);

                    // The file steps run only when the hotel already has its own .docx; otherwise
                    // only the column is cleared.
                    if (System.IO.File.Exists(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx"))
                    {
                        // The current file is first backed up with a timestamp, for example
                        // "ENGLISCH_<yyyy-MM-dd HH-mm-ss>.docx", and then deleted, so that the
                        // shared template can be copied into its place.
                        System.IO.File.Copy(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx",
                            string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + "_" + DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss") + ".docx");
                        System.IO.File.Delete(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx");
                        // The shared template lies one level up, directly in the Bestaetigung
                        // folder, and is named only by the language.
                        System.IO.File.Copy(string.Format(@"{0}Bestaetigung", sPfad) + @"\" + sSprache + ".docx",
                            string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx");
                    }
                    transactionScope.Complete();
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Funktion: Check ob Datei vorhanden.
        /// </summary>
        public void Check_Datei(string sHotelId, string sPfad, string sSprache)
        {
            Functions functions = new Functions();
            try
            {
                Check_Pfadname(sHotelId);
                Check_Pfadname(sSprache);
                // CreateDirectory does nothing if the hotel folder already exists, so this call
                // can be repeated.
                System.IO.Directory.CreateDirectory(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad));
                // An existing hotel copy is never overwritten; only a missing one is created from
                // the shared template.
                if (!System.IO.File.Exists(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx")) {
                    System.IO.File.Copy(string.Format(@"{0}Bestaetigung\", sPfad) + @"\" + sSprache + ".docx",
                        string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx");
                    FileAttributes FileAttributes = System.IO.File.GetAttributes(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx");
                    // The copy may carry the template's read-only flag, so the flag is cleared to
                    // leave the hotel copy editable.
                    FileAttributes &= ~FileAttributes.ReadOnly;
                    System.IO.File.SetAttributes(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sSprache + ".docx", FileAttributes);
                }
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Funktion: Check ob Image vorhanden ist (base64)
        /// </summary>
        public string Check_ImageVorhanden(string sBestaetigung, string sHotelId, string sPfad)
        {
            Functions functions = new Functions();
            try
            {
                // The check is case-insensitive; text without both markers is returned unchanged.
                if (sBestaetigung.ToUpper().Contains("DATA:IMAGE") && sBestaetigung.ToUpper().Contains("BASE64"))
                {
                    Check_Pfadname(sHotelId);
                    int i = 0;
                    // Each pass converts one embedded image, and the loop runs again as long as
                    // both markers are still in the text.
                    do
                    {
                        // The counter keeps file names unique within the same second, since the
                        // timestamp only has second resolution.
                        i++;
                        string sTemp = DateTime.Now.ToString("ddMMyyyyHHmmss_") + i.ToString() + ".jpg";
                        // The offset of 5 skips the `src="` prefix, so sTemp0 starts at
                        // "data:image" and is then cut at the closing quote, leaving the whole
                        // data URI.
                        string sTemp0 = sBestaetigung.Substring(sBestaetigung.ToUpper().IndexOf("SRC=\"DATA:IMAGE") + 5);
                        sTemp0 = sTemp0.Substring(0, sTemp0.IndexOf("\""));

                        // The offset of 8 is the length of ";BASE64,", so only the base64 payload
                        // remains to be decoded.
                        var sTemp1 = sTemp0.Substring(sTemp0.ToUpper().IndexOf(";BASE64,") + 8);
                        var Base64ImageBytes = System.Convert.FromBase64String(sTemp1);

                        using (MemoryStream ms = new MemoryStream(Base64ImageBytes, 0, Base64ImageBytes.Length))
                        {
                            // The image is decoded from the bytes and saved into the hotel's
                            // Bestaetigung folder under the generated .jpg name.
                            Image.FromStream(ms, true).Save(string.Format(@"{0}Bestaetigung\" + sHotelId, sPfad) + @"\" + sTemp);
                        }
                        // Every occurrence of this data URI is replaced by the public image URL,
                        // which removes the markers this pass found and lets the loop reach the
                        // next image.
                        sBestaetigung = sBestaetigung.Replace(sTemp0, "https://ibe.booking-portal.example/Bestaetigung/" + sHotelId + "/" + sTemp);

                    } while (sBestaetigung.ToUpper().Contains("DATA:IMAGE") && sBestaetigung.ToUpper().Contains("BASE64"));
                }
                return sBestaetigung;
            }
            catch (Exception ex)
            {
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        public BestaetigungFunctions()
        {
        }
    }
}
