/*
 * Writes a hotel's daily room and child prices for one year from a newline-separated text block
 * into the price list loaded through the admin price layer, then saves that list back.
 * Update_Preise splits the block into category rows and maps each row to an id in Kategorie_Ids.
 * For every day from the start date to 31 December, it fills the matching PreisDatum entries per
 * person count. Format "V3" reads fixed-width prices per day and person. "V3_FH" derives prices
 * from key-value settings rows and a per-day tier row, adds adult surcharges by minimum occupancy
 * and also sets child prices.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Globalization;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Holds no fields, so each call builds its own helpers and works on a freshly loaded price
    /// list.
    /// </summary>
    public class PreiseFunctions
    {
        public PreiseFunctions() { }

        // ************************************************************
        //                          Update Preise
        // ************************************************************
        public string Update_Preise(Guid[] Kategorie_Ids, string sHotelId, string sVersion, string sPreise, int iJahr)
        {
            // cls_Functions supplies the parsing helpers and the error logging. It is created
            // before the try so the catch block can still use it.
            Functions cls_Functions = new Functions();

            // Any exception from parsing, loading or saving is caught below and turned into the
            // error text. Saving is the last step inside the try, so a failure before it leaves
            // the stored prices unsaved.
            try
            {
                // An empty or whitespace sPreise skips loading and saving entirely, but the
                // success text is still returned.
                if (!string.IsNullOrWhiteSpace(sPreise))
                {
                    // The defaults visit rows 1 to 99, because the loop stops before iEnde. In
                    // V3_FH, row 0 and rows from 100 upward hold shared data rather than category
                    // prices.
                    int iStart = 1;         // erste Kategorie
                    int iEnde = 100;        // letzte Kategorie

                    // Only days from dStart to 31 December of iJahr are written, so for the
                    // current year past days keep their stored prices. The loops compare with
                    // .Date, so the time part of DateTime.Now has no effect. Example: a call on 10
                    // May of iJahr leaves 1 January to 9 May untouched.
                    DateTime dStart = new DateTime(iJahr, 1, 1);
                    if (iJahr == DateTime.Now.Year) { dStart = DateTime.Now; }

                    // The admin price layer loads and saves the list; this method only changes
                    // values inside the loaded objects.
                    IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions cls_Preise = new IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions();

                    // Einzelnen Kategorien
                    string[] sPreise_Kat = sPreise.Split(new string[] { "\n" }, StringSplitOptions.None);

                    // Preisliste der Kategorie laden
                    IxneDex.BusinessLayer.Admin.Preise.Preisliste cls_Preisliste = cls_Preise.Get_Preiseliste(sHotelId, "Update", iJahr);

                    // V3.0
                    if (sVersion.Trim().ToUpper() == "V3")
                    {
                        // V3 has no header row, so row 0 is already a category, every input row is
                        // visited, and row x maps to Kategorie_Ids[x].
                        iStart = 0;
                        iEnde = sPreise_Kat.Length;
                    }

                    // Preisliste zurückgeliefert ?
                    if (cls_Preisliste.L_P != null)
                    {
                        // 1 bis 100 Kategorien (Preise)
                        for (int x = iStart; x < iEnde; x++)
                        {
                            // Empty rows, including one left by a trailing newline, are skipped.
                            if (cls_Functions.Get_Daten(sPreise_Kat, x) != "")
                            {
                                int iIndexKategorie = x;

                                // Field 1 of the row carries the price data; field 0 is not read
                                // in this method.
                                string[] sPreise_Tage = cls_Functions.Get_Daten(sPreise_Kat, x).Split(new string[] { "|" }, StringSplitOptions.None);

                                // Version3 vorbereiten

                                string[] sSonderaktionen = new string[] { };
                                string[] sKategorieEinstellung = new string[] { };
                                string[] sMinPax = new string[] { };
                                string[] sMinPaxBelegung = new string[] { };
                                string sWerte_MinPax = "";
                                string sWerte_ZimmerpreisArt = "";
                                string sWerte_AufpreisErwBelegung = "";
                                string sWerte_AufpreisErw = "";
                                string sWerte_AufpreisKind = "";

                                // dPreis_erw starts at 0 for every category and is only set once a
                                // valid preis_weit_erw1 value is found. Until then, surcharges add
                                // nothing.
                                double dPreis_erw = 0;

                                // In V3_FH, field 2 of row 0 holds the per-day tier codes and row
                                // 100 holds '&'-separated hotel-wide settings. Row x+100 holds the
                                // category's settings in its field 1. Example: category row 3
                                // reads its settings from row 103.
                                if (sVersion.Trim().ToUpper() == "V3_FH")
                                {
                                    sSonderaktionen = cls_Functions.Get_Daten(sPreise_Kat, 100).Split(new string[] { "&" }, StringSplitOptions.None);
                                    sKategorieEinstellung = cls_Functions.Get_Daten(sPreise_Kat, (x + 100)).Split(new string[] { "|" }, StringSplitOptions.None);
                                    sMinPax = cls_Functions.Get_Daten(sKategorieEinstellung, 1).Split(new string[] { "&" }, StringSplitOptions.None);
                                    sMinPaxBelegung = sPreise_Kat[0].Split(new string[] { "|" }, StringSplitOptions.None);

                                    // Row 1 is the first category in V3_FH, so row x maps to
                                    // Kategorie_Ids[x - 1].
                                    iIndexKategorie = x - 1;

                                    // Per-category setting keys carry the row number. Example: row
                                    // 2 looks up min_pax2 and zimmerpreis_art2.
                                    sWerte_MinPax = cls_Functions.Get_EinstellungWert(sMinPax, "min_pax" + x.ToString());
                                    sWerte_ZimmerpreisArt = cls_Functions.Get_EinstellungWert(sMinPax, "zimmerpreis_art" + x.ToString());
                                    sWerte_AufpreisErwBelegung = cls_Functions.Get_EinstellungWert(sSonderaktionen, "aufpreis_erw_bei_belegung");
                                    sWerte_AufpreisErw = cls_Functions.Get_EinstellungWert(sSonderaktionen, "gleicher_erw_preis");
                                    sWerte_AufpreisKind = cls_Functions.Get_EinstellungWert(sSonderaktionen, "aufpreis_kind_bei_belegung");

                                    string sWerte_KinderElternzimmer = cls_Functions.Get_EinstellungWert(sSonderaktionen, "preis_kind_elternzimmer");
                                }

                                // Preise für die Kategorie setzen
                                if (sPreise_Tage.Length > 1 && !string.IsNullOrWhiteSpace(sPreise_Tage[1]) && Kategorie_Ids.Length - 1 >= iIndexKategorie && cls_Functions.Get_Daten(sPreise_Kat, x) != "" && Kategorie_Ids[iIndexKategorie] != Guid.Empty)
                                {
                                    // Categories are matched by id in the loaded list; ids that
                                    // are not in the list are skipped.
                                    IxneDex.BusinessLayer.Admin.Preise.Preise cls_Preis = cls_Preisliste.L_P.FirstOrDefault(o => o.KId == Kategorie_Ids[iIndexKategorie]);

                                    if (cls_Preis != null)
                                    {
                                        IxneDex.BusinessLayer.Admin.Preise.Person cls_Person;
                                        IxneDex.BusinessLayer.Admin.Preise.PreisDatum cls_Datum;

                                        // Preise Erwachsene
                                        if (cls_Preis.L_P != null)
                                        {
                                            for (DateTime DateTime_Temp = dStart.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                            {
                                                // alle Anwendungsfälle durchgehen (bei ProBelegung)
                                                for (int iPerson = cls_Preis.iMin; iPerson <= cls_Preis.iMax; iPerson++)
                                                {
                                                    // Each person count from iMin to iMax has its own
                                                    // entry with the matching iAnz; if an entry is
                                                    // missing, that count is left unchanged.
                                                    cls_Person = cls_Preis.L_P.FirstOrDefault(o => o.iAnz == iPerson);

                                                    // ProZimmer categories use a single entry with iAnz
                                                    // -1, so every person count writes into that same
                                                    // entry and the value from the last count, iMax,
                                                    // remains.
                                                    if (cls_Preis.enumPreisArt == IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer)
                                                    { cls_Person = cls_Preis.L_P.FirstOrDefault(o => o.iAnz == -1); }

                                                    if (cls_Person != null)
                                                    {
                                                        if (cls_Person.L_PD != null)
                                                        {
                                                            // Only dates already present in the entry's list are
                                                            // priced; no new dates are created.
                                                            cls_Datum = cls_Person.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                            if (cls_Datum != null)
                                                            {
                                                                // Preis V3
                                                                if (sVersion.Trim().ToUpper() == "V3")
                                                                {
                                                                    // V3 packs 30 characters per day, six for each
                                                                    // person slot. Example: 1 February is day 32, and
                                                                    // for two persons the offset is (32 - 1) * 30 + (2 -
                                                                    // 1) * 6 = 936, so six characters from position 936
                                                                    // of field 1 are read.
                                                                    int iStarteDatum = (DateTime_Temp.DayOfYear - 1) * 30 + (iPerson - 1) * 6;
                                                                    string sPreis_Temp = cls_Functions.Get_DatenTeil(sPreise_Tage, 1, iStarteDatum, 6);

                                                                    // A value failing Check_Decimal leaves the stored
                                                                    // price as it was. Parsing uses en-US, so '.' is the
                                                                    // decimal separator regardless of server culture,
                                                                    // and AllowDecimalPoint accepts no sign or thousands
                                                                    // separator.
                                                                    if (cls_Functions.Check_Decimal(sPreis_Temp))
                                                                    { cls_Datum.dPreis = Convert.ToDouble(decimal.Parse(sPreis_Temp, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"))); }
                                                                }
                                                                else
                                                                {
                                                                    // Preistage ohne Schalttag
                                                                    string sPreistage = "1";

                                                                    // Schaltjahr
                                                                    if (sMinPaxBelegung.Length > 2)
                                                                    {
                                                                        // sMinPaxBelegung is only filled for V3_FH, so this
                                                                        // branch changes prices only for that version. Field
                                                                        // 2 of row 0 holds two characters per day naming the
                                                                        // price tier, and an empty slot keeps tier 1.
                                                                        // Example: 1 March in a leap year is day 61, read at
                                                                        // offset 120.
                                                                        if (cls_Functions.Get_DatenTeil(sMinPaxBelegung, 2, (DateTime_Temp.DayOfYear - 1) * 2, 2) != "")
                                                                        { sPreistage = cls_Functions.Get_DatenTeil(sMinPaxBelegung, 2, (DateTime_Temp.DayOfYear - 1) * 2, 2); }

                                                                        // Basispreis Erw
                                                                        string sBasispreis = cls_Functions.Get_EinstellungWert(sMinPax, "preis" + x.ToString() + "-" + cls_Functions.Get_Integer(sPreistage).ToString());

                                                                        // Basispreis erweiterte Basis
                                                                        string sBasispreis_erweitert = cls_Functions.Get_EinstellungWert(sSonderaktionen, "preis_weit_erw1");
                                                                        // preis_weit_erw1 is the adult surcharge used below,
                                                                        // applied as a fixed amount or as a percentage
                                                                        // depending on gleicher_erw_preis.
                                                                        if (!string.IsNullOrWhiteSpace(sBasispreis_erweitert) && cls_Functions.Check_Decimal(sBasispreis_erweitert))
                                                                        { dPreis_erw = Convert.ToDouble(decimal.Parse(sBasispreis_erweitert, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"))); }

                                                                        // Single Use
                                                                        if (cls_Preis.iStd > cls_Preis.iMin && iPerson == 1)
                                                                        { sBasispreis = cls_Functions.Get_EinstellungWert(sMinPax, "preis_single_use" + x.ToString() + "-" + cls_Functions.Get_Integer(sPreistage).ToString()); }

                                                                        // The base price comes from the key
                                                                        // preis<row>-<tier>, or from
                                                                        // preis_single_use<row>-<tier> for one person when
                                                                        // iStd is above iMin. Example: row 3 in tier 2 reads
                                                                        // preis3-2. A non-decimal value leaves the stored
                                                                        // price unchanged.
                                                                        if (cls_Functions.Check_Decimal(sBasispreis))
                                                                        {
                                                                            cls_Datum.dPreis = Convert.ToDouble(decimal.Parse(sBasispreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));

                                                                            // Without a valid integer min_pax, the plain base
                                                                            // price is kept for every person count.
                                                                            if (!string.IsNullOrWhiteSpace(sWerte_MinPax) && cls_Functions.Check_Integer(sWerte_MinPax))
                                                                            {
                                                                                // PPZ treats the base as a room price up to min_pax.
                                                                                // Each person above it adds dPreis_erw (ERW_FP or
                                                                                // empty) or dPreis_erw percent of the base, unless
                                                                                // aufpreis_erw_bei_belegung is PPP. Example: base
                                                                                // 80, min_pax 2, four persons, dPreis_erw 20 gives
                                                                                // 80 + 20 * 2 = 120 as a fixed surcharge or 80 + 16
                                                                                // * 2 = 112 as a percentage.
                                                                                if (sWerte_ZimmerpreisArt.Trim().ToUpper() == "PPZ")        // pro Person pro Zimmer
                                                                                { if (iPerson > cls_Functions.Get_Integer(sWerte_MinPax) && sWerte_AufpreisErwBelegung.Trim().ToUpper() != "PPP") { if (sWerte_AufpreisErw.Trim().ToUpper() == "ERW_FP" || sWerte_AufpreisErw.Trim().ToUpper() == "")  { cls_Datum.dPreis = cls_Datum.dPreis + (dPreis_erw * (iPerson - cls_Functions.Get_Integer(sWerte_MinPax))); } else { cls_Datum.dPreis = cls_Datum.dPreis + (((dPreis_erw / 100) * cls_Datum.dPreis) * (iPerson - cls_Functions.Get_Integer(sWerte_MinPax))); } } }
                                                                                else
                                                                                {
                                                                                    // Other types multiply the base per person. Up to
                                                                                    // min_pax the price is base * persons. Above it the
                                                                                    // price is base * min_pax plus the surcharge per
                                                                                    // extra person, and the percentage is taken of that
                                                                                    // multiplied price. Example: base 50, min_pax 2,
                                                                                    // fixed surcharge 30 gives 130 for three persons and
                                                                                    // 50 for one.
                                                                                    if (iPerson > cls_Functions.Get_Integer(sWerte_MinPax)) { cls_Datum.dPreis = cls_Datum.dPreis * cls_Functions.Get_Integer(sWerte_MinPax); if (sWerte_AufpreisErw.Trim().ToUpper() == "ERW_FP" || sWerte_AufpreisErw.Trim().ToUpper() == "")  { cls_Datum.dPreis = cls_Datum.dPreis + (dPreis_erw * (iPerson - cls_Functions.Get_Integer(sWerte_MinPax))); } else { cls_Datum.dPreis = cls_Datum.dPreis + (((dPreis_erw / 100) * cls_Datum.dPreis) * (iPerson - cls_Functions.Get_Integer(sWerte_MinPax))); } }        // pro Basis Belegung
                                                                                    else { cls_Datum.dPreis = cls_Datum.dPreis * iPerson; }     // pro Person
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
                                        }


                                        // Version3 - Preise Kinder ermitteln
                                        if (sVersion.Trim().ToUpper() == "V3_FH")
                                        {
                                            // Kinderpreise ermitteln wenn nicht eine ProBelegung und bei jedem Auftrag Kinderpreise faktisch
                                            if (!(sWerte_ZimmerpreisArt.Trim().ToUpper() == "PPZ" && sWerte_AufpreisKind.Trim().ToUpper() == "PPP"))
                                            {
                                                // alle möglichen Kinder durchgehen
                                                if (cls_Preis.L_Kps != null)
                                                {
                                                    // This block is skipped when the room price type is
                                                    // PPZ and aufpreis_kind_bei_belegung is PPP.
                                                    // Children are numbered from 1 to the count of
                                                    // L_Kps. The age of child n comes from alter_kind<n>
                                                    // and picks the tier whose iVon to iBis range
                                                    // contains it, both ends included.
                                                    for (int x1 = 1; x1 <= cls_Preis.L_Kps.Count; x1++)
                                                    {
                                                        int iAlter = cls_Functions.Get_Integer(cls_Functions.Get_EinstellungWert(sSonderaktionen, "alter_kind" + x1.ToString()));

                                                        // Kinderpreisstufe heraussuchen
                                                        IxneDex.BusinessLayer.Admin.Preise.Kinderpreisstufe cls_Kps = cls_Preis.L_Kps.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);
                                                        // If no tier contains the age, that child's prices
                                                        // stay unchanged.
                                                        if (cls_Kps != null)
                                                        {
                                                            if (cls_Kps.L_PD != null)
                                                            {
                                                                for (DateTime DateTime_Temp = dStart.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                                {
                                                                    cls_Datum = cls_Kps.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                    if (cls_Datum != null)
                                                                    {
                                                                        // Preistage ohne Schalttag
                                                                        string sPreistage = "1";

                                                                        // Schaltjahr
                                                                        if (sMinPaxBelegung.Length > 2)
                                                                        {
                                                                            // This uses the same per-day tier lookup as for
                                                                            // adults. The child key joins child number and tier
                                                                            // without a separator. Example: child 1 in tier 2
                                                                            // reads preis_kind12.
                                                                            if (cls_Functions.Get_DatenTeil(sMinPaxBelegung, 2, (DateTime_Temp.DayOfYear - 1) * 2, 2) != "")
                                                                            { sPreistage = cls_Functions.Get_DatenTeil(sMinPaxBelegung, 2, (DateTime_Temp.DayOfYear - 1) * 2, 2); }

                                                                            // Kinderpreis
                                                                            string sKinderpreis = cls_Functions.Get_EinstellungWert(sSonderaktionen, "preis_kind" + x1.ToString() + cls_Functions.Get_Integer(sPreistage).ToString());

                                                                            // Preis bestimmen
                                                                            if (!string.IsNullOrWhiteSpace(sKinderpreis) && cls_Functions.Check_Decimal(sKinderpreis))
                                                                            { cls_Datum.dPreis = Convert.ToDouble(decimal.Parse(sKinderpreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"))); }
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
                                }
                            }
                        }
                    }

                    // Preisliste speichern
                    cls_Preise.Update_Preise(cls_Preisliste, sHotelId, "Update");
                }

                // Success and failure both come back as text, so callers must inspect the string
                // to tell them apart.
                return "Update_Preise für das Jahr " + iJahr.ToString() + " erfolgreich";
            }
            catch (Exception ex)
            {
                // The error is written to the protocol and sent by mail; the exception is not
                // rethrown.
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_Preise für das Jahr " + iJahr.ToString() + ", bitte Daten überprüfen!";
            }
        }
    }
}
