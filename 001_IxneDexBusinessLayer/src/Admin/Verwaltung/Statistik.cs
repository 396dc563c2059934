/*
 * Loads per-hotel booking statistics for one sales channel and two years, so that a current year
 * can be compared with an earlier one. Get_Statistik is the entry point. It turns the channel enum
 * into the SYSTEM text, and on a first call with both years at zero it fills in the currency, the
 * year pick lists and a default pair of years. It then reads twelve figures for each set year
 * through Get_StatistikDaten, each one a single column of the STATISTIK table chosen by Get_Spalte
 * from the selected month. The Statistik object passed in is filled in place and returned, and any
 * error is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.ComponentModel.DataAnnotations;
using System.Data;
using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Admin.Verwaltung
{
    #region Klassen

    #region Statistik
    /// <summary>
    /// Carries both the request (hotel, channel, months, years) and the results. Each figure exists
    /// twice: the plain name holds the year in iJahrAkt, and the Ver suffix holds the year in
    /// iJahrVer.
    /// </summary>
    public class Statistik
    {
        private string _HotelId;
        public string sHotelId { get { return _HotelId; } set { _HotelId = value; } }

        /// <summary>
        /// Set only by Get_Statistik during a first call, when both years are zero; later calls
        /// keep whatever the caller passes back.
        /// </summary>
        private Konfiguration.Allgemein.EnumWaehrung _Enum_Waehrung;
        public Konfiguration.Allgemein.EnumWaehrung enumWaehrung 
        {
            get { return _Enum_Waehrung; }
            set { _Enum_Waehrung = value; }
        }

        /// <summary>
        /// Selects the SYSTEM filter; Get_Statistik maps it to a fixed text before any query.
        /// </summary>
        private EnumSystem _EnumSystem;
        public EnumSystem enumSystem { get { return _EnumSystem; } set { _EnumSystem = value; } }

        /// <summary>
        /// Month for the current year's figures. Get_Spalte turns it into a column name, and Gesamt
        /// or any unmapped value selects the GESAMT column.
        /// </summary>
        private EnumMonat _EnumMonat_Akt;
        public EnumMonat EnumMonat_Akt { get { return _EnumMonat_Akt; } set { _EnumMonat_Akt = value; } }

        /// <summary>
        /// Month for the comparison year, chosen independently of EnumMonat_Akt, so figures for two
        /// different months can be set side by side.
        /// </summary>
        private EnumMonat _EnumMonat_Ver;
        public EnumMonat EnumMonat_Ver { get { return _EnumMonat_Ver; } set { _EnumMonat_Ver = value; } }

        /// <summary>
        /// Filled with every stored year for the hotel and channel, newest first. L_JVer receives
        /// the same Jahr instances, so both lists share their objects.
        /// </summary>
        private List<Jahr> _L_JAkt;
        public List<Jahr> L_JAkt { get { return _L_JAkt; } set { _L_JAkt = value; } }

        private List<Jahr> _L_JVer;
        public List<Jahr> L_JVer { get { return _L_JVer; } set { _L_JVer = value; } }

        /// <summary>
        /// Zero means no year is chosen. When both this and iJahrVer are zero, Get_Statistik sets
        /// this field to the newest stored year.
        /// </summary>
        private int _iJahrAkt;
        public int iJahrAkt { get { return _iJahrAkt; } set { _iJahrAkt = value; } }

        /// <summary>
        /// Receives the second-newest stored year on a first call. It stays zero when only one year
        /// exists, and then no comparison figures are loaded.
        /// </summary>
        private int _iJahrVer;
        public int iJahrVer { get { return _iJahrVer; } set { _iJahrVer = value; } }

        private double _dAnzBuch;
        public double dAnzBuch { get { return _dAnzBuch; } set { _dAnzBuch = value; } }

        private double _dAnzBuchVer;
        public double dAnzBuchVer { get { return _dAnzBuchVer; } set { _dAnzBuchVer = value; } }

        private double _dNaechteBuch;
        public double dNaechteBuch { get { return _dNaechteBuch; } set { _dNaechteBuch = value; } }

        private double _dNaechteBuchVer;
        public double dNaechteBuchVer { get { return _dNaechteBuchVer; } set { _dNaechteBuchVer = value; } }

        private double _dUmsBuch;
        /// <summary>
        /// N2 shows revenue with two decimals and group separators, in edit mode as well.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsBuch { get { return _dUmsBuch; } set { _dUmsBuch = value; } }

        private double _dUmsBuchVer;
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsBuchVer { get { return _dUmsBuchVer; } set { _dUmsBuchVer = value; } }

        private double _dAnzArr;
        public double dAnzArr { get { return _dAnzArr; } set { _dAnzArr = value; } }

        private double _dAnzArrVer;
        public double dAnzArrVer { get { return _dAnzArrVer; } set { _dAnzArrVer = value; } }

        private double _dNaechteArr;
        public double dNaechteArr { get { return _dNaechteArr; } set { _dNaechteArr = value; } }

        private double _dNaechteArrVer;
        public double dNaechteArrVer { get { return _dNaechteArrVer; } set { _dNaechteArrVer = value; } }

        private double _dUmsArr;
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsArr { get { return _dUmsArr; } set { _dUmsArr = value; } }

        private double _dUmsArrVer;
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsArrVer { get { return _dUmsArrVer; } set { _dUmsArrVer = value; } }

        private double _dUmsStorno;
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsStorno { get { return _dUmsStorno; } set { _dUmsStorno = value; } }

        private double _dUmsStornoVer;
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsStornoVer { get { return _dUmsStornoVer; } set { _dUmsStornoVer = value; } }

        private double _dAnzStorno;
        public double dAnzStorno { get { return _dAnzStorno; } set { _dAnzStorno = value; } }

        private double _dAnzStornoVer;
        public double dAnzStornoVer { get { return _dAnzStornoVer; } set { _dAnzStornoVer = value; } }

        private double _dNaechteStorno;
        public double dNaechteStorno { get { return _dNaechteStorno; } set { _dNaechteStorno = value; } }

        private double _dNaechteStornoVer;
        public double dNaechteStornoVer { get { return _dNaechteStornoVer; } set { _dNaechteStornoVer = value; } }
        
       

        /// <summary>
        /// The totals are read from their own TYP rows in STATISTIK; they are not computed by
        /// adding the arrangement, booking and cancellation fields.
        /// </summary>
        private double _dAnzGes;
        public double dAnzGes { get { return _dAnzGes; } set { _dAnzGes = value; } }

        private double _dAnzGesVer;
        public double dAnzGesVer { get { return _dAnzGesVer; } set { _dAnzGesVer = value; } }

        private double _dNaechteGes;
        public double dNaechteGes { get { return _dNaechteGes; } set { _dNaechteGes = value; } }

        private double _dNaechteGesVer;
        public double dNaechteGesVer { get { return _dNaechteGesVer; } set { _dNaechteGesVer = value; } }

        private double _dUmsGes;
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsGes { get { return _dUmsGes; } set { _dUmsGes = value; } }

        private double _dUmsGesVer;
        [DisplayFormat(DataFormatString = "{0:N2}", ApplyFormatInEditMode = true)]
        public double dUmsGesVer { get { return _dUmsGesVer; } set { _dUmsGesVer = value; } }

        private int _iIbeDeutsch;
        public int iIbeDeutsch { get { return _iIbeDeutsch; } set { _iIbeDeutsch = value; } }
        private int _iIbeEnglisch;
        public int iIbeEnglisch { get { return _iIbeEnglisch; } set { _iIbeEnglisch = value; } }
        private int _iIbeFranzoesisch;
        public int iIbeFranzoesisch { get { return _iIbeFranzoesisch; } set { _iIbeFranzoesisch = value; } }
        private int _iIbeItalienisch;
        public int iIbeItalienisch { get { return _iIbeItalienisch; } set { _iIbeItalienisch = value; } }
        private int _iIbeNiederlaendisch;
        public int iIbeNiederlaendisch { get { return _iIbeNiederlaendisch; } set { _iIbeNiederlaendisch = value; } }
        private int _iIbePolnisch;
        public int iIbePolnisch { get { return _iIbePolnisch; } set { _iIbePolnisch = value; } }
        private int _iIbeSpanisch;
        public int iIbeSpanisch { get { return _iIbeSpanisch; } set { _iIbeSpanisch = value; } }
        private int _iIbeDaenisch;
        public int iIbeDaenisch { get { return _iIbeDaenisch; } set { _iIbeDaenisch = value; } }
        private int _iIbeSonstige;
        public int iIbeSonstige { get { return _iIbeSonstige; } set { _iIbeSonstige = value; } }

        #region Konstruktoren
        #endregion
    }
    #endregion

    #region Jahr
    /// <summary>
    /// Wraps one year so that it can be listed in L_JAkt and L_JVer.
    /// </summary>
    public class Jahr
    {
        private Int32 _Jahr;
        public Int32 iJahr { get { return _Jahr; } set { _Jahr = value; } }

        #region Konstruktoren
        #endregion
    }
    #endregion

    #endregion

    #region Funktionen

    #region StatistikFunctions
    /// <summary>
    /// Keeps no state of its own; each method creates its own Functions and SqlFunctions helpers.
    /// </summary>
    public class StatistikFunctions
    {
        #region Konstruktoren
        public StatistikFunctions() { }
        #endregion

        #region Get Daten

        /// <summary>
        /// Fills Statistik_Temp in place and returns that same instance; the caller must set
        /// sHotelId and enumSystem. A nonzero value in either year skips year discovery, so the
        /// currency and the year lists are then left as passed in.
        /// </summary>
        public Statistik Get_Statistik(Statistik Statistik_Temp)
        {
            Functions Functions_Global = new Functions();

            SqlFunctions SqlFunctions_Global = new SqlFunctions();

            try
            {
                string sSystem = "";

                // The channel string must match the SYSTEM values stored in STATISTIK exactly,
                // including case; unknown channels fall back to the same value as IxneDex.
                switch (Statistik_Temp.enumSystem)
                {
                    case EnumSystem.IxneDex:
                        sSystem = "ixnedex";
                        break;

                    case EnumSystem.Booking:
                        sSystem = "Booking";
                        break;

                    case EnumSystem.Hrs:
                        sSystem = "Hrs";
                        break;

                    case EnumSystem.Expedia:
                        sSystem = "Expedia";
                        break;

                    case EnumSystem.Lanlavik:
                        sSystem = "Lanlavik";
                        break;

                    case EnumSystem.Google:
                        sSystem = "Google";
                        break;

                    case EnumSystem.Kurzmalweg:
                        sSystem = "Kurzmalweg";
                        break;

                    case EnumSystem.Kurzurlaub:
                        sSystem = "Kurzurlaub";
                        break;

                    case EnumSystem.Seekda:
                        sSystem = "Seekda";
                        break;

                    case EnumSystem.Travelseller:
                        sSystem = "Travelseller";
                        break;

                    case EnumSystem.Feratel:
                        sSystem = "Feratel";
                        break;

                    case EnumSystem.Tomas:
                        sSystem = "Tomas";
                        break;

                    default:
                        sSystem = "ixnedex";
                        break;
                }

                // First-call path: both years at zero means nothing is selected yet, so defaults
                // are taken from the data. If only one year is nonzero, this block is skipped and
                // the other year stays zero.
                if (Statistik_Temp.iJahrAkt == 0 && Statistik_Temp.iJahrVer == 0)
                {
                    Konfiguration.AllgemeinFunctions Allgemein_ = new Konfiguration.AllgemeinFunctions();

                    IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung_Temp = Allgemein_.Get_Waehrung(Statistik_Temp.sHotelId);

                    Statistik_Temp.L_JAkt = new List<Jahr>();
                    Statistik_Temp.L_JVer = new List<Jahr>();

                    // The currency comes from the hotel's general configuration, not from
                    // STATISTIK.
                    Statistik_Temp.enumWaehrung = enumWaehrung_Temp;

                    // Lists each stored year once for this channel and hotel, newest first.
                    // sSystem is one of the switch literals, and the hotel id passes through
                    // Check_Eingaben before it is joined into the SQL text.
                    DataTable dtDaten = SqlFunctions_Global.Get_DataFromDatabase("select JAHR from STATISTIK where SYSTEM='" + sSystem + "' and HOTEL_ID='" + Functions_Global.Check_Eingaben(Statistik_Temp.sHotelId, true, -1) + "' group by JAHR order by JAHR desc");

                    for (int i = 0; i < dtDaten.Rows.Count; i++)
                    {
                        // One Jahr object per row; the same instance is added to both lists below.
                        Jahr Jahr_ = new Jahr { iJahr = Convert.ToInt32(Functions_Global.Check_NullValues(dtDaten.Rows[i]["JAHR"], "INT")) };

                        Statistik_Temp.L_JAkt.Add(Jahr_);
                        Statistik_Temp.L_JVer.Add(Jahr_);

                        // Descending order makes row 0 the newest year and row 1 the next. For
                        // stored years A > B > C, iJahrAkt becomes A and iJahrVer becomes B, while
                        // C is only offered in the lists. With no rows, both stay zero and neither
                        // block below runs.
                        if (i == 0)
                        {
                            Statistik_Temp.iJahrAkt = Convert.ToInt32(Functions_Global.Check_NullValues(dtDaten.Rows[i]["JAHR"], "INT"));
                        }
                        else if (i == 1)
                        {
                            Statistik_Temp.iJahrVer = Convert.ToInt32(Functions_Global.Check_NullValues(dtDaten.Rows[i]["JAHR"], "INT"));
                        }
                    }
                }

                // Twelve separate queries follow, one per TYP, covering counts, nights and revenue
                // for arrangements, bookings, totals and cancellations. Each reads the same month
                // column for the same year. When iJahrAkt is zero, these fields keep their
                // incoming values.
                if (Statistik_Temp.iJahrAkt > 0)
                {
                    string sMonat = Get_Spalte(Statistik_Temp.EnumMonat_Akt, Statistik_Temp.sHotelId);

                    // TYP names follow the pattern measure_category, and the same twelve names are
                    // reused for the comparison year.
                    Statistik_Temp.dAnzArr = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_ARRANGEMENT", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dNaechteArr = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_ARRANGEMENT", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dUmsArr = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_ARRANGEMENT", Statistik_Temp.iJahrAkt, sMonat, sSystem);

                    Statistik_Temp.dAnzBuch = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_BUCHUNG", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dNaechteBuch = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_BUCHUNG", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dUmsBuch = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_BUCHUNG", Statistik_Temp.iJahrAkt, sMonat, sSystem);

                    Statistik_Temp.dAnzGes = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_GESAMT", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dNaechteGes = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_GESAMT", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dUmsGes = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_GESAMT", Statistik_Temp.iJahrAkt, sMonat, sSystem);

                    Statistik_Temp.dAnzStorno = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_STORNO", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dNaechteStorno = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_STORNO", Statistik_Temp.iJahrAkt, sMonat, sSystem);
                    Statistik_Temp.dUmsStorno = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_STORNO", Statistik_Temp.iJahrAkt, sMonat, sSystem);

                }

                // The same twelve lookups for the comparison year, using its own month column from
                // EnumMonat_Ver. They are skipped when no second year is known, which leaves the
                // Ver fields unchanged.
                if (Statistik_Temp.iJahrVer > 0)
                {
                    string sMonat = Get_Spalte(Statistik_Temp.EnumMonat_Ver, Statistik_Temp.sHotelId);

                    Statistik_Temp.dAnzArrVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_ARRANGEMENT", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dNaechteArrVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_ARRANGEMENT", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dUmsArrVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_ARRANGEMENT", Statistik_Temp.iJahrVer, sMonat, sSystem);

                    Statistik_Temp.dAnzBuchVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_BUCHUNG", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dNaechteBuchVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_BUCHUNG", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dUmsBuchVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_BUCHUNG", Statistik_Temp.iJahrVer, sMonat, sSystem);

                    Statistik_Temp.dAnzGesVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_GESAMT", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dNaechteGesVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_GESAMT", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dUmsGesVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_GESAMT", Statistik_Temp.iJahrVer, sMonat, sSystem);

                    Statistik_Temp.dAnzStornoVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "ANZAHL_STORNO", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dNaechteStornoVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "NAECHTE_STORNO", Statistik_Temp.iJahrVer, sMonat, sSystem);
                    Statistik_Temp.dUmsStornoVer = Get_StatistikDaten(Statistik_Temp.sHotelId, "UMSATZ_STORNO", Statistik_Temp.iJahrVer, sMonat, sSystem);

                }
                return Statistik_Temp;
            }
            catch (Exception ex)
            {
                // Logs the hotel id, layer tag, class and method name, message and stack trace,
                // then rethrows with a bare throw so that the caller sees the original stack
                // trace.
                Functions_Global.Write_ProtokollFehler(Statistik_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns one figure: the value of column sSpalte in the STATISTIK row that matches
        /// channel, hotel, year and TYP. sSpalte is inserted into the SQL as a column name, so it
        /// must be one of the names Get_Spalte returns.
        /// </summary>
        private double Get_StatistikDaten(string sHotelId, string sTyp, int iJahr, string sSpalte, string sSystem)
        {
            Functions Functions_Global = new Functions();

            SqlFunctions SqlFunctions_Global = new SqlFunctions();
            try
            {
                // Stays 0 when no row matches, so a missing statistic reads as zero instead of
                // raising an error.
                double dReturn = 0;

                // JAHR is compared as quoted text built from the integer year.
                DataTable dtDaten = SqlFunctions_Global.Get_DataFromDatabase("select " + sSpalte + " from STATISTIK where SYSTEM='" + sSystem + "' and HOTEL_ID='" + Functions_Global.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + iJahr.ToString() + "' and TYP='" + Functions_Global.Check_Eingaben(sTyp, true, -1) + "'");

                // If several rows match, each one overwrites dReturn and the last row read wins.
                // The query has no ORDER BY, so the database decides which row that is.
                for (int i = 0; i < dtDaten.Rows.Count; i++)
                {
                    // The cell is looked up by the same column name used in the SELECT and passed
                    // through Check_NullValues with DOUBLE before conversion.
                    dReturn = Convert.ToDouble(Functions_Global.Check_NullValues(dtDaten.Rows[i][sSpalte], "DOUBLE"));
                }

                return dReturn;
            }
            catch (Exception ex)
            {
                Functions_Global.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Maps the month choice to a STATISTIK column name, with Gesamt selecting the whole-year
        /// column. For example, EnumMonat.Maerz gives MAERZ, so Get_StatistikDaten selects the
        /// MAERZ column.
        /// </summary>
        private string Get_Spalte(EnumMonat EnumMonat_Temp, string sHotelId)
        {
            Functions Functions_Global = new Functions();

            try
            {
                switch (EnumMonat_Temp)
                {
                    case EnumMonat.Gesamt:
                        return "GESAMT";
                    case EnumMonat.Januar:
                        return "JANUAR";
                    case EnumMonat.Februar:
                        return "FEBRUAR";
                    case EnumMonat.Maerz:
                        return "MAERZ";
                    case EnumMonat.April:
                        return "APRIL";
                    case EnumMonat.Mai:
                        return "MAI";
                    case EnumMonat.Juni:
                        return "JUNI";
                    case EnumMonat.Juli:
                        return "JULI";
                    case EnumMonat.August:
                        return "AUGUST";
                    case EnumMonat.September:
                        return "SEPTEMBER";
                    case EnumMonat.Oktober:
                        return "OKTOBER";
                    case EnumMonat.November:
                        return "NOVEMBER";
                    case EnumMonat.Dezember:
                        return "DEZEMBER";
                    // Any enum value without its own case, such as an integer cast to EnumMonat,
                    // falls back to the whole-year column.
                    default:
                        return "GESAMT";
                }
            }
            catch (Exception ex)
            {
                Functions_Global.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        #endregion
    }
    #endregion

    #endregion
}
