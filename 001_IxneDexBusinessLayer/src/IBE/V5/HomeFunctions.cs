/*
 * Builds the start page state of the booking engine for one hotel: Get_Home fills the passed IBE
 * object from the hotel's general configuration, child price levels, interface licences and the
 * KATEGORIE table, and returns it. It settles the arrival and departure dates against the earliest
 * bookable date and shifts the calendar start. It applies an arrangement picked by id, then
 * rebuilds the list of bookable rooms while keeping room entries already posted by the client.
 * Get_Tracking and Check_BuchungscodeSichtbar add tracking keys and the booking-code flag.
 * Get_AnzahlZimmerMax turns the configured room setting into the number of room slots.
 */
using System;
using System.Data;

namespace IxneDex.BusinessLayer.IBE.V5
{
    /// <summary>
    /// Stateless helper: every method creates its own function and database objects, so an instance
    /// holds no data between calls.
    /// </summary>
    public class HomeFunctions
    {
        public HomeFunctions()
        {
        }

        /// <summary>
        /// Returns the same IBE instance it was given, unless the arrangement lookup hands back a
        /// different one, with step, dates, occupancy limits, hotel data, display settings and
        /// rooms reset for the start page. sKategorieId narrows the occupancy queries to one
        /// category, sArrangementId can preset nights, dates and adult limits, and noArrangement is
        /// stored unchanged. Any exception is written to the error log with the hotel id and then
        /// rethrown, so callers still see the original failure.
        /// </summary>
        public IBE Get_Home(IBE IBE_Temp, string sUser, string sAnreise, string sAbreise, string sKategorieId, string sArrangementId, bool noArrangement)
        {
            Functions iBECommonFunctions = new Functions();

            Database.SqlFunctions sqlFunctions = new Database.SqlFunctions();

            try
            {  
                // Fallback adult count for new room slots, used when KATEGORIE returns no
                // BELEGUNG_MIN row and no arrangement is applied.
                int iBelegungMin = 2;

                iBECommonFunctions.Check_Sprache(IBE_Temp.sSprache);
                iBECommonFunctions.Write_StatistikIbeSprache(IBE_Temp.sSprache, IBE_Temp.sHotelId, "ixnedex");

                // Konfigurations-Daten holen
                Admin.Konfiguration.AllgemeinFunctions hotelKonfigurationAllgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.KinderpreisstufenFunctions hotelKonfigurationKinderpreisstufenFunctions = new Admin.Konfiguration.KinderpreisstufenFunctions();
                Konfiguration.ArrangementFunctions hotelKonfigurationArrangementFunctions = new Konfiguration.ArrangementFunctions();

                Admin.Konfiguration.Allgemein hotelKonfigurationAllgemein = hotelKonfigurationAllgemeinFunctions.Get_Allgemein(IBE_Temp.sHotelId);
                System.Collections.Generic.List<Admin.Konfiguration.Kinderpreisstufen> list_Kinderpreisstufen = hotelKonfigurationKinderpreisstufenFunctions.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);

                // Schnittstellen-Liste holen
                Admin.MasterLogin.Lizenz schnittstellen = iBECommonFunctions.Get_AktiveSchnittstellen(IBE_Temp.sHotelId);

                // Frühestes Buchungsdatum ermitteln
                DateTime dateTime_Kalender = iBECommonFunctions.Check_Vorausbuchungsfrist(hotelKonfigurationAllgemein, IBE_Temp.sHotelId);

                // Rooms posted with the request are kept here before the IBE list is replaced. The
                // room loop at the end copies them back by index.
                System.Collections.Generic.List<BuchbareZimmer> list_BuchbareZimmer_Temp = new System.Collections.Generic.List<BuchbareZimmer>();
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    list_BuchbareZimmer_Temp = IBE_Temp.List_BuchbareZimmer;
                }
                // Starts an empty room list so the loop below can rebuild it with exactly
                // iAnzahlZimmerMax entries.
                IBE_Temp.List_BuchbareZimmer = new System.Collections.Generic.List<BuchbareZimmer>();

                string sFilter = "";
                if (!string.IsNullOrWhiteSpace(sKategorieId))
                {
                    // Single quotes are doubled before the id goes into SQL text. The filter only
                    // reaches the three KATEGORIE queries, not the KINDERPREISSTUFEN query.
                    sFilter = " and ID='" + sKategorieId.Replace("'", "''") + "' ";
                    IBE_Temp.sKategorieId = sKategorieId;
                }

                // Kalender zwei Wochen vor der Anreise beginnen lassen, auf den Montag der Woche
                if (!string.IsNullOrWhiteSpace(sAnreise) && !string.IsNullOrWhiteSpace(sAbreise))
                {
                    // The two-week lead only counts if it falls after the earliest bookable date.
                    // Otherwise the calendar keeps that earliest date and is not moved to a
                    // Monday.
                    DateTime dateTime_KalenderStart = Convert.ToDateTime(sAnreise).AddDays(-14);
                    if (dateTime_KalenderStart > dateTime_Kalender)
                    {
                        dateTime_Kalender = dateTime_KalenderStart;
                        // Moves the start back to the Monday of its week. Monday has no case and
                        // stays unchanged. Example: an arrival on a Thursday gives a start
                        // fourteen days earlier, also a Thursday, and the -3 step moves it to that
                        // week's Monday.
                        switch (dateTime_Kalender.DayOfWeek)
                        {
                            case DayOfWeek.Sunday:
                                dateTime_Kalender = dateTime_Kalender.AddDays(-6);
                                break;
                            case DayOfWeek.Tuesday:
                                dateTime_Kalender = dateTime_Kalender.AddDays(-1);
                                break;
                            case DayOfWeek.Wednesday:
                                dateTime_Kalender = dateTime_Kalender.AddDays(-2);
                                break;
                            case DayOfWeek.Thursday:
                                dateTime_Kalender = dateTime_Kalender.AddDays(-3);
                                break;
                            case DayOfWeek.Friday:
                                dateTime_Kalender = dateTime_Kalender.AddDays(-4);
                                break;
                            case DayOfWeek.Saturday:
                                dateTime_Kalender = dateTime_Kalender.AddDays(-5);
                                break;
                        }
                    }
                }

                // A missing or invalid arrival defaults to the calendar start, and a missing or
                // invalid departure defaults to one night after the arrival. Because of this,
                // sAnreise and sAbreise are never empty from here on.
                if (string.IsNullOrWhiteSpace(sAnreise) || !iBECommonFunctions.Check_Datum(sAnreise))
                {
                    sAnreise = dateTime_Kalender.ToString("dd.MM.yyyy");
                }
                if (string.IsNullOrWhiteSpace(sAbreise) || !iBECommonFunctions.Check_Datum(sAbreise))
                {
                    sAbreise = Convert.ToDateTime(sAnreise).AddDays(1).ToString("dd.MM.yyyy");
                }
                // An arrival before the earliest bookable date is moved forward and the stay
                // length is kept. Example: a 3-night stay that starts too early becomes calendar
                // date to calendar date plus 3 days.
                if (Convert.ToDateTime(sAnreise) < dateTime_Kalender)
                {
                    int iAnzahlTage = Convert.ToDateTime(sAbreise).Subtract(Convert.ToDateTime(sAnreise)).Days;
                    sAnreise = dateTime_Kalender.ToString("dd.MM.yyyy");
                    sAbreise = dateTime_Kalender.AddDays(iAnzahlTage).ToString("dd.MM.yyyy");
                }

                // Each query returns at most one row: the lowest minimum occupancy, the highest
                // maximum occupancy, the highest extra-child count and the highest child price
                // level age across the hotel's categories.
                DataTable dataTable = sqlFunctions.Get_DataFromDatabase("select top 1 BELEGUNG_MIN from " +
                                                                        "KATEGORIE where " +
                                                                        "HOTEL_ID='" + iBECommonFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' " +
                                                                        sFilter + 
                                                                        " order by BELEGUNG_MIN");
                DataTable dataTable1 = sqlFunctions.Get_DataFromDatabase("select top 1 BELEGUNG_MAX from " +
                                                                     "KATEGORIE where " +
                                                                     "HOTEL_ID='" + iBECommonFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' " +
                                                                     sFilter +
                                                                     " order by BELEGUNG_MAX desc");
                DataTable dataTable2 = sqlFunctions.Get_DataFromDatabase("select top 1 KINDER_MAX from " +
                                                                     "KATEGORIE where " +
                                                                     "HOTEL_ID='" + iBECommonFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' " +
                                                                     sFilter +
                                                                     " order by KINDER_MAX desc");
                DataTable dataTable3 = sqlFunctions.Get_DataFromDatabase("select top 1 KINDERPREISSTUFE_BIS from " +
                                                                     "KINDERPREISSTUFEN where " +
                                                                     "HOTEL_ID='" + iBECommonFunctions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "'  " + 
                                                                     "order by KINDERPREISSTUFE_BIS desc");

                // Each loop runs at most once because of "top 1". With no row, the IBE field keeps
                // the value it came in with, and iBelegungMin stays at 2.
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    IBE_Temp.iAnzahlErwachseneMin = Convert.ToInt32(dataTable.Rows[i]["BELEGUNG_MIN"]);
                    iBelegungMin = IBE_Temp.iAnzahlErwachseneMin;
                }

                for (int i = 0; i < dataTable1.Rows.Count; i++)
                {
                    IBE_Temp.iAnzahlErwachseneMax = Convert.ToInt32(dataTable1.Rows[i]["BELEGUNG_MAX"]);
                }

                for (int i = 0; i < dataTable2.Rows.Count; i++)
                {
                    IBE_Temp.iAnzahlKinderZusaetzlichMax = Convert.ToInt32(dataTable2.Rows[i]["KINDER_MAX"]);
                }

                for (int i = 0; i < dataTable3.Rows.Count; i++)
                {
                    IBE_Temp.iMaxAlterKind = Convert.ToInt32(dataTable3.Rows[i]["KINDERPREISSTUFE_BIS"]);
                }
                
                IBE_Temp.bNoArrangement = noArrangement;
                // Also sets how many room slots the loop at the end creates.
                IBE_Temp.iAnzahlZimmerMax = Get_AnzahlZimmerMax(hotelKonfigurationAllgemein.enumZimmer);
                IBE_Temp.sHotelname = hotelKonfigurationAllgemein.sHotelname;

                IBE_Temp.sStrasse = hotelKonfigurationAllgemein.sStrasse;
                IBE_Temp.sPlzOrt = hotelKonfigurationAllgemein.sPlz + " " + hotelKonfigurationAllgemein.sOrt;
                IBE_Temp.sTelefon = hotelKonfigurationAllgemein.sTelefon;
                IBE_Temp.sEmail = hotelKonfigurationAllgemein.sEmail1;
                IBE_Temp.sHomepage = hotelKonfigurationAllgemein.sHomepage;
                IBE_Temp.enumHotelLand = hotelKonfigurationAllgemein.enumLand;
                IBE_Temp.sDomain = hotelKonfigurationAllgemein.sHomepage.Replace("https://", "").Replace("http://", "").Replace("www.", "");
                IBE_Temp.bArrSB = hotelKonfigurationAllgemein.bArrangements;
                IBE_Temp.bStornoSB = hotelKonfigurationAllgemein.bStornierung;
                IBE_Temp.sLinkAgb = hotelKonfigurationAllgemein.sLinkAgb;
                IBE_Temp.sLinkBuchBed = hotelKonfigurationAllgemein.sLinkBuchBed;
                IBE_Temp.sLinkDatenschutz = hotelKonfigurationAllgemein.sLinkDatenschutz;
                IBE_Temp.sLinkInfoblatt = hotelKonfigurationAllgemein.sLinkInfoblatt;
                IBE_Temp.sLinkStornoBed = hotelKonfigurationAllgemein.sLinkStornobed;
                IBE_Temp.enumWaehrung = hotelKonfigurationAllgemein.enumWaehrung;
                IBE_Temp.bKorrektur = false;
                // sUser has to be set before the Get_Tracking call below, because the licence
                // lookup there reads IBE_Temp.sUser.
                IBE_Temp.sUser = sUser;
                // Default stay of one night. An applied arrangement overwrites it with the
                // arrangement's night count.
                IBE_Temp.iAnzahlNaechte = 1;
                IBE_Temp.enumBestellerLand = hotelKonfigurationAllgemein.enumLand;
                IBE_Temp.enumRechnungLand = hotelKonfigurationAllgemein.enumLand;

                // Tracking aktivierbar, falls Lizenz vorhanden
                Get_Tracking(ref IBE_Temp);

                // True when the hotel has at least one bonus or company discount entry (see
                // Check_BuchungscodeSichtbar).
                IBE_Temp.bBuchCodeSB = Check_BuchungscodeSichtbar(IBE_Temp.sHotelId);
                IBE_Temp.bLizenzGarantie = iBECommonFunctions.Check_Lizenz(IBE_Temp.sHotelId, "KREDITKARTEN");
                IBE_Temp.bKindSB = false;
                // May later be overwritten with the arrangement's arrival date, so that the
                // calendar opens on it.
                IBE_Temp.DateTime_Kalender = dateTime_Kalender;
                IBE_Temp.enumDesign = hotelKonfigurationAllgemein.enumDesign;
                IBE_Temp.iSchritt = 1;
                IBE_Temp.sLogo = hotelKonfigurationAllgemein.sLogoDateiname;
                IBE_Temp.sHotelbild = hotelKonfigurationAllgemein.sHotelbildDateiname;
                IBE_Temp.enumSchritt = EnumIbeSchritt.Home;
                IBE_Temp.sBuchungsCode = "";
                IBE_Temp.enumReihenfolgeBuchungsvorgang = hotelKonfigurationAllgemein.enumReihenfolgeBuchungsvorgang;
                IBE_Temp.sDesign = hotelKonfigurationAllgemein.sDesignV5;
                IBE_Temp.bAngebotdetailsImmerAnzeigen = hotelKonfigurationAllgemein.bAngebotdetailsImmerAnzeigen;
                IBE_Temp.bWetterAusblenden = hotelKonfigurationAllgemein.bWetterAusblenden;
                IBE_Temp.bBezeichnungPersonen = hotelKonfigurationAllgemein.bBezeichnungPersonen;

                IBE_Temp.sHauptbild = "HauptbildIBE/" + hotelKonfigurationAllgemein.sHauptbildIBEDateiname;
                IBE_Temp.sResponsivesBild = "ResponsivesBildIBE/" + hotelKonfigurationAllgemein.sResponsivesBildIBEDateiname;

                IBE_Temp.sPreisInfo = hotelKonfigurationAllgemein.sPreisInfoEnglisch;
                // The comparison ignores case, so "de", "DE-AT" and the like select the German
                // price text. Any other or null language keeps the English text.
                if (IBE_Temp.sSprache != null && IBE_Temp.sSprache.ToUpper().StartsWith("DE"))
                {
                    IBE_Temp.sPreisInfo = hotelKonfigurationAllgemein.sPreisInfoDeutsch;
                }


                // Falls noch kein Bild hochgeladen wurde, wird das erste Bild aus dem Hotelbild-Verzeichnis entnommen.
                if (string.IsNullOrWhiteSpace(hotelKonfigurationAllgemein.sHauptbildIBEDateiname))
                {
                    // The same fallback image path is used for both the main and the responsive
                    // image when no dedicated file name is configured.
                    IBE_Temp.sHauptbild = "Hotelbild/" + IBE_Temp.sHotelbild;
                }

                if (string.IsNullOrWhiteSpace(hotelKonfigurationAllgemein.sResponsivesBildIBEDateiname))
                {
                    IBE_Temp.sResponsivesBild = "Hotelbild/" + IBE_Temp.sHotelbild;
                }

                // Any currency value without its own case shows the euro sign.
                switch (IBE_Temp.enumWaehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        IBE_Temp.sWaehrungSymbol = "€";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        IBE_Temp.sWaehrungSymbol = "$";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        IBE_Temp.sWaehrungSymbol = "£";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        IBE_Temp.sWaehrungSymbol = "CHF";
                        break;
                    default:
                        IBE_Temp.sWaehrungSymbol = "€";
                        break;
                }

                if (!string.IsNullOrWhiteSpace(hotelKonfigurationAllgemein.sGpsDaten))
                {
                    if (!hotelKonfigurationAllgemein.sGpsDaten.Replace("\"", "").Contains(","))
                    {
                        string[] sLatLong = hotelKonfigurationAllgemein.sGpsDaten.Split('.');
                        if (sLatLong.Length >= 4)
                        {
                            IBE_Temp.sLatitude = sLatLong[0] + "." + sLatLong[1];
                            IBE_Temp.sLongitude = sLatLong[2] + "." + sLatLong[3];
                        }
                    }

                    // A comma at position 0 is not treated as a separator. In that case no values
                    // are set from this branch.
                    if (hotelKonfigurationAllgemein.sGpsDaten.IndexOf(',') > 0)
                    {
                        IBE_Temp.sLatitude = hotelKonfigurationAllgemein.sGpsDaten.Substring(0, hotelKonfigurationAllgemein.sGpsDaten.IndexOf(','));
                        IBE_Temp.sLongitude = hotelKonfigurationAllgemein.sGpsDaten.Substring(hotelKonfigurationAllgemein.sGpsDaten.IndexOf(',') + 1).Trim();
                    }
                }

                // "Blau" is the design used when no design is configured.
                if (string.IsNullOrWhiteSpace(hotelKonfigurationAllgemein.sDesignV5))
                {
                    IBE_Temp.sDesign = "Blau";
                }

                // Both strings are always filled by now, so these assignments always run. An
                // applied arrangement can still overwrite both dates below.
                if (!string.IsNullOrWhiteSpace(sAbreise))
                {
                    IBE_Temp.Abreise = Convert.ToDateTime(sAbreise);
                }
                if (!string.IsNullOrWhiteSpace(sAnreise))
                {
                    IBE_Temp.Anreise = Convert.ToDateTime(sAnreise);
                }

                // Without an interface licence record, bVoucher and the Adyen flags keep the
                // values they came in with.
                if (schnittstellen != null)
                {
                    IBE_Temp.bVoucher = schnittstellen.bVoucher;
                }

                // Adyen-Angaben laden
                if (schnittstellen != null && IBE_Temp.bNurAnfrage == false && schnittstellen.bAdyen)
                {
                    // Adyen settings are read only for full bookings, not for inquiry-only
                    // requests. The first row decides whether Adyen is active and whether payment
                    // is required.
                    DataTable dataTableAdyen = iBECommonFunctions.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_ADYEN", "");
                    if (dataTableAdyen != null && dataTableAdyen.Rows.Count > 0)
                    {
                        IBE_Temp.bAdyenAktiv = Convert.ToBoolean(iBECommonFunctions.Check_NullValues(dataTableAdyen.Rows[0]["AKTIV"], "BOOL").ToString());
                        IBE_Temp.bZahlungPflicht = Convert.ToBoolean(iBECommonFunctions.Check_NullValues(dataTableAdyen.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                    }
                }

                // prüfe ob ein Arrangement-Id im Url ist
                if (!string.IsNullOrWhiteSpace(sArrangementId))
                {
                    IBE_Temp.sArrangementId = sArrangementId;
                    // The lookup returns an IBE object that replaces IBE_Temp from here on. The id
                    // is cleared when the returned list is null or empty, and the block at the
                    // next check then does nothing.
                    IBE_Temp = hotelKonfigurationArrangementFunctions.Get_VerfuegbareArrangementListe(IBE_Temp, "", sArrangementId);
                    // wenn nicht gefunden, sArrangementId = ""
                    if (IBE_Temp.List_Arrangement != null)
                    {
                        if (IBE_Temp.List_Arrangement.Count > 0)
                        {
                            // Only the first list entry supplies the mapping. The block below
                            // looks up the arrangement again by id.
                            IBE_Temp.sArrangementMapping = IBE_Temp.List_Arrangement[0].sMapping;
                        }
                        else
                        {
                            IBE_Temp.sArrangementId = "";
                        }
                    }
                    else
                    {
                        IBE_Temp.sArrangementId = "";
                    }

                }

                // Wenn KinderpreisstufenListe größer 0 ist, dann ist Kind buchbar
                if (list_Kinderpreisstufen.Count > 0)
                {
                    // Enables children from any child price level. The arrangement block below can
                    // switch it off again.
                    IBE_Temp.bKindSB = true;
                }

                if (!string.IsNullOrWhiteSpace(IBE_Temp.sArrangementId) && IBE_Temp.List_Arrangement != null)
                {
                    // Matches on the trimmed string form of the arrangement id. If no entry
                    // matches, none of the dates or limits set above change.
                    Arrangement arrangement = System.Linq.Enumerable.FirstOrDefault(IBE_Temp.List_Arrangement,
                        o => o.Id.ToString().Trim() == IBE_Temp.sArrangementId.Trim());

                    if (arrangement != null)
                    {
                        // With an arrangement, the stay length is fixed to its night count. The
                        // departure is derived from the arrival, and any posted departure is
                        // ignored.
                        IBE_Temp.iAnzahlNaechte = arrangement.iAnzahlNaechte;
                        if (!string.IsNullOrWhiteSpace(sAnreise))
                        {
                            // An arrival earlier than the arrangement's own arrival date is moved
                            // up to that date. Later arrivals keep the requested day.
                            if (Convert.ToDateTime(sAnreise).Date < arrangement.DateTime_Anreise)
                            {
                                IBE_Temp.Anreise = arrangement.DateTime_Anreise;
                            }
                            else
                            {
                                IBE_Temp.Anreise = Convert.ToDateTime(sAnreise);
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(sAbreise))
                        {
                            // Example: with arrival on the arrangement date and an arrangement of
                            // 4 nights, the departure is 4 days after that arrival.
                            IBE_Temp.Abreise = IBE_Temp.Anreise.AddDays(arrangement.iAnzahlNaechte);
                        }
                        IBE_Temp.iAnzahlErwachseneMin = arrangement.iMin;
                        IBE_Temp.iAnzahlErwachseneMax = arrangement.iMax;
                        iBelegungMin = arrangement.iMin;
                        // Changes only the displayed calendar start, not the earliest bookable
                        // date used earlier.
                        IBE_Temp.DateTime_Kalender = IBE_Temp.Anreise;

                        if (arrangement.bOhneKinder)
                        {
                            IBE_Temp.bKindSB = false;
                        }
                    }
                }

                // Creates one slot per allowed room. The first slot is active and the others are
                // inactive with no children.
                for (int x = 0; x < IBE_Temp.iAnzahlZimmerMax; x++)
                {
                    BuchbareZimmer buchbareZimmer = new BuchbareZimmer()
                    {
                        iAnzahlErwachsene = iBelegungMin,
                        iAnzahlKinder = 0,
                        iNrZi = x,
                        iAlterKind1 = 0,
                        iAlterKind2 = 0,
                        iAlterKind3 = 0,
                        iAlterKind4 = 0,
                        iAlterKind5 = 0,
                        iAlterKind6 = 0,
                        iAlterKind7 = 0,
                        iAlterKind8 = 0,
                        iAlterKind9 = 0,
                        iAlterKind10 = 0,
                        bAktiv = false
                    };

                    // Raises the default adult count to the minimum when iBelegungMin is lower.
                    // For example, when no KATEGORIE row was found, iBelegungMin stays 2 while a
                    // minimum of 3 carried in on IBE_Temp still applies.
                    if (buchbareZimmer.iAnzahlErwachsene < IBE_Temp.iAnzahlErwachseneMin)
                    {
                        buchbareZimmer.iAnzahlErwachsene = IBE_Temp.iAnzahlErwachseneMin;
                    }

                    if (x == 0)
                    {
                        buchbareZimmer.bAktiv = true;
                    }

                    //falls List_BuchbareZimmer_Temp schon bereits vorhanden war aus dem Post, kopiere den Wert
                    if (list_BuchbareZimmer_Temp != null && list_BuchbareZimmer_Temp.Count > x)
                    {
                        // A posted room replaces the default slot at the same index, including its
                        // active flag. Posted rooms beyond iAnzahlZimmerMax are dropped.
                        buchbareZimmer = list_BuchbareZimmer_Temp[x];
                    }
                    IBE_Temp.List_BuchbareZimmer.Add(buchbareZimmer);
                }


                // Runs last and returns the object that is passed back to the caller.
                IBE_Temp = iBECommonFunctions.Get_AktiveSprachen(IBE_Temp, IBE_Temp.sHotelId);
                return IBE_Temp;
            }
            catch (Exception e)
            {
                // Logs the hotel id, class, method name, message and stack trace. The bare throw
                // that follows keeps the original stack trace.
                iBECommonFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes tracking keys into the IBE passed by reference, and only when a licence record
        /// exists. Each service (Etracker, Facebook pixel, Google, Trivago partner data) is copied
        /// only when its configuration exists, is active and the licence allows it. Otherwise the
        /// existing IBE values stay as they are. All four configurations are loaded even when the
        /// licence is missing.
        /// </summary>
        public void Get_Tracking(ref IBE IBE_Temp)
        {
            Functions iBECommonFunctions = new Functions();

            try
            {
                Admin.MasterLogin.LizenzFunctions lizenzFunctions = new Admin.MasterLogin.LizenzFunctions();
                Admin.Schnittstellen.WeitereSysteme.EtrackerFunctions etrackerFunctions = new Admin.Schnittstellen.WeitereSysteme.EtrackerFunctions();
                Admin.Schnittstellen.WeitereSysteme.FacebookFunctions facebookFunctions = new Admin.Schnittstellen.WeitereSysteme.FacebookFunctions();
                Admin.Schnittstellen.WeitereSysteme.GoogleFunctions googleFunctions = new Admin.Schnittstellen.WeitereSysteme.GoogleFunctions();
                Admin.Schnittstellen.WeitereSysteme.Portal.TrivagoFunctions trivagoFunctions = new Admin.Schnittstellen.WeitereSysteme.Portal.TrivagoFunctions();


                // The licence is looked up with the IBE's hotel id and user, so sUser must be
                // filled before this method is called.
                Admin.MasterLogin.Lizenz lizenz = lizenzFunctions.Get_Lizenz(IBE_Temp.sHotelId, IBE_Temp.sUser, false);
                Admin.Schnittstellen.WeitereSysteme.Etracker etracker = etrackerFunctions.Get_Etracker(IBE_Temp.sHotelId);
                Admin.Schnittstellen.WeitereSysteme.Facebook facebook = facebookFunctions.Get_Facebook(IBE_Temp.sHotelId);
                Admin.Schnittstellen.WeitereSysteme.Google google = googleFunctions.Get_Google(IBE_Temp.sHotelId);
                Admin.Schnittstellen.WeitereSysteme.Portal.Trivago trivago = trivagoFunctions.Get_Trivago(IBE_Temp.sHotelId);

                if (lizenz != null)
                {
                    if (etracker != null && etracker.bAktiv && lizenz.bEtracker)
                    {
                        IBE_Temp.sEtrackerKey = etracker.sSchluessel;
                    }
                    if (facebook != null && facebook.bAktiv && lizenz.bFacebook)
                    {
                        IBE_Temp.sFacebookKey = facebook.sPixel;
                    }
                    if (google != null && google.bAktiv && lizenz.bGoogle)
                    {
                        IBE_Temp.sGoogleAnalytics = google.sAnalytics;
                        IBE_Temp.sGoogleConversionTrackerId = google.sConversionTrackerId;
                        IBE_Temp.sGoogleConversionTrackerLabel = google.sConversionTrackerLabel;
                        IBE_Temp.sGoogleTagManager = google.sTagManager;
                        IBE_Temp.sGoogleUniversalAnalytics = google.sUniversalAnalytics;
                    }
                    // The Trivago partner, API and user ids are stored in the fields named after
                    // myhotelshop.
                    if (trivago != null && trivago.bAktiv && lizenz.bTrivago)
                    {
                        IBE_Temp.sMyhotelshopKey = trivago.sPartnerId;
                        IBE_Temp.sMyhotelshopApiKey = trivago.sApiKey;
                        IBE_Temp.sMyhotelshopUserId = trivago.sUserId;
                    }
                }
            }
            catch (Exception e)
            {
                iBECommonFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e.Message, e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true as soon as the hotel has any bonus entry or any company entry, which makes
        /// the booking-code field visible. Both lists are loaded before either check runs, and
        /// exceptions are passed on unchanged.
        /// </summary>
        public bool Check_BuchungscodeSichtbar(string sHotelId)
        {
            try
            {
                Admin.Rabatte.BonusFunctions bonusFunctions = new Admin.Rabatte.BonusFunctions();
                Admin.Rabatte.FirmenFunctions firmenFunctions = new Admin.Rabatte.FirmenFunctions();

                System.Collections.Generic.List<Admin.Rabatte.Bonus> list_Bonus = bonusFunctions.Get_BonusListe(sHotelId);
                System.Collections.Generic.List<Admin.Rabatte.Firmen> list_Firmen = firmenFunctions.Get_FirmenListe(sHotelId);

                if (list_Bonus.Count > 0)
                {
                    return true;
                }

                if (list_Firmen.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps the configured room setting to a slot count from 1 to 5. Any other enum value, or
        /// an exception, gives 3 rooms.
        /// </summary>
        public int Get_AnzahlZimmerMax(Admin.Konfiguration.Allgemein.EnumZimmer enumZimmer_Temp)
        {
            try
            {
                switch (enumZimmer_Temp)
                {
                    case Admin.Konfiguration.Allgemein.EnumZimmer.eins:
                        return 1;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.zwei:
                        return 2;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.drei:
                        return 3;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.vier:
                        return 4;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.fuenf:
                        return 5;
                    default:
                        return 3;
                }
            }
            catch (Exception)
            {
                return 3;
            }
        }
    }
}
