/*
 * Applies the "only arrangements" day settings, sent as two character strings (one per year), to a
 * hotel's stored approval list. The list is loaded through the admin ArrangementZulassenFunctions
 * in "Update" mode. The entries for the current and the next calendar year are found by iJahr, and
 * each day's Aktiv entry takes its bAktiv from the character at position DayOfYear - 1. The whole
 * list is then written back through the same admin object, and errors are logged, mailed and
 * returned as an error text instead of being thrown.
 */
using System;
using System.Reflection;
using System.Linq;
using IxneDex.BusinessLayer.Admin.Arrangements;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    /// <summary>
    /// Class für die Array-Arrangement-NurArrangements Einstellung (Gültigkeit)
    /// </summary>
    public class ArrangementZulassenFunctions
    {
        /// <summary>
        /// Update der Array-Arrangement-NurArrangements Einstellung (Gültigkeit); Hier werden die Daten vom Center kommend übergeben und in den jeweiligen Jahren die Default-Einstellung überschrieben (1 Zeile für 365 oder 366 Tage)
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sNurArrangementsAktuellesJahr">Nur-Arrangements für das aktuelle Jahr (1 Zeile für 365 oder 366 Tage)</param>
        /// <param name="sNurArrangementsNaechstesJahr">Nur-Arrangements für das nächste Jahr (1 Zeile für 365 oder 366 Tage)</param>
        /// <returns>Bei Erfolg wird "Update_NurArrangementsZulassen erfolgreich" zurückgeliefert</returns>
        public string Update_NurArrangementsZulassen(string sHotelId, string sNurArrangementsAktuellesJahr, string sNurArrangementsNaechstesJahr)
        {
            try
            {
                Functions oF = new Functions();
                global::IxneDex.BusinessLayer.Admin.Arrangements.ArrangementZulassenFunctions oArrangementZulassenFunctions = new global::IxneDex.BusinessLayer.Admin.Arrangements.ArrangementZulassenFunctions();
                global::IxneDex.BusinessLayer.Admin.Arrangements.ArrangementZulassenListe oArrangementZulassenListe = oArrangementZulassenFunctions.Get_ArrangementZulassenListe(sHotelId, "Update");

                // If there is no year list, no day is changed, but the loaded list is still passed
                // to Update_ArrangementZulassen below.
                if (oArrangementZulassenListe.L_Z != null)
                {
                    Zulassen oZulassen = null;

                    // A blank string leaves the current year untouched, so the sender can update
                    // just one of the two years.
                    if (string.IsNullOrWhiteSpace(sNurArrangementsAktuellesJahr) == false)
                    {
                        oZulassen = oArrangementZulassenListe.L_Z.FirstOrDefault(o => o.iJahr == DateTime.Now.Year);
                        if (oZulassen != null)
                        {
                            if (oZulassen.L_A != null)
                            {
                                // Walks every calendar day of the current year; days without a
                                // matching Aktiv entry are skipped, not added.
                                for (DateTime dtTemp = new DateTime(DateTime.Now.Year, 1, 1).Date; dtTemp <= new DateTime(DateTime.Now.Year, 12, 31).Date; dtTemp = dtTemp.AddDays(1))
                                {
                                    Aktiv oAktiv = oZulassen.L_A.FirstOrDefault(o => o.Datum.Date == dtTemp.Date);
                                    if (oAktiv != null)
                                    {
                                        // Day n of the year reads character n - 1, e.g. 1 March in
                                        // a non-leap year is day 60 and reads index 59. A string
                                        // shorter than the day number leaves that day unchanged,
                                        // so 31 characters only reach January.
                                        if (sNurArrangementsAktuellesJahr.Trim().Length >= dtTemp.DayOfYear)
                                            oAktiv.bAktiv = oF.Get_Boolean(sNurArrangementsAktuellesJahr.Substring(dtTemp.DayOfYear - 1, 1));
                                    }
                                }
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(sNurArrangementsNaechstesJahr) == false)
                    {
                        // Same procedure for the following year; in a leap year the loop covers
                        // 366 days, so a 365-character string leaves 31 December as it was.
                        oZulassen = oArrangementZulassenListe.L_Z.FirstOrDefault(o => o.iJahr == DateTime.Now.AddYears(1).Year);
                        if (oZulassen != null)
                        {
                            if (oZulassen.L_A != null)
                            {
                                for (DateTime dtTemp = new DateTime(DateTime.Now.AddYears(1).Year, 1, 1).Date; dtTemp <= new DateTime(DateTime.Now.AddYears(1).Year, 12, 31).Date; dtTemp = dtTemp.AddDays(1))
                                {
                                    Aktiv oAktiv = oZulassen.L_A.FirstOrDefault(o => o.Datum.Date == dtTemp.Date);
                                    if (oAktiv != null)
                                    {
                                        if (sNurArrangementsNaechstesJahr.Trim().Length >= dtTemp.DayOfYear)
                                            oAktiv.bAktiv = oF.Get_Boolean(sNurArrangementsNaechstesJahr.Substring(dtTemp.DayOfYear - 1, 1));
                                    }
                                }
                            }
                        }
                    }
                }

                // Saves the list whether or not any day was changed.
                oArrangementZulassenFunctions.Update_ArrangementZulassen(oArrangementZulassenListe, sHotelId, "Update");

                return "Update_NurArrangementsZulassen erfolgreich";
            }
            catch (Exception ex)
            {
                //Fehler in Datenbank schreiben
                Functions oF = new Functions();
                // A failed load, parse or save ends here: it is written to the error log and sent
                // by mail, and the caller only sees the text returned below.
                oF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oF.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_NurArrangementsZulassen, bitte Daten überprüfen!";
            }
        }
    }
}
