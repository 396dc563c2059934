/*
 * Picks a hotel's FRUEHBUCHER_LASTMINUTE rows that fit a stay and builds a Fruehbucher_LastMinute
 * object for each one, with its categories, prices and day-by-day activity. The query already
 * filters by minimum stay and deadline. Each row is then accepted when it is valid throughout,
 * when its calculation kind is Komplett and Functions.Check_Aktiv passes, or when the kind is 0
 * and the local Check_Aktiv finds active days. Check_Aktiv splits the stay's nights by year for
 * Check_AktiveTage, which reads TAGnnn flags from FRUEHBUCHER_LASTMINUTE_AKTIV into the object's
 * L_Z; Get_KalenderAktiv marks every day active for rows valid throughout.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    /// <summary>
    /// Has no fields; each method creates its own Functions and SqlFunctions helpers per call.
    /// </summary>
    public class Fruehbucher_LastminuteFunctions
    {
        public Fruehbucher_LastminuteFunctions()
        {    
        }
        
        #region 

        /// <summary>
        /// Returns the accepted rows as objects in SORTIERUNG order, or an empty list when none
        /// qualifies. iTage is compared with the minimum stay and iTageAnkunft with the deadline
        /// days; sHotelId also labels the error log entry when something fails.
        /// </summary>
        public List<IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute> Get_FruehbucherLastminuteListeVerfuegbarkeit(String sHotelId, String sSprache, DateTime Anreise, DateTime Abreise, Int32 iTage, Int32 iTageAnkunft, String sUser)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            try
            {
                List<IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute> list_Result = new List<IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute>();

                // FRIST_ART 0 requires iTageAnkunft to be at least FRIST_TAGE, and FRIST_ART 1
                // requires it to be at most FRIST_TAGE. Example with iTageAnkunft 10: kind 0 with
                // 7 passes, kind 1 with 14 passes, kind 1 with 5 fails. MINDESTAUFENTHALT must not
                // exceed iTage.
                DataTable dtQuery = cGlobSql.Get_DataFromDatabase("select * " +
                                                                  "from FRUEHBUCHER_LASTMINUTE " +
                                                                  "where HOTEL_ID='" + cGlobFunctions.Check_Eingaben(sHotelId, true, -1) + "' and AKTIV='" + true.ToString() + "' and MINDESTAUFENTHALT<='" + iTage.ToString() + "' " +
                                                                        "and ((FRIST_ART=0 and FRIST_TAGE<='" + iTageAnkunft.ToString() + "') or (FRIST_ART=1 and FRIST_TAGE>='" + iTageAnkunft.ToString() + "')) " +
                                                                  "order by SORTIERUNG");
                for (int i = 0; i < dtQuery.Rows.Count; i++)
                {
                    // The lists are created before the test because Check_AktiveTage adds to L_Z
                    // without a null check. A rejected row's object is dropped together with
                    // whatever was stored in it.
                    IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute cFilter = new IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute()
                    {
                        L_Z = new List<Zulassen>()
                        ,
                        L_P = new List<IxneDex.BusinessLayer.Preis>()
                        ,
                        L_K = new List<Kategorie>()
                    };

                    // && binds tighter than ||, giving three alternatives, and later ones run only
                    // when earlier ones do not decide: DURCHGEHEND_GUELTIG set; BERECHNUNG
                    // Komplett and Functions.Check_Aktiv true for this ID over the stay; or
                    // BERECHNUNG 0 and the local Check_Aktiv true, which also fills L_Z.
                    if (Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"))
                        || (((IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT"))
                            == IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute.EnumBerechnung.Komplett
                                && cGlobFunctions.Check_Aktiv("FRUEHBUCHER_LASTMINUTE_AKTIV", "FRUEHBUCHER_LASTMINUTE_ID",
                                                 cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID").ToString(),
                                                 Anreise, Abreise, true)
                                    || ((Int32)(IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT")) == 0
                                        && Check_Aktiv(ref cFilter, (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID"), Anreise, Abreise)
                    ))
                    {
                        // Id and sHotelId are set first because Get_Kategorie and Get_Preise are
                        // keyed by cFilter.Id and Get_KalenderAktiv copies sHotelId into each year
                        // entry.
                        cFilter.Id = (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID");
                        cFilter.sHotelId = cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        cFilter.bAktiv = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["AKTIV"], "BOOL"));
                        // sBezDe takes its label from Get_BezeichnungZumAnzeigen, which, unlike
                        // the category and price lookups below, is not given sSprache.
                        cFilter.sBezDe = cGlobFunctions.Get_BezeichnungZumAnzeigen(dtQuery, i);
                        cFilter.iSortierung = Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["SORTIERUNG"], "INT"));
                        cFilter.enumBerechnung = (IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute.EnumBerechnung)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["BERECHNUNG"], "INT");
                        cFilter.iMindestaufenthalt = Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["MINDESTAUFENTHALT"], "INT"));
                        cFilter.enumFrist = (IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute.EnumFrist)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["FRIST_ART"], "INT");
                        cFilter.iFristTage = Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["FRIST_TAGE"], "INT"));
                        cFilter.enumPreisart = (EnumPreisart)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["PREISART"], "INT");
                        cFilter.bTagespreis = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["TAGESPREIS"], "BOOL"));
                        cFilter.bArrangement = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ARRANGEMENT"], "BOOL"));
                        cFilter.bHotDeal = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["HOTDEAL"], "BOOL"));
                        cFilter.bDurchgehendGueltig = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));

                        Get_Kategorie(ref cFilter, cFilter.Id, cGlobFunctions.Check_Eingaben(sSprache, true, -1));
                        Get_Preise(ref cFilter, cFilter.Id, cGlobFunctions.Check_Eingaben(sSprache, true, -1), sUser);

                        // A row valid throughout skipped the date checks, so its L_Z is still
                        // empty here and is filled with active days. A Komplett row keeps an empty
                        // L_Z.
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
                cGlobFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one Kategorie to L_K for each FRUEHBUCHER_LASTMINUTE_KATEGORIE row of the
        /// discount, joined to KATEGORIE for its label in sSprache. An empty id adds nothing; L_K
        /// must already exist, and existing entries stay.
        /// </summary>
        public void Get_Kategorie(ref IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId, String sSprache)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            try
            {
                if (FruehbucherLastminuteId != Guid.Empty)
                {
                    DataTable dtQuery = cGlobSql.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_KATEGORIE left join KATEGORIE on FRUEHBUCHER_LASTMINUTE_KATEGORIE.KATEGORIE_ID = KATEGORIE.ID where FRUEHBUCHER_LASTMINUTE_ID='" + FruehbucherLastminuteId + "' and AKTIV='" + true.ToString() + "'");
                    for (int i = 0; i < dtQuery.Rows.Count; i++)
                    {
                        Kategorie cKategorie = new Kategorie();
                        cGlobFunctions.Add_Kategorie(ref cKategorie, (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID"), (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["KATEGORIE_ID"], "GUID"),
                                                     Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["AKTIV"], "BOOL")), cGlobFunctions.Get_BezeichnungIbe(dtQuery, i, sSprache),
                                                     cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        Fruehbucher_LastMinute_Temp.L_K.Add(cKategorie);
                    }
                }
            }
            catch (Exception ex)
            {
                cGlobFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends one Preis to L_P for each FRUEHBUCHER_LASTMINUTE_PREISE row of the discount,
        /// carrying the category id, the PREIS amount and the category label in sSprache. An empty
        /// id adds nothing, and L_P must already exist. Unlike the category lookup, no AKTIV
        /// condition is applied.
        /// </summary>
        public void Get_Preise(ref IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid FruehbucherLastminuteId, String sSprache, String sUser)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            try
            {
                if (FruehbucherLastminuteId != Guid.Empty)
                {
                    // The left join keeps price rows whose KATEGORIE_ID has no KATEGORIE row;
                    // their category columns come back null and pass through Check_NullValues.
                    DataTable dtQuery = cGlobSql.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_PREISE left join KATEGORIE on FRUEHBUCHER_LASTMINUTE_PREISE.KATEGORIE_ID = KATEGORIE.ID where FRUEHBUCHER_LASTMINUTE_ID='" + FruehbucherLastminuteId + "'");
                    for (int i = 0; i < dtQuery.Rows.Count; i++)
                    {
                        IxneDex.BusinessLayer.Preis cPreis = new IxneDex.BusinessLayer.Preis();
                        cGlobFunctions.Add_Preis(ref cPreis, (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["ID"], "GUID"), (Guid)cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["KATEGORIE_ID"], "GUID"),
                                                 Convert.ToDouble(cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["PREIS"], "DOUBLE")), cGlobFunctions.Get_BezeichnungIbe(dtQuery, i, sSprache),
                                                 cGlobFunctions.Check_NullValues(dtQuery.Rows[i]["HOTEL_ID"], "STRING").ToString());
                        Fruehbucher_LastMinute_Temp.L_P.Add(cPreis);
                    }
                }
            }
            catch (Exception ex)
            {
                cGlobFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns whether each calendar year touched by the nights from Anreise to the day before
        /// Abreise has at least one active day for Id. Crossing a year boundary splits the check,
        /// since Check_AktiveTage reads one row per year and addresses days by DayOfYear. A failure
        /// is logged here and rethrown, so the callers' handlers can log it again.
        /// </summary>
        private Boolean Check_Aktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid Id, DateTime Anreise, DateTime Abreise)
        {
            //Pruefung auch in der Tageseinstellung, da Rabatte im Hintergrund auch ohne belegung geprueft werden

            Functions cGlobFunctions = new Functions();

            try
            {

                Boolean isAktive = true;

                // Example: arrival on 30 December of year Y and departure on 2 January of Y+1 put
                // the last night in Y+1, so the loop checks 30–31 December of Y, then 1 January of
                // Y+1. Departure on 1 January of Y+1 leaves all nights in Y, so the single-year
                // branch is used.
                if (Anreise.Year != Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                {
                    // A failing year sets the result to false, but the loop goes on and adds the
                    // later years' flags to L_Z as well.
                    for (int i = Anreise.Year; i <= Abreise.Year; i++)
                    {
                        if (i == Anreise.Year)
                        {
                            if (!Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, Anreise, new DateTime(Anreise.Year, 12, 31)))
                            {
                                isAktive = false;
                            }
                        }
                        else if (i == Abreise.Year)
                        {
                            if (!Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, new DateTime(Abreise.Year, 1, 1), Abreise.Subtract(new TimeSpan(1, 0, 0, 0))))
                            {
                                isAktive = false;
                            }
                        }
                        else
                        {
                            if (!Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, new DateTime(i, 1, 1), new DateTime(i, 12, 31)))
                            {
                                isAktive = false;
                            }
                        }
                    }
                }
                else
                {
                    isAktive = Check_AktiveTage(ref Fruehbucher_LastMinute_Temp, Id, Anreise, Abreise.Subtract(new TimeSpan(1, 0, 0, 0)));
                }

                return isAktive;
            }
            catch (Exception ex)
            {
                cGlobFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Appends three year entries, one each for the current year and the next two, each with Id
        /// Guid.Empty and every remaining day through 31 December marked active. The current year
        /// starts from today's date and the other years from 1 January.
        /// </summary>
        private void Get_KalenderAktiv(ref IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp)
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
                        sHotelId = Fruehbucher_LastMinute_Temp.sHotelId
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

                    Fruehbucher_LastMinute_Temp.L_Z.Add(cZulassen);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns true when at least one day from DateTime_Start through DateTime_Ende is flagged
        /// in FRUEHBUCHER_LASTMINUTE_AKTIV for Id, and false when none is or the year has no row.
        /// Both dates must share a year, since only the start year is queried and days are
        /// addressed by DayOfYear. Each returned row also becomes a Zulassen in L_Z, so the object
        /// must not be null.
        /// </summary>
        private Boolean Check_AktiveTage(ref IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp, Guid Id, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions cGlobFunctions = new Functions();

            IxneDex.Database.SqlFunctions cGlobSql = new IxneDex.Database.SqlFunctions();

            try
            {
                Boolean bEintragVorhanden = false;

                String sQueryAktiveTageSelect = "ID, HOTEL_ID, JAHR";

                // Example: start on day 364 and end on day 365 give ID, HOTEL_ID, JAHR, TAG364,
                // TAG365.
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sQueryAktiveTageSelect += ", TAG" + i.ToString().PadLeft(3, '0');
                }

                DataTable dtQuery = cGlobSql.Get_DataFromDatabase("select " + sQueryAktiveTageSelect +
                                                                  " from FRUEHBUCHER_LASTMINUTE_AKTIV " +
                                                                  "where FRUEHBUCHER_LASTMINUTE_ID='" + Id + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                for (int j = 0; j < dtQuery.Rows.Count; j++)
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
                        // Day number i maps to 1 January of JAHR plus i−1 days, so day 32 gives 1
                        // February.
                        DateTime dt_Datum = new DateTime(Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[j]["JAHR"], "INT")), 1, 1).AddDays(i - 1);
                        Boolean b_Aktiv = Convert.ToBoolean(cGlobFunctions.Check_NullValues(dtQuery.Rows[j][sTag], "BOOL"));

                        // Drops a day number that runs past the end of JAHR, such as day 366 in a
                        // non-leap year.
                        if (dt_Datum.Year == Convert.ToInt32(cGlobFunctions.Check_NullValues(dtQuery.Rows[j]["JAHR"], "INT")))
                        {
                            cZulassen.L_A.Add(new Aktiv() { Datum = dt_Datum, bAktiv = b_Aktiv });

                            // One active day is enough for a true result; inactive days are still
                            // recorded in L_A with bAktiv false.
                            if (b_Aktiv)
                            {
                                bEintragVorhanden = true;
                            }
                        }
                    }

                    Fruehbucher_LastMinute_Temp.L_Z.Add(cZulassen);
                }

                return bEintragVorhanden;
            }
            catch (Exception ex)
            {
                cGlobFunctions.Write_ProtokollFehler(Fruehbucher_LastMinute_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
 
        #endregion
    }
}
