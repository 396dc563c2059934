/*
 * Reads, creates and updates a hotel's row of feature flags in the LIZENZEN table, with each
 * boolean column mapped to a property of Lizenz. Get_Lizenz builds a Lizenz from the row found by
 * HOTEL_ID. Insert_Lizenz writes a new row with almost every flag off. Update_Lizenz writes every
 * flag of a Lizenz back by its row ID, then reacts when the GOOGLE_HOTELS flag changes. Each
 * method creates its own Functions and SqlFunctions, so calls share no state here; the Id that
 * Get_Lizenz fills in is what Update_Lizenz uses to find the row.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Admin.MasterLogin
{
    /// <summary>
    /// Has no fields and an empty constructor, so an instance can be created for a single call and
    /// thrown away.
    /// </summary>
    public class LizenzFunctions
    {
        #region -------------------------------- Konstruktor --------------------------------
        public LizenzFunctions() { }
        #endregion -------------------------------- Konstruktor --------------------------------


        #region -------------------------------- Get --------------------------------
        /// <summary>
        /// Returns a Lizenz for the hotel, with the flags read from LIZENZEN. With bTixoSenden set,
        /// it also fills Tixo from the PASSWORT column of the joined HOTEL row. sBenutzername is
        /// only copied into sUser and plays no part in the query.
        /// </summary>
        public Lizenz Get_Lizenz(string sHotelId, string sBenutzername, bool bTixoSenden = false)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oData = new SqlFunctions();

            try
            {
                // The object is built before the query runs, so when no row matches, the caller
                // still gets a Lizenz carrying only sUser and sHotelId, with every other property
                // at its default.
                Lizenz oLizenz = new Lizenz();
                oLizenz.sUser = sBenutzername;
                oLizenz.sHotelId = sHotelId;

                DataTable dt = null;
                // Only this branch joins HOTEL. PASSWORT exists in the result only here, and the
                // read near the end of the loop must be guarded by the same flag.
                if (bTixoSenden)
                {
                    dt = oData.Get_DataFromDatabase("select LIZENZEN.*, HOTEL.PASSWORT from LIZENZEN inner join HOTEL on LIZENZEN.HOTEL_ID = HOTEL.HOTEL_ID where LIZENZEN.HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
                }
                else
                {
                    // Without the flag, only LIZENZEN columns are selected; reading PASSWORT from
                    // this result would fail because the column is absent.
                    dt = oData.Get_DataFromDatabase("select * from LIZENZEN where HOTEL_ID='" + oFunctions.Check_Eingaben(sHotelId, true, -1) + "'");
                }

                if (dt != null)
                {
                    // Each pass overwrites the same Lizenz instead of collecting results, so if
                    // several rows share the HOTEL_ID, the values of the last row returned remain.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Id is the row key that Update_Lizenz later puts in its where clause, so
                        // a Lizenz passed to the update should come from this method.
                        oLizenz.Id = (Guid)oFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                        // Each flag goes through Check_NullValues with the "BOOL" kind before
                        // Convert.ToBoolean, so a database null is handled before the conversion
                        // instead of reaching Convert directly.
                        oLizenz.bAcihotel = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ACIHOTEL"], "BOOL"));
                        oLizenz.bChanneldirect = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["CHANNELDIRECT"], "BOOL"));
                        oLizenz.bChannelpro = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["CHANNELPRO"], "BOOL"));
                        oLizenz.bChannelrush = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["CHANNELRUSH"], "BOOL"));
                        oLizenz.bCultuzz = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["CULTUZZ"], "BOOL"));
                        // The property bDirs21S is filled from the LANLAVIK column, not from a
                        // column with a matching name. Update_Lizenz writes it back to LANLAVIK,
                        // so both sides must keep this pairing.
                        oLizenz.bDirs21S = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["LANLAVIK"], "BOOL"));
                        oLizenz.bDirs21E = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["DIRS21E"], "BOOL"));
                        oLizenz.bEzYield = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["EZYIELD"], "BOOL"));
                        oLizenz.bFigaro = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["FIGARO"], "BOOL"));
                        oLizenz.bGnaes = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["GNAES"], "BOOL"));
                        oLizenz.bHotelpartner = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HOTELPARTNER"], "BOOL"));
                        oLizenz.bHotelNetSolutions = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HOTELNETSOLUTIONS"], "BOOL"));
                        oLizenz.bImWeb = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["IMWEB"], "BOOL"));
                        oLizenz.bFeratel = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["FERATEL"], "BOOL"));
                        oLizenz.bParityrate = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["PARITYRATE"], "BOOL"));
                        oLizenz.bRatetiger = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["RATETIGER"], "BOOL"));
                        oLizenz.bSiteminder = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["SITEMINDER"], "BOOL"));
                        oLizenz.bSmarthotel = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["SMARTHOTEL"], "BOOL"));
                        oLizenz.bSpider = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["SPIDER"], "BOOL"));
                        oLizenz.bTomas = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["TOMAS"], "BOOL"));
                        oLizenz.bViato = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["VIATO"], "BOOL"));
                        oLizenz.bAida = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["AIDA"], "BOOL"));
                        oLizenz.bCasablanca = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["CASABLANCA"], "BOOL"));
                        oLizenz.bFidelio = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["FIDELIO"], "BOOL"));
                        oLizenz.bFrontmanager = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["FRONTMANAGER"], "BOOL"));
                        oLizenz.bGastrodat = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["GASTRODAT"], "BOOL"));
                        oLizenz.bHogasys = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HOGASYS"], "BOOL"));
                        oLizenz.bHope = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HOPE"], "BOOL"));
                        oLizenz.bHores = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HORES"], "BOOL"));
                        oLizenz.bHotline = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HOTLINE"], "BOOL"));
                        oLizenz.bHs3 = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HS3"], "BOOL"));
                        oLizenz.bBridetec = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["BRIDETEC"], "BOOL"));
                        oLizenz.bProtel = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["PROTEL"], "BOOL"));
                        oLizenz.bSihot = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["SIHOT"], "BOOL"));
                        oLizenz.bTekowin = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["TEKOWIN"], "BOOL"));
                        oLizenz.bWinhotel = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["WINHOTEL"], "BOOL"));
                        oLizenz.bVelox = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["VELOX"], "BOOL"));
                        oLizenz.bXsoft = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["XSOFT"], "BOOL"));
                        oLizenz.bBooking = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["BOOKING"], "BOOL"));
                        oLizenz.bHrs = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HRS"], "BOOL"));
                        oLizenz.bTrivago = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["TRIVAGO"], "BOOL"));
                        oLizenz.bExpedia = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["EXPEDIA"], "BOOL"));
                        oLizenz.bLiverate = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["LIVERATE"], "BOOL"));
                        oLizenz.bSix = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["SIX"], "BOOL"));
                        oLizenz.bConcardis = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["CONCARDIS"], "BOOL"));
                        oLizenz.bAdyen = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ADYEN"], "BOOL"));
                        oLizenz.bHobex = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["HOBEX"], "BOOL"));
                        oLizenz.bAllianz = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ALLIANZ"], "BOOL"));
                        oLizenz.bErvAt = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ERV_AT"], "BOOL"));
                        oLizenz.bErvDe = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ERV_DE"], "BOOL"));
                        oLizenz.bGoogle = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["GOOGLE"], "BOOL"));
                        oLizenz.bFacebook = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["FACEBOOK"], "BOOL"));
                        oLizenz.bEtracker = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ETRACKER"], "BOOL"));
                        oLizenz.bMyhotelshop = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["MYHOTELSHOP"], "BOOL"));
                        oLizenz.bGoogleHotels = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["GOOGLE_HOTELS"], "BOOL"));
                        oLizenz.bVoucher = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["VOUCHER"], "BOOL"));
                        oLizenz.bKreditkarte = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["KREDITKARTEN"], "BOOL"));
                        oLizenz.bIbe = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["IBE"], "BOOL"));
                        oLizenz.bIbeV5 = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["IBEV5"], "BOOL"));
                        oLizenz.bPortal = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["PORTAL"], "BOOL"));
                        oLizenz.bOnePage = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ONEPAGE"], "BOOL"));
                        oLizenz.bAngebotmanager = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["ANGEBOTSMANAGER"], "BOOL"));
                        oLizenz.bTravelseller = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["TRAVELSELLER"], "BOOL"));
                        oLizenz.bKurzurlaub = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["KURZURLAUB"], "BOOL"));
                        oLizenz.bKurzmalweg = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["KURZMALWEG"], "BOOL"));
                        oLizenz.bSeekda = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[i]["SEEKDA"], "BOOL"));

                        // This check repeats the branch choice above, because PASSWORT is only in
                        // the joined result.
                        if (bTixoSenden)
                        {
                            // The "STRING" kind is converted with ToString, so Tixo holds the
                            // password column as text.
                            oLizenz.Tixo = oFunctions.Check_NullValues(dt.Rows[i]["PASSWORT"], "STRING").ToString();
                        }
                    }
                }
                return oLizenz;
            }
            catch (Exception ex)
            {
                // Logs the failure with the hotel ID and this method's name, then rethrows with
                // throw; (not throw ex), so the caller still sees the exception with its original
                // stack trace.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion -------------------------------- Get --------------------------------



        #region -------------------------------- Insert --------------------------------
        /// <summary>
        /// Creates the LIZENZEN row for a hotel, with all flags false except two fixed true values
        /// and IBE taken from bIbe. Returns false without writing anything when sHotelId is null;
        /// otherwise returns true once Save_DataToDatabase returns without throwing.
        /// </summary>
        public bool Insert_Lizenz(string sHotelId, string sBenutzername, bool bIbe)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oData = new SqlFunctions();

            string sql;

            try
            {
                // Only null is rejected here; an empty or blank hotel ID still goes on to the
                // insert.
                if (sHotelId != null)
                {
                    // A null or whitespace user name is replaced by an empty string, so
                    // GEAENDERT_VON is written as '' and never as the text of a null.
                    if (string.IsNullOrWhiteSpace(sBenutzername))
                    {
                        sBenutzername = "";
                    }

                    // Values are matched to the column list only by position. The 65 flag values
                    // after ID and HOTEL_ID line up with the 65 flag columns, so the bIbe value
                    // lands on IBE and the second fixed true lands on PORTAL. A column added to or
                    // removed from one list must be added to or removed from the other at the same
                    // place.
                    sql = "insert LIZENZEN (ID, HOTEL_ID, ACIHOTEL, CHANNELDIRECT, CHANNELPRO, CHANNELRUSH, CULTUZZ, LANLAVIK, EZYIELD, FIGARO, GNAES, HOTELPARTNER, PARITYRATE, RATETIGER, SITEMINDER, SPIDER, VIATO, AIDA, CASABLANCA, FIDELIO, FRONTMANAGER, GASTRODAT, HOGASYS, HOPE, HORES, HOTLINE, HS3, BRIDETEC, PROTEL, SIHOT, TEKOWIN, WINHOTEL, VELOX, XSOFT, BOOKING, HRS, TRIVAGO, EXPEDIA, LIVERATE, SIX, GOOGLE, FACEBOOK, ETRACKER, MYHOTELSHOP, KREDITKARTEN, SMARTHOTEL, ALLIANZ, ERV_AT, ERV_DE, IBE, AIRBNB, PORTAL, CONCARDIS, VOUCHER, TOMAS, IMWEB, FERATEL, HOTELNETSOLUTIONS, ONEPAGE, HOBEX, ANGEBOTSMANAGER, GOOGLE_HOTELS, TRAVELSELLER, KURZURLAUB, KURZMALWEG, SEEKDA, DIRS21E, GEAENDERT_VON, GEAENDERT_DATUM) values ('" +
                    Guid.NewGuid().ToString() + "', '" + oFunctions.Check_Eingaben(sHotelId, true, -1) + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    true + "', '" +
                    false + "', '" +
                    false + "', '" +
                    bIbe + "', '" +
                    false + "', '" +
                    true + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" +
                    false + "', '" + 
                    oFunctions.Check_Eingaben(sBenutzername, true, -1) + "', '" +
                    DateTime.Now + "')";

                    // Each bool in the list is concatenated as the text "True" or "False", and
                    // DateTime.Now is concatenated in the current culture's format. So the stored
                    // values depend on how the database converts those strings.
                    oData.Save_DataToDatabase(sql, false);

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Unlike Get_Lizenz and Update_Lizenz, this method swallows the exception after
                // logging it, so callers only see false.
                return false;
            }
        }
        #endregion -------------------------------- Insert --------------------------------



        #region -------------------------------- Update --------------------------------
        /// <summary>
        /// Writes every flag of Lizenz_Temp to the row with its Id. Then it may delete the hotel's
        /// GuestPro rates and update the hotel list when the GOOGLE_HOTELS flag has changed or no
        /// IBE remains. Finally it records the edited Lizenz in the data log. Returns false for a
        /// null Lizenz_Temp; other failures are logged and rethrown.
        /// </summary>
        public bool Update_Lizenz(Lizenz Lizenz_Temp, string sUser, string sPfadGoogle)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oData = new SqlFunctions();

            string sql;

            try
            {
                // Holds the GOOGLE_HOTELS value stored before this update. It stays false when no
                // row is found, so a hotel without a row counts as previously off.
                bool bGoogleHotels_Vorher = false;

                if (Lizenz_Temp != null)
                {
                    // This read must come before the update below. If it ran afterwards, it would
                    // see the new value, and both change checks further down would never fire.
                    DataTable dt = oData.Get_DataFromDatabase("select GOOGLE_HOTELS from LIZENZEN where HOTEL_ID='" + oFunctions.Check_Eingaben(Lizenz_Temp.sHotelId, true, -1) + "'");
                    // The row is looked up by HOTEL_ID here, but the update targets ID. Only the
                    // first matching row is used for the previous value.
                    if (dt.Rows.Count > 0)
                    {
                        bGoogleHotels_Vorher = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[0]["GOOGLE_HOTELS"], "BOOL").ToString());
                    }

                    // The user written to GEAENDERT_VON is Lizenz_Temp.sUser, while the sUser
                    // parameter is used for the rate deletion, the hotel-list edit and the data
                    // log.
                    sql = "update LIZENZEN set ACIHOTEL='" + Lizenz_Temp.bAcihotel +
                    "', CHANNELDIRECT='" + Lizenz_Temp.bChanneldirect +
                    "', CHANNELPRO='" + Lizenz_Temp.bChannelpro +
                    "', CHANNELRUSH='" + Lizenz_Temp.bChannelrush +
                    "', CULTUZZ='" + Lizenz_Temp.bCultuzz +
                    "', LANLAVIK='" + Lizenz_Temp.bDirs21S +
                    "', DIRS21E='" + Lizenz_Temp.bDirs21E +
                    "', EZYIELD='" + Lizenz_Temp.bEzYield +
                    "', FIGARO='" + Lizenz_Temp.bFigaro +
                    "', GNAES='" + Lizenz_Temp.bGnaes +
                    "', HOTELPARTNER='" + Lizenz_Temp.bHotelpartner +
                    "', HOTELNETSOLUTIONS='" + Lizenz_Temp.bHotelNetSolutions +
                    "', IMWEB='" + Lizenz_Temp.bImWeb +
                    "', FERATEL='" + Lizenz_Temp.bFeratel +
                    "', PARITYRATE='" + Lizenz_Temp.bParityrate +
                    "', RATETIGER='" + Lizenz_Temp.bRatetiger +
                    "', SITEMINDER='" + Lizenz_Temp.bSiteminder +
                    "', SPIDER='" + Lizenz_Temp.bSpider +
                    "', TOMAS='" + Lizenz_Temp.bTomas +
                    "', VIATO='" + Lizenz_Temp.bViato +
                    "', AIDA='" + Lizenz_Temp.bAida +
                    "', CASABLANCA='" + Lizenz_Temp.bCasablanca +
                    "', FIDELIO='" + Lizenz_Temp.bFidelio +
                    "', FRONTMANAGER='" + Lizenz_Temp.bFrontmanager +
                    "', GASTRODAT='" + Lizenz_Temp.bGastrodat +
                    "', HOGASYS='" + Lizenz_Temp.bHogasys +
                    "', HOPE='" + Lizenz_Temp.bHope +
                    "', HORES='" + Lizenz_Temp.bHores +
                    "', HOTLINE='" + Lizenz_Temp.bHotline +
                    "', HS3='" + Lizenz_Temp.bHs3 +
                    "', BRIDETEC='" + Lizenz_Temp.bBridetec +
                    "', PROTEL='" + Lizenz_Temp.bProtel +
                    "', SIHOT='" + Lizenz_Temp.bSihot +
                    "', TEKOWIN='" + Lizenz_Temp.bTekowin +
                    "', WINHOTEL='" + Lizenz_Temp.bWinhotel +
                    "', VELOX='" + Lizenz_Temp.bVelox +
                    "', XSOFT='" + Lizenz_Temp.bXsoft +
                    "', BOOKING='" + Lizenz_Temp.bBooking +
                    "', HRS='" + Lizenz_Temp.bHrs +
                    "', TRIVAGO='" + Lizenz_Temp.bTrivago +
                    "', EXPEDIA='" + Lizenz_Temp.bExpedia +
                    "', LIVERATE='" + Lizenz_Temp.bLiverate +
                    "', SIX='" + Lizenz_Temp.bSix +
                    "', CONCARDIS='" + Lizenz_Temp.bConcardis +
                    "', ADYEN='" + Lizenz_Temp.bAdyen +
                    "', HOBEX='" + Lizenz_Temp.bHobex +
                    "', GOOGLE='" + Lizenz_Temp.bGoogle +
                    "', FACEBOOK='" + Lizenz_Temp.bFacebook +
                    "', ETRACKER='" + Lizenz_Temp.bEtracker +
                    "', MYHOTELSHOP='" + Lizenz_Temp.bMyhotelshop +
                    "', GOOGLE_HOTELS='" + Lizenz_Temp.bGoogleHotels +
                    "', VOUCHER='" + Lizenz_Temp.bVoucher +
                    "', KREDITKARTEN='" + Lizenz_Temp.bKreditkarte +
                    "', SMARTHOTEL='" + Lizenz_Temp.bSmarthotel +
                    "', ALLIANZ='" + Lizenz_Temp.bAllianz +
                    "', ERV_AT='" + Lizenz_Temp.bErvAt +
                    "', ERV_DE='" + Lizenz_Temp.bErvDe +
                    "', IBE='" + Lizenz_Temp.bIbe +
                    "', PORTAL='" + Lizenz_Temp.bPortal +
                    "', ONEPAGE='" + Lizenz_Temp.bOnePage +
                    "', ANGEBOTSMANAGER='" + Lizenz_Temp.bAngebotmanager +
                    "', TRAVELSELLER='" + Lizenz_Temp.bTravelseller +
                    "', IBEV5='" + Lizenz_Temp.bIbeV5 +
                    "', KURZURLAUB='" + Lizenz_Temp.bKurzurlaub +
                    "', KURZMALWEG='" + Lizenz_Temp.bKurzmalweg +
                    "', SEEKDA='" + Lizenz_Temp.bSeekda +
                    "', GEAENDERT_VON='" + oFunctions.Check_Eingaben(Lizenz_Temp.sUser, true, -1) +
                    "', GEAENDERT_DATUM='" + DateTime.Now +
                    "' where ID='" + Lizenz_Temp.Id + "'";

                    oData.Save_DataToDatabase(sql, false);

                    // && binds tighter than ||, so this reads (flag changed and now off) or (flag
                    // on while both bIbe and bIbeV5 are off). Example: before true, now false →
                    // the first part holds. Before false, now true with no IBE → the second part
                    // holds. Before true, now true with bIbe on → neither part holds, so no
                    // deletion is considered.
                    if (Lizenz_Temp.bGoogleHotels != bGoogleHotels_Vorher && !Lizenz_Temp.bGoogleHotels || !Lizenz_Temp.bIbe && !Lizenz_Temp.bIbeV5 && Lizenz_Temp.bGoogleHotels) // Preise löschen wenn das Gästepro deaktiviert oder in keiner IBE vorkommt
                    {
                        Boolean bGooHoAktiv = false;

                        // The rates are kept while the interface row for this hotel is marked
                        // active in SCHNITTSTELLE_GOOGLEHOTELS.
                        dt = oData.Get_DataFromDatabase("select AKTIV from SCHNITTSTELLE_GOOGLEHOTELS where HOTEL_ID='" + oFunctions.Check_Eingaben(Lizenz_Temp.sHotelId, true, -1) + "'");
                        if (dt.Rows.Count > 0)
                        {
                            // With no interface row, bGooHoAktiv stays false, so the rates below
                            // are deleted.
                            bGooHoAktiv = Convert.ToBoolean(oFunctions.Check_NullValues(dt.Rows[0]["AKTIV"], "BOOL").ToString());
                        }

                        if (!bGooHoAktiv)
                        {
                            IxneDex.BusinessLayer.Connect.Portal.Google.OTA_HotelRateAmountNotifRQFunctions oGuestPro = new IxneDex.BusinessLayer.Connect.Portal.Google.OTA_HotelRateAmountNotifRQFunctions();
                            // The sUser parameter is passed on here as the acting user for the
                            // deletion.
                            oGuestPro.Delete_AllRates(Lizenz_Temp.sHotelId, sUser);
                        }
                    }

                    // This check runs on its own, apart from the deletion condition above, so
                    // turning the flag on or off always updates the hotel list, whatever the IBE
                    // flags are.
                    if (Lizenz_Temp.bGoogleHotels != bGoogleHotels_Vorher)
                    {
                        IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.GoogleFunctions oGoogle = new IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.GoogleFunctions();
                        // Passes the new flag value and sPfadGoogle so that Edit_Hotelliste can
                        // add the hotel to the list or remove it.
                        oGoogle.Edit_Hotelliste(Lizenz_Temp.sHotelId, Lizenz_Temp.bGoogleHotels, sPfadGoogle, sUser);
                    }

                    // Runs only after the update and any follow-up steps succeed. Lizenz_Temp is
                    // serialized with XmlSerializer and logged under the action "BEARBEITEN" with
                    // its hotel ID and row Id.
                    oFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(Lizenz)), Lizenz_Temp, "BEARBEITEN", "Lizenz", sUser, Lizenz_Temp.sHotelId, Lizenz_Temp.Id.ToString(), "");

                    return true;
                }
                else
                {
                    // A null Lizenz_Temp writes nothing and logs nothing; the caller only gets
                    // false.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // As in Get_Lizenz, the failure is logged with the hotel ID and then rethrown, so
                // the caller sees the exception after it is logged. Any steps that already ran
                // before the exception stay in effect.
                oFunctions.Write_ProtokollFehler(Lizenz_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion -------------------------------- Update --------------------------------
    }
}
