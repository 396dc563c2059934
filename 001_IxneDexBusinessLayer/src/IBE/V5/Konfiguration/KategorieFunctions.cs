/*
 * Builds room-category lists for a hotel's booking front end, with one entry per category row of
 * the hotel and one date slot per day of a requested period. The two public methods read the
 * KATEGORIE rows, attach an empty Datum slot for each day, and then call Get_Verfuegbarkeit and
 * Get_Preise once per calendar year the period touches, because both helpers read one row per year
 * whose columns are day-of-year numbers. Get_ZimmerDatenbankliste also fills descriptive and
 * equipment fields and, through Get_Verpflegungen, the bookable meal options. The helpers change
 * the room object passed in rather than returning data, so the date slots must exist before
 * availability or prices are read, or the values have nowhere to go.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5.Konfiguration
{
    /// <summary>
    /// Holds no state; every method creates its own Functions and SqlFunctions helpers, so calls do
    /// not share anything through the instance.
    /// </summary>
    public class KategorieFunctions
    {

        #region Konstruktoren

        /// <summary>
        /// Has no setup to do; the class can be created freely before any call.
        /// </summary>
        public KategorieFunctions()
        {
        }

        #endregion

        #region Kalenderanzeige

        /// <summary>
        /// Gibt die VerfŘgbarkeit eines Zimmers in einem bestimmten Zeitraum zurŘck
        /// </summary>
        /// <param name="IBE_Temp">die aktuelle Session</param>
        /// <param name="DateTime_Start">das Startdatum des Zeitraums</param>
        /// <param name="Datetime_Ende">das Enddatum des Zeitraums</param>
        /// <param name="List_Kinderpreisstufen">gibt die Liste der Preisstufen fŘr Kinder mit</param>
        public List<ZimmerDatenbank> Get_ZimmerKalender(IBE IBE_Temp, DateTime DateTime_Start, DateTime Datetime_Ende, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen)
        {
            // Functions supplies input checks, null-value conversion, the V4 hotline check and
            // error logging; SqlFunctions runs the query text. Both live only for this call.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                List<ZimmerDatenbank> ZimmerDatenbank_Temp = new List<ZimmerDatenbank>();
                // Reads every category of the hotel, ordered by SORTIERUNG; the returned list
                // keeps that order because rooms are appended in row order.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select * from KATEGORIE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' order by SORTIERUNG");

                // Read once per call and copied into every room, so all rooms of one result carry
                // the same value.
                bool bHotlineV4Aktiv = Functions_Temp.Check_HotlineV4Aktiv(IBE_Temp.sHotelId);

                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // A null column is passed through Check_NullValues with a type tag before
                    // conversion, so each room starts with empty meal and date lists that the
                    // steps below fill.
                    ZimmerDatenbank DATENBANKZF_Temp = new ZimmerDatenbank()
                    {
                        ListVerpflegungen = new List<Verpflegungen>(),
                        ListDatum = new List<Datum>(),
                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        iBelegungMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MIN"], "INT")),
                        iBelegungStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_STD"], "INT")),
                        iBelegungMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MAX"], "INT")),
                        iKinderMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDER_MAX"], "INT")),
                        bHotlineV4Aktiv = bHotlineV4Aktiv
                    };

                    //  Datumsbereich fŘr jedes Zimmer anlegen
                    for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= Datetime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                    {
                        // The end date is inclusive here: 30 Dec 2023 to 2 Jan 2024 gives four
                        // slots (30, 31 Dec, 1, 2 Jan), each with empty price lists for Get_Preise
                        // to fill.
                        DATENBANKZF_Temp.ListDatum.Add(new Datum() { DateTime_Datum = DateTime_Temp, ListPreisKind = new List<PreisKind>(), ListPreisPerson = new List<PreisPerson>() });
                    }

                    //  Verfg barkeit bzw. Preise holen
                    if (DateTime_Start.Year != Datetime_Ende.Year)
                    {
                        // The helpers query a single JAHR row and index columns by day of year, so
                        // a period crossing a year boundary is cut into one range per year: the
                        // first year runs from the start to 31 Dec, any middle year covers the
                        // whole year, and the last year runs from 1 Jan to the end.
                        for (int k = DateTime_Start.Year; k <= Datetime_Ende.Year; k++)
                        {
                            if (k == DateTime_Start.Year)
                            {
                                // First year: from the requested start to 31 Dec, e.g. 30 Dec 2023
                                // to 31 Dec 2023.
                                Get_Verfuegbarkeit(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, DateTime_Start, new DateTime(DateTime_Start.Year, 12, 31));
                                Get_Preise(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, DateTime_Start, new DateTime(DateTime_Start.Year, 12, 31), List_Kinderpreisstufen);
                            }
                            else if (k == Datetime_Ende.Year)
                            {
                                // Last year: from 1 Jan to the requested end, e.g. 1 Jan 2024 to 2
                                // Jan 2024.
                                Get_Verfuegbarkeit(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, new DateTime(Datetime_Ende.Year, 1, 1), Datetime_Ende);
                                Get_Preise(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, new DateTime(Datetime_Ende.Year, 1, 1), Datetime_Ende, List_Kinderpreisstufen);
                            }
                            else
                            {
                                // A year strictly between start and end year is read in full.
                                Get_Verfuegbarkeit(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, new DateTime(k, 1, 1), new DateTime(k, 12, 31));
                                Get_Preise(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, new DateTime(k, 1, 1), new DateTime(k, 12, 31), List_Kinderpreisstufen);
                            }
                        }
                    }
                    else
                    {
                        // Start and end share a year, so one call per helper covers the whole
                        // period.
                        Get_Verfuegbarkeit(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, DateTime_Start, Datetime_Ende);
                        Get_Preise(ref DATENBANKZF_Temp, DATENBANKZF_Temp.Id, IBE_Temp.sHotelId, DateTime_Start, Datetime_Ende, List_Kinderpreisstufen);
                    }

                    //  Zimmer an Liste anfŘgen
                    ZimmerDatenbank_Temp.Add(DATENBANKZF_Temp);
                }

                // One entry per category row; when the hotel has no categories the list is empty
                // and no helper is called.
                return ZimmerDatenbank_Temp;
            }
            catch (Exception e)
            {
                // Logs the failure with hotel, class and method name, then rethrows the same
                // exception unchanged. Errors from the helpers are logged by the helper first and
                // then again here.
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Gibt die Liste der Zimmer zurŘck.
        /// </summary>
        /// <param name="sHotelId">gibt die Hotel-ID des Hotels mit</param>
        /// <param name="sSprache">gibt die im IBE gewŠhlte Sprache mit</param>
        /// <param name="Anreise">gibt das Anreisedatum zurŘck</param>
        /// <param name="Abreise">gibt das Abreisedatum zurŘck</param>
        /// <param name="List_Kinderpreisstufen">gibt die Liste der Preisstufen fŘr Kinder mit</param>
        /// <param name="sKategorieId">gibt die GUID der gewŘnschten Kategorie mit</param>
        /// <returns>die Liste der Zimmer</returns>
        public List<ZimmerDatenbank> Get_ZimmerDatenbankliste(string sHotelId, string sSprache, DateTime Anreise, DateTime Abreise, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen, string sKategorieId = "")
        {
            // Same helper pair as in Get_ZimmerKalender, created fresh for this call.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Read once and stored on every room; Get_Verpflegungen checks it per room to
                // decide whether meal options are loaded.
                bool bHotlineV4Aktiv = Functions_Temp.Check_HotlineV4Aktiv(sHotelId);

                List<ZimmerDatenbank> ZimmerDatenbank_Temp = new List<ZimmerDatenbank>();
                // The query is built in pieces so the optional category filter can be inserted
                // before the ORDER BY clause.
                string Query_Temp = @"select * from KATEGORIE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' ";
                if (!string.IsNullOrWhiteSpace(sKategorieId))
                {
                    // With a category id the result holds at most the matching row; an empty or
                    // whitespace id keeps all categories of the hotel.
                    Query_Temp += @" and ID='" + Functions_Temp.Check_Eingaben(sKategorieId, true, -1) + "' ";
                }
                Query_Temp += @" order by SORTIERUNG";
                // Rows come back ordered by SORTIERUNG, and the output list keeps that order.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase(Query_Temp);

                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    // Besides the occupancy limits, the language-dependent name and description
                    // and the equipment flags are read from the same row; the price kind is cast
                    // straight from the integer in PREISGESTALTUNG to EnumPreisArt.
                    ZimmerDatenbank ZimmerDatenbank_Temp1 = new ZimmerDatenbank()
                    {
                        ListVerpflegungen = new List<Verpflegungen>(),
                        ListDatum = new List<Datum>(),
                        Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                        iBelegungMin = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MIN"], "INT")),
                        iBelegungStd = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_STD"], "INT")),
                        iBelegungMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BELEGUNG_MAX"], "INT")),
                        iKinderMax = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDER_MAX"], "INT")),
                        sBezeichnung = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true, -1)),
                        sBeschreibung = Functions_Temp.Get_BeschreibungIbe(DataTable_Temp, i, Functions_Temp.Check_Eingaben(sSprache, true, -1)),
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
                        enumPreisArt = (EnumPreisArt)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PREISGESTALTUNG"], "INT"),
                        bHotlineV4Aktiv = bHotlineV4Aktiv
                    };
                    
                    //  HpVp-VerfŘgbarkeit holen, nur bei V3-Hotels
                    Get_Verpflegungen(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, Functions_Temp.Check_Eingaben(sSprache, true, -1));
                    
                    //  Datumsbereich fŘr jedes Zimmer anlegen
                    if (Anreise != DateTime.MinValue && Abreise != DateTime.MinValue)    //  bei AufruftagesŘbersicht nicht nŲtig
                    {
                        // Here Abreise is exclusive, because the departure day is not a night:
                        // Anreise 30 Dec 2023 and Abreise 2 Jan 2024 give slots for 30, 31 Dec and
                        // 1 Jan. The loop runs only when both dates differ from DateTime.MinValue.
                        for (DateTime DateTime_Temp = Anreise.Date; DateTime_Temp.Date <= Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                        {
                            // Each slot starts with empty price lists; Get_Verfuegbarkeit and
                            // Get_Preise find it again by its date.
                            ZimmerDatenbank_Temp1.ListDatum.Add(new Datum() { DateTime_Datum = DateTime_Temp, ListPreisKind = new List<PreisKind>(), ListPreisPerson = new List<PreisPerson>() });
                        }
                    }
                    
                    //  Verfg barkeit bzw. Preise holen
                    if (Anreise.Year != Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                    {
                        // The year split uses the last night, not Abreise: with Abreise 1 Jan 2024
                        // the last night is 31 Dec 2023, so the stay stays within one year and
                        // takes the single-call branch.
                        for (int j = Anreise.Year; j <= Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year; j++)
                        {
                            if (j == Anreise.Year)
                            {
                                // First year: from Anreise to 31 Dec of that year.
                                Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, Anreise, new DateTime(Anreise.Year, 12, 31));
                                Get_Preise(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, Anreise, new DateTime(Anreise.Year, 12, 31), List_Kinderpreisstufen);
                            }
                            else if (j == Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year)
                            {
                                // Last year: from 1 Jan up to and including the last night
                                // (Abreise minus one day), e.g. 1 Jan 2024 to 1 Jan 2024.
                                Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, new DateTime(Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year, 1, 1), Abreise.Subtract(new TimeSpan(1, 0, 0, 0)));
                                Get_Preise(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, new DateTime(Abreise.Subtract(new TimeSpan(1, 0, 0, 0)).Year, 1, 1), Abreise.Subtract(new TimeSpan(1, 0, 0, 0)), List_Kinderpreisstufen);
                            }
                            else
                            {
                                // A year fully inside the stay is read from 1 Jan to 31 Dec.
                                Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, new DateTime(j, 1, 1), new DateTime(j, 12, 31));
                                Get_Preise(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, new DateTime(j, 1, 1), new DateTime(j, 12, 31), List_Kinderpreisstufen);
                            }
                        }
                    }
                    else
                    {
                        // Same year for Anreise and last night: one range from Anreise to Abreise
                        // minus one day.
                        Get_Verfuegbarkeit(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, Anreise, Abreise.Subtract(new TimeSpan(1, 0, 0, 0)));
                        Get_Preise(ref ZimmerDatenbank_Temp1, ZimmerDatenbank_Temp1.Id, sHotelId, Anreise, Abreise.Subtract(new TimeSpan(1, 0, 0, 0)), List_Kinderpreisstufen);
                    }

                    //  Zimmer an Liste anfŘgen
                    ZimmerDatenbank_Temp.Add(ZimmerDatenbank_Temp1);
                }

                // One entry per category row returned by the query, each with its meal options,
                // date slots and the values the helpers found.
                return ZimmerDatenbank_Temp;
            }
            catch (Exception e)
            {
                // Logs with the hotel id and rethrows, so the caller still sees the original
                // exception.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// gibt die ZusŠtzlichen optional buchbaren Verpflegungen zu dem Zimmer zurŘck
        /// </summary>
        /// <param name="ZimmerDatenbank_Temp">gibt die aktuelle Kategorie mit</param>
        /// <param name="KategorieId">gibt die GUID der Kategorie mit</param>
        /// <param name="sHotelID">gibt die HotelId des aktuellen Hotels mit</param>
        /// <param name="sSprache">die im IBE gewŠhlte Sprache</param>
        private void Get_Verpflegungen(ref ZimmerDatenbank ZimmerDatenbank_Temp, Guid KategorieId, string sHotelID, string sSprache)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Meal options are loaded only when a room object exists, the hotel does not have
                // the V4 hotline active and the category id is not empty; otherwise the list set
                // at creation stays as it was.
                if (ZimmerDatenbank_Temp != null && !ZimmerDatenbank_Temp.bHotlineV4Aktiv && KategorieId != Guid.Empty)
                {
                    // Both category id columns of the view must match the category, and both
                    // active columns must equal true.ToString(), the text "True".
                    DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase(
                        "select * from VIEW_KATEGORIE_VERPFLEGUNG where KATEGORIE_VERPFLEGUNG_KATEGORIE_ID='"+ KategorieId.ToString() + "' and HPVPZUSCHLAEGE_KATEGORIE_KATEGORIE_ID='" + KategorieId.ToString() + "' " +
                        "and HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelID, true, -1) + "'" +
                        " and HPVPZUSCHLAEGE_KATEGORIE_AKTIV='" + true.ToString() + "' and KATEGORIE_VERPFLEGUNG_AKTIV='" + true.ToString() + "'");       //  Anlegbar=ja bzw. Aktiviert=ja

                    // Replaces the list, so calling this twice for one room does not double the
                    // entries.
                    ZimmerDatenbank_Temp.ListVerpflegungen = new List<Verpflegungen>();
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Each view row becomes one option; the name is picked for the given
                        // language, and TYP is cast straight to the surcharge type enum.
                        Verpflegungen Verpflegungen_Temp = new Verpflegungen()
                        {
                            Id = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["ID"], "GUID"),
                            sHotelId = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                            HpVpZuschlagId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["VERPFLEGUNG_ID"], "GUID"),
                            bAktiv = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["HPVPZUSCHLAEGE_KATEGORIE_AKTIV"], "BOOL")),
                            bPflicht = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["BUCHUNG_PFLICHT"], "BOOL")),
                            sMapping = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["MAPPING"], "STRING").ToString(),
                            sBezeichnung = Functions_Temp.Get_BezeichnungIbe(DataTable_Temp, i, sSprache),
                            enumZuschlagTyp = (IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TYP"], "INT")
                        };
                        // Rows are added in the order the view returns them, since the query has
                        // no ORDER BY.
                        ZimmerDatenbank_Temp.ListVerpflegungen.Add(Verpflegungen_Temp);
                    }
                }
            }
            catch (Exception e)
            {
                // Logs with the hotel id and rethrows; Get_ZimmerDatenbankliste logs the same
                // exception again.
                Functions_Temp.Write_ProtokollFehler(sHotelID, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// gibt die VerfŘgbarkeitsliste des Zimmers zurŘck
        /// </summary>
        /// <param name="ZimmerDatenbank_Temp">gibt das Zimmer mit</param>
        /// <param name="KategorieId">die ID der Kategorie</param>
        /// <param name="sHotelId">gibt die HotelId mit</param>
        private void Get_Verfuegbarkeit(ref ZimmerDatenbank ZimmerDatenbank_Temp, Guid KategorieId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // The column list names only the days needed: a range from day 364 to day 366 adds
                // TAG364, TAG365 and TAG366. The day numbers are padded to three digits so they
                // match the column names.
                string sTemp = "ID, HOTEL_ID, KATEGORIE_ID, JAHR";
                // Start and end must lie in the same year: the loop runs over day-of-year numbers,
                // and the query reads the JAHR of the start only. If the end's day of year is
                // smaller than the start's, no day columns are selected.
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sTemp += ", TAG" + i.ToString().PadLeft(3, '0');
                }
                // The JAHR filter takes the start date's year, so the row holds exactly the days
                // of this range.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sTemp + " from VERFUEGBARKEIT where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' " +
                    "and KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                // Every matching row is processed; if several rows exist for the same hotel,
                // category and year, the later row overwrites the values of the earlier one for
                // each day.
                if (DataTable_Temp != null)
                {
                    for (int j = 0; j < DataTable_Temp.Rows.Count; j++)
                    {
                        for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                        {
                            string sTag = "TAG" + i.ToString().PadLeft(3, '0');
                            // Day number i maps back to a date: for JAHR 2024 and i = 60, 1 Jan
                            // 2024 plus 59 days is 29 Feb 2024.
                            DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT")), 1, 1).AddDays(i - 1);
                            //  Nur auswerten, wenn das Jahr stimmt
                            if (DateTime_Temp.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT")))
                            {
                                // Only a date that already has a slot in ListDatum gets a value;
                                // days without a slot are read but dropped.
                                Datum Datum_Temp = ZimmerDatenbank_Temp.ListDatum.Where(o => o.DateTime_Datum.Date == DateTime_Temp.Date).FirstOrDefault();
                                if (Datum_Temp != null)
                                {
                                    // Sets the availability value of that date from the day
                                    // column, through the INT null check; a later matching row for
                                    // the same day replaces it.
                                    Datum_Temp.iVerfuegbarkeit = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j][sTag], "INT"));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs with the hotel id and rethrows to the public method, which logs it once
                // more.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// gibt die Preisliste des Zimmers zurŘck
        /// </summary>
        /// <param name="ZimmerDatenbank_Temp">gibt das Zimmer mit</param>
        /// <param name="KategorieId">die ID der Kategorie</param>
        /// <param name="sHotelId">gibt die HotelId mit</param>
        private void Get_Preise(ref ZimmerDatenbank ZimmerDatenbank_Temp, Guid KategorieId, string sHotelId, DateTime DateTime_Start, DateTime DateTime_Ende, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen)
        {
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                // Besides the day columns, the row kind (PREISTYP), the person count and the child
                // price level are needed to sort each row into person or child prices.
                string sTemp = "ID, HOTEL_ID, KATEGORIE_ID, PREISTYP, PERSONENANZAHL, KINDERPREISSTUFE_ID, JAHR";
                for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                {
                    sTemp += ", TAG" + i.ToString().PadLeft(3, '0');
                }
                // Same year rule as in Get_Verfuegbarkeit: the range must lie in one year, because
                // only the start year's rows are read.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sTemp + " " +
                  "from PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' " +
                  "AND KATEGORIE_ID='" + KategorieId.ToString() + "' and JAHR='" + DateTime_Start.Year.ToString() + "'");
                if (DataTable_Temp != null)
                {
                    for (int j = 0; j < DataTable_Temp.Rows.Count; j++)
                    {
                        for (int i = DateTime_Start.DayOfYear; i <= DateTime_Ende.DayOfYear; i++)
                        {
                            string sTag = "TAG" + i.ToString().PadLeft(3, '0');
                            // Same day-number-to-date mapping as for availability; a date falling
                            // outside JAHR is skipped by the check that follows.
                            DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT")), 1, 1).AddDays(i - 1);
                            //  Nur auswerten, wenn das Jahr stimmt
                            if (DateTime_Temp.Year == Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["JAHR"], "INT")))
                            {
                                // Prices are attached only to existing date slots, so days outside
                                // the requested range are ignored.
                                Datum Datum_Temp = ZimmerDatenbank_Temp.ListDatum.Where(o => o.DateTime_Datum.Date == DateTime_Temp.Date).FirstOrDefault();
                                if (Datum_Temp != null)
                                {
                                    //  Preis holen
                                    if (DataTable_Temp.Rows[j]["PREISTYP"] != System.DBNull.Value)
                                    {
                                        // A row whose PREISTYP is null adds nothing. A person-type
                                        // row adds one PreisPerson per day, so a day gets one
                                        // entry per person-count row, e.g. rows for 1 and 2
                                        // persons give two entries.
                                        if (Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["PREISTYP"], "INT")) == (int)Admin.Preise.Preise.EnumPreisTyp.Person)
                                        {
                                            Datum_Temp.ListPreisPerson.Add(new PreisPerson()
                                            {
                                                dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j][sTag], "DOUBLE")),
                                                iPersonenzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["PERSONENANZAHL"], "INT"))
                                            });
                                        }
                                        else if (List_Kinderpreisstufen != null)
                                        {
                                            // Any other PREISTYP is treated as a child price: the
                                            // row's KINDERPREISSTUFE_ID must match a level in the
                                            // given list. Without the list, or without a match,
                                            // the row adds nothing.
                                            IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufen_Temp = List_Kinderpreisstufen.Where(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j]["KINDERPREISSTUFE_ID"], "GUID")).FirstOrDefault();
                                            if (Kinderpreisstufen_Temp != null)
                                            {
                                                // Copies the age range of the matched level next to
                                                // the price, so a later reader needs no second
                                                // lookup to check a child's age.
                                                Datum_Temp.ListPreisKind.Add(new PreisKind()
                                                {
                                                    dPreis = Convert.ToDouble(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[j][sTag], "DOUBLE")),
                                                    KinderpreisstufeId = Kinderpreisstufen_Temp.Id,
                                                    iAlterVon = Kinderpreisstufen_Temp.iVon,
                                                    iAlterBis = Kinderpreisstufen_Temp.iBis
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logs with the hotel id and rethrows; the calling public method logs the same
                // exception again.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }

        #endregion
    }
}
