/*
 * Replaces all Kontingente of a hotel with ones parsed from a text block that holds one Kontingent
 * per line. It first deletes every existing entry. It then splits each non-empty line on '|' into
 * a new KontingentDaten that carries booking code, name, minimum stay and expiry date. When a
 * category configuration is given, the row at each category's index supplies a room type digit.
 * That digit selects one of four price columns, and the Kontingent is then inserted. The daily
 * capacity string for that room type is copied into the availability lists of the month named in
 * field 2 and of the month after it, and any exception is logged, mailed and turned into an error
 * string.
 */
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using System;
using System.Diagnostics;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using Preis = global::IxneDex.BusinessLayer.Preis;
    using Verfuegbarkeit = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit;
    /// <summary>
    /// Functions Klasse für Kontingente
    /// </summary>
    public class KontingenteFunctions
    {
        /// <summary>
        /// Name passed to every load, insert, update and delete call below.
        /// </summary>
        private const string WebserviceName = "Update";
        /// <summary>
        /// Project name written to the error log in the catch block.
        /// </summary>
        private const string proName = "IxneDex.BusinessLayer/Webservice";

        /// <summary>
        /// Kontingente UpdateKontingente
        /// suche nach Update_Kontingente um auf alle Parameter zu erkennen
        /// </summary>
        /// <param name="Kategorie_Ids"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sKontingente">Zeilen getrennt durch Zeilenumbruch, Felder durch '|':
        /// [0] Buchungscode, [1] Bezeichnung, [2] Verfuegbarkeitszeitraum (MM-JJJJ),
        /// [3]-[6] Tageskontingente je Zimmerart (zweistellig pro Tag ab Jahresbeginn),
        /// [7]-[10] Preise je Zimmerart, [13] Mindestaufenthalt,
        /// [15]/[16]/[17] Verfallsdatum Tag/Monat/Jahr</param>
        /// <param name="sKategorieKonfig">Zeilen je Kategorie, Feld [1] enthält zimmer_art=; ohne Angabe keine Preis- und Verfügbarkeitsverarbeitung</param>
        /// <returns></returns>
        public string Update_Kontingente(Guid[] Kategorie_Ids, string sHotelId, string sKontingente, string sKategorieKonfig)
        {
            // Shared helper for indexed field access, number parsing and error reporting; it is
            // created outside the try so the catch block can use it.
            Functions f = new Functions();
            try
            {
                // Blank input returns the success message without touching the stored Kontingente.
                if (!string.IsNullOrWhiteSpace(sKontingente))
                {
                    KontingentDatenFunctions kdf = new KontingentDatenFunctions();
                    KontingentVerfuegbarkeitFunctions kvf = new KontingentVerfuegbarkeitFunctions();

                    // Every existing Kontingent of the hotel is deleted before any line is parsed,
                    // so the input is a full replacement rather than a merge.
                    foreach (KontingentDaten kd in kdf.Get_KontingentListe(sHotelId))
                    {
                        kdf.Delete_Kontingent(kd, WebserviceName);
                    }

                    string[] s1 = sKontingente.Split(Convert.ToChar("\n"));

                    // Text without any line break counts as a single line and nothing is rebuilt,
                    // although the deletions above have already run.
                    if (s1.Length > 1)
                    {
                        for (int i = 0; i < s1.Length; i++)
                        {
                            // Lines that come back empty are skipped, but i still advances, so the
                            // sort order set below can have gaps.
                            if (f.Get_Daten(s1, i) != "")
                            {
                                string[] s2 = f.Get_Daten(s1, i).Split(Convert.ToChar("|"));
                                // A line needs at least one '|' to be treated as a Kontingent.
                                if (s2.Length > 1)
                                {
                                    // Get_Kontingent with Guid.Empty supplies the object that is
                                    // filled here; its L_P price list is read further down.
                                    KontingentDaten kd = kdf.Get_Kontingent(Guid.Empty, WebserviceName, sHotelId);
                                    KontingentVerfuegbarkeitListe kvl_gueltig = null;
                                    KontingentVerfuegbarkeitListe kvl_gueltig_naechster_Monat = null;

                                    // The expiry date is built from field 17 (year), field 16
                                    // (month) and field 15 (day); an impossible date such as month
                                    // 13 throws and ends the whole run in the catch block.
                                    DateTime dt = new DateTime(f.Get_Integer(f.Get_Daten(s2, 17)), f.Get_Integer(f.Get_Daten(s2, 16)), f.Get_Integer(f.Get_Daten(s2, 15)));


                                    kd.bAktiv = true;
                                    kd.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                    kd.iMindestaufenthalt = f.Get_Integer(f.Get_Daten(s2, 13));
                                    // Sort order is the line index in the input, e.g. the third
                                    // line gets 2.
                                    kd.iSortierung = i;
                                    kd.sBez = f.Get_Daten(s2, 1);
                                    kd.sBuchungscode = f.Get_Daten(s2, 0);
                                    // Stored as text via DateTime.ToString(), so the format
                                    // follows the current culture.
                                    kd.sVerfallsdatum = dt.ToString();

                                    // Without a category configuration no prices are set and
                                    // Insert_Kontingent is not called for this line.
                                    if (!string.IsNullOrWhiteSpace(sKategorieKonfig))
                                    {
                                        // Price columns 7 to 10 belong to room types 1 to 4; dots
                                        // are replaced by commas before Get_Double reads them.
                                        double dPreis_1 = f.Get_Double(f.Get_Daten(s2, 7).Replace(".", ","));
                                        double dPreis_2 = f.Get_Double(f.Get_Daten(s2, 8).Replace(".", ","));
                                        double dPreis_3 = f.Get_Double(f.Get_Daten(s2, 9).Replace(".", ","));
                                        double dPreis_4 = f.Get_Double(f.Get_Daten(s2, 10).Replace(".", ","));

                                        string[] s4 = sKategorieKonfig.Split(Convert.ToChar("\n"));

                                        // Row iKategorie of the configuration belongs to
                                        // Kategorie_Ids[iKategorie]; empty ids and empty rows are
                                        // skipped.
                                        for (int iKategorie = 0; iKategorie < Kategorie_Ids.Length; iKategorie++)
                                        {
                                            if (Kategorie_Ids[iKategorie] != Guid.Empty && f.Get_Daten(s4, iKategorie) != "")
                                            {
                                                string[] s5 = f.Get_Daten(s4, iKategorie).Split(Convert.ToChar("|"));
                                                // Takes the single character right after the
                                                // 11-character length of 'zimmer_art=', e.g.
                                                // 'zimmer_art=3' gives room type 3; a field shorter
                                                // than 12 characters throws.
                                                int iZimmerArt = f.Get_Integer(f.Get_Daten(s5, 1).Substring("zimmer_art=".Length, 1));

                                                // Only a price entry already present for this
                                                // category is changed; none is added.
                                                Preis p = kd.L_P.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorie]);

                                                if (p != null)
                                                {
                                                    switch (iZimmerArt)
                                                    {
                                                        case 1: p.dPreis = dPreis_1;
                                                            break;
                                                        case 2: p.dPreis = dPreis_2;
                                                            break;
                                                        case 3: p.dPreis = dPreis_3;
                                                            break;
                                                        case 4: p.dPreis = dPreis_4;
                                                            break;
                                                        // Room types outside 1 to 4 get a price of 0.
                                                        default: p.dPreis = 0;
                                                            break;
                                                    }
                                                }
                                            }
                                        }

                                        // Inserted once all prices are set; kd.Id is then used to
                                        // load the availability lists.
                                        kdf.Insert_Kontingent(kd, WebserviceName, true);
                                    }

                                    // Field 2 holds the period as month-year, e.g. '03-2024' gives
                                    // iMonat 3 and iJahr 2024.
                                    string sVerfuegbarkeitszeitraum = f.Get_Daten(s2, 2);
                                    // DateTime.MinValue is 0001-01-01, so all four month and year
                                    // variables start at 1 and mark a period that was not parsed.
                                    DateTime helptimePick = DateTime.MinValue;
                                    int iMonat = helptimePick.Month;
                                    int iJahr = helptimePick.Year;
                                    int iMonat_2 = helptimePick.Month;
                                    int iJahr_2 = helptimePick.Year;

                                    // Without a '-' the defaults stay and no availability lists
                                    // are loaded.
                                    if (sVerfuegbarkeitszeitraum.Contains("-"))
                                    {
                                        iMonat = f.Get_Integer(sVerfuegbarkeitszeitraum.Substring(0, sVerfuegbarkeitszeitraum.IndexOf("-")));
                                        iJahr = f.Get_Integer(sVerfuegbarkeitszeitraum.Substring(sVerfuegbarkeitszeitraum.IndexOf("-") + 1));

                                        // Lists are loaded only when both the parsed month and the
                                        // parsed year differ from the MinValue defaults of 1.
                                        if (iMonat != helptimePick.Month && iJahr != helptimePick.Year)
                                        {
                                            kvl_gueltig = kvf.Get_KontingentVerfuegbarkeitListe(sHotelId, WebserviceName, kd.Id, iJahr, iMonat);

                                            // December rolls over to January of the following
                                            // year, e.g. 12-2024 also loads 01-2025.
                                            if (iMonat == 12)
                                            {
                                                iMonat_2 = 1;
                                                iJahr_2 = iJahr + 1;
                                                kvl_gueltig_naechster_Monat = kvf.Get_KontingentVerfuegbarkeitListe(sHotelId, WebserviceName, kd.Id, iJahr_2, iMonat_2);
                                            }
                                            else
                                            {
                                                iMonat_2 = iMonat + 1;
                                                iJahr_2 = iJahr;
                                                kvl_gueltig_naechster_Monat = kvf.Get_KontingentVerfuegbarkeitListe(sHotelId, WebserviceName, kd.Id, iJahr_2, iMonat_2);
                                            }
                                        }
                                    }

                                    if (!string.IsNullOrWhiteSpace(sKategorieKonfig))
                                    {
                                        // Fields 3 to 6 hold the daily capacity strings for room
                                        // types 1 to 4, with two digits per day counted from 1
                                        // January.
                                        string sKapazitaet_Spalte1 = f.Get_Daten(s2, 3);
                                        string sKapazitaet_Spalte2 = f.Get_Daten(s2, 4);
                                        string sKapazitaet_Spalte3 = f.Get_Daten(s2, 5);
                                        string sKapazitaet_Spalte4 = f.Get_Daten(s2, 6);

                                        string[] s4 = sKategorieKonfig.Split(Convert.ToChar("\n"));

                                        for (int iKategorie = 0; iKategorie < Kategorie_Ids.Length; iKategorie++)
                                        {
                                            if (Kategorie_Ids[iKategorie] != Guid.Empty && f.Get_Daten(s4, iKategorie) != "")
                                            {
                                                string[] s5 = f.Get_Daten(s4, iKategorie).Split(Convert.ToChar("|"));
                                                int iZimmerArt = f.Get_Integer(f.Get_Daten(s5, 1).Substring("zimmer_art=".Length, 1));

                                                // Capacities are written only when the lists for
                                                // both months were loaded.
                                                if (kvl_gueltig != null && kvl_gueltig_naechster_Monat != null)
                                                {
                                                    Admin.Zusatzoptionen.Kontingent.Kategorie k = kvl_gueltig.L_K.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorie]);

                                                    // Categories missing from the list or without day
                                                    // entries are left unchanged.
                                                    if (k != null && k.L_V != null)
                                                    {
                                                        string sKapazitaet = "";

                                                        switch (iZimmerArt)
                                                        {
                                                            case 1: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte1))
                                                                {
                                                                    // The offset (DayOfYear - 1) * 2 skips the days
                                                                    // before the month, e.g. 1 March in a non-leap year
                                                                    // is day 60, so the slice starts at character 118.
                                                                    sKapazitaet = sKapazitaet_Spalte1.Substring(((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) - 2);
                                                                }
                                                                break;

                                                            case 2: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte2))
                                                                {
                                                                    sKapazitaet = sKapazitaet_Spalte2.Substring(((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) - 2);
                                                                }
                                                                break;

                                                            case 3: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte3))
                                                                {
                                                                    sKapazitaet = sKapazitaet_Spalte3.Substring(((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) - 2);
                                                                }
                                                                break;

                                                            case 4: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte4))
                                                                {
                                                                    sKapazitaet = sKapazitaet_Spalte4.Substring(((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) - 2);
                                                                }
                                                                break;
                                                        }

                                                        if (!string.IsNullOrWhiteSpace(sKapazitaet))
                                                        {
                                                            // Each day of the month reads the next two
                                                            // characters of the slice, e.g. day 5 reads
                                                            // characters 8 and 9.
                                                            for (int i2 = 0; i2 < DateTime.DaysInMonth(iJahr, iMonat); i2++)
                                                            {
                                                                int iValue = f.Get_Integer(sKapazitaet.Substring(i2 * 2, 2));
                                                                // Values of 0 or less leave the stored count as it
                                                                // is.
                                                                if (iValue > 0)
                                                                {
                                                                    DateTime DateTime_Temp = new DateTime(iJahr, iMonat, i2 + 1);

                                                                    // Only days already present in L_V are updated;
                                                                    // missing days are not created.
                                                                    Verfuegbarkeit v = k.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                    if (v != null)
                                                                    {
                                                                        v.iAnz = iValue;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    Admin.Zusatzoptionen.Kontingent.Kategorie k_n_M = kvl_gueltig_naechster_Monat.L_K.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorie]);
                                                    if (k_n_M != null && k_n_M.L_V != null)
                                                    {
                                                        string sKapazitaet = "";

                                                        switch (iZimmerArt)
                                                        {
                                                            case 1: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte1))
                                                                {
                                                                    // Adds the current month's length to reach the first
                                                                    // day of the next month, e.g. March (day 60, 31
                                                                    // days) gives 120 + 62 - 2 = 180, which is (91 - 1)
                                                                    // * 2 for 1 April.
                                                                    sKapazitaet = sKapazitaet_Spalte1.Substring((((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) + (DateTime.DaysInMonth(iJahr, iMonat) * 2)) - 2);
                                                                }
                                                                break;

                                                            case 2: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte2))
                                                                {
                                                                    sKapazitaet = sKapazitaet_Spalte2.Substring((((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) + (DateTime.DaysInMonth(iJahr, iMonat) * 2)) - 2);
                                                                }
                                                                break;

                                                            case 3: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte3))
                                                                {
                                                                    sKapazitaet = sKapazitaet_Spalte3.Substring((((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) + (DateTime.DaysInMonth(iJahr, iMonat) * 2)) - 2);
                                                                }
                                                                break;

                                                            case 4: if (!string.IsNullOrWhiteSpace(sKapazitaet_Spalte4))
                                                                {
                                                                    sKapazitaet = sKapazitaet_Spalte4.Substring((((new DateTime(iJahr, iMonat, 1).DayOfYear) * 2) + (DateTime.DaysInMonth(iJahr, iMonat) * 2)) - 2);
                                                                }
                                                                break;
                                                        }

                                                        if (!string.IsNullOrWhiteSpace(sKapazitaet))
                                                        {
                                                            // The loop length uses the following month's day
                                                            // count, while the slice start came from the current
                                                            // month.
                                                            for (int i2 = 0; i2 < DateTime.DaysInMonth(iJahr_2, iMonat_2); i2++)
                                                            {
                                                                int iValue = f.Get_Integer(sKapazitaet.Substring(i2 * 2, 2));
                                                                if (iValue > 0)
                                                                {
                                                                    DateTime DateTime_Temp = new DateTime(iJahr_2, iMonat_2, i2 + 1);

                                                                    Verfuegbarkeit v = k_n_M.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                    if (v != null)
                                                                    {
                                                                        v.iAnz = iValue;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // Both months are written back once, after every category
                                        // has been applied to them.
                                        kvf.Update_Verfuegbarkeiten(kvl_gueltig, WebserviceName);
                                        kvf.Update_Verfuegbarkeiten(kvl_gueltig_naechster_Monat, WebserviceName);
                                    }
                                }
                            }
                        }
                    }
                }

                // Returned whenever no exception occurs, including when nothing was processed.
                return "Update_Kontingent erfolgreich";
            }
            catch (Exception ex)
            {
                // Errors are logged and mailed under the hotel id, and the caller gets a message
                // string instead of an exception.
                f.Write_ProtokollFehler(sHotelId, proName, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                f.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return "Fehler bei Update_Kontingent, bitte Daten überprüfen!";
            }
        }
    }
}
