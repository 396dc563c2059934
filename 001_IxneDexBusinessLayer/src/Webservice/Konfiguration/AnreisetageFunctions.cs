/*
 * Applies one year of arrival-day flags, sent as text, to a hotel's stored arrival-day data.
 * Update_Anreisetage loads the year's data through the admin-layer AnreisetageFunctions and reads
 * each text line of the form category number, '|', day flags. It maps the 1-based number onto
 * Kategorie_Ids and sets bAktiv on each existing day entry from the flag at that day's position,
 * then saves everything in "Update" mode. Lines, categories or dates without a match are skipped.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using Anreisetage = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Anreisetage;
    using Database = global::IxneDex.BusinessLayer;
    public class AnreisetageFunctions
    {
        #region Public Methoden
        public AnreisetageFunctions()
        {
        }

        /// <summary>Update_Anreisetage</summary>
        /// <param name="sHotelId">Beschreibung: Hotel ID</param>
        /// <returns>string</returns>
        public string Update_Anreisetage(Guid[] Kategorie_Ids, string sHotelId, string sAnreisetage, int iJahr)
        {
            Database.Functions uFunctions = new Database.Functions();
            try
            {
                // Empty or whitespace-only text skips loading and saving entirely, yet still
                // returns the success message.
                if (!string.IsNullOrWhiteSpace(sAnreisetage))
                {

                    DateTime dStartdatum = new DateTime(iJahr, 1, 1);
                    // For the current year the walk starts today, so earlier days keep their
                    // stored flags; any other year starts on 1 January.
                    if (iJahr == DateTime.Now.Year)
                    {
                        dStartdatum = DateTime.Now;
                    }

                    Admin.Zusatzoptionen.AnreisetageFunctions uAnreisetageFunctions = new Admin.Zusatzoptionen.AnreisetageFunctions();

                    string[] sTemp = sAnreisetage.Split('\n');
                    Anreisetage uAnreisetage = uAnreisetageFunctions.Get_Anreisetage(iJahr, sHotelId, "Update");
                    if (uAnreisetage.L_AnK != null)
                    {

                        for (int i = 0; i < sTemp.Length; i++)
                        {
                            // Empty lines, such as one after a trailing newline, are ignored.
                            if (uFunctions.Get_Daten(sTemp, i) != "")
                            {

                                string[] sZeile = uFunctions.Get_Daten(sTemp, i).Split('|');
                                if (sZeile.Length > 1)
                                {
                                    string sKategorie = uFunctions.Get_Daten(sZeile, 0);
                                    // Category numbers in the text are 1-based: "2|…" selects
                                    // Kategorie_Ids[1]. "0" becomes -1 and fails the range check,
                                    // as does a number beyond the array.
                                    int iKategorieNummer = (uFunctions.Get_Integer(sKategorie) - 1);
                                    if (iKategorieNummer >= 0 && (Kategorie_Ids.Length - 1) >= iKategorieNummer)
                                    {
                                        // An empty flag field or an empty Guid leaves that
                                        // category unchanged.
                                        if (uFunctions.Get_Daten(sZeile, 1) != "" && Kategorie_Ids[iKategorieNummer] != Guid.Empty)
                                        {
                                            AnreisetageKategorie uAnreisetageKategorie = uAnreisetage.L_AnK.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorieNummer]);
                                            if (uAnreisetageKategorie != null)
                                            {
                                                if (uAnreisetageKategorie.L_A != null)
                                                {

                                                    // Only dates already present in L_A are changed; no
                                                    // entries are added.
                                                    for (DateTime DateTime_Temp = dStartdatum.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                    {
                                                        Aktiv uAktiv = uAnreisetageKategorie.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                        if (uAktiv != null)
                                                        {
                                                            // The flag offset is the day of year minus one: 1
                                                            // January reads offset 0 and 3 February reads offset
                                                            // 33.
                                                            uAktiv.bAktiv = uFunctions.Get_Boolean(uFunctions.Get_DatenTeil(sZeile, 1, DateTime_Temp.DayOfYear - 1, 1));
                                                        }
                                                    }


                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Saving runs whenever the text was non-empty, even when L_AnK was null and
                    // nothing changed.
                    uAnreisetageFunctions.Update_Anreisetage(uAnreisetage, sHotelId, "Update");

                }

                return "Update_Anreisetage für das Jahr " + iJahr.ToString() + " erfolgreich";
            }
            catch (Exception excep)
            {
                // Failures are logged and e-mailed with the hotel id and answered with a text
                // naming the year, not with an exception.
                uFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                uFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excep.Message, excep.StackTrace);
                return "Fehler bei Update_Anreisetage für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
            }
        }

        #endregion
    }
}
