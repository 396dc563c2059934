/*
 * Replaces all bonus programs of a hotel with the lines sent as text. When the text is not blank,
 * every bonus returned by the admin BonusFunctions is deleted, and each non-empty line with at
 * least two '|'-separated fields then becomes a new Bonus that is filled and inserted. Field
 * positions depend on sVersion: "V3" moves the hot-deal flag and enables the deadline in field 7
 * and the category list in field 11. Day validity for the current and next year comes from two
 * further texts whose lines are matched to the bonus lines by index.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Rabatte;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using Kategorie = global::IxneDex.BusinessLayer.Kategorie;
    /// <summary>
    /// Class für die Bonusprogramme-Bonusprogramme Einstellung (Alle Daten)
    /// </summary>
    public class BonusFunctions
    {
        /// <summary>
        /// Update der Bonusprogramme-Bonusprogramme Einstellung (Alle Daten); Zeilenweise werden hier die Daten vom Center kommend übergeben und die Vorhandenen Bonusprogramme einfach überschrieben (gelöscht und neu angelegt)
        /// </summary>
        /// <param name="Kategorie_Ids">Liste aller Kategorie-IDs im Hotel</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sVersion">Versionsnummer</param>
        /// <param name="sBonusprogramm">Alle Zeilen von der Textbox</param>
        /// <param name="sGueltigkeitAktuellesJahr">Gültigkeit für das aktuelle Jahr von der Textbox</param>
        /// <param name="sGueltigkeitNaechstesJahr">Gültigkeit für das nächste Jahr von der Textbox</param>
        /// <returns>Bei Erfolg wird "Update_BonusProgramm erfolgreich" zurückgeliefert</returns>
        public string Update_BonusProgramm(Guid[] Kategorie_Ids, string sHotelId, string sVersion, string sBonusprogramm, string sGueltigkeitAktuellesJahr, string sGueltigkeitNaechstesJahr)
        {
            try
            {
                // A blank text returns the success message without deleting or inserting anything.
                if (string.IsNullOrWhiteSpace(sBonusprogramm) == false)
                {
                    global::IxneDex.BusinessLayer.Admin.Rabatte.BonusFunctions oBonusFunctions = new global::IxneDex.BusinessLayer.Admin.Rabatte.BonusFunctions();

                    // All existing bonuses are removed before any line is parsed; this method does
                    // not restore them if a later line throws.
                    foreach (Bonus oBonusTemp in oBonusFunctions.Get_BonusListe(sHotelId))
                    {
                        oBonusFunctions.Delete_Bonus(oBonusTemp, "Update");
                    }

                    Functions oF = new Functions();
                    // Empty lines are kept in the split, so i stays the raw line number; it serves
                    // both as sort order and as the row in the two validity texts.
                    string[] sLine = sBonusprogramm.Split('\n');
                    for (int i = 0; i < sLine.Length; i++)
                    {
                        if (oF.Get_Daten(sLine, i) != "")
                        {
                            string[] sTemp = oF.Get_Daten(sLine, i).Split('|');
                            if (sTemp.Length > 1)
                            {
                                // Field index of the hot-deal flag: 18 by default, 15 for V3.
                                int iOffset = 18;
                                if (sVersion.Trim().ToUpper() == "V3")
                                    iOffset = 15;

                                // Guid.Empty asks the admin layer for a new bonus; its price,
                                // category and year lists are filled below only when they are not
                                // null.
                                Bonus oBonus = oBonusFunctions.Get_Bonus(Guid.Empty, "Update", sHotelId);

                                oBonus.bAktiv = oF.Get_Boolean(oF.Get_DatenTeil(sTemp, 0, -1, -1));
                                // Arrangement, Frühbucher and Tagespreis come from fields 13, 17
                                // and 12 regardless of version.
                                oBonus.bArrangement = oF.Get_Boolean(oF.Get_Daten(sTemp, 13));
                                oBonus.bFruehbucher = oF.Get_Boolean(oF.Get_Daten(sTemp, 17));
                                oBonus.bHotDeal = oF.Get_Boolean(oF.Get_Daten(sTemp, iOffset));
                                oBonus.bTagespreis = oF.Get_Boolean(oF.Get_Daten(sTemp, 12));
                                // Calculation is always Komplett; the price type starts as Betrag
                                // and becomes Prozent below when field 5 is PCT.
                                oBonus.enumBerechnung = Bonus.EnumBerechnung.Komplett;
                                oBonus.enumPreisart = Bonus.EnumPreisart.Betrag;
                                oBonus.iMinAufenthalt = oF.Get_Integer(oF.Get_Daten(sTemp, 6));
                                oBonus.iSortierung = i;
                                // Field 1 is used as the name for every language.
                                oBonus.sBezDe = oF.Get_Daten(sTemp, 1);
                                oBonus.sBezDk = oF.Get_Daten(sTemp, 1);
                                oBonus.sBezEn = oF.Get_Daten(sTemp, 1);
                                oBonus.sBezEs = oF.Get_Daten(sTemp, 1);
                                oBonus.sBezFr = oF.Get_Daten(sTemp, 1);
                                oBonus.sBezIt = oF.Get_Daten(sTemp, 1);
                                oBonus.sBezNl = oF.Get_Daten(sTemp, 1);
                                oBonus.sBezPl = oF.Get_Daten(sTemp, 1);
                                oBonus.sBuchungscode = oF.Get_Daten(sTemp, 4);

                                // The Bis deadline from field 7 is read only for V3; a non-empty
                                // field 9 is checked afterwards and overrides it with Innerhalb.
                                if (sVersion.Trim().ToUpper() == "V3" && oF.Get_Daten(sTemp, 7) != "")
                                {
                                    oBonus.enumFrist = Bonus.EnumFrist.Bis;
                                    oBonus.iVBuchFrist = oF.Get_Integer(oF.Get_Daten(sTemp, 7));
                                }

                                if (oF.Get_Daten(sTemp, 9) != "")
                                {
                                    oBonus.enumFrist = Bonus.EnumFrist.Innerhalb;
                                    oBonus.iVBuchFrist = oF.Get_Integer(oF.Get_Daten(sTemp, 9));
                                }

                                if (oF.Get_Daten(sTemp, 5).ToUpper() == "PCT")
                                {
                                    oBonus.enumPreisart = Bonus.EnumPreisart.Prozent;
                                }

                                if (oBonus.L_P != null)
                                {
                                    string sPreis = oF.Get_Daten(sTemp, 3);
                                    double dPreis = 0;
                                    if (oF.Check_Decimal(sPreis))
                                    {
                                        // Parsed with a dot as the decimal separator, e.g. "12.50"
                                        // gives 12.5 whatever the server culture; if Check_Decimal
                                        // rejects the text, the price stays 0.
                                        dPreis = Convert.ToDouble(decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                    }

                                    // Every entry of the price list gets the same value.
                                    for (int ii = 0; ii < oBonus.L_P.Count; ii++)
                                    {
                                        oBonus.L_P[ii].dPreis = dPreis;
                                    }
                                }

                                if (oBonus.L_K != null)
                                {
                                    // In V3, field 11 lists category numbers separated by ';' that
                                    // index Kategorie_Ids; "0;0;0" and every non-V3 line activate
                                    // all categories instead.
                                    if (sVersion.Trim().ToUpper() == "V3" && oF.Get_Daten(sTemp, 11) != "0;0;0")
                                    {
                                        string[] sBonusKategorien = (oF.Get_Daten(sTemp, 11)).Split(';');
                                        for (int iBonusKategorie = 0; iBonusKategorie < sBonusKategorien.Length; iBonusKategorie++)
                                        {
                                            // A number is used only if it is above 0, within the
                                            // array and points to a non-empty ID. For example,
                                            // "2;5;0" with four IDs activates only category 2,
                                            // since 5 is past the end and 0 is skipped.
                                            if (oF.Get_Integer(oF.Get_Daten(sBonusKategorien, iBonusKategorie)) > 0 && Kategorie_Ids.Length - 1 >= oF.Get_Integer(oF.Get_Daten(sBonusKategorien, iBonusKategorie)) && Kategorie_Ids[oF.Get_Integer(oF.Get_Daten(sBonusKategorien, iBonusKategorie))] != Guid.Empty)
                                            {
                                                global::IxneDex.BusinessLayer.Kategorie oKategorie = oBonus.L_K.FirstOrDefault(o => o.KId == Kategorie_Ids[oF.Get_Integer(oF.Get_Daten(sBonusKategorien, iBonusKategorie))]);
                                                if (oKategorie != null)
                                                {
                                                    oKategorie.bAktiv = true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int ii = 0; ii < oBonus.L_K.Count; ii++)
                                        {
                                            oBonus.L_K[ii].bAktiv = true;
                                        }
                                    }
                                }

                                if (oBonus.L_Z != null)
                                {
                                    for (int ii = 0; ii < oBonus.L_Z.Count; ii++)
                                    {
                                        // The validity text is split again for each matching year
                                        // entry; its line i belongs to bonus line i and needs a
                                        // comma so that part 1 holds the day flags.
                                        if (oBonus.L_Z[ii].iJahr == DateTime.Now.Year && string.IsNullOrWhiteSpace(sGueltigkeitAktuellesJahr) == false)
                                        {
                                            string[] sGueltigkeit = sGueltigkeitAktuellesJahr.Split('\n');
                                            string[] sGueltigkeitLine = oF.Get_Daten(sGueltigkeit, i).Split(',');

                                            if (sGueltigkeitLine.Length > 1)
                                            {
                                                for (DateTime dtTemp = new DateTime(DateTime.Now.Year, 1, 1).Date; dtTemp <= new DateTime(DateTime.Now.Year, 12, 31).Date; dtTemp = dtTemp.AddDays(1))
                                                {
                                                    Aktiv oAktiv = oBonus.L_Z[ii].L_A.FirstOrDefault(o => o.Datum.Date == dtTemp.Date);
                                                    if (oAktiv != null)
                                                    {
                                                        // Day n of the year is taken from character n - 1 of
                                                        // part 1, e.g. 10 January reads index 9.
                                                        if (sGueltigkeit.Length > i)
                                                            oAktiv.bAktiv = oF.Get_Boolean(oF.Get_DatenTeil(sGueltigkeitLine, 1, dtTemp.DayOfYear - 1, 1));
                                                    }
                                                }
                                            }
                                        }

                                        // Same mapping for the next year, using the second
                                        // validity text.
                                        if (oBonus.L_Z[ii].iJahr == DateTime.Now.AddYears(1).Year && string.IsNullOrWhiteSpace(sGueltigkeitNaechstesJahr) == false)
                                        {
                                            string[] sGueltigkeit = sGueltigkeitNaechstesJahr.Split('\n');
                                            string[] sGueltigkeitLine = oF.Get_Daten(sGueltigkeit, i).Split(',');

                                            if (sGueltigkeitLine.Length > 1)
                                            {
                                                for (DateTime dtTemp = new DateTime(DateTime.Now.AddYears(1).Year, 1, 1).Date; dtTemp <= new DateTime(DateTime.Now.AddYears(1).Year, 12, 31).Date; dtTemp = dtTemp.AddDays(1))
                                                {
                                                    Aktiv oAktiv = oBonus.L_Z[ii].L_A.FirstOrDefault(o => o.Datum.Date == dtTemp.Date);
                                                    if (oAktiv != null)
                                                    {
                                                        if (sGueltigkeit.Length > i)
                                                            oAktiv.bAktiv = oF.Get_Boolean(oF.Get_DatenTeil(sGueltigkeitLine, 1, dtTemp.DayOfYear - 1, 1));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Each parsed line is inserted as its own bonus before the next
                                // line is read.
                                oBonusFunctions.Insert_Bonus(oBonus, "Update", false);
                            }
                        }
                    }
                }

                return "Update_BonusProgramm erfolgreich";
            }
            catch (Exception ex)
            {
                //Fehler in Datenbank schreiben
                Functions oF = new Functions();
                // The error is logged and mailed, and the caller gets an error text instead of an
                // exception.
                oF.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oF.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_BonusProgramm, bitte Daten überprüfen!";
            }
        }
    }
}
