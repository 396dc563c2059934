/*
 * Stores meal-plan surcharges for a hotel, with their active days and day-by-day prices, from
 * comma- and newline-separated strings passed in by a web service. The five-string
 * Update_Zuschlaege creates the five fixed meal plans through Insert_Verpflegung. It then fills
 * adult prices through Insert_VerpflegungPreise and child prices through
 * Insert_VerpflegungPreiseKinder for the current and next year; each helper loads a price list,
 * changes it in memory and saves it. The three-string Update_Zuschlaege deletes the hotel's
 * surcharges and rebuilds up to ten from rows, using Get_ZuschlagId to choose insert or update,
 * marking active days and writing one flat price per active day. The public methods log, mail and
 * return a German message on errors; the private helpers log and rethrow.
 */
using System;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using System.Reflection;
using System.Globalization;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    /// <summary>
    /// Holds no fields; each method creates its own Functions and data-layer helper objects, so no
    /// state is kept between calls.
    /// </summary>
    public class VerpflegungFunctions
    {
        public VerpflegungFunctions()
        { }

        #region Update
        /// <summary>
        /// Hinterlegen von Preisen und Kalenderdaten zu den Verpflegungarten des Preisrechners (Kalender muss noch im Admin freigegeben werden!)
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sVerpflegungAktuellesJahr"></param>
        /// <param name="sVerpflegungNaechstesJahr"></param>
        /// <param name="sPreiseDetailAktuellesJahr"></param>
        /// <param name="sPreiseDetailNaechstesJahr"></param>
        /// <returns></returns>
        public string Update_Zuschlaege(string sHotelId, string sVerpflegungAktuellesJahr, string sVerpflegungNaechstesJahr, string[] sPreiseDetailAktuellesJahr, string[] sPreiseDetailNaechstesJahr)
        {
            // Created before the try block so the catch block can use the same instance for
            // logging.
            Functions Functions = new Functions();
            try
            {
                // Field 0 of the next-year list is passed to every Insert_Verpflegung call as the
                // next-year day calendar. It stays empty when the next-year string is blank or has
                // no comma.
                string sPflichtverpflegungNaechstesJahr = "";
                if (!string.IsNullOrWhiteSpace(sVerpflegungNaechstesJahr))
                {
                    // A value without any comma splits into one field and is ignored, so next-year
                    // calendars are then left untouched.
                    if (sVerpflegungNaechstesJahr.Trim().Split(',').Length > 1)
                    {
                        sPflichtverpflegungNaechstesJahr = Functions.Get_Daten(sVerpflegungNaechstesJahr.Trim().Split(','), 0);
                    }
                }

                if (!string.IsNullOrWhiteSpace(sVerpflegungAktuellesJahr))
                {
                    // Unlike the next-year string, this one is split without Trim. Field 0 is the
                    // current-year day calendar and field 53 the code of the meal plan that is
                    // always offered.
                    string[] sVerpflegung = sVerpflegungAktuellesJahr.Split(',');
                    // At least two fields are needed; otherwise nothing is created for either year
                    // from this list, and next-year prices below are still written.
                    if (sVerpflegung.Length > 1)
                    {
                        //Verpflegungen hinterlegen
                        Insert_Verpflegung(sHotelId, "Frühstück", "breakfast", 0, Functions.Get_Daten(sVerpflegung, 0), sPflichtverpflegungNaechstesJahr, Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 53)));
                        // Sort order 0 to 4 follows the call order. Insert_Verpflegung maps the
                        // names to codes 2, 3, 4, 5 and 7 and compares them with field 53. If
                        // field 53 is "3", Halbpension keeps every day active and ignores the
                        // calendar.
                        Insert_Verpflegung(sHotelId, "Halbpension", "half board", 1, Functions.Get_Daten(sVerpflegung, 0), sPflichtverpflegungNaechstesJahr, Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 53)));
                        Insert_Verpflegung(sHotelId, "Dreiviertelpension", "3/4 board", 2, Functions.Get_Daten(sVerpflegung, 0), sPflichtverpflegungNaechstesJahr, Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 53)));
                        Insert_Verpflegung(sHotelId, "Vollpension", "full board", 3, Functions.Get_Daten(sVerpflegung, 0), sPflichtverpflegungNaechstesJahr, Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 53)));
                        Insert_Verpflegung(sHotelId, "All Inclusive", "all inclusive", 4, Functions.Get_Daten(sVerpflegung, 0), sPflichtverpflegungNaechstesJahr, Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 53)));
                        //Verpflegungspreise hinterlegen - Geh alle Verpflegungen im sVerpflegung-Array durch und speicher sie passend zur Verpflegung ab:

                        //Frühstück:
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.Year, "Frühstück", sVerpflegung, 2, 3);//Preis pro Tag
                        // Adult prices come in index pairs (period A, period B): breakfast 2/3,
                        // half board 4/5, three-quarter board 56/57, full board 6/7, all inclusive
                        // 8/9. The helpers find each price row by the German name given here,
                        // which matches the names used in the Insert_Verpflegung calls above.
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.Year, "Halbpension", sVerpflegung, 4, 5);//Preis pro Person/Tag
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.Year, "Dreiviertelpension", sVerpflegung, 56, 57);//Preis pro Person/Tag
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.Year, "Vollpension", sVerpflegung, 6, 7);//Preis pro Person/Tag
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.Year, "All Inclusive", sVerpflegung, 8, 9);//Preis pro Person/Tag
                        // Child prices use ten fields per meal plan, passed as A/B pairs for
                        // children 1 to 5. For breakfast these are child 1 at 10/15, child 2 at
                        // 11/16, and so on up to child 5 at 14/19. The detail array supplies the
                        // number of children and their ages.
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.Year, "Frühstück", sVerpflegung, 10, 15, 11, 16, 12, 17, 13, 18, 14, 19, sPreiseDetailAktuellesJahr);//Preis pro Kind/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.Year, "Halbpension", sVerpflegung, 20, 25, 21, 26, 22, 27, 23, 28, 24, 29, sPreiseDetailAktuellesJahr);//Preis pro Person/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.Year, "Dreiviertelpension", sVerpflegung, 58, 63, 59, 64, 60, 65, 61, 66, 62, 67, sPreiseDetailAktuellesJahr);//Preis pro Person/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.Year, "Vollpension", sVerpflegung, 30, 35, 31, 36, 32, 37, 33, 38, 34, 39, sPreiseDetailAktuellesJahr);//Preis pro Person/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.Year, "All Inclusive", sVerpflegung, 40, 45, 41, 46, 42, 47, 43, 48, 44, 49, sPreiseDetailAktuellesJahr);//Preis pro Person/Tag
                    }
                }
                //Nächstes Jahr
                if (!string.IsNullOrWhiteSpace(sVerpflegungNaechstesJahr))
                {
                    // Only prices are written for next year. Meal-plan records and calendars are
                    // created only in the current-year block above.
                    string[] sVerpflegung = sVerpflegungNaechstesJahr.Split(',');
                    if (sVerpflegung.Length > 1)
                    {
                        //Verpflegungspreise hinterlegen - Geh alle Verpflegungen im sVerpflegung-Array durch und speicher sie passend zur Verpflegung ab:
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.AddYears(1).Year, "Frühstück", sVerpflegung, 2, 3);//Preis pro Tag
                        // Same index layout as for the current year, but the target year is now+1,
                        // so the price loop starts on 1 January instead of today.
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.AddYears(1).Year, "Halbpension", sVerpflegung, 4, 5);//Preis pro Person/Tag
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.AddYears(1).Year, "Dreiviertelpension", sVerpflegung, 56, 57);//Preis pro Person/Tag
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.AddYears(1).Year, "Vollpension", sVerpflegung, 6, 7);//Preis pro Person/Tag
                        Insert_VerpflegungPreise(sHotelId, DateTime.Now.AddYears(1).Year, "All Inclusive", sVerpflegung, 8, 9);//Preis pro Person/Tag
                        // The next-year detail array supplies the children's ages here, so age
                        // tiers can differ between the two years.
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.AddYears(1).Year, "Frühstück", sVerpflegung, 10, 15, 11, 16, 12, 17, 13, 18, 14, 19, sPreiseDetailNaechstesJahr);//Preis pro Kind/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.AddYears(1).Year, "Halbpension", sVerpflegung, 20, 25, 21, 26, 22, 27, 23, 28, 24, 29, sPreiseDetailNaechstesJahr);//Preis pro Person/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.AddYears(1).Year, "Dreiviertelpension", sVerpflegung, 58, 63, 59, 64, 60, 65, 61, 66, 62, 67, sPreiseDetailNaechstesJahr);//Preis pro Person/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.AddYears(1).Year, "Vollpension", sVerpflegung, 30, 35, 31, 36, 32, 37, 33, 38, 34, 39, sPreiseDetailNaechstesJahr);//Preis pro Person/Tag
                        Insert_VerpflegungPreiseKinder(sHotelId, DateTime.Now.AddYears(1).Year, "All Inclusive", sVerpflegung, 40, 45, 41, 46, 42, 47, 43, 48, 44, 49, sPreiseDetailNaechstesJahr);//Preis pro Person/Tag
                    }
                }
                // Also returned when both strings are blank and nothing was written.
                return "Update_Zuschlaege erfolgreich";
            }
            catch (Exception ex)
            {
                // Helper calls that finished before the exception have already saved their
                // changes; nothing here undoes them.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_Zuschlaege, bitte Daten überprüfen!";
            }
        }

        /// <summary>
        /// Hinterlegen von Preisen und Kalenderdaten zu den Verpflegungarten des Preisrechners (Kalender muss noch im Admin freigegeben werden!)
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sZuschlaege"></param>
        /// <param name="sZuschlaegeZeiten"></param>
        /// <returns></returns>
        public string Update_Zuschlaege(string sHotelId, string sZuschlaege, string sZuschlaegeZeiten)
        {
            // Created outside the try block so the catch block can log with it.
            Functions Functions = new Functions();
            try
            {
                // A blank input deletes nothing and still reports success.
                if (!string.IsNullOrWhiteSpace(sZuschlaege))
                {
                    //Vorhandene Zuschläge löschen
                    HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();
                    // Before any new row is read, every surcharge that Get_HpVpZuschlaege returns
                    // for the hotel is deleted. A non-empty input therefore replaces the whole
                    // set, even if none of its rows turns out to be valid.
                    HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                    //Eventuell vorhandene alte Zuschläge löschen
                    foreach (HpVpZuschlagDaten HpVpZuschlagDaten_Temp in HpVpZuschlagDatenFunctions.Get_HpVpZuschlaege(sHotelId))
                    { HpVpZuschlagDatenFunctions.Delete_HpVpZuschlag(HpVpZuschlagDaten_Temp, "Update"); }
                    //Neue Zuschläge hinzufügen
                    String[] sZuschlagArray = sZuschlaege.Split('\n');
                    // Rows are separated by '\n'. Row 0 is never read, because the loop below
                    // starts at 1.
                    if (sZuschlagArray.Length > 1)
                    {
                        // Only rows 1 to 10 are used. The row index becomes the sort order and the
                        // mapping, and it picks the type in the switch below.
                        for (int iZuschlag = 1; iZuschlag < 11; iZuschlag++) //Maximal 10 Zuschläge
                        {
                            if (Functions.Get_Daten(sZuschlagArray, iZuschlag) != "")
                            {
                                String[] sZuschlagDetails = Functions.Get_Daten(sZuschlagArray, iZuschlag).Split(',');
                                // Row fields: 1 German name, 2 English name, 3 price. A row
                                // without a price field is skipped completely, so no record is
                                // created for it.
                                if (sZuschlagDetails.Length > 1 && Functions.Get_Daten(sZuschlagDetails, 3) != "")
                                {
                                    // A fresh object loaded with Guid.Empty serves as a template.
                                    // It may be replaced below by a stored record.
                                    HpVpZuschlagDaten HpVpZuschlagDaten_Temp = HpVpZuschlagDatenFunctions.Get_HpVpZuschlag(Guid.Empty, "Update", sHotelId);
                                    // Rows 2, 5 and 6 become half board, 3, 7 and 8 full board, 4,
                                    // 9 and 10 all inclusive. Row 1 matches no case and keeps the
                                    // type the template already has.
                                    switch (iZuschlag)
                                    {
                                        case 2:
                                        case 5:
                                        case 6:
                                            HpVpZuschlagDaten_Temp.enumZuschlagTyp = EnumZuschlagTyp.Halbpension;
                                            break;
                                        case 3:
                                        case 7:
                                        case 8:
                                            HpVpZuschlagDaten_Temp.enumZuschlagTyp = EnumZuschlagTyp.Vollpension;
                                            break;
                                        case 4:
                                        case 9:
                                        case 10:
                                            HpVpZuschlagDaten_Temp.enumZuschlagTyp = EnumZuschlagTyp.AllInclusive;
                                            break;
                                    }
                                    HpVpZuschlagDaten_Temp.iSortierung = iZuschlag;
                                    HpVpZuschlagDaten_Temp.sBezDe = Functions.Get_Daten(sZuschlagDetails, 1);
                                    HpVpZuschlagDaten_Temp.sBezEn = Functions.Get_Daten(sZuschlagDetails, 2);
                                    // The mapping is 700 plus the row index, so row 3 gets "703"
                                    // and row 10 gets "710".
                                    HpVpZuschlagDaten_Temp.sMapping = (700 + iZuschlag).ToString();

                                    // Looks up a stored surcharge with the same hotel, type and
                                    // German name. When one exists, the stored record is reloaded
                                    // and used instead of the template, both for the day flags and
                                    // for the update call.
                                    Guid guid_Temp = Get_ZuschlagId(HpVpZuschlagDaten_Temp);
                                    if (guid_Temp != Guid.Empty)
                                        HpVpZuschlagDaten_Temp = HpVpZuschlagDatenFunctions.Get_HpVpZuschlag(guid_Temp, "Update", sHotelId);

                                    #region Zeiten
                                    // Day flags change only when the record has a year list and
                                    // time lines were passed in. Otherwise the record is saved
                                    // with the flags it already has.
                                    if (HpVpZuschlagDaten_Temp.L_Z != null && !string.IsNullOrWhiteSpace(sZuschlaegeZeiten))
                                    {
                                        string[] sZeiten = sZuschlaegeZeiten.Split('\n');
                                        if (sZeiten.Length > iZuschlag)
                                        {
                                            // A time line is split on ';'. Its second part holds
                                            // '|'-separated settings that Get_EinstellungWert
                                            // reads by key.
                                            string[] sZeitTempArray = Functions.Get_Daten(sZeiten, iZuschlag-1).Split(';');
                                            if(sZeitTempArray.Length>1)
                                            {
                                                if (Functions.Get_Daten(sZeitTempArray, 1) != "")
                                                {
                                                    // A gilt_immer value that is true, or missing,
                                                    // activates every day from today to 31 December two
                                                    // years ahead. Any other value switches to the date
                                                    // blocks below.
                                                    if (Functions.Get_Boolean(Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "gilt_immer")) || Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "gilt_immer") =="")
                                                    {
                                                        // Covers the current year and the two following
                                                        // years. The current year starts today, so past days
                                                        // keep their flags.
                                                        for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                                        {
                                                            Zulassen Zulassen_Temp = HpVpZuschlagDaten_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                                            DateTime Beginn_Temp = new DateTime(iJahr, 1, 1);
                                                            if (iJahr == DateTime.Now.Year)
                                                                Beginn_Temp = DateTime.Now;

                                                            if (Zulassen_Temp != null)
                                                            {
                                                                // Only dates already present in L_A change. Flags
                                                                // are only ever set to true here, so days that were
                                                                // active on a reloaded record stay active.
                                                                for (DateTime DateTime_Temp = Beginn_Temp.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                                {
                                                                    Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                    if (Aktiv_Temp != null)
                                                                        Aktiv_Temp.bAktiv = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else //bausteinweise eingepflegt
                                                    {
                                                        // Blocks are numbered by a key suffix from 1 to 5,
                                                        // for example baustein_gilt_von_tt1 through
                                                        // baustein_gilt_bis_jj5.
                                                        for (int i = 1; i <= 5; i++)
                                                        { //5x Baustein möglich

                                                            string sGeltVonTT = Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "baustein_gilt_von_tt" + i.ToString()); //03
                                                            string sGiltBisTT = Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "baustein_gilt_bis_tt" + i.ToString()); //23
                                                            string sGeltVonJJ = Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "baustein_gilt_von_jj" + i.ToString()); //2018
                                                            string sGiltBisJJ = Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "baustein_gilt_bis_jj" + i.ToString()); //2019
                                                            string sGeltVonMM = Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "baustein_gilt_von_mm" + i.ToString()); //10
                                                            string sGiltBisMM = Functions.Get_EinstellungWert(sZeitTempArray[1].Split('|'), "baustein_gilt_bis_mm" + i.ToString()); //10

                                                            // A block counts only when all six parts (day, month
                                                            // and year for start and end) are present; blocks
                                                            // with missing parts are skipped.
                                                            if (!string.IsNullOrWhiteSpace(sGeltVonTT) && !string.IsNullOrWhiteSpace(sGiltBisTT) && !string.IsNullOrWhiteSpace(sGeltVonMM) && !string.IsNullOrWhiteSpace(sGiltBisMM) && !string.IsNullOrWhiteSpace(sGeltVonJJ) && !string.IsNullOrWhiteSpace(sGiltBisJJ))
                                                            {
                                                                //Datum generieren von
                                                                DateTime DatumVon_Temp = new DateTime(Functions.Get_Integer(sGeltVonJJ), Functions.Get_Integer(sGeltVonMM), Functions.Get_Integer(sGeltVonTT));
                                                                // An impossible date such as 31.02 makes the
                                                                // DateTime constructor throw. The outer catch then
                                                                // returns the error message, after the old
                                                                // surcharges have already been deleted.
                                                                DateTime DatumBis_Temp = new DateTime(Functions.Get_Integer(sGiltBisJJ), Functions.Get_Integer(sGiltBisMM), Functions.Get_Integer(sGiltBisTT));

                                                                //Wurde als Datum ein Datum aus der Vergangenheit eingetragen, so gilt die Verpflegung die man angebot (von heute ausgehend)
                                                                if (DatumVon_Temp.Date < DateTime.Now.Date)
                                                                    DatumVon_Temp = DateTime.Now;

                                                                //Wurde als Datum ein Datum aus der übernächsten Saison eingetragen, so gilt die Saison, die bis zum jetzigen Saison-Ende gültig ist.
                                                                if (DatumBis_Temp.Date > new DateTime(DateTime.Now.AddYears(2).Year, 12, 31).Date)
                                                                    DatumBis_Temp = new DateTime(DateTime.Now.AddYears(2).Year, 12, 31);

                                                                //Werte gültig?
                                                                if (DatumVon_Temp.Year <= DateTime.Now.AddYears(2).Year && DatumBis_Temp.Date >= DateTime.Now.Date)
                                                                {
                                                                    // The year loop uses the entered years, while the
                                                                    // day loop uses the clamped dates. For 10.03 of one
                                                                    // year to 20.02 of the next, both years walk the
                                                                    // whole range, and dates not found in that year's
                                                                    // L_A are skipped by the null check.
                                                                    for (int iJahr = Functions.Get_Integer(sGeltVonJJ); iJahr <= Functions.Get_Integer(sGiltBisJJ); iJahr++)
                                                                    {
                                                                        Zulassen Zulassen_Temp = HpVpZuschlagDaten_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                                                        if (Zulassen_Temp != null)
                                                                        {
                                                                            for (DateTime DateTime_Temp = DatumVon_Temp.Date; DateTime_Temp <= DatumBis_Temp.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                                            {
                                                                                Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                                                if (Aktiv_Temp != null)
                                                                                    Aktiv_Temp.bAktiv = true;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                        }//eol baustein

                                                    }//eol baustein else
                                                }
                                            }
                                        }
                                    }
                                    #endregion

                                    //Neu anlegen
                                    if (guid_Temp==Guid.Empty)
                                        HpVpZuschlagDatenFunctions.Insert_HpVpZuschlag(HpVpZuschlagDaten_Temp, "Update", false);
                                    //oder updaten
                                    else
                                        HpVpZuschlagDatenFunctions.Update_HpVpZuschlag(HpVpZuschlagDaten_Temp, "Update");

                                    #region Preise
                                    // The price is field 3 of the row, so it is always non-empty
                                    // here because of the check above.
                                    string sPreis = Functions.Get_Daten(sZuschlagDetails, 3);
                                    if (Functions.Check_Decimal(sPreis) && HpVpZuschlagDaten_Temp.L_Z != null)
                                    {
                                        // Parsing uses en-US with only AllowDecimalPoint, so
                                        // "12.50" becomes 12.5 whatever the server culture is.
                                        double dPreis = Convert.ToDouble(decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                        // Prices are written for the current year and the two
                                        // following years, matching the range of the day flags.
                                        for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                                        {
                                            //Abspeichern
                                            Preisliste Preisliste_Temp = new Preisliste();
                                            // A new record gets an empty price list built for its
                                            // name and Id. An existing record loads the hotel's
                                            // complete price list for that year.
                                            if (guid_Temp == Guid.Empty)
                                                Preisliste_Temp = HpVpZuschlagPreiseFunctions.Get_LeerePreisliste(sHotelId, sZuschlagDetails[1].Trim(), iJahr, HpVpZuschlagDaten_Temp.Id);
                                            else
                                                Preisliste_Temp = HpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Update", iJahr);

                                            DateTime Beginn_Temp = new DateTime(iJahr, 1, 1);
                                            if (iJahr == DateTime.Now.Year)
                                                Beginn_Temp = DateTime.Now;

                                            Zulassen Zulassen_Temp = HpVpZuschlagDaten_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahr);

                                            // If any of these four is missing, that year is
                                            // skipped and nothing is saved for it.
                                            if (Preisliste_Temp != null && Zulassen_Temp != null && Preisliste_Temp.L_P != null && Zulassen_Temp.L_A != null)
                                            {
                                                {
                                                    // The price row is matched by the row's German name,
                                                    // trimmed and compared without regard to case.
                                                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.sBez.Trim().ToUpper() == sZuschlagDetails[1].Trim().ToUpper());

                                                    if (Preise_Temp != null && Preise_Temp.L_PD != null)
                                                    {
                                                        //Vorbelegung der Preise bis Ende des Jahres:
                                                        for (DateTime DateTime_Temp = Beginn_Temp.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                        {
                                                            PreisDatum PreisDatum_Temp = Preise_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                            Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                            // Only active days receive the price, so inactive
                                                            // days keep whatever price they already had.
                                                            if (PreisDatum_Temp != null && Aktiv_Temp != null && Aktiv_Temp.bAktiv)
                                                            {
                                                                PreisDatum_Temp.dPreis = dPreis;
                                                            }
                                                        }
                                                    }
                                                }

                                                //Preise abspeichern:
                                                HpVpZuschlagPreiseFunctions.Update_Preise(Preisliste_Temp, sHotelId, "Update");
                                            }
                                        }//eol-Jahr

                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                }
                // Rows that were skipped give no sign of it in this message.
                return "Update_Zuschlaege erfolgreich";
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_Zuschlaege, bitte Daten überprüfen!";
            }
        }

        /// <summary>
        /// Überprüft, ob ein Verpflegungszuschlag in der Saison bereits angelegt wurde.
        /// Indem die DB nach einem Verpflegungszuschlag mit gleicher Bezeichnung und Typ nachschaut.
        /// </summary>
        /// <param name="HpVpZuschlagDaten_Temp"></param>
        /// <returns></returns>
        public Guid Get_ZuschlagId(HpVpZuschlagDaten HpVpZuschlagDaten_Temp)
        {
            try
            {
                SqlFunctions SqlFunctions = new SqlFunctions();
                Functions Functions = new Functions();
                // Matches on hotel, numeric type value and German name. The hotel id and name pass
                // through Check_Eingaben before they are put into the query text.
                System.Data.DataTable dt = SqlFunctions.Get_DataFromDatabase("select ID from HPVPZUSCHLAEGE where HOTEL_ID='" + Functions.Check_Eingaben(HpVpZuschlagDaten_Temp.sHotelId, true, -1) + "' and TYP='" + ((int)HpVpZuschlagDaten_Temp.enumZuschlagTyp).ToString() + "' and BEZEICHNUNG_DEUTSCH='" + Functions.Check_Eingaben(HpVpZuschlagDaten_Temp.sBezDe, true, -1) + "'");
                // Returns the ID of the first row at once, so further matches are ignored. With no
                // rows the loop does not run, and Guid.Empty follows.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    return (Guid)Functions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                }
                return Guid.Empty;
            }
            catch (Exception)
            {
                // Any failure also gives Guid.Empty, so the caller treats the surcharge as new and
                // inserts it.
                return Guid.Empty;
            }
        }
        #endregion

        #region Insert
        /// <summary>
        /// Frühstück, Halbpension, Dreiviertelpension, Vollpension oder All Inclusive in eine Saison und im Hotel hinterlegen.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sBezeichnungDeutsch"></param>
        /// <param name="sBezeichnungEnglisch"></param>
        /// <param name="iSortierung"></param>
        /// <param name="sKalenderAktuellesJahr"></param>
        /// <param name="sKalenderNaechstesJahr"></param>
        /// <param name="iPflichtverpflegung"></param>
        private void Insert_Verpflegung(string sHotelId, string sBezeichnungDeutsch, string sBezeichnungEnglisch, int iSortierung, string sKalenderAktuellesJahr, string sKalenderNaechstesJahr, int iPflichtverpflegung)
        {
            try
            {
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions = new HpVpZuschlagDatenFunctions();
                // Each call starts from a fresh template loaded with Guid.Empty.
                HpVpZuschlagDaten HpVpZuschlagDaten_Temp = HpVpZuschlagDatenFunctions.Get_HpVpZuschlag(Guid.Empty, "Update", sHotelId);
                HpVpZuschlagDaten_Temp.iSortierung = iSortierung;
                HpVpZuschlagDaten_Temp.sBezDe = sBezeichnungDeutsch;
                HpVpZuschlagDaten_Temp.sBezEn = sBezeichnungEnglisch;
                HpVpZuschlagDaten_Temp.sHotelId = sHotelId;

                // The calendar holds one character per day of the year. A '1' at position
                // DayOfYear-1 deactivates that day, unless this meal plan is the one that is
                // always offered. With "0110", 2 and 3 January become inactive.
                if (!string.IsNullOrWhiteSpace(sKalenderAktuellesJahr))
                {
                    Zulassen Zulassen_Temp = HpVpZuschlagDaten_Temp.L_Z.FirstOrDefault(o => o.iJahr == DateTime.Now.Year);
                    if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                    {
                        // Walks the whole year from 1 January, unlike the price helpers, which
                        // start at today for the current year.
                        for (DateTime DateTime_Temp = new DateTime(DateTime.Now.Year, 1, 1).Date; DateTime_Temp <= new DateTime(DateTime.Now.Year, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                            if (Aktiv_Temp != null)
                            {
                                // Every existing day is first set active, so only the calendar can
                                // turn a day off.
                                Aktiv_Temp.bAktiv = true;
                                int iTyp_Temp = 0;
                                // Maps the German names to codes 2, 3, 4, 5 and 7 for comparison
                                // with iPflichtverpflegung. Any other name gives 0.
                                switch (sBezeichnungDeutsch.Trim().ToUpper())
                                {
                                    case "FRÜHSTÜCK": iTyp_Temp = 2;
                                        break;
                                    case "HALBPENSION": iTyp_Temp = 3;
                                        break;
                                    case "DREIVIERTELPENSION": iTyp_Temp = 4;
                                        break;
                                    case "VOLLPENSION": iTyp_Temp = 5;
                                        break;
                                    case "ALL INCLUSIVE": iTyp_Temp = 7;
                                        break;
                                }
                                // Days beyond the length of the calendar stay active. A
                                // 59-character string covers 1 January to 28 February only.
                                if (sKalenderAktuellesJahr.Trim().Length >= DateTime_Temp.DayOfYear && iTyp_Temp != iPflichtverpflegung)
                                {
                                    // Only the character "1" deactivates a day; every other
                                    // character leaves it active.
                                    if (sKalenderAktuellesJahr.Trim().Substring(DateTime_Temp.DayOfYear-1, 1).Trim().ToUpper() == "1")
                                        Aktiv_Temp.bAktiv = false;
                                }
                            }
                        }
                    }
                }
                // Same procedure for next year, using the string the caller passes as the
                // next-year calendar.
                if (!string.IsNullOrWhiteSpace(sKalenderNaechstesJahr))
                {
                    Zulassen Zulassen_Temp = HpVpZuschlagDaten_Temp.L_Z.FirstOrDefault(o => (o.iJahr == DateTime.Now.AddYears(1).Year));
                    if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
                    {
                        // The loop covers the full next year from 1 January to 31 December.
                        for (DateTime DateTime_Temp = new DateTime(DateTime.Now.AddYears(1).Year, 1, 1).Date; DateTime_Temp <= new DateTime(DateTime.Now.AddYears(1).Year, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                            if (Aktiv_Temp != null)
                            {
                                Aktiv_Temp.bAktiv = true;
                                int iTyp_Temp = 0;
                                switch (sBezeichnungDeutsch.Trim().ToUpper())
                                {
                                    case "FRÜHSTÜCK": iTyp_Temp = 2;
                                        break;
                                    case "HALBPENSION": iTyp_Temp = 3;
                                        break;
                                    case "DREIVIERTELPENSION": iTyp_Temp = 4;
                                        break;
                                    case "VOLLPENSION": iTyp_Temp = 5;
                                        break;
                                    case "ALL INCLUSIVE": iTyp_Temp = 7;
                                        break;
                                }
                                if (sKalenderNaechstesJahr.Trim().Length >= DateTime_Temp.DayOfYear && iTyp_Temp != iPflichtverpflegung)
                                {
                                    if (sKalenderNaechstesJahr.Trim().Substring(DateTime_Temp.DayOfYear-1, 1).Trim().ToUpper() == "1")
                                        Aktiv_Temp.bAktiv = false;
                                }
                            }
                        }
                    }
                }
                // Always inserts; no lookup such as Get_ZuschlagId is done first.
                HpVpZuschlagDatenFunctions.Insert_HpVpZuschlag(HpVpZuschlagDaten_Temp, "Update", false);
            }
            catch (Exception ex)
            {
                Functions Functions = new Functions();
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is logged and mailed here, and again by the catch block of
                // Update_Zuschlaege after the rethrow.
                throw;
            }
        }

        /// <summary>
        /// Preise zur Verpflegung in einem bestimmten Jahr hinterlegen und abspeichern
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="iJahr"></param>
        /// <param name="sBezeichnung"></param>
        /// <param name="sVerpflegung"></param>
        /// <param name="iIndexZeitraumA"></param>
        /// <param name="iIndexZeitraumB"></param>
        private void Insert_VerpflegungPreise(string sHotelId, int iJahr, string sBezeichnung, string[] sVerpflegung, int iIndexZeitraumA, int iIndexZeitraumB)
        {
            Functions Functions = new Functions();
            try
            {
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                Preisliste Preisliste_Temp = new Preisliste();
                // The list is loaded once per call. It is saved at the end even if no price row
                // matched the name.
                Preisliste_Temp = HpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Update", iJahr);//Alle HpVp-Zuschlagspreise zu dieser Saison bekommen

                // For the current year, days before today keep their stored prices.
                DateTime Beginn_Temp = new DateTime(iJahr, 1, 1);
                if (iJahr == DateTime.Now.Year)
                    Beginn_Temp = DateTime.Now;

                if (Preisliste_Temp.L_P != null)
                {
                    // The price row is found by German name, trimmed and compared without regard
                    // to case.
                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.sBez.Trim().ToUpper() == sBezeichnung.Trim().ToUpper());
                    if (Preise_Temp != null)
                    {
                        DateTime DatumBis_Temp = new DateTime(iJahr, 12, 31);
                        // Fields 50, 51 and 52 hold day, month and year of the switch date. If any
                        // of them is missing, period A runs to 31 December.
                        if (Functions.Get_Daten(sVerpflegung, 50) != "" && Functions.Get_Daten(sVerpflegung, 51) != "" && Functions.Get_Daten(sVerpflegung, 52) != "")
                        {
                            DatumBis_Temp = new DateTime(Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 52)), Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 51)), Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 50)));
                        }
                        if (Preise_Temp.L_PD != null)
                        {
                            string sPreis_HS_ZeitraumA_Temp = Functions.Get_Daten(sVerpflegung, iIndexZeitraumA);
                            if (Functions.Check_Decimal(sPreis_HS_ZeitraumA_Temp))
                            {
                                //Preisberechnung nach Belegung zum Zeitraum Saison-Beginn bis 1. TT (Preis pro Person/Tag bei HS min 2 Pers.)
                                double dPreis = Convert.ToDouble(decimal.Parse(sPreis_HS_ZeitraumA_Temp, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                // Period A runs from the start day through the switch date, both
                                // days included.
                                for (DateTime DateTime_Temp = Beginn_Temp.Date; DateTime_Temp <= DatumBis_Temp.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                {
                                    PreisDatum PreisDatum_Temp = Preise_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                    if (PreisDatum_Temp != null)
                                        PreisDatum_Temp.dPreis = dPreis;
                                }
                            }
                            string sPreis_HS_ZeitraumB_Temp = Functions.Get_Daten(sVerpflegung, iIndexZeitraumB);
                            if (Functions.Check_Decimal(sPreis_HS_ZeitraumB_Temp))
                            {
                                //Preisberechnung nach Belegung zum Zeitraum 1. TT bis Saison-Ende (Preis pro Person/Tag bei HS min 2 Pers.)
                                double dPreis = Convert.ToDouble(decimal.Parse(sPreis_HS_ZeitraumB_Temp, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                // Period B is written only when a switch date was given. It starts
                                // on the switch date itself, so that day first gets price A and is
                                // then overwritten with price B. Example: with a switch on 15.07,
                                // days up to 14.07 get A and 15.07 to 31.12 get B.
                                if (DatumBis_Temp != new DateTime(iJahr, 12, 31))
                                {
                                    // The loop ends on 31 December of iJahr.
                                    for (DateTime DateTime_Temp = DatumBis_Temp.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                    {
                                        PreisDatum PreisDatum_Temp = Preise_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                        if (PreisDatum_Temp != null)
                                            PreisDatum_Temp.dPreis = dPreis;
                                    }
                                }
                            }
                        }
                    }
                }
                //Preise abspeichern:
                HpVpZuschlagPreiseFunctions.Update_Preise(Preisliste_Temp, sHotelId, "Update");
            }
            catch (Exception ex)
            {
                // The error is logged and mailed here and again by the caller after the rethrow.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Preise für Kinder zur Verpflegung in einem bestimmten Jahr hinterlegen und abspeichern
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="iJahr"></param>
        /// <param name="sBezeichnung"></param>
        /// <param name="sVerpflegung"></param>
        /// <param name="iIndexKind1ZeitraumA"></param>
        /// <param name="iIndexKind1ZeitraumB"></param>
        /// <param name="iIndexKind2ZeitraumA"></param>
        /// <param name="iIndexKind2ZeitraumB"></param>
        /// <param name="iIndexKind3ZeitraumA"></param>
        /// <param name="iIndexKind3ZeitraumB"></param>
        /// <param name="iIndexKind4ZeitraumA"></param>
        /// <param name="iIndexKind4ZeitraumB"></param>
        /// <param name="iIndexKind5ZeitraumA"></param>
        /// <param name="iIndexKind5ZeitraumB"></param>
        /// <param name="sPreiseDetail">Einstellungen, bitte mit Functions.Get_EinstellungWert(...) auslesen</param>
        private void Insert_VerpflegungPreiseKinder(string sHotelId, int iJahr, string sBezeichnung, string[] sVerpflegung, int iIndexKind1ZeitraumA, int iIndexKind1ZeitraumB, int iIndexKind2ZeitraumA, int iIndexKind2ZeitraumB, int iIndexKind3ZeitraumA, int iIndexKind3ZeitraumB, int iIndexKind4ZeitraumA, int iIndexKind4ZeitraumB, int iIndexKind5ZeitraumA, int iIndexKind5ZeitraumB, string[] sPreiseDetail)
        {
            Functions Functions = new Functions();
            try
            {
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                Preisliste Preisliste_Temp = new Preisliste();
                // The same yearly price list as for adults is loaded again. Adult prices saved by
                // earlier calls are part of what is loaded here.
                Preisliste_Temp = HpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Update", iJahr);

                DateTime Beginn_Temp = new DateTime(iJahr, 1, 1);
                if (iJahr == DateTime.Now.Year)
                    Beginn_Temp = DateTime.Now;

                if (Preisliste_Temp.L_P != null)
                {
                    Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.sBez.Trim().ToUpper() == sBezeichnung.Trim().ToUpper());
                    if (Preise_Temp != null)
                    {
                        // Uses the same switch date from fields 50 to 52 as the adult prices.
                        DateTime DatumBis_Temp = new DateTime(iJahr, 12, 31);
                        if (Functions.Get_Daten(sVerpflegung, 50) != "" && Functions.Get_Daten(sVerpflegung, 51) != "" && Functions.Get_Daten(sVerpflegung, 52) != "")
                        {
                            DatumBis_Temp = new DateTime(Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 52)), Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 51)), Functions.Get_Integer(Functions.Get_Daten(sVerpflegung, 50)));
                        }
                        // Without age tiers on the price row, no child price is written, but the
                        // list is still saved.
                        if (Preise_Temp.L_Kps != null)
                        {
                            // The number of children is read from the max_kinder setting in
                            // element 100 of the detail array, split on '&'. Children 1 to 5 map
                            // to the index pairs passed in.
                            for (int i = 1; i <= Functions.Get_Integer(Functions.Get_EinstellungWert(sPreiseDetail[100].Split('&'), "max_kinder")); i++)
                            {
                                int iIndexAKind = 0;
                                int iIndexBKind = 0;
                                switch (i)
                                {
                                    case 1:
                                        iIndexAKind = iIndexKind1ZeitraumA;
                                        iIndexBKind = iIndexKind1ZeitraumB;
                                        break;
                                    case 2:
                                        iIndexAKind = iIndexKind2ZeitraumA;
                                        iIndexBKind = iIndexKind2ZeitraumB;
                                        break;
                                    case 3:
                                        iIndexAKind = iIndexKind3ZeitraumA;
                                        iIndexBKind = iIndexKind3ZeitraumB;
                                        break;
                                    case 4:
                                        iIndexAKind = iIndexKind4ZeitraumA;
                                        iIndexBKind = iIndexKind4ZeitraumB;
                                        break;
                                    case 5:
                                        iIndexAKind = iIndexKind5ZeitraumA;
                                        iIndexBKind = iIndexKind5ZeitraumB;
                                        break;
                                }
                                // The child's age comes from the setting alter_kind followed by
                                // the child number.
                                int iAlter = Functions.Get_Integer(Functions.Get_EinstellungWert(sPreiseDetail[100].Split('&'), "alter_kind" + i.ToString()));

                                //Alterskategorie zum Kind ermitteln
                                Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(o => (o.iVon <= iAlter && o.iBis >= iAlter));

                                // A child whose age fits no tier is skipped.
                                if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.L_PD != null)
                                {
                                    string sPreis_HS_ZeitraumA_Temp = Functions.Get_Daten(sVerpflegung, iIndexAKind);
                                    if (Functions.Check_Decimal(sPreis_HS_ZeitraumA_Temp))
                                    {
                                        //Preisberechnung nach Belegung zum Zeitraum Saison-Beginn bis 1. TT (Preis pro Person/Tag bei HS min 2 Pers.)
                                        double dPreis = Convert.ToDouble(decimal.Parse(sPreis_HS_ZeitraumA_Temp, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                        // Same period A range as for adults: from the start day
                                        // through the switch date.
                                        for (DateTime DateTime_Temp = Beginn_Temp.Date; DateTime_Temp <= DatumBis_Temp.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                        {
                                            PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (PreisDatum_Temp != null)
                                                PreisDatum_Temp.dPreis = dPreis;
                                        }
                                    }
                                    string sPreis_HS_ZeitraumB_Temp = Functions.Get_Daten(sVerpflegung, iIndexBKind);
                                    if (Functions.Check_Decimal(sPreis_HS_ZeitraumB_Temp))
                                    {
                                        //Preisberechnung nach Belegung zum Zeitraum 1. TT bis Saison-Ende (Preis pro Person/Tag bei HS min 2 Pers.)
                                        double dPreis = Convert.ToDouble(decimal.Parse(sPreis_HS_ZeitraumB_Temp, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")));
                                        // Period B again starts on the switch date and overwrites
                                        // that day's period A price.
                                        if (DatumBis_Temp != new DateTime(iJahr, 12, 31))
                                        {
                                            for (DateTime DateTime_Temp = DatumBis_Temp.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                            {
                                                PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                if (PreisDatum_Temp != null)
                                                    PreisDatum_Temp.dPreis = dPreis;
                                            }
                                        }
                                    }
                                }
                            }//eol Kinder
                        }
                    }
                }
                //Preise abspeichern:
                HpVpZuschlagPreiseFunctions.Update_Preise(Preisliste_Temp, sHotelId, "Update");
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows after logging, so the caller's catch block logs and mails the error a
                // second time.
                throw;
            }
        }
        #endregion


    }
}
