/*
 * Reads and writes arrangement prices in ARRANGEMENT_PREISE, where each row holds one year in
 * columns TAG001 to TAG366 for one arrangement, one category and either a person count or a child
 * price tier. The Get_Preisliste overloads and Get_LeerePreisliste build a Preislisten tree of
 * years, Preise and ArrangementKategorie, then call Check_Listen. Check_Listen inserts rows
 * through Insert_Preise and Insert_Kinderpreisstufe for each missing person count or child tier,
 * so reading can also write to the database. Update_Preise, Update_PreiseAusfuellhilfe and
 * Update_PreiseVomVorjahr turn edited trees or last year's rows back into UPDATE statements, and
 * failures are logged through Write_ProtokollFehler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.Arrangements
{
    /// <summary>
    /// The class has no fields and keeps no state between calls. Every method creates its own
    /// Functions and SqlFunctions objects, and Check_Listen passes the tree to the insert helpers
    /// by ref. Concurrent calls therefore share nothing here except the database rows they read and
    /// write.
    /// </summary>
    public class ArrangementPreiseFunctions
    {
        /// <summary>
        /// Registers a quick-access entry that reopens the price editor for one arrangement, month
        /// and year. Exceptions are logged but not rethrown, so callers never learn that the entry
        /// failed; nothing is returned.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, Guid ArrangementId, int iJahr, int iMonat)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                string sBezDe = ""; string sBezEn = "";
                // Looks up the arrangement's German and English names. The filter is passed as an
                // extra SQL fragment that starts with "and", so Get_DatenAusDatenbank is expected
                // to append it to its own hotel and table condition.
                DataTable DataTable_Temp = Functions_Temp.Get_DatenAusDatenbank(sHotelId, "ARRANGEMENT_DATEN", "and ID='" + ArrangementId + "'");
                // If the arrangement row is missing or the table is null, both names stay empty
                // strings and the entry is still saved with titles such as "Preise Angebot (: 3 -
                // iJahr)".
                if (DataTable_Temp != null && DataTable_Temp.Rows.Count > 0)
                {
                    sBezDe = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[0]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString();
                    sBezEn = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[0]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString();
                }

                // Page "ArrangementPreise", action "Edit", the arrangement id and the query
                // "iJahr=...&iMonat=..." together address the editor page. With sBezDe "Wellness",
                // iMonat 3 and iJahr Y, the German title becomes "Preise Angebot (Wellness: 3 -
                // Y)". The month is not zero-padded.
                Functions_Temp.Set_Schnellzugriff(sHotelId, "ArrangementPreise", "Edit", ArrangementId.ToString(), "iJahr=" + iJahr + "&iMonat=" + iMonat, sUser, "Preise Angebot (" + sBezDe + ": " + iMonat + " - " + iJahr + ")", "Prices offer (" + sBezEn + ": " + iMonat + " - " + iJahr + ")");
            }
            catch (Exception ex)
            {
                // Because the catch only logs, a failing name lookup or Set_Schnellzugriff call
                // ends the method silently.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns every arrangement of one hotel as ArrangementDaten, in SORTIERUNG order. Only
        /// the id, hotel, sort order, occupancy bounds and the display name and description are
        /// filled. Errors are logged and rethrown.
        /// </summary>
        public List<ArrangementDaten> Get_Arrangementliste(string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                List<ArrangementDaten> List_Temp = new List<ArrangementDaten>();

                // The hotel id goes through Check_Eingaben before it is embedded in the statement.
                // The ORDER BY is what gives the list its sort order; the loop below keeps row
                // order.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_DATEN where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' order by SORTIERUNG");
                // There is no null check on the table, unlike the other readers in this class. A
                // null result throws on Rows and ends in the catch block, which logs and rethrows.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // BELEGUNG_MIN and BELEGUNG_MAX become iMin and iMax. The Get_Preisliste
                    // overloads later use these bounds to cap categories and to filter person
                    // counts.
                    ArrangementDaten Arrangement = new ArrangementDaten
                    {
                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SORTIERUNG"], "INT")),
                        iMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MAX"], "INT")),
                        iMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MIN"], "INT")),
                        sBezDe = Functions_Temp.Get_BezeichnungZumAnzeigen(DataTable_Temp, i),
                        sBesDe = Functions_Temp.Get_BeschreibungZumAnzeigen(DataTable_Temp, i)
                    };
                    List_Temp.Add(Arrangement);
                }

                return List_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The exception is rethrown after logging, so callers must handle it; an empty
                // list is never returned on error.
                throw;
            }
        }

        /// <summary>
        /// Builds the full price tree for one arrangement: the current year and the next two, each
        /// from today (current year) or January 1 to the year's end. Existing rows are loaded into
        /// the category lists, then Check_Listen inserts missing rows into the database. Currency,
        /// categories and child tiers are loaded once and shared by all years.
        /// </summary>
        public Preislisten Get_Preisliste(string sHotelId, string sUser, Guid ArrangementId)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                ArrangementDatenFunctions ArrangementFunctions_Temp = new ArrangementDatenFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                DataTable DataTable_Temp;
                // The currency is only carried on the result for display; no price value is
                // converted with it.
                var enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);

                // When Get_Arrangement yields null, no Preise is added for any year. Every price
                // row is then skipped at the ArrId lookup, and Check_Listen finds nothing to fill.
                ArrangementDaten Arrangement = ArrangementFunctions_Temp.Get_Arrangement(ArrangementId, "", sHotelId, sUser);

                // Liste aller Preise erstellen
                Preislisten Preislisten_Temp = new Preislisten
                {
                    L_P = new List<Preisliste>(),
                    L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId),
                    L_K = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, ""),
                    enumWaehrung = enumWaehrung,
                    iMin = 100,
                    iMax = 0
                };

                // Bis zwei Jahre in die Zukunft
                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                {
                    // The outer loop runs from DateTime.Now.Year to DateTime.Now.AddYears(2).Year,
                    // which is three years. Only the current year starts at today's day of year,
                    // so past days of this year are never loaded.
                    int iTagVon = 1;
                    if (iJahr == DateTime.Now.Year)
                        iTagVon = DateTime.Now.DayOfYear;

                    // Liste Preise erstellen
                    Preisliste Preisliste = new Preisliste
                    {
                        L_PA = new List<Preise>(),
                        iJahr = iJahr
                    };

                    // Bei Änderungen bzw. vorhandenem Arrangement, dieses erstellen
                    if (Arrangement != null)
                    {
                        // A fresh Preise and fresh ArrangementKategorie objects are built for each
                        // year. Edits in one year's tree therefore never alias another year's.
                        // Preislisten_Temp.iMin and iMax start at 100 and 0 before this loop, so
                        // the first category always replaces them.
                        Preise Preise = new Preise 
                        {
                            L_K = new List<ArrangementKategorie>()
                        };

                        // Zuweisung der Kategorien
                        if (Preislisten_Temp.L_K != null)
                        {
                            // Every configured category is added here, with no overlap test
                            // against the arrangement's bounds (the month overloads do test). Each
                            // category gets four empty lists: L_P and L_PV are filled from person
                            // rows, L_Kps and L_KpsV from child rows.
                            foreach (Admin.Konfiguration.Kategorie Kategorie in Preislisten_Temp.L_K)
                            {
                                // iMin is always 1 in this overload. iMax starts at the category's
                                // own maximum and is capped on the next lines.
                                ArrangementKategorie ArrangementKategorie_Temp = new ArrangementKategorie
                                {
                                    KId = Kategorie.Id,
                                    sHotelId = sHotelId,
                                    iMax = Kategorie.iMax,
                                    iStd = Kategorie.iStd,
                                    iMin = 1,
                                    sBez = Kategorie.sBezDe,
                                    L_P = new List<Person>(),
                                    L_PV = new List<Person>(),
                                    L_Kps = new List<Kinderpreisstufe>(),
                                    L_KpsV = new List<Kinderpreisstufe>()
                                };
                                Preise.L_K.Add(ArrangementKategorie_Temp);

                                // Caps the category at the arrangement maximum. With a category
                                // max of 6 and an arrangement max of 4, iMax becomes 4, so
                                // Check_Listen will not create person counts 5 and 6.
                                if (ArrangementKategorie_Temp.iMax > Arrangement.iMax)
                                    ArrangementKategorie_Temp.iMax = Arrangement.iMax;

                                // The minimum aggregate starts at the seed of 100. Since every
                                // category iMin here is 1, the result is 1 as soon as one category
                                // exists. With no categories it stays 100.
                                if (ArrangementKategorie_Temp.iMin < Preislisten_Temp.iMin)
                                    Preislisten_Temp.iMin = ArrangementKategorie_Temp.iMin;

                                // The tree's iMax becomes the largest capped category maximum,
                                // e.g. categories capped at 2 and 4 give 4. The same categories
                                // are visited for each year, so repeating the loop does not change
                                // the result.
                                if (ArrangementKategorie_Temp.iMax > Preislisten_Temp.iMax)
                                    Preislisten_Temp.iMax = ArrangementKategorie_Temp.iMax;
                            }
                        }

                        // Arrangement übernehmen
                        Preise.ArrId = Arrangement.Id;
                        Preise.sBez = Arrangement.sBezDe;
                        Preise.sBes = Arrangement.sBesDe;
                        // Preise.iMin 1 and iMax equal to the arrangement's maximum form the
                        // person-count window used below. Rows whose PERSONENANZAHL falls outside
                        // 1..Arrangement.iMax are not loaded, even if a category allows more.
                        Preise.iMin = 1;
                        Preise.iMax = Arrangement.iMax;
                        Preisliste.L_PA.Add(Preise);
                    }

                    // One query per year fetches all rows for this hotel, year and arrangement,
                    // covering every category, person count and child tier. The year and
                    // arrangement id are embedded as quoted strings.
                    DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr + "' and ARRANGEMENT_ID='" + ArrangementId + "'");
                    if (DataTable_Temp != null)
                    {
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Prüfen ob es das Arrangement in den gewünschten Preisen gibt
                            Preise Preise = Preisliste.L_PA.FirstOrDefault(o => o.ArrId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID"));
                            // Rows are matched to the Preise of this year by ARRANGEMENT_ID; with
                            // a null arrangement the list is empty and the row is skipped. Rows
                            // with a NULL PREISTYP are skipped before any conversion, because the
                            // type decides which list the row goes to.
                            if (Preise != null && DataTable_Temp.Rows[i]["PREISTYP"] != DBNull.Value)
                            {
                                // Kategorie bzw. Kinderpreisstufe finden, wo die Preise zu zuweisen sind
                                ArrangementKategorie ArrangementKategorie_Temp = Preise.L_K.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                // Rows for a category that is no longer among the hotel's
                                // categories find no ArrangementKategorie and are ignored. They
                                // stay in the database untouched.
                                if (ArrangementKategorie_Temp != null)
                                {
                                    // Tagespreise / Tagespreise mit Änderungen in der Vergangenheit
                                    if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0 ||
                                        Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 2)
                                    {
                                        // Nur Personenzahl von Arrangement zu beachten
                                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT").ToString()) >= Preise.iMin &&
                                            Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT").ToString()) <= Preise.iMax)
                                        {
                                            // PREISTYP 0 and 2 rows become Person entries; 0 goes
                                            // to L_P and 2 to L_PV. The entry's Id is the row ID,
                                            // which Update_Preise later uses in its WHERE clause,
                                            // so it must not be replaced.
                                            Person Person_Temp = new Person
                                            {
                                                Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                                sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT")),
                                                L_PD = new List<PreisDatum>()
                                            };

                                            // Walks day numbers up to 366 whatever the year's
                                            // length, starting at iTagVon. For the current year
                                            // that is today's day of year, so earlier days get no
                                            // PreisDatum.
                                            for (int iTag = iTagVon; iTag <= 366; iTag++)
                                            {
                                                // Builds the column name with three digits, e.g. day
                                                // 5 gives "TAG005" and day 366 gives "TAG366".
                                                string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                // The date is built from the row's JAHR, which
                                                // equals iJahr because of the query. In a non-leap
                                                // year day 366 lands on January 1 of the next year;
                                                // the year check below drops it.
                                                DateTime Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                // The column is read before the year test, so TAG366
                                                // is read even in non-leap years. The table must
                                                // therefore always have all 366 columns.
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "DOUBLE"));

                                                if (Datum.Year == iJahr)
                                                {
                                                    PreisDatum Preisdatum = new PreisDatum
                                                    {
                                                        Datum = Datum,
                                                        dPreis = dPreis
                                                    };                                                    
                                                    Person_Temp.L_PD.Add(Preisdatum);
                                                }
                                            }

                                            // Preise zuweisen
                                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                                                ArrangementKategorie_Temp.L_P.Add(Person_Temp);
                                            else
                                                ArrangementKategorie_Temp.L_PV.Add(Person_Temp);
                                        }
                                    }
                                    // Kinderpreise
                                    else
                                    {
                                        // Kinderpreisstufe finden die zu der Kinderpreisstufen-Id passt
                                        if (Preislisten_Temp.L_Kps != null)
                                        {
                                            // Any PREISTYP other than 0 or 2 is handled as a child
                                            // price. The row's KINDERPREISSTUFE_ID must match a
                                            // configured tier, otherwise the row is ignored; with
                                            // no tier list at all, every child row is skipped.
                                            Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufe = Preislisten_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));
                                            if (Kinderpreisstufe != null)
                                            {
                                                // Id is the database row ID, used for updates, while
                                                // KpsId is the configured tier's id, used for
                                                // matching in Check_Listen and the fill helpers.
                                                // iVon and iBis are copied from the configuration,
                                                // not from the row.
                                                Kinderpreisstufe Kinderpreisstufe_Temp = new Kinderpreisstufe
                                                {
                                                    Id      = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                                    sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                    KpsId   = Kinderpreisstufe.Id,
                                                    iVon    = Kinderpreisstufe.iVon,
                                                    iBis    = Kinderpreisstufe.iBis,
                                                    L_PD    = new List<PreisDatum>()
                                                };

                                                // Same day walk and year filter as for person
                                                // prices: from iTagVon up to 366, dropping the day
                                                // that spills into the next year.
                                                for (int iTag = iTagVon; iTag <= 366; iTag++)
                                                {
                                                    string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                    DateTime Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                    double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "DOUBLE"));

                                                    if (Datum.Year == iJahr)
                                                    {
                                                        PreisDatum Preisdatum = new PreisDatum
                                                        {
                                                            Datum = Datum,
                                                            dPreis = dPreis
                                                        };
                                                        Kinderpreisstufe_Temp.L_PD.Add(Preisdatum);
                                                    }
                                                }

                                                // Preise zuweisen
                                                if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 1)
                                                    ArrangementKategorie_Temp.L_Kps.Add(Kinderpreisstufe_Temp);
                                                else
                                                    ArrangementKategorie_Temp.L_KpsV.Add(Kinderpreisstufe_Temp);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The year is added even when no rows matched, so the result always has three
                    // Preisliste entries, in ascending year order.
                    Preislisten_Temp.L_P.Add(Preisliste);
                }


                // Prüfen, ob alle möglichen Preise bzw. Pereonenanzahl vorhanden sind
                // Zum jeweiligen Jahr die Kategorien überprüfen
                Check_Listen(ref Preislisten_Temp, Preislisten_Temp.L_Kps, sHotelId, sUser);

                // Before this point Check_Listen may have inserted new ARRANGEMENT_PREISE rows, so
                // calling this method twice can produce rows on the first call only.
                return Preislisten_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown after logging; a caller never receives a partly built tree.
                throw;
            }
        }

        /// <summary>
        /// Same tree as the yearly overload, but each of the three years only carries the days of
        /// month iMonat. Categories are also kept only when their occupancy range overlaps the
        /// arrangement's. An iMonat outside 1..12 throws when the month's dates are built, and the
        /// exception is logged and rethrown.
        /// </summary>
        public Preislisten Get_Preisliste(string sHotelId, string sUser, Guid ArrangementId, int iMonat)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                ArrangementDatenFunctions ArrangementFunctions_Temp = new ArrangementDatenFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                DataTable DataTable_Temp;
                // The currency is stored on the result unchanged, as in the other overloads.
                EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);

                ArrangementDaten Arrangement = ArrangementFunctions_Temp.Get_Arrangement(ArrangementId, "", sHotelId, sUser);

                Preislisten Preislisten_Temp = new Preislisten
                {
                    L_P = new List<Preisliste>(),
                    L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId),
                    L_K = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, ""),
                    enumWaehrung = enumWaehrung,
                    iMin = 100,
                    iMax = 0
                };

                // iTagVon and iTagBis are recomputed for every year, because a month's day-of-year
                // range shifts by one after February in leap years.
                int iTagVon;
                int iTagBis;

                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                {
                    // February gives days 32..59 in a normal year and 32..60 in a leap year. March
                    // gives 60..90 in a normal year and 61..91 in a leap year.
                    iTagVon = new DateTime(iJahr, iMonat, 1).DayOfYear;
                    iTagBis = new DateTime(iJahr, iMonat, DateTime.DaysInMonth(iJahr, iMonat)).DayOfYear;
                    // For the current year, a month that has started or already passed starts at
                    // today instead. Example: today is March 15 in a normal year (day 74) and
                    // iMonat is 2. iTagVon becomes 74, iTagBis stays 59, the day loop never runs,
                    // and that year's entries get empty day lists.
                    if (iJahr == DateTime.Now.Year && iMonat <= DateTime.Now.Month)
                        iTagVon = DateTime.Now.DayOfYear;

                    Preisliste Preisliste = new Preisliste
                    {
                        L_PA = new List<Preise>(),
                        iJahr = iJahr
                    };

                    // Without an arrangement, this year's Preisliste stays empty and all its rows
                    // are skipped.
                    if (Arrangement != null)
                    {
                        Preise Preise = new Preise
                        {
                            L_K = new List<ArrangementKategorie>()
                        };
                        if (Preislisten_Temp.L_K != null)
                        {
                            foreach (Admin.Konfiguration.Kategorie Kategorie in Preislisten_Temp.L_K)
                            {
                                // Keeps a category only if its range overlaps the arrangement's.
                                // With an arrangement of 2..4, a category of 1..6 passes (6 >= 2
                                // and 1 <= 4). A category of 1..1 fails because 1 >= 2 is false.
                                if (Kategorie.iMax >= Arrangement.iMin && Kategorie.iMin <= Arrangement.iMax)
                                {
                                    ArrangementKategorie ArrangementKategorie_Temp = new ArrangementKategorie
                                    {
                                        KId = Kategorie.Id,
                                        sHotelId = sHotelId,
                                        iMax = Kategorie.iMax,
                                        iStd = Kategorie.iStd,
                                        iMin = 1,
                                        sBez = Kategorie.sBezDe,
                                        L_P = new List<Person>(),
                                        L_PV = new List<Person>(),
                                        L_Kps = new List<Kinderpreisstufe>(),
                                        L_KpsV = new List<Kinderpreisstufe>()
                                    };
                                    Preise.L_K.Add(ArrangementKategorie_Temp);

                                    // The category minimum is raised to the arrangement's minimum.
                                    // For arrangement 2..4 and category 1..6, iMin becomes 2 and,
                                    // after the cap below, iMax becomes 4.
                                    if (ArrangementKategorie_Temp.iMin < Arrangement.iMin)
                                        ArrangementKategorie_Temp.iMin = Arrangement.iMin;

                                    // Aggregates the smallest adjusted category minimum into the
                                    // tree, starting from the seed of 100. In the example above
                                    // the tree's iMin becomes 2.
                                    if (ArrangementKategorie_Temp.iMin < Preislisten_Temp.iMin)
                                        Preislisten_Temp.iMin = ArrangementKategorie_Temp.iMin;

                                    if (ArrangementKategorie_Temp.iMax > Arrangement.iMax)
                                        ArrangementKategorie_Temp.iMax = Arrangement.iMax;

                                    // Aggregates the largest capped maximum, starting from 0. With
                                    // no overlapping categories, iMin stays 100 and iMax stays 0.
                                    if (ArrangementKategorie_Temp.iMax > Preislisten_Temp.iMax)
                                        Preislisten_Temp.iMax = ArrangementKategorie_Temp.iMax;
                                }
                            }
                        }
                        Preise.ArrId = Arrangement.Id;
                        Preise.sBez = Arrangement.sBezDe;
                        Preise.sBes = Arrangement.sBesDe;
                        Preise.iMin = 1;
                        Preise.iMax = Arrangement.iMax;
                        // Preise.iMin is fixed at 1, so this only drops the arrangement when its
                        // iMax is 0 or less. All its rows are then skipped and Check_Listen has
                        // nothing to fill.
                        if (Preise.iMin > 0 && Preise.iMax > 0)
                            Preisliste.L_PA.Add(Preise);
                    }

                    // Loads the whole year for the arrangement; the month restriction is applied
                    // only by the day loop.
                    DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr + "' and ARRANGEMENT_ID='" + ArrangementId + "'");
                    if (DataTable_Temp != null)
                    {
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            Preise Preise = Preisliste.L_PA.FirstOrDefault(o => o.ArrId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID"));
                            // Skips rows of other arrangements and rows without a PREISTYP, as in
                            // the yearly overload.
                            if (Preise != null && DataTable_Temp.Rows[i]["PREISTYP"] != DBNull.Value)
                            {
                                ArrangementKategorie ArrangementKategorie_Temp = Preise.L_K.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                if (ArrangementKategorie_Temp != null)
                                {
                                    // Tagespreise / vergangene tagespreise
                                    if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0 ||
                                        Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 2)
                                    {
                                        // The person-count window is 1..Arrangement.iMax, not the
                                        // category's adjusted iMin. A count of 1 is still loaded
                                        // even when the arrangement's minimum is 2.
                                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT").ToString()) >= Preise.iMin &&
                                            Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT").ToString()) <= Preise.iMax)
                                        {
                                            Person Person_Temp = new Person
                                            {
                                                Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                                sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT")),
                                                L_PD = new List<PreisDatum>()
                                            };
                                            // Only the days iTagVon..iTagBis are copied, so each
                                            // Person carries at most one month of PreisDatum
                                            // entries per year.
                                            for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                                            {
                                                string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                DateTime Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "INT"));

                                                if (Datum.Year == iJahr)
                                                {
                                                    PreisDatum Preisdatum = new PreisDatum
                                                    {
                                                        Datum = Datum,
                                                        dPreis = dPreis
                                                    };
                                                    Person_Temp.L_PD.Add(Preisdatum);
                                                }
                                            }

                                            // PREISTYP 0 rows go to L_P; the only other value
                                            // reaching here is 2, which goes to L_PV.
                                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                                                ArrangementKategorie_Temp.L_P.Add(Person_Temp);
                                            else
                                                ArrangementKategorie_Temp.L_PV.Add(Person_Temp);
                                        }
                                    }
                                    // Kinderpreise
                                    else
                                    {
                                        if (Preislisten_Temp.L_Kps != null)
                                        {
                                            // Child rows must point to a configured tier,
                                            // otherwise they are dropped, as in the yearly
                                            // overload.
                                            Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufe = Preislisten_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));
                                            if (Kinderpreisstufe != null)
                                            {
                                                Kinderpreisstufe Kinderpreisstufe_Temp = new Kinderpreisstufe
                                                {
                                                    Id      = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                                    sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                    KpsId   = Kinderpreisstufe.Id,
                                                    iVon    = Kinderpreisstufe.iVon,
                                                    iBis    = Kinderpreisstufe.iBis,
                                                    L_PD    = new List<PreisDatum>()
                                                };

                                                for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                                                {
                                                    string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                    DateTime Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                    double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "INT"));

                                                    if (Datum.Year == iJahr)
                                                    {
                                                        PreisDatum Preisdatum = new PreisDatum
                                                        {
                                                            Datum = Datum,
                                                            dPreis = dPreis
                                                        };
                                                        Kinderpreisstufe_Temp.L_PD.Add(Preisdatum);
                                                    }
                                                }

                                                // PREISTYP 1 goes to L_Kps; every other non-person
                                                // type goes to L_KpsV.
                                                if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 1)
                                                    ArrangementKategorie_Temp.L_Kps.Add(Kinderpreisstufe_Temp);
                                                else
                                                    ArrangementKategorie_Temp.L_KpsV.Add(Kinderpreisstufe_Temp);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // All three years are added, including years whose day range was empty.
                    Preislisten_Temp.L_P.Add(Preisliste);
                }

                // Check_Listen fills person counts from 1 up to each category's capped iMax and
                // all configured tiers. Entries it inserts carry days from today or January 1 to
                // the year's end, not only this month.
                Check_Listen(ref Preislisten_Temp, Preislisten_Temp.L_Kps, sHotelId, sUser);

                return Preislisten_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the price tree for a single given year and month, with the same category overlap
        /// test and caps as the month overload. The result has exactly one Preisliste. An invalid
        /// year or month throws when the month's dates are built, and the exception is logged and
        /// rethrown.
        /// </summary>
        public Preislisten Get_Preisliste(string sHotelId, string sUser, Guid ArrangementId, int iJahr, int iMonat)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                ArrangementDatenFunctions ArrangementFunctions_Temp = new ArrangementDatenFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                DataTable DataTable_Temp;
                EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);

                ArrangementDaten Arrangement = ArrangementFunctions_Temp.Get_Arrangement(ArrangementId, "", sHotelId, sUser);

                Preislisten Preislisten_Temp = new Preislisten
                {
                    L_P = new List<Preisliste>(),
                    L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId),
                    L_K = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, ""),
                    enumWaehrung = enumWaehrung,
                    iMin = 100,
                    iMax = 0
                };

                // Day range of the requested month, e.g. iMonat 4 in a normal year gives days
                // 91..120.
                int iTagVon = new DateTime(iJahr, iMonat, 1).DayOfYear;
                int iTagBis = new DateTime(iJahr, iMonat, DateTime.DaysInMonth(iJahr, iMonat)).DayOfYear;
                // Only the current month of the current year is shortened to start today. A month
                // that lies wholly in the past keeps its full range, unlike the overload without a
                // year.
                if (iJahr == DateTime.Now.Year && iMonat == DateTime.Now.Month)
                    iTagVon = DateTime.Now.DayOfYear;

                // A single Preisliste is built directly, without a year loop.
                Preisliste Preisliste = new Preisliste
                {
                    L_PA = new List<Preise>(),
                    iJahr = iJahr
                };

                if (Arrangement != null)
                {
                    Preise Preise = new Preise
                    {
                        L_K = new List<ArrangementKategorie>()
                    };
                    if (Preislisten_Temp.L_K != null)
                    {
                        foreach (Admin.Konfiguration.Kategorie Kategorie in Preislisten_Temp.L_K)
                        {
                            // Same overlap rule as the month overload: the category must reach the
                            // arrangement's minimum and start no higher than its maximum.
                            if (Kategorie.iMax >= Arrangement.iMin && Kategorie.iMin <= Arrangement.iMax)
                            {
                                ArrangementKategorie ArrangementKategorie_Temp = new ArrangementKategorie
                                {
                                    KId = Kategorie.Id,
                                    sHotelId = sHotelId,
                                    iMax = Kategorie.iMax,
                                    iStd = Kategorie.iStd,
                                    iMin = 1,
                                    sBez = Kategorie.sBezDe,
                                    L_P = new List<Person>(),
                                    L_PV = new List<Person>(),
                                    L_Kps = new List<Kinderpreisstufe>(),
                                    L_KpsV = new List<Kinderpreisstufe>()
                                };
                                Preise.L_K.Add(ArrangementKategorie_Temp);

                                // Raises the category minimum to the arrangement's minimum, then
                                // the aggregates and the cap follow in the same order as in the
                                // month overload.
                                if (ArrangementKategorie_Temp.iMin < Arrangement.iMin)
                                    ArrangementKategorie_Temp.iMin = Arrangement.iMin;

                                if (ArrangementKategorie_Temp.iMin < Preislisten_Temp.iMin)
                                    Preislisten_Temp.iMin = ArrangementKategorie_Temp.iMin;

                                if (ArrangementKategorie_Temp.iMax > Arrangement.iMax)
                                    ArrangementKategorie_Temp.iMax = Arrangement.iMax;

                                if (ArrangementKategorie_Temp.iMax > Preislisten_Temp.iMax)
                                    Preislisten_Temp.iMax = ArrangementKategorie_Temp.iMax;
                            }
                        }
                    }
                    Preise.ArrId = Arrangement.Id;
                    Preise.sBez = Arrangement.sBezDe;
                    Preise.sBes = Arrangement.sBesDe;
                    Preise.iMin = 1;
                    Preise.iMax = Arrangement.iMax;
                    // The arrangement is only added when its maximum is positive; otherwise every
                    // row below is skipped.
                    if (Preise.iMin > 0 && Preise.iMax > 0)
                        Preisliste.L_PA.Add(Preise);
                }

                // One query for the requested year; all categories and types of the arrangement
                // come back and are sorted into lists below.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr +
                                                                        "' and ARRANGEMENT_ID='" + ArrangementId + "'");
                if (DataTable_Temp != null)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        Preise Preise = Preisliste.L_PA.FirstOrDefault(o => o.ArrId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ARRANGEMENT_ID"], "GUID"));
                        // Rows with a NULL PREISTYP or another arrangement id are skipped before
                        // the category lookup.
                        if (Preise != null && DataTable_Temp.Rows[i]["PREISTYP"] != DBNull.Value)
                        {
                            ArrangementKategorie ArrangementKategorie_Temp = Preise.L_K.FirstOrDefault(o => o.KId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (ArrangementKategorie_Temp != null)
                            {
                                // Tagespreise / vergangene tagespreise
                                if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0 ||
                                    Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 2)
                                {
                                    // Person rows outside 1..Arrangement.iMax are not loaded;
                                    // Check_Listen may still create counts up to the category's
                                    // capped maximum.
                                    if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT").ToString()) >= Preise.iMin &&
                                        Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT").ToString()) <= Preise.iMax)
                                    {
                                        Person Person_Temp = new Person
                                        {
                                            Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                            sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                            iAnz = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT")),
                                            L_PD = new List<PreisDatum>()
                                        };
                                        // Copies only the requested month's columns, starting
                                        // today when the month is the current one.
                                        for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                                        {
                                            string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                            DateTime Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "INT"));

                                            if (Datum.Year == iJahr)
                                            {
                                                PreisDatum Preisdatum = new PreisDatum
                                                {
                                                    Datum = Datum,
                                                    dPreis = dPreis
                                                };
                                                Person_Temp.L_PD.Add(Preisdatum);
                                            }
                                        }

                                        // PREISTYP 0 goes to L_P, 2 to L_PV.
                                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                                            ArrangementKategorie_Temp.L_P.Add(Person_Temp);
                                        else
                                            ArrangementKategorie_Temp.L_PV.Add(Person_Temp);
                                    }
                                }
                                // Kinderpreise
                                else
                                {
                                    if (Preislisten_Temp.L_Kps != null)
                                    {
                                        // Unknown tier ids are ignored, so such rows never appear
                                        // in the editor.
                                        Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufe = Preislisten_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));
                                        if (Kinderpreisstufe != null)
                                        {
                                            Kinderpreisstufe Kinderpreisstufe_Temp = new Kinderpreisstufe
                                            {
                                                Id      = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                                sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                                KpsId   = Kinderpreisstufe.Id,
                                                iVon    = Kinderpreisstufe.iVon,
                                                iBis    = Kinderpreisstufe.iBis,
                                                L_PD    = new List<PreisDatum>()
                                            };

                                            for (int iTag = iTagVon; iTag <= iTagBis; iTag++)
                                            {
                                                string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                DateTime Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "INT"));

                                                if (Datum.Year == iJahr)
                                                {
                                                    PreisDatum Preisdatum = new PreisDatum
                                                    {
                                                        Datum = Datum,
                                                        dPreis = dPreis
                                                    };
                                                    Kinderpreisstufe_Temp.L_PD.Add(Preisdatum);
                                                }
                                            }

                                            // PREISTYP 1 goes to L_Kps, anything else here to
                                            // L_KpsV.
                                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 1)
                                                ArrangementKategorie_Temp.L_Kps.Add(Kinderpreisstufe_Temp);
                                            else
                                                ArrangementKategorie_Temp.L_KpsV.Add(Kinderpreisstufe_Temp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The one Preisliste is added even if it has no entries.
                Preislisten_Temp.L_P.Add(Preisliste);

                // Check_Listen may insert missing rows for this year, with 999 in every day
                // column.
                Check_Listen(ref Preislisten_Temp, Preislisten_Temp.L_Kps, sHotelId, sUser);

                return Preislisten_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Builds a three-year tree for an arrangement given only by name, maximum occupancy and
        /// id, without reading any price rows. Every category is included with its own uncapped
        /// maximum. Check_Listen still runs and may insert rows under ARRANGEMENT_ID Guid_Temp,
        /// recording the user as "Update".
        /// </summary>
        public Preislisten Get_LeerePreisliste(string sHotelId, string sBezeichnung, int iBelegungMax, Guid Guid_Temp)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                ArrangementDatenFunctions ArrangementFunctions_Temp = new ArrangementDatenFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                var enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);

                // Only L_P and L_K are set on the outer object; L_Kps, the currency and the
                // iMin/iMax seeds are set on each year's Preisliste instead.
                Preislisten Preislisten_Temp = new Preislisten
                {
                    L_P = new List<Preisliste>(),
                    L_K = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "")
                };

                // Same three-year span as Get_Preisliste.
                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                {

                    // iTagVon is computed but not used further in this method; no day lists are
                    // built here.
                    int iTagVon = 1;
                    if (iJahr == DateTime.Now.Year)
                        iTagVon = DateTime.Now.DayOfYear;

                    // Each year loads the child tiers and categories again and stores them, with
                    // the currency and seeds, on its own Preisliste.
                    Preisliste Preisliste = new Preisliste
                    {
                        L_PA = new List<Preise>(),
                        L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId),
                        L_K = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, ""),
                        enumWaehrung = enumWaehrung,
                        iJahr = iJahr,
                        iMin = 100,
                        iMax = 0
                    };

                    Preise Preise = new Preise
                    {
                        L_K = new List<ArrangementKategorie>()
                    };
                    // Unlike the other builders, categories are neither filtered nor capped by
                    // iBelegungMax, so Check_Listen works up to each category's own iMax.
                    if (Preislisten_Temp.L_K != null)
                    {
                        foreach (Admin.Konfiguration.Kategorie Kategorie in Preislisten_Temp.L_K)
                        {
                            ArrangementKategorie ArrangementKategorie_Temp = new ArrangementKategorie
                            {
                                KId = Kategorie.Id,
                                sHotelId = sHotelId,
                                iMax = Kategorie.iMax,
                                iStd = Kategorie.iStd,
                                iMin = 1,
                                sBez = Kategorie.sBezDe,
                                L_P = new List<Person>(),
                                L_PV = new List<Person>(),
                                L_Kps = new List<Kinderpreisstufe>(),
                                L_KpsV = new List<Kinderpreisstufe>()
                            };
                            Preise.L_K.Add(ArrangementKategorie_Temp);

                            // These aggregates update the outer object's iMin and iMax. That
                            // object got no seeds here, so the minimum starts from whatever value
                            // the type provides.
                            if (ArrangementKategorie_Temp.iMin < Preislisten_Temp.iMin)
                                Preislisten_Temp.iMin = ArrangementKategorie_Temp.iMin;

                            if (ArrangementKategorie_Temp.iMax > Preislisten_Temp.iMax)
                                Preislisten_Temp.iMax = ArrangementKategorie_Temp.iMax;
                        }
                    }
                    // Guid_Temp becomes the arrangement id. Check_Listen passes it on to the
                    // insert helpers, which write it into ARRANGEMENT_ID.
                    Preise.ArrId = Guid_Temp;
                    Preise.sBez = sBezeichnung;
                    Preise.iMin = 1;
                    // iBelegungMax is stored on Preise only. Nothing here uses it to limit
                    // categories or person counts.
                    Preise.iMax = iBelegungMax;
                    // Added without the positive-maximum test used by the month overloads.
                    Preisliste.L_PA.Add(Preise);

                    Preislisten_Temp.L_P.Add(Preisliste);
                }

                // The outer L_Kps passed here is never assigned in this method, so the child-tier
                // checks run only if that property already holds a list. The literal "Update" is
                // recorded as the user on any inserted rows.
                Check_Listen(ref Preislisten_Temp, Preislisten_Temp.L_Kps, sHotelId, "Update");

                return Preislisten_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes every day price of an edited tree back to its row, one UPDATE per entry, keyed by
        /// the entry's Id. It returns false if any list failed or the whole walk threw. Failures
        /// are caught per list and category, so other updates still run.
        /// </summary>
        public bool Update_Preise(Preislisten Preislisten_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                bool bError = false;

                // A null tree or null year list writes nothing and returns true.
                if (Preislisten_Temp != null && Preislisten_Temp.L_P != null)
                {
                    // Walks years, then Preise, then categories. For each category, four separate
                    // try blocks handle L_P, L_PV, L_Kps and L_KpsV.
                    for (int i = 0; i < Preislisten_Temp.L_P.Count; i++)
                    {
                        if (Preislisten_Temp.L_P[i].L_PA != null)
                        {
                            for (int j = 0; j < Preislisten_Temp.L_P[i].L_PA.Count; j++)
                            {
                                if (Preislisten_Temp.L_P[i].L_PA[j].L_K != null)
                                {
                                    for (int k = 0; k < Preislisten_Temp.L_P[i].L_PA[j].L_K.Count; k++)
                                    {
                                        // Preise zum Update vorbereiten
                                        try
                                        {
                                            // An exception here stops the remaining L_P entries of
                                            // this category only. The flag is set, and the later
                                            // lists and categories still run.
                                            if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_P != null)
                                            {
                                                for (int l = 0; l < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_P.Count; l++)
                                                {
                                                    if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_P[l].L_PD != null)
                                                    {
                                                        // One statement per entry. Rows already written stay
                                                        // written if a later one fails, because nothing here
                                                        // wraps them in a transaction.
                                                        string sSql = "update ARRANGEMENT_PREISE set ";
                                                        for (int m = 0; m < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_P[l].L_PD.Count; m++)
                                                        {
                                                            // The column comes from the date's day of year, so
                                                            // the year of Datum is not checked against the row.
                                                            // In a leap year March 1 is day 61 and is written to
                                                            // TAG061.
                                                            int iTag = Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_P[l].L_PD[m].Datum.DayOfYear;

                                                            string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                            // double.ToString uses the current culture, so a
                                                            // German culture yields "12,5". Replacing the comma
                                                            // gives "12.5" for the SQL literal.
                                                            sSql += sTag + "='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_P[l].L_PD[m].dPreis.ToString().Replace(",", ".") + "', ";
                                                        }

                                                        // The trailing fields always follow, so an entry
                                                        // with an empty L_PD still produces a valid
                                                        // statement that only touches GEAENDERT_VON and
                                                        // GEAENDERT_DATUM. DateTime.Now is embedded in its
                                                        // culture-dependent text form.
                                                        sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_P[l].Id + "'";
                                                        SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // Logs and sets bError instead of rethrowing, so the
                                            // walk continues with the next list.
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bError = true;
                                        }
                                        try
                                        {
                                            // L_PV entries are written the same way, each to its
                                            // own row ID.
                                            if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_PV != null)
                                            {
                                                for (int l = 0; l < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_PV.Count; l++)
                                                {
                                                    if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_PV[l].L_PD != null)
                                                    {
                                                        string sSql = "update ARRANGEMENT_PREISE set ";
                                                        for (int m = 0; m < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_PV[l].L_PD.Count; m++)
                                                        {
                                                            int iTag = Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_PV[l].L_PD[m].Datum.DayOfYear;

                                                            string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                            sSql += sTag + "='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_PV[l].L_PD[m].dPreis.ToString().Replace(",", ".") + "', ";
                                                        }

                                                        sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_PV[l].Id + "'";
                                                        SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bError = true;
                                        }
                                        try
                                        {
                                            // Child-tier entries are keyed by Id, the row ID, not
                                            // by KpsId.
                                            if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_Kps != null)
                                            {
                                                for (int l = 0; l < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_Kps.Count; l++)
                                                {
                                                    if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_Kps[l].L_PD != null)
                                                    {
                                                        string sSql = "update ARRANGEMENT_PREISE set ";
                                                        for (int m = 0; m < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_Kps[l].L_PD.Count; m++)
                                                        {
                                                            int iTag = Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_Kps[l].L_PD[m].Datum.DayOfYear;

                                                            string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                            sSql += sTag + "='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_Kps[l].L_PD[m].dPreis.ToString().Replace(",", ".") + "', ";
                                                        }

                                                        sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_Kps[l].Id + "'";
                                                        SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bError = true;
                                        }
                                        try
                                        {
                                            // Same pattern for L_KpsV.
                                            if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_KpsV != null)
                                            {
                                                for (int l = 0; l < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_KpsV.Count; l++)
                                                {
                                                    if (Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_KpsV[l].L_PD != null)
                                                    {
                                                        string sSql = "update ARRANGEMENT_PREISE set ";
                                                        for (int m = 0; m < Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_KpsV[l].L_PD.Count; m++)
                                                        {
                                                            int iTag = Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_KpsV[l].L_PD[m].Datum.DayOfYear;

                                                            string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                            sSql += sTag + "='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_KpsV[l].L_PD[m].dPreis.ToString().Replace(",", ".") + "', ";
                                                        }

                                                        sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + Preislisten_Temp.L_P[i].L_PA[j].L_K[k].L_KpsV[l].Id + "'";
                                                        SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bError = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Sits inside the year loop, so the whole Preislisten is serialized and
                        // logged once per year entry, e.g. three times for a three-year tree.
                        Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Preislisten)),
                                                            Preislisten_Temp,
                                                            "BEARBEITEN", "Arrangement-Preise", sUser, sHotelId, Guid.Empty.ToString(), "");
                    }
                }

                // A single failure in any list turns the result to false, even though all other
                // updates were applied.
                if (bError)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Only failures outside the per-list try blocks reach here, such as a null L_PA
                // item.
                return false;
            }
        }

        /// <summary>
        /// Applies one price per entry from a template, the first year's tree, to every day in
        /// Ausfuellhilfe_Von..Ausfuellhilfe_Bis whose weekday flag (bMo..bSo) is set. Each template
        /// entry is matched to the stored row of every year in the range, by person count or child
        /// tier id, and that row is updated. It returns false if any block failed.
        /// </summary>
        public bool Update_PreiseAusfuellhilfe(Preislisten Preislisten_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                bool bError = false;

                // An empty or null year list writes nothing and skips the protocol entry.
                if (Preislisten_Temp != null && Preislisten_Temp.L_P != null && Preislisten_Temp.L_P.Count > 0)
                {
                    // L_P[0] serves only as the template for which arrangements, categories and
                    // prices to write. The target rows are looked up per year below.
                    if (Preislisten_Temp.L_P[0].L_PA != null)
                    {
                        for (int iListPreise = 0; iListPreise < Preislisten_Temp.L_P[0].L_PA.Count; iListPreise++)
                        {
                            if (Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K != null)
                            {
                                for (int iListKategorie = 0; iListKategorie < Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K.Count; iListKategorie++)
                                {
                                    // Jahre durchgehen, die vom Benutzer erfasst wurden
                                    for (int iJahr = Preislisten_Temp.Ausfuellhilfe_Von.Year; iJahr <= Preislisten_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                    {
                                        // Liste wo ID des Arrangements und ID der Preisliste zu finden ist
                                        ArrangementKategorie ArrangementKategorie = null;
                                        // Finds the tree's entry for this year. Years inside the
                                        // range but missing from L_P leave ArrangementKategorie
                                        // null, and nothing is written for them.
                                        Preisliste Preisliste = Preislisten_Temp.L_P.FirstOrDefault(o => o.iJahr == iJahr);
                                        if (Preisliste != null && Preisliste.L_PA != null)
                                        {
                                            // Matches the template arrangement and category by
                                            // ArrId and KId in the target year. Ids from the
                                            // template's own objects are not reused.
                                            Preise Preise = Preisliste.L_PA.FirstOrDefault(o => o.ArrId == Preislisten_Temp.L_P[0].L_PA[iListPreise].ArrId);
                                            if (Preise != null && Preise.L_K != null)
                                            {
                                                ArrangementKategorie = Preise.L_K.FirstOrDefault(o => o.KId == Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].KId);
                                            }
                                        }

                                        // Preise zum Update vorbereiten
                                        try
                                        {
                                            // Nach Preise schreiben
                                            if (Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_P != null)
                                            {
                                                for (int iListPerson = 0; iListPerson < Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_P.Count; iListPerson++)
                                                {
                                                    // Blank prices and text that Check_Decimal rejects
                                                    // are skipped, so an empty input field leaves the
                                                    // stored prices untouched.
                                                    if (!string.IsNullOrWhiteSpace(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_P[iListPerson].sPreis) &&
                                                        Functions_Temp.Check_Decimal(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_P[iListPerson].sPreis.Trim()))
                                                    {
                                                        Guid gId = Guid.Empty;
                                                        if (ArrangementKategorie != null && ArrangementKategorie.L_P != null)
                                                        {
                                                            // Matches the stored entry by person count. Its row
                                                            // ID becomes the WHERE key; without a match the
                                                            // template price is not written for that year.
                                                            Person Person = ArrangementKategorie.L_P.FirstOrDefault(o => o.iAnz == Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_P[iListPerson].iAnz);
                                                            if (Person != null)
                                                            {
                                                                gId = Person.Id;

                                                                // Clips the range per year. With Von on November 20
                                                                // of year Y (a leap year) and Bis on January 10 of
                                                                // Y+1, year Y covers days 325..366 and year Y+1 days
                                                                // 1..10. Middle years run January 1 to December 31.
                                                                DateTime dtVon = Preislisten_Temp.Ausfuellhilfe_Von;
                                                                DateTime dtBis = Preislisten_Temp.Ausfuellhilfe_Bis;
                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Von.Year)
                                                                    dtVon = new DateTime(iJahr, 1, 1);

                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Bis.Year)
                                                                    dtBis = new DateTime(iJahr, 12, 31);

                                                                string sSql = "update ARRANGEMENT_PREISE set ";
                                                                // Walks day numbers within the clipped range; dtVon
                                                                // and dtBis always lie in the same year here, so the
                                                                // numbers match that year's columns.
                                                                for (int iTag = dtVon.DayOfYear; iTag <= dtBis.DayOfYear; iTag++)
                                                                {
                                                                    bool bActive = false;
                                                                    // The weekday is computed from the same year's
                                                                    // January 1 plus the day number. Only days whose
                                                                    // flag is true get a column in the statement.
                                                                    switch (new DateTime(dtVon.Year, 1, 1).AddDays(iTag - 1).DayOfWeek)
                                                                    {
                                                                        case DayOfWeek.Sunday:
                                                                            bActive = Preislisten_Temp.bSo; break;
                                                                        case DayOfWeek.Monday:
                                                                            bActive = Preislisten_Temp.bMo; break;
                                                                        case DayOfWeek.Tuesday:
                                                                            bActive = Preislisten_Temp.bDi; break;
                                                                        case DayOfWeek.Wednesday:
                                                                            bActive = Preislisten_Temp.bMi; break;
                                                                        case DayOfWeek.Thursday:
                                                                            bActive = Preislisten_Temp.bDo; break;
                                                                        case DayOfWeek.Friday:
                                                                            bActive = Preislisten_Temp.bFr; break;
                                                                        case DayOfWeek.Saturday:
                                                                            bActive = Preislisten_Temp.bSa; break;
                                                                    }

                                                                    // Unflagged days keep their stored price, because
                                                                    // their column is not part of the SET list.
                                                                    if (bActive)
                                                                    {
                                                                        string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                                        // Format_Preis turns "12,50" into "12.50" so the
                                                                        // literal reads the same in any culture.
                                                                        sSql += sTag + "='" + Format_Preis(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_P[iListPerson].sPreis) + "', ";
                                                                    }
                                                                }

                                                                // If no day in the range had an active weekday, the
                                                                // statement only updates GEAENDERT_VON and
                                                                // GEAENDERT_DATUM.
                                                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + gId + "'";
                                                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            // Logs and continues; a failure in one person list
                                            // does not stop L_PV or the child lists.
                                            bError = true;
                                        }
                                        try
                                        {
                                            // Nach Preise
                                            if (Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_PV != null)
                                            {
                                                // Same procedure for L_PV, matched against the
                                                // stored year's L_PV by person count.
                                                for (int iListPerson = 0; iListPerson < Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_PV.Count; iListPerson++)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_PV[iListPerson].sPreis) &&
                                                        Functions_Temp.Check_Decimal(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_PV[iListPerson].sPreis.Trim()))
                                                    {
                                                        Guid gId = Guid.Empty;
                                                        if (ArrangementKategorie != null && ArrangementKategorie.L_PV != null)
                                                        {
                                                            // A template count with no stored L_PV entry for
                                                            // this year is skipped.
                                                            Person Person = ArrangementKategorie.L_PV.FirstOrDefault(o => o.iAnz == Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_PV[iListPerson].iAnz);
                                                            if (Person != null)
                                                            {
                                                                gId = Person.Id;

                                                                DateTime dtVon = Preislisten_Temp.Ausfuellhilfe_Von;
                                                                DateTime dtBis = Preislisten_Temp.Ausfuellhilfe_Bis;
                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Von.Year)
                                                                    dtVon = new DateTime(iJahr, 1, 1);

                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Bis.Year)
                                                                    dtBis = new DateTime(iJahr, 12, 31);

                                                                string sSql = "update ARRANGEMENT_PREISE set ";
                                                                for (int iTag = dtVon.DayOfYear; iTag <= dtBis.DayOfYear; iTag++)
                                                                {
                                                                    bool bActive = false;
                                                                    switch (new DateTime(dtVon.Year, 1, 1).AddDays(iTag - 1).DayOfWeek)
                                                                    {
                                                                        case DayOfWeek.Sunday:
                                                                            bActive = Preislisten_Temp.bSo; break;
                                                                        case DayOfWeek.Monday:
                                                                            bActive = Preislisten_Temp.bMo; break;
                                                                        case DayOfWeek.Tuesday:
                                                                            bActive = Preislisten_Temp.bDi; break;
                                                                        case DayOfWeek.Wednesday:
                                                                            bActive = Preislisten_Temp.bMi; break;
                                                                        case DayOfWeek.Thursday:
                                                                            bActive = Preislisten_Temp.bDo; break;
                                                                        case DayOfWeek.Friday:
                                                                            bActive = Preislisten_Temp.bFr; break;
                                                                        case DayOfWeek.Saturday:
                                                                            bActive = Preislisten_Temp.bSa; break;
                                                                    }

                                                                    if (bActive)
                                                                    {
                                                                        string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                                        sSql += sTag + "='" + Format_Preis(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_PV[iListPerson].sPreis) + "', ";
                                                                    }
                                                                }

                                                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + gId + "'";
                                                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bError = true;
                                        }
                                        try
                                        {
                                            // Nach Kinder-Preise
                                            if (Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_Kps != null)
                                            {
                                                // Child tiers use the same range and weekday rules,
                                                // matched by tier id rather than by person count.
                                                for (int iListKinderpreisstufe = 0; iListKinderpreisstufe < Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_Kps.Count; iListKinderpreisstufe++)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_Kps[iListKinderpreisstufe].sPreis) &&
                                                        Functions_Temp.Check_Decimal(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_Kps[iListKinderpreisstufe].sPreis.Trim()))
                                                    {
                                                        Guid gId = Guid.Empty;
                                                        if (ArrangementKategorie != null && ArrangementKategorie.L_Kps != null)
                                                        {
                                                            // Matches on KpsId, the configured tier id, because
                                                            // the template and stored entries have different row
                                                            // IDs.
                                                            Kinderpreisstufe Kinderpreisstufe = ArrangementKategorie.L_Kps.FirstOrDefault(o =>
                                                                    o.KpsId == Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_Kps[iListKinderpreisstufe].KpsId);
                                                            if (Kinderpreisstufe != null)
                                                            {
                                                                gId = Kinderpreisstufe.Id;

                                                                DateTime dtVon = Preislisten_Temp.Ausfuellhilfe_Von;
                                                                DateTime dtBis = Preislisten_Temp.Ausfuellhilfe_Bis;
                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Von.Year)
                                                                    dtVon = new DateTime(iJahr, 1, 1);

                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Bis.Year)
                                                                    dtBis = new DateTime(iJahr, 12, 31);

                                                                string sSql = "update ARRANGEMENT_PREISE set ";
                                                                for (int iTag = dtVon.DayOfYear; iTag <= dtBis.DayOfYear; iTag++)
                                                                {
                                                                    bool bActive = false;
                                                                    switch (new DateTime(dtVon.Year, 1, 1).AddDays(iTag - 1).DayOfWeek)
                                                                    {
                                                                        case DayOfWeek.Sunday:
                                                                            bActive = Preislisten_Temp.bSo; break;
                                                                        case DayOfWeek.Monday:
                                                                            bActive = Preislisten_Temp.bMo; break;
                                                                        case DayOfWeek.Tuesday:
                                                                            bActive = Preislisten_Temp.bDi; break;
                                                                        case DayOfWeek.Wednesday:
                                                                            bActive = Preislisten_Temp.bMi; break;
                                                                        case DayOfWeek.Thursday:
                                                                            bActive = Preislisten_Temp.bDo; break;
                                                                        case DayOfWeek.Friday:
                                                                            bActive = Preislisten_Temp.bFr; break;
                                                                        case DayOfWeek.Saturday:
                                                                            bActive = Preislisten_Temp.bSa; break;
                                                                    }

                                                                    if (bActive)
                                                                    {
                                                                        string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                                        sSql += sTag + "='" + Format_Preis(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_Kps[iListKinderpreisstufe].sPreis) + "', ";
                                                                    }
                                                                }

                                                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + gId + "'";
                                                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bError = true;
                                        }
                                        try
                                        {
                                            // Nach Kinder
                                            if (Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_KpsV != null)
                                            {
                                                // Same procedure for L_KpsV.
                                                for (int iListKinderpreisstufe = 0; iListKinderpreisstufe < Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_KpsV.Count; iListKinderpreisstufe++)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_KpsV[iListKinderpreisstufe].sPreis) &&
                                                        Functions_Temp.Check_Decimal(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_KpsV[iListKinderpreisstufe].sPreis.Trim()))
                                                    {
                                                        Guid gId = Guid.Empty;
                                                        if (ArrangementKategorie != null && ArrangementKategorie.L_KpsV != null)
                                                        {
                                                            // Looks in the stored year's L_KpsV; a tier missing
                                                            // there is not written.
                                                            Kinderpreisstufe Kinderpreisstufe = ArrangementKategorie.L_KpsV.FirstOrDefault(o =>
                                                                        o.KpsId == Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_KpsV[iListKinderpreisstufe].KpsId);
                                                            if (Kinderpreisstufe != null)
                                                            {
                                                                gId = Kinderpreisstufe.Id;

                                                                DateTime dtVon = Preislisten_Temp.Ausfuellhilfe_Von;
                                                                DateTime dtBis = Preislisten_Temp.Ausfuellhilfe_Bis;
                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Von.Year)
                                                                    dtVon = new DateTime(iJahr, 1, 1);

                                                                if (iJahr != Preislisten_Temp.Ausfuellhilfe_Bis.Year)
                                                                    dtBis = new DateTime(iJahr, 12, 31);

                                                                string sSql = "update ARRANGEMENT_PREISE set ";
                                                                for (int iTag = dtVon.DayOfYear; iTag <= dtBis.DayOfYear; iTag++)
                                                                {
                                                                    bool bActive = false;
                                                                    switch (new DateTime(dtVon.Year, 1, 1).AddDays(iTag - 1).DayOfWeek)
                                                                    {
                                                                        case DayOfWeek.Sunday:
                                                                            bActive = Preislisten_Temp.bSo; break;
                                                                        case DayOfWeek.Monday:
                                                                            bActive = Preislisten_Temp.bMo; break;
                                                                        case DayOfWeek.Tuesday:
                                                                            bActive = Preislisten_Temp.bDi; break;
                                                                        case DayOfWeek.Wednesday:
                                                                            bActive = Preislisten_Temp.bMi; break;
                                                                        case DayOfWeek.Thursday:
                                                                            bActive = Preislisten_Temp.bDo; break;
                                                                        case DayOfWeek.Friday:
                                                                            bActive = Preislisten_Temp.bFr; break;
                                                                        case DayOfWeek.Saturday:
                                                                            bActive = Preislisten_Temp.bSa; break;
                                                                    }

                                                                    if (bActive)
                                                                    {
                                                                        string sTag = "TAG" + iTag.ToString().PadLeft(3, '0');

                                                                        sSql += sTag + "='" + Format_Preis(Preislisten_Temp.L_P[0].L_PA[iListPreise].L_K[iListKategorie].L_KpsV[iListKinderpreisstufe].sPreis) + "', ";
                                                                    }
                                                                }

                                                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + "' where ID='" + gId + "'";
                                                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                                            bError = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Logged once after all years and categories, with the whole template tree
                    // serialized.
                    Functions_Temp.Write_ProtokollDaten(new XmlSerializer(typeof(Preislisten)),
                                                        Preislisten_Temp, 
                                                        "BEARBEITEN AUSFUELLHILFE", "Arrangement-Preise", sUser, sHotelId, Guid.Empty.ToString(), "");
                }

                // Any failing block makes the result false, though all successful updates remain.
                if (bError)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Fills all days of year iJahr from the same rows of year iJahr-1. A surcharge taken from
        /// the template tree's sPreis fields is added to every positive price. Day columns are
        /// shifted around February 29 so that a date keeps its date when only one of the two years
        /// is a leap year. It returns false on any exception.
        /// </summary>
        public bool Update_PreiseVomVorjahr(Guid ArrangementId, Preislisten Preislisten_Temp, int iJahr, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Needs a template with at least one year, arrangement and category list.
                // Otherwise nothing is written and true is returned.
                if (Preislisten_Temp != null && Preislisten_Temp.L_P != null && Preislisten_Temp.L_P.Count > 0 && Preislisten_Temp.L_P[0].L_PA != null &&
                    Preislisten_Temp.L_P[0].L_PA.Count > 0 && Preislisten_Temp.L_P[0].L_PA[0].L_K != null)
                {
                    // Alle Kategorien mit dem Vorjahreswert belegen + Erhöhungswerte
                    // Prüfen ob es sich um ein Schaltjahr handelt
                    bool bSchaltjahrVor = DateTime.IsLeapYear(iJahr - 1);
                    // At most one of the two years can be a leap year, so the branches below never
                    // need to handle both at once.
                    bool bSchaltjahr = DateTime.IsLeapYear(iJahr);

                    // Preise vom Vorjahr holen
                    DataTable DataTableVorjahr = SqlFunctions_Temp.Get_DataFromDatabase("select * from ARRANGEMENT_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) +
                                                                                        "' and JAHR='" + (iJahr - 1) + "' and ARRANGEMENT_ID='" + ArrangementId + "'");

                    // Each previous-year row drives one UPDATE of the matching row in iJahr. Rows
                    // that exist only in iJahr are left as they are.
                    if (DataTableVorjahr != null)
                    {
                        for (int i = 0; i < DataTableVorjahr.Rows.Count; i++)
                        {
                            // Prüfen ob es sich um Personenpreise oder Kinderpreise handelt
                            Guid KategorieId = (Guid)Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i]["KATEGORIE_ID"], "GUID");
                            // Both keys are read for every row; person rows are later matched by
                            // PERSONENANZAHL and child rows by KINDERPREISSTUFE_ID.
                            Guid KinderpreisstufeId = (Guid)Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");
                            // PREISTYP 0 and 2 go to the person branch, every other value to the
                            // child branch.
                            int iPreisTyp = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i]["PREISTYP"], "INT").ToString());
                            int iPersonenzahl = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i]["PERSONENANZAHL"], "INT").ToString());

                            // Personenpreise und vegangene Preise
                            if (iPreisTyp == 0 || iPreisTyp == 2)
                            {
                                // Erwähten Wert holen
                                double dPreisZuschlag = 0;
                                // The surcharge defaults to 0 and is only set when the template
                                // has an entry for this category, price type and person count with
                                // a non-null sPreis.
                                ArrangementKategorie ArrangementKategorie_Temp = Preislisten_Temp.L_P[0].L_PA[0].L_K.FirstOrDefault(o => o.KId == KategorieId);
                                if (ArrangementKategorie_Temp != null)
                                {
                                    // Personenpreise und vegangene Preise
                                    if (iPreisTyp == 0)
                                    {
                                        if (ArrangementKategorie_Temp.L_P != null)
                                        {
                                            Person Person_Temp = ArrangementKategorie_Temp.L_P.FirstOrDefault(o => o.iAnz == iPersonenzahl);
                                            if (Person_Temp != null && Person_Temp.sPreis != null)
                                            {
                                                // Get_Double turns the typed surcharge into a
                                                // number; the second argument is passed as false.
                                                dPreisZuschlag = Functions_Temp.Get_Double(Person_Temp.sPreis, false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (ArrangementKategorie_Temp.L_PV != null)
                                        {
                                            Person Person_Temp = ArrangementKategorie_Temp.L_PV.FirstOrDefault(o => o.iAnz == iPersonenzahl);
                                            if (Person_Temp != null && Person_Temp.sPreis != null)
                                            {
                                                dPreisZuschlag = Functions_Temp.Get_Double(Person_Temp.sPreis, false);
                                            }
                                        }

                                    }
                                }


                                // SQL Update-Script erstellen
                                string sSql = "update ARRANGEMENT_PREISE set ";
                                // Je nach Schaltsjahr oder nicht
                                for (DateTime dtZeitenraum = new DateTime(iJahr, 1, 1); dtZeitenraum <= new DateTime(iJahr, 12, 31); dtZeitenraum = dtZeitenraum.AddDays(1))
                                {
                                    // Aktuelles Jahr ist ein Schaltjahr
                                    if (bSchaltjahr)
                                    {
                                        // Tage die regulär zu beachten sind
                                        if (dtZeitenraum.Date != new DateTime(iJahr, 2, 29).Date)
                                        {
                                            // Alle Tage vor dem Schalttag können gleich genommen werden, DayOfYear et voila
                                            if (dtZeitenraum.Date < new DateTime(iJahr, 2, 29).Date)
                                            {
                                                // Before February 29 of a leap year, dates share
                                                // their day number with the previous year, e.g.
                                                // February 28 is TAG059 in both.
                                                string sTag = "TAG" + dtZeitenraum.DayOfYear.ToString().PadLeft(3, '0');
                                                // Prices of 0 or less are copied without the
                                                // surcharge, so a 0 stays 0. A price of 120 with a
                                                // surcharge of 5 becomes 125.
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTag], "DOUBLE"));

                                                // Nur wenn der Wert grösser 0 ist erhöhen
                                                if (dPreis > 0)
                                                    dPreis = dPreis + dPreisZuschlag;

                                                sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            // Tage nach dem Schalttag, DayOfYear -1, damit der korrekte Vormonat gefunden wird
                                            else
                                            {
                                                // After the leap day, the current day number is one
                                                // higher than last year's for the same date. March 1
                                                // is day 61 now and day 60 last year, so TAG061 gets
                                                // last year's TAG060. February 29 itself (TAG060) is
                                                // left out of the SET list and keeps its stored
                                                // value.
                                                int iTageUmAenderung = dtZeitenraum.DayOfYear;
                                                string sTage = "TAG" + (iTageUmAenderung - 1).ToString().PadLeft(3, '0');
                                                string sTag = "TAG" + iTageUmAenderung.ToString().PadLeft(3, '0');

                                                // December 31 (day 366) reads last year's TAG365, so
                                                // every source column exists.
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTage], "DOUBLE"));

                                                // Nur wenn der Wert grösser 0 ist erhöhen
                                                if (dPreis > 0)
                                                    dPreis = dPreis + dPreisZuschlag;

                                                sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                        }
                                    }
                                    // Vorjahr Schaltjahr
                                    else if (bSchaltjahrVor)
                                    {
                                        // When last year was the leap year, January 1 to February
                                        // 28 keep the same day numbers.
                                        if (dtZeitenraum.Date < new DateTime(iJahr, 3, 1).Date)
                                        {
                                            string sTag = "TAG" + dtZeitenraum.DayOfYear.ToString().PadLeft(3, '0');
                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTag], "DOUBLE"));

                                            // Nur wenn der Wert grösser 0 ist erhöhen
                                            if (dPreis > 0)
                                                dPreis = dPreis + dPreisZuschlag;

                                            sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                        else
                                        {
                                            // From March 1 on, today's day number is one lower
                                            // than last year's. March 1 is day 60 now and day 61
                                            // last year, so TAG060 gets TAG061 and December 31
                                            // (TAG365) reads TAG366. Last year's February 29
                                            // (TAG060) is never read.
                                            int iTageUmAenderung = dtZeitenraum.DayOfYear;
                                            string sTage = "TAG" + (iTageUmAenderung + 1).ToString().PadLeft(3, '0');
                                            string sTag = "TAG" + iTageUmAenderung.ToString().PadLeft(3, '0');

                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTage], "DOUBLE"));

                                            // Nur wenn der Wert grösser 0 ist erhöhen
                                            if (dPreis > 0)
                                                dPreis = dPreis + dPreisZuschlag;

                                            sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                    }
                                    // Kein Schaltjahr
                                    else
                                    {
                                        // Two normal years map day for day, and TAG366 is never
                                        // part of the statement.
                                        string sTag = "TAG" + dtZeitenraum.DayOfYear.ToString().PadLeft(3, '0');
                                        double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTag], "DOUBLE"));

                                        // Nur wenn der Wert grösser 0 ist erhöhen
                                        if (dPreis > 0)
                                            dPreis = dPreis + dPreisZuschlag;

                                        sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                    }

                                }
                                // Unlike the other updates, this one targets the row by
                                // arrangement, category, type, person count and year instead of
                                // ID. If no such row exists in iJahr, nothing changes.
                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + 
                                        "' where ARRANGEMENT_ID='" + ArrangementId + "' and KATEGORIE_ID='" + KategorieId + "' and PREISTYP='" + iPreisTyp + "' and PERSONENANZAHL='" + 
                                        iPersonenzahl + "' and JAHR='" + iJahr + "'";
                                // Each statement runs on its own; an exception in a later row
                                // leaves earlier years already updated and makes the method return
                                // false.
                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                            }
                            else
                            {
                                // Erwähten Wert holen
                                double dPreisZuschlag = 0;
                                // For child rows the surcharge is looked up in the template
                                // category's L_Kps (PREISTYP 1) or L_KpsV (any other value) by
                                // tier id.
                                ArrangementKategorie ArrangementKategorie_Temp = Preislisten_Temp.L_P[0].L_PA[0].L_K.FirstOrDefault(o => o.KId == KategorieId);
                                if (ArrangementKategorie_Temp != null)
                                {
                                    // Kinderpreise und vergangene Kinderpreise
                                    if (iPreisTyp == 1)
                                    {
                                        if (ArrangementKategorie_Temp.L_Kps != null)
                                        {
                                            // Matches on KpsId; without an entry or with a null
                                            // sPreis the surcharge stays 0.
                                            Kinderpreisstufe Kinderpreisstufe_Temp = ArrangementKategorie_Temp.L_Kps.FirstOrDefault(o => o.KpsId == KinderpreisstufeId);
                                            if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.sPreis != null)
                                            {
                                                dPreisZuschlag = Functions_Temp.Get_Double(Kinderpreisstufe_Temp.sPreis, false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (ArrangementKategorie_Temp.L_KpsV != null)
                                        {
                                            Kinderpreisstufe Kinderpreisstufe_Temp = ArrangementKategorie_Temp.L_KpsV.FirstOrDefault(o => o.KpsId == KinderpreisstufeId);
                                            if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.sPreis != null)
                                            {
                                                dPreisZuschlag = Functions_Temp.Get_Double(Kinderpreisstufe_Temp.sPreis, false);
                                            }
                                        }
                                    }
                                }

                                // SQL Update-Script erstellen
                                string sSql = "update ARRANGEMENT_PREISE set ";
                                // Je nach Schaltsjahr oder nicht
                                for (DateTime dtZeitenraum = new DateTime(iJahr, 1, 1); dtZeitenraum <= new DateTime(iJahr, 12, 31); dtZeitenraum = dtZeitenraum.AddDays(1))
                                {
                                    // Aktuelles Jahr ist ein Schaltjahr
                                    if (bSchaltjahr)
                                    {
                                        // Tage die regulär zu beachten sind
                                        if (dtZeitenraum.Date != new DateTime(iJahr, 2, 29).Date)
                                        {
                                            // Alle Tage vor dem Schalttag können gleich genommen werden, DayOfYear et voila
                                            if (dtZeitenraum.Date < new DateTime(iJahr, 2, 29).Date)
                                            {
                                                // Same day mapping as the person branch: days before
                                                // the leap day keep their number.
                                                string sTag = "TAG" + dtZeitenraum.DayOfYear.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTag], "DOUBLE"));

                                                // Nur wenn der Wert grösser 0 ist erhöhen
                                                if (dPreis > 0)
                                                    dPreis = dPreis + dPreisZuschlag;

                                                sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            // Tage nach dem Schalttag, DayOfYear -1, damit der korrekte Vormonat gefunden wird
                                            else
                                            {
                                                // After February 29 of a leap year, the source
                                                // column is one lower, e.g. TAG061 is read from
                                                // TAG060.
                                                int iTageUmAenderung = dtZeitenraum.DayOfYear;
                                                string sTage = "TAG" + (iTageUmAenderung - 1).ToString().PadLeft(3, '0');
                                                string sTag = "TAG" + iTageUmAenderung.ToString().PadLeft(3, '0');

                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTage], "DOUBLE"));

                                                // Nur wenn der Wert grösser 0 ist erhöhen
                                                if (dPreis > 0)
                                                    dPreis = dPreis + dPreisZuschlag;

                                                sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                        }
                                    }
                                    // Vorjahr Schaltjahr
                                    else if (bSchaltjahrVor)
                                    {
                                        // Last year was the leap year: January and February map
                                        // directly.
                                        if (dtZeitenraum.Date < new DateTime(iJahr, 3, 1).Date)
                                        {
                                            string sTag = "TAG" + dtZeitenraum.DayOfYear.ToString().PadLeft(3, '0');
                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTag], "DOUBLE"));

                                            // Nur wenn der Wert grösser 0 ist erhöhen
                                            if (dPreis > 0)
                                                dPreis = dPreis + dPreisZuschlag;

                                            sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                        else
                                        {
                                            // From March 1 on, the source column is one higher,
                                            // e.g. TAG060 is read from TAG061.
                                            int iTageUmAenderung = dtZeitenraum.DayOfYear;
                                            string sTage = "TAG" + (iTageUmAenderung + 1).ToString().PadLeft(3, '0');
                                            string sTag = "TAG" + iTageUmAenderung.ToString().PadLeft(3, '0');

                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTage], "DOUBLE"));

                                            // Nur wenn der Wert grösser 0 ist erhöhen
                                            if (dPreis > 0)
                                                dPreis = dPreis + dPreisZuschlag;

                                            sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                    }
                                    // Kein Schaltjahr
                                    else
                                    {
                                        // Two normal years map day for day.
                                        string sTag = "TAG" + dtZeitenraum.DayOfYear.ToString().PadLeft(3, '0');
                                        double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTableVorjahr.Rows[i][sTag], "DOUBLE"));

                                        // Nur wenn der Wert grösser 0 ist erhöhen
                                        if (dPreis > 0)
                                            dPreis = dPreis + dPreisZuschlag;

                                        sSql += sTag + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                    }

                                }
                                // Child rows are targeted by tier id instead of person count.
                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now + 
                                        "' where ARRANGEMENT_ID='" + ArrangementId + "' and KATEGORIE_ID='" + KategorieId + "' and PREISTYP='" + iPreisTyp +
                                        "' and KINDERPREISSTUFE_ID='" + KinderpreisstufeId + "' and JAHR='" + iJahr + "'";
                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                            }
                        }
                    }
                }

                // True also when the previous year had no rows, since no update failure is visible
                // here except by exception.
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Normalizes a typed price for SQL: trims, turns a decimal comma into a dot, and parses
        /// with the invariant culture. "12,50" becomes "12.50", and "1e2" becomes "100" because
        /// NumberStyles.Float allows exponents. Text with both comma and dot, such as "1.234,5",
        /// becomes "1.234.5" and throws a FormatException.
        /// </summary>
        private static string Format_Preis(string sPreis)
        {
            // Parsing as decimal rather than double keeps the typed digits exact in the output
            // string.
            decimal dWert = decimal.Parse(sPreis.Trim().Replace(",", "."), NumberStyles.Float, CultureInfo.InvariantCulture);
            return dWert.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Completes the tree so the editor shows every person count and child tier. For each year,
        /// arrangement and category, it adds missing person counts from 1 to the category's iMax to
        /// L_P and L_PV, and missing configured tiers to L_Kps and L_KpsV. Each missing entry is
        /// first inserted into the database by the insert helpers.
        /// </summary>
        private void Check_Listen(ref Preislisten Preislisten_Temp, List<Admin.Konfiguration.Kinderpreisstufen> Kinderpreisstufen, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                // Prüfen, ob alle möglichen Preise bzw. Pereonenanzahl vorhanden sind
                if (Preislisten_Temp != null && Preislisten_Temp.L_P != null)
                {
                    // Zum jeweiligen Jahr die Kategorien überprüfen
                    for (int iJahr = 0; iJahr < Preislisten_Temp.L_P.Count; iJahr++)
                    {
                        // Years, arrangements or categories with null lists are skipped, not
                        // created.
                        if (Preislisten_Temp.L_P[iJahr].L_PA != null)
                        {
                            for (int iArrangement = 0; iArrangement < Preislisten_Temp.L_P[iJahr].L_PA.Count; iArrangement++)
                            {
                                if (Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K != null)
                                {
                                    for (int iListKategorie = 0; iListKategorie < Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K.Count; iListKategorie++)
                                    {
                                        // Pro Kategorie die vorhandene Anzahl Personen prüfen, bei nicht gefundenen Personen einfügen
                                        if (Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_P != null)
                                        {
                                            // Uses the category's iMax. In Get_Preisliste and the
                                            // month overloads this value has already been capped
                                            // at the arrangement's maximum, so no rows are created
                                            // above it.
                                            for (int iBelegung = 1; iBelegung <= Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].iMax; iBelegung++)
                                            {
                                                // Counts start at 1 whatever the category's iMin. In
                                                // the month overloads a category limited to 2..4
                                                // still gets a row for count 1 if none was loaded.
                                                if (Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_P.FirstOrDefault(o => o.iAnz == iBelegung) == null)
                                                {
                                                    // PREISTYP 0 is passed so the new entry lands in
                                                    // L_P. The insert helper finds the year again by
                                                    // iJahr, so years must be unique in L_P.
                                                    Insert_Preise(ref Preislisten_Temp, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].ArrId,
                                                                  Preislisten_Temp.L_P[iJahr].iJahr,
                                                                  Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].sHotelId, sUser,
                                                                  iBelegung, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].KId, 0);
                                                }
                                            }

                                            // Neu sortieren
                                            Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_P =
                                                    Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_P.OrderBy(o => o.iAnz).ToList();
                                        }
                                        // L_PV is completed the same way with PREISTYP 2.
                                        if (Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_PV != null)
                                        {
                                            for (int iBelegung = 1; iBelegung <= Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].iMax; iBelegung++)
                                            {
                                                if (Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_PV.FirstOrDefault(o => o.iAnz == iBelegung) == null)
                                                {
                                                    Insert_Preise(ref Preislisten_Temp, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].ArrId,
                                                                  Preislisten_Temp.L_P[iJahr].iJahr,
                                                                  Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].sHotelId, sUser,
                                                                  iBelegung, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].KId, 2);
                                                }
                                            }

                                            // Neu sortieren
                                            Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_PV =
                                                    Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_PV.OrderBy(o => o.iAnz).ToList();
                                        }

                                        // Prüfung auf Kinderpreise
                                        if (Kinderpreisstufen != null && Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_Kps != null)
                                        {
                                            // Every configured tier must exist per category; with
                                            // a null tier list the child checks are skipped
                                            // entirely.
                                            for (int iKinderpreisstufe = 0; iKinderpreisstufe < Kinderpreisstufen.Count; iKinderpreisstufe++)
                                            {
                                                // Tiers are matched by KpsId. A new one is inserted
                                                // with PREISTYP 1 into L_Kps and, below, with 3 into
                                                // L_KpsV.
                                                if (Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_Kps.FirstOrDefault(o => o.KpsId == Kinderpreisstufen[iKinderpreisstufe].Id) == null)
                                                {
                                                    Insert_Kinderpreisstufe(ref Preislisten_Temp, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].ArrId,
                                                                            Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].KId,
                                                                            Preislisten_Temp.L_P[iJahr].iJahr, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].sHotelId, sUser, Kinderpreisstufen,
                                                                            iKinderpreisstufe, 1);
                                                }
                                            }

                                            // Sortieren
                                            Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_Kps =
                                                    Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_Kps.OrderBy(o => o.iVon).ToList();
                                        }
                                        // Entries are then ordered by iVon so tiers appear by
                                        // starting age, whatever their insert order.
                                        if (Kinderpreisstufen != null && Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_KpsV != null)
                                        {
                                            for (int iKinderpreisstufe = 0; iKinderpreisstufe < Kinderpreisstufen.Count; iKinderpreisstufe++)
                                            {
                                                if (Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_KpsV.FirstOrDefault(o => o.KpsId == Kinderpreisstufen[iKinderpreisstufe].Id) == null)
                                                {
                                                    Insert_Kinderpreisstufe(ref Preislisten_Temp, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].ArrId,
                                                                            Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].KId,
                                                                            Preislisten_Temp.L_P[iJahr].iJahr, Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].sHotelId, sUser, Kinderpreisstufen,
                                                                            iKinderpreisstufe, 3);
                                                }
                                            }

                                            // Sortieren
                                            Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_KpsV =
                                                    Preislisten_Temp.L_P[iJahr].L_PA[iArrangement].L_K[iListKategorie].L_KpsV.OrderBy(o => o.iVon).ToList();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrown, so a failing insert makes the calling Get_Preisliste overload fail as
                // well, after earlier inserts have already been written.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts one person-price row for a year, arrangement, category and count, then adds a
        /// matching Person to the in-memory tree. The row ID is a new Guid shared by both, so later
        /// updates by ID reach the new row.
        /// </summary>
        private void Insert_Preise(ref Preislisten Preislisten_Temp, Guid ArrangementId, int iJahr, string sHotelId, string sUser, int iBelegung, Guid KategorieId, int iPreistyp)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // The in-memory copy starts today for the current year, matching the yearly
                // overload's day range.
                int iTagVon = 1;
                if (iJahr == DateTime.Now.Year)
                    iTagVon = DateTime.Now.DayOfYear;                

                // Preise anlegen
                Guid Id = Guid.NewGuid();

                // The column list and values are built side by side. The four fixed columns plus
                // 366 day columns and four audit columns must stay in the same order in both
                // strings.
                string sSql = "insert ARRANGEMENT_PREISE (ID, HOTEL_ID, ARRANGEMENT_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR, ";
                // KINDERPREISSTUFE_ID is set to Guid.Empty for person rows. The PREISTYP value
                // passed in (0 or 2) decides which list the row is read into later.
                string sllValues = "values('" + Id + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "', '" + ArrangementId + "', '" + KategorieId + "', '" + iPreistyp +
                                   "', '" + iBelegung + "', '" + Guid.Empty + "', '" + iJahr + "', ";
                // All 366 day columns are written, including TAG366 in normal years, each with the
                // value 999.
                for (int i = 1; i <= 366; i++)
                {
                    string sTag = "TAG" + i.ToString().PadLeft(3, '0');
                    sSql += sTag + ", ";
                    sllValues += "'" + 999 + "', ";
                }
                sSql += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                // ERFASST and GEAENDERT get the same user and the same time text.
                sllValues += "'" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";
                // The row is written before the tree is touched. If the lookups below fail, the
                // row still exists and the next load will pick it up.
                SqlFunctions_Temp.Save_DataToDatabase(sSql + sllValues, false);


                // Neuen Preis temporär auch anlegen
                Preisliste Preisliste_Temp = Preislisten_Temp.L_P.FirstOrDefault(o => o.iJahr == iJahr);
                // If the year, arrangement or category is not in the tree, only the database row
                // is created.
                if (Preisliste_Temp != null)
                {
                    Preise Preise_Temp = Preisliste_Temp.L_PA.FirstOrDefault(o => o.ArrId == ArrangementId);
                    if (Preise_Temp != null)
                    {
                        ArrangementKategorie ArrangementKategorie_Temp = Preise_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);
                        if (ArrangementKategorie_Temp != null)
                        {
                            Person Preisperson_Temp = new Person
                            {
                                Id = Id,
                                sHotelId = sHotelId,
                                iAnz = iBelegung,
                                L_PD = new List<PreisDatum>()
                            };
                            // Builds in-memory days up to the year's end, dropping day 366 in
                            // normal years through the year check. Each carries the same 999
                            // written to the database.
                            for (int i = iTagVon; i <= 366; i++)
                            {
                                string sTag = "TAG" + i.ToString().PadLeft(3, '0');

                                DateTime dtDatum = new DateTime(iJahr, 1, 1).AddDays(i - 1);
                                if (dtDatum.Year == iJahr)
                                {
                                    PreisDatum Preisdatum_Temp = new PreisDatum
                                    {
                                        Datum = dtDatum,
                                        dPreis = 999
                                    };                                    
                                    Preisperson_Temp.L_PD.Add(Preisdatum_Temp);
                                }
                            }

                            // PREISTYP 0 goes to L_P; any other value, in practice 2 from
                            // Check_Listen, goes to L_PV.
                            if (iPreistyp == 0)
                                ArrangementKategorie_Temp.L_P.Add(Preisperson_Temp);
                            else
                                ArrangementKategorie_Temp.L_PV.Add(Preisperson_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts one child-price row for the tier at iIndexKinderpreisstufe in the given list and
        /// mirrors it in the tree. The caller must pass an index within that list, otherwise
        /// indexing throws and the exception is logged and rethrown.
        /// </summary>
        private void Insert_Kinderpreisstufe(ref Preislisten Preislisten_Temp, Guid ArrangementId, Guid KategorieId, int iJahr, string sHotelId, string sUser, List<Admin.Konfiguration.Kinderpreisstufen> Kinderpreisstufen, int iIndexKinderpreisstufe, int iPreistyp)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                int iTagVon = 1;
                if (iJahr == DateTime.Now.Year)
                    iTagVon = DateTime.Now.DayOfYear;                

                // Preise anlegen
                Guid Id = Guid.NewGuid();
                string sSql = "insert ARRANGEMENT_PREISE (ID, HOTEL_ID, ARRANGEMENT_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR, ";
                // PERSONENANZAHL is 0 and KINDERPREISSTUFE_ID is the configured tier's id, the
                // reverse of the person-row insert.
                string sllValues = "values('" + Id + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "', '" + ArrangementId + "', '" + KategorieId + "', '" + iPreistyp +
                                   "', '" + 0 + "', '" + Kinderpreisstufen[iIndexKinderpreisstufe].Id + "', '" + iJahr + "', ";
                for (int i = 1; i <= 366; i++)
                {
                    string sTag = "TAG" + i.ToString().PadLeft(3, '0');
                    sSql += sTag + ", ";
                    sllValues += "'" + 999 + "', ";
                }
                sSql += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sllValues += "'" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "', '" + Functions_Temp.Check_Eingaben(sUser, true, -1) + "', '" + DateTime.Now + "')";
                // As with person rows, the database insert happens first and survives a failed
                // lookup below.
                SqlFunctions_Temp.Save_DataToDatabase(sSql + sllValues, false);


                // Neuen Preis temporär auch anlegen
                Preisliste Preisliste_Temp = Preislisten_Temp.L_P.FirstOrDefault(o => o.iJahr == iJahr);
                if (Preisliste_Temp != null)
                {
                    Preise Preise_Temp = Preisliste_Temp.L_PA.FirstOrDefault(o => o.ArrId == ArrangementId);
                    if (Preise_Temp != null)
                    {
                        ArrangementKategorie ArrangementKategorie_Temp = Preise_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);
                        if (ArrangementKategorie_Temp != null)
                        {
                            // Id is the new row's Guid, while KpsId, iVon and iBis come from the
                            // configured tier, so Check_Listen can match it and sort by iVon.
                            Kinderpreisstufe Kinderpreisstufen_Temp = new Kinderpreisstufe
                            {
                                Id = Id,
                                sHotelId = sHotelId,
                                KpsId = Kinderpreisstufen[iIndexKinderpreisstufe].Id,
                                iVon = Kinderpreisstufen[iIndexKinderpreisstufe].iVon,
                                iBis = Kinderpreisstufen[iIndexKinderpreisstufe].iBis,
                                L_PD = new List<PreisDatum>()
                            };
                            // Days run from today (current year) or January 1 to December 31, each
                            // priced 999.
                            for (int i = iTagVon; i <= 366; i++)
                            {
                                string sTag = "TAG" + i.ToString().PadLeft(3, '0');

                                DateTime dtDatum = new DateTime(iJahr, 1, 1).AddDays(i - 1);
                                if (dtDatum.Year == iJahr)
                                {
                                    PreisDatum Preisdatum_Temp = new PreisDatum
                                    {
                                        Datum = dtDatum,
                                        dPreis = 999
                                    };
                                    Kinderpreisstufen_Temp.L_PD.Add(Preisdatum_Temp);
                                }
                            }

                            // PREISTYP 1 goes to L_Kps; any other value, in practice 3 from
                            // Check_Listen, goes to L_KpsV.
                            if (iPreistyp == 1)
                                ArrangementKategorie_Temp.L_Kps.Add(Kinderpreisstufen_Temp);
                            else
                                ArrangementKategorie_Temp.L_KpsV.Add(Kinderpreisstufen_Temp);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(),
                                                     MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown so Check_Listen stops at the first failed insert.
                throw;
            }
        }
    }
}
