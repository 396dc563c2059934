/*
 * Replaces a hotel's whole set of extra services with rows parsed from three newline-separated
 * strings passed in by the web service. Update_Extraleistungen deletes every existing extra for
 * the hotel. It then reads the main string from a start row named in its first line, and each
 * usable comma-separated row becomes a new record. The record's descriptions come from the
 * matching line of the texts string and its bookable days from the matching line of the times
 * string. Day flags are set on the record's per-year lists before Insert_Extraleistung is called.
 * Any exception is logged and turned into an error string instead of being rethrown.
 */
#region USINGS
using System;
using System.Linq;
using System.Reflection;


#endregion

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Holds no fields, so calls share no state; each call creates its own helper objects.
    /// </summary>
    public class ExtraleistungenFunctions
    {
        #region CONSTRUCTORD
        public ExtraleistungenFunctions()
        {
        }
        #endregion

        #region "Update_Extraleistungen(string sHotelId, string sExtraleistungen, string sExtraleistungenTexte, string sExtraleistungenZeiten)"
        /// <summary>
        /// Returns a fixed success or error string and never throws to the caller. If
        /// sExtraleistungen is empty or whitespace, nothing is deleted and success is still
        /// returned. The texts and times strings are optional and are only read row by row.
        /// </summary>
        public string Update_Extraleistungen(string sHotelId, string sExtraleistungen, string sExtraleistungenTexte, string sExtraleistungenZeiten)
        {
            // Single helper used for all field access, number and boolean conversion and error
            // reporting in this call.
            Functions cFunctions = new Functions();

            // Deletions and inserts made before an exception are not undone in this method; the
            // catch block only logs and reports.
            try
            {

                #region Extraleistungen
                if (!string.IsNullOrWhiteSpace(sExtraleistungen))
                {
                    IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDatenFunctions oExtraleistungDatenFunctions = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDatenFunctions();

                    #region DELETE Extraleistungen
                    // All existing extras of the hotel are removed first, so the rows below
                    // replace them instead of being merged with them.
                    foreach (Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten iExtraleistungDaten in oExtraleistungDatenFunctions.Get_Extraleistungen(sHotelId))
                    {
                        oExtraleistungDatenFunctions.Delete_Extraleistung(iExtraleistungDaten, "", "Update");
                    }
                    #endregion

                    string[] arrExtraleistungen;
                    arrExtraleistungen = sExtraleistungen.Split('\n');
                    // A string with a single line, or with no newline at all, is treated as having
                    // no data rows; only the deletions above take effect.
                    if (arrExtraleistungen.Length > 1)
                    {

                        int iStartzeile = 0;
                        // Field 7 of the first line gives the number of header lines to skip; with
                        // a value of 2, data starts at row 3. In data rows the same field 7 is
                        // read as the pricing mode.
                        iStartzeile = cFunctions.Get_Integer(cFunctions.Get_Daten(cFunctions.Get_Daten(arrExtraleistungen, 0).Split(','), 7));

                        // iCounter is the absolute line number. It also selects the matching lines
                        // of the texts and times strings and builds the mapping code.
                        for (int iCounter = (iStartzeile + 1); iCounter < arrExtraleistungen.Length; iCounter++)
                        {
                            if (cFunctions.Get_Daten(arrExtraleistungen, iCounter) != "")
                            {
                                string[] arrExtraleistung = cFunctions.Get_Daten(arrExtraleistungen, iCounter).Split(',');

                                if (arrExtraleistung.Length > 1)
                                {
                                    // Rows are skipped unless fields 1 and 2 (the German and
                                    // English names) are both non-empty. A skipped row still
                                    // leaves a gap in iSortierung and sMapping, because both are
                                    // computed from iCounter.
                                    if (cFunctions.Get_Daten(arrExtraleistung, 1) != "" && cFunctions.Get_Daten(arrExtraleistung, 2) != "")
                                    {
                                        #region Allgemein
                                        // Stays true unless a time line sets gilt_immer to false.
                                        // It decides below whether every day up to the end of the
                                        // year two years ahead is switched on.
                                        bool bImmer = true;

                                        // The record is fetched with Guid.Empty and later passed
                                        // to Insert_Extraleistung, so each accepted row produces
                                        // one inserted record.
                                        Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten oExtra = oExtraleistungDatenFunctions.Get_Extraleistung(Guid.Empty, "", sHotelId, "Update");
                                        oExtra.iMaxAnzahl = cFunctions.Get_Integer(cFunctions.Get_Daten(arrExtraleistung, 8));
                                        // Sort order counts from 1 at the first data row; with
                                        // iStartzeile 0 and iCounter 1 it is 1, and with
                                        // iStartzeile 2 and iCounter 5 it is 3.
                                        oExtra.iSortierung = iCounter - iStartzeile;
                                        oExtra.sBezDe = cFunctions.Get_Daten(arrExtraleistung, 1);
                                        oExtra.sBezEn = cFunctions.Get_Daten(arrExtraleistung, 2);
                                        oExtra.sMapping = (500 + iCounter).ToString();
                                        oExtra.dPreis = cFunctions.Get_Double(cFunctions.Get_Daten(arrExtraleistung, 3), false);
                                        // Field 7 selects the pricing: 0 per room, 1 per room per
                                        // day, 2 per person, 3 per person per day. Any other
                                        // number leaves the value the object had when it was
                                        // fetched.
                                        switch (cFunctions.Get_Integer(cFunctions.Get_Daten(arrExtraleistung, 7)))
                                        {
                                            case 0:
                                                oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
                                                break;
                                            case 1:
                                                oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag;
                                                break;
                                            case 2:
                                                oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson;
                                                break;
                                            case 3:
                                                oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag;
                                                break;
                                        }
                                        #endregion

                                        #region Beschreibung
                                        if (!string.IsNullOrWhiteSpace(sExtraleistungenTexte))
                                        {
                                            string[] arrBeschreibung = sExtraleistungenTexte.Split('\n');

                                            // The description for line iCounter is taken from line
                                            // iCounter - 1 of the texts string, and only when that
                                            // string has more than iCounter lines.
                                            if (arrBeschreibung.Length > iCounter)
                                            {
                                                // The part after the first ';' is split on '|' into
                                                // key=value settings, one key per language. A line
                                                // without ';' throws here, which ends the whole call
                                                // in the catch block.
                                                oExtra.sBesDe = cFunctions.Get_EinstellungWert(arrBeschreibung[iCounter - 1].Split(';')[1].Split('|'), "text_d=");
                                                oExtra.sBesEn = cFunctions.Get_EinstellungWert(arrBeschreibung[iCounter - 1].Split(';')[1].Split('|'), "text_e=");
                                                oExtra.sBesFr = cFunctions.Get_EinstellungWert(arrBeschreibung[iCounter - 1].Split(';')[1].Split('|'), "text_f=");
                                                oExtra.sBesIt = cFunctions.Get_EinstellungWert(arrBeschreibung[iCounter - 1].Split(';')[1].Split('|'), "text_i=");
                                                oExtra.sBesNl = cFunctions.Get_EinstellungWert(arrBeschreibung[iCounter - 1].Split(';')[1].Split('|'), "text_h=");
                                                oExtra.sBesEs = cFunctions.Get_EinstellungWert(arrBeschreibung[iCounter - 1].Split(';')[1].Split('|'), "text_s=");
                                            }
                                        }
                                        #endregion

                                        #region Max Länge überprüfen
                                        // Names longer than 80 characters are cut to 80. If no
                                        // description was supplied, the full name is first copied
                                        // into the description so no text is lost. For example, a
                                        // 100-character German name with an empty sBesDe gives a
                                        // 100-character sBesDe and an 80-character sBezDe. Only
                                        // the German and English names are checked.
                                        if (oExtra.sBezDe.Length > 80)
                                        {
                                            if (oExtra.sBesDe == "")
                                            {
                                                oExtra.sBesDe = oExtra.sBezDe;
                                            }
                                            oExtra.sBezDe = oExtra.sBezDe.Substring(0, 80);
                                        }
                                        if (oExtra.sBezEn.Length > 80)
                                        {
                                            if (oExtra.sBesEn == "")
                                            {
                                                oExtra.sBesEn = oExtra.sBezEn;
                                            }
                                            oExtra.sBezEn = oExtra.sBezEn.Substring(0, 80);
                                        }
                                        #endregion

                                        #region Verfügbarkeitszeiten

                                        #region Verfügbarkeitszeiten Definieren
                                        // The times string uses the same offset as the
                                        // descriptions: line iCounter reads line iCounter - 1 and
                                        // needs more than iCounter lines. Without L_Z or without
                                        // time data, bImmer stays true.
                                        if (oExtra.L_Z != null && !string.IsNullOrWhiteSpace(sExtraleistungenZeiten))
                                        {
                                            string[] arrZeiten = sExtraleistungenZeiten.Split('\n');
                                            if (arrZeiten.Length > iCounter)
                                            {
                                                string[] arrZeit = cFunctions.Get_Daten(arrZeiten, iCounter - 1).Split(';');
                                                if (arrZeit.Length > 1 && cFunctions.Get_Daten(arrZeit, 1) != "")
                                                {
                                                    // If gilt_immer converts to false, up to five
                                                    // explicit ranges replace the always-on default. If
                                                    // none of those ranges is complete, no day is
                                                    // switched on for this record.
                                                    if (!cFunctions.Get_Boolean(cFunctions.Get_EinstellungWert(arrZeit[1].Split('|'), "gilt_immer")))
                                                    {
                                                        bImmer = false;

                                                        int iJahr;
                                                        DateTime datTemp;

                                                        string sTag1;
                                                        string sTag2;
                                                        string sMonat1;
                                                        string sMonat2;
                                                        string sJahr1;
                                                        string sJahr2;

                                                        DateTime datVon;
                                                        DateTime datBis;

                                                        // Ranges are numbered 1 to 5. A range is used only
                                                        // when all six of its day, month and year parts are
                                                        // non-empty.
                                                        for (int iCounter1 = 1; iCounter1 <= 5; iCounter1++)
                                                        {
                                                            sTag1 = cFunctions.Get_EinstellungWert(arrZeit[1].Split('|'), "baustein_gilt_von_tt" + iCounter1.ToString());
                                                            sTag2 = cFunctions.Get_EinstellungWert(arrZeit[1].Split('|'), "baustein_gilt_bis_tt" + iCounter1.ToString());
                                                            sMonat1 = cFunctions.Get_EinstellungWert(arrZeit[1].Split('|'), "baustein_gilt_von_mm" + iCounter1.ToString());
                                                            sMonat2 = cFunctions.Get_EinstellungWert(arrZeit[1].Split('|'), "baustein_gilt_bis_mm" + iCounter1.ToString());
                                                            sJahr1 = cFunctions.Get_EinstellungWert(arrZeit[1].Split('|'), "baustein_gilt_von_jj" + iCounter1.ToString());
                                                            sJahr2 = cFunctions.Get_EinstellungWert(arrZeit[1].Split('|'), "baustein_gilt_bis_jj" + iCounter1.ToString());

                                                            if (!string.IsNullOrWhiteSpace(sTag1) && !string.IsNullOrWhiteSpace(sTag2) && !string.IsNullOrWhiteSpace(sMonat1) && !string.IsNullOrWhiteSpace(sMonat2) && !string.IsNullOrWhiteSpace(sJahr1) && !string.IsNullOrWhiteSpace(sJahr2))
                                                            {
                                                                // Parts that do not form a valid date make the
                                                                // DateTime constructor throw, which sends the whole
                                                                // call to the catch block.
                                                                datVon = new DateTime(cFunctions.Get_Integer(sJahr1), cFunctions.Get_Integer(sMonat1), cFunctions.Get_Integer(sTag1));
                                                                datBis = new DateTime(cFunctions.Get_Integer(sJahr2), cFunctions.Get_Integer(sMonat2), cFunctions.Get_Integer(sTag2));

                                                                // Each range is clamped so it starts no earlier than
                                                                // today. It also ends no later than 31 December of
                                                                // the year two years ahead, for example the end of
                                                                // 2027 when today is in 2025.
                                                                if (datVon.Date < System.DateTime.Now.Date)
                                                                {
                                                                    datVon = System.DateTime.Now;
                                                                }

                                                                if (datBis.Date > new DateTime(System.DateTime.Now.AddYears(2).Year, 12, 31).Date)
                                                                {
                                                                    datBis = new DateTime(System.DateTime.Now.AddYears(2).Year, 12, 31);
                                                                }

                                                                // A range that ended before today fails this check
                                                                // and is ignored. So does a range starting after the
                                                                // two-year limit.
                                                                if (datVon.Year <= System.DateTime.Now.AddYears(2).Year && datBis.Date >= System.DateTime.Now.Date)
                                                                {
                                                                    // Years run over the unclamped input years. For each
                                                                    // year that has a Zulassen entry, the whole clamped
                                                                    // range is walked.
                                                                    for (iJahr = cFunctions.Get_Integer(sJahr1); iJahr <= cFunctions.Get_Integer(sJahr2); iJahr++)
                                                                    {
                                                                        Zulassen iZulassen = oExtra.L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                                                        if (iZulassen != null)
                                                                        {
                                                                            for (datTemp = datVon.Date; datTemp <= datBis.Date; datTemp = datTemp.AddDays(1))
                                                                            {
                                                                                // Only days that exist in that year's L_A list are
                                                                                // found. They are switched on and never switched
                                                                                // off, so overlapping ranges simply add up.
                                                                                Aktiv iAktiv = iZulassen.L_A.FirstOrDefault(o => o.Datum.Date == datTemp.Date);
                                                                                if (iAktiv != null)
                                                                                {
                                                                                    iAktiv.bAktiv = true;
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
                                        #endregion

                                        #region Immer - Aktiv
                                        // Without restricting time data, every day from today to
                                        // 31 December two years ahead is switched on, year by
                                        // year.
                                        if (bImmer)
                                        {
                                            int iJahr;
                                            DateTime datTemp;

                                            DateTime datVon;
                                            DateTime datBis;

                                            for (iJahr = System.DateTime.Now.Year; iJahr <= System.DateTime.Now.AddYears(2).Year; iJahr++)
                                            {
                                                datVon = new DateTime(iJahr, 1, 1);
                                                // The current year starts today rather than on 1
                                                // January, so past days keep their flag.
                                                if (iJahr == System.DateTime.Now.Year)
                                                {
                                                    datVon = System.DateTime.Now;
                                                }
                                                datBis = new DateTime(iJahr, 12, 31);

                                                // Years without a matching Zulassen entry in L_Z are
                                                // skipped without error.
                                                Zulassen iZulassen = oExtra.L_Z.FirstOrDefault(o => o.iJahr == iJahr);
                                                if (iZulassen != null)
                                                {
                                                    for (datTemp = datVon.Date; datTemp <= datBis.Date; datTemp = datTemp.AddDays(1))
                                                    {
                                                        Aktiv iAktiv = iZulassen.L_A.FirstOrDefault(o => o.Datum.Date == datTemp.Date);
                                                        if (iAktiv != null)
                                                        {
                                                            iAktiv.bAktiv = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        #endregion

                                        #endregion

                                        // Inserted only after names, descriptions and day flags
                                        // are all set; the third argument is false for every row.
                                        oExtraleistungDatenFunctions.Insert_Extraleistung(oExtra, "Update", false);
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion

                // Also returned when sExtraleistungen was empty or contained only one line.
                return "Update_Extraleistungen erfolgreich";
            }
            catch (Exception ex)
            {
                // The hotel id, class name, method name, message and stack trace go to both
                // Write_ProtokollFehler and Write_EmailFehler before a fixed error string is
                // returned.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_Extraleistungen, bitte Daten überprüfen!";
            }
        }
        #endregion
    }
}
