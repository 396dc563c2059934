/*
 * Collects minimum-stay values per category and calendar year, then inserts or updates the
 * matching MINDESTAUFENTHALT rows. A Mindestaufenthalt entry keeps its days in two parallel forms:
 * sSqlTage, a text fragment of TAGnnn='value' pairs, and List_SqlParameter, where each day's
 * current value is stored as @Tagn. Add_MindestaufenthaltZurListe splits a date range at year
 * boundaries and passes each year's slice to Add_Mindestaufenthalt. That method finds or creates
 * the entry for the category and year and sets the value for each day whose weekday is selected.
 * Update_Mindestaufenthalt then saves each entry, inserting a row when none exists for hotel,
 * category and year, and otherwise updating it. Errors for single entries are logged without
 * stopping the loop.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice
{
    #region Mindestaufenthalt
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Diese Klasse dient dazu den Mindestaufenthalt abzulegen    
    /// </summary>
    //-------------------------------------------------------------------------------------------------------
    public class Mindestaufenthalt
    {

        /// <summary>
        /// Eigenschaft welche das KategorieId enthält
        /// </summary>
        public Guid KategorieId { get; set; }

        /// <summary>
        /// A fragment of assignments for the day columns, for example "TAG032='3', TAG033='3', ".
        /// It always ends with ", ", which the update statement relies on so it can append the
        /// change columns directly.
        /// </summary>
        public string sSqlTage { get; set; }

        /// <summary>
        /// Calendar year of the days held here. Together with KategorieId it identifies one entry
        /// in the list and one database row.
        /// </summary>
        public int iJahr { get; set; }

        /// <summary>
        /// Excluded from the XML data log. Within this class it records each day's current value,
        /// so a later range covering the same day can find the old text in sSqlTage and replace it.
        /// </summary>
        [XmlIgnore]
        public List<SqlParameter> List_SqlParameter { get; set; }
    }

    #endregion

    #region MindestaufenthaltFunctions
    //-------------------------------------------------------------------------------------------------------
    /// <summary>
    /// Diese Klasse dient dazu Mindestaufenthaltsfunktionen bereitzustellen
    /// </summary>
    //-------------------------------------------------------------------------------------------------------
    public class MindestaufenthaltFunctions
    {
        //-------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Konstruktor der Klasse
        /// </summary>   
        //-------------------------------------------------------------------------------------------------------
        public MindestaufenthaltFunctions() { }

        //-------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Diese Funktion fügt den Mindestaufenthalt zur Liste hinzu
        /// </summary>
        /// <param name="sKategorieMapping">Kategorie Mapping (KategorieID + SubId)</param>
        /// <param name="sDatumStart">Start-Datum im Format yyyy-mm-dd</param>
        /// <param name="sDatumEnde">End-Datum im Format yyyy-mm-dd</param>
        /// <param name="sMindestaufenthalt">Mindestaufenthalt in Anzahl Tagen</param> 
        /// <param name="bMontag">Flag für Montag</param>
        /// <param name="bDienstag">Flag für Dienstag</param>
        /// <param name="bMittwoch">Flag für Mittwoch</param>
        /// <param name="bDonnerstag">Flag für Donnerstag</param>
        /// <param name="bFreitag">Flag für Freitag</param>
        /// <param name="bSamstag">Flag für Samstag</param>
        /// <param name="bSonntag">Flag für Sonntag</param>
        //-------------------------------------------------------------------------------------------------------
        public void Add_MindestaufenthaltZurListe(ref List<Mindestaufenthalt> List_Mindestaufenthalt, Guid sKategorieMapping,
          string sDatumStart, string sDatumEnde, string sMindestaufenthalt, bool bMontag = true, bool bDienstag = true,
            bool bMittwoch = true, bool bDonnerstag = true, bool bFreitag = true, bool bSamstag = true, bool bSonntag = true)
        {
            // Date parsing, integer parsing and the per-year calls all happen inside this block,
            // so any of them ends up in the catch below.
            try
            {
                // A range inside one calendar year is passed on whole. If the start is later than
                // the end in the same year, an empty entry is still created, but no day is set.
                if (Convert.ToDateTime(sDatumStart).Year == Convert.ToDateTime(sDatumEnde).Year)
                {
                    //innerhalb eines Jahres
                    Add_Mindestaufenthalt(ref List_Mindestaufenthalt, sKategorieMapping, Convert.ToDateTime(sDatumStart),
                        Convert.ToDateTime(sDatumEnde), Convert.ToInt32(sMindestaufenthalt), bMontag, bDienstag,
                        bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                }
                else
                {
                    // A range that crosses years is split because Add_Mindestaufenthalt counts
                    // days by day-of-year within the start year only. Example: 2023-11-15 to
                    // 2025-02-10 gives 2023-11-15 to 2023-12-31, then all of 2024, then 2025-01-01
                    // to 2025-02-10. If the end year is before the start year, the loop does not
                    // run and nothing is added.
                    for (int i = Convert.ToDateTime(sDatumStart).Year; i <= Convert.ToDateTime(sDatumEnde).Year; i++)
                    {
                        // The first year runs from the real start date to 31 December.
                        if (i == Convert.ToDateTime(sDatumStart).Year)
                        {
                            Add_Mindestaufenthalt(ref List_Mindestaufenthalt, sKategorieMapping, Convert.ToDateTime(sDatumStart),
                                new DateTime(i, 12, 31), Convert.ToInt32(sMindestaufenthalt), bMontag, bDienstag, bMittwoch,
                                bDonnerstag, bFreitag, bSamstag, bSonntag);
                        }
                        else if (i == Convert.ToDateTime(sDatumEnde).Year)
                        {
                            // The last year runs from 1 January to the real end date.
                            Add_Mindestaufenthalt(ref List_Mindestaufenthalt, sKategorieMapping, new DateTime(i, 1, 1),
                                Convert.ToDateTime(sDatumEnde), Convert.ToInt32(sMindestaufenthalt), bMontag, bDienstag, bMittwoch,
                                bDonnerstag, bFreitag, bSamstag, bSonntag);
                        }
                        else
                        {
                            // Any year in between is covered from 1 January to 31 December.
                            Add_Mindestaufenthalt(ref List_Mindestaufenthalt, sKategorieMapping, new DateTime(i, 1, 1),
                                new DateTime(i, 12, 31), Convert.ToInt32(sMindestaufenthalt), bMontag, bDienstag, bMittwoch,
                                bDonnerstag, bFreitag, bSamstag, bSonntag);
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Add_Mindestaufenthalt also logs, emails and rethrows, so an error raised inside
                // it is reported twice: once there and once here.
                Functions objFunctions = new Functions();
                objFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                objFunctions.Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }

        }

        /// <summary>
        /// Diese privat Funktion unterstützt die Funktion Add_MindestaufenthaltZurListe
        /// </summary>
        /// <param name="List_Mindestaufenthalt">Liste Referenz mit den Mindestaufenthalten</param>
        /// <param name="sKategorieMapping">KategorieId + SubId</param>
        /// <param name="DateTimeStart">Anreise Datum als DateTime</param>
        /// <param name="DateTimeEnde">Abreise Datum als DateTime</param>
        /// <param name="iMindestaufenthalt">Anzahl Tage des Mindestaufenthaltes</param>
        /// <param name="bMontag">Flag für den Anreisetag</param>
        /// <param name="bDienstag">Flag für den Anreisetag</param>
        /// <param name="bMittwoch">Flag für den Anreisetag</param>
        /// <param name="bDonnerstag">Flag für den Anreisetag</param>
        /// <param name="bFreitag">Flag für den Anreisetag</param>
        /// <param name="bSamstag">Flag für den Anreisetag</param>
        /// <param name="bSonntag">Flag für den Anreisetag</param>
        private void Add_Mindestaufenthalt(ref List<Mindestaufenthalt> List_Mindestaufenthalt, Guid sKategorieMapping,
            DateTime DateTimeStart, DateTime DateTimeEnde, Int32 iMindestaufenthalt, bool bMontag, bool bDienstag,
            bool bMittwoch, bool bDonnerstag, bool bFreitag, bool bSamstag, bool bSonntag)
        {
            try
            {
                // The lookup uses the category and the start date's year. The caller must make
                // sure the end date falls in the same year.
                Mindestaufenthalt objMindestaufenthalt = List_Mindestaufenthalt.FirstOrDefault(o => o.KategorieId == sKategorieMapping && o.iJahr == DateTimeStart.Year);
                if (objMindestaufenthalt == null)
                {
                    // A new entry starts with an empty parameter list and a null sSqlTage.
                    // Appending to null with += works as if it were empty.
                    objMindestaufenthalt = new Mindestaufenthalt()
                    {
                        List_SqlParameter = new List<SqlParameter>(),
                        KategorieId = sKategorieMapping,
                        iJahr = DateTimeStart.Year,
                    };

                    // The entry is added before any day is checked. If no selected weekday falls
                    // in the range, it stays in the list with no days, and
                    // Update_Mindestaufenthalt skips it.
                    List_Mindestaufenthalt.Add(objMindestaufenthalt);
                }

                // Both ends are included. Example: 2024-02-01 is day 32 and 2024-02-03 is day 34,
                // so days 32, 33 and 34 are visited. In a leap year, 31 December is day 366.
                for (int iTag = DateTimeStart.DayOfYear; iTag <= DateTimeEnde.DayOfYear; iTag++)
                {
                    // Days whose weekday flag is false are left untouched, so any value already
                    // set for them stays.
                    bool bTag = false;


                    //Ermittlung ob der Anreisetag in der Liste der gewählten Tage enthalten ist
                    DateTime datum = new DateTime(DateTimeStart.Year, 1, 1);
                    // The date is rebuilt from 1 January plus iTag minus one so its weekday can be
                    // found. Example: day 32 of 2024 is 1 February 2024, a Thursday, so
                    // bDonnerstag decides whether it is set.
                    datum = datum.AddDays(iTag - 1);
                    DateTime myDate = datum.Date;
                    // Each weekday is mapped to its own flag. All flags default to true in the
                    // public method, so by default every day in the range is set.
                    switch (myDate.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            bTag = bSonntag;
                            break;
                        case DayOfWeek.Monday:
                            bTag = bMontag;
                            break;
                        case DayOfWeek.Tuesday:
                            bTag = bDienstag;
                            break;
                        case DayOfWeek.Wednesday:
                            bTag = bMittwoch;
                            break;
                        case DayOfWeek.Thursday:
                            bTag = bDonnerstag;
                            break;
                        case DayOfWeek.Friday:
                            bTag = bFreitag;
                            break;
                        case DayOfWeek.Saturday:
                            bTag = bSamstag;
                            break;
                    }

                    //hinzufügen
                    if (bTag)
                    {
                        // The column name is padded to three digits, for example day 5 becomes
                        // TAG005. The parameter name is not padded and would be @Tag5.
                        string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                        // An existing parameter means an earlier range in this list already set
                        // this day.
                        SqlParameter objSqlParameter = objMindestaufenthalt.List_SqlParameter.FirstOrDefault(o => o.ParameterName == "@Tag" + iTag.ToString());
                        if (objSqlParameter != null)
                        {
                            // The stored parameter value is used to rebuild the exact old text,
                            // for example TAG005='2'. That text is replaced with the new value, so
                            // the later range wins, and the parameter is then updated to match.
                            int iWert = Convert.ToInt32(objSqlParameter.Value);
                            objMindestaufenthalt.sSqlTage = objMindestaufenthalt.sSqlTage.Replace(sTag + "='" + iWert.ToString() + "'", sTag + "='" + iMindestaufenthalt.ToString() + "'");
                            objSqlParameter.Value = iMindestaufenthalt;
                        }
                        else
                        {
                            // A first value for the day is appended together with the trailing
                            // separator, which keeps the fragment's ", " ending.
                            objMindestaufenthalt.sSqlTage += sTag + "='" + iMindestaufenthalt.ToString() + "', ";

                            // The parameter list is kept in step with the text, one parameter per
                            // day present in sSqlTage.
                            objMindestaufenthalt.List_SqlParameter.Add(new SqlParameter("@Tag" + iTag.ToString(), iMindestaufenthalt));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and emailed with an empty hotel id and then rethrown to
                // Add_MindestaufenthaltZurListe.
                Functions objFunctions = new Functions();
                objFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                objFunctions.Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }
        }

        //-------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Diese Funktion wird aufgerufen um den Mindestaufenthalt zu aktualsieren 
        /// </summary>
        /// <param name="List_Mindestaufenthalt">Liste mit den Mindestaufenthalten welcher bearbeitet wird</param>
        /// <param name="sHotelId">Hotel_ID</param>
        /// <returns></returns>
        //-------------------------------------------------------------------------------------------------------
        public Boolean Update_Mindestaufenthalt(List<Mindestaufenthalt> List_Mindestaufenthalt, string sHotelId, string sSystem)
        {
            Functions objFunctions = new Functions();
            try
            {
                // Records whether any single entry failed, so the loop can go on and the result
                // can still report the failure.
                Boolean bFehler = false;
                global::IxneDex.Database.SqlFunctions objDatabase = new global::IxneDex.Database.SqlFunctions();

                for (int i = 0; i < List_Mindestaufenthalt.Count; i++)
                {
                    // Each entry has its own try block, so one failed entry does not stop the
                    // others from being saved.
                    try
                    {
                        // Entries with no parameter list or no day fragment are skipped, such as
                        // those created for ranges where no selected weekday occurred.
                        if (List_Mindestaufenthalt[i].List_SqlParameter != null && !String.IsNullOrWhiteSpace(List_Mindestaufenthalt[i].sSqlTage))
                        {

                            // A row is identified by hotel, category and year. If no row exists, a
                            // new one is inserted; otherwise the existing one is updated.
                            if (objDatabase.Get_DataFromDatabase("select ID from MINDESTAUFENTHALT where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true) +
                                                                 "' and KATEGORIE_ID='" + List_Mindestaufenthalt[i].KategorieId.ToString() + "' and JAHR='" + List_Mindestaufenthalt[i].iJahr.ToString() + "'").Rows.Count == 0)
                            {
                                string sSqlSpalten = "";
                                string sSqlWerte = "";

                                // The fragment is split back into columns and values for the
                                // INSERT. Example: "TAG032='3', TAG033='3', " splits on ',' into
                                // "TAG032='3'", " TAG033='3'" and " ". The last piece has no '='
                                // and is dropped by the length check. The result is columns
                                // "TAG032,  TAG033, " and values "'3',  '3', ".
                                foreach (string item in List_Mindestaufenthalt[i].sSqlTage.Split(','))
                                {
                                    string[] aItems = item.Split('=');

                                    if (aItems.Length >= 2)
                                    {
                                        sSqlSpalten += aItems[0] + ", ";
                                        sSqlWerte += aItems[1] + ", ";

                                    }

                                }

                                //neuer Datensatz
                                string sSql = "insert MINDESTAUFENTHALT (ID, HOTEL_ID, KATEGORIE_ID, JAHR, " + sSqlSpalten +
                                    "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) " +
                                    "values('" +
                                    Guid.NewGuid().ToString() + "', '" + objFunctions.Check_Eingaben(sHotelId, true) + "', '" + List_Mindestaufenthalt[i].KategorieId.ToString() + "', '" +
                                    List_Mindestaufenthalt[i].iJahr.ToString() + "', " + sSqlWerte +
                                    "'" + objFunctions.Check_Eingaben(sSystem, true) + "', '" + DateTime.Now.ToString() + "', '" +
                                    objFunctions.Check_Eingaben(sSystem, true) + "', '" + DateTime.Now.ToString() + "')";

                                // The new row gets a fresh id and the same system name and time
                                // for both creation and change fields.
                                objDatabase.Save_DataToDatabase(sSql);
                            }
                            else
                            {
                                //update
                                string sSql = "update MINDESTAUFENTHALT set " + List_Mindestaufenthalt[i].sSqlTage +
                                    "GEAENDERT_VON='" + objFunctions.Check_Eingaben(sSystem, true) + "', " +
                                    "GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where HOTEL_ID='" + objFunctions.Check_Eingaben(sHotelId, true) + "'" +
                                    " and KATEGORIE_ID='" + List_Mindestaufenthalt[i].KategorieId.ToString() + "' and JAHR='" + List_Mindestaufenthalt[i].iJahr.ToString() + "'";
                                objDatabase.Save_DataToDatabase(sSql);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed entry is only logged, with no email, and under a different
                        // source text than the outer catch.
                        objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                          System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                        // The flag is checked after the loop and the data log have finished.
                        bFehler = true;
                    }
                }

                //Protokollierung
                objFunctions.Write_ProtokollDaten(new System.Xml.Serialization.XmlSerializer(List_Mindestaufenthalt.GetType()), List_Mindestaufenthalt, 
                    "BEARBEITEN", "Mindestaufenthalt", "Webservice", sHotelId, Guid.Empty.ToString());

                // The result is false if any entry failed, even though the other entries were
                // already saved and the whole list was logged.
                if (bFehler) { return false; }

                return true;
            }
            catch (Exception ex)
            {
                // This catch handles failures outside the per-entry block, such as creating the
                // database object or writing the data log. These are logged and emailed, and the
                // method returns false.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(),
                          System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                
                objFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                return false;
            }
        }




    }
    #endregion

}
