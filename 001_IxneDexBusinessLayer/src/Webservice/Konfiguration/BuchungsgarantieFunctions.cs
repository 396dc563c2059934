/*
 * Writes one year's booking-guarantee day flags for each room category of a hotel. Get_Array first
 * reduces the text to the lines whose first '|' field is an integer. The remaining rows are
 * matched to Kategorie_Ids by position, and field 1 of each row supplies one character per day of
 * the year. The guarantee object is loaded and saved through the admin BuchungsgarantieFunctions
 * in "Update" mode, and errors become a returned message.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    /// <summary>
    /// Webservice-side entry that turns the line text into per-category day flags and leaves
    /// loading and saving to the admin class of the same name.
    /// </summary>
    public class BuchungsgarantieFunctions
    {
        /// <summary>
        /// Update der Storno- und Buchungsgarantie Einstellung (Gültigkeit je Kategorie); Zeilenweise werden hier die Daten vom Center kommend übergeben und in den jeweiligen Jahren die Default-Einstellung zu den Kategorien überschrieben
        /// </summary>
        /// <param name="Kategorie_Ids">Liste aller Kategorie-IDs im Hotel</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sBuchungsgarantie">Alle Zeilen von der Textbox</param>
        /// <param name="iJahr">Das entsprechende Jahr für die Gültigkeit</param>
        /// <returns>Bei Erfolg wird "Update_Buchungsgarantie für das Jahr ... erfolgreich" zurückgeliefert</returns>
        public string Update_Buchungsgarantie(Guid[] Kategorie_Ids, string sHotelId, string sBuchungsgarantie, int iJahr)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(sBuchungsgarantie) == false)
                {
                    // For the current year, changes start today, so days already past keep their
                    // stored value; other years start at 1 January.
                    DateTime dtVon = new DateTime(iJahr, 1, 1);
                    if (iJahr == DateTime.Now.Year)
                        dtVon = DateTime.Now;

                    global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.BuchungsgarantieFunctions oBuchungsgarantieFunctions = new global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.BuchungsgarantieFunctions();
                    Functions oF = new Functions();

                    // Row i of the filtered array belongs to Kategorie_Ids[i], not to the number
                    // written at the start of the line; e.g. if only lines numbered 3 and 7
                    // survive, they go to Kategorie_Ids[0] and [1].
                    string[] sBuchungsgarantieArray = Get_Array(sHotelId, sBuchungsgarantie);

                    global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Buchungsgarantie oBuchungsgarantie = oBuchungsgarantieFunctions.Get_Buchungsgarantie(iJahr, sHotelId, "Update");

                    if (oBuchungsgarantie.L_BK != null)
                    {
                        for (int i = 0; i <= sBuchungsgarantieArray.Length - 1; i++) //Zeilen
                        {
                            if (oF.Get_Daten(sBuchungsgarantieArray, i) != "")
                            {
                                string[] sTemp = oF.Get_Daten(sBuchungsgarantieArray, i).Split('|');
                                if (sTemp.Length > 1)
                                {
                                    // Rows beyond the end of the ID array, rows with an empty
                                    // field 1 and empty IDs are skipped.
                                    if (Kategorie_Ids.Length - 1 >= i)
                                    {
                                        if (oF.Get_Daten(sTemp, 1) != "")
                                        {
                                            if (Kategorie_Ids[i] != Guid.Empty)
                                            {
                                                global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.BuchungsgarantieKategorie oKategorie = oBuchungsgarantie.L_BK.FirstOrDefault(o => o.KId == Kategorie_Ids[i]);
                                                if (oKategorie != null)
                                                {
                                                    if (oKategorie.L_A != null)
                                                    {
                                                        // Day n of the year reads character n - 1 of field
                                                        // 1, e.g. 2 February is day 33 and reads index 32;
                                                        // the loop runs to 31 December of iJahr.
                                                        for (DateTime dtTemp = dtVon.Date; dtTemp <= new DateTime(iJahr, 12, 31).Date; dtTemp = dtTemp.AddDays(1))
                                                        {
                                                            Aktiv oTag = oKategorie.L_A.FirstOrDefault(o => o.Datum.Date == dtTemp.Date);
                                                            if (oTag != null)
                                                                oTag.bAktiv = oF.Get_Boolean(oF.Get_DatenTeil(sTemp, 1, dtTemp.DayOfYear - 1, 1));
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

                    // Saved only when text was given; a blank text returns the success message
                    // with nothing stored.
                    oBuchungsgarantieFunctions.Update_Buchungsgarantie(oBuchungsgarantie, sHotelId, "Update");
                }
                return "Update_Buchungsgarantie für das Jahr " + iJahr.ToString() + " erfolgreich";
            }
            catch (Exception ex)
            {
                //Fehler in Datenbank schreiben
                Functions oF = new Functions();
                oF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oF.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_Buchungsgarantie für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
            }
        }

        /// <summary>
        /// Gibt "bereinigte" Buchungsgarantie zurück (nur gültige Zeilen)
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sBuchungsgarantie">Alle Zeilen von der Textbox</param>
        /// <returns>Gibt alle Zeilen, die mit der Kategorie-ID anfangen zurück</returns>
        private string[] Get_Array(string sHotelId, string sBuchungsgarantie)
        {
            try
            {
                Functions oF = new Functions();
                List<string> Array = new List<string>();

                string[] sLine = sBuchungsgarantie.Split('\n');
                for (int i = 0; i < sLine.Length; i++)
                {
                    // Split always returns at least one element, so the integer check on the first
                    // field alone decides whether a line is kept.
                    string[] sTemp = oF.Get_Daten(sLine, i).Split('|');
                    if (sTemp.Length > 0)
                    {
                        if (oF.Check_Integer(sTemp[0]))
                            Array.Add(sLine[i]);
                    }
                }

                // Copies the kept lines into an array in the same order.
                string[] sReturn = new string[Array.Count];
                for (int i = 0; i < Array.Count; i++)
                {
                    sReturn[i] = Array[i];
                }

                return sReturn;
            }
            catch (Exception ex)
            {
                //Fehler in Datenbank schreiben
                Functions oF = new Functions();
                // The error is logged here and rethrown, so Update_Buchungsgarantie catches it,
                // logs it again and also sends the mail.
                oF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
