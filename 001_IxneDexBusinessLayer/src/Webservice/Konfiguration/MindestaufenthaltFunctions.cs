/*
 * Writes the minimum-stay settings of a hotel. Update_MindestaufenthaltDaten loads the hotel's
 * general settings. It switches their validity to a date range when field 8 of a '|'-separated
 * record exists and is not 'ANREISETAG'. Update_Mindestaufenthalt loads the year's minimum stays;
 * for each line naming a 1-based category number, it copies two-digit day values from the second
 * field into that category's dates, then saves the whole year. Both methods log and mail any
 * exception and return a status string.
 */
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Diagnostics;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using Mindestaufenthalt = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt;
    /// <summary>
    /// Functions Klasse für Mindestaufenthalt
    /// </summary>
    public class MindestaufenthaltFunctions
    {
        private const string WebserviceName = "Update";
        private const string proName = "IxneDex.BusinessLayer/Webservice";

        /// <summary>
        /// Update_MindestaufenthaltDaten
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sMindestaufenthaltDaten"></param>
        /// <returns></returns>
        public string Update_MindestaufenthaltDaten(string sHotelId, string sMindestaufenthaltDaten)
        {
            Functions f = new Functions();

            try
            {
                MindestaufenthaltDatenFunctions mdf = new MindestaufenthaltDatenFunctions();
                // Loaded before the input check, so the settings are read even when no update
                // follows.
                MindestaufenthaltDaten md = mdf.Get_Mindestaufenthalt(sHotelId, WebserviceName);

                if (!string.IsNullOrWhiteSpace(sMindestaufenthaltDaten))
                {
                    string[] sa2 = sMindestaufenthaltDaten.Split(Convert.ToChar("|"));

                    // The comparison ignores surrounding spaces and letter case; with fewer than
                    // nine fields, or with the value 'ANREISETAG', nothing is saved.
                    if (sa2.Length > 8 && sa2[8].Trim().ToUpper() != "ANREISETAG")
                    {
                        md.enumGueltigkeit = EnumGueltigkeit.Zeitraum;
                        mdf.Update_Mindestaufenthalt(md, sHotelId, WebserviceName);
                    }
                }

                return "Update_MindestaufenthaltDaten erfolgreich";
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, proName, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                f.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_MindestaufenthaltDaten, bitte Daten überprüfen!";
            }
        }

        /// <summary>
        /// Update_Mindestaufenthalt
        /// </summary>
        /// <param name="Kategorie_Ids"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sMindestaufenthalt"></param>
        /// <param name="iJahr"></param>
        /// <returns></returns>
        public string Update_Mindestaufenthalt(Guid[] Kategorie_Ids, string sHotelId, string sMindestaufenthalt, int iJahr)
        {
            Functions f = new Functions();

            try
            {
                if (!string.IsNullOrWhiteSpace(sMindestaufenthalt))
                {
                    // Only days from 1 January, or from today in the current year, are
                    // overwritten.
                    DateTime DateTime_bereits_Vergangen = new DateTime(iJahr, 1, 1);

                    if (iJahr == DateTime.Now.Year)
                    {
                        DateTime_bereits_Vergangen = DateTime.Now;
                    }

                    Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions mf = new Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions();
                    string[] s1 = sMindestaufenthalt.Split(Convert.ToChar("\n"));
                    Mindestaufenthalt m = mf.Get_Mindestaufenthalt(sHotelId, WebserviceName, iJahr);

                    if (m.L_MK != null)
                    {
                        for (int i1 = 0; i1 < s1.Length; i1++)
                        {
                            if (f.Get_Daten(s1, i1) != "")
                            {
                                string[] s2 = f.Get_Daten(s1, i1).Split(Convert.ToChar("|"));
                                string sKategorie = f.Get_Daten(s2, 0);
                                // Category numbers are 1-based in the input, e.g. '3' selects
                                // Kategorie_Ids[2].
                                int iKategorieNummer = f.Get_Integer(sKategorie) - 1;

                                // Lines are skipped when their category index lies past the end of
                                // the array, their values field is empty, or their category id is
                                // empty.
                                if (Kategorie_Ids.Length - 1 >= iKategorieNummer && f.Get_Daten(s2, 1) != "" && Kategorie_Ids[iKategorieNummer] != Guid.Empty)
                                {
                                    MindestaufenthaltKategorie ma_Kategorie = m.L_MK.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorieNummer]);

                                    // Categories missing from the year's data, or without date
                                    // entries, are left unchanged.
                                    if (ma_Kategorie != null && ma_Kategorie.L_MD != null)
                                    {
                                        for (DateTime DateTime_Temp = DateTime_bereits_Vergangen.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            MindestaufenthaltDatum m_Datum = ma_Kategorie.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                            if (m_Datum != null)
                                            {
                                                // Two digits per day counted from 1 January, e.g. 3
                                                // January reads characters 4 and 5.
                                                m_Datum.iAnz = f.Get_Integer(f.Get_DatenTeil(s2, 1, (DateTime_Temp.DayOfYear - 1) * 2, 2));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Saved whenever input was given, even if no line matched a category.
                    mf.Update_Mindestaufenthalt(m, sHotelId, WebserviceName);
                }

                return "Update_Mindestaufenthalt für das Jahr " + iJahr.ToString() + " erfolgreich";
            }
            catch (Exception ex)
            {
                f.Write_ProtokollFehler(sHotelId, proName, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                f.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_Mindestaufenthalt für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
            }
        }
    }
}
