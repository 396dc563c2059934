/*
 * Collects per-day booking-guarantee flags into one Buchungsgarantie per category and year, then
 * writes them to the BUCHUNGSGARANTIE table. Add_BuchungsgarantieZurListe cuts a date range at
 * year boundaries and hands each slice to Add_Buchungsgarantie. That method appends
 * "TAGnnn='True|False', " text and an @TagN parameter for each selected weekday in the slice.
 * Callers fill the list through repeated Add calls before one Update_Buchungsgarantie call, and a
 * later call for the same day overwrites the earlier flag. Update_Buchungsgarantie turns each
 * entry's text into an insert or an update, depending on whether a row exists, and then logs the
 * list as XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.Database;
using IxneDex.Translation.Admin;

namespace IxneDex.BusinessLayer.Webservice
{
    public class BuchungsgarantieFunctions
    {
        public BuchungsgarantieFunctions()
        {
        }

        /// <summary>
        /// Both dates are parsed with Convert.ToDateTime under the current culture. If the end year
        /// is earlier than the start year, the loop runs zero times and nothing is added.
        /// </summary>
        public void Add_BuchungsgarantieZurListe(ref List<Buchungsgarantie> List_Buchungsgarantie, System.Guid sKategorieMapping, string sDatumStart, string sDatumEnde, string sStatus, bool bMontag = true, bool bDienstag = true, bool bMittwoch = true, bool bDonnerstag = true, bool bFreitag = true, bool bSamstag = true, bool bSonntag = true)
        {
            try
            {
                if (Convert.ToDateTime(sDatumStart).Year == Convert.ToDateTime(sDatumEnde).Year)
                {
                    this.Add_Buchungsgarantie(ref List_Buchungsgarantie, sKategorieMapping, Convert.ToDateTime(sDatumStart), Convert.ToDateTime(sDatumEnde), sStatus, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                }
                else
                {
                    // Example: 15 Nov 2023 to 10 Feb 2025 gives three slices: 15 Nov–31 Dec 2023,
                    // all of 2024, and 1 Jan–10 Feb 2025. Each slice stays within one year, as
                    // Add_Buchungsgarantie requires.
                    for (int i = Convert.ToDateTime(sDatumStart).Year; i <= Convert.ToDateTime(sDatumEnde).Year; i++)
                    {
                        if (i == Convert.ToDateTime(sDatumStart).Year)
                        {
                            this.Add_Buchungsgarantie(ref List_Buchungsgarantie, sKategorieMapping, Convert.ToDateTime(sDatumStart), new DateTime(i, 12, 31), sStatus, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                        }
                        else if (i == Convert.ToDateTime(sDatumEnde).Year)
                        {
                            this.Add_Buchungsgarantie(ref List_Buchungsgarantie, sKategorieMapping, new DateTime(i, 1, 1), Convert.ToDateTime(sDatumEnde), sStatus, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                        }
                        else
                        {
                            this.Add_Buchungsgarantie(ref List_Buchungsgarantie, sKategorieMapping, new DateTime(i, 1, 1), new DateTime(i, 12, 31), sStatus, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions functions = new Functions();
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Errors are logged and emailed, then rethrown, so the caller still sees the
                // failure.
                throw;
            }
        }

        private void Add_Buchungsgarantie(ref List<Buchungsgarantie> List_Buchungsgarantie, System.Guid sKategorieMapping, DateTime DateTimeStart, DateTime DateTimeEnde, string sStatus, bool bMontag, bool bDienstag, bool bMittwoch, bool bDonnerstag, bool bFreitag, bool bSamstag, bool bSonntag)
        {
            try
            {
                bool bBuchungsgarantie = true;
                // Only "N", "OFF" and "OPEN" (trimmed, any case) clear the flag; every other
                // value, including an empty one, sets it. A null status throws and ends up in the
                // catch block.
                if (sStatus.Trim().ToUpper() == "N" || sStatus.Trim().ToUpper() == "OFF" || sStatus.Trim().ToUpper() == "OPEN")
                {
                    bBuchungsgarantie = false;
                }

                // Prüfen ob bereits Eintrag vorhanden
                Buchungsgarantie Buchungsgarantie;
                // The entry is keyed by the start year alone, so the start and end dates must lie
                // in the same year.
                Buchungsgarantie = List_Buchungsgarantie.FirstOrDefault(o => o.KategorieId == sKategorieMapping && o.iJahr == DateTimeStart.Year);
                if(Buchungsgarantie == null)
                {
                    // Eintrag anlegen
                    Buchungsgarantie = new Buchungsgarantie()
                    {
                        List_SqlParameter = new List<SqlParameter>(),
                        KategorieId = sKategorieMapping,
                        iJahr = DateTimeStart.Year,
                    };
                    List_Buchungsgarantie.Add(Buchungsgarantie);
                }

                // Days are walked by day-of-year, from 1 to 366 in leap years. If the end date
                // falls before the start date, the loop body never runs.
                for (int iTag = DateTimeStart.DayOfYear; iTag <= DateTimeEnde.DayOfYear; iTag++)
                {
                    bool bDatum = false;
                    DateTime dtDate;
                    dtDate = new DateTime(DateTimeStart.Year, 1, 1);
                    // The date is rebuilt from 1 January. Example: iTag 61 in 2024 gives 1 Jan +
                    // 60 days = 1 Mar, a Friday, so bFreitag decides.
                    dtDate = dtDate.AddDays(iTag - 1);
                    dtDate = dtDate.Date;
                    switch (dtDate.DayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            bDatum = bSonntag;
                            break;
                        case DayOfWeek.Monday:
                            bDatum = bMontag;
                            break;
                        case DayOfWeek.Tuesday:
                            bDatum = bDienstag;
                            break;
                        case DayOfWeek.Wednesday:
                            bDatum = bMittwoch;
                            break;
                        case DayOfWeek.Thursday:
                            bDatum = bDonnerstag;
                            break;
                        case DayOfWeek.Friday:
                            bDatum = bFreitag;
                            break;
                        case DayOfWeek.Saturday:
                            bDatum = bSamstag;
                            break;
                    }
                    if (bDatum)
                    {
                        // Neue Buchungsgarantietage erstellen
                        string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                        // An existing parameter for this day means the text already holds a pair
                        // for it, so that pair is rewritten instead of a duplicate being appended.
                        SqlParameter SqlParameter = Buchungsgarantie.List_SqlParameter.FirstOrDefault(o => o.ParameterName == "@Tag" + iTag.ToString());

                        // Prüfen ob bereits Eintrag vorhanden
                        if(SqlParameter != null)
                        {
                            // Convert.ToBoolean(...).ToString() yields "True" or "False", the same
                            // text that bool.ToString wrote at append time, so Replace finds the
                            // old pair. sSqlTage is non-null here because the parameter and the
                            // text were added together.
                            Buchungsgarantie.sSqlTage = Buchungsgarantie.sSqlTage.Replace(sTag + "='" + Convert.ToBoolean(SqlParameter.Value).ToString() + "'", sTag + "='" + bBuchungsgarantie.ToString() + "'");
                            SqlParameter.Value = bBuchungsgarantie;
                        }
                        else
                        {
                            // On a new entry sSqlTage starts as null, and C# concatenation treats
                            // that as empty. The trailing ", " lets Update_Buchungsgarantie append
                            // further columns directly.
                            Buchungsgarantie.sSqlTage = Buchungsgarantie.sSqlTage + sTag + "='" + bBuchungsgarantie.ToString() + "', ";
                            Buchungsgarantie.List_SqlParameter.Add(new SqlParameter("@Tag" + iTag.ToString(), bBuchungsgarantie));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions functions = new Functions();
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Each entry is handled in its own try block, so one failing entry does not stop the
        /// others. The method returns false if any entry failed or an outer error occurred.
        /// Update_Buchungsgarantie reads the values only from sSqlTage and merely checks the
        /// parameter list for null.
        /// </summary>
        public bool Update_Buchungsgarantie(List<Buchungsgarantie> List_Buchungsgarantie, string sHotelId, string sSystem)
        {
            Functions Functions = new Functions();
            try
            {
                bool bError = false;

                SqlFunctions SqlFunctions = new SqlFunctions();
                // Because List_SqlParameter is XmlIgnore, the logged XML carries only the
                // category, text and year.
                XmlSerializer XmlSerializer = new XmlSerializer(typeof(List<Buchungsgarantie>));

                for (int i = 0; i < List_Buchungsgarantie.Count; i++)
                {
                    try
                    {
                        // Entries without a parameter list or with blank day text are skipped,
                        // though they still appear in the change log.
                        if (List_Buchungsgarantie[i].List_SqlParameter != null && !string.IsNullOrWhiteSpace(List_Buchungsgarantie[i].sSqlTage))
                        {
                            // A row is identified by hotel, category and year; no row leads to an
                            // insert, otherwise an update.
                            DataTable DataTable = SqlFunctions.Get_DataFromDatabase("select ID from BUCHUNGSGARANTIE where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true) + "' and KATEGORIE_ID='" + List_Buchungsgarantie[i].KategorieId.ToString() + "' and JAHR='" + List_Buchungsgarantie[i].iJahr.ToString() + "'");
                            if (DataTable.Rows.Count == 0)
                            {
                                // Datenbankeintrag
                                string sSql1 = "";
                                string sSql2 = "";
                                // Example: "TAG001='True', TAG002='False', " splits into
                                // "TAG001='True'", " TAG002='False'" and " ". The last piece has
                                // no '=' and is dropped by the length check. The result is sSql1
                                // "TAG001,  TAG002, " and sSql2 "'True',  'False', ".
                                foreach (string hlf in List_Buchungsgarantie[i].sSqlTage.Split(','))
                                {
                                    string[] Zuordnung = hlf.Split('=');
                                    if (Zuordnung.Length >= 2)
                                    {
                                        sSql1 = sSql1 + Zuordnung[0] + ", ";
                                        sSql2 = sSql2 + Zuordnung[1] + ", ";
                                    }
                                }
                                // sSql1 and sSql2 each end in ", ", so the fixed audit columns
                                // follow directly. A new Guid becomes the ID. Created and changed
                                // fields both receive sSystem and the current time as
                                // culture-formatted text.
                                string sSqlCommand = "insert BUCHUNGSGARANTIE (ID, HOTEL_ID, KATEGORIE_ID, JAHR, " + sSql1 + "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) values('" + Guid.NewGuid().ToString() + "', '" + Functions.Check_Eingaben(sHotelId, true) + "', '" + List_Buchungsgarantie[i].KategorieId.ToString() + "', '" + List_Buchungsgarantie[i].iJahr.ToString() + "', " + sSql2 + "'" + Functions.Check_Eingaben(sSystem, true) + "', '" + System.DateTime.Now.ToString() + "', '" + Functions.Check_Eingaben(sSystem, true) + "', '" + System.DateTime.Now.ToString() + "')";
                                SqlFunctions.Save_DataToDatabase(sSqlCommand);
                            }
                            else
                            {
                                // Datenbankeintrag
                                string sSqlCommand = "update BUCHUNGSGARANTIE set " + List_Buchungsgarantie[i].sSqlTage + "GEAENDERT_VON='" + Functions.Check_Eingaben(sSystem, true) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true) + "' and KATEGORIE_ID='" + List_Buchungsgarantie[i].KategorieId.ToString() + "' and JAHR='" + List_Buchungsgarantie[i].iJahr.ToString() + "'";
                                SqlFunctions.Save_DataToDatabase(sSqlCommand);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        // Per-entry failures are only logged, not emailed, and flagged so that the
                        // loop can go on.
                        Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }
                }

                // Protokoll Änderung
                Functions.Write_ProtokollDaten(XmlSerializer, List_Buchungsgarantie, "BEARBEITEN", "Buchungsgarantie", "Webservice", sHotelId, System.Guid.Empty.ToString());

                if (bError)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the Add methods, outer failures here are logged and emailed and then
                // reported as false rather than rethrown.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }
    }
}
