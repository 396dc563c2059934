/*
 * Checks a company booking code entered for one booked room and loads the matching companies with
 * their categories and day calendars. Both public methods run the same query on FIRMEN and apply
 * the same acceptance rule per row. A row passes if it is valid throughout, or has Komplett
 * calculation and Functions.Check_Aktiv finds it active, or has calculation value 0 and the
 * private Check_Aktiv accepts it. That check splits the stay by calendar year and asks
 * Check_AktiveTage about each year's TAG columns in FIRMEN_AKTIV. A Firmen object passed by ref
 * collects those per-year calendars, while a null one makes the checks read flags only.
 */
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    internal class FirmenFunctions
    {
        /// <summary>
        /// Answers whether an active company of the hotel has the code in L_BZ[iIndex].sBuCode and
        /// is usable for that room's arrival and departure. It returns true on the first qualifying
        /// row, so duplicate codes need just one match. No rows, or no qualifying row, gives false.
        /// </summary>
        public bool Check_Firmencode(IBE IBE_Temp, int iIndex)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                // The code is trimmed after Functions.Check_Eingaben, so spaces around the entered
                // code do not prevent a match.
                DataTable DataTable_Daten = SqlFunctions.Get_DataFromDatabase("select * from FIRMEN where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true) + "' and AKTIV='" + true.ToString() + "' and FIRMENCODE='" + Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sBuCode, true).Trim() + "' ");
                for (int i = 0; i < DataTable_Daten.Rows.Count; i++)
                {
                    // Firmen_Temp stays null here, which makes Check_AktiveTage only test flags
                    // instead of building calendar entries.
                    Firmen Firmen_Temp = null;

                    // && binds tighter than ||, so a row passes if it is valid throughout, or is
                    // Komplett and found active by Functions.Check_Aktiv, or has calculation value
                    // 0 and passes the per-year check. Later tests run only when earlier ones
                    // fail.
                    if (Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) ||
                        ((Firmen.EnumBerechnung)Functions.Check_NullValues(DataTable_Daten.Rows[i]["BERECHNUNG"], "INT") == Firmen.EnumBerechnung.Komplett &&
                        Functions.Check_Aktiv("FIRMEN_AKTIV", "FIRMEN_ID", Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID").ToString(), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAnreise, true), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAbreise, true)) ||
                        ((int)(Firmen.EnumBerechnung)Functions.Check_NullValues(DataTable_Daten.Rows[i]["BERECHNUNG"], "INT") == 0 && Check_Aktiv(ref Firmen_Temp, (Guid)Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID"), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAnreise, true), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAbreise, true)))))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception Ex)
            {
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Builds the list of companies behind the room's code, ordered by FIRMA, using the same
        /// acceptance rule as Check_Firmencode. Each accepted company gets its fields from the row
        /// and its categories in sSprache. When valid throughout, it also gets a generated
        /// calendar.
        /// </summary>
        public List<Firmen> Get_FirmenListeVerfuegbarkeit(IBE IBE_Temp, int iIndex)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                List<Firmen> L_F = new List<Firmen>();

                DataTable DataTable_Daten = SqlFunctions.Get_DataFromDatabase("select * from FIRMEN where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true) + "' and AKTIV='" + true.ToString() + "' and FIRMENCODE='" + Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sBuCode, true).Trim() + "' order by FIRMA");
                for (int i = 0; i < DataTable_Daten.Rows.Count; i++)
                {
                    // The lists are created before the test because the value-0 branch of
                    // Check_Aktiv appends FIRMEN_AKTIV calendars to L_Z through the ref parameter.
                    // If the row is rejected, the object and those entries are discarded.
                    Firmen Firmen_Temp = new Firmen
                    {
                        L_Z = new List<Zulassen>(),
                        L_K = new List<Kategorie>()
                    };

                    if (Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) ||
                        ((Firmen.EnumBerechnung)Functions.Check_NullValues(DataTable_Daten.Rows[i]["BERECHNUNG"], "INT") == Firmen.EnumBerechnung.Komplett &&
                        Functions.Check_Aktiv("FIRMEN_AKTIV", "FIRMEN_ID", Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID").ToString(), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAnreise, true), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAbreise, true)) ||
                        ((int)(Firmen.EnumBerechnung)Functions.Check_NullValues(DataTable_Daten.Rows[i]["BERECHNUNG"], "INT") == 0 && Check_Aktiv(ref Firmen_Temp, (Guid)Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID"), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAnreise, true), Functions.Check_Eingaben(IBE_Temp.L_BZ[iIndex].sAbreise, true)))))
                    {
                        Firmen_Temp.Id = (Guid)Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID");
                        Firmen_Temp.sHotelId = Functions.Check_NullValues(DataTable_Daten.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        Firmen_Temp.bAktiv = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["AKTIV"], "BOOL"));
                        Firmen_Temp.sFirma = Functions.Check_NullValues(DataTable_Daten.Rows[i]["FIRMA"], "STRING").ToString();
                        Firmen_Temp.sFirmencode = Functions.Check_NullValues(DataTable_Daten.Rows[i]["FIRMENCODE"], "STRING").ToString();
                        Firmen_Temp.iSortierung = Convert.ToInt32(Functions.Check_NullValues(DataTable_Daten.Rows[i]["SORTIERUNG"], "INT"));
                        Firmen_Temp.bRohFunktion = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["ROHFUNKTION"], "BOOL"));
                        Firmen_Temp.enumBerechnung = (Firmen.EnumBerechnung)Functions.Check_NullValues(DataTable_Daten.Rows[i]["BERECHNUNG"], "INT");
                        Firmen_Temp.enumBuchungsauswahl = (Firmen.EnumBuchungsauswahl)Functions.Check_NullValues(DataTable_Daten.Rows[i]["BUCHUNGSAUSWAHL"], "INT");
                        Firmen_Temp.enumBuchungsgarantie = (Firmen.EnumBuchungsgarantie)Functions.Check_NullValues(DataTable_Daten.Rows[i]["BUCHUNGSGARANTIE"], "INT");
                        Firmen_Temp.dPreis1Person = Convert.ToDouble(Functions.Check_NullValues(DataTable_Daten.Rows[i]["PREIS1PERSON"], "DOUBLE"));
                        Firmen_Temp.dPreis2Personen = Convert.ToDouble(Functions.Check_NullValues(DataTable_Daten.Rows[i]["PREIS2PERSON"], "DOUBLE"));
                        Firmen_Temp.dPreis3Personen = Convert.ToDouble(Functions.Check_NullValues(DataTable_Daten.Rows[i]["PREIS3PERSON"], "DOUBLE"));
                        Firmen_Temp.dPreis4Personen = Convert.ToDouble(Functions.Check_NullValues(DataTable_Daten.Rows[i]["PREIS4PERSON"], "DOUBLE"));
                        Firmen_Temp.bDurchgehendGueltig = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));

                        Get_Kategorie(ref Firmen_Temp, Firmen_Temp.Id, Functions.Check_Eingaben(IBE_Temp.sSprache, true));

                        // Rows valid throughout short-circuit the acceptance test, so L_Z is still
                        // empty here. Get_KalenderAktiv fills it with every day marked active
                        // instead.
                        if (Firmen_Temp.bDurchgehendGueltig)
                            Get_KalenderAktiv(ref Firmen_Temp);

                        L_F.Add(Firmen_Temp);
                    }
                }

                return L_F;
            }
            catch (Exception Ex)
            {
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends to Firmen_Temp.L_K one Kategorie per active FIRMEN_KATEGORIE row of the company,
        /// joined to KATEGORIE for its localized name. An empty FirmenId adds nothing. Errors are
        /// logged under Firmen_Temp.sHotelId and rethrown.
        /// </summary>
        private void Get_Kategorie(ref Firmen Firmen_Temp, Guid FirmenId, string sSprache)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                if (FirmenId != Guid.Empty)
                {
                    DataTable DataTable_Daten = SqlFunctions.Get_DataFromDatabase("select * from FIRMEN_KATEGORIE left join KATEGORIE on FIRMEN_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where FIRMEN_ID='" + FirmenId.ToString() + "' and AKTIV='" + true.ToString() + "'");
                    for (int i = 0; i < DataTable_Daten.Rows.Count; i++)
                    {
                        Kategorie Kategorie_Temp = new Kategorie();

                        Functions.Add_Kategorie(ref Kategorie_Temp, (Guid)Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID"), (Guid)Functions.Check_NullValues(DataTable_Daten.Rows[i]["KATEGORIE_ID"], "GUID"), Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i]["AKTIV"], "BOOL")), Functions.Get_BezeichnungIbe(DataTable_Daten, i, sSprache), Functions.Check_NullValues(DataTable_Daten.Rows[i]["HOTEL_ID"], "STRING").ToString());

                        Firmen_Temp.L_K.Add(Kategorie_Temp);
                    }
                }
            }
            catch (Exception Ex)
            {
                Functions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Checks nights, not days: the range runs from arrival to the day before departure. When
        /// arrival and that last night fall in different years, the range is split per calendar
        /// year, since FIRMEN_AKTIV rows are queried per JAHR. Every segment must contain at least
        /// one active day for true. Example: arrival on 30 Dec of year N and departure on 3 Jan of
        /// N+1 give segments 30–31 Dec of N and 1–2 Jan of N+1. Departure on 1 Jan keeps the stay
        /// in one segment, since its last night is 31 Dec.
        /// </summary>
        private bool Check_Aktiv(ref Firmen Firmen_Temp, Guid Id, string sAnreise, string sAbreise)
        {
            try
            {
                Functions Functions = new Functions();

                // Starts true and only ever turns false, so one segment without an active day
                // decides the result. The remaining segments are still checked and, with a
                // non-null Firmen_Temp, still add their calendars.
                bool bReturn = true;
                if (Functions.Get_Datetime(sAnreise).Year != Functions.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                {
                    for (int iJahr = Functions.Get_Datetime(sAnreise).Year; iJahr <= Functions.Get_Datetime(sAbreise).Year; iJahr++)
                    {
                        if (iJahr == Functions.Get_Datetime(sAnreise).Year)
                        {
                            if (!Check_AktiveTage(ref Firmen_Temp, Id, Functions.Get_Datetime(sAnreise), new DateTime(Functions.Get_Datetime(sAnreise).Year, 12, 31)))
                                bReturn = false;
                        }
                        else if (iJahr == Functions.Get_Datetime(sAbreise).Year)
                        {
                            if (!Check_AktiveTage(ref Firmen_Temp, Id, new DateTime(Functions.Get_Datetime(sAbreise).Year, 1, 1), Functions.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0))))
                                bReturn = false;
                        }
                        else
                        {
                            // Years strictly between arrival and departure are checked in full.
                            if (!Check_AktiveTage(ref Firmen_Temp, Id, new DateTime(iJahr, 1, 1), new DateTime(iJahr, 12, 31)))
                                bReturn = false;
                        }
                    }
                }
                else
                {
                    if (!Check_AktiveTage(ref Firmen_Temp, Id, Functions.Get_Datetime(sAnreise), Functions.Get_Datetime(sAbreise).Subtract(new TimeSpan(1, 0, 0, 0))))
                        bReturn = false;
                }

                return bReturn;
            }
            catch (Exception)
            {
                // Exceptions go unlogged to the calling public method, whose catch logs them.
                throw;
            }
        }

        /// <summary>
        /// Adds three Zulassen entries, for the current year and the two after it, with every day
        /// marked active. The current year starts at today's date, so past days are not listed.
        /// These entries carry Guid.Empty as Id because they are generated rather than read from
        /// FIRMEN_AKTIV.
        /// </summary>
        private void Get_KalenderAktiv(ref Firmen Firmen_Temp)
        {
            Functions Functions = new Functions();

            try
            {
                for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                {
                    DateTime DateTime_Start = new DateTime(iJahr, 1, 1);
                    DateTime DateTime_Ende = new DateTime(iJahr, 12, 31);
                    Zulassen Zulassen_Temp = new Zulassen { L_A = new List<Aktiv>(), Id = Guid.Empty, sHotelId = Firmen_Temp.sHotelId, iJahr = iJahr };
                    if (Zulassen_Temp.iJahr == DateTime.Now.Year)
                        DateTime_Start = DateTime.Now.Date;

                    for (DateTime Now = DateTime_Start; Now <= DateTime_Ende; Now = Now.AddDays(1))
                    {
                        Functions.Add_Aktiv(ref Zulassen_Temp, Now, true);
                    }

                    Firmen_Temp.L_Z.Add(Zulassen_Temp);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when at least one day between the two dates is active in a FIRMEN_AKTIV row
        /// of the company for DateTime_Start's year. Both dates are meant to lie in that year,
        /// which Check_Aktiv arranges. No row, or an end day before the start day, gives false.
        /// </summary>
        private bool Check_AktiveTage(ref Firmen Firmen_Temp, Guid Id, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                bool bAktiv = false;

                // Only the needed day columns are selected. For example, days 5 to 12 of the year
                // give TAG005 through TAG012, with the zero padding matching the three-digit
                // column names.
                string sSpalten = "ID, HOTEL_ID, FIRMEN_ID, JAHR";
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sSpalten += ", TAG" + i.ToString().PadLeft(3, '0');
                }

                DataTable DataTable_Daten = SqlFunctions.Get_DataFromDatabase("select " + sSpalten + " from FIRMEN_AKTIV where FIRMEN_ID='" + Id.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                for (int i = 0; i < DataTable_Daten.Rows.Count; i++)
                {
                    // With a Firmen object, each row also becomes a Zulassen entry listing every
                    // checked day and its flag. With null, only the flags are read.
                    if (Firmen_Temp != null)
                    {
                        Zulassen Zulassen_Temp = new Zulassen
                        {
                            L_A = new List<Aktiv>(),
                            Id = (Guid)Functions.Check_NullValues(DataTable_Daten.Rows[i]["ID"], "GUID"),
                            sHotelId = Functions.Check_NullValues(DataTable_Daten.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            iJahr = Convert.ToInt32(Functions.Check_NullValues(DataTable_Daten.Rows[i]["JAHR"], "INT"))
                        };

                        for (int j = DateTime_Start.DayOfYear; j <= DateTime_Ende.DayOfYear; j++)
                        {
                            string sSpalte = "TAG" + j.ToString().PadLeft(3, '0');

                            // Day number j is turned back into a date by adding j−1 days to 1
                            // January of JAHR. A result falling into the following year, as day
                            // 366 would in a non-leap year, is skipped by the check below.
                            DateTime DateTime_Akt = new DateTime(Convert.ToInt32(Functions.Check_NullValues(DataTable_Daten.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);
                            bool bBool = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i][sSpalte], "BOOL"));

                            if (DateTime_Akt.Year == Convert.ToInt32(Functions.Check_NullValues(DataTable_Daten.Rows[i]["JAHR"], "INT")))
                            {
                                Zulassen_Temp.L_A.Add(new Aktiv
                                {
                                    Datum = DateTime_Akt,
                                    bAktiv = bBool
                                });

                                if (bBool)
                                    bAktiv = true;
                            }
                        }

                        Firmen_Temp.L_Z.Add(Zulassen_Temp);
                    }
                    else
                    {
                        for (int j = DateTime_Start.DayOfYear; j <= DateTime_Ende.DayOfYear; j++)
                        {
                            string sSpalte = "TAG" + j.ToString().PadLeft(3, '0');

                            bool bBool = Convert.ToBoolean(Functions.Check_NullValues(DataTable_Daten.Rows[i][sSpalte], "BOOL"));
                            if (bBool)
                                bAktiv = true;
                        }
                    }
                }

                return bAktiv;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
