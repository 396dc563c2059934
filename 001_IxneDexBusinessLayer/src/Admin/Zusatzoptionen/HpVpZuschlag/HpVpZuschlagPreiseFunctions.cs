/*
 * Reads and writes per-day prices in HPVPZUSCHLAEGE_PREISE. Each row holds one year of one price
 * type in the columns TAG001 to TAG366, keyed by hotel, HPVPZUSCHLAG_ID, JAHR and PREISTYP (0 for
 * the base price, 1 for a Kinderpreisstufe row that also carries KINDERPREISSTUFE_ID). Readers
 * turn rows into a Preisliste of Preise, each holding dated PreisDatum lists and nested
 * Kinderpreisstufe entries; the year and month readers also insert missing rows filled with 999.
 * Writers build one UPDATE per row from edited lists, from a weekday-filtered date range, or from
 * the previous year's rows shifted around 29 February. Readers rethrow logged errors; writers
 * return false.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag
{
    /// <summary>
    /// Holds no fields, so every call works only on its arguments, the database and the helper
    /// objects it creates itself.
    /// </summary>
    public class HpVpZuschlagPreiseFunctions
    {
        public HpVpZuschlagPreiseFunctions() { }

        /// <summary>
        /// Registers a quick-access entry through Set_Schnellzugriff. The year goes in as its own
        /// argument and the month as the text "iMonat=&lt;month&gt;", followed by a German and an
        /// English caption. For month 3 of year Y, the captions end in "(3 - Y)".
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, int iJahr, int iMonat)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                Functions_Temp.Set_Schnellzugriff(sHotelId,
                                                  "HpVpZuschlagPreise",
                                                  "Edit",
                                                  iJahr.ToString(),
                                                  "iMonat=" + iMonat.ToString(),
                                                  sUser,
                                                  "Preise Verpflegungszuschläge (" + iMonat.ToString() + " - " + iJahr.ToString() + ")",
                                                  "Prices Board Additions (" + iMonat.ToString() + " - " + iJahr.ToString() + ")");
            }
            catch (Exception exp)
            {
                // The exception is only logged and not rethrown, so a caller gets no sign that the
                // quick-access entry was not stored.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
            }
        }

        /// <summary>
        /// Builds the price view for one month of iJahr. Every HpVpZuschlagDaten of the hotel
        /// becomes an empty Preise. All price rows of that year are then loaded in one query, and
        /// the month's day columns of each matching row are copied into L_PD (PREISTYP 0) or into a
        /// new Kinderpreisstufe entry (other types). Afterwards Check_Listen adds rows for stages
        /// that have none yet, Insert_Preise adds a base row for any Preise left without days, and
        /// every list is sorted by date.
        /// </summary>
        public Preisliste Get_Preisliste(string sHotelId, string sUser, int iJahr, int iMonat)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                //Tageswerte im Jahreswert berechnen
                int TagesJahr_Von = new DateTime(iJahr, iMonat, 1).DayOfYear;
                // Gives the month's day-of-year range. For March in a non-leap year, TagesJahr_Von
                // is 60 and TagesJahr_Bis is 90; in a leap year they are 61 and 91. These numbers
                // pick the TAGnnn columns read below.
                int TagesJahr_Bis = new DateTime(iJahr, iMonat, DateTime.DaysInMonth(iJahr, iMonat)).DayOfYear;

                //Wenn es das aktuelle Jahr ist, dann die Tage bis zu heute deaktivieren
                if (iJahr == DateTime.Now.Year)
                {
                    // The start moves to today only when both year and month match the current
                    // date, so days before today in this month are left out of L_PD. Other months,
                    // past ones included, are read in full. Von never passes Bis here because
                    // today lies inside the month.
                    if (iMonat == DateTime.Now.Month)
                    {
                        TagesJahr_Von = DateTime.Now.DayOfYear;
                    }
                }

                //Instanzen
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                //Variablen
                Konfiguration.Allgemein.EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                // May be null. In that case L_P stays empty, no database row can match, and the
                // result holds no prices.
                List<HpVpZuschlagDaten> L_HpVpZuschlaege = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                // May also be null. The child-price branch and Check_Listen both test for that
                // before use, and the list is kept on the result as the set of configured stages.
                List<Kinderpreisstufen> L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);

                //Rückgabewert
                Preisliste Preisliste_Temp = new Preisliste();
                Preisliste_Temp.enumWaehrung = enumWaehrung;
                Preisliste_Temp.iJahr = iJahr;
                // L_P is created even when no options exist, so the lookups and loops below never
                // meet a null list.
                Preisliste_Temp.L_P = new List<Preise>();
                Preisliste_Temp.L_Kps = L_Kps;

                if (L_HpVpZuschlaege != null)
                {
                    foreach (HpVpZuschlagDaten Zusatzoption in L_HpVpZuschlaege)
                    {
                        // Each Preise starts with empty L_PD and L_Kps lists for the row loop to
                        // fill. Its Id stays unset until a PREISTYP 0 row or Insert_Preise
                        // supplies one, and Update_Preise later targets that Id.
                        Preisliste_Temp.L_P.Add(new Preise()
                        {
                            L_PD = new List<PreisDatum>(),
                            L_Kps = new List<Kinderpreisstufe>(),
                            sHotelId = Zusatzoption.sHotelId,
                            VId = Zusatzoption.Id,
                            sBez = Zusatzoption.sBezDe
                        });
                    }
                }

                //Aktuell berechnete Preise aus Datenbank holen
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and JAHR='" + iJahr.ToString() + "'");
                // The query returns the rows of every option and price type for the hotel and
                // year. They are matched to options in memory, so the order in which the table
                // returns them does not matter for matching.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // Rows whose HPVPZUSCHLAG_ID belongs to no listed option give null here and
                    // are skipped without error.
                    Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAG_ID"], "GUID"));
                    if (Preis_Temp != null)
                    {
                        // Any value other than 0 is handled as a child price row.
                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                        {
                            //Verpflegungspreis
                            Preis_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");
                            // Walks the month's day numbers; each day j maps to one column and one
                            // date.
                            for (int j = TagesJahr_Von; j <= TagesJahr_Bis; j++)
                            {
                                // Day 7 gives "TAG007" and day 60 gives "TAG060". The padding to
                                // three digits matches the column names TAG001 to TAG366.
                                string sVariableTag = "TAG" + j.ToString().PadLeft(3, '0');
                                // The date is rebuilt from the row's JAHR column as 1 January plus
                                // j-1 days, so j = 60 becomes the 60th day of that year.
                                DateTime datDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);
                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sVariableTag], "DOUBLE"));

                                // Keeps only dates inside iJahr. A day number past the year's
                                // length would roll into the following year and is dropped.
                                if (datDatum.Year == iJahr)
                                {
                                    Preis_Temp.L_PD.Add(new PreisDatum()
                                    {
                                        Datum = datDatum,
                                        dPreis = dPreis
                                    });
                                }
                            }
                        }
                        else
                        {
                            //Kinderpreisstufenpreis
                            if (Preisliste_Temp.L_Kps != null)
                            {
                                // The row's KINDERPREISSTUFE_ID is looked up among the configured
                                // stages. Rows of stages that are no longer configured yield null
                                // and are ignored.
                                Kinderpreisstufen Kinderpreisstufe_Temp = Preisliste_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));
                                if (Kinderpreisstufe_Temp != null)
                                {
                                    // Id is the price row's own ID, which Update_Preise uses in
                                    // its WHERE clause. KpsId keeps the configured stage id, which
                                    // Check_Listen and Update_PreiseAusfuellhilfe match on. iVon
                                    // and iBis are copied from the configuration; Check_Listen
                                    // sorts by iVon.
                                    Kinderpreisstufe Kinderpreisstufe = new Kinderpreisstufe()
                                    {
                                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                        sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                        KpsId = Kinderpreisstufe_Temp.Id,
                                        iVon = Kinderpreisstufe_Temp.iVon,
                                        iBis = Kinderpreisstufe_Temp.iBis,
                                        L_PD = new List<PreisDatum>()
                                    };

                                    // Uses the same day range and date rule as the base price,
                                    // applied to this stage's row.
                                    for (int j = TagesJahr_Von; j <= TagesJahr_Bis; j++)
                                    {
                                        string sVariableTag = "TAG" + j.ToString().PadLeft(3, '0');
                                        DateTime datDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);
                                        double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sVariableTag], "INT"));

                                        if (datDatum.Year == iJahr)
                                        {
                                            Kinderpreisstufe.L_PD.Add(new PreisDatum()
                                            {
                                                Datum = datDatum,
                                                dPreis = dPreis
                                            });
                                        }
                                    }

                                    // Appended in table order. Check_Listen later sorts L_Kps by
                                    // iVon, and the block below sorts each L_PD by date.
                                    Preis_Temp.L_Kps.Add(Kinderpreisstufe);
                                }
                            }
                        }
                    }
                }

                //Listen prüfen (sind alle Preise im Stack vorhanden?)
                Check_Listen(ref Preisliste_Temp, Preisliste_Temp.L_Kps, sHotelId, sUser);

                //Sortieren
                if (Preisliste_Temp.L_P != null)
                {
                    // Runs after Check_Listen, so stage entries inserted there are sorted as well.
                    for (int j = 0; j < Preisliste_Temp.L_P.Count; j++)
                    {
                        if (Preisliste_Temp.L_P[j].L_PD != null)
                        {
                            //Gab's das Jahr überhaupt schon?
                            if (Preisliste_Temp.L_P[j].L_PD.Count == 0)
                            {
                                // An empty L_PD means no base row of iJahr matched this option, so
                                // Insert_Preise writes one filled with 999 and adds its days. It
                                // fills from day 1 (or from today in the current year) up to the
                                // year's end, so in this month view L_PD then spans more than the
                                // month.
                                Insert_Preise(ref Preisliste_Temp, Preisliste_Temp.L_P[j].VId, iJahr, sHotelId, sUser);
                            }

                            // Sorting by Datum gives ascending days regardless of the order in
                            // which they were added.
                            Preisliste_Temp.L_P[j].L_PD = Preisliste_Temp.L_P[j].L_PD.OrderBy(o => o.Datum).ToList();
                        }

                        if (Preisliste_Temp.L_P[j].L_Kps != null)
                        {
                            for (int k = 0; k < Preisliste_Temp.L_P[j].L_Kps.Count; k++)
                            {
                                // Every Kinderpreisstufe created in this class starts with an L_PD
                                // list, so this sort does not meet null for those entries.
                                Preisliste_Temp.L_P[j].L_Kps[k].L_PD = Preisliste_Temp.L_P[j].L_Kps[k].L_PD.OrderBy(o => o.Datum).ToList();
                            }
                        }
                    }
                }

                return Preisliste_Temp;
            }
            catch (Exception exp)
            {
                // The error is logged here and then rethrown, so the caller still sees the
                // failure, unlike in Save_Schnellzugriff.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Reads the base prices of a single option (VerpflegungId) for a date range that may cross
        /// year ends. Unlike Get_Preisliste, it ignores child price rows and calls neither
        /// Check_Listen nor Insert_Preise, so it never writes. iJahr of the result is the start
        /// year, and L_Kps holds the configured stage list.
        /// </summary>
        public Preisliste Get_Preise(string sHotelId, string sUser, DateTime DateTime_Start, DateTime DateTime_Ende, Guid VerpflegungId)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                //Instanzen
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                //Variablen
                Konfiguration.Allgemein.EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                // When the option is not found this is null. L_P then stays empty, no row matches,
                // and the result carries no prices.
                HpVpZuschlagDaten HpVpZuschlagDaten_Temp = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlag(VerpflegungId, sUser, sHotelId);
                List<Kinderpreisstufen> L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);

                //Rückgabewert
                Preisliste Preisliste_Temp = new Preisliste();
                Preisliste_Temp.enumWaehrung = enumWaehrung;
                Preisliste_Temp.iJahr = DateTime_Start.Year;
                Preisliste_Temp.L_P = new List<Preise>();
                Preisliste_Temp.L_Kps = L_Kps;

                if (HpVpZuschlagDaten_Temp != null)
                {
                    Preisliste_Temp.L_P.Add(new Preise()
                    {
                        L_PD = new List<PreisDatum>(),
                        L_Kps = new List<Kinderpreisstufe>(),
                        sHotelId = HpVpZuschlagDaten_Temp.sHotelId,
                        VId = HpVpZuschlagDaten_Temp.Id,
                        sBez = HpVpZuschlagDaten_Temp.sBezDe
                    });
                }

                // Makes one pass per calendar year in the range. Example: a range from day 350 of
                // year Y to day 10 of Y+1 reads days 350 to 365 (366 in a leap year) of Y, then
                // days 1 to 10 of Y+1. An end year before the start year gives no pass at all.
                for (int i = DateTime_Start.Year; i <= DateTime_Ende.Year; i++)
                {
                    int TagesJahr_Von = DateTime_Start.DayOfYear;
                    int TagesJahr_Bis = DateTime_Ende.DayOfYear;

                    // Years after the start year begin on day 1.
                    if (DateTime_Start.Year != i)
                    {
                        TagesJahr_Von = 1;
                    }
                    // Years before the end year run to the last day of the year.
                    if (DateTime_Ende.Year != i)
                    {
                        TagesJahr_Bis = 365;
                        // A 29-day February marks a leap year, so the end becomes day 366.
                        if (DateTime.DaysInMonth(i, 2) == 29)
                        {
                            TagesJahr_Bis = 366;
                        }
                    }
                    
                    // Runs one query per year, limited to the chosen option, the hotel and year i.
                    DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_PREISE where HPVPZUSCHLAG_ID='" + VerpflegungId + "' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and JAHR='" + i.ToString() + "'");

                    for (int j = 0; j < DataTable_Temp.Rows.Count; j++)
                    {
                        // The list holds at most one Preise, so this either finds it or returns
                        // null.
                        Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["HPVPZUSCHLAG_ID"], "GUID"));
                        if (Preis_Temp != null)
                        {
                            // Only PREISTYP 0 rows are used here; the option's child price rows
                            // are skipped.
                            if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["PREISTYP"], "INT")) == 0)
                            {
                                //Verpflegungspreis
                                Preis_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["ID"], "GUID");
                                // Within one year the range runs from TagesJahr_Von to
                                // TagesJahr_Bis. In a single-year range whose end day lies before
                                // its start day, nothing is read.
                                for (int k = TagesJahr_Von; k <= TagesJahr_Bis; k++)
                                {
                                    string sVariableTag = "TAG" + k.ToString().PadLeft(3, '0');
                                    DateTime datDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT")), 1, 1).AddDays(k - 1);
                                    double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j][sVariableTag], "DOUBLE"));

                                    // Compares with the loop year i, keeping only dates that fall
                                    // in that year.
                                    if (datDatum.Year == i)
                                    {
                                        Preis_Temp.L_PD.Add(new PreisDatum()
                                        {
                                            Datum = datDatum,
                                            dPreis = dPreis
                                        });
                                    }
                                }
                            }
                        }
                    }
                }
                // L_PD is not sorted here. It is ascending when each year has one base row,
                // because years and days are visited in increasing order.
                return Preisliste_Temp;
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Whole-year variant of the month reader, with the same steps but with days running from 1
        /// (or from today in the current year) to 366. Update_PreiseAusfuellhilfe calls it for
        /// years other than the list's own and discards the returned list, relying on the rows it
        /// inserts.
        /// </summary>
        public Preisliste Get_Preisliste(string sHotelId, string sUser, int iJahr)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                //Tageswerte im Jahreswert berechnen
                int TagesJahr_Von = 1;

                //Wenn es das aktuelle Jahr ist, dann die Tage bis zu heute deaktivieren
                if (iJahr == DateTime.Now.Year)
                {
                    // In the current year, days before today are left out of L_PD; past and future
                    // years are read in full.
                    TagesJahr_Von = DateTime.Now.DayOfYear;
                }

                //Instanzen
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                //Variablen
                Konfiguration.Allgemein.EnumWaehrung enumWaehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                List<HpVpZuschlagDaten> L_HpVpZuschlaege = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                List<Kinderpreisstufen> L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);

                //Rückgabewert
                Preisliste Preisliste_Temp = new Preisliste();
                Preisliste_Temp.enumWaehrung = enumWaehrung;
                Preisliste_Temp.iJahr = iJahr;
                Preisliste_Temp.L_P = new List<Preise>();
                Preisliste_Temp.L_Kps = L_Kps;

                if (L_HpVpZuschlaege != null)
                {
                    foreach (HpVpZuschlagDaten Zusatzoption in L_HpVpZuschlaege)
                    {
                        Preisliste_Temp.L_P.Add(new Preise()
                        {
                            L_PD = new List<PreisDatum>(),
                            L_Kps = new List<Kinderpreisstufe>(),
                            sHotelId = Zusatzoption.sHotelId,
                            VId = Zusatzoption.Id,
                            sBez = Zusatzoption.sBezDe
                        });
                    }
                }

                //Aktuell berechnete Preise aus Datenbank holen
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and JAHR='" + iJahr.ToString() + "'");
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAG_ID"], "GUID"));
                    if (Preis_Temp != null)
                    {
                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                        {
                            //Verpflegungspreis
                            Preis_Temp.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");
                            // The bound 366 covers leap years. In other years, day 366 becomes 1
                            // January of the next year, and the year check below drops it.
                            for (int j = TagesJahr_Von; j <= 366; j++)
                            {
                                string sVariableTag = "TAG" + j.ToString().PadLeft(3, '0');
                                DateTime datDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);
                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sVariableTag], "DOUBLE"));

                                // Drops the date produced by day 366 in a non-leap year.
                                if (datDatum.Year == iJahr)
                                {
                                    Preis_Temp.L_PD.Add(new PreisDatum()
                                    {
                                        Datum = datDatum,
                                        dPreis = dPreis
                                    });
                                }
                            }
                        }
                        else
                        {
                            //Kinderpreisstufenpreis
                            if (Preisliste_Temp.L_Kps != null)
                            {
                                // Stage rows whose KINDERPREISSTUFE_ID matches no configured stage
                                // are ignored.
                                Kinderpreisstufen Kinderpreisstufe_Temp = Preisliste_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));
                                if (Kinderpreisstufe_Temp != null)
                                {
                                    Kinderpreisstufe Kinderpreisstufe = new Kinderpreisstufe()
                                    {
                                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                        sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                        KpsId = Kinderpreisstufe_Temp.Id,
                                        iVon = Kinderpreisstufe_Temp.iVon,
                                        iBis = Kinderpreisstufe_Temp.iBis,
                                        L_PD = new List<PreisDatum>()
                                    };

                                    // Uses the same day range as the base price, so both lists
                                    // cover the same days.
                                    for (int j = TagesJahr_Von; j <= 366; j++)
                                    {
                                        string sVariableTag = "TAG" + j.ToString().PadLeft(3, '0');
                                        DateTime datDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);
                                        double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sVariableTag], "INT"));

                                        if (datDatum.Year == iJahr)
                                        {
                                            Kinderpreisstufe.L_PD.Add(new PreisDatum()
                                            {
                                                Datum = datDatum,
                                                dPreis = dPreis
                                            });
                                        }
                                    }

                                    // Collected per Preise; sorting follows after Check_Listen.
                                    Preis_Temp.L_Kps.Add(Kinderpreisstufe);
                                }
                            }
                        }
                    }
                }

                //Listen prüfen (sind alle Preise im Stack vorhanden?)
                Check_Listen(ref Preisliste_Temp, Preisliste_Temp.L_Kps, sHotelId, sUser);

                //Sortieren
                if (Preisliste_Temp.L_P != null)
                {
                    for (int j = 0; j < Preisliste_Temp.L_P.Count; j++)
                    {
                        if (Preisliste_Temp.L_P[j].L_PD != null)
                        {
                            //Gab's das Jahr überhaupt schon?
                            if (Preisliste_Temp.L_P[j].L_PD.Count == 0)
                            {
                                // Runs when no base row of iJahr matched. Insert_Preise creates
                                // one and fills L_PD over the same range this method reads, so the
                                // view covers the same days as the other options.
                                Insert_Preise(ref Preisliste_Temp, Preisliste_Temp.L_P[j].VId, iJahr, sHotelId, sUser);
                            }

                            // Sorted by date after any inserted days have been added.
                            Preisliste_Temp.L_P[j].L_PD = Preisliste_Temp.L_P[j].L_PD.OrderBy(o => o.Datum).ToList();
                        }

                        if (Preisliste_Temp.L_P[j].L_Kps != null)
                        {
                            for (int k = 0; k < Preisliste_Temp.L_P[j].L_Kps.Count; k++)
                            {
                                // Each stage's days are sorted the same way, including stages just
                                // added by Check_Listen.
                                Preisliste_Temp.L_P[j].L_Kps[k].L_PD = Preisliste_Temp.L_P[j].L_Kps[k].L_PD.OrderBy(o => o.Datum).ToList();
                            }
                        }
                    }
                }

                return Preisliste_Temp;
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // Rethrown after logging, so callers such as Update_PreiseAusfuellhilfe see the
                // failure in their own catch.
                throw;
            }
        }

        /// <summary>
        /// Creates the price rows for one new option id without reading existing ones. It builds a
        /// Preisliste with a single Preise for Guid_Temp plus the configured stages, lets
        /// Insert_Preise write a PREISTYP 0 row of iJahr, and then runs Check_Listen on the result.
        /// The literal "Update" is passed as the user name to both calls.
        /// </summary>
        public Preisliste Get_LeerePreisliste(string sHotelId, string sBezeichnung, int iJahr, Guid Guid_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                //Instanzen
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();

                Preisliste Preisliste_Temp = new Preisliste()
                {
                    L_P = new List<Preise>()
                        {
                            new Preise(){L_PD = new List<PreisDatum>(), sHotelId = sHotelId, VId = Guid_Temp, sBez = sBezeichnung}
                        },
                    L_Kps = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId)
                };
                // Runs unconditionally, so every call inserts a new row with a new ID. Calling
                // this method twice for the same option and year leaves two base rows.
                Insert_Preise(ref Preisliste_Temp, Guid_Temp, iJahr, sHotelId, "Update");

                // Runs after the base row exists, with the configured Kinderpreisstufen and the
                // same "Update" user.
                Check_Listen(ref Preisliste_Temp, Preisliste_Temp.L_Kps, sHotelId, "Update");

                return Preisliste_Temp;
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // Rethrown after logging, so a failed insert reaches the caller.
                throw;
            }
        }

        /// <summary>
        /// Writes an edited Preisliste back. For each Preise it sends one UPDATE on its base row
        /// Id, setting the TAGnnn column of every PreisDatum, then one UPDATE per Kinderpreisstufe
        /// on that entry's Id. Each section has its own try, so a failure is logged and marked in
        /// bFehler while the loop continues. Finally the whole list is logged as XML with action
        /// "BEARBEITEN", and the result is false when any update or the outer block failed.
        /// </summary>
        public bool Update_Preise(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                bool bFehler = false;
                // A null list writes nothing and still returns true.
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        for (int i = 0; i < Preisliste_Temp.L_P.Count; i++)
                        {
                            //Verpflegungszuschläge
                            try
                            {
                                if (Preisliste_Temp.L_P[i].L_PD != null)
                                {
                                    // The statement is assembled column by column; the audit
                                    // columns and the WHERE clause close it.
                                    string sSql = "update HPVPZUSCHLAEGE_PREISE set ";

                                    for (int j = 0; j < Preisliste_Temp.L_P[i].L_PD.Count; j++)
                                    {
                                        // Only the day of year of Datum picks the column; its year
                                        // is not used, so the row Id alone decides which year is
                                        // written. A date on the 60th day gives TAG060.
                                        int iTage = Preisliste_Temp.L_P[i].L_PD[j].Datum.DayOfYear;
                                        string sDatum = "TAG" + iTage.ToString().PadLeft(3, '0');
                                        // ToString follows the current culture; replacing commas
                                        // turns a value such as 12,5 into 12.5 for the SQL
                                        // literal. Each assignment ends in ", ", which the audit
                                        // part appended after the loop follows.
                                        sSql += sDatum + "='" + Preisliste_Temp.L_P[i].L_PD[j].dPreis.ToString().Replace(",", ".") + "', ";
                                    }

                                    // Targets the single row with this Preise's Id, which was set
                                    // when the list was read or by Insert_Preise.
                                    sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Preisliste_Temp.L_P[i].Id.ToString() + "'";

                                    SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                }
                            }
                            catch (Exception exp)
                            {
                                // A failed base update does not stop the child updates of the same
                                // Preise or the updates of later Preise.
                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                                bFehler = true;
                            }

                            //Kinderpreisstufen
                            try
                            {
                                if (Preisliste_Temp.L_P[i].L_Kps != null)
                                {
                                    for (int j = 0; j < Preisliste_Temp.L_P[i].L_Kps.Count; j++)
                                    {
                                        // Entries without an L_PD list are skipped and produce no
                                        // statement.
                                        if (Preisliste_Temp.L_P[i].L_Kps[j].L_PD != null)
                                        {
                                            string sSql = "update HPVPZUSCHLAEGE_PREISE set ";

                                            for (int k = 0; k < Preisliste_Temp.L_P[i].L_Kps[j].L_PD.Count; k++)
                                            {
                                                // Uses the same column rule as the base price: only
                                                // the day of year of Datum matters.
                                                int iTage = Preisliste_Temp.L_P[i].L_Kps[j].L_PD[k].Datum.DayOfYear;
                                                string sDatum = "TAG" + iTage.ToString().PadLeft(3, '0');
                                                sSql += sDatum + "='" + Preisliste_Temp.L_P[i].L_Kps[j].L_PD[k].dPreis.ToString().Replace(",", ".") + "', ";
                                            }

                                            // Matched on the entry's Id, the row ID read from the
                                            // table, not on KpsId.
                                            sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where ID='" + Preisliste_Temp.L_P[i].L_Kps[j].Id.ToString() + "'";
                                            SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                        }
                                    }
                                }
                            }
                            catch (Exception exp)
                            {
                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                                // The flag makes the method return false even though the loop went
                                // on with the remaining entries.
                                bFehler = true;
                            }
                        }
                    }

                    // Written whether or not some updates failed. The full list is serialized with
                    // XmlSerializer, and Guid.Empty is passed as the last argument.
                    Functions_Temp.Write_ProtokollDaten(
                        new XmlSerializer(typeof(Preisliste)),
                        Preisliste_Temp,
                        "BEARBEITEN",
                        "Verpflegungszuschlag-Preise",
                        sUser,
                        sHotelId,
                        Guid.Empty.ToString()
                    );
                }

                // Per-row failures become false here; a failure outside those blocks is caught
                // below and also returns false.
                if (bFehler)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Fills a date range with one price per option or stage. Every day from Ausfuellhilfe_Von
        /// to Ausfuellhilfe_Bis whose weekday flag (bMo to bSo) is set gets the entered sPreis. The
        /// work is split by calendar year into one UPDATE per year, matched by option, price type
        /// and year (plus KpsId for stages) instead of by row ID. For that reason, rows of years
        /// other than iJahr are prepared first through Get_Preisliste.
        /// </summary>
        public bool Update_PreiseAusfuellhilfe(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                bool bFehler = false;
                // Rows of another year are created once per year, not once per category.
                HashSet<int> L_JahrAngelegt = new HashSet<int>();
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        for (int j = 0; j < Preisliste_Temp.L_P.Count; j++)
                        {
                            // A blank or non-decimal base sPreis skips the base writes for this
                            // Preise, but its stages are still handled further down.
                            if (!string.IsNullOrWhiteSpace(Preisliste_Temp.L_P[j].sPreis) && Functions_Temp.Check_Decimal(Preisliste_Temp.L_P[j].sPreis.Trim()))
                            {
                                // Splits the range by year. Example: a range from day 340 of year
                                // Y to day 20 of Y+1 gives day 340 to 31 December in Y, then 1
                                // January to day 20 in Y+1.
                                for (int iJahrKorrigiert = Preisliste_Temp.Ausfuellhilfe_Von.Year; iJahrKorrigiert <= Preisliste_Temp.Ausfuellhilfe_Bis.Year; iJahrKorrigiert++)
                                {
                                    try
                                    {
                                        DateTime datVon = Preisliste_Temp.Ausfuellhilfe_Von;
                                        DateTime datBis = Preisliste_Temp.Ausfuellhilfe_Bis;

                                        // Years after the first one start on 1 January.
                                        if (iJahrKorrigiert != Preisliste_Temp.Ausfuellhilfe_Von.Year)
                                        {
                                            datVon = new DateTime(iJahrKorrigiert, 1, 1);
                                        }

                                        // Years before the last one end on 31 December.
                                        if (iJahrKorrigiert != Preisliste_Temp.Ausfuellhilfe_Bis.Year)
                                        {
                                            datBis = new DateTime(iJahrKorrigiert, 12, 31);
                                        }

                                        // HashSet.Add returns true only the first time a year is
                                        // seen. Because the base and stage loops share the set,
                                        // Get_Preisliste runs at most once per year. The list's
                                        // own year iJahr is never passed to it here.
                                        if (iJahrKorrigiert != Preisliste_Temp.iJahr && L_JahrAngelegt.Add(iJahrKorrigiert))
                                        {
                                            // The returned list is discarded; the call is made for
                                            // the rows it inserts.
                                            Get_Preisliste(sHotelId, sUser, iJahrKorrigiert);
                                        }

                                        string sSql = "update HPVPZUSCHLAEGE_PREISE set ";
                                        // Both bounds lie in iJahrKorrigiert. If Von lies after
                                        // Bis within one year, no day column is set and the UPDATE
                                        // changes only the audit columns.
                                        for (int k = datVon.DayOfYear; k <= datBis.DayOfYear; k++)
                                        {
                                            bool bWochentagGueltig = false;
                                            // Rebuilds the date of day k from 1 January to find
                                            // its weekday. Only days whose flag is set are
                                            // written; the others keep their stored price.
                                            switch ((new DateTime(datVon.Year, 1, 1).AddDays(k - 1)).DayOfWeek)
                                            {
                                                case DayOfWeek.Sunday:
                                                    bWochentagGueltig = Preisliste_Temp.bSo;
                                                    break;
                                                case DayOfWeek.Monday:
                                                    bWochentagGueltig = Preisliste_Temp.bMo;
                                                    break;
                                                case DayOfWeek.Tuesday:
                                                    bWochentagGueltig = Preisliste_Temp.bDi;
                                                    break;
                                                case DayOfWeek.Wednesday:
                                                    bWochentagGueltig = Preisliste_Temp.bMi;
                                                    break;
                                                case DayOfWeek.Thursday:
                                                    bWochentagGueltig = Preisliste_Temp.bDo;
                                                    break;
                                                case DayOfWeek.Friday:
                                                    bWochentagGueltig = Preisliste_Temp.bFr;
                                                    break;
                                                case DayOfWeek.Saturday:
                                                    bWochentagGueltig = Preisliste_Temp.bSa;
                                                    break;
                                            }

                                            if (bWochentagGueltig)
                                            {
                                                string sTag = "TAG" + k.ToString().PadLeft(3, '0');
                                                // The entered text is trimmed and commas become
                                                // dots, so "12,50" is written as '12.50'.
                                                sSql += sTag + "='" + Preisliste_Temp.L_P[j].sPreis.Trim().Replace(",", ".") + "', ";
                                            }
                                        }
                                        // Matches by option, PREISTYP 0 and year instead of a row
                                        // ID, so it reaches any base row of that year for the
                                        // option; if none exists, no row changes.
                                        sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where HPVPZUSCHLAG_ID='" + Preisliste_Temp.L_P[j].VId.ToString() + "' and PREISTYP='0' and JAHR='" + iJahrKorrigiert.ToString() + "'";

                                        SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                    }
                                    catch (Exception exp)
                                    {
                                        // A failing year is logged and flagged, and the remaining
                                        // years and options are still processed.
                                        Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                                        bFehler = true;
                                    }
                                }
                            }

                            // Checked for each Preise, regardless of whether its own sPreis was
                            // valid.
                            if (Preisliste_Temp.L_P[j].L_Kps != null)
                            {
                                for (int i = 0; i < Preisliste_Temp.L_P[j].L_Kps.Count; i++)
                                {
                                    // Each stage needs its own valid sPreis; stages left blank are
                                    // not written.
                                    if (!string.IsNullOrWhiteSpace(Preisliste_Temp.L_P[j].L_Kps[i].sPreis) && Functions_Temp.Check_Decimal(Preisliste_Temp.L_P[j].L_Kps[i].sPreis.Trim()))
                                    {
                                        for (int iJahr = Preisliste_Temp.Ausfuellhilfe_Von.Year; iJahr <= Preisliste_Temp.Ausfuellhilfe_Bis.Year; iJahr++)
                                        {
                                            try
                                            {
                                                DateTime datVon = Preisliste_Temp.Ausfuellhilfe_Von;
                                                DateTime datBis = Preisliste_Temp.Ausfuellhilfe_Bis;

                                                if (iJahr != Preisliste_Temp.Ausfuellhilfe_Von.Year)
                                                {
                                                    datVon = new DateTime(iJahr, 1, 1);
                                                }

                                                if (iJahr != Preisliste_Temp.Ausfuellhilfe_Bis.Year)
                                                {
                                                    datBis = new DateTime(iJahr, 12, 31);
                                                }

                                                // Shares L_JahrAngelegt with the base loop, so a
                                                // year already prepared there is not prepared again.
                                                if (iJahr != Preisliste_Temp.iJahr && L_JahrAngelegt.Add(iJahr))
                                                {
                                                    Get_Preisliste(sHotelId, sUser, iJahr);
                                                }

                                                string sSql = "update HPVPZUSCHLAEGE_PREISE set ";
                                                for (int k = datVon.DayOfYear; k <= datBis.DayOfYear; k++)
                                                {
                                                    bool bWochentagGueltig = false;
                                                    switch ((new DateTime(datVon.Year, 1, 1).AddDays(k - 1)).DayOfWeek)
                                                    {
                                                        case DayOfWeek.Sunday:
                                                            bWochentagGueltig = Preisliste_Temp.bSo;
                                                            break;
                                                        case DayOfWeek.Monday:
                                                            bWochentagGueltig = Preisliste_Temp.bMo;
                                                            break;
                                                        case DayOfWeek.Tuesday:
                                                            bWochentagGueltig = Preisliste_Temp.bDi;
                                                            break;
                                                        case DayOfWeek.Wednesday:
                                                            bWochentagGueltig = Preisliste_Temp.bMi;
                                                            break;
                                                        case DayOfWeek.Thursday:
                                                            bWochentagGueltig = Preisliste_Temp.bDo;
                                                            break;
                                                        case DayOfWeek.Friday:
                                                            bWochentagGueltig = Preisliste_Temp.bFr;
                                                            break;
                                                        case DayOfWeek.Saturday:
                                                            bWochentagGueltig = Preisliste_Temp.bSa;
                                                            break;
                                                    }

                                                    if (bWochentagGueltig)
                                                    {
                                                        string sTag = "TAG" + k.ToString().PadLeft(3, '0');
                                                        sSql += sTag + "='" + Preisliste_Temp.L_P[j].L_Kps[i].sPreis.Trim().Replace(",", ".") + "', ";
                                                    }
                                                }
                                                // Stage rows are found by PREISTYP 1 and by
                                                // KINDERPREISSTUFE_ID equal to KpsId, the configured
                                                // stage id, not by the row ID that Update_Preise
                                                // uses.
                                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where HPVPZUSCHLAG_ID='" + Preisliste_Temp.L_P[j].VId.ToString() + "' and PREISTYP='1' and KINDERPREISSTUFE_ID='" + Preisliste_Temp.L_P[j].L_Kps[i].KpsId.ToString() + "' and JAHR='" + iJahr.ToString() + "'";
                                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                            }
                                            catch (Exception exp)
                                            {
                                                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                                                // As in the base loop, the failure is flagged and
                                                // the remaining years and stages continue.
                                                bFehler = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Written with action "BEARBEITEN AUSFUELLHILFE", even when some years failed.
                    Functions_Temp.Write_ProtokollDaten(
                        new XmlSerializer(typeof(Preisliste)),
                        Preisliste_Temp,
                        "BEARBEITEN AUSFUELLHILFE",
                        "Verpflegungszuschlag-Preise",
                        sUser,
                        sHotelId,
                        Guid.Empty.ToString()
                    );
                }

                // Any logged per-year failure turns the result false.
                if (bFehler)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Copies the previous year's prices into iJahr. Every row of the hotel for iJahr - 1
        /// produces one UPDATE on the matching row of iJahr, and each positive day price is raised
        /// by the option's sPreis (base rows) or the stage's sPreis (child rows). No rows are
        /// created here, so the target rows of iJahr must already exist for anything to change.
        /// There is no try per row, so the first exception stops all remaining rows and returns
        /// false.
        /// </summary>
        public bool Update_PreiseVomVorjahr(Preisliste Preisliste_Temp, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                {
                    //Schaltjahre testen
                    bool bVorjahrSchaltjahr = DateTime.IsLeapYear(Preisliste_Temp.iJahr - 1);
                    bool bAktuellesjahrSchaltjahr = DateTime.IsLeapYear(Preisliste_Temp.iJahr);

                    // Reads all rows of the previous year for the hotel, across every option and
                    // price type.
                    DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and JAHR='" + (Preisliste_Temp.iJahr - 1).ToString() + "'");
                    if (DataTable_Temp != null)
                    {
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            Guid VerpflegungId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAG_ID"], "GUID");
                            // Base rows written by Insert_Preise carry Guid.Empty in this column.
                            Guid KinderpreisstufeId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");
                            int iPreistyp = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT").ToString());

                            if (iPreistyp == 0)
                            {
                                //Preise
                                #region Für die nächste Saison die Preise auf Basis des Verpflegungspreises erstellen
                                double dVerpflegungspreis = 0;
                                // The add-on comes from the Preise whose VId matches the row.
                                // Without a match, or without an sPreis, it stays 0 and the prices
                                // are copied unchanged.
                                Preise Preisliste_Verpflegung = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == VerpflegungId);
                                if (Preisliste_Verpflegung != null)
                                {
                                    if (Preisliste_Verpflegung.sPreis != null)
                                    {
                                        dVerpflegungspreis = Functions_Temp.Get_Double(Preisliste_Verpflegung.sPreis, false);
                                    }
                                }

                                string sSql = "update HPVPZUSCHLAEGE_PREISE set ";
                                // Iterates over every date of iJahr, 365 or 366 passes, each
                                // adding at most one column assignment.
                                for (DateTime datIteration = new DateTime(Preisliste_Temp.iJahr, 1, 1); datIteration <= new DateTime(Preisliste_Temp.iJahr, 12, 31); datIteration = datIteration.AddDays(1))
                                {
                                    // When the current year is a leap year, 29 February itself
                                    // (day 60) gets no assignment, so TAG060 of iJahr keeps its
                                    // stored value.
                                    if (bAktuellesjahrSchaltjahr)
                                    {
                                        //Aktuelles Jahr ist ein Schaltjahr...
                                        if (datIteration.Date != new DateTime(Preisliste_Temp.iJahr, 02, 29).Date)
                                        {
                                            // Before 29 February the day numbers of both years
                                            // agree, so the same column is read; for example, day
                                            // 59 reads TAG059.
                                            if (datIteration.Date < new DateTime(Preisliste_Temp.iJahr, 02, 29).Date)
                                            {
                                                //Datum kleiner 29.2.
                                                string sDatum = "TAG" + datIteration.DayOfYear.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatum], "DOUBLE"));
                                                // Only positive prices get the add-on: 40 with
                                                // sPreis 5 becomes 45, while 0 stays 0.
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatum + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            else
                                            {
                                                //Datum größer 29.2.
                                                int iTage = datIteration.DayOfYear;
                                                // From 1 March on, the leap year is one day ahead.
                                                // Target day 61 (1 March) reads TAG060 of the
                                                // previous year, which is its 1 March, and target
                                                // day 366 reads TAG365.
                                                string sDatumDavor = "TAG" + (iTage - 1).ToString().PadLeft(3, '0');
                                                string sDatumAktuell = "TAG" + iTage.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatumDavor], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatumAktuell + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Aktuelles Jahr kein Schaltjahr

                                        if (bVorjahrSchaltjahr)
                                        {
                                            // When the previous year was a leap year and the
                                            // current one is not, days 1 to 59 (up to 28 February)
                                            // have matching numbers, so the same column is read.
                                            if (datIteration.Date < new DateTime(Preisliste_Temp.iJahr, 03, 01).Date)
                                            {
                                                //Datum kleiner 1.3.
                                                string sDatum = "TAG" + datIteration.DayOfYear.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatum], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatum + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            else
                                            {
                                                //Datum größer 1.3.
                                                int iTage = datIteration.DayOfYear;
                                                // From 1 March (now day 60), the previous year is
                                                // one day ahead: target TAG060 reads TAG061, its 1
                                                // March, and target TAG365 reads TAG366. The
                                                // previous year's 29 February (TAG060) is not
                                                // carried over.
                                                string sDatumDanach = "TAG" + (iTage + 1).ToString().PadLeft(3, '0');
                                                string sDatumAktuell = "TAG" + iTage.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatumDanach], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatumAktuell + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                        }
                                        else
                                        {
                                            //Vorjahr war auch kein Schaltjahr
                                            //Preis kann so übernommen werden
                                            string sDatumAktuell = "TAG" + datIteration.DayOfYear.ToString().PadLeft(3, '0');
                                            // Neither year is a leap year, so every day reads the
                                            // column with the same number.
                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatumAktuell], "DOUBLE"));
                                            if (dPreis > 0)
                                            {
                                                dPreis = dPreis + dVerpflegungspreis;
                                            }
                                            sSql = sSql + sDatumAktuell + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                    }
                                }

                                // Matches by option, price type and iJahr; for base rows,
                                // KINDERPREISSTUFE_ID is not part of the match.
                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where HPVPZUSCHLAG_ID='" + VerpflegungId.ToString() + "' and PREISTYP='" + iPreistyp.ToString() + "' and JAHR='" + Preisliste_Temp.iJahr.ToString() + "'";
                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                #endregion
                            }
                            else
                            {
                                //Kinderpreise
                                #region Für die nächste Saison die KinderPreise auf Basis des KinderVerpflegungspreises erstellen
                                double dKinderVerpflegungspreis = 0;
                                // The stage add-on is taken from the Kinderpreisstufe of the same
                                // option whose KpsId equals the row's KINDERPREISSTUFE_ID. It
                                // stays 0 whenever any step of that lookup finds nothing.
                                Preise Preisliste_Verpflegung = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == VerpflegungId);
                                if (Preisliste_Verpflegung != null)
                                {
                                    if (Preisliste_Verpflegung.L_Kps != null)
                                    {
                                        Kinderpreisstufe Kinderpreisstufe_Temp = Preisliste_Verpflegung.L_Kps.FirstOrDefault(o => o.KpsId == KinderpreisstufeId);
                                        if (Kinderpreisstufe_Temp != null)
                                        {
                                            if (Kinderpreisstufe_Temp.sPreis != null)
                                            {
                                                dKinderVerpflegungspreis = Functions_Temp.Get_Double(Kinderpreisstufe_Temp.sPreis, false);
                                            }
                                        }
                                    }
                                }

                                string sSql = "update HPVPZUSCHLAEGE_PREISE set ";
                                // Uses the same leap-year mapping as the base price, with
                                // dKinderVerpflegungspreis as the add-on.
                                for (DateTime datIteration = new DateTime(Preisliste_Temp.iJahr, 1, 1); datIteration <= new DateTime(Preisliste_Temp.iJahr, 12, 31); datIteration = datIteration.AddDays(1))
                                {
                                    if (bAktuellesjahrSchaltjahr)
                                    {
                                        //Aktuelles Jahr ist ein Schaltjahr...
                                        if (datIteration.Date != new DateTime(Preisliste_Temp.iJahr, 02, 29).Date)
                                        {
                                            if (datIteration.Date < new DateTime(Preisliste_Temp.iJahr, 02, 29).Date)
                                            {
                                                //Datum kleiner 29.2.
                                                string sDatum = "TAG" + datIteration.DayOfYear.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatum], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dKinderVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatum + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            else
                                            {
                                                //Datum größer 29.2.
                                                int iTage = datIteration.DayOfYear;
                                                string sDatumDavor = "TAG" + (iTage - 1).ToString().PadLeft(3, '0');
                                                string sDatumAktuell = "TAG" + iTage.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatumDavor], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dKinderVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatumAktuell + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Aktuelles Jahr kein Schaltjahr

                                        if (bVorjahrSchaltjahr)
                                        {
                                            if (datIteration.Date < new DateTime(Preisliste_Temp.iJahr, 03, 01).Date)
                                            {
                                                //Datum kleiner 1.3.
                                                string sDatum = "TAG" + datIteration.DayOfYear.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatum], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dKinderVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatum + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                            else
                                            {
                                                //Datum größer 1.3.
                                                int iTage = datIteration.DayOfYear;
                                                string sDatumDanach = "TAG" + (iTage + 1).ToString().PadLeft(3, '0');
                                                string sDatumAktuell = "TAG" + iTage.ToString().PadLeft(3, '0');
                                                double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatumDanach], "DOUBLE"));
                                                if (dPreis > 0)
                                                {
                                                    dPreis = dPreis + dKinderVerpflegungspreis;
                                                }
                                                sSql = sSql + sDatumAktuell + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                            }
                                        }
                                        else
                                        {
                                            //Vorjahr war auch kein Schaltjahr
                                            //Preis kann so übernommen werden
                                            string sDatumAktuell = "TAG" + datIteration.DayOfYear.ToString().PadLeft(3, '0');
                                            double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDatumAktuell], "DOUBLE"));
                                            if (dPreis > 0)
                                            {
                                                dPreis = dPreis + dKinderVerpflegungspreis;
                                            }
                                            sSql = sSql + sDatumAktuell + "='" + dPreis.ToString().Replace(",", ".") + "', ";
                                        }
                                    }
                                }

                                // Child rows are additionally matched by KINDERPREISSTUFE_ID, so
                                // each stage updates only its own row of iJahr.
                                sSql += " GEAENDERT_VON='" + Functions_Temp.Check_Eingaben(sUser, true) + "', GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' where HPVPZUSCHLAG_ID='" + VerpflegungId.ToString() + "' and PREISTYP='" + iPreistyp.ToString() + "' and KINDERPREISSTUFE_ID='" + KinderpreisstufeId.ToString() + "' and JAHR='" + Preisliste_Temp.iJahr.ToString() + "'";
                                SqlFunctions_Temp.Save_DataToDatabase(sSql, false);
                                #endregion
                            }
                        }
                    }
                }
                // Also returns true when the list is null or the previous year has no rows.
                return true;
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // Any exception ends the copy at the failing row and returns false.
                return false;
            }
        }

        /// <summary>
        /// Makes sure each Preise has a Kinderpreisstufe entry for every configured stage. Any
        /// stage whose Id appears as no KpsId in L_Kps is inserted through Insert_Kinderpreisstufe,
        /// which writes a 999-filled row for Preisliste_Temp.iJahr and adds the entry; for example,
        /// three configured stages and one existing entry lead to two inserts. Afterwards L_Kps is
        /// ordered by iVon. A Preise with a null L_Kps, or a null stage list, is left as it is.
        /// </summary>
        private void Check_Listen(ref Preisliste Preisliste_Temp, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> Kinderpreisstufen, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                if (Preisliste_Temp != null && Preisliste_Temp.L_P != null)
                {
                    for (int i = 0; i < Preisliste_Temp.L_P.Count; i++)
                    {
                        //Kinderpreisstufen
                        if (Kinderpreisstufen != null && Preisliste_Temp.L_P[i].L_Kps != null)
                        {
                            for (int iKinderpreisstufe = 0; iKinderpreisstufe < Kinderpreisstufen.Count; iKinderpreisstufe++)
                            {
                                if (Preisliste_Temp.L_P[i].L_Kps.FirstOrDefault(o => o.KpsId == Kinderpreisstufen[iKinderpreisstufe].Id) == null)
                                {
                                    // The whole list and the index are passed so the insert can
                                    // read the stage's Id, iVon and iBis. The year comes from the
                                    // Preisliste and the hotel id from the Preise.
                                    Insert_Kinderpreisstufe(ref Preisliste_Temp, Preisliste_Temp.L_P[i].VId, Preisliste_Temp.iJahr, Preisliste_Temp.L_P[i].sHotelId, sUser, Kinderpreisstufen, iKinderpreisstufe);
                                }
                            }
                            // The ordering runs after the inserts, so new entries take their place
                            // among the existing ones.
                            Preisliste_Temp.L_P[i].L_Kps = Preisliste_Temp.L_P[i].L_Kps.OrderBy(o => o.iVon).ToList();
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // Rethrown after logging, so the reading methods that call it fail as well.
                throw;
            }
        }

        /// <summary>
        /// Inserts a new PREISTYP 0 row for one option and year, with a new ID, KINDERPREISSTUFE_ID
        /// set to Guid.Empty and all 366 day columns set to 999. It then gives the matching Preise
        /// that ID and appends 999 PreisDatum entries from TagesJahr_Von to the end of the year.
        /// Existing L_PD entries are not removed first.
        /// </summary>
        private void Insert_Preise(ref Preisliste Preisliste_Temp, Guid HpVpZuschlagId, int iJahr, string sHotelId, string sUser)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                //Tageswerte im Jahreswert berechnen
                int TagesJahr_Von = 1;

                //Wenn es das aktuelle Jahr ist, dann die Tage bis zu heute deaktivieren
                if (iJahr == DateTime.Now.Year)
                {
                    // In the current year the in-memory days start today, while the database row
                    // still receives all 366 columns.
                    TagesJahr_Von = DateTime.Now.DayOfYear;
                }

                // The same ID goes into the row and onto the Preise, which lets Update_Preise find
                // the row later.
                Guid Guid_Temp = Guid.NewGuid();
                // The column list and the value list grow side by side, so each TAGnnn name lines
                // up with its value.
                string sSql = "insert HPVPZUSCHLAEGE_PREISE (ID, HOTEL_ID, HPVPZUSCHLAG_ID, KINDERPREISSTUFE_ID, PREISTYP, JAHR, ";
                string sSqlPreise = "values('" + Guid_Temp.ToString() + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true) + "', '" + HpVpZuschlagId.ToString() + "', '" + Guid.Empty.ToString() + "', '" + 0.ToString() + "', '" + iJahr.ToString() + "', ";

                // All 366 columns get a value, even in a non-leap year.
                for (int j = 1; j <= 366; j++)
                {
                    string sVariableTag = "TAG" + j.ToString().PadLeft(3, '0');
                    sSql += sVariableTag + ", ";
                    sSqlPreise += "'" + 999.ToString() + "', ";
                }

                sSql += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                // The created and changed audit fields both get sUser and the current time.
                sSqlPreise += "'" + Functions_Temp.Check_Eingaben(sUser, true) + "', '" + System.DateTime.Now.ToString() + "', '" + Functions_Temp.Check_Eingaben(sUser, true) + "', '" + System.DateTime.Now.ToString() + "')";

                // The insert runs before the list is touched; if it throws, the Preisliste is left
                // unchanged.
                SqlFunctions_Temp.Save_DataToDatabase(sSql + sSqlPreise, false);

                // If no Preise has this VId, the row is still inserted but nothing is added to the
                // list.
                Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == HpVpZuschlagId);
                if (Preis_Temp != null)
                {
                    Preis_Temp.Id = Guid_Temp;

                    // Example: for a non-leap year other than the current one, i runs from 1 to
                    // 366; day 366 falls into the next year and is dropped, leaving 365 entries.
                    for (int i = TagesJahr_Von; i <= 366; i++)
                    {
                        DateTime datDatum = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                        if (datDatum.Year == iJahr)
                        {
                            Preis_Temp.L_PD.Add(new PreisDatum()
                            {
                                Datum = datDatum,
                                dPreis = 999
                            });
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Works like Insert_Preise for one child stage: PREISTYP 1, KINDERPREISSTUFE_ID taken from
        /// Kinderpreisstufen[iIndexKinderpreisstufe], all days set to 999, and a new
        /// Kinderpreisstufe entry appended to the matching Preise. The index must be valid for the
        /// list.
        /// </summary>
        private void Insert_Kinderpreisstufe(ref Preisliste Preisliste_Temp, Guid HpVpZuschlagId, int iJahr, string sHotelId, string sUser, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> Kinderpreisstufen, int iIndexKinderpreisstufe)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();
            try
            {
                //Tageswerte im Jahreswert berechnen
                int TagesJahr_Von = 1;

                //Wenn es das aktuelle Jahr ist, dann die Tage bis zu heute deaktivieren
                if (iJahr == DateTime.Now.Year)
                {
                    TagesJahr_Von = DateTime.Now.DayOfYear;
                }

                Guid Guid_Temp = Guid.NewGuid();
                string sSql = "insert HPVPZUSCHLAEGE_PREISE (ID, HOTEL_ID, HPVPZUSCHLAG_ID, KINDERPREISSTUFE_ID, PREISTYP, JAHR, ";
                // The stage id is written into KINDERPREISSTUFE_ID and PREISTYP is 1, matching
                // what the readers and Update_PreiseAusfuellhilfe look for.
                string sSqlPreise = "values('" + Guid_Temp.ToString() + "', '" + Functions_Temp.Check_Eingaben(sHotelId, true) + "', '" + HpVpZuschlagId.ToString() + "', '" + Kinderpreisstufen[iIndexKinderpreisstufe].Id.ToString() + "', '" + 1.ToString() + "', '" + iJahr.ToString() + "', ";
                for (int j = 1; j <= 366; j++)
                {
                    string sVariableTag = "TAG" + j.ToString().PadLeft(3, '0');
                    sSql += sVariableTag + ", ";
                    sSqlPreise += "'" + 999.ToString() + "', ";
                }

                sSql += "ERFASST_VON, ERFASST_DATUM, GEAENDERT_VON, GEAENDERT_DATUM) ";
                sSqlPreise += "'" + Functions_Temp.Check_Eingaben(sUser, true) + "', '" + System.DateTime.Now.ToString() + "', '" + Functions_Temp.Check_Eingaben(sUser, true) + "', '" + System.DateTime.Now.ToString() + "')";

                SqlFunctions_Temp.Save_DataToDatabase(sSql + sSqlPreise, false);

                Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == HpVpZuschlagId);
                if (Preis_Temp != null)
                {
                    // Id is the new row ID used by later UPDATEs; KpsId is the configured stage id
                    // that Check_Listen compares against.
                    Kinderpreisstufe Kinderpreisstufe = new Kinderpreisstufe()
                    {
                        Id = Guid_Temp,
                        sHotelId = sHotelId,
                        KpsId = Kinderpreisstufen[iIndexKinderpreisstufe].Id,
                        iVon = Kinderpreisstufen[iIndexKinderpreisstufe].iVon,
                        iBis = Kinderpreisstufen[iIndexKinderpreisstufe].iBis,
                        L_PD = new List<PreisDatum>()
                    };

                    // Follows the same day range and year check as Insert_Preise, so the stage
                    // covers the same days as the base price.
                    for (int i = TagesJahr_Von; i <= 366; i++)
                    {
                        DateTime datDatum = new DateTime(iJahr, 1, 1).AddDays(i - 1);

                        if (datDatum.Year == iJahr)
                        {
                            Kinderpreisstufe.L_PD.Add(new PreisDatum()
                            {
                                Datum = datDatum,
                                dPreis = 999
                            });
                        }
                    }

                    // Appended unsorted; Check_Listen orders L_Kps by iVon after its inserts.
                    Preis_Temp.L_Kps.Add(Kinderpreisstufe);
                }
            }
            catch (Exception exp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, exp.Message, exp.StackTrace);
                // Rethrown after logging, which also ends Check_Listen for the remaining stages.
                throw;
            }
        }
    }
}
