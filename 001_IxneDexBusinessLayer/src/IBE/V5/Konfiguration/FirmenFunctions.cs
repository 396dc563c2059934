/*
 * Decides which FIRMEN rows for a hotel and booking code apply to a stay, either as a yes/no
 * answer or as Firmen objects with categories and day-by-day activity. A row is accepted when it
 * is valid throughout, when its calculation kind is Komplett and the shared Functions.Check_Aktiv
 * passes, or when the kind is 0 and the local Check_Aktiv finds active days. Check_Aktiv splits
 * the stay's nights by calendar year and hands each span to Check_AktiveTage, which reads TAGnnn
 * flags from FIRMEN_AKTIV and, given a Firmen object, stores them in its L_Z list;
 * Get_KalenderAktiv instead marks every day active.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    /// <summary>
    /// Has no fields; every method creates its own Functions and SqlFunctions helpers per call.
    /// </summary>
    class FirmenFunctions
    {
        public FirmenFunctions()
        {
        }

        #region 

        /// <summary>
        /// Returns true as soon as one matching FIRMEN row passes the acceptance test, and false
        /// when none does or the query returns no rows. It passes a null Firmen to Check_Aktiv, so
        /// Check_AktiveTage only scans the flags and builds no calendar. Errors are logged under
        /// the hotel id and then rethrown.
        /// </summary>
        public bool Check_Firmencode(IBE IBE_Temp)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            DataTable dtQuery;

            bool bEintragVorhanden = false;

            try
            {
                // Selects the hotel's rows whose AKTIV equals the text True (what true.ToString()
                // yields) and whose FIRMENCODE equals the trimmed booking code, both inputs first
                // passed through Check_Eingaben.
                dtQuery = cGlobSql.Get_DataFromDatabase("select * from FIRMEN where HOTEL_ID='" + cGlobFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' and FIRMENCODE='" + cGlobFunctions.Check_Eingaben(IBE_Temp.sBuchungsCode, true, -1).Trim() + "' ");
                for (int i = 0; i < dtQuery.Rows.Count; i++)
                {
                    IxneDex.BusinessLayer.Admin.Rabatte.Firmen cFilter = null;

                    // && binds tighter than ||, so this reads as three alternatives:
                    // DURCHGEHEND_GUELTIG set; BERECHNUNG equal to Komplett and
                    // Functions.Check_Aktiv true for this ID over the stay; or BERECHNUNG equal to
                    // 0 and the local Check_Aktiv true. Short-circuiting means the later checks
                    // run only when the earlier parts do not settle the result.
                    if (Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        || (((IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT"))
                            == IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung.Komplett
                                && cGlobFunctions.Check_Aktiv("FIRMEN_AKTIV", "FIRMEN_ID",
                                                 cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID").ToString(),
                                                 IBE_Temp.Anreise, IBE_Temp.Abreise, true)
                                    || ((Int32)(IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT")) == 0
                                        && Check_Aktiv(ref cFilter, (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID"), IBE_Temp.Anreise, IBE_Temp.Abreise)
                    ))
                    {
                        bEintragVorhanden = true;
                        // The first accepted row settles the answer, so later rows are not
                        // examined.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                cGlobFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

            return bEintragVorhanden;
        }

        /// <summary>
        /// Builds one Firmen object per accepted FIRMEN row and returns an empty list when no row
        /// qualifies. Unlike Check_Firmencode, it passes a fresh Firmen with empty L_Z and L_K
        /// lists into the test, so the kind-0 path leaves the year flags it read in L_Z.
        /// </summary>
        public List<IxneDex.BusinessLayer.Admin.Rabatte.Firmen> Get_FirmenListeVerfuegbarkeit(IBE IBE_Temp)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            try
            {
                List<IxneDex.BusinessLayer.Admin.Rabatte.Firmen> list_Result = new List<IxneDex.BusinessLayer.Admin.Rabatte.Firmen>();

                // Same filter as Check_Firmencode, plus ordering by FIRMA, which sets the order of
                // the returned list.
                DataTable dtQuery = cGlobSql.Get_DataFromDatabase("select * from FIRMEN where HOTEL_ID='" + cGlobFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' and FIRMENCODE='" + cGlobFunctions.Check_Eingaben(IBE_Temp.sBuchungsCode, true, -1).Trim() + "' order by FIRMA");
                for (int i = 0; i < dtQuery.Rows.Count; i++)
                {
                    // A new object is made for each row, so when the row is rejected, whatever
                    // Check_Aktiv stored in its L_Z is dropped with it.
                    IxneDex.BusinessLayer.Admin.Rabatte.Firmen cFilter = new IxneDex.BusinessLayer.Admin.Rabatte.Firmen()
                    {
                        L_Z = new List<Zulassen>()
                        ,
                        L_K = new List<Kategorie>()
                    };

                    if (Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        || (((IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT"))
                            == IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung.Komplett
                                && cGlobFunctions.Check_Aktiv("FIRMEN_AKTIV", "FIRMEN_ID",
                                                 cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID").ToString(),
                                                 IBE_Temp.Anreise, IBE_Temp.Abreise, true)
                                    || ((Int32)(IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT")) == 0
                                        && Check_Aktiv(ref cFilter, (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID"), IBE_Temp.Anreise, IBE_Temp.Abreise)
                    ))
                    {
                        // Id and sHotelId are filled first because Get_Kategorie is keyed by
                        // cFilter.Id and Get_KalenderAktiv copies cFilter.sHotelId into each year
                        // entry.
                        cFilter.Id = (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID");
                        cFilter.sHotelId = cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        cFilter.bAktiv = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["AKTIV"], "BOOL"));
                        cFilter.sFirma = cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["FIRMA"], "STRING").ToString();
                        cFilter.sFirmencode = cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["FIRMENCODE"], "STRING").ToString();
                        cFilter.iSortierung = Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["SORTIERUNG"], "INT"));
                        cFilter.bRohFunktion = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ROHFUNKTION"], "BOOL"));
                        cFilter.enumBerechnung = (IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT");
                        cFilter.enumBuchungsauswahl = (IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBuchungsauswahl)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BUCHUNGSAUSWAHL"], "INT");
                        cFilter.enumBuchungsgarantie = (IxneDex.BusinessLayer.Admin.Rabatte.Firmen.EnumBuchungsgarantie)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BUCHUNGSGARANTIE"], "INT");
                        cFilter.dPreis1Person = Convert.ToDouble(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["PREIS1PERSON"], "DOUBLE"));
                        cFilter.dPreis2Personen = Convert.ToDouble(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["PREIS2PERSON"], "DOUBLE"));
                        cFilter.dPreis3Personen = Convert.ToDouble(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["PREIS3PERSON"], "DOUBLE"));
                        cFilter.dPreis4Personen = Convert.ToDouble(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["PREIS4PERSON"], "DOUBLE"));
                        cFilter.bDurchgehendGueltig = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));

                        Get_Kategorie(ref cFilter, cFilter.Id, cGlobFunctions.Check_Eingaben(IBE_Temp.sSprache, true, -1));

                        // A row valid throughout skipped the date checks, so its L_Z is still
                        // empty here and is filled with active days. A Komplett row accepted by
                        // Functions.Check_Aktiv keeps an empty L_Z.
                        if (cFilter.bDurchgehendGueltig)
                        {
                            Get_KalenderAktiv(ref cFilter);
                        }

                        list_Result.Add(cFilter);
                    }
                }

                return list_Result;
            }
            catch (Exception ex)
            {
                cGlobFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one Kategorie to Firmen_Temp.L_K for each FIRMEN_KATEGORIE row of the company,
        /// joined to its KATEGORIE row for a label in sSprache. An empty FirmenId adds nothing, and
        /// existing entries in L_K are kept.
        /// </summary>
        private void Get_Kategorie(ref IxneDex.BusinessLayer.Admin.Rabatte.Firmen Firmen_Temp, Guid FirmenId, String sSprache)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            try
            {
                if (FirmenId != Guid.Empty)
                {
                    // The left join keeps link rows whose KATEGORIE_ID has no KATEGORIE row; their
                    // category columns come back null and go through Check_NullValues.
                    DataTable dtQuery = cGlobSql.Get_DataFromDatabase("select * from FIRMEN_KATEGORIE left join KATEGORIE on FIRMEN_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where FIRMEN_ID='" + FirmenId + "' and AKTIV='" + true.ToString() + "'");
                    for (int i = 0; i < dtQuery.Rows.Count; i++)
                    {
                        Kategorie cKategorie = new Kategorie();
                        cGlobFunctions.Add_Kategorie(ref cKategorie, (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID"), (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["KATEGORIE_ID"], "GUID"),
                                                     Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["AKTIV"], "BOOL")), cGlobFunctions.Get_BezeichnungIbe(dtQuery, i, sSprache),
                                                     cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        Firmen_Temp.L_K.Add(cKategorie);
                    }
                }
            }
            catch (Exception ex)
            {
                cGlobFunctions.Write_ProtokollFehler(Firmen_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns whether each calendar year touched by the nights from Anreise to the day before
        /// Abreise has at least one active day for Id. A stay crossing a year boundary is checked
        /// one year at a time, because Check_AktiveTage reads one FIRMEN_AKTIV row per year and
        /// addresses days by DayOfYear. Firmen_Temp may be null and is only passed on.
        /// </summary>
        private Boolean Check_Aktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Firmen Firmen_Temp, Guid Id, DateTime Anreise, DateTime Abreise)
        {
            //Pruefung auch in der Tageseinstellung, da Firmen im Hintergrund auch ohne belegung geprueft werden

            try
            {
                Functions cGlobFunctions = new Functions();
                Boolean isAktive = true;

                // Example: arrival on 30 December of year Y and departure on 2 January of Y+1 put
                // the last night, 1 January of Y+1, in another year, so the loop checks 30–31
                // December of Y, then 1 January of Y+1. With departure on 1 January of Y+1 the
                // last night is 31 December of Y, so the single-year branch is used.
                if (Anreise.Year != Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                {
                    // Years between arrival and departure are checked in full. One failing year
                    // makes the result false, but the loop still visits the remaining years, which
                    // adds their flags to L_Z when a Firmen object was given.
                    for (int i = Anreise.Year; i <= Abreise.Year; i++)
                    {
                        if (i == Anreise.Year)
                        {
                            if (!Check_AktiveTage(ref Firmen_Temp, Id, Anreise, new DateTime(Anreise.Year, 12, 31)))
                            {
                                isAktive = false;
                            }
                        }
                        else if (i == Abreise.Year)
                        {
                            if (!Check_AktiveTage(ref Firmen_Temp, Id, new DateTime(Abreise.Year, 1, 1), Abreise.Subtract(new TimeSpan(1, 0, 0, 0))))
                            {
                                isAktive = false;
                            }
                        }
                        else
                        {
                            if (!Check_AktiveTage(ref Firmen_Temp, Id, new DateTime(i, 1, 1), new DateTime(i, 12, 31)))
                            {
                                isAktive = false;
                            }
                        }
                    }
                }
                else
                {
                    isAktive = Check_AktiveTage(ref Firmen_Temp, Id, Anreise, Abreise.Subtract(new TimeSpan(1, 0, 0, 0)));
                }

                return isAktive;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Appends three Zulassen entries, one each for the current year and the next two, each
        /// with Id Guid.Empty and every day from its start through 31 December marked active. In
        /// the current year the start is today's date, so past days are left out; the other years
        /// start on 1 January.
        /// </summary>
        private void Get_KalenderAktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Firmen Firmen_Temp)
        {
            Functions cGlobFunctions = new Functions();

            try
            {
                for (int j = DateTime.Now.Year; j <= DateTime.Now.AddYears(2).Year; j++)
                {
                    DateTime dt_Start = new DateTime(j, 1, 1);
                    DateTime dt_Ende = new DateTime(j, 12, 31);

                    Zulassen cZulassen = new Zulassen()
                    {
                        L_A = new List<Aktiv>()
                    ,
                        Id = Guid.Empty
                    ,
                        sHotelId = Firmen_Temp.sHotelId
                    ,
                        iJahr = j
                    };

                    if (cZulassen.iJahr == DateTime.Now.Year)
                    {
                        dt_Start = DateTime.Now.Date;
                    }

                    for (DateTime i = dt_Start; i <= dt_Ende; i = i.AddDays(1))
                    {
                        cGlobFunctions.Add_Aktiv(ref cZulassen, i, true);
                    }

                    Firmen_Temp.L_Z.Add(cZulassen);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when at least one day from DateTime_Start through DateTime_Ende is flagged
        /// active in FIRMEN_AKTIV for Id, and false when no flag is set or the year has no row.
        /// Both dates must lie in the same year, since only the start year is queried and days are
        /// addressed by DayOfYear. With a non-null Firmen_Temp, each returned row also becomes a
        /// Zulassen in its L_Z holding one Aktiv per day.
        /// </summary>
        private Boolean Check_AktiveTage(ref IxneDex.BusinessLayer.Admin.Rabatte.Firmen Firmen_Temp, Guid Id, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            try
            {
                Boolean bEintragVorhanden = false;

                String sQueryAktiveTageSelect = "ID, HOTEL_ID, FIRMEN_ID, JAHR";

                // Adds one column per day, named TAG plus the three-digit day of year. For
                // example, start on day 5 and end on day 7 give ID, HOTEL_ID, FIRMEN_ID, JAHR,
                // TAG005, TAG006, TAG007.
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sQueryAktiveTageSelect += ", TAG" + i.ToString().PadLeft(3, '0');
                }

                DataTable dtQuery = cGlobSql.Get_DataFromDatabase("select " + sQueryAktiveTageSelect + " from FIRMEN_AKTIV where FIRMEN_ID='" + Id + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                for (int j = 0; j < dtQuery.Rows.Count; j++)
                {
                    // A null Firmen_Temp, as passed by Check_Firmencode, takes the else branch,
                    // which only scans the flags.
                    if (Firmen_Temp != null)
                    {
                        Zulassen cZulassen = new Zulassen()
                        {
                            L_A = new List<Aktiv>()
                        ,
                            Id = (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[j]["ID"], "GUID")
                        ,
                            sHotelId = cGlobFunctions.Check_NullValues(dtQuery.Rows[j]["HOTEL_ID"], "STRING").ToString()
                        ,
                            iJahr = Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[j]["JAHR"], "INT"))
                        };

                        for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                        {
                            String sTag = "TAG" + i.ToString().PadLeft(3, '0');
                            // Day number i maps to 1 January of JAHR plus i−1 days; day 60 of a
                            // non-leap year gives 1 March.
                            DateTime dt_Datum = new DateTime(Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[j]["JAHR"], "INT")), 1, 1).AddDays(i - 1);
                            Boolean b_Aktiv = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[j][sTag], "BOOL"));

                            // Skips a day number that rolls past the end of JAHR, such as day 366
                            // in a non-leap year.
                            if (dt_Datum.Year == Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[j]["JAHR"], "INT")))
                            {
                                cZulassen.L_A.Add(new Aktiv() { Datum = dt_Datum, bAktiv = b_Aktiv });

                                // A single active day makes the whole span count as active;
                                // inactive days are still recorded in L_A.
                                if (b_Aktiv)
                                {
                                    bEintragVorhanden = true;
                                }
                            }
                        }

                        Firmen_Temp.L_Z.Add(cZulassen);
                    }
                    else
                    {
                        for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                        {
                            String sTag = "TAG" + i.ToString().PadLeft(3, '0');
                            if (Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[j][sTag], "BOOL")))
                            {
                                bEintragVorhanden = true;
                            }
                        }
                    }
                }

                return bEintragVorhanden;
            }
            catch (Exception)
            {
                throw;
            }
        }
 
        #endregion
    }
}
