/*
 * Replaces all cancellation periods of a hotel with those in a newline-separated text block and
 * marks the days of iJahr on which each period applies. Where comparison data allows, it also
 * marks days of iJahr + 1. Row 0 holds two-digit period numbers per day, and each later row
 * defines one period numbered by its row index. The ref parameter carries comparison rows in and
 * out: rows matched by a period are replaced by a placeholder before being joined back, and
 * comparison row 0 supplies the next year's day assignment.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Holds no fields; every call creates its own helpers.
    /// </summary>
    public class StornofristFunctions
    {
        public StornofristFunctions() { }

        // ************************************************************
        //                     Update Stornofrist
        // ************************************************************
        public string Update_Stornofrist(ref string sStornofristVergleich, string sHotelId, string sStornofrist, int iJahr)
        {
            // Created before the try so the catch block can log with it.
            Functions cls_Functions = new Functions();

            // On an exception the ref parameter keeps its incoming value, because it is only
            // reassigned at the end of the try. Delete calls made before the failure are not
            // undone here.
            try
            {
                // Vorbelegung
                string[] sStornofristVergleich_Tage = new string[] { };
                // An empty comparison string gives an empty array, so nothing matches and the ref
                // parameter comes back empty.
                if (!string.IsNullOrWhiteSpace(sStornofristVergleich)) { sStornofristVergleich_Tage = sStornofristVergleich.Split(new string[] { "\n" }, StringSplitOptions.None); }

                // Without new data nothing is deleted or inserted; only the comparison rows are
                // joined back.
                if (!string.IsNullOrWhiteSpace(sStornofrist))
                {
                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.StornofristFunctions cls_Stornofrist = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.StornofristFunctions();

                    // alle alten Stornofristdaten des Hotel löschen
                    foreach (IxneDex.BusinessLayer.Admin.Zusatzoptionen.Stornofrist cls_StF in cls_Stornofrist.Get_StornofristListe(sHotelId))
                    { cls_Stornofrist.Delete_Stornofrist(cls_StF, "Update"); }

                    // Only days from dStart are activated for iJahr, so for the current year the
                    // loop starts at today's date.
                    DateTime dStart = new DateTime(iJahr, 1, 1);
                    if (iJahr == DateTime.Now.Year) { dStart = DateTime.Now; }

                    // Einzelnen Stornofristeinträge
                    string[] sStornofrist_Eintrag = sStornofrist.Split(new string[] { "\n" }, StringSplitOptions.None);

                    // Row 0 is the day-assignment row, so at least two rows are needed. Each later
                    // row's index becomes its sort order, its name suffix and the period code
                    // matched in the day rows.
                    if (sStornofrist_Eintrag.Length > 1)
                    {
                        for (int x = 1; x < sStornofrist_Eintrag.Length; x++)
                        {
                            // Empty rows, such as one left by a trailing newline, create no
                            // period.
                            if (cls_Functions.Get_Daten(sStornofrist_Eintrag, x) != "")
                            {
                                // Eintrag vorhanden
                                string[] sStornofrist_Tage = cls_Functions.Get_Daten(sStornofrist_Eintrag, x).Split(new string[] { "|" }, StringSplitOptions.None);

                                // Vergleich
                                bool bVergleich = false;
                                string sVergleichswert = "";

                                // Row x is compared with each comparison row starting at the
                                // position of the first '|' in row x, so the leading row number is
                                // left out. The first match wins.
                                for (int x1 = 0; x1 < sStornofristVergleich_Tage.Length; x1++)
                                {
                                    if (cls_Functions.Get_DatenTeil(sStornofrist_Eintrag, x, cls_Functions.Get_Daten(sStornofrist_Eintrag, x).IndexOf('|'), -1) == cls_Functions.Get_DatenTeil(sStornofristVergleich_Tage, x1, cls_Functions.Get_Daten(sStornofrist_Eintrag, x).IndexOf('|'), -1))
                                    {
                                        bVergleich = true;
                                        // The next-year assignment is read from field 1 of
                                        // comparison row 0, so every matched period uses the same
                                        // string.
                                        sVergleichswert = cls_Functions.Get_Daten(cls_Functions.Get_Daten(sStornofristVergleich_Tage, 0).Split(new string[] { "|" }, StringSplitOptions.None), 1);

                                        // The matched comparison row becomes its index followed by
                                        // empty fields, with '1' in field 12 (the position read as
                                        // the usage code). The break ends the search after the
                                        // first match.
                                        sStornofristVergleich_Tage[x1] = x1.ToString() + "||||||||||||1|";

                                        break;
                                    }
                                }

                                // A period is created only when field 1, its first day count, is
                                // non-empty.
                                if (sStornofrist_Tage.Length > 1 && cls_Functions.Get_Daten(sStornofrist_Tage, 1) != "")
                                {
                                    // neu anlegen
                                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Stornofrist cls_Stornofrist_aktuell = cls_Stornofrist.Get_Stornofrist(Guid.Empty, "Update", sHotelId);

                                    cls_Stornofrist_aktuell.bAktiv = true;
                                    cls_Stornofrist_aktuell.iSortierung = x;
                                    cls_Stornofrist_aktuell.sBez = "Stornofrist " + x.ToString();
                                    // Fields 1, 2 and 4 are day counts, fields 3, 5 and 6 are
                                    // percentages, and field 12 is the usage code. Example: the
                                    // row 1|30|14|50|7|80|100 gives days 30, 14 and 7 and
                                    // percentages 50, 80 and 100.
                                    cls_Stornofrist_aktuell.iStornofrist1Tage = cls_Functions.Get_Integer(cls_Functions.Get_Daten(sStornofrist_Tage, 1));
                                    cls_Stornofrist_aktuell.iStornofrist2Tage = cls_Functions.Get_Integer(cls_Functions.Get_Daten(sStornofrist_Tage, 2));
                                    cls_Stornofrist_aktuell.iStornofrist3Tage = cls_Functions.Get_Integer(cls_Functions.Get_Daten(sStornofrist_Tage, 4));

                                    cls_Stornofrist_aktuell.dStornofrist2Prozent = cls_Functions.Get_Double(cls_Functions.Get_Daten(sStornofrist_Tage, 3), false);
                                    cls_Stornofrist_aktuell.dStornofrist3Prozent = cls_Functions.Get_Double(cls_Functions.Get_Daten(sStornofrist_Tage, 5), false);
                                    cls_Stornofrist_aktuell.dStornofrist4Prozent = cls_Functions.Get_Double(cls_Functions.Get_Daten(sStornofrist_Tage, 6), false);

                                    // Anwendung
                                    switch (cls_Functions.Get_Integer(cls_Functions.Get_Daten(sStornofrist_Tage, 12)))
                                    {
                                        // Codes 1 to 3 set the applicability flags; any other code
                                        // sets none of them here.
                                        case 1:     // Alles
                                            cls_Stornofrist_aktuell.bArrangement = true;
                                            cls_Stornofrist_aktuell.bHotDeal = true;
                                            cls_Stornofrist_aktuell.bTagespreis = true;
                                            break;
                                        case 2:     // Tagespreis
                                            cls_Stornofrist_aktuell.bTagespreis = true;
                                            break;
                                        case 3:     // Pauschale
                                            cls_Stornofrist_aktuell.bArrangement = true;
                                            break;
                                    }

                                    // Aktivdata wenn vorhanden
                                    if (cls_Stornofrist_aktuell.L_Z != null)
                                    {
                                        // Field 1 of row 0 holds two digits per day, and a day of
                                        // iJahr is activated when its digits give x. Example: 3
                                        // January is read at offset (3 - 1) * 2 = 4, and digits
                                        // there giving 2 activate period 2.
                                        if (cls_Functions.Get_Daten(sStornofrist_Eintrag, 0) != "")
                                        {
                                            // Only an existing year entry and existing day entries
                                            // are changed. Days are switched on here, never off.
                                            Zulassen cls_Jahr = cls_Stornofrist_aktuell.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                            if (cls_Jahr != null)
                                            {
                                                if (cls_Jahr.L_A != null)
                                                {
                                                    for (DateTime DateTime_Temp = dStart.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                    {
                                                        if (cls_Functions.Get_Integer(cls_Functions.Get_DatenTeil(cls_Functions.Get_Daten(sStornofrist_Eintrag, 0).Split(new string[] { "|" }, StringSplitOptions.None), 1, (DateTime_Temp.DayOfYear - 1) * 2, 2)) == x)
                                                        {
                                                            Aktiv cls_Aktiv = cls_Jahr.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                            if (cls_Aktiv != null)
                                                            { cls_Aktiv.bAktiv = true; }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Vergleichsdaten ?
                                    if (cls_Stornofrist_aktuell.L_Z != null)
                                    {
                                        if (bVergleich && !string.IsNullOrWhiteSpace(sVergleichswert))
                                        {
                                            // Next-year days are taken from the comparison value
                                            // and cover the whole of iJahr + 1, independent of
                                            // dStart.
                                            Zulassen cls_Jahr = cls_Stornofrist_aktuell.L_Z.FirstOrDefault(o => o.iJahr == iJahr + 1);
                                            if (cls_Jahr != null)
                                            {
                                                if (cls_Jahr.L_A != null)
                                                {
                                                    for (DateTime DateTime_Temp = new DateTime(iJahr + 1, 1, 1).Date; DateTime_Temp <= new DateTime(iJahr + 1, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                    {
                                                        // The length check keeps Substring in range; day 365
                                                        // needs at least 730 characters. With a shorter
                                                        // value, the later days stay inactive.
                                                        if (sVergleichswert.Trim().Length >= DateTime_Temp.DayOfYear * 2 && cls_Functions.Get_Integer(sVergleichswert.Trim().Substring((DateTime_Temp.DayOfYear - 1) * 2, 2)) == x)
                                                        {
                                                            Aktiv cls_Aktiv = cls_Jahr.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                            if (cls_Aktiv != null)
                                                            { cls_Aktiv.bAktiv = true; }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Speichern
                                    cls_Stornofrist.Insert_Stornofrist(ref cls_Stornofrist_aktuell, "Update", false);
                                }
                            }
                        }
                    }
                }

                // Vergleichsdaten in String zurückliefern
                sStornofristVergleich = string.Join("\n", sStornofristVergleich_Tage);

                // The comparison rows, with matched rows replaced, have just been joined back into
                // the ref parameter for the caller.
                return "Update_Stornofrist für das Jahr " + iJahr.ToString() + " erfolgreich";
            }
            catch (Exception ex)
            {
                // The error is logged and mailed, and the method returns the error text instead of
                // throwing.
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_Stornofrist für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
            }
        }
    }
}
