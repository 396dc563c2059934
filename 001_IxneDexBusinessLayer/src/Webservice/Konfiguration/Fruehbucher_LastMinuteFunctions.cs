/*
 * Replaces a hotel's early-booking discounts with one or two new entries built from
 * comma-separated text fields. Update_Fruehbucher deletes every existing entry for the hotel
 * through the admin-layer functions, then fetches a record object and fills in its flags,
 * deadline, minimum stay, percentage, category flags and per-day flags. The same object is
 * inserted once, and is then changed and inserted again when a second tier is given. Any exception
 * is logged and emailed, and the caller receives a result string instead of the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using System.Globalization;

using IxneDex.BusinessLayer.Admin.Rabatte;

using EnumPreisart = IxneDex.BusinessLayer.EnumPreisart;

using Preis = IxneDex.BusinessLayer.Preis;



namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using Kategorie = global::IxneDex.BusinessLayer.Kategorie;
    /// <summary>
    /// Holds no state of its own; each call creates its own helper objects.
    /// </summary>
    public class Fruehbucher_LastMinuteFunctions
    {
        public Fruehbucher_LastMinuteFunctions()
        {
        }

        #region Update
        //Systemdaten>Preise/Angebote>Rabatte
        public String Update_Fruehbucher(Guid[] Kategorie_Ids, String sHotelId, String sFruehbucherAktuellesJahr, String sFruehbucherNaechstesJahr)
        {
            // Created before the try block because the catch block also uses it to report errors.
            Functions fc = new Functions();
            try
            {
                // For empty or whitespace-only input, nothing is deleted or written, yet the
                // success text is still returned.
                if (!String.IsNullOrWhiteSpace(sFruehbucherAktuellesJahr))
                {
                    #region Fruehbucherrabatt und Lastminutenrabatt
                    global::IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinuteFunctions f_LFunctions = new global::IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinuteFunctions();

                    #region Vorhandene löschen
                    // The deletion runs before the input is parsed. If the split yields one field
                    // or fewer, the hotel is left with no entries at all.
                    List<Fruehbucher_LastMinute> l_FLast = f_LFunctions.Get_FruehbucherLastminuteListe(sHotelId);
                    for (int i = 0; i < l_FLast.Count; i++)
                    {
                        f_LFunctions.Delete_FruehbucherLastminute(l_FLast[i], "Update");
                    }
                    #endregion

                    #region Fruehbucherrabatt
                    // These field indexes are read: 0 is per-day flags, 1 is the active flag, 2 is
                    // deadline days, 3 is the percentage, 4 is the minimum stay, 16 and 17 are the
                    // second tier's deadline and percentage, and 21 is per-category flags.
                    String[] sFruehbucher = sFruehbucherAktuellesJahr.Split(',');
                    if (sFruehbucher.Length > 1)
                    {
                        // Lists on the returned object (L_P, L_K, L_Z) are only changed when they
                        // are non-null.
                        Fruehbucher_LastMinute fb = f_LFunctions.Get_FruehbucherLastminute(Guid.Empty, "Update", sHotelId);
                        fb.bAktiv = fc.Get_Boolean(fc.Get_Daten(sFruehbucher, 1));
                        fb.enumBerechnung = Fruehbucher_LastMinute.EnumBerechnung.Komplett;
                        fb.enumPreisart = EnumPreisart.Prozent;
                        fb.enumFrist = Fruehbucher_LastMinute.EnumFrist.Bis;
                        fb.iSortierung = 0;
                        fb.sBezDe = "Frühbucherrabatt";
                        fb.sBezDk = "Frühbucherrabatt";
                        fb.sBezEn = "Frühbucherrabatt";
                        fb.sBezEs = "Frühbucherrabatt";
                        fb.sBezFr = "Frühbucherrabatt";
                        fb.sBezIt = "Frühbucherrabatt";
                        fb.sBezNl = "Frühbucherrabatt";
                        fb.sBezPl = "Frühbucherrabatt";
                        fb.iFristTage = fc.Get_Integer(fc.Get_Daten(sFruehbucher, 2));
                        fb.iMindestaufenthalt = fc.Get_Integer(fc.Get_Daten(sFruehbucher, 4));
                        if (fb.L_P != null)
                        {
                            String sTemp = fc.Get_Daten(sFruehbucher, 3);
                            Double fTemp = 0;
                            if (fc.Check_Decimal(sTemp))
                            {
                                // Only a dot separator is allowed under en-US, so "12.5" becomes
                                // 12.5. If Check_Decimal rejects the text, the percentage stays 0.
                                fTemp = Convert.ToDouble(decimal.Parse(sTemp, NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));
                            }
                            // Every price entry gets the same percentage, whatever its category.
                            for (int i = 0; i < fb.L_P.Count; i++)
                            {
                                fb.L_P[i].dPreis = fTemp;
                            }
                        }
                        if (fb.L_K != null)
                        {
                            for (int iKategorie = 0; iKategorie < Kategorie_Ids.Length; iKategorie++)
                            {
                                // Field 21 has one part per position in Kategorie_Ids. Empty ids
                                // are skipped, and positions at or past the field's length leave
                                // the category as it was.
                                if (Kategorie_Ids[iKategorie] != Guid.Empty && fc.Get_Daten(sFruehbucher, 21).Length > iKategorie)
                                {
                                    Kategorie k = fb.L_K.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorie]);
                                    if (k != null)
                                    {
                                        k.bAktiv = (Boolean)fc.Get_Boolean(fc.Get_DatenTeil(sFruehbucher, 21, iKategorie, 1));
                                    }
                                }
                            }
                        }
                        if (fb.L_Z != null)
                        {
                            for (int i = 0; i < fb.L_Z.Count; i++)
                            {
                                // Field 0 has one part per day, indexed by DayOfYear - 1. On 1
                                // January (DayOfYear 1) part 0 is read, and only if the field is
                                // longer than 1.
                                if (fb.L_Z[i].iJahr == DateTime.Now.Year)
                                {
                                    for (DateTime Temp_DateTime = (new DateTime(DateTime.Now.Year, 1, 1)).Date; Temp_DateTime <= (new DateTime(DateTime.Now.Year, 12, 31)).Date; Temp_DateTime = Temp_DateTime.AddDays(1))
                                    {
                                        Aktiv a_ = fb.L_Z[i].L_A.FirstOrDefault(o => o.Datum.Date == Temp_DateTime.Date);
                                        if (a_ != null && fc.Get_Daten(sFruehbucher, 0).Length > Temp_DateTime.DayOfYear)
                                        {
                                            a_.bAktiv = (Boolean)fc.Get_Boolean(fc.Get_DatenTeil(sFruehbucher, 0, Temp_DateTime.DayOfYear - 1, 1));
                                        }
                                    }
                                }
                                // Next year's days use field 0 of the separate string, and only
                                // when that string is not blank.
                                if (fb.L_Z[i].iJahr == DateTime.Now.AddYears(1).Year && !String.IsNullOrWhiteSpace(sFruehbucherNaechstesJahr))
                                {
                                    String[] sFruehbucherNaechstes = sFruehbucherNaechstesJahr.Split(',');
                                    for (DateTime Temp_DateTime = (new DateTime(DateTime.Now.AddYears(1).Year, 1, 1)).Date; Temp_DateTime <= (new DateTime(DateTime.Now.AddYears(1).Year, 12, 31)).Date; Temp_DateTime = Temp_DateTime.AddDays(1))
                                    {
                                        Aktiv a_ = fb.L_Z[i].L_A.FirstOrDefault(o => o.Datum.Date == Temp_DateTime.Date);
                                        if (a_ != null && fc.Get_Daten(sFruehbucherNaechstes, 0).Length > Temp_DateTime.DayOfYear)
                                        {
                                            a_.bAktiv = (Boolean)fc.Get_Boolean(fc.Get_DatenTeil(sFruehbucherNaechstes, 0, Temp_DateTime.DayOfYear - 1, 1));
                                        }
                                    }
                                }
                            }
                        }
                        // Inserted before the second tier changes the same object, so this record
                        // keeps the first tier's values.
                        f_LFunctions.Insert_FruehbucherLastminute(fb, "Update");
                        #region 2. Früherfassung
                        if (fc.Get_Daten(sFruehbucher, 16) != "" && fc.Get_Daten(sFruehbucher, 17) != "")
                        {
                            // A new Id makes the second insert a separate record. Anything not
                            // reassigned below carries over from the first tier: the active flag,
                            // minimum stay, category flags and day flags.
                            fb.Id = Guid.NewGuid();
                            fb.sBezDe = "Frühbucherrabatt 2";
                            fb.sBezDk = "Frühbucherrabatt 2";
                            fb.sBezEn = "Frühbucherrabatt 2";
                            fb.sBezEs = "Frühbucherrabatt 2";
                            fb.sBezFr = "Frühbucherrabatt 2";
                            fb.sBezIt = "Frühbucherrabatt 2";
                            fb.sBezNl = "Frühbucherrabatt 2";
                            fb.sBezPl = "Frühbucherrabatt 2";
                            fb.iFristTage = fc.Get_Integer(fc.Get_Daten(sFruehbucher, 16));
                            if (fb.L_P != null)
                            {
                                String sTemp = fc.Get_Daten(sFruehbucher, 17);
                                Double fTemp = 0;
                                if (fc.Check_Decimal(sTemp))
                                {
                                    fTemp = Convert.ToDouble(decimal.Parse(sTemp, NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));
                                }
                                for (int i = 0; i < fb.L_P.Count; i++)
                                {
                                    fb.L_P[i].dPreis = fTemp;
                                }
                            }
                            // The second insert is skipped unless both field 16 and field 17 are
                            // non-empty.
                            f_LFunctions.Insert_FruehbucherLastminute(fb, "Update");
                        }
                        #endregion
                    }
                    #endregion
                    #endregion
                }

                return "Update_Fruehbucher erfolgreich";
            }
            catch (Exception excError)
            {
                // Failures are both written to the log and emailed, and the hotel id is included
                // in each.
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excError.Message, excError.StackTrace);
                fc.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, excError.Message, excError.StackTrace);
                // The caller tells success from failure only by this returned text.
                return "Fehler bei Update_Fruehbucher, bitte Daten überprüfen!";
            }
        }
        #endregion
    }
}
