/*
 * Rebuilds a hotel's arrangement (package) records from flat text sent to the webservice. The
 * import first deletes every existing arrangement for the hotel, then parses sArrangement line by
 * line. Each line is read in the V3 format (comma fields, semicolon sections, pipe-separated keys)
 * or the V2 format (pipe fields, ampersand-separated keys). For each usable line it fills an
 * ArrangementDaten record and a price list obtained from ArrangementPreiseFunctions, walking every
 * day of each season period. It then saves the prices, adds texts and enabled extra services from
 * two parallel text blocks, and inserts the record. Check_Wochenende supplies the weekday
 * surcharge test used by the V2 pricing.
 */
using System;
using IxneDex.BusinessLayer.Admin.Arrangements;
using System.Linq;
using IxneDex.BusinessLayer.Webservice.Konfiguration;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    /// <summary>
    /// Declares no fields. Every call creates its own helper objects, so nothing carries over from
    /// one import to the next on the same instance.
    /// </summary>
    public class ArrangementFunctions
    {
        public ArrangementFunctions() { }

        /// <summary>
        /// Replaces all arrangements of hotel sHotelId with those parsed from sArrangement and
        /// returns a status string instead of throwing. Kategorie_Ids is positional: slot 0 is
        /// category 1 in the V2 keys and category "01" in the V3 keys. sArrangementTexte and
        /// sExtraleistungen are newline-separated blocks; text line i belongs to arrangement line
        /// i, and extra-service lines are addressed by number from each arrangement's exception
        /// field.
        /// </summary>
        public string Update_Arrangement(Guid[] Kategorie_Ids, string sHotelId, string sVersion, string sArrangement, string sArrangementTexte, string sExtraleistungen)
        {
            // One shared helper parses fields, converts values and reports errors in the catch
            // block, so it is created outside the try.
            Functions Functions_Temp = new Functions();

            // Any exception in parsing, date construction or persistence ends the whole import at
            // that point and is turned into the error string below.
            try
            {
                // If sArrangement is null, Trim throws here, and the catch block turns that into
                // the error return rather than a crash.
                if (sArrangement.Trim() != null)
                {
                    // Loads and inserts the arrangement records; its Get_Arrangement result is the
                    // object that every branch below fills in.
                    ArrangementDatenFunctions ArrangementDatenFunctions_Temp = new ArrangementDatenFunctions();
                    // Provides the per-arrangement price list skeleton and persists it through
                    // Update_Preise.
                    ArrangementPreiseFunctions ArrangementPreiseFunctions_Temp = new ArrangementPreiseFunctions();

                    #region --- Alle Arrangements löschen ---

                    // Deletion runs before any parsing. An exception on a later line therefore
                    // leaves the hotel with only the arrangements inserted before that line, and
                    // an empty input leaves it with none.
                    foreach (ArrangementDaten ArrangementDaten_Temp in ArrangementDatenFunctions_Temp.Get_Arrangementliste(sHotelId))
                    {
                        // Each existing record is passed back with an empty second argument and
                        // the "Update" mode string used for all persistence calls in this method.
                        ArrangementDatenFunctions_Temp.Delete_Arrangement(ArrangementDaten_Temp, "", "Update");
                    }

                    #endregion

                    // One arrangement per line. The index i of each line is reused as sort order,
                    // mapping suffix and the index into the text block, so blank lines still
                    // consume an index.
                    string[] sArrangements = sArrangement.Split('\n');

                    // Lines are handled strictly in order; each iteration is independent except
                    // for the shared helper objects.
                    for (int i = 0; i < sArrangements.Length; i++)
                    {
                        // Blank entries are skipped but do not renumber later lines, so the text
                        // line for arrangement i stays aligned.
                        if (Functions_Temp.Get_Daten(sArrangements, i) != "")
                        {
                            // Set only when a line has both a German and an English name; it gates
                            // the texts, extra services and the final insert, so incomplete lines
                            // produce no record.
                            bool bAdd = false;
                            // Holds the exception field of the line: a run of two-character
                            // numbers that select entries from sExtraleistungen.
                            string sAusnahme = "";

                            // A record is fetched with an empty Guid and the hotel id. Its Id ties
                            // the price list created below to this arrangement, so it must exist
                            // before Get_LeerePreisliste is called.
                            ArrangementDaten ArrangementDaten_Temp = ArrangementDatenFunctions_Temp.Get_Arrangement(Guid.Empty, "", sHotelId, "Update");

                            // Only a trimmed, case-insensitive "V3" selects the V3 parser; any
                            // other value, including an empty string, falls through to V2. A null
                            // sVersion throws here and ends in the catch block.
                            if (sVersion.Trim().ToUpper() == "V3")
                            {
                                #region --- V3 ---

                                // A V3 line is comma-separated: field 1 carries the settings,
                                // field 2 the extra-service exception codes.
                                string[] sArrangementDetail = Functions_Temp.Get_Daten(sArrangements, i).Split(',');

                                // Lines without a settings field are ignored, and bAdd stays false
                                // for them.
                                if (sArrangementDetail.Length > 1)
                                {
                                    // Read before the name checks, but only used later if bAdd
                                    // becomes true.
                                    sAusnahme = Functions_Temp.Get_Daten(sArrangementDetail, 2);

                                    // The settings field has semicolon sections, each a pipe list
                                    // of keys: section 0 holds general values (aktiv, names,
                                    // sale_partner), 1 the period dates, 2 the base (PP) prices, 3
                                    // the extension-night (VN) prices and 4 the package settings
                                    // (nights, arrival days, price mode, calendars).
                                    string[] sArrangementDetail2 = Functions_Temp.Get_Daten(sArrangementDetail, 1).Split(';');

                                    // Requires at least two sections before any section is read.
                                    if (sArrangementDetail2.Length > 1)
                                    {
                                        // An empty "aktiv" value skips the whole line. A present
                                        // but false value still imports the arrangement, only
                                        // marked inactive through bAktiv below.
                                        if (Functions_Temp.Get_EinstellungWert(sArrangementDetail2[0].Split('|'), "aktiv") != "")
                                        {
                                            // German display name; it also serves as the key that
                                            // finds this arrangement's entry inside the price
                                            // list.
                                            string sNameProgramm = Functions_Temp.Get_EinstellungWert(sArrangementDetail2[0].Split('|'), "prog_name");
                                            string sNameProgrammEn = Functions_Temp.Get_EinstellungWert(sArrangementDetail2[0].Split('|'), "prog_name_e");

                                            // Both names must be non-blank; otherwise the line is
                                            // dropped without a record or prices.
                                            if (!string.IsNullOrWhiteSpace(sNameProgramm) && !string.IsNullOrWhiteSpace(sNameProgrammEn))
                                            {
                                                // V3 always passes 4 as the person count, matching
                                                // the fixed iMax below and the four PP/VN person
                                                // slots read later.
                                                Preislisten Preislisten_Temp = ArrangementPreiseFunctions_Temp.Get_LeerePreisliste(sHotelId, Functions_Temp.Get_EinstellungWert(sArrangementDetail2[0].Split('|'), "prog_name").Trim(), 4, ArrangementDaten_Temp.Id);

                                                // Marks the line for texts, extra services and the
                                                // insert, even if no period later yields prices.
                                                bAdd = true;

                                                #region --- Parameter ---

                                                // Active state comes from the same "aktiv" value
                                                // that gated this branch.
                                                ArrangementDaten_Temp.bAktiv = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[0].Split('|'), "aktiv"));

                                                // The same "add_nights" value is used twice: here as
                                                // a flag and, further down, as a night count when it
                                                // is neither J nor N.
                                                ArrangementDaten_Temp.bVerlaengerbar = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "add_nights"));

                                                // The "sale_partner" value is stored in bOffen.
                                                ArrangementDaten_Temp.bOffen = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[0].Split('|'), "sale_partner"));

                                                // V3 has no room-price mode, so every V3 arrangement
                                                // is priced per person.
                                                ArrangementDaten_Temp.enumPreisArt = ArrangementDaten.EnumPreisArt.ProPerson;

                                                // Number of nights included in the package, taken
                                                // from section 4.
                                                ArrangementDaten_Temp.iAnzNaechte = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "package_nights"));
                                                // Default extension limit, kept whenever
                                                // "add_nights" is J or N.
                                                ArrangementDaten_Temp.iAnzVerlaengerung = 99;

                                                // Occupancy is fixed in V3: at most four, at least
                                                // one and by default one person, matching the four
                                                // person price slots.
                                                ArrangementDaten_Temp.iMax = 4;
                                                ArrangementDaten_Temp.iMin = 1;
                                                ArrangementDaten_Temp.iStd = 1;
                                                // Sort order follows the input line position, blank
                                                // lines included.
                                                ArrangementDaten_Temp.iSortierung = i;

                                                ArrangementDaten_Temp.sBezDe = sNameProgramm;
                                                ArrangementDaten_Temp.sBezEn = sNameProgrammEn;

                                                ArrangementDaten_Temp.sMapping = (900 + i).ToString();

                                                #endregion

                                                #region --- Anreisetage ---

                                                // Arrival days as one character per weekday,
                                                // starting with Monday.
                                                string sAnreisetage = Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "can_arrive");

                                                // Each length test keeps Substring in range. A
                                                // string of three characters sets only Monday to
                                                // Wednesday and leaves Thursday to Sunday at the
                                                // values the fetched record already had.
                                                if (sAnreisetage.Length > 0) { ArrangementDaten_Temp.bAnMo = Functions_Temp.Get_Boolean(sAnreisetage.Substring(0, 1)); };
                                                if (sAnreisetage.Length > 1) { ArrangementDaten_Temp.bAnDi = Functions_Temp.Get_Boolean(sAnreisetage.Substring(1, 1)); };
                                                if (sAnreisetage.Length > 2) { ArrangementDaten_Temp.bAnMi = Functions_Temp.Get_Boolean(sAnreisetage.Substring(2, 1)); };
                                                if (sAnreisetage.Length > 3) { ArrangementDaten_Temp.bAnDo = Functions_Temp.Get_Boolean(sAnreisetage.Substring(3, 1)); };
                                                if (sAnreisetage.Length > 4) { ArrangementDaten_Temp.bAnFr = Functions_Temp.Get_Boolean(sAnreisetage.Substring(4, 1)); };
                                                if (sAnreisetage.Length > 5) { ArrangementDaten_Temp.bAnSa = Functions_Temp.Get_Boolean(sAnreisetage.Substring(5, 1)); };
                                                // The seventh character is Sunday; characters past
                                                // the seventh are ignored.
                                                if (sAnreisetage.Length > 6) { ArrangementDaten_Temp.bAnSo = Functions_Temp.Get_Boolean(sAnreisetage.Substring(6, 1)); };

                                                #endregion

                                                #region --- Verlängerungsnächte ---

                                                // J or N (trimmed, any case) means a yes/no answer
                                                // only. Any other value is taken as the maximum
                                                // number of extension nights.
                                                if (Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "add_nights").Trim().ToUpper() != "J" && Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "add_nights").Trim().ToUpper() != "N")
                                                {
                                                    // For "add_nights" = "3" the limit becomes 3 instead
                                                    // of the default 99.
                                                    ArrangementDaten_Temp.iAnzVerlaengerung = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "add_nights"));
                                                }

                                                #endregion

                                                #region --- Saisons & Zeiträume ---

                                                // Without the record's per-year availability list
                                                // the whole season, availability and price block is
                                                // skipped, and no prices are saved for the line.
                                                if (ArrangementDaten_Temp.L_Z != null)
                                                {
                                                    // One season with one period is the whole-year mode
                                                    // handled below; it stays in force for any price
                                                    // mode the switch does not recognise.
                                                    int iMaxSaison = 1;
                                                    int iMaxZeit = 1;

                                                    #region --- Saisons ---

                                                    // The "preisverwaltung" setting chooses the grid of
                                                    // up to 5 seasons by 3, 5, 7 or 9 periods; the grid
                                                    // sets which date and price keys are read.
                                                    switch (Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "preisverwaltung").Trim().ToUpper())
                                                    {
                                                        // For example, "saisons-3" (case-insensitive after
                                                        // trimming) reads periods 1 to 3 for each of seasons
                                                        // 1 to 5, which is 15 date ranges.
                                                        case "SAISONS-3":
                                                            iMaxSaison = 5;
                                                            iMaxZeit = 3;
                                                            break;
                                                        case "SAISONS-5":
                                                            iMaxSaison = 5;
                                                            iMaxZeit = 5;
                                                            break;
                                                        case "SAISONS-7":
                                                            iMaxSaison = 5;
                                                            iMaxZeit = 7;
                                                            break;
                                                        case "SAISONS-9":
                                                            iMaxSaison = 5;
                                                            iMaxZeit = 9;
                                                            break;
                                                    }

                                                    // Season numbers run from 1 and appear in every date
                                                    // and price key, so the season count must match the
                                                    // keys sent in the input.
                                                    for (int iSaison = 1; iSaison <= iMaxSaison; iSaison++)
                                                    {
                                                        #endregion

                                                        #region --- Zeitraum ---

                                                        // Each period of a season has its own date range;
                                                        // all periods of a season share that season's
                                                        // prices.
                                                        for (int iZeitraum = 1; iZeitraum <= iMaxZeit; iZeitraum++)
                                                        {

                                                            // Keys concatenate period then season. Period 2 of
                                                            // season 3 gives "von_tt23". Both numbers stay
                                                            // single digits because the grid never exceeds 9
                                                            // periods or 5 seasons.
                                                            int iCTA = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[1].Split('|'), "von_tt" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                            int iCTD = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[1].Split('|'), "bis_tt" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                            int iVon = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[1].Split('|'), "von_mm" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                            int iBis = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[1].Split('|'), "bis_mm" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                            int iStartJahr = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[1].Split('|'), "von_jj" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                            int iEndJahr = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail2[1].Split('|'), "bis_jj" + iZeitraum.ToString() + iSaison.ToString()).Trim());

                                                            // *** Es gibt nur eine SAISON 1 und einen ZEITRAUM 1 => ganzjährig ab dem aktuellen Jahr
                                                            if (iMaxSaison == 1 && iMaxZeit == 1)
                                                            {
                                                                // Whole-year mode ignores the date keys and uses
                                                                // January 1 of the current year through December 31
                                                                // two years ahead.
                                                                iCTA = 1;
                                                                iCTD = 31;
                                                                iVon = 1;
                                                                iBis = 12;
                                                                iStartJahr = System.DateTime.Now.Year;
                                                                // Together with the clamp below, this covers today
                                                                // through the end of the year after next.
                                                                iEndJahr = System.DateTime.Now.AddYears(2).Year;
                                                            }

                                                            #endregion

                                                            // Every date part must be positive; a period with
                                                            // any part at zero or below is skipped silently.
                                                            if (iCTA > 0 && iCTD > 0 && iVon > 0 && iBis > 0 && iStartJahr > 0 && iEndJahr > 0)
                                                            {
                                                                // The DateTime constructor throws for an impossible
                                                                // day such as 31 in month 4. That aborts the whole
                                                                // import through the catch block, after earlier
                                                                // lines have been inserted.
                                                                DateTime Start = new DateTime(iStartJahr, iVon, iCTA);
                                                                DateTime Ende = new DateTime(iEndJahr, iBis, iCTD);

                                                                // *** Start in die Vergangenheit?
                                                                if (Start.Date < System.DateTime.Now.Date)
                                                                {
                                                                    // A start in the past moves to now. The day loops
                                                                    // compare only .Date, so the time of day carried
                                                                    // here has no effect.
                                                                    Start = System.DateTime.Now;
                                                                }

                                                                // *** Ende zu weit in die Zukunft?
                                                                if (Ende.Date > new DateTime(System.DateTime.Now.AddYears(2).Year, 12, 31).Date)
                                                                {
                                                                    // End dates are capped at December 31 two years
                                                                    // ahead. A period is then used only if its start
                                                                    // year is within that limit and its end is not
                                                                    // before today, so a fully past period is skipped.
                                                                    // The price list is saved once per used period,
                                                                    // after all of its years.
                                                                    Ende = new DateTime(System.DateTime.Now.AddYears(2).Year, 12, 31);
                                                                }

                                                                // *** Start oder Ende zu weit in die Zukunft?
                                                                if (Start.Year <= System.DateTime.Now.AddYears(2).Year && Ende.Date >= System.DateTime.Now.Date)
                                                                {
                                                                    // *** PreisJahre durchlaufen
                                                                    for (int iJahr = iStartJahr; iJahr <= iEndJahr; iJahr++)
                                                                    {
                                                                        // *** Daten für das PreisJahr sammeln
                                                                        DateTime StartPreisJahr = Start; DateTime EndePreisJahr = Ende;

                                                                        // Covers the years from the entered start year to
                                                                        // the entered end year. The first year begins at
                                                                        // Start and the last ends at Ende, while the years
                                                                        // between use January 1 and December 31. In
                                                                        // whole-year mode this gives today to year end, then
                                                                        // two full years.
                                                                        if (iStartJahr != iEndJahr)
                                                                        {
                                                                            // For a year before the clamped Start,
                                                                            // StartPreisJahr is January 1 of that year while
                                                                            // Ende may lie in a later year. The walk then covers
                                                                            // the whole of that year.
                                                                            if (iJahr != iStartJahr) { StartPreisJahr = new DateTime(iJahr, 1, 1); };
                                                                            if (iJahr != iEndJahr) { EndePreisJahr = new DateTime(iJahr, 12, 31); };
                                                                        }

                                                                        // *** Anreise-Kalender ermitteln
                                                                        string sKalender = Functions_Temp.Get_EinstellungWert(sArrangementDetail2[4].Split('|'), "kalender" + iJahr.ToString()).Trim();

                                                                        // *** Zulassen für das jeweilige PreisJahr ermitteln
                                                                        Zulassen Zulassen_Temp = ArrangementDaten_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                                                        // *** Zulassen Jahr gefunden
                                                                        if (Zulassen_Temp != null)
                                                                        {
                                                                            // Availability is switched per year: the year's
                                                                            // entry in L_Z is looked up by iJahr, and its day
                                                                            // list L_A must exist.
                                                                            if (Zulassen_Temp.L_A != null)
                                                                            {
                                                                                // *** Zeitraum durchlaufen
                                                                                DateTime DateTime_Temp = StartPreisJahr.Date;
                                                                                // Walks one day at a time from the first to the last
                                                                                // day of this year's slice.
                                                                                while (DateTime_Temp <= EndePreisJahr.Date)
                                                                                {
                                                                                    #region --- Zulassen erfassen ---

                                                                                    // Only days that already have an entry in the year's
                                                                                    // list are touched; days without one are not added.
                                                                                    Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                    if (Aktiv_Temp != null)
                                                                                    {
                                                                                        // Every listed day in the period becomes available;
                                                                                        // nothing here sets days outside the period to
                                                                                        // inactive.
                                                                                        Aktiv_Temp.bAktiv = true;

                                                                                        // Only in whole-year mode, the calendar "kalender"
                                                                                        // plus the year can switch single days off. Each
                                                                                        // character stands for one day of the year, so the
                                                                                        // day with DayOfYear 32 reads index 31. A calendar
                                                                                        // too short for a day leaves that day active.
                                                                                        if (iMaxSaison == 1 && iMaxZeit == 1 && !string.IsNullOrWhiteSpace(sKalender) && sKalender.Trim().Length >= DateTime_Temp.DayOfYear && !Functions_Temp.Get_Boolean(sKalender.Substring(DateTime_Temp.DayOfYear - 1, 1)))
                                                                                        {
                                                                                            // A calendar character that Get_Boolean reads as
                                                                                            // false turns the day off again.
                                                                                            Aktiv_Temp.bAktiv = false;
                                                                                        }
                                                                                    }

                                                                                    #endregion

                                                                                    // *** nächsten Tag
                                                                                    DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                }
                                                                            }
                                                                        }

                                                                        // *** Preise für das jeweilige PreisJahr ermitteln
                                                                        Preisliste Preisliste_Temp = Preislisten_Temp.L_P.FirstOrDefault(o => o.iJahr == iJahr);

                                                                        // *** Preisliste Jahr gefunden
                                                                        if (Preisliste_Temp != null)
                                                                        {
                                                                            // Prices are kept per year in L_P. Each year's list
                                                                            // holds entries in L_PA that are found by their
                                                                            // name.
                                                                            if (Preisliste_Temp.L_PA != null)
                                                                            {
                                                                                // Matches the entry whose sBez equals the German
                                                                                // program name, comparing both values trimmed and
                                                                                // upper-cased.
                                                                                Preise Preise_Temp = Preisliste_Temp.L_PA.FirstOrDefault(o => o.sBez.Trim().ToUpper() == Functions_Temp.Get_EinstellungWert(sArrangementDetail2[0].Split('|'), "prog_name").Trim().ToUpper());

                                                                                // *** Preise Bezeichnung gefunden
                                                                                if (Preise_Temp != null)
                                                                                {
                                                                                    // Category prices sit in L_K and are matched by
                                                                                    // category Guid.
                                                                                    if (Preise_Temp.L_K != null)
                                                                                    {
                                                                                        // *** Kategorien durchlaufen
                                                                                        for (int iKategorie = 0; iKategorie < Kategorie_Ids.Length; iKategorie++)
                                                                                        {
                                                                                            // Empty Guid slots are skipped but still use their
                                                                                            // number, so slot 2 is always read with the price
                                                                                            // keys for category "03".
                                                                                            if (Kategorie_Ids[iKategorie] != Guid.Empty)
                                                                                            {
                                                                                                // A category that has no price entry in this
                                                                                                // arrangement is skipped.
                                                                                                ArrangementKategorie Kategorie_Temp = Preise_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorie]);

                                                                                                if (Kategorie_Temp != null)
                                                                                                {
                                                                                                    #region --- Grundpreise ---

                                                                                                    // Base prices per person count are in L_P, read from
                                                                                                    // section 2.
                                                                                                    if (Kategorie_Temp.L_P != null)
                                                                                                    {
                                                                                                        #region --- PPPreis´s ---

                                                                                                        // Always four person slots, matching the fixed V3
                                                                                                        // occupancy of 1 to 4.
                                                                                                        for (int iPerson = 1; iPerson <= 4; iPerson++)
                                                                                                        {
                                                                                                            // The key is PP + season + "_" + persons + a
                                                                                                            // two-digit category number. Season 2, three persons
                                                                                                            // and the first slot give "PP2_301"; format "00.##"
                                                                                                            // on an integer just pads to two digits.
                                                                                                            string sPreis = Functions_Temp.Get_EinstellungWert(sArrangementDetail2[2].Split('|'), "PP" + iSaison.ToString() + "_" + iPerson.ToString() + (iKategorie + 1).ToString("00.##")).Trim();

                                                                                                            // Values that Check_Decimal rejects leave the stored
                                                                                                            // price as it was, so an empty price field does not
                                                                                                            // set a zero.
                                                                                                            if (Functions_Temp.Check_Decimal(sPreis))
                                                                                                            {
                                                                                                                // The entry is found by its person count iAnz.
                                                                                                                Person Person_Temp = Kategorie_Temp.L_P.FirstOrDefault(o => o.iAnz == iPerson);

                                                                                                                if (Person_Temp != null)
                                                                                                                {
                                                                                                                    if (Person_Temp.L_PD != null)
                                                                                                                    {
                                                                                                                        // *** Zeitraum durchlaufen
                                                                                                                        DateTime DateTime_Temp = Start.Date;
                                                                                                                        // Unlike the availability walk, prices cover the
                                                                                                                        // full Start to Ende range on every year pass. Only
                                                                                                                        // dates present in this year's L_PD get a value.
                                                                                                                        while (DateTime_Temp <= Ende.Date)
                                                                                                                        {
                                                                                                                            PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                                            if (PreisDatum_Temp != null)
                                                                                                                            {
                                                                                                                                // Parsed as a decimal using "." for decimals with no
                                                                                                                                // sign or thousands separators, then stored as
                                                                                                                                // double: "89.50" becomes 89.5.
                                                                                                                                PreisDatum_Temp.dPreis = Convert.ToDouble(decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));
                                                                                                                            }

                                                                                                                            // *** nächsten Tag
                                                                                                                            DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }

                                                                                                        #endregion
                                                                                                    }

                                                                                                    // Extension-night prices go into L_PV and use
                                                                                                    // section 3 with the same key layout.
                                                                                                    if (Kategorie_Temp.L_PV != null)
                                                                                                    {
                                                                                                        #region --- VNPreis´s ---

                                                                                                        for (int iPerson = 1; iPerson <= 4; iPerson++)
                                                                                                        {
                                                                                                            // Same pattern with the prefix VN: season 1, two
                                                                                                            // persons and the first slot give "VN1_201".
                                                                                                            string sPreis = Functions_Temp.Get_EinstellungWert(sArrangementDetail2[3].Split('|'), "VN" + iSaison.ToString() + "_" + iPerson.ToString() + (iKategorie + 1).ToString("00.##")).Trim();

                                                                                                            if (Functions_Temp.Check_Decimal(sPreis))
                                                                                                            {
                                                                                                                Person Person_Temp = Kategorie_Temp.L_PV.FirstOrDefault(o => o.iAnz == iPerson);

                                                                                                                if (Person_Temp != null)
                                                                                                                {
                                                                                                                    if (Person_Temp.L_PD != null)
                                                                                                                    {
                                                                                                                        // *** Zeitraum durchlaufen
                                                                                                                        DateTime DateTime_Temp = Start.Date;
                                                                                                                        while (DateTime_Temp <= Ende.Date)
                                                                                                                        {
                                                                                                                            PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                                            if (PreisDatum_Temp != null)
                                                                                                                            {
                                                                                                                                // Each listed day receives the same flat value; V3
                                                                                                                                // applies no weekend surcharge and no per-person
                                                                                                                                // multiplication.
                                                                                                                                PreisDatum_Temp.dPreis = Convert.ToDouble(decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));
                                                                                                                            }

                                                                                                                            // *** nächsten Tag
                                                                                                                            DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }

                                                                                                        #endregion
                                                                                                    }

                                                                                                    #endregion

                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    // *** Preisliste speichern
                                                                    ArrangementPreiseFunctions_Temp.Update_Preise(Preislisten_Temp, sHotelId, "Update");

                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                #endregion
                                            }
                                        }
                                    }
                                }

                                #endregion
                            }
                            else
                            {
                                #region --- V2 ---

                                // A V2 line is pipe-separated: field 1 holds all settings as an
                                // ampersand list of keys, field 2 the extra-service exception
                                // codes.
                                string[] sArrangementDetail = Functions_Temp.Get_Daten(sArrangements, i).Split('|');

                                // A line with an empty or missing settings field is skipped.
                                if (sArrangementDetail.Length > 1 && Functions_Temp.Get_Daten(sArrangementDetail, 1) != "")
                                {
                                    // German name; as in V3, it also selects the arrangement's
                                    // entry in the price list.
                                    string sNameProgramm = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "prog_name");
                                    string sNameProgrammEn = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "prog_name_e");

                                    // Both names are required before anything is stored for the
                                    // line.
                                    if (!string.IsNullOrWhiteSpace(sNameProgramm) && !string.IsNullOrWhiteSpace(sNameProgrammEn))
                                    {
                                        // *** Werte vorbereiten
                                        bAdd = true;
                                        // Exception codes are read only for lines that will be
                                        // added.
                                        sAusnahme = Functions_Temp.Get_Daten(sArrangementDetail, 2);

                                        // Weekend surcharge flags per weekday, with key suffixes 1
                                        // for Monday to 7 for Sunday. Check_Wochenende turns them
                                        // into a test for a given date.
                                        bool bWochenendeMontag = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "we_aufpreis_1"));
                                        bool bWochenendeDienstag = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "we_aufpreis_2"));
                                        bool bWochenendeMittwoch = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "we_aufpreis_3"));
                                        bool bWochenendeDonnerstag = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "we_aufpreis_4"));
                                        bool bWochenendeFreitag = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "we_aufpreis_5"));
                                        bool bWochenendeSamstag = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "we_aufpreis_6"));
                                        bool bWochenendeSonntag = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "we_aufpreis_7"));

                                        // Start values for the search: 99 for the minimum and 0
                                        // for the maximum. If no category gives a positive value
                                        // they stay, and the person loops from 99 to 0 write no
                                        // prices.
                                        int iMin = 99;
                                        int iMax = 0;

                                        // Scans min_pax and max_pax for every category number.
                                        // With min_pax1 = 2, min_pax2 = 1, max_pax1 = 3 and
                                        // max_pax2 = 4, the result is iMin 1 and iMax 4.
                                        for (int j = 1; j <= Kategorie_Ids.Length; j++)
                                        {
                                            // Zero or negative minimums are ignored, so a category
                                            // without the key cannot pull iMin down to 0.
                                            if (iMin > Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "min_pax" + j.ToString())) && Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "min_pax" + j.ToString())) > 0)
                                            {
                                                iMin = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "min_pax" + j.ToString()));
                                            }

                                            // The largest positive max_pax across all categories
                                            // becomes the arrangement's maximum.
                                            if (iMax < Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "max_pax" + j.ToString())) && Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "max_pax" + j.ToString())) > 0)
                                            {
                                                iMax = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "max_pax" + j.ToString()));
                                            }

                                            int iMaxPaxTemp = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "max_pax" + j.ToString()));
                                        }

                                        // The price list is sized with the iMax found above. It
                                        // needs the record's Id, so it is created after the record
                                        // was fetched.
                                        Preislisten Preislisten_Temp = ArrangementPreiseFunctions_Temp.Get_LeerePreisliste(sHotelId, Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "prog_name").Trim(), iMax, ArrangementDaten_Temp.Id);

                                        #region --- Parameter ---

                                        // Unlike V3, the "aktiv" value does not gate the line; it
                                        // only sets the flag.
                                        ArrangementDaten_Temp.bAktiv = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "aktiv"));

                                        // Arrival weekdays use the keys kann_1 for Monday to
                                        // kann_7 for Sunday.
                                        ArrangementDaten_Temp.bAnMo = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kann_1"));
                                        ArrangementDaten_Temp.bAnDi = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kann_2"));
                                        ArrangementDaten_Temp.bAnMi = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kann_3"));
                                        ArrangementDaten_Temp.bAnDo = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kann_4"));
                                        ArrangementDaten_Temp.bAnFr = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kann_5"));
                                        ArrangementDaten_Temp.bAnSa = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kann_6"));
                                        ArrangementDaten_Temp.bAnSo = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kann_7"));

                                        // The "verlaengerung" flag; a numeric value below also
                                        // forces it to true.
                                        ArrangementDaten_Temp.bVerlaengerbar = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "verlaengerung"));

                                        ArrangementDaten_Temp.bOffen = Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "sale_partner"));

                                        ArrangementDaten_Temp.enumPreisArt = ArrangementDaten.EnumPreisArt.ProPerson;

                                        // Included nights come from "inkl_nts".
                                        ArrangementDaten_Temp.iAnzNaechte = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "inkl_nts"));
                                        // Default extension limit, kept when "verlaengerung" is J
                                        // or N.
                                        ArrangementDaten_Temp.iAnzVerlaengerung = 99;

                                        // The occupancy range is the one found across all
                                        // categories, and the default occupancy equals the
                                        // minimum.
                                        ArrangementDaten_Temp.iMax = iMax;
                                        ArrangementDaten_Temp.iMin = iMin;
                                        ArrangementDaten_Temp.iStd = iMin;
                                        // Sort order follows the input line position, as in V3.
                                        ArrangementDaten_Temp.iSortierung = i;

                                        ArrangementDaten_Temp.sBezDe = sNameProgramm;
                                        ArrangementDaten_Temp.sBezEn = sNameProgrammEn;

                                        // Any value other than PPP, including a missing key,
                                        // switches the arrangement to per-room pricing; the
                                        // default set above is per person.
                                        if (Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "zimmerpreis_art" + i.ToString()).Trim().ToUpper() != "PPP")
                                        {
                                            ArrangementDaten_Temp.enumPreisArt = ArrangementDaten.EnumPreisArt.ProZimmer;
                                        }

                                        // Same rule as V3: J or N is a plain answer, anything else
                                        // is a night count.
                                        if (Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "verlaengerung").Trim().ToUpper() != "J" && Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "verlaengerung").Trim().ToUpper() != "N")
                                        {
                                            // For "verlaengerung" = "5" the limit becomes 5.
                                            ArrangementDaten_Temp.iAnzVerlaengerung = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "verlaengerung"));
                                            // A numeric value always enables extension, whatever
                                            // Get_Boolean made of it above.
                                            ArrangementDaten_Temp.bVerlaengerbar = true;
                                        }

                                        #endregion

                                        // *** Saisondaten und Zeiträume durchlaufen
                                        int iMaxSaison = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "max_saison"));
                                        // The season and period counts come from the input itself
                                        // in V2, so a missing key gives no periods at all.
                                        int iMaxZeit = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "max_saison_zeit"));

                                        // Seasons are counted from 1, like the season digit in the
                                        // keys.
                                        for (int iSaison = 1; iSaison <= iMaxSaison; iSaison++)
                                        {
                                            // The upper bound is exclusive: with max_saison_zeit
                                            // 3, periods 1 and 2 are read.
                                            for (int iZeitraum = 1; iZeitraum < iMaxZeit; iZeitraum++)
                                            {
                                                // Same key layout as V3, period then season: period
                                                // 1 of season 2 gives "von_tt12".
                                                int iCTA = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "von_tt" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                int iCTD = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "bis_tt" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                int iVon = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "von_mm" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                int iBis = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "bis_mm" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                int iStartJahr = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "von_jj" + iZeitraum.ToString() + iSaison.ToString()).Trim());
                                                int iEndJahr = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "bis_jj" + iZeitraum.ToString() + iSaison.ToString()).Trim());

                                                // All six date parts must be positive, otherwise the
                                                // period is skipped.
                                                if (iCTA > 0 && iCTD > 0 && iVon > 0 && iBis > 0 && iStartJahr > 0 && iEndJahr > 0)
                                                {
                                                    // An impossible day or month makes the constructor
                                                    // throw and ends the whole import in the catch
                                                    // block.
                                                    DateTime Start = new DateTime(iStartJahr, iVon, iCTA);
                                                    DateTime Ende = new DateTime(iEndJahr, iBis, iCTD);

                                                    // *** Start in die Vergangenheit?
                                                    if (Start.Date < System.DateTime.Now.Date)
                                                    {
                                                        // A past start moves to now; the day walks use only
                                                        // the date part.
                                                        Start = System.DateTime.Now;
                                                    }

                                                    // *** Ende zu weit in die Zukunft?
                                                    if (Ende.Date > new DateTime(System.DateTime.Now.AddYears(2).Year, 12, 31).Date)
                                                    {
                                                        // Capped at December 31 two years ahead. The test
                                                        // that follows skips periods that end before today
                                                        // or start beyond that year. Unlike V3, the years
                                                        // are then counted from the clamped Start and Ende.
                                                        Ende = new DateTime(System.DateTime.Now.AddYears(2).Year, 12, 31);
                                                    }

                                                    // *** Start oder Ende zu weit in die Zukunft?
                                                    if (Start.Year <= System.DateTime.Now.AddYears(2).Year && Ende.Date >= System.DateTime.Now.Date)
                                                    {
                                                        // *** PreisJahre durchlaufen
                                                        for (int iJahr = Start.Year; iJahr <= Ende.Year; iJahr++)
                                                        {
                                                            #region --- Zulassen ---

                                                            // Availability is checked on every year pass,
                                                            // against the year entry that matches iJahr.
                                                            if (ArrangementDaten_Temp.L_Z != null)
                                                            {
                                                                // Finds the availability entry of the year currently
                                                                // processed.
                                                                Zulassen Zulassen_Temp = ArrangementDaten_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                                                // *** Zulassen Jahr gefunden
                                                                if (Zulassen_Temp != null)
                                                                {
                                                                    // Without a day list for that year, no availability
                                                                    // is set for it.
                                                                    if (Zulassen_Temp.L_A != null)
                                                                    {
                                                                        // *** Zeitraum durchlaufen
                                                                        DateTime DateTime_Temp = Start.Date;
                                                                        // Walks the full Start to Ende range on every year
                                                                        // pass. Only days present in this year's list
                                                                        // change.
                                                                        while (DateTime_Temp <= Ende.Date)
                                                                        {
                                                                            #region --- Zulassen erfassen ---

                                                                            // A day without an entry is left out; no new entries
                                                                            // are created.
                                                                            Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                            if (Aktiv_Temp != null)
                                                                            {
                                                                                // V2 has no calendar, so every listed day in the
                                                                                // period becomes available.
                                                                                Aktiv_Temp.bAktiv = true;
                                                                            }

                                                                            #endregion

                                                                            // *** nächsten Tag
                                                                            DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            #endregion

                                                            #region --- Preise ---

                                                            // *** Preise für das jeweilige PreisJahr ermitteln
                                                            Preisliste Preisliste_Temp = Preislisten_Temp.L_P.FirstOrDefault(o => o.iJahr == iJahr);

                                                            // *** Preisliste Jahr gefunden
                                                            if (Preisliste_Temp != null)
                                                            {
                                                                // Prices are saved through Update_Preise after each
                                                                // year pass, so a period over three years saves the
                                                                // list three times.
                                                                if (Preisliste_Temp.L_PA != null)
                                                                {
                                                                    // The entry is found by the German program name,
                                                                    // both sides trimmed and upper-cased.
                                                                    Preise Preise_Temp = Preisliste_Temp.L_PA.FirstOrDefault(o => o.sBez.Trim().ToUpper() == Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "prog_name").Trim().ToUpper());

                                                                    // *** Preise Bezeichnung gefunden
                                                                    if (Preise_Temp != null)
                                                                    {
                                                                        // Without category entries, no prices are written
                                                                        // for this year.
                                                                        if (Preise_Temp.L_K != null)
                                                                        {
                                                                            // Category numbers here are 1-based and appear
                                                                            // unpadded in the keys, unlike the two-digit V3
                                                                            // numbers.
                                                                            for (int iKategorie = 1; iKategorie <= Kategorie_Ids.Length; iKategorie++)
                                                                            {
                                                                                // Keys join category then season: category 2 in
                                                                                // season 1 gives "preis21".
                                                                                string sPreisGrund = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "preis" + iKategorie.ToString() + iSaison.ToString()).Trim();
                                                                                // Weekend surcharge, added on top of the base,
                                                                                // extension-night and percentage child prices.
                                                                                string sPreisWeGrund = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "preis_we" + iKategorie.ToString() + iSaison.ToString()).Trim();
                                                                                string sPreisVN = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "preis_vn" + iKategorie.ToString() + iSaison.ToString()).Trim();
                                                                                // The per-category price mode; PPP multiplies adult
                                                                                // prices by the number of persons.
                                                                                string sModus = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "zimmerpreis_art" + iKategorie.ToString()).Trim();
                                                                                // Single-use price for one person in a room whose
                                                                                // standard occupancy is higher, with a separate
                                                                                // value for extension nights.
                                                                                string sPreisAusnahmeSingle = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "preis_single_use" + iKategorie.ToString() + iSaison.ToString()).Trim();
                                                                                string sPreisAusnahmeSingleVN = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "preis_vn_single_use" + iKategorie.ToString() + iSaison.ToString()).Trim();

                                                                                // Defaults are 0, so a missing or rejected value
                                                                                // counts as no price.
                                                                                double dPreisGrund = 0;
                                                                                double dPreisWeGrund = 0;
                                                                                double dPreisVN = 0;
                                                                                double dPreisAusnahmeSingle = 0;
                                                                                double dPreisAusnahmeSingleVN = 0;

                                                                                // Each value is parsed only if Check_Decimal accepts
                                                                                // it, using "." as decimal point: "120.5" becomes
                                                                                // 120.5.
                                                                                if (Functions_Temp.Check_Decimal(sPreisGrund)) { dPreisGrund = Convert.ToDouble(decimal.Parse(sPreisGrund, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US"))); }
                                                                                if (Functions_Temp.Check_Decimal(sPreisWeGrund)) { dPreisWeGrund = Convert.ToDouble(decimal.Parse(sPreisWeGrund, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US"))); }
                                                                                if (Functions_Temp.Check_Decimal(sPreisVN)) { dPreisVN = Convert.ToDouble(decimal.Parse(sPreisVN, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US"))); }
                                                                                if (Functions_Temp.Check_Decimal(sPreisAusnahmeSingle)) { dPreisAusnahmeSingle = Convert.ToDouble(decimal.Parse(sPreisAusnahmeSingle, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US"))); }
                                                                                if (Functions_Temp.Check_Decimal(sPreisAusnahmeSingleVN)) { dPreisAusnahmeSingleVN = Convert.ToDouble(decimal.Parse(sPreisAusnahmeSingleVN, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US"))); }

                                                                                #region --- Person ---

                                                                                // Empty Guid slots are skipped but keep their
                                                                                // number, so the keys stay aligned with slot
                                                                                // positions.
                                                                                if (Kategorie_Ids[iKategorie - 1] != Guid.Empty)
                                                                                {
                                                                                    ArrangementKategorie Kategorie_Temp = Preise_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Ids[iKategorie - 1]);

                                                                                    // Without a positive base price the whole category
                                                                                    // is skipped, including its extension-night and
                                                                                    // child prices.
                                                                                    if (Kategorie_Temp != null && dPreisGrund > 0)
                                                                                    {
                                                                                        // *** Grundpreise vorhanden
                                                                                        if (Kategorie_Temp.L_P != null && dPreisGrund > 0)
                                                                                        {
                                                                                            // *** Personen Grundpreise durchlaufen
                                                                                            for (int iPerson = iMin; iPerson <= iMax; iPerson++)
                                                                                            {
                                                                                                // Every person count from the arrangement's minimum
                                                                                                // to maximum gets a price, even counts the category
                                                                                                // may not list.
                                                                                                double dPreisTemp = dPreisGrund;

                                                                                                // When the category's standard occupancy is above
                                                                                                // its minimum, one person pays the single-use price.
                                                                                                // If that value is missing, the base for one person
                                                                                                // is 0 and only the weekend surcharge can add to it.
                                                                                                if (Kategorie_Temp.iStd > Kategorie_Temp.iMin && iPerson == 1)
                                                                                                {
                                                                                                    // *** Ausnahme Single-Preis für Pers.1 bei höherer Std.-Belegung
                                                                                                    dPreisTemp = dPreisAusnahmeSingle;
                                                                                                }

                                                                                                // Person entries are matched by count; a count the
                                                                                                // category lacks is skipped.
                                                                                                Person Person_Temp = Kategorie_Temp.L_P.FirstOrDefault(o => o.iAnz == iPerson);

                                                                                                if (Person_Temp != null)
                                                                                                {
                                                                                                    if (Person_Temp.L_PD != null)
                                                                                                    {
                                                                                                        // *** Zeitraum durchlaufen
                                                                                                        DateTime DateTime_Temp = Start.Date;
                                                                                                        // Writes every day of the period into this year's
                                                                                                        // list; only dates present there are touched.
                                                                                                        while (DateTime_Temp <= Ende.Date)
                                                                                                        {
                                                                                                            #region --- Grundpreis erfassen ---

                                                                                                            // Finds the price entry of the current day.
                                                                                                            PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                            if (PreisDatum_Temp != null)
                                                                                                            {
                                                                                                                // The day price is assembled in order: base (or
                                                                                                                // single-use), then weekend surcharge, then the
                                                                                                                // per-person factor.
                                                                                                                PreisDatum_Temp.dPreis = dPreisTemp;

                                                                                                                // Check_Wochenende returns the flag of this date's
                                                                                                                // weekday.
                                                                                                                if (Check_Wochenende(DateTime_Temp, bWochenendeMontag, bWochenendeDienstag, bWochenendeMittwoch, bWochenendeDonnerstag, bWochenendeFreitag, bWochenendeSamstag, bWochenendeSonntag))
                                                                                                                {
                                                                                                                    // The surcharge is added before multiplying, so
                                                                                                                    // under PPP it is also paid per person.
                                                                                                                    PreisDatum_Temp.dPreis = PreisDatum_Temp.dPreis + dPreisWeGrund;
                                                                                                                }

                                                                                                                // *** Ist die Preisberechnung pro Person?
                                                                                                                if (sModus.Trim().ToUpper() == "PPP")
                                                                                                                {
                                                                                                                    // Base 80 with surcharge 10 on a flagged Saturday
                                                                                                                    // for two persons under PPP gives (80 + 10) × 2 =
                                                                                                                    // 180.
                                                                                                                    PreisDatum_Temp.dPreis = PreisDatum_Temp.dPreis * iPerson;
                                                                                                                }
                                                                                                            }

                                                                                                            #endregion

                                                                                                            // *** nächsten Tag
                                                                                                            DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                        // *** VNPreise vorhanden
                                                                                        if (Kategorie_Temp.L_PV != null && dPreisVN > 0)
                                                                                        {
                                                                                            // *** Personen VNPreise durchlaufen
                                                                                            for (int iPerson = iMin; iPerson <= iMax; iPerson++)
                                                                                            {
                                                                                                // Extension nights follow the same steps, starting
                                                                                                // from the VN price, and they also need a positive
                                                                                                // VN value.
                                                                                                double dPreisTemp = dPreisVN;

                                                                                                // The single-use exception for one person uses its
                                                                                                // VN variant.
                                                                                                if (Kategorie_Temp.iStd > Kategorie_Temp.iMin && iPerson == 1)
                                                                                                {
                                                                                                    // *** Ausnahme Single-Preis für Pers.1 bei höherer Std.-Belegung
                                                                                                    dPreisTemp = dPreisAusnahmeSingleVN;
                                                                                                }

                                                                                                // VN prices go into L_PV, matched by person count.
                                                                                                Person Person_Temp = Kategorie_Temp.L_PV.FirstOrDefault(o => o.iAnz == iPerson);

                                                                                                if (Person_Temp != null)
                                                                                                {
                                                                                                    if (Person_Temp.L_PD != null)
                                                                                                    {
                                                                                                        // *** Zeitraum durchlaufen
                                                                                                        DateTime DateTime_Temp = Start.Date;
                                                                                                        while (DateTime_Temp <= Ende.Date)
                                                                                                        {
                                                                                                            #region --- Grundpreis erfassen ---

                                                                                                            PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                            if (PreisDatum_Temp != null)
                                                                                                            {
                                                                                                                // Starts from the VN value, or from the single-use
                                                                                                                // VN value for one person.
                                                                                                                PreisDatum_Temp.dPreis = dPreisTemp;

                                                                                                                if (Check_Wochenende(DateTime_Temp, bWochenendeMontag, bWochenendeDienstag, bWochenendeMittwoch, bWochenendeDonnerstag, bWochenendeFreitag, bWochenendeSamstag, bWochenendeSonntag))
                                                                                                                {
                                                                                                                    // The weekend surcharge is the base-price one; V2
                                                                                                                    // has no separate VN surcharge.
                                                                                                                    PreisDatum_Temp.dPreis = PreisDatum_Temp.dPreis + dPreisWeGrund;
                                                                                                                }

                                                                                                                if (sModus.Trim().ToUpper() == "PPP")
                                                                                                                {
                                                                                                                    // Under PPP the sum is multiplied by the number of
                                                                                                                    // persons, just as for base prices.
                                                                                                                    PreisDatum_Temp.dPreis = PreisDatum_Temp.dPreis * iPerson;
                                                                                                                }
                                                                                                            }

                                                                                                            #endregion

                                                                                                            // *** nächsten Tag
                                                                                                            DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                        #region --- Kinder Grundpreise ---

                                                                                        // Child prices run only inside the
                                                                                        // positive-base-price branch above.
                                                                                        if (Kategorie_Temp.L_Kps != null)
                                                                                        {
                                                                                            // *** Kinder Grundpreise durchlaufen
                                                                                            for (int iKind = 1; iKind <= Kategorie_Temp.L_Kps.Count; iKind++)
                                                                                            {
                                                                                                // Child slot n reads "alter_kind" n and "preis_kind"
                                                                                                // n. The slot count comes from the category's own
                                                                                                // age bands, not from the input.
                                                                                                int iAlter = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "alter_kind" + iKind.ToString()));
                                                                                                string sPreis = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "preis_kind" + iKind.ToString()).Trim();

                                                                                                // A child price that Check_Decimal rejects leaves
                                                                                                // that slot out.
                                                                                                if (Functions_Temp.Check_Decimal(sPreis))
                                                                                                {
                                                                                                    // The same value serves as a fixed amount or as a
                                                                                                    // percentage, depending on "kind_festbetrag".
                                                                                                    double dPreis = Convert.ToDouble(decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));

                                                                                                    // The age band found is the first whose range iVon
                                                                                                    // to iBis includes the age. Two slots with ages in
                                                                                                    // the same band write into the same band, and the
                                                                                                    // later slot wins.
                                                                                                    Kinderpreisstufe Kinderpreisstufe_Temp = Kategorie_Temp.L_Kps.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);

                                                                                                    // A zero child price changes nothing, so a free
                                                                                                    // child cannot be set this way.
                                                                                                    if (Kinderpreisstufe_Temp != null && dPreis > 0)
                                                                                                    {
                                                                                                        if (Kinderpreisstufe_Temp.L_PD != null)
                                                                                                        {
                                                                                                            // The "kind_festbetrag" setting is shared by all
                                                                                                            // categories and slots; true stores the amount per
                                                                                                            // day as it is.
                                                                                                            if (Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kind_festbetrag")))
                                                                                                            {
                                                                                                                // *** Zeitraum durchlaufen
                                                                                                                DateTime DateTime_Temp = Start.Date;
                                                                                                                while (DateTime_Temp <= Ende.Date)
                                                                                                                {
                                                                                                                    #region --- Kindpreis erfassen ---

                                                                                                                    // Days without a price entry for this band are
                                                                                                                    // skipped.
                                                                                                                    PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                                    if (PreisDatum_Temp != null)
                                                                                                                    {
                                                                                                                        // A fixed amount gets no weekend surcharge and no
                                                                                                                        // per-person factor.
                                                                                                                        PreisDatum_Temp.dPreis = dPreis;
                                                                                                                    }

                                                                                                                    #endregion

                                                                                                                    // *** nächsten Tag
                                                                                                                    DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // *** Zeitraum durchlaufen
                                                                                                                DateTime DateTime_Temp = Start.Date;
                                                                                                                while (DateTime_Temp <= Ende.Date)
                                                                                                                {
                                                                                                                    #region --- Kindpreis erfassen ---

                                                                                                                    PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                                    if (PreisDatum_Temp != null)
                                                                                                                    {
                                                                                                                        // In percentage mode the adult base price is used,
                                                                                                                        // not the single-use or VN price.
                                                                                                                        PreisDatum_Temp.dPreis = dPreisGrund;

                                                                                                                        if (Check_Wochenende(DateTime_Temp, bWochenendeMontag, bWochenendeDienstag, bWochenendeMittwoch, bWochenendeDonnerstag, bWochenendeFreitag, bWochenendeSamstag, bWochenendeSonntag))
                                                                                                                        {
                                                                                                                            PreisDatum_Temp.dPreis = PreisDatum_Temp.dPreis + dPreisWeGrund;
                                                                                                                        }

                                                                                                                        // A percentage of the adult day price: base 100,
                                                                                                                        // surcharge 20 on a flagged day and preis_kind 50
                                                                                                                        // give 50 / 100 × 120 = 60.
                                                                                                                        PreisDatum_Temp.dPreis = (dPreis / 100) * PreisDatum_Temp.dPreis;
                                                                                                                    }                                                                                                                    

                                                                                                                    #endregion

                                                                                                                    // *** nächsten Tag
                                                                                                                    DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                        #endregion

                                                                                        #region --- Kinder VNPreise ---

                                                                                        // Extension-night child prices use the same age and
                                                                                        // price keys, matched against the bands in L_KpsV.
                                                                                        if (Kategorie_Temp.L_KpsV != null)
                                                                                        {
                                                                                            // *** Kinder VNPreise durchlaufen
                                                                                            for (int iKind = 1; iKind <= Kategorie_Temp.L_KpsV.Count; iKind++)
                                                                                            {
                                                                                                // The same age key as for the base child prices, so
                                                                                                // both lists get prices for the same children.
                                                                                                int iAlter = Functions_Temp.Get_Integer(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "alter_kind" + iKind.ToString()));
                                                                                                string sPreis = Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "preis_kind" + iKind.ToString()).Trim();

                                                                                                if (Functions_Temp.Check_Decimal(sPreis))
                                                                                                {
                                                                                                    double dPreis = Convert.ToDouble(decimal.Parse(sPreis, System.Globalization.NumberStyles.AllowDecimalPoint, new System.Globalization.CultureInfo("en-US")));

                                                                                                    // Looks up the band in the extension-night list.
                                                                                                    Kinderpreisstufe Kinderpreisstufe_Temp = Kategorie_Temp.L_KpsV.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);

                                                                                                    if (Kinderpreisstufe_Temp != null && dPreis > 0)
                                                                                                    {
                                                                                                        if (Kinderpreisstufe_Temp.L_PD != null)
                                                                                                        {
                                                                                                            // Same fixed-amount switch as for the base child
                                                                                                            // prices.
                                                                                                            if (Functions_Temp.Get_Boolean(Functions_Temp.Get_EinstellungWert(sArrangementDetail[1].Split('&'), "kind_festbetrag")))
                                                                                                            {
                                                                                                                // *** Zeitraum durchlaufen
                                                                                                                DateTime DateTime_Temp = Start.Date;
                                                                                                                while (DateTime_Temp <= Ende.Date)
                                                                                                                {
                                                                                                                    #region --- Kindpreis erfassen ---

                                                                                                                    PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                                    if (PreisDatum_Temp != null)
                                                                                                                    {
                                                                                                                        // Stored as it is, with no surcharge.
                                                                                                                        PreisDatum_Temp.dPreis = dPreis;
                                                                                                                    }

                                                                                                                    #endregion

                                                                                                                    // *** nächsten Tag
                                                                                                                    DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                                }
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // *** Zeitraum durchlaufen
                                                                                                                DateTime DateTime_Temp = Start.Date;
                                                                                                                while (DateTime_Temp <= Ende.Date)
                                                                                                                {
                                                                                                                    #region --- Kindpreis erfassen ---

                                                                                                                    PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                                                                                    if (PreisDatum_Temp != null)
                                                                                                                    {
                                                                                                                        PreisDatum_Temp.dPreis = dPreisGrund;

                                                                                                                        if (Check_Wochenende(DateTime_Temp, bWochenendeMontag, bWochenendeDienstag, bWochenendeMittwoch, bWochenendeDonnerstag, bWochenendeFreitag, bWochenendeSamstag, bWochenendeSonntag))
                                                                                                                        {
                                                                                                                            PreisDatum_Temp.dPreis = PreisDatum_Temp.dPreis + dPreisWeGrund;
                                                                                                                        }

                                                                                                                        // The percentage again refers to the adult base
                                                                                                                        // price plus weekend surcharge, not to the VN price.
                                                                                                                        PreisDatum_Temp.dPreis = (dPreis / 100) * PreisDatum_Temp.dPreis;
                                                                                                                    }

                                                                                                                    #endregion

                                                                                                                    // *** nächsten Tag
                                                                                                                    DateTime_Temp = DateTime_Temp.AddDays(1);
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }

                                                                                        #endregion
                                                                                    }
                                                                                }

                                                                                #endregion
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            #endregion

                                                            // *** Preisliste speichern
                                                            ArrangementPreiseFunctions_Temp.Update_Preise(Preislisten_Temp, sHotelId, "Update");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                #endregion
                            }

                            #region --- Extraleistungen und Texte ---

                            // Only lines with both names reach here; the others produce no record,
                            // texts or extra services.
                            if (bAdd)
                            {
                                // *** Texte
                                if (!string.IsNullOrWhiteSpace(sArrangementTexte)) 
                                {
                                    // The text block is split anew for each arrangement, and line
                                    // i is taken for arrangement i.
                                    string[] sTexte = sArrangementTexte.Split('\n');

                                    // If the text block has fewer lines than i, the arrangement
                                    // keeps its texts empty.
                                    if (sTexte.Length > i)
                                    {
                                        // A text line is pipe-separated; field 0 is not used.
                                        string[] sTexteDetail = Functions_Temp.Get_Daten(sTexte, i).Split('|');

                                        // A single field means no texts; otherwise missing fields
                                        // read through Get_Daten.
                                        if (sTexteDetail.Length > 1)
                                        {
                                            // Field 1 is German and field 2 English; the others
                                            // follow the order in the next lines.
                                            ArrangementDaten_Temp.sBesDe = Functions_Temp.Get_Daten(sTexteDetail, 1);
                                            ArrangementDaten_Temp.sBesEn = Functions_Temp.Get_Daten(sTexteDetail, 2);
                                            // French comes from field 5, Italian from 4, Dutch
                                            // from 6 and Spanish from 3.
                                            ArrangementDaten_Temp.sBesFr = Functions_Temp.Get_Daten(sTexteDetail, 5);
                                            ArrangementDaten_Temp.sBesIt = Functions_Temp.Get_Daten(sTexteDetail, 4);
                                            ArrangementDaten_Temp.sBesNl = Functions_Temp.Get_Daten(sTexteDetail, 6);
                                            ArrangementDaten_Temp.sBesEs = Functions_Temp.Get_Daten(sTexteDetail, 3);
                                        }
                                    }
                                }

                                // *** Extraleistungen
                                if (!string.IsNullOrWhiteSpace(sExtraleistungen) && !string.IsNullOrWhiteSpace(sAusnahme) && ArrangementDaten_Temp.L_E != null)
                                {
                                    // *** Extraleistunge durchlaufen
                                    string[] sExtraleistungen2 = sExtraleistungen.Split('\n');

                                    for (int j = 0; j < sAusnahme.Length; j = j + 2)
                                    {
                                        // An odd trailing character is ignored.
                                        if (sAusnahme.Length >= j + 2)
                                        {
                                            // The two characters are parsed as the index of a line
                                            // in the extra-services block.
                                            int iParameter = Functions_Temp.Get_Integer(sAusnahme.Substring(j, 2));

                                            // Numbers beyond the last line are skipped.
                                            if (sExtraleistungen2.Length > iParameter)
                                            {
                                                // Each extra-service line is comma-separated, and
                                                // field 1 holds the name that is matched.
                                                string[] sExtraleistungDetail = Functions_Temp.Get_Daten(sExtraleistungen2, iParameter).Split(',');

                                                // Lines without a name field are skipped.
                                                if (sExtraleistungDetail.Length > 1)
                                                {
                                                    // Matches by name, trimmed and case-insensitive,
                                                    // against the record's own extra-service list L_E.
                                                    Extraleistungen Extraleistungen_Temp = ArrangementDaten_Temp.L_E.FirstOrDefault(o => o.sBez.Trim().ToUpper() == sExtraleistungDetail[1].Trim().ToUpper());

                                                    if (Extraleistungen_Temp != null)
                                                    {
                                                        // Selected services are switched on; services not
                                                        // named in the codes keep their current state.
                                                        Extraleistungen_Temp.bAktiv = true;
                                                    }
                                                }       
                                            }
                                        }
                                    }
                                }

                                // Inserted only after prices, texts and services are in place; the
                                // prices were already saved inside the season loops.
                                ArrangementDatenFunctions_Temp.Insert_Arrangement(ArrangementDaten_Temp, "Update", false);
                            }

                            #endregion
                        }
                    }
                }

                // Returned on every run that raised no exception, even if no line produced an
                // arrangement.
                return "Update_Arrangement erfolgreich";
            }
            catch (Exception ex)
            {
                // Writes the failure to the error log with hotel id, class, method name, message
                // and stack trace.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Also sends the same error details by email for this hotel.
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Callers must check the returned text, because no exception leaves this method.
                return "Fehler bei Update_Arrangement, bitte Daten überprüfen!";
            }
        }

        /// <summary>
        /// Reports whether the weekday of the date has its weekend surcharge flag set. Arguments
        /// run Monday to Sunday, while the switch below follows DayOfWeek.
        /// </summary>
        public bool Check_Wochenende(DateTime DateTime_Temp, bool bMontag, bool bDienstag, bool bMittwoch, bool bDonnerstag, bool bFreitag, bool bSamstag, bool bSonntag)
        {
            try
            {
                // All seven DayOfWeek values have a case, so the default answer false is used only
                // for values outside the enum.
                switch (DateTime_Temp.DayOfWeek)
                {
                    case DayOfWeek.Sunday:
                        return bSonntag;
                    case DayOfWeek.Monday:
                        return bMontag;
                    case DayOfWeek.Tuesday:
                        return bDienstag;
                    case DayOfWeek.Wednesday:
                        return bMittwoch;
                    case DayOfWeek.Thursday:
                        return bDonnerstag;
                    case DayOfWeek.Friday:
                        return bFreitag;
                    case DayOfWeek.Saturday:
                        return bSamstag;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                // The error path creates its own helper, since this method shares no state with
                // Update_Arrangement.
                Functions Functions_Temp = new Functions();

                // Logged with an empty hotel id, because the method does not receive one.
                Functions_Temp.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Unlike Update_Arrangement, the exception is rethrown after logging, so it
                // reaches that method's catch block.
                throw;
            }
        }
    }
}
