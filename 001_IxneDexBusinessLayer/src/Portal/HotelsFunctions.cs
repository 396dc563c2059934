/*
 * Builds the hotel lists for the booking portal and keeps them in a Home object that callers pass
 * back between requests. Get_Hotelliste loads the hotels of one city plus hotels within 20 km of
 * it by GPS. Get_HotellistePortal loads every hotel flagged for one portal and sorts them by that
 * portal's configured order. Get_HotellisteSuche reloads only when the city changes, then narrows
 * the list through Get_HotellisteFilter, which copies hotels from L_H into L_HF by stars, price,
 * amenities and city. Both search paths drop hotels without availability via
 * Check_Verfuegbarkeiten and refresh the cheapest price. The "Vorher" fields record the last city
 * and dates, so repeated calls skip work when nothing changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Portal
{
    /// <summary>
    /// Objekt für die Home-Seite im Buchungsportal
    /// </summary>
    public class HotelsFunctions
    {
        #region Konstruktor
        /// <summary>
        /// Konstruktor HotelFunctions
        /// </summary>
        public HotelsFunctions()
        {
        }
        #endregion

        #region Get_Hotelliste
        /// <summary>
        /// Erstellt die Hotelliste
        /// </summary>
        /// <param name="Home_Temp">Tempräres Objekt mit den Einstellungen</param>
        /// <param name="sPfad">Bilder-Pfad</param>
        /// <returns></returns>
        public Home Get_Hotelliste(Home Home_Temp, string sPfad)
        {
            //Funktionen initialisieren
            Functions Functions_Temp = new Functions();

            // Fills Home_Temp for one city. Hotels whose ORT contains the city text go straight
            // into L_H and L_HF. Other hotels with usable GPS values are kept as candidates and
            // added only if they lie within 20 km of the city's coordinates. The same object is
            // changed and returned. L_H is appended to rather than replaced, so a caller wanting a
            // fresh list must reset L_H first, as Get_HotellisteSuche does.
            try
            {
                //Funktionen initialisieren
                IxneDex.Database.SqlFunctions SqlFunctions_Temp = new IxneDex.Database.SqlFunctions();
                // Both helpers are used once per hotel: AusstattungFunctions for the amenity list,
                // AllgemeinFunctions for currency, picture file name and star count.
                AusstattungFunctions AusstattungFunctions_Temp = new AusstattungFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();

                //Übergebene Werte prüfen
                //auf Prüfung ob Ort belegt wird verzichtet

                //Stadt auf standard setzen wenn nicht übergeben
                if (string.IsNullOrWhiteSpace(Home_Temp.sOrt))
                {
                    // A blank city falls back to this fixed default, so the LIKE filter and the
                    // Trim/Contains test below always have non-null text to work on.
                    Home_Temp.sOrt = "München";
                }

                //Temporäre Hotelliste leeren
                Home_Temp.L_HF = new List<Hotel>();

                //Prüfen ob aktuelle Listen gefüllt sind
                if (Home_Temp.L_H == null)
                {
                    // L_H is created only when missing. An existing list keeps its hotels and new
                    // ones are added after them.
                    Home_Temp.L_H = new List<Hotel>();
                }

                //Standard-Stadt vermerken
                Home_Temp.sOrtVorher = Home_Temp.sOrt;
                // Clearing the previous dates makes any arrival and departure the caller sets
                // differ from them, so Get_HotellisteSuche rechecks availability and prices for
                // the freshly loaded hotels.
                Home_Temp.sAnreiseVorher = "";
                Home_Temp.sAbreiseVorher = "";
                // Get_HotellisteFilter treats 500 as "no price limit", so every new load starts
                // with the price filter switched off.
                Home_Temp.iFPreis = 500;

                //Liste mit nahen Hotels
                List<HotelKoordinaten> ListHotel_NahenHotels = new List<HotelKoordinaten>();

                //Hotels der Portale holen
                DataTable DataTable_Hotel = SqlFunctions_Temp.Get_DataFromDatabase("select HOTEL.HOTEL_ID, HOTELNAME, STRASSE, ORT, GPS, NUR_ANFRAGEN " +
                                            "from HOTEL inner join LIZENZEN on HOTEL.HOTEL_ID = LIZENZEN.HOTEL_ID " +
                                            "where PORTAL='" + true.ToString() + "' " +
                                            "and (upper(ORT) like upper('" + Functions_Temp.Check_Eingaben(Home_Temp.sOrt.Trim(), true, -1) + "%') or GPS<>'')" +
                                            "and (GELOESCHT='" + false.ToString() + "' or GELOESCHT is null)");

                // The query returned portal-licensed, non-deleted hotels whose ORT starts with the
                // city text or that have any GPS value. Each row then takes one of two paths: a
                // row whose ORT contains the city text anywhere, ignoring case, is built into a
                // full Hotel at once, even if it reached the result only through its GPS value.
                // Any other row can only become a coordinate candidate.
                for (int i = 0; i < DataTable_Hotel.Rows.Count; i++)
                {
                    string sOrtNew = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["ORT"], "STRING").ToString();

                    //Wenn Ort übereinstimmt
                    if (sOrtNew.Trim().ToUpper().Contains(Home_Temp.sOrt.Trim().ToUpper()))
                    {
                        // This id drives every later lookup for the hotel: general data, price,
                        // licences, picture folder and amenities.
                        string sHotelId = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        // Rows[0] of this table is read below for currency, picture and stars, so
                        // the general data must return at least one row for the hotel.
                        DataTable DataTable_Allgemein = AllgemeinFunctions_Temp.Get_AllgemeinDataTable(sHotelId, "WAEHRUNG, HOTELBILD_DATEINAME, ANZAHL_STERNE");

                        // Stars and the request flag start at their defaults and are set further
                        // down. dEntfernung is not set here, because city matches are not
                        // measured.
                        Hotel Hotel_Temp = new Hotel
                        {
                            L_A = new List<Ausstattung>(),
                            sHotelId = sHotelId,
                            sHotelname = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["HOTELNAME"], "STRING").ToString(),
                            sStrasse = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["STRASSE"], "STRING").ToString(),
                            sOrt = sOrtNew,
                            sGps = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["GPS"], "STRING").ToString(),
                            enumWaehrung = (Allgemein.EnumWaehrung)Functions_Temp.Check_NullValues(DataTable_Allgemein.Rows[0]["WAEHRUNG"], "INT"),
                            iAnzSterne = 0,
                            bAnfrage = false
                        };

                        // Uses the search dates stored in Home_Temp. When either date is blank,
                        // Get_GuenstigstenPreis scans the whole current year instead.
                        Hotel_Temp.dPreis = Get_GuenstigstenPreis(Hotel_Temp.sHotelId, Home_Temp.sAnreise, Home_Temp.sAbreise);

                        // A hotel becomes request-only when NUR_ANFRAGEN is set or when it holds
                        // neither the IBE nor the IBEV5 licence. With NUR_ANFRAGEN off, one of the
                        // two licences is enough for the hotel to stay bookable.
                        if (Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["NUR_ANFRAGEN"], "BOOL").ToString())
                            || (!Functions_Temp.Check_Lizenz(Hotel_Temp.sHotelId, "IBE") && !Functions_Temp.Check_Lizenz(Hotel_Temp.sHotelId, "IBEV5")))
                        {
                            Hotel_Temp.bAnfrage = true;
                        }
                        
                        // Latitude and longitude are split out of the GPS text only when text is
                        // present. A value that fits neither form below leaves sLat and sLong
                        // unset.
                        if (!string.IsNullOrWhiteSpace(Hotel_Temp.sGps))
                        {
                            // A value without a comma is read as four dot-separated parts and
                            // rejoined with a comma between the second and third part.
                            if (!Hotel_Temp.sGps.Contains(","))
                            {
                                string[] sGps = Hotel_Temp.sGps.Split('.');

                                if (sGps.Length >= 4)
                                {
                                    Hotel_Temp.sGps = sGps[0] + "." + sGps[1] + "," + sGps[2] + "." + sGps[3];
                                }
                            }

                            // IndexOf greater than zero needs a comma with text before it. A
                            // leading comma, or no comma at all, skips the split.
                            if (Hotel_Temp.sGps.IndexOf(',') > 0)
                            {
                                Hotel_Temp.sLat = Hotel_Temp.sGps.Substring(0, Hotel_Temp.sGps.IndexOf(','));
                                // Everything after the first comma becomes the longitude, trimmed,
                                // so "47.5, 10.25" yields "47.5" and "10.25".
                                Hotel_Temp.sLong = Hotel_Temp.sGps.Substring(Hotel_Temp.sGps.IndexOf(',') + 1).Trim();
                            }
                        }

                        //Bild für die Startseite
                        string sPfadHotelbild = Functions_Temp.Check_NullValues(DataTable_Allgemein.Rows[0]["HOTELBILD_DATEINAME"], "STRING").ToString();
                        
                        // The picture is set only when the file exists under sPfad, then the hotel
                        // id, then Hotelbild. The id is appended directly, so sPfad must end with
                        // a backslash. An empty file name points at the folder itself, and
                        // File.Exists returns false for a folder. The stored value leaves out
                        // sPfad and uses forward slashes.
                        if (System.IO.Directory.Exists(sPfad + Hotel_Temp.sHotelId + @"\Hotelbild\") &&
                            System.IO.File.Exists(sPfad + Hotel_Temp.sHotelId + @"\Hotelbild\" + sPfadHotelbild))
                        {
                            Hotel_Temp.sPfadHotelbild = Hotel_Temp.sHotelId + "/Hotelbild/" + sPfadHotelbild;
                        }

                        // Maps the stored star enum to a count from 0 to 5. Any value outside the
                        // named cases leaves the initial 0.
                        switch ((Allgemein.EnumSterne)Functions_Temp.Check_NullValues(DataTable_Allgemein.Rows[0]["ANZAHL_STERNE"], "INT"))
                        {
                            case Allgemein.EnumSterne.Keine:
                                Hotel_Temp.iAnzSterne = 0;
                                break;
                            case Allgemein.EnumSterne.Ein:
                                Hotel_Temp.iAnzSterne = 1;
                                break;
                            case Allgemein.EnumSterne.Zwei:
                                Hotel_Temp.iAnzSterne = 2;
                                break;
                            case Allgemein.EnumSterne.Drei:
                                Hotel_Temp.iAnzSterne = 3;
                                break;
                            case Allgemein.EnumSterne.Vier:
                                Hotel_Temp.iAnzSterne = 4;
                                break;
                            case Allgemein.EnumSterne.Fuenf:
                                Hotel_Temp.iAnzSterne = 5;
                                break;
                            default:
                                break;
                        }

                        // Replaces the empty list from the initializer with the hotel's portal
                        // amenities, which Get_HotellisteFilter matches by sSpalte.
                        Hotel_Temp.L_A = AusstattungFunctions_Temp.Get_AusstattungPortal(Hotel_Temp.sHotelId);

                        // The same Hotel instance goes into both lists. L_H is the full set and
                        // L_HF is the shown subset that Get_HotellisteFilter rebuilds from L_H, so
                        // a change to an entry shows in both lists.
                        Home_Temp.L_H.Add(Hotel_Temp);

                        Home_Temp.L_HF.Add(Hotel_Temp);
                    }
                    else
                    {
                        // Rows that do not match the city are kept only as coordinate candidates.
                        // Their GPS text is normalised the same way as above, but into local
                        // variables.
                        string sGps = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["GPS"], "STRING").ToString();
                        if (!string.IsNullOrWhiteSpace(sGps))
                        {
                            string sLatHotel = "";
                            string sLongHotel = "";

                            if (!sGps.Contains(","))
                            {
                                string[] sGpso = sGps.Split('.');

                                if (sGpso.Length >= 4)
                                {
                                    sGps = sGpso[0] + "." + sGpso[1] + "," + sGpso[2] + "." + sGpso[3];
                                }
                            }

                            if (sGps.IndexOf(',') > 0)
                            {
                                sLatHotel = sGps.Substring(0, sGps.IndexOf(','));
                                sLongHotel = sGps.Substring(sGps.IndexOf(',') + 1).Trim();

                                double dLat = Functions_Temp.Get_Double(sLatHotel, false);
                                double dLong = Functions_Temp.Get_Double(sLongHotel, false);

                                // Only strictly positive latitude and longitude pass, so
                                // coordinates of 0 or below never enter the radius search.
                                if (dLat > 0 && dLong > 0)
                                {
                                    ListHotel_NahenHotels.Add(new HotelKoordinaten
                                    {
                                        sHotelId = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                                        sHotelname = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["HOTELNAME"], "STRING").ToString(),
                                        sStrasse = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["STRASSE"], "STRING").ToString(),
                                        sOrt = sOrtNew,
                                        sGps = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["GPS"], "STRING").ToString(),
                                        dLatitude = Convert.ToDouble(sLatHotel.Replace('.', ',')),
                                        dLongitude = Convert.ToDouble(sLongHotel.Replace('.', ','))
                                    });
                                }
                            }
                        }
                    }
                }

                // Radius of the nearby search in kilometres. It sets both the size of the bounding
                // box and the final distance limit.
                double dKilometer = 20;
                string sLat = "";
                string sLong = "";
                // Fills sLat and sLong by reference with the city's coordinates. If either stays
                // blank, the whole nearby search is skipped and only city matches are returned.
                Functions_Temp.Check_Koordinaten(ref sLat, ref sLong, Home_Temp.sOrt);

                double dEntfernung = 0;
                double dLatHotel = 0;
                double dLongHotel = 0;

                double dGpsLat = 0;
                double dGpsLong = 0;

                if (!string.IsNullOrWhiteSpace(sLat) && !string.IsNullOrWhiteSpace(sLong))
                {
                    // Turns the radius into a degree offset: 180 × 20 / 20037.06102 ≈ 0.1797. The
                    // same offset is applied to latitude and to longitude.
                    double dEntfernungGrad = ((180 * dKilometer) / 20037.06102);

                    // dGeo1 to dGeo4 form a square pre-filter around the city, so the exact
                    // distance formula only runs on close candidates.
                    double dGeo1 = Convert.ToDouble(sLat.Replace('.', ',')) - dEntfernungGrad;
                    double dGeo2 = Convert.ToDouble(sLat.Replace('.', ',')) + dEntfernungGrad;

                    double dGeo3 = Convert.ToDouble(sLong.Replace('.', ',')) - dEntfernungGrad;
                    double dGeo4 = Convert.ToDouble(sLong.Replace('.', ',')) + dEntfernungGrad;

                    // Example with the city at 48.0, 11.0: the box spans about 47.82 to 48.18 in
                    // latitude and 10.82 to 11.18 in longitude. A candidate at 48.1, 11.1 passes;
                    // one at 48.3, 11.0 does not.
                    List<HotelKoordinaten> ListHotelKo = ListHotel_NahenHotels.Where(w => w.dLatitude >= dGeo1 && w.dLatitude <= dGeo2 && w.dLongitude >= dGeo3 && w.dLongitude <= dGeo4).ToList();

                    // Degrees are turned into radians, with 3.14159 used for π.
                    dGpsLat = Convert.ToDouble(sLat.Replace('.', ',')) / 180 * 3.14159;
                    dGpsLong = Convert.ToDouble(sLong.Replace('.', ',')) / 180 * 3.14159;

                    dLatHotel = 0;
                    dLongHotel = 0;

                    double dEntf1 = 0;
                    double dEntf2 = 0;

                    // Only candidates inside the box get here, in query order.
                    foreach (HotelKoordinaten itemHotel in ListHotelKo)
                    {
                        dLatHotel = itemHotel.dLatitude / 180 * 3.14159;
                        dLongHotel = itemHotel.dLongitude / 180 * 3.14159;

                        // dEntf1 + dEntf2 is the cosine of the central angle between city and
                        // hotel (spherical law of cosines). Acos turns it into an angle in
                        // radians, and the multiplication below turns that into kilometres.
                        dEntf1 = Math.Sin(dGpsLat) * Math.Sin(dLatHotel);
                        dEntf2 = Math.Cos(dGpsLat) * Math.Cos(dLatHotel) * Math.Cos(dLongHotel - dGpsLong);
                        dEntfernung = Math.Acos(dEntf1 + dEntf2) * 6378.137; // 6378.137 = Erdradius

                        // The box corners lie farther away than 20 km, so this exact check removes
                        // them. Example: a difference of 0.1 in latitude alone gives about
                        // 0.001745 rad × 6378.137 ≈ 11.1 km, so the hotel is kept.
                        if (dEntfernung <= dKilometer)
                        {
                            // Unlike the city path, NUR_ANFRAGEN is read from the general data
                            // here, because the candidate kept no value from that column.
                            DataTable DataTable_Allgemein = AllgemeinFunctions_Temp.Get_AllgemeinDataTable(itemHotel.sHotelId, "WAEHRUNG, HOTELBILD_DATEINAME, ANZAHL_STERNE, NUR_ANFRAGEN");

                            // Nearby hotels carry their computed distance. sLat and sLong come
                            // from the parsed doubles via ToString, so their text follows the
                            // current culture rather than the original GPS string.
                            Hotel Hotel_Temp = new Hotel
                            {
                                L_A = new List<Ausstattung>(),
                                sHotelId = itemHotel.sHotelId,
                                sHotelname = itemHotel.sHotelname,
                                sStrasse = itemHotel.sStrasse,
                                sOrt = itemHotel.sOrt,
                                sGps = itemHotel.sGps,
                                dEntfernung = dEntfernung,
                                sLat = itemHotel.dLatitude.ToString(),
                                sLong = itemHotel.dLongitude.ToString(),
                                enumWaehrung = (Allgemein.EnumWaehrung)Functions_Temp.Check_NullValues(DataTable_Allgemein.Rows[0]["WAEHRUNG"], "INT"),
                                iAnzSterne = 0,
                                bAnfrage = false
                            };

                            Hotel_Temp.dPreis = Get_GuenstigstenPreis(Hotel_Temp.sHotelId, Home_Temp.sAnreise, Home_Temp.sAbreise);

                            if (Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Allgemein.Rows[0]["NUR_ANFRAGEN"], "BOOL").ToString())
                                || (!Functions_Temp.Check_Lizenz(Hotel_Temp.sHotelId, "IBE") && !Functions_Temp.Check_Lizenz(Hotel_Temp.sHotelId, "IBEV5")))
                            {
                                Hotel_Temp.bAnfrage = true;
                            }

                            //Bild für die Startseite
                            string sPfadHotelbild = Functions_Temp.Check_NullValues(DataTable_Allgemein.Rows[0]["HOTELBILD_DATEINAME"], "STRING").ToString();

                            if (System.IO.Directory.Exists(sPfad + Hotel_Temp.sHotelId + @"\Hotelbild\") &&
                                System.IO.File.Exists(sPfad + Hotel_Temp.sHotelId + @"\Hotelbild\" + sPfadHotelbild))
                            {
                                Hotel_Temp.sPfadHotelbild = Hotel_Temp.sHotelId + "/Hotelbild/" + sPfadHotelbild;
                            }

                            switch ((Allgemein.EnumSterne)Functions_Temp.Check_NullValues(DataTable_Allgemein.Rows[0]["ANZAHL_STERNE"], "INT"))
                            {
                                case Allgemein.EnumSterne.Keine:
                                    Hotel_Temp.iAnzSterne = 0;
                                    break;
                                case Allgemein.EnumSterne.Ein:
                                    Hotel_Temp.iAnzSterne = 1;
                                    break;
                                case Allgemein.EnumSterne.Zwei:
                                    Hotel_Temp.iAnzSterne = 2;
                                    break;
                                case Allgemein.EnumSterne.Drei:
                                    Hotel_Temp.iAnzSterne = 3;
                                    break;
                                case Allgemein.EnumSterne.Vier:
                                    Hotel_Temp.iAnzSterne = 4;
                                    break;
                                case Allgemein.EnumSterne.Fuenf:
                                    Hotel_Temp.iAnzSterne = 5;
                                    break;
                                default:
                                    break;
                            }

                            Hotel_Temp.L_A = AusstattungFunctions_Temp.Get_AusstattungPortal(Hotel_Temp.sHotelId);

                            // As in the city path, both lists receive the same instance. Nearby
                            // hotels come after all city matches, in candidate order, and are not
                            // sorted.
                            Home_Temp.L_H.Add(Hotel_Temp);

                            Home_Temp.L_HF.Add(Hotel_Temp);
                        }
                    }
                }

                // Returns the object that was passed in, now with L_H and L_HF filled.
                return Home_Temp;
            }
            catch (Exception)
            {
                // throw; rethrows with the original stack trace kept, so callers see the first
                // error unchanged. The catch blocks in this class add no handling.
                throw;
            }
        }
        #endregion

        #region Get_HotellistePortal
        /// <summary>
        /// Erstellt die Hotelliste für die Portale
        /// </summary>
        /// <param name="sPortal">Übergeben des Portals</param>
        /// <param name="sPfad">Bilder-Pfad</param>
        /// <param name="sSprache">Übergeben der Sprache</param>
        /// <returns></returns>
        public Home Get_HotellistePortal(string sPortal, string sPfad, string sSprache)
        {
            //Funktionen initialisieren
            Functions Functions_Temp = new Functions();

            // Builds a new Home for one portal: every non-deleted hotel whose portal column is
            // set, map settings and sort order from HOTELPORTAL_DATEN, each hotel's distance from
            // the portal centre, and a sorted city list. The portal name is upper-cased and
            // reduced to letters, digits and underscores before it is used as a column name, so "
            // my-portal" selects the columns MYPORTAL and LINK_MYPORTAL. The initializer sets no
            // dates.
            try
            {
                //Funktionen initialisieren
                IxneDex.Database.SqlFunctions SqlFunctions_Temp = new IxneDex.Database.SqlFunctions();
                AusstattungFunctions AusstattungFunctions_Temp = new AusstattungFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();

                //Portal-Spalte nur aus Buchstaben, Ziffern und Unterstrich
                string sPortalSpalte = new string(sPortal.Trim().ToUpper().Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());

                //Hotels der Portale holen
                DataTable DataTable_Hotel = SqlFunctions_Temp.Get_DataFromDatabase("select HOTEL.HOTEL_ID, HOTELNAME, STRASSE, ORT, GPS, WAEHRUNG, HOTELBILD_DATEINAME, ANZAHL_STERNE, INTERNET, NUR_ANFRAGEN, LINK_" + sPortalSpalte + " " +
                                                "from HOTEL inner join HOTELPORTAL on HOTEL.HOTEL_ID = HOTELPORTAL.HOTEL_ID " +
                                                "where (" + sPortalSpalte + "='" + true.ToString() + "') " +  
                                                "and (GELOESCHT='" + false.ToString() + "' or GELOESCHT is null)");

                //Portal-Daten holen
                DataTable DataTable_Portal = SqlFunctions_Temp.Get_DataFromDatabase("select * from HOTELPORTAL_DATEN where PORTAL='" + sPortal.Trim().Replace("'", "''") + "'");

                //Temporäres Home-Objekt
                Home Home_Temp = new Home
                {
                    L_H = new List<Hotel>(),
                    L_HF = new List<Hotel>(),
                    L_Orte = new List<string>(),
                    sSprache = sSprache,
                    sPortal = sPortal
                };

                //Orte-Liste bestücken
                Home_Temp.L_Orte.Add("");

                // The hotel-name order applies when the portal has no row in HOTELPORTAL_DATEN.
                EnumSortierung enumSortierung = EnumSortierung.Hotelname;

                // Only the first portal row is read. Its LATITUDE and LONGITUDE become the centre
                // for each hotel's distance.
                if (DataTable_Portal.Rows.Count > 0)
                {
                    Home_Temp.sLat = Functions_Temp.Check_NullValues(DataTable_Portal.Rows[0]["LATITUDE"], "STRING").ToString();
                    Home_Temp.sLong = Functions_Temp.Check_NullValues(DataTable_Portal.Rows[0]["LONGITUDE"], "STRING").ToString();
                    Home_Temp.sZoom = Functions_Temp.Check_NullValues(DataTable_Portal.Rows[0]["ZOOM"], "STRING").ToString();
                    Home_Temp.bKarte = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataTable_Portal.Rows[0]["KARTE"], "BOOL"));
                    // SORTIERUNG is cast straight to EnumSortierung. A value that matches none of
                    // the handled members leaves both lists in query order.
                    enumSortierung = (EnumSortierung)Functions_Temp.Check_NullValues(DataTable_Portal.Rows[0]["SORTIERUNG"], "INT");
                }

                // One Random for the whole loop gives each hotel its own iZufallszahl. That number
                // is the sort key for EnumSortierung.Keine, so that order is shuffled again on
                // each call.
                Random Random_Temp = new Random();

                // One Hotel per query row. Currency, picture, stars, homepage and portal link all
                // come from the joined query, so no separate general-data lookup is needed here.
                for (int i = 0; i < DataTable_Hotel.Rows.Count; i++)
                {
                    // sLinkPortal reads the LINK_ column built from the same cleaned portal name
                    // as the query.
                    Hotel Hotel_Temp = new Hotel
                    {
                        L_A = new List<Ausstattung>(),
                        sHotelId = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["HOTEL_ID"], "STRING").ToString(),
                        sHotelname = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["HOTELNAME"], "STRING").ToString(),
                        sStrasse = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["STRASSE"], "STRING").ToString(),
                        sOrt = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["ORT"], "STRING").ToString(),
                        sGps = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["GPS"], "STRING").ToString(),
                        enumWaehrung = (Allgemein.EnumWaehrung)Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["WAEHRUNG"], "INT"),
                        iAnzSterne = 0,
                        sHomepage = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["INTERNET"], "STRING").ToString(),
                        sLinkPortal = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["LINK_" + sPortalSpalte], "STRING").ToString(),
                        bAnfrage = false,
                        iZufallszahl = Random_Temp.Next()
                    };

                    // The IBEV5 result is stored on the hotel and reused in the request-only test
                    // below, which saves a second lookup.
                    bool bLizenzV5 = Functions_Temp.Check_Lizenz(Hotel_Temp.sHotelId, "IBEV5");
                    Hotel_Temp.bLizenzV5 = bLizenzV5;

                    if (Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["NUR_ANFRAGEN"], "BOOL").ToString())
                        || (!Functions_Temp.Check_Lizenz(Hotel_Temp.sHotelId, "IBE") && !bLizenzV5))
                    {
                        Hotel_Temp.bAnfrage = true;
                    }

                    // Adds each distinct trimmed city once. The comparison is exact, so spellings
                    // that differ only in case are both listed.
                    if (Home_Temp.L_Orte.IndexOf(Hotel_Temp.sOrt.Trim()) == -1)
                    {
                        Home_Temp.L_Orte.Add(Hotel_Temp.sOrt.Trim());
                    }

                    // Request-only hotels get no price lookup, so their dPreis keeps its default.
                    // The sorts below place them after the bookable hotels anyway.
                    if (!Hotel_Temp.bAnfrage)
                    {
                        Hotel_Temp.dPreis = Get_GuenstigstenPreis(Hotel_Temp.sHotelId, Home_Temp.sAnreise, Home_Temp.sAbreise);
                    }

                    // Same GPS normalisation and splitting as in Get_Hotelliste.
                    if (!string.IsNullOrWhiteSpace(Hotel_Temp.sGps))
                    {
                        if (!Hotel_Temp.sGps.Contains(","))
                        {
                            string[] sGps = Hotel_Temp.sGps.Split('.');

                            if (sGps.Length >= 4)
                            {
                                Hotel_Temp.sGps = sGps[0] + "." + sGps[1] + "," + sGps[2] + "." + sGps[3];
                            }
                        }

                        if (Hotel_Temp.sGps.IndexOf(',') > 0)
                        {
                            Hotel_Temp.sLat = Hotel_Temp.sGps.Substring(0, Hotel_Temp.sGps.IndexOf(','));
                            Hotel_Temp.sLong = Hotel_Temp.sGps.Substring(Hotel_Temp.sGps.IndexOf(',') + 1).Trim();

                            // The distance is computed only when the portal defines a centre.
                            // Otherwise dEntfernung keeps its default.
                            if(!string.IsNullOrWhiteSpace(Home_Temp.sLat) &&
                               !string.IsNullOrWhiteSpace(Home_Temp.sLong))
                            {
                                // Same degree-to-radian conversion and spherical law of cosines as
                                // in Get_Hotelliste, here with the portal centre as start point
                                // and no radius limit.
                                double dStartlatRad = (Convert.ToDouble(Home_Temp.sLat.Replace('.', ',')) / 180 * 3.14159);
                                double dStartlongRad = (Convert.ToDouble(Home_Temp.sLong.Replace('.', ',')) / 180 * 3.14159);

                                double dEndlatRad = (Convert.ToDouble(Hotel_Temp.sLat.Replace('.', ',')) / 180 * 3.14159);
                                double dEndlongRad = (Convert.ToDouble(Hotel_Temp.sLong.Replace('.', ',')) / 180 * 3.14159);

                                //Rechnung
                                double dEntf1 = Math.Sin(dStartlatRad) * Math.Sin(dEndlatRad);
                                double dEntf2 = Math.Cos(dStartlatRad) * Math.Cos(dEndlatRad) * Math.Cos(dEndlongRad - dStartlongRad);
                                double dEntfernung = Math.Acos(dEntf1 + dEntf2) * 6378.137; // 6378.137 = Erdradius

                                Hotel_Temp.dEntfernung = dEntfernung;
                            }
                        }
                    }
                    
                    //Bild für die Startseite
                    string sPfadHotelbild = Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["HOTELBILD_DATEINAME"], "STRING").ToString();

                    // Picture handling matches Get_Hotelliste, but the file name comes straight
                    // from the hotel query.
                    if (System.IO.Directory.Exists(sPfad + Hotel_Temp.sHotelId + @"\Hotelbild\") &&
                        System.IO.File.Exists(sPfad + Hotel_Temp.sHotelId + @"\Hotelbild\" + sPfadHotelbild))
                    {
                        Hotel_Temp.sPfadHotelbild = Hotel_Temp.sHotelId + "/Hotelbild/" + sPfadHotelbild;
                    }

                    switch ((Allgemein.EnumSterne)Functions_Temp.Check_NullValues(DataTable_Hotel.Rows[i]["ANZAHL_STERNE"], "INT"))
                    {
                        case Allgemein.EnumSterne.Keine:
                            Hotel_Temp.iAnzSterne = 0;
                            break;
                        case Allgemein.EnumSterne.Ein:
                            Hotel_Temp.iAnzSterne = 1;
                            break;
                        case Allgemein.EnumSterne.Zwei:
                            Hotel_Temp.iAnzSterne = 2;
                            break;
                        case Allgemein.EnumSterne.Drei:
                            Hotel_Temp.iAnzSterne = 3;
                            break;
                        case Allgemein.EnumSterne.Vier:
                            Hotel_Temp.iAnzSterne = 4;
                            break;
                        case Allgemein.EnumSterne.Fuenf:
                            Hotel_Temp.iAnzSterne = 5;
                            break;
                        default:
                            break;
                    }

                    Hotel_Temp.L_A = AusstattungFunctions_Temp.Get_AusstattungPortal(Hotel_Temp.sHotelId);

                    // Both lists share the same instances again. They are sorted separately below
                    // with identical keys, and OrderBy is stable, so both end up in the same
                    // order.
                    Home_Temp.L_H.Add(Hotel_Temp);

                    Home_Temp.L_HF.Add(Hotel_Temp);
                }

                // Each sort first puts bookable hotels before request-only ones, because false
                // orders before true, then applies the portal's key. Example with Preis: bookable
                // hotels priced 80 and 60 plus one request-only hotel come out as 60, 80, then the
                // request-only hotel.
                if (Home_Temp.L_HF != null)
                {
                    if (enumSortierung == EnumSortierung.Hotelname)
                    {
                        Home_Temp.L_HF = Home_Temp.L_HF.OrderBy(o => o.bAnfrage).ThenBy(o => o.sHotelname).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Entfernung)
                    {
                        Home_Temp.L_HF = Home_Temp.L_HF.OrderBy(o => o.bAnfrage).ThenBy(o => o.dEntfernung).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Ort)
                    {
                        Home_Temp.L_HF = Home_Temp.L_HF.OrderBy(o => o.bAnfrage).ThenBy(o => o.sOrt).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.AnzahlSterne)
                    {
                        // Stars are the only descending key, so five-star hotels lead each group.
                        Home_Temp.L_HF = Home_Temp.L_HF.OrderBy(o => o.bAnfrage).ThenByDescending(o => o.iAnzSterne).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Preis)
                    {
                        Home_Temp.L_HF = Home_Temp.L_HF.OrderBy(o => o.bAnfrage).ThenBy(o => o.dPreis).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Keine)
                    {
                        // Keine orders by the random numbers drawn above, which shuffles each
                        // group.
                        Home_Temp.L_HF = Home_Temp.L_HF.OrderBy(o => o.bAnfrage).ThenBy(o => o.iZufallszahl).ToList();
                    }
                }

                if (Home_Temp.L_H != null)
                {
                    if (enumSortierung == EnumSortierung.Hotelname)
                    {
                        Home_Temp.L_H = Home_Temp.L_H.OrderBy(o => o.bAnfrage).ThenBy(o => o.sHotelname).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Entfernung)
                    {
                        Home_Temp.L_H = Home_Temp.L_H.OrderBy(o => o.bAnfrage).ThenBy(o => o.dEntfernung).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Ort)
                    {
                        Home_Temp.L_H = Home_Temp.L_H.OrderBy(o => o.bAnfrage).ThenBy(o => o.sOrt).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.AnzahlSterne)
                    {
                        Home_Temp.L_H = Home_Temp.L_H.OrderBy(o => o.bAnfrage).ThenByDescending(o => o.iAnzSterne).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Preis)
                    {
                        Home_Temp.L_H = Home_Temp.L_H.OrderBy(o => o.bAnfrage).ThenBy(o => o.dPreis).ToList();
                    }
                    else if (enumSortierung == EnumSortierung.Keine)
                    {
                        Home_Temp.L_H = Home_Temp.L_H.OrderBy(o => o.bAnfrage).ThenBy(o => o.iZufallszahl).ToList();
                    }
                }

                if (Home_Temp.L_Orte != null)
                {
                    // The empty entry added first sorts to the top, so the city list starts with a
                    // blank choice.
                    Home_Temp.L_Orte = Home_Temp.L_Orte.OrderBy(o => o).ToList();
                }

                return Home_Temp;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Get_HotellisteSuche
        /// <summary>
        /// Erstellt die Hotellisten für die Suche
        /// </summary>
        /// <param name="Home_Temp">Home-Objekt</param>
        /// <param name="sPfad">Bilder-Pfad</param>
        /// <returns>Home-Objekt</returns>
        public Home Get_HotellisteSuche(Home Home_Temp, string sPfad)
        {
            // Refreshes a search kept in Home_Temp. It reloads hotels only when sOrt changed and
            // no portal is set, applies the filters without their availability step, then checks
            // availability and prices only when a date changed. L_Orte is rebuilt from the
            // remaining hotels. The order matters: Get_Hotelliste clears sAnreiseVorher and
            // sAbreiseVorher, which forces the date step to run after every reload.
            try
            {
                Home_Temp.L_HF = new List<Hotel>();
                Home_Temp.L_Orte = new List<string>();
                // A blank first entry, as in the portal list.
                Home_Temp.L_Orte.Add("");

                // Portal searches never reload here. Their L_H comes from Get_HotellistePortal,
                // and the city only acts as a filter in Get_HotellisteFilter.
                if (Home_Temp.sOrt != null && string.IsNullOrWhiteSpace(Home_Temp.sPortal))
                {
                    if(string.IsNullOrWhiteSpace(Home_Temp.sOrtVorher))
                    {
                        // Replaces null with an empty string so the Trim comparison below cannot
                        // fail. A first search with a non-blank city therefore always loads.
                        Home_Temp.sOrtVorher = "";
                    }
                    if (Home_Temp.sOrt.Trim() != Home_Temp.sOrtVorher.Trim())
                    {
                        // L_H must be emptied first, because Get_Hotelliste adds to an existing
                        // list.
                        Home_Temp.L_H = new List<Hotel>();
                        Home_Temp = Get_Hotelliste(Home_Temp, sPfad);
                        // Get_Hotelliste has already stored the city, including its default when
                        // the city was blank, so this writes the same value again.
                        Home_Temp.sOrtVorher = Home_Temp.sOrt;
                    }
                }

                //Liste filtern nach IBE-Seite
                Home_Temp = Get_HotellisteFilter(Home_Temp, false);

                // Passing false above skips the filter's own availability step, and this block
                // does that work instead. It runs only when both dates are set and one differs
                // from the last checked pair, so unchanged dates cost no database queries.
                if (Home_Temp.sAnreise != null && Home_Temp.sAbreise != null)
                {
                    // Dates are compared as text, so the same day written another way counts as a
                    // change.
                    if (Home_Temp.sAnreise != Home_Temp.sAnreiseVorher || Home_Temp.sAbreise != Home_Temp.sAbreiseVorher)
                    {
                        // The loop walks by index while removing. After RemoveAt the next hotel
                        // moves into slot i, so i-- makes the loop look at it next. Example: with
                        // three hotels and the first unavailable, the loop checks slots 0, 0, then
                        // 1.
                        for (int i = 0; i < Home_Temp.L_HF.Count; i++)
                        {
                            // Check_Verfuegbarkeiten reads L_HF[i], so it must run before anything
                            // is removed at that index.
                            if (!Check_Verfuegbarkeiten(Home_Temp, i))
                            {
                                Home_Temp.L_HF.RemoveAt(i);
                                i--;
                            }
                            else if (!Home_Temp.L_HF[i].bAnfrage)
                            {
                                // Bookable hotels get a price for the new stay. Request-only
                                // hotels keep their current value.
                                Home_Temp.L_HF[i].dPreis = Get_GuenstigstenPreis(Home_Temp.L_HF[i].sHotelId, Home_Temp.sAnreise, Home_Temp.sAbreise);
                            }
                        }

                        // Storing the checked dates lets later calls skip this block while the
                        // dates stay the same.
                        Home_Temp.sAnreiseVorher = Home_Temp.sAnreise;
                        Home_Temp.sAbreiseVorher = Home_Temp.sAbreise;
                    }
                }

                // Cities come from the filtered list, so L_Orte only holds places that still have
                // matching hotels.
                for (int i = 0; i < Home_Temp.L_HF.Count; i++)
                {
                    if (Home_Temp.L_Orte.IndexOf(Home_Temp.L_HF[i].sOrt.Trim()) == -1)
                    {
                        Home_Temp.L_Orte.Add(Home_Temp.L_HF[i].sOrt.Trim());
                    }
                }

                if (Home_Temp.L_Orte != null)
                {
                    Home_Temp.L_Orte = Home_Temp.L_Orte.OrderBy(o => o).ToList();
                }

                return Home_Temp;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Get_HotellisteFilter
        /// <summary>
        /// Erstellt die Hotellisten für die Suche
        /// </summary>
        /// <param name="Home_Temp">Home-Objekt</param>
        /// <returns>Home-Objekt</returns>
        public Home Get_HotellisteFilter(Home Home_Temp, bool bVerfuegbarkeiten = true)
        {
            // Rebuilds L_HF from L_H. A hotel is kept only when it passes every active filter:
            // stars, maximum price, each ticked amenity and, for portals, the exact city. With
            // bVerfuegbarkeiten set, hotels without availability for the stay are removed
            // afterwards. The L_H list itself is only read, so the filters can be changed and
            // reapplied without reloading.
            try
            {
                Home_Temp.L_HF = new List<Hotel>();

                for (int i = 0; i < Home_Temp.L_H.Count; i++)
                {
                    // bAdd starts true and any failed filter clears it. The checks do not stop
                    // early, so every filter is evaluated for every hotel.
                    bool bAdd = true;

                    //Sterne
                    if ((!Home_Temp.bF1Stern || Home_Temp.L_H[i].iAnzSterne != 1) &&
                        (!Home_Temp.bF2Sterne || Home_Temp.L_H[i].iAnzSterne != 2) &&
                        (!Home_Temp.bF3Sterne || Home_Temp.L_H[i].iAnzSterne != 3) &&
                        (!Home_Temp.bF4Sterne || Home_Temp.L_H[i].iAnzSterne != 4) &&
                        (!Home_Temp.bF5Sterne || Home_Temp.L_H[i].iAnzSterne != 5) &&
                        (Home_Temp.bF1Stern || Home_Temp.bF2Sterne || Home_Temp.bF3Sterne || Home_Temp.bF4Sterne || Home_Temp.bF5Sterne))
                    {
                        // Star filter: when at least one star box is ticked, a hotel is dropped
                        // unless its count matches a ticked box. Example: with 3 and 4 ticked, a
                        // 5-star hotel fails every clause and is dropped, while a 4-star hotel is
                        // kept. Hotels with 0 stars are dropped whenever any box is ticked. With
                        // no box ticked, the last clause is false and nothing is removed.
                        bAdd = false;
                    }

                    //Preis
                    if(Home_Temp.iFPreis > 0 &&
                        Home_Temp.iFPreis != 500 &&
                        Home_Temp.L_H[i].dPreis > Home_Temp.iFPreis)
                    {
                        // The price limit is active only for values above 0 other than 500, the
                        // value Get_Hotelliste sets for "no limit". A hotel without a positive
                        // price keeps 999 from Get_GuenstigstenPreis and is dropped under any
                        // active limit below 999.
                        bAdd = false;
                    }

                    //Ausstattung
                    if (Home_Temp.bFAuto &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "AUTO") == null))
                    {
                        // Each amenity flag requires an Ausstattung entry whose sSpalte equals the
                        // given column name. A hotel with a null L_A fails every ticked amenity.
                        // Ticked amenities combine with AND, so a hotel must offer all of them.
                        bAdd = false;
                    }
                    if (Home_Temp.bFBabysitterservice &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "BABYSITTERSERVICE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFBar &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "BAR") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFBarzahlung &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "BARZAHLUNG") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFBerg &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "BERG") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFBootsverleih &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "BOOTSVERLEIH") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFBus &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "BUS") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFCafe &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "CAFE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFClub &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "CLUB") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFDeutsch &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "DEUTSCH") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFECKarte &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "ECKARTE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFEnglisch &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "ENGLISCH") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFFahrradverleih &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "FAHRRADVERLEIH") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFFitnesscenter &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "FITNESSCENTER") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFFranzoesisch &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "FRANZOESISCH") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFGarten &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "GARTEN") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFGepaecktransport &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "GEPAECKTRANSPORT") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFGesichtsbehandlung &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "GESICHTSBEHANDLUNG") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFGolf &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "GOLF") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFHaustiere &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "HAUSTIERE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFHotStone &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "HOTSTONE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFInternet &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "INTERNET") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFItalienisch &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "ITALIENISCH") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFKinderbetreuung &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "KINDERBETREUUNG") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFKlimaanlage &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "KLIMAANLAGE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFKreditkarte &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "KREDITKARTE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFMassage &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "MASSAGE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFMeer &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "MEER") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFMeerblick &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "MEERBLICK") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFParkplatz &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "PARKPLATZ") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFPool &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "POOL") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFRestaurant &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "RESTAURANT") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFSauna &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "SAUNA") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFSee &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "SEE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFSkifahren &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "SKIFAHREN") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFSolarium &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "SOLARIUM") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFSpanisch &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "SPANISCH") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFSpielplatz &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "SPIELPLATZ") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFTennis &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "TENNIS") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFTiefgarage &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "TIEFGARAGE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFTransfer &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "TRANSFER") == null))
                    {
                        bAdd = false;
                    }
                    // TRANSFER_BAHNHOF, TRANSFER_FLUGHAFEN and TRANSFER_SKILIFT are separate
                    // entries from plain TRANSFER. Each flag checks only its own entry.
                    if (Home_Temp.bFTransferBahnhof &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "TRANSFER_BAHNHOF") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFTransferFlughafen &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "TRANSFER_FLUGHAFEN") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFTransferSkilift &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "TRANSFER_SKILIFT") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFTv &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "TV") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFUebernachtungAllInclusive &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "UEBERNACHTUNG_ALLINCLUSIVE") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFUebernachtungFruehstueck &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "UEBERNACHTUNG_FRUEHSTUECK") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFUebernachtungHalbpension &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "UEBERNACHTUNG_HALBPENSION") == null))
                    {
                        bAdd = false;
                    }
                    // The flag for a stay without board is matched against the column name
                    // UEBERNACHTUNG_UEBERNACHTUNG.
                    if (Home_Temp.bFUebernachtungOhne &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "UEBERNACHTUNG_UEBERNACHTUNG") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFUebernachtungVollpension &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "UEBERNACHTUNG_VOLLPENSION") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFUeberweisung &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "UEBERWEISUNG") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFWandermoeglichkeit &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "WANDERMOEGLICHKEIT") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFWhirlpool &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "WHIRLPOOL") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFWillkommensgetraenk &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "WILLKOMMENSGETRAENK") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFWlan &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "WLAN") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFZentrum &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "ZENTRUM") == null))
                    {
                        bAdd = false;
                    }
                    if (Home_Temp.bFZug &&
                        (Home_Temp.L_H[i].L_A == null || Home_Temp.L_H[i].L_A.FirstOrDefault(o => o.sSpalte == "ZUG") == null))
                    {
                        bAdd = false;
                    }

                    // Portal searches need an exact city match, trimmed and case-insensitive.
                    // Get_Hotelliste's own search uses a substring match plus nearby hotels.
                    // Outside portals, or with a blank city, this check is skipped.
                    if (!string.IsNullOrWhiteSpace(Home_Temp.sPortal) &&
                        !string.IsNullOrWhiteSpace(Home_Temp.sOrt) &&
                        Home_Temp.sOrt.Trim().ToUpper() != Home_Temp.L_H[i].sOrt.Trim().ToUpper())
                    {
                        bAdd = false;
                    }

                    if(bAdd)
                    {
                        Home_Temp.L_HF.Add(Home_Temp.L_H[i]);
                    }
                }

                // Here availability runs only when the caller asks for it, both dates are set, and
                // at least one date equals its stored previous value. This step leaves
                // sAnreiseVorher and sAbreiseVorher unchanged.
                if (bVerfuegbarkeiten &&
                    Home_Temp.sAnreise != null &&
                    Home_Temp.sAbreise != null)
                {
                    if (Home_Temp.sAnreise == Home_Temp.sAnreiseVorher ||
                        Home_Temp.sAbreise == Home_Temp.sAbreiseVorher)
                    {
                        // Same index-adjusted removal as in Get_HotellisteSuche: i-- revisits the
                        // slot the next hotel moved into.
                        for (int i = 0; i < Home_Temp.L_HF.Count; i++)
                        {
                            if (!Check_Verfuegbarkeiten(Home_Temp, i))
                            {
                                Home_Temp.L_HF.RemoveAt(i);
                                i--;
                            }
                            else if (!Home_Temp.L_HF[i].bAnfrage)
                            {
                                Home_Temp.L_HF[i].dPreis = Get_GuenstigstenPreis(Home_Temp.L_HF[i].sHotelId, Home_Temp.sAnreise, Home_Temp.sAbreise);
                            }
                        }
                    }
                }

                // bFAktualisieren is always false when this method returns normally.
                Home_Temp.bFAktualisieren = false;

                return Home_Temp;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Check_Verfuegbarkeiten
        /// <summary>
        /// Prüft Verfügbarkeiten (Anreise bis Jahresende und Abreise nach Jahresende)
        /// </summary>
        /// <param name="Home_Temp"></param>
        /// <returns></returns>
        private bool Check_Verfuegbarkeiten(Home Home_Temp,  int iIndex)
        {
            // Checks one hotel's stay against VERFUEGBARKEIT, which is queried per hotel and year.
            // The stay is split at year boundaries and every part must pass Get_Verfuegbarkeiten.
            // A stay within one year needs one query. A stay across one year change needs two. Any
            // other year difference checks the arrival year to its end, the whole following year,
            // and the departure year from its start. The dates are parsed with Convert.ToDateTime,
            // which throws on unreadable text.
            try
            {
                bool bVerfuegbarkeit = false;

                // Example: arrival on day 10 and departure on day 14 of the same year give a
                // single check of days 10 to 13.
                if (Convert.ToDateTime(Home_Temp.sAnreise).Year == Convert.ToDateTime(Home_Temp.sAbreise).Year)
                {
                    bVerfuegbarkeit = Get_Verfuegbarkeiten(Home_Temp.L_HF[iIndex].sHotelId, Convert.ToDateTime(Home_Temp.sAnreise), Convert.ToDateTime(Home_Temp.sAbreise));
                }
                else if (Convert.ToDateTime(Home_Temp.sAnreise).Year == (Convert.ToDateTime(Home_Temp.sAbreise).Year - 1))
                {
                    //Jahresende abrufen
                    bVerfuegbarkeit = Get_Verfuegbarkeiten(Home_Temp.L_HF[iIndex].sHotelId, (Convert.ToDateTime(Home_Temp.sAnreise)), (new DateTime(Convert.ToDateTime(Home_Temp.sAnreise).Year, 12, 31)));

                    //Jahreswechsel abrufen
                    if(bVerfuegbarkeit)
                    {
                        // The second part starts on day 1 of the departure year. It runs only if
                        // the first part passed, so a failure saves the query.
                        bVerfuegbarkeit = Get_Verfuegbarkeiten(Home_Temp.L_HF[iIndex].sHotelId, (new DateTime(Convert.ToDateTime(Home_Temp.sAbreise).Year, 1, 1)), (Convert.ToDateTime(Home_Temp.sAbreise)));
                    }
                }
                else
                {
                    //Jahresende abrufen
                    bVerfuegbarkeit = Get_Verfuegbarkeiten(Home_Temp.L_HF[iIndex].sHotelId, (Convert.ToDateTime(Home_Temp.sAnreise)), (new DateTime(Convert.ToDateTime(Home_Temp.sAnreise).Year, 12, 31)));

                    //Jahreswechsel abrufen
                    if (bVerfuegbarkeit)
                    {
                        // The year after arrival is checked as a whole, from its first to its last
                        // day, and only when the part before it passed.
                        bVerfuegbarkeit = Get_Verfuegbarkeiten(Home_Temp.L_HF[iIndex].sHotelId, (new DateTime(Convert.ToDateTime(Home_Temp.sAnreise).Year + 1, 1, 1)), (new DateTime(Convert.ToDateTime(Home_Temp.sAnreise).Year + 1, 12, 31)));
                    }
                    if (bVerfuegbarkeit)
                    {
                        // The last part runs from the start of the departure year to the departure
                        // day.
                        bVerfuegbarkeit = Get_Verfuegbarkeiten(Home_Temp.L_HF[iIndex].sHotelId, (new DateTime(Convert.ToDateTime(Home_Temp.sAbreise).Year, 1, 1)), (Convert.ToDateTime(Home_Temp.sAbreise)));
                    }
                }

                return bVerfuegbarkeit;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Get_Verfuegbarkeiten
        /// <summary>
        /// Prüft Verfügbarkeiten
        /// </summary>
        /// <param name="sHotelId">Hotel-Id</param>
        /// <param name="DateTime_Anreise">Anreisedatum</param>
        /// <param name="DateTime_Abreise">Abreisedatum</param>
        /// <returns></returns>
        private bool Get_Verfuegbarkeiten(string sHotelId, DateTime DateTime_Anreise, DateTime DateTime_Abreise)
        {
            // Returns true when at least one VERFUEGBARKEIT row for the hotel and the arrival's
            // year has no value of 0 or less in the day columns. Blank cells count as available.
            // The checked nights run from the arrival day up to, but not including, the departure
            // day, identified by day of year.
            try
            {
                //Funktionen initialisieren
                IxneDex.Database.SqlFunctions SqlFunctions_Temp = new IxneDex.Database.SqlFunctions();
                Functions Functions_Temp = new Functions();

                string sTage = "";
                bool bVerfuegbarkeit = false;

                // Day-of-year numbers become column names padded to three digits. Example: arrival
                // day 45 and departure day 48 give TAG045, TAG046 and TAG047; the departure day is
                // left out.
                for (int i = DateTime_Anreise.DayOfYear; i < DateTime_Abreise.DayOfYear; i++)
                {
                    sTage = sTage + "TAG" + i.ToString().PadLeft(3, '0') + ", ";
                }

                // When the departure's day number is not above the arrival's, the list stays empty
                // and the method returns false without a query.
                if (!string.IsNullOrWhiteSpace(sTage))
                {
                    // Removes the trailing ", " left by the loop.
                    sTage = sTage.Substring(0, sTage.Length - 2);

                    // The year comes from the arrival date only, so callers pass ranges inside one
                    // year, as Check_Verfuegbarkeiten does.
                    DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sTage + " from VERFUEGBARKEIT where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and JAHR='" + DateTime_Anreise.Year.ToString() + "'");

                    if (DataTable_Temp.Rows.Count > 0)
                    {
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            bool bAdd = true;

                            foreach (DataColumn DataColumn_Temp in DataTable_Temp.Columns)
                            {
                                // Cells are converted with Convert.ToInt32. Any value of 0 or less
                                // marks the row as unavailable and ends the scan of its columns.
                                if (!string.IsNullOrWhiteSpace(DataTable_Temp.Rows[i][DataColumn_Temp].ToString()) && Convert.ToInt32(DataTable_Temp.Rows[i][DataColumn_Temp]) <= 0)
                                {
                                    bAdd = false;
                                    break;
                                }
                            }

                            // Once one row has passed, the result stays true. Later rows are still
                            // scanned but cannot change it.
                            if (!bVerfuegbarkeit)
                            {
                                if (bAdd)
                                {
                                    bVerfuegbarkeit = true;
                                }
                            }
                        }
                    }
                }

                return bVerfuegbarkeit;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Get_GuenstigstenPreis
        /// <summary>
        /// Günstigster Preis für ein Zeitraum
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sAnreise"></param>
        /// <param name="sAbreise"></param>
        /// <returns></returns>
        private double Get_GuenstigstenPreis(string sHotelId, string sAnreise, string sAbreise)
        {
            // Returns the hotel's lowest positive daily price over the stay. The stay is split by
            // calendar year and the smallest yearly result is taken. Without both dates, the whole
            // current year is scanned.
            try
            {
                //Funktionen initialisieren
                IxneDex.Database.SqlFunctions SqlFunctions_Temp = new IxneDex.Database.SqlFunctions();
                Functions Functions_Temp = new Functions();

                // 999 is both the start value and the result when no lower price exists, so a
                // daily price of 999 or more is never reported.
                double dPreis = 999;
                // Day range of a whole year, used for years priced in full.
                int iStart = 1;
                int iEnde = 366;

                if (!string.IsNullOrWhiteSpace(sAnreise) && !string.IsNullOrWhiteSpace(sAbreise))
                {
                    // Get_Datetime parses both texts. Unlike the availability check, the departure
                    // day itself belongs to the priced range.
                    DateTime DateTime_Anreise = Functions_Temp.Get_Datetime(sAnreise);
                    DateTime DateTime_Abreise = Functions_Temp.Get_Datetime(sAbreise);

                    if (DateTime_Anreise.Year != DateTime_Abreise.Year)
                    {
                        // Walks every year from arrival to departure. Example: arrival on day 364
                        // of one year and departure on day 3 of the next prices days 364 to 366 of
                        // the first year and days 1 to 3 of the second. Any year in between is
                        // priced in full.
                        for (int i = DateTime_Anreise.Year; i <= DateTime_Abreise.Year; i++)
                        {
                            if (i == DateTime_Anreise.Year)
                            {
                                // iEnde is 366 in every year, so the column TAG366 is part of this
                                // query even in years with 365 days.
                                dPreis = Math.Min(dPreis, Get_GuenstigstenPreisJahr(sHotelId, DateTime_Anreise.DayOfYear, iEnde, i));
                            }
                            else if (i == DateTime_Abreise.Year)
                            {
                                dPreis = Math.Min(dPreis, Get_GuenstigstenPreisJahr(sHotelId, iStart, DateTime_Abreise.DayOfYear, i));
                            }
                            else
                            {
                                dPreis = Math.Min(dPreis, Get_GuenstigstenPreisJahr(sHotelId, iStart, iEnde, i));
                            }
                        }
                    }
                    else
                    {
                        // Same-year stay: one query over the days from arrival to departure, both
                        // included. Get_GuenstigstenPreisJahr needs the arrival's day number to be
                        // no greater than the departure's.
                        dPreis = Get_GuenstigstenPreisJahr(sHotelId, DateTime_Anreise.DayOfYear, DateTime_Abreise.DayOfYear, DateTime_Anreise.Year);
                    }
                }
                else
                {
                    // Without dates: days 1 to 366 of the current year.
                    dPreis = Get_GuenstigstenPreisJahr(sHotelId, iStart, iEnde, DateTime.Now.Year);
                }

                return dPreis;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Get_GuenstigstenPreisJahr
        /// <summary>
        /// Günstigster Preis für ein Jahr
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="iStart"></param>
        /// <param name="iEnde"></param>
        /// <param name="iJahr"></param>
        /// <returns></returns>
        private double Get_GuenstigstenPreisJahr(string sHotelId, int iStart, int iEnde, int iJahr)
        {
            // Queries, for one year, the minimum price per day column over all PREISE rows of the
            // hotel with PREISTYP 0. It then returns the smallest positive minimum, or 999 if none
            // lies below 999. iStart must not be greater than iEnde, otherwise the day list stays
            // empty and the Substring call below throws.
            try
            {
                //Funktionen initialisieren
                IxneDex.Database.SqlFunctions SqlFunctions_Temp = new IxneDex.Database.SqlFunctions();
                Functions Functions_Temp = new Functions();

                double dPreis = 999;
                string sTage = "";

                for (int i = iStart; i <= iEnde; i++)
                {
                    // NULLIF turns 0 into NULL, so MIN ignores days priced at 0, and each
                    // aggregate keeps its TAGnnn alias. Example: iStart 5 and iEnde 6 give
                    // MIN(NULLIF(TAG005, 0)) as TAG005, MIN(NULLIF(TAG006, 0)) as TAG006.
                    sTage = sTage + "MIN(NULLIF(TAG" + i.ToString().PadLeft(3, '0') + ", 0)) as TAG" + i.ToString().PadLeft(3, '0') + ", ";
                }

                // Removes the trailing ", " left by the loop.
                sTage = sTage.Substring(0, sTage.Length - 2);

                // The outer select holds only aggregates, so it returns one row. A cell is NULL
                // where no row has a non-zero price for that day.
                DataTable DataTable_Temp = SqlFunctions_Temp.Get_DataFromDatabase("select " + sTage + " from (select * from PREISE where HOTEL_ID='" + Functions_Temp.Check_Eingaben(sHotelId, true, -1) + "' and PREISTYP='0' and JAHR='" + iJahr.ToString() + "') PREISE_TEMP");

                for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                {
                    foreach (DataColumn DataColumn_Temp in DataTable_Temp.Columns)
                    {
                        // Empty cells, the NULL results of the aggregate, are skipped before
                        // conversion.
                        if (!string.IsNullOrWhiteSpace(DataTable_Temp.Rows[i][DataColumn_Temp].ToString()))
                        {
                            double dPreisTemp = Convert.ToDouble(DataTable_Temp.Rows[i][DataColumn_Temp]);

                            // The > 0 check also excludes negative prices, which NULLIF leaves in
                            // place. Example: minima of NULL, 85, 79 and 120 give 79. If every
                            // minimum were 1200, the result would stay 999.
                            if (dPreisTemp < dPreis && dPreisTemp > 0)
                            {
                                dPreis = dPreisTemp;
                            }
                        }
                    }
                }

                return dPreis;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
