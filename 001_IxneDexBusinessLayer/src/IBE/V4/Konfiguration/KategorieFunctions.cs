/*
 * Builds per-category room data for the booking engine by reading one hotel's KATEGORIE rows and
 * attaching, for every night in a requested range, the stored availability and the per-person and
 * child prices. The two public entry points are Get_ZimmerKalender, which takes DateTime bounds
 * with an inclusive end, and Get_ZimmerDatenbankliste, which takes arrival and departure strings
 * and also loads descriptions, amenities and meal options. Both first create one empty Datum per
 * day in ListDatum and then fill those entries in place. Availability and prices are stored as one
 * row per year with a column per day of year, so the public methods cut the range at year
 * boundaries and call Get_Verfuegbarkeit and Get_Preise once per calendar year. Each method logs
 * any exception to the error protocol and rethrows it.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Web;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
    /// <summary>
    /// Stellt diverse Funktionen für die Kategorien-Daten zur Verfügung.
    /// </summary>
    public class KategorieFunctions
    {

        #region Konstruktoren

        /// <summary>
        /// No state is held here; every method creates its own Functions and SqlFunctions helpers,
        /// so one instance can serve several calls.
        /// </summary>
        public KategorieFunctions()
        {
        }

        #endregion Konstruktoren

        #region Methoden

        /// <summary>
        /// Gibt eine Liste mit Zimmer-Daten inkl. Verfügbarkeiten und Preise zurück, die sich innerhalb des gewählten Zeitraumes befinden.
        /// Folgende Parameter werden benötigt: IBE.sHotelId, DateTime_Start, Datetime_Ende, List_Kinderpreisstufen.
        /// </summary>
        public List<V4.ZimmerDatenbank> Get_ZimmerKalender(V4.IBE IBE_Temp, DateTime DateTime_Start, DateTime Datetime_Ende, List<Kinderpreisstufen> List_Kinderpreisstufen)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                List<V4.ZimmerDatenbank> List_ZimmerDatenbank = new List<V4.ZimmerDatenbank>();
                // Categories come back in SORTIERUNG order, and the result list keeps that order
                // because each row is appended in turn. The hotel id is passed through
                // Check_Eingaben before it goes into the query text.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from KATEGORIE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true) + "' order by SORTIERUNG");
                // The flag is read once per call, not once per row, and is copied to every
                // category. Get_ZimmerDatenbankliste uses the same flag to decide whether meal
                // options are loaded.
                bool bHotlineV4Aktiv = Functions_Temp.Check_HotlineV4Aktiv(IBE_Temp.sHotelId);

                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    #region ZimmerDaten

                    // Only the id and the occupancy limits are filled here. Descriptions,
                    // amenities and ListVerpflegungen stay empty, which is what separates this
                    // calendar view from Get_ZimmerDatenbankliste. Check_NullValues maps null
                    // database values before each conversion.
                    V4.ZimmerDatenbank ZimmerDatenbank_Temp = new V4.ZimmerDatenbank()
                    {
                        ListVerpflegungen = new List<V4.Verpflegungen>(),
                        ListDatum = new List<V4.Datum>(),

                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        iBelegungMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MIN"], "INT")),
                        iBelegungStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_STD"], "INT")),
                        iBelegungMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MAX"], "INT")),
                        iKinderMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDER_MAX"], "INT")),
                        bHotlineV4Aktiv = bHotlineV4Aktiv
                    };

                    // Both bounds are reduced to their date and the end is inclusive: a start and
                    // end on the same day give one entry, and an end before the start gives none.
                    // These entries must exist before the lookups below, because
                    // Get_Verfuegbarkeit and Get_Preise only write into dates already present in
                    // ListDatum.
                    for (DateTime dtmTemp = DateTime_Start.Date; dtmTemp <= Datetime_Ende.Date; dtmTemp = dtmTemp.AddDays(1))
                    {
                        ZimmerDatenbank_Temp.ListDatum.Add(new V4.Datum()
                        {
                            DateTime_Datum = dtmTemp,
                            ListPreisKind = new List<V4.PreisKind>(),
                            ListPreisPerson = new List<V4.PreisPerson>()
                        });
                    }

                    #region Verfügbarkeit und Preise holen

                    // A range that spans more than one calendar year is cut into one piece per
                    // year, because each helper reads a single JAHR row through day-of-year
                    // columns. For a range from day 364 of one year to day 2 of the year after
                    // next, the loop makes three pairs of calls: day 364 to the first year's last
                    // day, then the whole middle year, then the first day of the last year to day
                    // 2.
                    if (DateTime_Start.Year != Datetime_Ende.Year)
                    {
                        for (int intTemp = DateTime_Start.Year; intTemp <= Datetime_Ende.Year; intTemp++)
                        {
                            if (intTemp == DateTime_Start.Year)
                            {

                                // First year: from the start to the last day of that year.
                                Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, DateTime_Start, new DateTime(DateTime_Start.Year, 12, 31));

                                Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, DateTime_Start, new DateTime(DateTime_Start.Year, 12, 31), List_Kinderpreisstufen);
                            }
                            else if (intTemp == Datetime_Ende.Year)
                            {
                                // Last year: from the first day of the end year up to the end.
                                Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, new DateTime(Datetime_Ende.Year, 1, 1), Datetime_Ende);

                                Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, new DateTime(Datetime_Ende.Year, 1, 1), Datetime_Ende, List_Kinderpreisstufen);
                            }
                            else
                            {
                                // Any year strictly between the start year and the end year is
                                // covered whole.
                                Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, new DateTime(intTemp, 1, 1), new DateTime(intTemp, 12, 31));

                                Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, new DateTime(intTemp, 1, 1), new DateTime(intTemp, 12, 31), List_Kinderpreisstufen);
                            }
                        }
                    }
                    else
                    {
                        // Start and end fall in the same year, so one call per helper covers the
                        // whole range.
                        Get_Verfuegbarkeit
                        (
                            ref ZimmerDatenbank_Temp,
                            ZimmerDatenbank_Temp.Id,
                            IBE_Temp.sHotelId,
                            DateTime_Start,
                            Datetime_Ende
                        );

                        Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, DateTime_Start, Datetime_Ende, List_Kinderpreisstufen);
                    }

                    #endregion Verfügbarkeit und Preise holen

                    #endregion ZimmerDaten

                    // The category is added even when it has no VERFUEGBARKEIT or PREISE rows; its
                    // Datum entries then stay as they were created.
                    List_ZimmerDatenbank.Add(ZimmerDatenbank_Temp);
                }

                // The list is empty when the hotel has no categories.
                return List_ZimmerDatenbank;
            }
            catch (Exception ex)
            {
                // The failure is logged with the hotel id, this class and the method name. The
                // helpers log their own failures before rethrowing as well, so one failing query
                // can produce more than one protocol entry.
                Functions_Temp.Write_ProtokollFehler
                (
                    IBE_Temp.sHotelId,
                    "IxneDex.BusinessLayer/IBE",
                    this.GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    ex.Message,
                    ex.StackTrace
                );
                // A bare throw rethrows the same exception with its stack trace, so callers still
                // see the failure after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// Gibt die Zimmerdaten inkl. Verfügbarkeieten und Preise innerhalb des gewünschten Reisezeitraumes zurück.
        /// Folgende Parameter werden benötigt: sHotelId, sSprache, sAnreise, sAbreise, sKategorieId.
        /// </summary>
        public List<V4.ZimmerDatenbank> Get_ZimmerDatenbankliste
        (
            string sHotelId,
            string sSprache,
            string sAnreise,
            string sAbreise,
            List<Kinderpreisstufen> List_Kinderpreisstufen,
            string sKategorieId = ""
        )
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                bool bHotlineV4Aktiv = Functions_Temp.Check_HotlineV4Aktiv(sHotelId);

                List<V4.ZimmerDatenbank> List_ZimmerDatenbank = new List<V4.ZimmerDatenbank>();
                string sKategorieWhere = "";
                // Optional filter: an empty or whitespace id returns all categories of the hotel.
                // Otherwise single quotes in the id are doubled so the value stays inside its SQL
                // string literal.
                if (!String.IsNullOrWhiteSpace(sKategorieId)) { sKategorieWhere = " and ID='" + sKategorieId.Replace("'", "''") + "' "; }

                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from KATEGORIE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' " + sKategorieWhere + " order by SORTIERUNG");

                // For each category row this costs one meal-option query and, per calendar year in
                // the range, one availability query and one price query.
                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    #region ZimmerDaten

                    // Besides the occupancy limits, this fills the name and description in the
                    // language from sSprache, each amenity flag, and the pricing kind from
                    // PREISGESTALTUNG. Check_NullValues runs before every conversion, so a null
                    // column is mapped before it is converted.
                    V4.ZimmerDatenbank ZimmerDatenbank_Temp = new V4.ZimmerDatenbank()
                    {
                        ListVerpflegungen = new List<V4.Verpflegungen>(),
                        ListDatum = new List<V4.Datum>(),

                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        iBelegungMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MIN"], "INT")),
                        iBelegungStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_STD"], "INT")),
                        iBelegungMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MAX"], "INT")),
                        iKinderMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDER_MAX"], "INT")),
                        sBezeichnung = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true)),
                        sBeschreibung = Functions_Temp.Get_BeschreibungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true)),
                        bEinzelbett = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["EINZELBETT"], "BOOL")),
                        bDoppelbett = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["DOPPELBETT"], "BOOL")),
                        bKingSizeBett = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KING_SIZE_BETT"], "BOOL")),

                        bAllergikerbettwaesche = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ALLERGIKERBETTWAESCHE"], "BOOL")),
                        bDusche = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["DUSCHE"], "BOOL")),
                        bBadewanne = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BADEWANNE"], "BOOL")),
                        bWhirlpool = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WHIRLPOOL"], "BOOL")),
                        bBalkon = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BALKON"], "BOOL")),
                        bTerrasse = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TERRASSE"], "BOOL")),
                        bRaucherzimmer = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["RAUCHERZIMMER"], "BOOL")),
                        bNichtraucherzimmer = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NICHTRAUCHERZIMMER"], "BOOL")),
                        bSitzbereich = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SITZBEREICH"], "BOOL")),
                        bFernseher = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["FERNSEHER"], "BOOL")),
                        bInternet = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["INTERNET"], "BOOL")),
                        bKlimaanlage = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KLIMAANLAGE"], "BOOL")),
                        bSafe = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SAFE"], "BOOL")),
                        bMinibar = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["MINIBAR"], "BOOL")),
                        bKaffeemaschine = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KAFFEEMASCHINE"], "BOOL")),
                        bWasserkocher = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WASSERKOCHER"], "BOOL")),
                        bKueche = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KUECHE"], "BOOL")),
                        bKuehlschrank = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KUEHLSCHRANK"], "BOOL")),
                        bSpuelmaschine = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SPUELMASCHINE"], "BOOL")),
                        bWaschmaschine = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WASCHMASCHINE"], "BOOL")),
                        bMikrowelle = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["MIKROWELLE"], "BOOL")),
                        bBarrierefrei = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BARRIEREFREI"], "BOOL")),
                        bFoehn = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["FOEHN"], "BOOL")),
                        bSauna = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["SAUNA"], "BOOL")),
                        enumPreisArt = (V4.EnumPreisArt)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISGESTALTUNG"], "INT"),
                        bHotlineV4Aktiv = bHotlineV4Aktiv
                    };

                    #region Verpflegungen holen

                    // Meal options are loaded before the dates. Get_Verpflegungen leaves the empty
                    // list from the initializer in place when the V4 hotline flag is set.
                    Get_Verpflegungen(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, sHotelId, Functions_Temp.Check_Eingaben(sSprache, true));

                    #endregion Verpflegungen holen

                    #region Datum

                    // Days are created only when both arrival and departure are non-empty after
                    // Check_Eingaben. Otherwise ListDatum stays empty, and the availability and
                    // price helpers below find no dates to write into.
                    if (Functions_Temp.Check_Eingaben(sAnreise, true) != "" && Functions_Temp.Check_Eingaben(sAbreise, true) != "")
                    {
                        // Departure is exclusive: the last day is the day before departure, so the
                        // list holds the nights of the stay. Arrival on day 10 and departure on
                        // day 13 of a year give entries for days 10, 11 and 12.
                        DateTime
                            DateTime_Start = Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)),
                            Datetime_Ende = Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0));

                        // The loop compares dates only. Arrival equal to departure makes the end
                        // fall before the start, so no entries are created.
                        for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= Datetime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            ZimmerDatenbank_Temp.ListDatum.Add(new V4.Datum()
                            {
                                DateTime_Datum = DateTime_Temp,
                                ListPreisKind = new List<V4.PreisKind>(),
                                ListPreisPerson = new List<V4.PreisPerson>()
                            });
                        }
                    }

                    #endregion Datum

                    #region Verfügbarkeit und Preise holen

                    // The year split uses the last night, not the departure day. A departure on
                    // the first day of a new year therefore keeps the whole stay in the arrival
                    // year and needs only one query. The strings are parsed again in each
                    // expression because DateTime_Start exists only inside the block above.
                    if (Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)).Year != Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                    {
                        // Same per-year cut as in Get_ZimmerKalender: the first year runs from
                        // arrival to its last day, middle years are complete, and the last year
                        // runs from its first day to the last night.
                        for (int intTemp = Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)).Year; intTemp <= Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)).Year; intTemp++)
                        {
                            if (intTemp == Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)).Year)
                            {
                                // Arrival year: from the arrival date to the last day of that
                                // year.
                                Get_Verfuegbarkeit
                                (
                                    ref ZimmerDatenbank_Temp,
                                    ZimmerDatenbank_Temp.Id,
                                    sHotelId,
                                    Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)),
                                    new DateTime(Convert.ToInt32(Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)).Year), 12, 31)
                                );

                                Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, sHotelId, Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)), new DateTime(Convert.ToInt32(Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)).Year), 12, 31), List_Kinderpreisstufen);
                            }
                            else if (intTemp == Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                            {
                                // Year of the last night: from its first day up to the day before
                                // departure.
                                Get_Verfuegbarkeit
                                (
                                    ref ZimmerDatenbank_Temp,
                                    ZimmerDatenbank_Temp.Id,
                                    sHotelId,
                                    new DateTime(Convert.ToInt32(Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)).Year), 1, 1),
                                    Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0))
                                );

                                Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, sHotelId, new DateTime(Convert.ToInt32(Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)).Year), 1, 1), Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)), List_Kinderpreisstufen);
                            }
                            else
                            {
                                // Any year strictly between the arrival year and the year of the
                                // last night is covered whole.
                                Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, sHotelId, new DateTime(intTemp, 1, 1), new DateTime(intTemp, 12, 31));

                                Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, sHotelId, new DateTime(intTemp, 1, 1), new DateTime(intTemp, 12, 31), List_Kinderpreisstufen);
                            }
                        }
                    }
                    else
                    {
                        // The stay lies within one year, so availability and prices each come from
                        // a single JAHR row.
                        Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, sHotelId, Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)), Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)));

                        Get_Preise(ref ZimmerDatenbank_Temp, ZimmerDatenbank_Temp.Id, sHotelId, Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAnreise, true)), Functions_Temp.Get_Datetime(Functions_Temp.Check_Eingaben(sAbreise, true)).Subtract(new TimeSpan(1, 0, 0, 0)), List_Kinderpreisstufen);
                    }

                    #endregion Verfügbarkeit und Preise holen

                    #endregion ZimmerDaten

                    List_ZimmerDatenbank.Add(ZimmerDatenbank_Temp);
                }

                return List_ZimmerDatenbank;
            }
            catch (Exception ex)
            {
                // The failure is logged with the hotel id, class and method name, then rethrown
                // below so the caller still sees it.
                Functions_Temp.Write_ProtokollFehler
                (
                    sHotelId,
                    "IxneDex.BusinessLayer/IBE",
                    this.GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    ex.Message,
                    ex.StackTrace
                );
                throw;
            }
        }

        /// <summary>
        /// Gibt die Verpflegungen zu einer Kategorie zurück.
        /// </summary>
        private void Get_Verpflegungen(ref V4.ZimmerDatenbank ZimmerDatenbank_Temp, Guid KategorieId, string sHotelID, string sSprache)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Meal options are loaded only when an object is given, the V4 hotline is not
                // active for the hotel and the category id is set. Otherwise ListVerpflegungen is
                // left unchanged.
                if (ZimmerDatenbank_Temp != null && !ZimmerDatenbank_Temp.bHotlineV4Aktiv && KategorieId != Guid.Empty)
                {
                    // The view is filtered on both category id columns, the hotel, and two active
                    // flags compared with true.ToString(). Only rows where the meal assignment and
                    // the surcharge link are both active are returned.
                    DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from VIEW_KATEGORIE_VERPFLEGUNG where KATEGORIE_VERPFLEGUNG_KATEGORIE_ID='" + KategorieId.ToString() + "' and HPVPZUSCHLAEGE_KATEGORIE_KATEGORIE_ID='" + KategorieId.ToString() + "' and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelID, true) + "' and HPVPZUSCHLAEGE_KATEGORIE_AKTIV='" + true.ToString() + "' and KATEGORIE_VERPFLEGUNG_AKTIV='" + true.ToString() + "'");

                    // This replaces any earlier list, so repeated calls do not add to it.
                    ZimmerDatenbank_Temp.ListVerpflegungen = new List<V4.Verpflegungen>();
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Each row gives one option. It carries the surcharge id from
                        // VERPFLEGUNG_ID, the mandatory-booking flag, the mapping text, the name
                        // in the requested language and the surcharge type from TYP.
                        V4.Verpflegungen Verpflegung = new V4.Verpflegungen()
                        {
                            Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                            sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            HpVpZuschlagId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["VERPFLEGUNG_ID"], "GUID"),
                            bAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAEGE_KATEGORIE_AKTIV"], "BOOL")),
                            bPflicht = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNG_PFLICHT"], "BOOL")),
                            sMapping = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["MAPPING"], "STRING").ToString(),
                            sBezeichnung = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, sSprache),
                            enumZuschlagTyp = (EnumZuschlagTyp)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TYP"], "INT"),
                        };

                        ZimmerDatenbank_Temp.ListVerpflegungen.Add(Verpflegung);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is logged with the hotel id, class and method name and then
                // rethrown, so the calling method logs it once more.
                Functions_Temp.Write_ProtokollFehler
                (
                    sHotelID,
                    "IxneDex.BusinessLayer/IBE",
                    this.GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    ex.Message,
                    ex.StackTrace
                );
                throw;
            }
        }

        /// <summary>
        /// Gibt die Verfügbarkeiten innerhalb des gewünschten Reisezeitraumes zurück.
        /// </summary>
        private void Get_Verfuegbarkeit(ref V4.ZimmerDatenbank ZimmerDatenbank_Temp, Guid KategorieId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // The select list names only the day columns needed: TAG followed by the day of
                // year padded to three digits. Day 5 becomes TAG005, and day 123 stays TAG123.
                string sReturnValues = "ID, HOTEL_ID, KATEGORIE_ID, JAHR";
                // This relies on start and end lying in the same year. If the end's day of year
                // were lower than the start's, no day columns would be added; this is why callers
                // split ranges at year boundaries.
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++) { sReturnValues = sReturnValues + ", TAG" + i.ToString().PadLeft(3, '0'); }
                // The year comes from the start alone, so only rows for that JAHR are read.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sReturnValues + " from VERFUEGBARKEIT where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' and KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");

                if (DataTable_Temp != null)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        for (int j = DateTime_Start.DayOfYear; j <= DateTime_Ende.DayOfYear; j++)
                        {
                            string sTag = "TAG" + j.ToString().PadLeft(3, '0');
                            // The date of column j is rebuilt from JAHR as the first day of that
                            // year plus j minus one days. Day 60 is the last day of February in a
                            // leap year and the first of March otherwise.
                            DateTime dtmTemp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);

                            // In a year of 365 days, day 366 rolls into the next year and is
                            // skipped by this check.
                            if (dtmTemp.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")))
                            {
                                // Only dates the caller has already created are filled; days
                                // outside ListDatum are ignored.
                                V4.Datum Datum = ZimmerDatenbank_Temp.ListDatum.FirstOrDefault(o => o.DateTime_Datum.Date == dtmTemp.Date);

                                // If several rows match, a later row overwrites the value set by
                                // an earlier one.
                                if (Datum != null) { Datum.iVerfuegbarkeit = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "INT")); }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // The failure is logged and rethrown, so the public caller's own handler logs it a
                // second time.
                Functions_Temp.Write_ProtokollFehler
                (
                    sHotelId,
                    "IxneDex.BusinessLayer/IBE",
                    this.GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    ex.Message,
                    ex.StackTrace
                );
                throw;
            }
        }

        /// <summary>
        /// Gibt die Preise innerhalb des Reisezeitraumes zurück.
        /// </summary>
        private void Get_Preise(ref V4.ZimmerDatenbank ZimmerDatenbank_Temp, Guid KategorieId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende, List<Kinderpreisstufen> List_Kinderpreisstufen)
        {
            DataTable DataTable_Temp;
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Uses the same day-of-year column selection as Get_Verfuegbarkeit, plus the
                // columns that tell a person price from a child price.
                string sReturnValues = "ID, HOTEL_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR";
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++) { sReturnValues = sReturnValues + ", TAG" + i.ToString().PadLeft(3, '0'); }
                // As with availability, only the row for the start's year is read, so callers pass
                // ranges within one year.
                DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sReturnValues + " from PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true) + "' AND KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");

                if (DataTable_Temp != null)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        for (int j = DateTime_Start.DayOfYear; j <= DateTime_Ende.DayOfYear; j++)
                        {
                            string sTag = "TAG" + j.ToString().PadLeft(3, '0');
                            // The date is rebuilt from JAHR and the column number, the same way as
                            // in Get_Verfuegbarkeit.
                            DateTime dtmTemp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(j - 1);

                            if (dtmTemp.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")))
                            {
                                V4.Datum Datum = ZimmerDatenbank_Temp.ListDatum.FirstOrDefault(o => o.DateTime_Datum.Date == dtmTemp.Date);

                                // Rows without a PREISTYP are skipped entirely, and so are days
                                // that are not in ListDatum.
                                if (Datum != null && DataTable_Temp.Rows[i]["PREISTYP"] != DBNull.Value)
                                {
                                    // PREISTYP 0 marks a price for a given number of persons. Any
                                    // other value is treated as a child price tied to a
                                    // KINDERPREISSTUFE_ID.
                                    if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISTYP"], "INT")) == 0)
                                    {
                                        // Prices are appended, not replaced, so a date gets one
                                        // entry per matching row. Rows for one, two and three
                                        // persons give three PreisPerson entries, and calling this
                                        // twice for the same range adds them again.
                                        Datum.ListPreisPerson.Add(new V4.PreisPerson()
                                        {
                                            dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "DOUBLE")),
                                            iPersonenzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"))
                                        });
                                    }
                                    else if (List_Kinderpreisstufen != null)
                                    {
                                        // A child price is kept only when its price level is in
                                        // the list passed by the caller; a null list or an unknown
                                        // id drops the row. The age range is copied from that
                                        // list, not read from PREISE.
                                        Kinderpreisstufen Kinderpreisstufen = List_Kinderpreisstufen.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID"));

                                        if (Kinderpreisstufen != null)
                                        {
                                            Datum.ListPreisKind.Add(new V4.PreisKind()
                                            {
                                                dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i][sTag], "DOUBLE")),
                                                KinderpreisstufeId = Kinderpreisstufen.Id,
                                                iAlterVon = Kinderpreisstufen.iVon,
                                                iAlterBis = Kinderpreisstufen.iBis
                                            });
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
                // The failure is logged with the hotel id and method name, then rethrown to the
                // public method, which logs it again.
                Functions_Temp.Write_ProtokollFehler
                (
                    sHotelId,
                    "IxneDex.BusinessLayer/IBE",
                    this.GetType().ToString(),
                    MethodInfo.GetCurrentMethod().Name,
                    ex.Message,
                    ex.StackTrace
                );
                throw;
            }
        }



        #endregion Methoden
    }
}
