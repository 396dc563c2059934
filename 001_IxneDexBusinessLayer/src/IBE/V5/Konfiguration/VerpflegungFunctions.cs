/*
 * Loads the HpVp surcharge entries offered for a category and the day prices that belong to them.
 * Get_HpVpZuschlaege reads a hotel's entries for a category from the database and keeps those
 * valid for the stay and matching the requested type, in SORTIERUNG order. Get_Preiseliste takes
 * such a list and creates one empty Preise per entry. It then fills them by calling Get_Preise
 * once per calendar year the stay's nights touch. Get_Preise only appends to Preise objects that
 * already exist in the list it is given. Each method logs a failure with Write_ProtokollFehler and
 * rethrows it.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    public class VerpflegungFunctions
    {
        public VerpflegungFunctions() { /* Kept blank intentionally */ }

        #region Funktionen

        public List<HpVpZuschlagDaten> Get_HpVpZuschlaege(Guid KategorieId, Int32 iZuschlagTyp, DateTime Anreise, DateTime Abreise, String sHotelId, String sSprache, Boolean bHotlineV4Aktiv)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                List<HpVpZuschlagDaten> L = new List<HpVpZuschlagDaten>();
                DataTable DataTable_Temp = new DataTable();

                // With bHotlineV4Aktiv the surcharge table is joined with its category link table.
                // Otherwise a view is used that also requires KATEGORIE_VERPFLEGUNG_AKTIV to be
                // false. The booleans are concatenated into the SQL text, so they appear as the
                // strings True and False.
                if (bHotlineV4Aktiv)
                {
                    //199644_1 - Neue Hotelline
                    DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE inner join HPVPZUSCHLAEGE_KATEGORIE on HPVPZUSCHLAEGE.ID = HPVPZUSCHLAEGE_KATEGORIE.HPVPZUSCHLAG_ID where HPVPZUSCHLAEGE.HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and HPVPZUSCHLAEGE_KATEGORIE.KATEGORIE_ID='" + KategorieId + "' and HPVPZUSCHLAEGE_KATEGORIE.AKTIV='" + true + "' order by SORTIERUNG");
                }
                else
                {
                    DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from VIEW_KATEGORIE_VERPFLEGUNG where KATEGORIE_VERPFLEGUNG_KATEGORIE_ID='" + KategorieId + "' and HPVPZUSCHLAEGE_KATEGORIE_KATEGORIE_ID='" + KategorieId + "' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and HPVPZUSCHLAEGE_KATEGORIE_AKTIV='" + true + "' and KATEGORIE_VERPFLEGUNG_AKTIV='" + false + "' order by SORTIERUNG");
                }
                
                if (DataTable_Temp.Rows.Count > 0)
                {
                    for (Int32 i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows whose id comes back as Guid.Empty are skipped. The rest are kept
                        // only if DURCHGEHEND_GUELTIG is set or Check_Aktiv reports an active
                        // period for the id between Anreise and Abreise.
                        Guid VId = Guid.Empty;

                        // The id column depends on which query ran above, so this branch must stay
                        // in step with that one.
                        if(bHotlineV4Aktiv == true)
                        {
                            //199644_1 - Neue Hotelline
                            VId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAG_ID"], "GUID");
                        }
                        else
                        {
                            VId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["VERPFLEGUNG_ID"], "GUID");
                        }

                        //Nur wenn eine Id vorhanden ist
                        if (VId != Guid.Empty)
                        {
                            //Wenn der Zuschlag/das Volpension durchgehend gültig ist, oder der Zeitraum gültig ist dann anzeigen ansonsten Prüfung ob der Zuschlag einen Aktiven Zeitraum hat
                            if (Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL")) == true || Functions_Temp.Check_Aktiv("HPVPZUSCHLAEGE_AKTIV", "HPVPZUSCHLAG_ID", VId.ToString(), Anreise, Abreise) == true)
                            {
                                // The condition below selects rows by comparing TYP with
                                // iZuschlagTyp. A value of -1 accepts every type. A value of 4
                                // accepts every type except 4, through the last clause for types
                                // below 4 and the first clause for types above it. Any other value
                                // accepts types greater than it except 4, so with iZuschlagTyp 1,
                                // types 2, 3 and 5 pass while 0, 1 and 4 do not.
                                Int32 iTyp = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TYP"], "INT"));

                                //Wenn im Buchungsprozess nur Zuschlag angezeigt werden soll, dann nur diese suchen
                                if ((iTyp > iZuschlagTyp && iTyp != 4) || iZuschlagTyp == -1 || (iZuschlagTyp == 4 && iTyp < 4))
                                {
                                    // Entries keep the query's SORTIERUNG order, and sBezDe is
                                    // chosen by Get_BezeichnungIbe from the row and sSprache
                                    // rather than read from one fixed column.
                                    L.Add(new HpVpZuschlagDaten()
                                    {
                                        Id = VId,
                                        sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                        iSortierung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SORTIERUNG"], "INT")),
                                        sBezDe = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true)),
                                        bBuchungPflicht = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNG_PFLICHT"], "BOOL")),
                                        enumZuschlagTyp = (EnumZuschlagTyp)(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TYP"], "INT"))
                                    });
                                }
                            }
                        }
                    }
                }

                return L;
            }
            catch (Exception ex)
            {
                // The error is logged with the hotel id and rethrown with its original stack, so
                // callers still see the failure.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Prices cover the nights of the stay, from Anreise up to the day before Abreise. iJahr
        /// comes from the current clock, not from the stay. A null list gives a Preisliste without
        /// Preise, so the price rows loaded later match nothing.
        /// </summary>
        public Preisliste Get_Preiseliste(List<HpVpZuschlagDaten> List_HpVpZuschlag, DateTime Anreise, DateTime Abreise, String sHotelId, EnumWaehrung enumWaehrung, List<Kinderpreisstufen> List_Kinderpreisstufen)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                Preisliste Preisliste_Temp = new Preisliste()
                {
                    enumWaehrung = enumWaehrung,
                    iJahr = DateTime.Now.Year,
                    L_P = new List<Preise>(),
                    L_Kps = List_Kinderpreisstufen
                };

                if (List_HpVpZuschlag != null)
                {
                    foreach (var Item in List_HpVpZuschlag)
                    {
                        Preisliste_Temp.L_P.Add(new Preise()
                        {
                            L_PD = new List<PreisDatum>(),
                            L_Kps = new List<Kinderpreisstufe>(),
                            sHotelId = Item.sHotelId,
                            VId = Item.Id,
                            sBez = Item.sBezDe
                        });
                    }
                }

                // Get_Preise picks columns by day of year within one JAHR, so a stay whose last
                // night falls in a later year is split into one call per year. The first call runs
                // from Anreise to the end of its year, middle years are taken whole, and the last
                // call runs from the first of its year to the night before Abreise. For example, a
                // stay that starts late in year N and has Abreise on the third day of N+2 gets
                // three calls: the rest of N, all of N+1, and the first two days of N+2.
                if (Anreise.Year != (Abreise.Subtract(new System.TimeSpan(1, 0, 0, 0)).Year))
                {
                    for (Int32 i = Anreise.Year; i <= Abreise.Subtract(new System.TimeSpan(1, 0, 0, 0)).Year; i++)
                    {
                        if (i == Anreise.Year)
                        {
                            Get_Preise(ref Preisliste_Temp, sHotelId, Anreise, new DateTime(Anreise.Year, 12, 31));
                        }
                        else if (i == Abreise.Subtract(new System.TimeSpan(1, 0, 0, 0)).Year)
                        {
                            Get_Preise(ref Preisliste_Temp, sHotelId, new DateTime(Abreise.Year, 1, 1), Abreise.Subtract(new System.TimeSpan(1, 0, 0, 0)));
                        }
                        else
                        {
                            Get_Preise(ref Preisliste_Temp, sHotelId, new DateTime(i, 1, 1), new DateTime(i, 12, 31));
                        }
                    }
                }
                else
                {
                    // When all nights fall in one year, a single call covers them. With Abreise
                    // one day after Anreise, the range is just that one night.
                    Get_Preise(ref Preisliste_Temp, sHotelId, Anreise, Abreise.Subtract(new System.TimeSpan(1, 0, 0, 0)));
                }

                return Preisliste_Temp;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Reads the hotel's stored day prices for the year of DateTime_Start and appends the days
        /// from DateTime_Start to DateTime_Ende to the matching Preise in Preisliste_Temp. Both
        /// dates must lie in the same year, because only their day-of-year numbers select columns.
        /// </summary>
        private void Get_Preise(ref Preisliste Preisliste_Temp, String sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                String sSql = "ID, HOTEL_ID, HPVPZUSCHLAG_ID, KINDERPREISSTUFE_ID, PREISTYP, JAHR";
                DataTable DataTable_Temp;

                // Adds one zero-padded column per day in the range, so days 9 to 11 add TAG009,
                // TAG010 and TAG011.
                for (Int32 y = DateTime_Start.DayOfYear; y <= DateTime_Ende.DayOfYear; y++)
                {
                    sSql += ", TAG" + y.ToString().PadLeft(3, '0');
                }

                // The query returns that year's rows for all of the hotel's entries, both PREISTYP
                // 0 and other rows. Each row is matched to the caller's entries below.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sSql + " from HPVPZUSCHLAEGE_PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and JAHR='" + DateTime_Start.Year + "'");

                if (DataTable_Temp != null)
                {
                    for (Int32 i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // A row whose HPVPZUSCHLAG_ID belongs to no Preise in the list, or whose
                        // PREISTYP is null, is skipped.
                        Preise itemPreise = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAG_ID"], "GUID"));

                        if (itemPreise != null && DataTable_Temp.Rows[i]["PREISTYP"] != DBNull.Value)
                        {
                            // PREISTYP 0 rows hold the entry's own day prices. Any other value
                            // marks a row tied to a Kinderpreisstufen entry through
                            // KINDERPREISSTUFE_ID.
                            if(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                            { 
                                // For a stay split over years, each year's call overwrites this
                                // Id, so it ends up as the row id of the last year processed.
                                itemPreise.Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID");

                                for (Int32 y = DateTime_Start.DayOfYear; y <= DateTime_Ende.DayOfYear; y++)
                                {
                                    String sDay = "TAG" + y.ToString().PadLeft(3, '0');
                                    // Day y becomes the first day of JAHR plus y - 1 days, so day
                                    // 60 is March 1 in a common year and February 29 in a leap
                                    // year.
                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(y - 1);
                                    Double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDay], "DOUBLE"));

                                    // A day number past the length of JAHR would roll into the
                                    // next year, and this check keeps such a date out of the list.
                                    if (DateTime_Temp.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")))
                                    {
                                        itemPreise.L_PD.Add(new PreisDatum()
                                        {
                                            Datum = DateTime_Temp,
                                            dPreis = dPreis
                                        });
                                    }
                                }
                            }
                            else
                            {
                                // These rows are used only when the caller passed
                                // Kinderpreisstufen and the row's KINDERPREISSTUFE_ID matches one
                                // of them. Otherwise the row is dropped.
                                if(Preisliste_Temp.L_Kps != null)
                                {
                                    Kinderpreisstufen Kinderpreisstufen_Temp = Preisliste_Temp.L_Kps.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));

                                    if(Kinderpreisstufen_Temp != null)
                                    {
                                        // Each matching row on each call creates a new
                                        // Kinderpreisstufe. A stay spanning two years therefore
                                        // adds two entries for the same stage to this Preise, each
                                        // holding its own year's dates. iVon and iBis are copied
                                        // from the matched stage.
                                        Kinderpreisstufe itemKps = new Kinderpreisstufe()
                                        {
                                            Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                                            sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                            KpsId = Kinderpreisstufen_Temp.Id,
                                            iVon = Kinderpreisstufen_Temp.iVon,
                                            iBis = Kinderpreisstufen_Temp.iBis,
                                            L_PD = new List<Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum>()
                                        };

                                        for (Int32 y = DateTime_Start.DayOfYear; y <= DateTime_Ende.DayOfYear; y++)
                                        {
                                            String sDay = "TAG" + y.ToString().PadLeft(3, '0');
                                            DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(y - 1);
                                            Double dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sDay], "INT"));

                                            if (DateTime_Temp.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")))
                                            {
                                                itemKps.L_PD.Add(new PreisDatum()
                                                {
                                                    Datum = DateTime_Temp,
                                                    dPreis = dPreis
                                                });
                                            }
                                        }

                                        // The entry is added once its day list is complete. There
                                        // is no check for an existing entry with the same KpsId.
                                        itemPreise.L_Kps.Add(itemKps);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged under this method's name and rethrown, so the handler in
                // Get_Preiseliste logs the same exception again before passing it on.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
