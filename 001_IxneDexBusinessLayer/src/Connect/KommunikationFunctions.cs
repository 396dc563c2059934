/*
 * Connects the hotel system to external channel managers and booking portals. It pushes new and
 * cancelled reservations, pushes changes in availability, prices, package prices, minimum stay and
 * arrival or departure days, pulls reservations in background tasks, and sends complete data sets.
 * Change handling runs in two passes over the same change rows: each Check_Send...Aenderung pass
 * calls Update_AenderungenSchnittstelle for every interface column the hotel is not linked to and
 * then Delete_AenderungenSchnittstelle, and the matching Send_...Aenderung pass sends, per linked
 * interface, only rows whose column reads 'False'. The only link between methods is database
 * state, since the class keeps none. Each work method catches every exception at its top, logs it
 * and, except for the payment check, mails it, so a failure ends that run without reaching the
 * caller.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Connect.Channelmanager;
using IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik;
using IxneDex.BusinessLayer.Connect.Channelmanager.Feratel;
using IxneDex.BusinessLayer.Connect.Channelmanager.Seekda;
using IxneDex.BusinessLayer.Connect.Channelmanager.siteminder;
using IxneDex.BusinessLayer.Connect.Channelmanager.Smarthotel;
using IxneDex.BusinessLayer.Connect.Channelmanager.Tomas;
using IxneDex.BusinessLayer.Connect.Channelmanager.Viato;
using IxneDex.BusinessLayer.Connect.Portal.BookingCom;
using IxneDex.BusinessLayer.Connect.Portal.Expedia;
using IxneDex.BusinessLayer.Connect.Portal.Google;
using IxneDex.BusinessLayer.Connect.Portal.HRS;
using IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg;
using IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub;
using IxneDex.BusinessLayer.Connect.Portal.MyHotelShop;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Connect {
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    /// <summary>
    /// Has no fields. Every method creates its own Functions helper, plus a SqlFunctions object
    /// where it runs raw SQL, so one instance can serve any number of calls in any order without
    /// carrying anything from one call to the next. The hotel-to-interface tables are loaded fresh
    /// on each call and filtered in memory with DataTable.Select. A change made to linking data
    /// between two calls is therefore seen on the next call without any cache to clear.
    /// </summary>
    public class KommunikationFunctions {
        #region public KommunikationFunctions()
        /// <summary>
        /// Empty, because the class holds no state that would need setting up. Creating an instance
        /// costs nothing beyond the object itself. Every database or service object a method needs
        /// is created inside that method and dropped when it returns.
        /// </summary>
        public KommunikationFunctions() {

        }

        #endregion

        #region public void Check_ReservierungVormerkungZahlung()
        /// <summary>
        /// Finds reservations that are not yet processed, have VORMERKUNG_ZAHLUNG and BEZAHLT set
        /// to 'True' and are not cancelled. For each one booked more than an hour ago it loads the
        /// reservation object, calls Set_VerfuegbarkeitBuchungBearbeitet on it, sets BEARBEITET to
        /// 'True' in the RESERVIERUNG table and writes a protocol entry. Rows booked less than an
        /// hour ago are left alone and come back in the result of the next call, because their
        /// BEARBEITET column is still 'False'.
        /// </summary>
        public void Check_ReservierungVormerkungZahlung() {
            Functions functions = new Functions();
            // Used twice: once for the select that finds candidate rows and once per loop pass for
            // the update that marks a reservation as processed.
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                // bool.ToString() yields "False" and "True", so the flag columns are compared as
                // the text values 'False' and 'True'. The update further down writes the same text
                // form, so the rows this method marks no longer match the BEARBEITET='False'
                // condition on later calls.
                string sSqlStatement = "select * from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + true.ToString() + "' and STORNIERT='" + false.ToString() + "' and BEZAHLT='" + true.ToString() + "'"; ;
                // An empty result simply skips the loop; nothing is logged in that case.
                System.Data.DataTable dtReservierung = oSqlFunctions.Get_DataFromDatabase(sSqlStatement);
                for (int b = 0; b < dtReservierung.Rows.Count; b++) {
                    // Check_NullValues is given a type tag for each column so that the cast and
                    // conversions that follow get a value of the expected kind when the column
                    // holds DBNull.
                    Guid guidReservierungID = (Guid)functions.Check_NullValues(dtReservierung.Rows[b]["ID"], "GUID");
                    // The booking time is compared against the local clock below, so it is read as
                    // a plain DateTime and no time zone conversion is applied at any point.
                    DateTime dtBuchungsdatum = Convert.ToDateTime(functions.Check_NullValues(dtReservierung.Rows[b]["BUCHUNGSDATUM"], "DATETIME"));
                    // Reservation number and hotel ID are the two keys passed to
                    // Get_ReservierungAltV5 below; the row's own ID is not used for that lookup.
                    string sResnr = functions.Check_NullValues(dtReservierung.Rows[b]["RESERVIERUNGSNUMMER"], "STRING").ToString();
                    // Read as a string because every later call, including the protocol entry,
                    // takes the hotel ID as text.
                    string sHotelId = functions.Check_NullValues(dtReservierung.Rows[b]["HOTEL_ID"], "STRING").ToString();

                    // Worked example: booked at 10:00, AddHours(1) gives 11:00. A run at 10:59
                    // finds 11:00 < 10:59 false and skips the row; a run at 11:05 finds 11:00 <
                    // 11:05 true and processes it. Exactly 11:00 is still skipped because the
                    // comparison is strict.
                    if (dtBuchungsdatum.AddHours(1) < DateTime.Now) {   //nach einer Stunde dann muss die Zahlung da sein
                        // Only reservation number and hotel ID vary here; the remaining arguments
                        // are fixed for this check. A null result skips the row without a log
                        // entry and without touching BEARBEITET.
                        Reservierung oReservierung = functions.Get_ReservierungAltV5(sResnr, sHotelId, "", "", true, "", false);
                        if (oReservierung != null) {
                            // The loop ends only when a fetch returns an object whose Id is
                            // Guid.Empty. The refetch at the end of the body is what moves it
                            // forward, so the update must run before that refetch for the next
                            // fetch to see the row as processed.
                            while (oReservierung.Id != Guid.Empty) {
                                // Runs before the row is marked, so if it throws, the outer catch
                                // ends the whole run and BEARBEITET stays 'False'; the reservation
                                // is then picked up again on the next call.
                                functions.Set_VerfuegbarkeitBuchungBearbeitet(oReservierung);
                                // Guid.ToString() gives the hyphenated 36-character form, which is
                                // the text the ID column is matched against in this statement.
                                string sSqlUpdateText = "update RESERVIERUNG set BEARBEITET='" + true.ToString() + "' where ID='" + oReservierung.Id.ToString() + "'";
                                oSqlFunctions.Save_DataToDatabase(sSqlUpdateText, false);

                                // Same arguments as the first fetch; what changes between calls is
                                // only the database state written by the update just above.
                                oReservierung = functions.Get_ReservierungAltV5(sResnr, sHotelId, "", "", true, "", false);
                                // The protocol entry records the update statement that was run, so
                                // the log shows exactly which row was marked and with which value.
                                functions.Write_ProtokollDaten(null, null, "BEARBEITEN (System - Zahlung nicht vorhanden obwohl Pflicht)", "Reservierung", GetType().ToString() + " - " + MethodBase.GetCurrentMethod().Name, sHotelId, oReservierung.Id.ToString(), sSqlUpdateText);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Errors here are written to the error protocol only; unlike every other method in
                // this class, no error mail is sent.
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendBuchung()
        /// <summary>
        /// Runs the same hotel-to-interface matching as Send_Buchung on the list from
        /// Get_ReservierunglisteConnectHelper(false), but sends nothing to any interface. Its only
        /// effect is the Set_StatusReservierungAbgeholt call at the end of each loop pass, made
        /// when the condition there holds.
        /// </summary>
        public void Check_SendBuchung() {
            Functions functions = new Functions();

            try {
                Admin.Verwaltung.ReservierungenFunctions oReservierungenFunctions = new Admin.Verwaltung.ReservierungenFunctions();
                // false here and true in Check_SendStornierung, mirroring the arguments
                // Send_Buchung and Send_Stornierung pass to Get_ReservierunglisteConnect.
                ReservierungListe oReservierungsliste = oReservierungenFunctions.Get_ReservierunglisteConnectHelper(false);
                // With an empty list none of the nine hotel tables is loaded, so no database work
                // beyond the list query happens.
                if (oReservierungsliste.L_R.Count > 0) {
                    // Declared once before the loop and only ever set to true inside it; it starts
                    // as false for the first entry of L_R and nothing in the loop sets it back.
                    bool _Found = false;
                    IxneDexNewOnlineBookingNeuFunctions oIxneDexNewOnlineBookingNeuFunctions = new IxneDexNewOnlineBookingNeuFunctions();
                    OTA_HotelResNotifRQNeuFunctions oOTA_HotelResNotifRQNeuFunctions = new OTA_HotelResNotifRQNeuFunctions();
                    Channelmanager.Viato.ReservierungFunctions oViato_ReservierungFunctions = new Channelmanager.Viato.ReservierungFunctions();
                    Channelmanager.Smarthotel.OTA_HotelResNotifRQFunctions oSmarthotel_OTA_HotelResNotifRQFunctions = new Channelmanager.Smarthotel.OTA_HotelResNotifRQFunctions();

                    // Each interface table is loaded once per call and then searched in memory, so
                    // a list of N reservations costs nine table loads rather than nine per
                    // reservation.
                    DataTable dtCasablanca = functions.Get_HotelIdsZurSchnittstelle("Casablanca", "", "");
                    DataTable dtSiteminder = functions.Get_HotelIdsZurSchnittstelle("Siteminder", "", "");
                    // Lanlavik, Spider and Viato hotels are taken only from rows with TYP='S' in
                    // this reservation path, while the change and full-push methods below load
                    // Lanlavik with TYP='E'. A hotel can therefore appear in one set and not in
                    // the other.
                    DataTable dtDirs21S = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'", "");
                    DataTable dtSpider = functions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'", "");
                    DataTable dtCultuzz = functions.Get_HotelIdsZurSchnittstelle("Cultuzz", "", "");
                    DataTable dtGastrodat = functions.Get_HotelIdsZurSchnittstelle("Gastrodat", "", "");
                    DataTable dtChannelrush = functions.Get_HotelIdsZurSchnittstelle("Channelrush", "", "");
                    DataTable dtViato = functions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'", "");
                    DataTable dtSmarthotel = functions.Get_HotelIdsZurSchnittstelle("Smarthotel", "", "");

                    // Every interface check runs for each reservation; the checks are independent
                    // ifs, so a hotel linked to several interfaces sets the flag from each of
                    // them.
                    for (int r = 0; r < oReservierungsliste.L_R.Count; r++) {
                        // Select builds its filter by concatenating the hotel ID, so an ID
                        // containing a single quote would make the expression invalid; Select
                        // would throw and the outer catch would end the run for all remaining
                        // reservations.
                        if (dtCasablanca.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Casablanca
                            _Found = true;
                        }
                        if (dtSiteminder.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Siteminder
                            _Found = true;
                        }
                        if (dtDirs21S.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Lanlavik
                            _Found = true;
                        }
                        if (dtSpider.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Spider
                            _Found = true;
                        }
                        if (dtCultuzz.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Cultuzz
                            _Found = true;
                        }
                        if (dtGastrodat.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Gastrodat
                            _Found = true;
                        }
                        if (dtChannelrush.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Channelrush
                            _Found = true;
                        }
                        if (dtViato.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Viato
                            _Found = true;
                        }
                        if (dtSmarthotel.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Smarthotel
                            _Found = true;
                        }
                        // The status call happens only while the flag is still false and
                        // Check_SchnittstellenAktiv returns false for this hotel; both parts must
                        // hold.
                        if (_Found == false && functions.Check_SchnittstellenAktiv(oReservierungsliste.L_R[r].sHotelId, false, true) == false) {
                            // Passes the reservation number and hotel ID from the list entry, with
                            // false as the third argument.
                            functions.Set_StatusReservierungAbgeholt(oReservierungsliste.L_R[r].sResNr, oReservierungsliste.L_R[r].sHotelId, false);
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Unlike the payment check, failures here go to both the error protocol and the
                // error mail.
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendStornierung()
        /// <summary>
        /// Same matching as Check_SendBuchung, run on the list from
        /// Get_ReservierunglisteConnectHelper(true). It sends no cancellation to any interface;
        /// only the Set_StatusReservierungAbgeholt path can act.
        /// </summary>
        public void Check_SendStornierung() {
            Functions functions = new Functions();

            try {
                Admin.Verwaltung.ReservierungenFunctions oReservierungenFunctions = new Admin.Verwaltung.ReservierungenFunctions();
                // true selects the second list that the helper provides, the one paired with
                // Send_Stornierung.
                ReservierungListe oReservierungsliste = oReservierungenFunctions.Get_ReservierunglisteConnectHelper(true);
                if (oReservierungsliste.L_R.Count > 0) {
                    // Shared across the loop exactly as in Check_SendBuchung: it starts false and
                    // is only ever set to true.
                    bool _Found = false;
                    IxneDexNewOnlineBookingStornoFunctions oIxneDexNewOnlineBookingStornoFunctions = new IxneDexNewOnlineBookingStornoFunctions();
                    OTA_HotelResNotifRQStornoFunctions oOTA_HotelResNotifRQStornoFunctions = new OTA_HotelResNotifRQStornoFunctions();
                    Channelmanager.Viato.StornierungFunctions oViato_StornierungFunctions = new Channelmanager.Viato.StornierungFunctions();
                    Channelmanager.Smarthotel.OTA_CancelRQFunctions oSmarthotel_OTA_CancelRQFunctions = new Channelmanager.Smarthotel.OTA_CancelRQFunctions();

                    // The nine tables are the same ones Send_Stornierung loads, with the same
                    // filters, so this check and the real send agree on which hotels count as
                    // linked.
                    DataTable dtCasablanca = functions.Get_HotelIdsZurSchnittstelle("Casablanca", "", "");
                    DataTable dtSiteminder = functions.Get_HotelIdsZurSchnittstelle("Siteminder", "", "");
                    DataTable dtDirs21S = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'", "");
                    DataTable dtSpider = functions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'", "");
                    DataTable dtCultuzz = functions.Get_HotelIdsZurSchnittstelle("Cultuzz", "", "");
                    DataTable dtGastrodat = functions.Get_HotelIdsZurSchnittstelle("Gastrodat", "", "");
                    DataTable dtChannelrush = functions.Get_HotelIdsZurSchnittstelle("Channelrush", "", "");
                    DataTable dtViato = functions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'", "");
                    DataTable dtSmarthotel = functions.Get_HotelIdsZurSchnittstelle("Smarthotel", "", "");

                    // Each reservation runs through all nine Select lookups before the status
                    // condition is evaluated.
                    for (int r = 0; r < oReservierungsliste.L_R.Count; r++) {
                        if (dtCasablanca.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Casablanca
                            _Found = true;
                        }
                        if (dtSiteminder.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Siteminder
                            _Found = true;
                        }
                        if (dtDirs21S.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Lanlavik
                            _Found = true;
                        }
                        if (dtSpider.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Spider
                            _Found = true;
                        }
                        if (dtCultuzz.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Cultuzz
                            _Found = true;
                        }
                        if (dtGastrodat.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Gastrodat
                            _Found = true;
                        }
                        if (dtChannelrush.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Channelrush
                            _Found = true;
                        }
                        if (dtViato.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Viato
                            _Found = true;
                        }
                        if (dtSmarthotel.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Smarthotel
                            _Found = true;
                        }
                        // As in the booking check, both the flag and the Check_SchnittstellenAktiv
                        // result must be false before the status is set.
                        if (_Found == false && functions.Check_SchnittstellenAktiv(oReservierungsliste.L_R[r].sHotelId, false, true) == false) {
                            functions.Set_StatusReservierungAbgeholt(oReservierungsliste.L_R[r].sResNr, oReservierungsliste.L_R[r].sHotelId, false);
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendVerfuegbarkeitenAenderung()
        /// <summary>
        /// First pass for availability changes. For every hotel that has change rows, it calls
        /// Update_AenderungenSchnittstelle with each interface column whose table does not contain
        /// the hotel, then Delete_AenderungenSchnittstelle with "CONNECT" on the same rows. Columns
        /// of linked interfaces are left as they are; Send_VerfuegbarkeitenAenderung and
        /// Send_VerfuegbarkeitenAenderungHrs select by those columns.
        /// </summary>
        public void Check_SendVerfuegbarkeitenAenderung() {
            Functions functions = new Functions();

            try {
                // All twelve interface tables are loaded before the change check, so they are read
                // even on a call that finds no changes.
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                // The third argument is passed only for some interfaces, here "DIRS21E" for the
                // Lanlavik rows of TYP='E'; the value is used as it stands.
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                // Travelseller hotels come from the STANDARD interface narrowed by the
                // SCHNITTSTELLE_STANDARD.SYSTEM column, not from a table of their own; every
                // method that handles Travelseller in this class loads them this way.
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtKurzurlaub = functions.Get_HotelIdsZurSchnittstelle("Kurzurlaub", "", "");
                DataTable dtKurzmalweg = functions.Get_HotelIdsZurSchnittstelle("Kurzmalweg", "", "");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");

                // This pass calls Get_Aenderungen with (true, false); the send pass uses (false,
                // false) and the HRS send pass (false, true) for the same change kind, so the
                // three passes can see different sets of rows.
                DataTable dtAenderungenVerfuegbarkeit = functions.Get_Aenderungen("VERFUEGBARKEIT", true, false);
                // With no change rows the hotel-ID query is skipped entirely and nothing is
                // updated or deleted.
                if (dtAenderungenVerfuegbarkeit.Rows.Count > 0) {
                    // Hotel IDs come from a second query; a hotel listed there but with no rows in
                    // the change table is skipped by the length check a few lines down.
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("VERFUEGBARKEIT");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        // Example: the change table has 5 rows, 3 for hotel A and 2 for hotel B,
                        // and the ID list holds A, B and C. A gets a 3-row copy, B a 2-row copy,
                        // and C matches nothing and is passed over.
                        DataRow[] drAenderungenVerfuegbarkeit = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenVerfuegbarkeit != null && drAenderungenVerfuegbarkeit.Length > 0) {
                            // CopyToDataTable throws on an empty sequence, which is why the length
                            // check above must come first. The copy keeps the schema of the change
                            // table, so the interface columns are available to
                            // Update_AenderungenSchnittstelle.
                            DataTable dtCopyToDataTable = drAenderungenVerfuegbarkeit.CopyToDataTable<DataRow>();

                            // The test is inverted compared with the send pass: a length of 0
                            // means the hotel is not linked to this interface, and only then is
                            // its column passed to Update_AenderungenSchnittstelle.
                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "BOOKING", 0);
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "EXPEDIA", 0);
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "LANLAVIK", 0);
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "FERATEL", 0);
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TOMAS", 0);
                            }
                            // HRS is included here although Send_VerfuegbarkeitenAenderung never
                            // sends to HRS; for linked HRS hotels the column is left for
                            // Send_VerfuegbarkeitenAenderungHrs.
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "HRS", 0);
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "MYHOTELSHOP", 0);
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "GOOGLEHOTELS", 0);
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TRAVELSELLER", 0);
                            }
                            // Kurzurlaub and Kurzmalweg are checked by table here because
                            // Send_VerfuegbarkeitenAenderung has a send branch for each of them.
                            if (dtKurzurlaub.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZURLAUB", 0);
                            }
                            if (dtKurzmalweg.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZMALWEG", 0);
                            }
                            // Seekda is the last of the twelve checks; the order of the calls does
                            // not matter, since each touches a different column.
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "SEEKDA", 0);
                            }

                            // Runs after all column updates for this hotel. An exception in any
                            // earlier call skips this delete and every later hotel, because the
                            // try block wraps the whole loop.
                            functions.Delete_AenderungenSchnittstelle(dtCopyToDataTable, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Passes "IxneDex.Connect" as the module text, while the reservation methods above
                // pass "IxneDex.BusinessLayer/Connect"; log searches need to match both.
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendArrangementPreiseAenderung()
        /// <summary>
        /// Pre-pass for package prices. Only LANLAVIK and SEEKDA have a send path for this kind of
        /// change, so only those two are checked. Every other interface column is flagged
        /// unconditionally.
        /// </summary>
        public void Check_SendArrangementPreiseAenderung() {
            // Example: a hotel linked to SEEKDA but not to LANLAVIK gets LANLAVIK passed to
            // Update_AenderungenSchnittstelle by the check below, plus the ten calls made without
            // a check, while SEEKDA is left for Send_ArrangementPreiseAenderung.
            Functions functions = new Functions();

            try {
                // Only the two tables that have a send branch for package prices are loaded; no
                // other interface is looked up on this path.
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");

                // Uses the same (true, false) flags as the other first passes, here for the
                // ARRANGEMENT_PREISE change kind.
                DataTable dtAenderungenArrangementPreise = functions.Get_Aenderungen("ARRANGEMENT_PREISE", true, false);
                if (dtAenderungenArrangementPreise.Rows.Count > 0) {
                    // The hotel IDs are queried for the same change kind, so only hotels with
                    // package-price changes are visited.
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ARRANGEMENT_PREISE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenArrangementPreise = dtAenderungenArrangementPreise.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenArrangementPreise != null && drAenderungenArrangementPreise.Length > 0) {
                            // Guarded by the length check above, since CopyToDataTable cannot
                            // build a table from an empty array.
                            DataTable dtCopyToDataTable = drAenderungenArrangementPreise.CopyToDataTable<DataRow>();

                            // A length of 0 means the hotel has no Lanlavik TYP='E' link, so its
                            // LANLAVIK column is handed over to Update_AenderungenSchnittstelle.
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "LANLAVIK", 0);
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "SEEKDA", 0);
                            }

                            // These ten calls run for every hotel with changes, whether or not it
                            // is linked, because no send branch for package prices exists for
                            // these interfaces.
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZURLAUB", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZMALWEG", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TRAVELSELLER", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "GOOGLEHOTELS", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "MYHOTELSHOP", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "HRS", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "EXPEDIA", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "BOOKING", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "FERATEL", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TOMAS", 0);

                            // The delete follows all eleven or twelve updates; if one of them
                            // throws, this hotel's rows are not deleted and later hotels are not
                            // visited.
                            functions.Delete_AenderungenSchnittstelle(dtCopyToDataTable, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendPreiseAenderung()
        /// <summary>
        /// First pass for price changes. It has the same shape as the availability pass, but only
        /// ten interface tables are loaded; KURZURLAUB and KURZMALWEG are passed to
        /// Update_AenderungenSchnittstelle for every hotel, since Send_PreiseAenderung has no
        /// branch for either.
        /// </summary>
        public void Check_SendPreiseAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // The PREISE change kind with the (true, false) flags of a first pass.
                DataTable dtAenderungenPreise = functions.Get_Aenderungen("PREISE", true, false);
                if (dtAenderungenPreise.Rows.Count > 0) {
                    // Only hotels that the hotel-ID query returns for PREISE are visited; each is
                    // then narrowed against the change rows loaded above.
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("PREISE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenPreise != null && drAenderungenPreise.Length > 0) {
                            // The copy carries all change rows of this hotel, not only those of
                            // one interface; each call below receives the same table.
                            DataTable dtCopyToDataTable = drAenderungenPreise.CopyToDataTable<DataRow>();

                            // Same inverted test as in the availability pass: an unlinked hotel
                            // has its BOOKING column handed to Update_AenderungenSchnittstelle.
                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "BOOKING", 0);
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "EXPEDIA", 0);
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "LANLAVIK", 0);
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "FERATEL", 0);
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TOMAS", 0);
                            }
                            // HRS is checked like the others; linked HRS hotels are left for
                            // Send_PreiseAenderungHrs.
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "HRS", 0);
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "MYHOTELSHOP", 0);
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "GOOGLEHOTELS", 0);
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TRAVELSELLER", 0);
                            }
                            // Seekda is checked here because Send_PreiseAenderung has a Seekda
                            // branch.
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "SEEKDA", 0);
                            }

                            // No table check for these two: price changes have no send branch for
                            // KURZURLAUB or KURZMALWEG, so their columns are handed over for every
                            // hotel.
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZURLAUB", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZMALWEG", 0);

                            // Deleted with "CONNECT" only after every interface column of this
                            // hotel has gone through Update_AenderungenSchnittstelle.
                            functions.Delete_AenderungenSchnittstelle(dtCopyToDataTable, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendMindestaufenthaltAenderung()
        /// <summary>
        /// First pass for minimum-stay changes, built the same way as the price pass: ten tables
        /// are checked and KURZURLAUB and KURZMALWEG are handed over for every hotel, matching the
        /// interfaces for which Send_MindestaufenthaltAenderung has branches.
        /// </summary>
        public void Check_SendMindestaufenthaltAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // MINDESTAUFENTHALT with the first-pass flags (true, false).
                DataTable dtAenderungenMindestaufenthalt = functions.Get_Aenderungen("MINDESTAUFENTHALT", true, false);
                if (dtAenderungenMindestaufenthalt.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("MINDESTAUFENTHALT");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenMindestaufenthalt != null && drAenderungenMindestaufenthalt.Length > 0) {
                            // Built only when the hotel has at least one row, since
                            // CopyToDataTable throws on an empty sequence.
                            DataTable dtCopyToDataTable = drAenderungenMindestaufenthalt.CopyToDataTable<DataRow>();

                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "BOOKING", 0);
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "EXPEDIA", 0);
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "LANLAVIK", 0);
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "FERATEL", 0);
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TOMAS", 0);
                            }
                            // Linked HRS hotels are left for Send_MindestaufenthaltAenderungHrs.
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "HRS", 0);
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "MYHOTELSHOP", 0);
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "GOOGLEHOTELS", 0);
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TRAVELSELLER", 0);
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "SEEKDA", 0);
                            }

                            // Handed over without a check because minimum-stay changes are not
                            // sent to either of these interfaces.
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZURLAUB", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZMALWEG", 0);

                            // Runs last for this hotel; a failure in any update above skips it and
                            // ends the loop.
                            functions.Delete_AenderungenSchnittstelle(dtCopyToDataTable, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendAnreisetageAenderung()
        /// <summary>
        /// First pass for arrival-day changes. Unlike the price and minimum-stay passes, KURZMALWEG
        /// is checked against its table here, because Send_AnreisetageAenderung has a Kurzmalweg
        /// branch; only KURZURLAUB is handed over for every hotel.
        /// </summary>
        public void Check_SendAnreisetageAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                // Loaded here but not in the price, minimum-stay or departure passes, since only
                // arrival days and availability are sent to Kurzmalweg.
                DataTable dtKurzmalweg = functions.Get_HotelIdsZurSchnittstelle("Kurzmalweg", "", "");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");

                // ANREISETAGE with the first-pass flags (true, false).
                DataTable dtAenderungenAnreisetage = functions.Get_Aenderungen("ANREISETAGE", true, false);
                if (dtAenderungenAnreisetage.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ANREISETAGE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenAnreisetage != null && drAenderungenAnreisetage.Length > 0) {
                            // One copy per hotel is shared by all the calls below.
                            DataTable dtCopyToDataTable = drAenderungenAnreisetage.CopyToDataTable<DataRow>();

                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "BOOKING", 0);
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "EXPEDIA", 0);
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "LANLAVIK", 0);
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "FERATEL", 0);
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TOMAS", 0);
                            }
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "HRS", 0);
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "MYHOTELSHOP", 0);
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "GOOGLEHOTELS", 0);
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TRAVELSELLER", 0);
                            }
                            // A length of 0 means no Kurzmalweg link, so only then is the
                            // KURZMALWEG column handed over; linked hotels keep it for the send
                            // pass.
                            if (dtKurzmalweg.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZMALWEG", 0);
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "SEEKDA", 0);
                            }

                            // The only interface handed over without a check on this path.
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZURLAUB", 0);

                            // Follows all twelve interface calls for this hotel.
                            functions.Delete_AenderungenSchnittstelle(dtCopyToDataTable, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Check_SendAbreisetageAenderung()
        /// <summary>
        /// First pass for departure-day changes. It matches the price pass: ten tables are checked
        /// and KURZURLAUB and KURZMALWEG are handed over for every hotel, since
        /// Send_AbreisetageAenderung has no branch for either.
        /// </summary>
        public void Check_SendAbreisetageAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // ABREISETAGE with the first-pass flags (true, false).
                DataTable dtAenderungenAbreisetage = functions.Get_Aenderungen("ABREISETAGE", true, false);
                if (dtAenderungenAbreisetage.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ABREISETAGE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenAbreisetage != null && drAenderungenAbreisetage.Length > 0) {
                            // Created only after the length check, for the same reason as in the
                            // other passes.
                            DataTable dtCopyToDataTable = drAenderungenAbreisetage.CopyToDataTable<DataRow>();

                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "BOOKING", 0);
                            }
                            // HRS is checked second here; the order of the checks has no effect
                            // because each call works on a different column.
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "HRS", 0);
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "EXPEDIA", 0);
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "LANLAVIK", 0);
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "FERATEL", 0);
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TOMAS", 0);
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "MYHOTELSHOP", 0);
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "GOOGLEHOTELS", 0);
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "TRAVELSELLER", 0);
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length == 0) {
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "SEEKDA", 0);
                            }

                            // Both handed over without a check, as departure days are sent to
                            // neither interface.
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZURLAUB", 0);
                            functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "KURZMALWEG", 0);

                            // Deletes this hotel's rows with "CONNECT" after every update has run.
                            functions.Delete_AenderungenSchnittstelle(dtCopyToDataTable, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_Buchung()
        /// <summary>
        /// Sends every reservation from Get_ReservierunglisteConnect(false) to each channel manager
        /// whose hotel table contains the reservation's hotel. A hotel linked to several interfaces
        /// gets the reservation sent to each of them in turn. When the flag is still false and
        /// Check_SchnittstellenAktiv returns false, the reservation is marked with
        /// Set_StatusReservierungAbgeholt instead.
        /// </summary>
        public void Send_Buchung() {
            Functions functions = new Functions();

            try {
                Admin.Verwaltung.ReservierungenFunctions oReservierungenFunctions = new Admin.Verwaltung.ReservierungenFunctions();
                // false returns the booking list; Send_Stornierung passes true for cancellations.
                ReservierungListe oReservierungsliste = oReservierungenFunctions.Get_ReservierunglisteConnect(false);
                if (oReservierungsliste.L_R.Count > 0) {
                    // Declared once before the loop and only ever set to true, so the status
                    // condition at the end of the loop depends on every reservation handled so
                    // far, not only the current one.
                    bool _Found = false;
                    // The sender objects are created once per call and reused for every
                    // reservation in the loop.
                    IxneDexNewOnlineBookingNeuFunctions oIxneDexNewOnlineBookingNeuFunctions = new IxneDexNewOnlineBookingNeuFunctions();
                    OTA_HotelResNotifRQNeuFunctions oOTA_HotelResNotifRQNeuFunctions = new OTA_HotelResNotifRQNeuFunctions();
                    Channelmanager.Viato.ReservierungFunctions oViato_ReservierungFunctions = new Channelmanager.Viato.ReservierungFunctions();
                    Channelmanager.Smarthotel.OTA_HotelResNotifRQFunctions oSmarthotel_OTA_HotelResNotifRQFunctions = new Channelmanager.Smarthotel.OTA_HotelResNotifRQFunctions();

                    // Same nine tables and filters as Check_SendBuchung, so the check pass and
                    // this send agree on which hotels are linked.
                    DataTable dtCasablanca = functions.Get_HotelIdsZurSchnittstelle("Casablanca", "", "");
                    DataTable dtSiteminder = functions.Get_HotelIdsZurSchnittstelle("Siteminder", "", "");
                    DataTable dtDirs21S = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'", "");
                    DataTable dtSpider = functions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'", "");
                    DataTable dtCultuzz = functions.Get_HotelIdsZurSchnittstelle("Cultuzz", "", "");
                    DataTable dtGastrodat = functions.Get_HotelIdsZurSchnittstelle("Gastrodat", "", "");
                    DataTable dtChannelrush = functions.Get_HotelIdsZurSchnittstelle("Channelrush", "", "");
                    DataTable dtViato = functions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'", "");
                    DataTable dtSmarthotel = functions.Get_HotelIdsZurSchnittstelle("Smarthotel", "", "");

                    for (int r = 0; r < oReservierungsliste.L_R.Count; r++) {
                        // Each matching interface gets its own send; the ifs are independent and
                        // are not an else chain.
                        if (dtCasablanca.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Casablanca
                            // The hotel ID is appended to the endpoint as a query parameter, so
                            // each hotel's booking reaches its own address at this interface.
                            oIxneDexNewOnlineBookingNeuFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Casablanca", "https://interface.casablanca.at/IxneDex/Import.asmx/Booking?ID=" + oReservierungsliste.L_R[r].sHotelId);
                            _Found = true;
                        }
                        if (dtSiteminder.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Siteminder
                            // The only sender here that is given no endpoint address; it receives
                            // just the reservation and the interface name.
                            oOTA_HotelResNotifRQNeuFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Siteminder");
                            _Found = true;
                        }
                        if (dtDirs21S.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Lanlavik
                            // Lanlavik, Spider, Cultuzz, Gastrodat and Channelrush share one
                            // sender class and differ only in name and endpoint.
                            oIxneDexNewOnlineBookingNeuFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Lanlavik", "https://proxy.lanlavik.de/ChannelSwitch/IxneDexPush.aspx");
                            _Found = true;
                        }
                        if (dtSpider.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Spider
                            oIxneDexNewOnlineBookingNeuFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Spider", "https://extranet.hotel-spider.ch/bookingchannels/Ixnedex/Reservation.php");
                            _Found = true;
                        }
                        if (dtCultuzz.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Cultuzz
                            oIxneDexNewOnlineBookingNeuFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Cultuzz", "https://antares.cultuzz.de/getmappings/IxneDexReservation");
                            _Found = true;
                        }
                        if (dtGastrodat.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Gastrodat
                            oIxneDexNewOnlineBookingNeuFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Gastrodat", "http://rescon24.com/GD_CMWEB/bookings/ixnedex.aspx");
                            _Found = true;
                        }
                        if (dtChannelrush.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Channelrush
                            oIxneDexNewOnlineBookingNeuFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Channelrush", "https://cm.channelrush.net/channels/v2/reservationsend?providerId=134&u=YOUR_CHANNELRUSH_USER&p=YOUR_CHANNELRUSH_PASSWORD");
                            _Found = true;
                        }
                        if (dtViato.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Viato
                            // Viato and Smarthotel each use a sender class of their own instead of
                            // the shared one.
                            oViato_ReservierungFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Viato", "https://cmm3.cm/ix/c138");
                            _Found = true;
                        }
                        if (dtSmarthotel.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Smarthotel
                            oSmarthotel_OTA_HotelResNotifRQFunctions.Send_Buchung(oReservierungsliste.L_R[r], "Smarthotel", "https://reservations.smarthotel.nl/OTA_HotelResNotifRQ.aspx");
                            _Found = true;
                        }
                        // Evaluated after all nine checks for this reservation.
                        if (_Found == false && functions.Check_SchnittstellenAktiv(oReservierungsliste.L_R[r].sHotelId, false, true) == false) {
                            // Called with the reservation number and hotel ID of the list entry
                            // and false as the third argument.
                            functions.Set_StatusReservierungAbgeholt(oReservierungsliste.L_R[r].sResNr, oReservierungsliste.L_R[r].sHotelId, false);
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_Stornierung()
        /// <summary>
        /// Cancellation counterpart of Send_Buchung. It takes Get_ReservierunglisteConnect(true)
        /// and hands each entry to the cancellation sender of every channel manager whose table
        /// contains the hotel, with the same status fallback at the end of each loop pass.
        /// </summary>
        public void Send_Stornierung() {
            Functions functions = new Functions();

            try {
                Admin.Verwaltung.ReservierungenFunctions oReservierungenFunctions = new Admin.Verwaltung.ReservierungenFunctions();
                // true returns the cancellation list.
                ReservierungListe oReservierungsliste = oReservierungenFunctions.Get_ReservierunglisteConnect(true);
                if (oReservierungsliste.L_R.Count > 0) {
                    // Declared once and only ever set to true, as in Send_Buchung.
                    bool _Found = false;
                    IxneDexNewOnlineBookingStornoFunctions oIxneDexNewOnlineBookingStornoFunctions = new IxneDexNewOnlineBookingStornoFunctions();
                    OTA_HotelResNotifRQStornoFunctions oOTA_HotelResNotifRQStornoFunctions = new OTA_HotelResNotifRQStornoFunctions();
                    Channelmanager.Viato.StornierungFunctions oViato_StornierungFunctions = new Channelmanager.Viato.StornierungFunctions();
                    Channelmanager.Smarthotel.OTA_CancelRQFunctions oSmarthotel_OTA_CancelRQFunctions = new Channelmanager.Smarthotel.OTA_CancelRQFunctions();

                    DataTable dtCasablanca = functions.Get_HotelIdsZurSchnittstelle("Casablanca", "", "");
                    DataTable dtSiteminder = functions.Get_HotelIdsZurSchnittstelle("Siteminder", "", "");
                    DataTable dtDirs21S = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'", "");
                    DataTable dtSpider = functions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'", "");
                    DataTable dtCultuzz = functions.Get_HotelIdsZurSchnittstelle("Cultuzz", "", "");
                    DataTable dtGastrodat = functions.Get_HotelIdsZurSchnittstelle("Gastrodat", "", "");
                    DataTable dtChannelrush = functions.Get_HotelIdsZurSchnittstelle("Channelrush", "", "");
                    DataTable dtViato = functions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'", "");
                    DataTable dtSmarthotel = functions.Get_HotelIdsZurSchnittstelle("Smarthotel", "", "");

                    for (int r = 0; r < oReservierungsliste.L_R.Count; r++) {
                        if (dtCasablanca.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Casablanca
                            // Uses the same endpoint as the booking send, again with the hotel ID
                            // appended; the sender class, not the address, differs.
                            oIxneDexNewOnlineBookingStornoFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Casablanca", "https://interface.casablanca.at/IxneDex/Import.asmx/Booking?ID=" + oReservierungsliste.L_R[r].sHotelId);
                            _Found = true;
                        }
                        if (dtSiteminder.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Siteminder
                            // Like its booking counterpart, this sender takes no endpoint address.
                            oOTA_HotelResNotifRQStornoFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Siteminder");
                            _Found = true;
                        }
                        if (dtDirs21S.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Lanlavik
                            oIxneDexNewOnlineBookingStornoFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Lanlavik", "https://proxy.lanlavik.de/ChannelSwitch/IxneDexPush.aspx");
                            _Found = true;
                        }
                        if (dtSpider.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Spider
                            oIxneDexNewOnlineBookingStornoFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Spider", "https://extranet.hotel-spider.ch/bookingchannels/Ixnedex/Reservation.php");
                            _Found = true;
                        }
                        if (dtCultuzz.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Cultuzz
                            oIxneDexNewOnlineBookingStornoFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Cultuzz", "https://antares.cultuzz.de/getmappings/IxneDexReservation");
                            _Found = true;
                        }
                        if (dtGastrodat.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Gastrodat
                            oIxneDexNewOnlineBookingStornoFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Gastrodat", "http://rescon24.com/GD_CMWEB/bookings/ixnedex.aspx");
                            _Found = true;
                        }
                        if (dtChannelrush.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Channelrush
                            oIxneDexNewOnlineBookingStornoFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Channelrush", "https://cm.channelrush.net/channels/v2/reservationsend?providerId=134&u=YOUR_CHANNELRUSH_USER&p=YOUR_CHANNELRUSH_PASSWORD");
                            _Found = true;
                        }
                        if (dtViato.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Viato
                            // Viato cancellations go to the same endpoint its bookings use.
                            oViato_StornierungFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Viato", "https://cmm3.cm/ix/c138");
                            _Found = true;
                        }
                        if (dtSmarthotel.Select("HOTEL_ID='" + oReservierungsliste.L_R[r].sHotelId + "'").Length > 0) {    //Smarthotel
                            // Smarthotel is the one interface here whose cancellation endpoint
                            // differs from its booking endpoint.
                            oSmarthotel_OTA_CancelRQFunctions.Send_Stornierung(oReservierungsliste.L_R[r], "Smarthotel", "https://reservations.smarthotel.nl/OTA_CancelRQ.aspx");
                            _Found = true;
                        }
                        // Same two conditions as in Send_Buchung.
                        if (_Found == false && functions.Check_SchnittstellenAktiv(oReservierungsliste.L_R[r].sHotelId, false, true) == false) {
                            functions.Set_StatusReservierungAbgeholt(oReservierungsliste.L_R[r].sResNr, oReservierungsliste.L_R[r].sHotelId, false);
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_VerfuegbarkeitenAenderung()
        /// <summary>
        /// Second pass for availability changes. For each hotel with change rows and for each of
        /// eleven interfaces whose table contains the hotel, it selects the rows whose column for
        /// that interface reads 'False' and passes them to that interface's sender. HRS is not
        /// handled here; Send_VerfuegbarkeitenAenderungHrs covers it.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung() {
            Functions functions = new Functions();

            try {
                // Only the linked-interface tables are loaded; nothing here calls
                // Update_AenderungenSchnittstelle or Delete_AenderungenSchnittstelle.
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtKurzurlaub = functions.Get_HotelIdsZurSchnittstelle("Kurzurlaub", "", "");
                DataTable dtKurzmalweg = functions.Get_HotelIdsZurSchnittstelle("Kurzmalweg", "", "");

                // (false, false) are the send-pass flags; the first pass uses (true, false) for
                // the same change kind.
                DataTable dtAenderungenVerfuegbarkeit = functions.Get_Aenderungen("VERFUEGBARKEIT", false, false);
                if (dtAenderungenVerfuegbarkeit.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("VERFUEGBARKEIT");
                    // Logs the total number of change rows for this run before any hotel is
                    // handled.
                    functions.Write_SchnittstelleAblaufProtokoll("Änderungen Verfügbarkeit: " + dtAenderungenVerfuegbarkeit.Rows.Count.ToString(), "Connect");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenVerfuegbarkeit = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenVerfuegbarkeit != null && drAenderungenVerfuegbarkeit.Length > 0) {
                            // Per-hotel count of all change rows, before any filtering by
                            // interface column.
                            functions.Write_SchnittstelleAblaufProtokoll("Änderungen Verfügbarkeit für " + sHotelId + ": " + drAenderungenVerfuegbarkeit.Length.ToString(), "Connect");

                            // A hotel is considered only for interfaces whose table contains it;
                            // unlinked interfaces are the ones the first pass handled.
                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Booking
                                // Example: hotel A has 4 change rows, one with BOOKING 'True' and
                                // three with 'False'. This select returns the three, so only they
                                // are sent to this interface.
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and BOOKING='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    // Built only when at least one row matched, because
                                    // CopyToDataTable throws on an empty sequence.
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    // A new sender object is created for every hotel and
                                    // interface; none is kept between hotels.
                                    Portal.BookingCom.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.BookingCom.OTA_HotelAvailNotifRQFunctions();
                                    oOTA_HotelAvailNotifRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId);
                                }
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Expedia
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and EXPEDIA='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    AvailRateUpdateRQFunctions oAvailRateUpdateRQFunctions = new AvailRateUpdateRQFunctions();
                                    // Some senders take a third text argument, here "Connect",
                                    // while others take only rows and hotel ID.
                                    oAvailRateUpdateRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId, "Connect");
                                }
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Lanlavik
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and LANLAVIK='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    UpdateRequestFunctions oUpdateRequestFunctions = new UpdateRequestFunctions();
                                    // Lanlavik TYP='E' hotels get the changes through its update
                                    // sender.
                                    oUpdateRequestFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId, "Connect");
                                }
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Seekda
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and SEEKDA='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions();
                                    // Seekda availability uses its own availability sender, which
                                    // takes only rows and hotel ID.
                                    oOTA_HotelAvailNotifRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId);
                                }
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Feratel
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and FERATEL='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions();
                                    // Feratel and Tomas each have a class with the same name in
                                    // their own namespace; the full namespace picks which one is
                                    // used.
                                    oOTA_HotelInvCountNotifRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId);
                                }
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Tomas
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and TOMAS='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();
                                    oOTA_HotelInvCountNotifRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId);
                                }
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //MyHotelShop
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and MYHOTELSHOP='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    UpdateInventoryFunctions oUpdateInventoryFunctions = new UpdateInventoryFunctions();
                                    // MyHotelShop availability goes through its inventory sender;
                                    // prices and rules below use its rate sender.
                                    oUpdateInventoryFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId);
                                }
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //GoogleHotels
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and GOOGLEHOTELS='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    Portal.Google.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Portal.Google.OTA_HotelInvCountNotifRQFunctions();
                                    oOTA_HotelInvCountNotifRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId);
                                }
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Travelseller
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and TRAVELSELLER='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    IxneDex.v1.OTA_HotelInvCountNotifRQFunctions oIxneDexAPIOTA_HotelInvCountNotifRQFunctions = new IxneDex.v1.OTA_HotelInvCountNotifRQFunctions();
                                    // Travelseller goes through the generic v1 sender, which is
                                    // given interface name, endpoint and login as arguments
                                    // instead of reading them itself.
                                    oIxneDexAPIOTA_HotelInvCountNotifRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                                }
                            }
                            if (dtKurzurlaub.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Kurzurlaub
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and KURZURLAUB='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions();
                                    // Kurzurlaub availability is sent here, while its price,
                                    // minimum-stay and day changes are only handed over in the
                                    // first passes.
                                    oOTA_HotelInvCountNotifRQFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId);
                                }
                            }
                            if (dtKurzmalweg.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Kurzmalweg
                                DataRow[] drAenderungenVerfuegbarkeitS = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "' and KURZMALWEG='" + false.ToString() + "'");
                                if (drAenderungenVerfuegbarkeitS != null && drAenderungenVerfuegbarkeitS.Length > 0) {
                                    System.Data.DataTable dtVerfuegbarkeit = drAenderungenVerfuegbarkeitS.CopyToDataTable<DataRow>();

                                    VerfuegbarkeitenFunctions oKurzmalweg_VerfuegbarkeitenFunctions = new VerfuegbarkeitenFunctions();
                                    // Kurzmalweg availability uses the same sender class that
                                    // handles its arrival days.
                                    oKurzmalweg_VerfuegbarkeitenFunctions.Send_VerfuegbarkeitenAenderung(dtVerfuegbarkeit, sHotelId, "Connect");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_VerfuegbarkeitenAenderungHrs()
        /// <summary>
        /// HRS-only pass for availability changes. It reads the change rows with the flags (false,
        /// true) and, for each hotel that is in the HRS table, passes all of that hotel's rows to
        /// the HRS sender. No interface column filter is applied here.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderungHrs() {
            Functions functions = new Functions();

            try {
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");

                // (false, true) differ from the general send pass; this is the only place
                // availability changes are read with these flags.
                DataTable dtAenderungenVerfuegbarkeit = functions.Get_Aenderungen("VERFUEGBARKEIT", false, true);
                if (dtAenderungenVerfuegbarkeit.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("VERFUEGBARKEIT");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        // Logged for every hotel ID in the list, including hotels that have no
                        // rows or no HRS link.
                        functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId, "ConnectHrs");
                        DataRow[] drAenderungenVerfuegbarkeit = dtAenderungenVerfuegbarkeit.Select("HOTEL_ID='" + sHotelId + "'");

                        if (drAenderungenVerfuegbarkeit != null && drAenderungenVerfuegbarkeit.Length > 0) {
                            // The copy is made before the HRS table is checked, so it is also
                            // built for hotels that turn out not to be linked.
                            DataTable dtCopyToDataTable = drAenderungenVerfuegbarkeit.CopyToDataTable<DataRow>();
                            // Logs how many rows this hotel has before the link check.
                            functions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtCopyToDataTable.Rows.Count), "ConnectHrs");
                            // Unlike the general send pass, the rows are not narrowed to
                            // HRS='False'; every row of the hotel goes to the sender.
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                                PreiseVerfuegbarkeitenFunctions oHrs_PreiseVerfuegbarkeitenFunctions = new PreiseVerfuegbarkeitenFunctions();
                                // Called without the "Connect" argument that the other HRS send
                                // methods pass.
                                oHrs_PreiseVerfuegbarkeitenFunctions.Send_VerfuegbarkeitenAenderung(dtCopyToDataTable, sHotelId);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_ArrangementPreiseAenderung()
        /// <summary>
        /// Package-price changes are sent only to LANLAVIK and SEEKDA; the pre-pass has already
        /// flagged every other interface.
        /// </summary>
        public void Send_ArrangementPreiseAenderung() {
            // Example: a hotel linked to both interfaces, with 6 package-price rows of which 2
            // have LANLAVIK 'False' and 5 have SEEKDA 'False', sends 2 rows through the Lanlavik
            // update sender and 5 through the Seekda rate-plan sender.
            Functions functions = new Functions();

            try {
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");

                // Send-pass flags (false, false) for ARRANGEMENT_PREISE.
                DataTable dtAenderungenArrangementPreise = functions.Get_Aenderungen("ARRANGEMENT_PREISE", false, false);
                if (dtAenderungenArrangementPreise.Rows.Count > 0) {
                    // The total is logged before the hotel-ID query runs.
                    functions.Write_SchnittstelleAblaufProtokoll("Änderungen Arrangement-Preise: " + dtAenderungenArrangementPreise.Rows.Count.ToString(), "Connect");
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ARRANGEMENT_PREISE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenArrangementPreise = dtAenderungenArrangementPreise.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenArrangementPreise != null && drAenderungenArrangementPreise.Length > 0) {
                            // Per-hotel count before filtering by interface column.
                            functions.Write_SchnittstelleAblaufProtokoll("Änderungen Arrangement-Preise für " + sHotelId + ": " + drAenderungenArrangementPreise.Length.ToString(), "Connect");

                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Lanlavik
                                // Only rows whose LANLAVIK column reads 'False' are selected.
                                DataRow[] drAArrangementPreise = dtAenderungenArrangementPreise.Select("HOTEL_ID='" + sHotelId + "' and LANLAVIK='" + false.ToString() + "'");
                                if (drAArrangementPreise != null && drAArrangementPreise.Length > 0) {
                                    System.Data.DataTable dtArrangementPreise = drAArrangementPreise.CopyToDataTable<DataRow>();

                                    // The full namespace is spelled out here although the same
                                    // class is named without it elsewhere in this file; both forms
                                    // refer to the same type.
                                    Channelmanager.Lanlavik.UpdateRequestFunctions oUpdateRequestFunctions = new Channelmanager.Lanlavik.UpdateRequestFunctions();
                                    oUpdateRequestFunctions.Send_ArrangementPreiseAenderung(dtArrangementPreise, sHotelId, "Connect");
                                }
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Seekda
                                // Same filter for the SEEKDA column.
                                DataRow[] drAArrangementPreise = dtAenderungenArrangementPreise.Select("HOTEL_ID='" + sHotelId + "' and SEEKDA='" + false.ToString() + "'");
                                if (drAArrangementPreise != null && drAArrangementPreise.Length > 0) {
                                    System.Data.DataTable dtArrangementPreise = drAArrangementPreise.CopyToDataTable<DataRow>();

                                    OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new OTA_HotelRatePlanNotifRQFunctions();
                                    // Seekda package prices go through its rate-plan sender, which
                                    // also handles prices, minimum stay and day changes.
                                    oOTA_HotelRatePlanNotifRQFunctions.Send_ArrangementPreiseAenderung(dtArrangementPreise, sHotelId, "Connect");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_PreiseAenderung()
        /// <summary>
        /// Second pass for price changes, covering nine interfaces; Kurzurlaub, Kurzmalweg and HRS
        /// are not sent from here. Each linked interface gets the hotel's rows whose column for it
        /// reads 'False'.
        /// </summary>
        public void Send_PreiseAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // Send-pass flags (false, false) for PREISE.
                DataTable dtAenderungenPreise = functions.Get_Aenderungen("PREISE", false, false);
                if (dtAenderungenPreise.Rows.Count > 0) {
                    functions.Write_SchnittstelleAblaufProtokoll("Änderungen Preise: " + dtAenderungenPreise.Rows.Count.ToString(), "Connect");
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("PREISE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenPreise != null && drAenderungenPreise.Length > 0) {
                            // Logs all of this hotel's price rows before filtering.
                            functions.Write_SchnittstelleAblaufProtokoll("Änderungen Preise für " + sHotelId + ": " + drAenderungenPreise.Length.ToString(), "Connect");

                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Booking
                                // Only rows with BOOKING 'False' are sent.
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and BOOKING='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions();
                                    // The rate-amount sender takes only rows and hotel ID.
                                    oOTA_HotelRateAmountNotifRQFunctions.Send_PreiseAenderung(dtPreise, sHotelId);
                                }
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Expedia
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and EXPEDIA='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    AvailRateUpdateRQFunctions oAvailRateUpdateRQFunctions = new AvailRateUpdateRQFunctions();
                                    // Expedia prices use the same sender class as its
                                    // availability, through its own method.
                                    oAvailRateUpdateRQFunctions.Send_PreiseAenderung(dtPreise, sHotelId, "Connect");
                                }
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Lanlavik
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and LANLAVIK='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    UpdateRequestFunctions oUpdateRequestFunctions = new UpdateRequestFunctions();
                                    oUpdateRequestFunctions.Send_PreiseAenderung(dtPreise, sHotelId, "Connect");
                                }
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Seekda
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and SEEKDA='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new OTA_HotelRatePlanNotifRQFunctions();
                                    // Prices for Seekda go through its rate-plan sender, not the
                                    // availability sender.
                                    oOTA_HotelRatePlanNotifRQFunctions.Send_PreiseAenderung(dtPreise, sHotelId, "Connect");
                                }
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Feratel
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and FERATEL='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions();
                                    // Feratel prices use a rate-amount class, while Feratel
                                    // availability used the inventory-count class.
                                    oOTA_HotelRateAmountNotifRQFunctions.Send_PreiseAenderung(dtPreise, sHotelId);
                                }
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Tomas
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and TOMAS='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();
                                    // Tomas prices go through the same inventory-count class as
                                    // Tomas availability.
                                    oOTA_HotelInvCountNotifRQFunctions.Send_PreiseAenderung(dtPreise, sHotelId);
                                }
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //MyHotelShop
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and MYHOTELSHOP='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    UpdateRateFunctions oUpdateRateFunctions = new UpdateRateFunctions();
                                    // MyHotelShop prices use the rate sender.
                                    oUpdateRateFunctions.Send_PreiseAenderung(dtPreise, sHotelId);
                                }
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //GoogleHotels
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and GOOGLEHOTELS='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    Portal.Google.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Portal.Google.OTA_HotelRateAmountNotifRQFunctions();
                                    // Google prices go through the rate-amount class in its
                                    // namespace.
                                    oOTA_HotelRateAmountNotifRQFunctions.Send_PreiseAenderung(dtPreise, sHotelId);
                                }
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Travelseller
                                DataRow[] drAPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "' and TRAVELSELLER='" + false.ToString() + "'");
                                if (drAPreise != null && drAPreise.Length > 0) {
                                    System.Data.DataTable dtPreise = drAPreise.CopyToDataTable<DataRow>();

                                    IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions oIxneDexAPIOTA_HotelRateAmountNotifRQFunctions = new IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions();
                                    // The generic v1 sender again receives interface name,
                                    // endpoint and login as arguments.
                                    oIxneDexAPIOTA_HotelRateAmountNotifRQFunctions.Send_PreiseAenderung(dtPreise, sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_PreiseAenderungHrs()
        /// <summary>
        /// HRS-only pass for price changes, built like the availability pass for HRS: flags (false,
        /// true), every row of each linked hotel, no column filter.
        /// </summary>
        public void Send_PreiseAenderungHrs() {
            Functions functions = new Functions();

            try {
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");

                // Send flags for the HRS pass.
                DataTable dtAenderungenPreise = functions.Get_Aenderungen("PREISE", false, true);
                if (dtAenderungenPreise.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("PREISE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        // Logged for every hotel in the ID list.
                        functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId, "ConnectHrs");
                        DataRow[] drAenderungenPreise = dtAenderungenPreise.Select("HOTEL_ID='" + sHotelId + "'");

                        if (drAenderungenPreise != null && drAenderungenPreise.Length > 0) {
                            DataTable dtCopyToDataTable = drAenderungenPreise.CopyToDataTable<DataRow>();
                            // Count of this hotel's rows before the link check.
                            functions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtCopyToDataTable.Rows.Count), "ConnectHrs");
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                                PreiseVerfuegbarkeitenFunctions oHrs_PreiseVerfuegbarkeitenFunctions = new PreiseVerfuegbarkeitenFunctions();
                                // Unlike the availability call, this one passes "Connect".
                                oHrs_PreiseVerfuegbarkeitenFunctions.Send_PreiseAenderung(dtCopyToDataTable, sHotelId, "Connect");
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_MindestaufenthaltAenderung()
        /// <summary>
        /// Second pass for minimum-stay changes, covering the same nine interfaces as
        /// Send_PreiseAenderung, each receiving only rows whose column for it reads 'False'.
        /// </summary>
        public void Send_MindestaufenthaltAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // Send-pass flags (false, false) for MINDESTAUFENTHALT.
                DataTable dtAenderungenMindestaufenthalt = functions.Get_Aenderungen("MINDESTAUFENTHALT", false, false);
                if (dtAenderungenMindestaufenthalt.Rows.Count > 0) {
                    functions.Write_SchnittstelleAblaufProtokoll("Änderungen Mindestaufenthalt: " + dtAenderungenMindestaufenthalt.Rows.Count.ToString(), "Connect");
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("MINDESTAUFENTHALT");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenMindestaufenthalt != null && drAenderungenMindestaufenthalt.Length > 0) {
                            // Logs all of this hotel's rows before filtering by interface column.
                            functions.Write_SchnittstelleAblaufProtokoll("Änderungen Mindestaufenthalt für " + sHotelId + ": " + drAenderungenMindestaufenthalt.Length.ToString(), "Connect");
                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Booking
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and BOOKING='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    Portal.BookingCom.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.BookingCom.OTA_HotelAvailNotifRQFunctions();
                                    // The Booking availability sender also carries minimum-stay
                                    // changes.
                                    oOTA_HotelAvailNotifRQFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId);
                                }
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Expedia
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and EXPEDIA='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    AvailRateUpdateRQFunctions oAvailRateUpdateRQFunctions = new AvailRateUpdateRQFunctions();
                                    // Expedia minimum stay goes through the same sender class as
                                    // its prices and availability.
                                    oAvailRateUpdateRQFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId, "Connect");
                                }
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Lanlavik
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and LANLAVIK='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    UpdateRequestFunctions oUpdateRequestFunctions = new UpdateRequestFunctions();
                                    oUpdateRequestFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId, "Connect");
                                }
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Seekda
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and SEEKDA='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new OTA_HotelRatePlanNotifRQFunctions();
                                    oOTA_HotelRatePlanNotifRQFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId, "Connect");
                                }
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Feratel
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and FERATEL='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions oOTA_HotelBookingRuleNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions();
                                    // Feratel minimum stay uses the booking-rule class, not the
                                    // rate-amount class used for its prices.
                                    oOTA_HotelBookingRuleNotifRQFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId);
                                }
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Tomas
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and TOMAS='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();
                                    // Tomas again uses its inventory-count class.
                                    oOTA_HotelInvCountNotifRQFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId);
                                }
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //MyHotelShop
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and MYHOTELSHOP='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    UpdateRateFunctions oUpdateRateFunctions = new UpdateRateFunctions();
                                    // MyHotelShop minimum stay uses the rate sender, as its prices
                                    // do.
                                    oUpdateRateFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId);
                                }
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //GoogleHotels
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and GOOGLEHOTELS='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    Portal.Google.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.Google.OTA_HotelAvailNotifRQFunctions();
                                    // Google minimum stay uses the availability class in its
                                    // namespace.
                                    oOTA_HotelAvailNotifRQFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId);
                                }
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Travelseller
                                DataRow[] drAMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "' and TRAVELSELLER='" + false.ToString() + "'");
                                if (drAMindestaufenthalt != null && drAMindestaufenthalt.Length > 0) {
                                    System.Data.DataTable dtMindestaufenthalt = drAMindestaufenthalt.CopyToDataTable<DataRow>();

                                    IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions = new IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions();
                                    // Travelseller minimum stay goes to the generic v1
                                    // booking-rule sender with explicit endpoint and login.
                                    oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions.Send_MindestaufenthaltAenderung(dtMindestaufenthalt, sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_MindestaufenthaltAenderungHrs()
        /// <summary>
        /// HRS-only pass for minimum-stay changes: flags (false, true), all rows of each linked
        /// hotel, no column filter.
        /// </summary>
        public void Send_MindestaufenthaltAenderungHrs() {
            Functions functions = new Functions();

            try {
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");

                // Send flags for the HRS pass.
                DataTable dtAenderungenMindestaufenthalt = functions.Get_Aenderungen("MINDESTAUFENTHALT", false, true);
                if (dtAenderungenMindestaufenthalt.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("MINDESTAUFENTHALT");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId, "ConnectHrs");
                        DataRow[] drAenderungenMindestaufenthalt = dtAenderungenMindestaufenthalt.Select("HOTEL_ID='" + sHotelId + "'");

                        if (drAenderungenMindestaufenthalt != null && drAenderungenMindestaufenthalt.Length > 0) {
                            DataTable dtCopyToDataTable = drAenderungenMindestaufenthalt.CopyToDataTable<DataRow>();
                            // Row count for the hotel before the HRS link check.
                            functions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtCopyToDataTable.Rows.Count), "ConnectHrs");
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                                PreiseVerfuegbarkeitenFunctions oHrs_PreiseVerfuegbarkeitenFunctions = new PreiseVerfuegbarkeitenFunctions();
                                // Passes "Connect" like the HRS price method.
                                oHrs_PreiseVerfuegbarkeitenFunctions.Send_MindestaufenthaltAenderung(dtCopyToDataTable, sHotelId, "Connect");
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_AnreisetageAenderung()
        /// <summary>
        /// Second pass for arrival-day changes. It covers the nine interfaces of the price pass
        /// plus Kurzmalweg, each receiving the rows whose column for it reads 'False'.
        /// </summary>
        public void Send_AnreisetageAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtKurzmalweg = functions.Get_HotelIdsZurSchnittstelle("Kurzmalweg", "", "");

                // Send-pass flags (false, false) for ANREISETAGE.
                DataTable dtAenderungenAnreisetage = functions.Get_Aenderungen("ANREISETAGE", false, false);
                if (dtAenderungenAnreisetage.Rows.Count > 0) {
                    functions.Write_SchnittstelleAblaufProtokoll("Änderungen Anreisetage: " + dtAenderungenAnreisetage.Rows.Count.ToString(), "Connect");
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ANREISETAGE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenAnreisetage != null && drAenderungenAnreisetage.Length > 0) {
                            // Per-hotel count before filtering.
                            functions.Write_SchnittstelleAblaufProtokoll("Änderungen Anreisetage für " + sHotelId + ": " + drAenderungenAnreisetage.Length.ToString(), "Connect");

                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Booking
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and BOOKING='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    Portal.BookingCom.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.BookingCom.OTA_HotelAvailNotifRQFunctions();
                                    // The Booking availability sender also has an arrival-day
                                    // method.
                                    oOTA_HotelAvailNotifRQFunctions.Send_AnreisetageAenderung(dtAnreisetage, sHotelId);
                                }
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Expedia
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and EXPEDIA='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    AvailRateUpdateRQFunctions oAvailRateUpdateRQFunctions = new AvailRateUpdateRQFunctions();
                                    // Expedia handles arrival and departure days through one
                                    // method; this path passes true and Send_AbreisetageAenderung
                                    // passes false.
                                    oAvailRateUpdateRQFunctions.Send_AnAbreisetageAenderung(dtAnreisetage, sHotelId, "Connect", true);
                                }
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Lanlavik
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and LANLAVIK='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    UpdateRequestFunctions oUpdateRequestFunctions = new UpdateRequestFunctions();
                                    oUpdateRequestFunctions.Send_AnreisetageAenderung(dtAnreisetage, sHotelId, "Connect");
                                }
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Seekda
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and SEEKDA='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new OTA_HotelRatePlanNotifRQFunctions();
                                    // Seekda arrival days use the rate-plan sender.
                                    oOTA_HotelRatePlanNotifRQFunctions.Send_AnreisetageAenderung(dtAnreisetage, sHotelId, "Connect");
                                }
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Feratel
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and FERATEL='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions oOTA_HotelBookingRuleNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions();
                                    // Feratel arrival days use the booking-rule class, as its
                                    // minimum stay does.
                                    oOTA_HotelBookingRuleNotifRQFunctions.Send_AnreisetageAenderung(dtAnreisetage, sHotelId);
                                }
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Tomas
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and TOMAS='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();
                                    oOTA_HotelInvCountNotifRQFunctions.Send_AnreisetageAenderung(dtAnreisetage, sHotelId);
                                }
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //MyHotelShop
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and MYHOTELSHOP='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    UpdateRateFunctions oUpdateRateFunctions = new UpdateRateFunctions();
                                    // MyHotelShop arrival days use the rate sender.
                                    oUpdateRateFunctions.Send_AnreisetagAenderung(dtAnreisetage, sHotelId);
                                }
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //GoogleHotels
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and GOOGLEHOTELS='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    Portal.Google.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.Google.OTA_HotelAvailNotifRQFunctions();
                                    // Google arrival days use the availability class.
                                    oOTA_HotelAvailNotifRQFunctions.Send_AnreisetagAenderung(dtAnreisetage, sHotelId);
                                }
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Travelseller
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and TRAVELSELLER='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();

                                    IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions = new IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions();
                                    // Travelseller arrival days use the generic v1 booking-rule
                                    // sender.
                                    oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions.Send_AnreisetageAenderung(dtAnreisetage, sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                                }
                            }
                            // Kurzmalweg appears in this pass and in the availability pass only;
                            // the first pass for arrival days leaves its column for this branch
                            // when the hotel is linked.
                            if (dtKurzmalweg.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Kurzmalweg
                                DataRow[] drAAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "' and KURZMALWEG='" + false.ToString() + "'");
                                if (drAAnreisetage != null && drAAnreisetage.Length > 0) {
                                    System.Data.DataTable dtAnreisetage = drAAnreisetage.CopyToDataTable<DataRow>();
                                    VerfuegbarkeitenFunctions oKurzmalweg_VerfuegbarkeitenFunctions = new VerfuegbarkeitenFunctions();
                                    // Same sender class as Kurzmalweg availability, through its
                                    // arrival-day method.
                                    oKurzmalweg_VerfuegbarkeitenFunctions.Send_AnreisetageAenderung(dtAnreisetage, sHotelId, "Connect");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_AnreisetageAenderungHrs()
        /// <summary>
        /// HRS-only pass for arrival-day changes: flags (false, true), every row of each linked
        /// hotel, no column filter.
        /// </summary>
        public void Send_AnreisetageAenderungHrs() {
            Functions functions = new Functions();

            try {
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");

                // Send flags for the HRS pass.
                DataTable dtAenderungenAnreisetage = functions.Get_Aenderungen("ANREISETAGE", false, true);
                if (dtAenderungenAnreisetage.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ANREISETAGE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId, "ConnectHrs");
                        DataRow[] drAenderungenAnreisetage = dtAenderungenAnreisetage.Select("HOTEL_ID='" + sHotelId + "'");

                        if (drAenderungenAnreisetage != null && drAenderungenAnreisetage.Length > 0) {
                            DataTable dtCopyToDataTable = drAenderungenAnreisetage.CopyToDataTable<DataRow>();
                            // Row count before the link check.
                            functions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtCopyToDataTable.Rows.Count), "ConnectHrs");
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                                PreiseVerfuegbarkeitenFunctions oHrs_PreiseVerfuegbarkeitenFunctions = new PreiseVerfuegbarkeitenFunctions();
                                // Passes "Connect", like the other HRS change methods except
                                // availability.
                                oHrs_PreiseVerfuegbarkeitenFunctions.Send_AnreisetagAenderung(dtCopyToDataTable, sHotelId, "Connect");
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_AbreisetageAenderung()
        /// <summary>
        /// Second pass for departure-day changes over the same nine interfaces as the price pass;
        /// Kurzurlaub, Kurzmalweg and HRS are not sent from here.
        /// </summary>
        public void Send_AbreisetageAenderung() {
            Functions functions = new Functions();

            try {
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", "");
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", "");
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", "");
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", "");
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", "");
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // Send-pass flags (false, false) for ABREISETAGE.
                DataTable dtAenderungenAbreisetage = functions.Get_Aenderungen("ABREISETAGE", false, false);
                if (dtAenderungenAbreisetage.Rows.Count > 0) {
                    functions.Write_SchnittstelleAblaufProtokoll("Änderungen Abreisetage: " + dtAenderungenAbreisetage.Rows.Count.ToString(), "Connect");
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ABREISETAGE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        DataRow[] drAenderungenAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "'");
                        if (drAenderungenAbreisetage != null && drAenderungenAbreisetage.Length > 0) {
                            // Per-hotel count before filtering.
                            functions.Write_SchnittstelleAblaufProtokoll("Änderungen Abreisetage für " + sHotelId + ": " + drAenderungenAbreisetage.Length.ToString(), "Connect");

                            if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Booking
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and BOOKING='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    Portal.BookingCom.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.BookingCom.OTA_HotelAvailNotifRQFunctions();
                                    // The Booking availability sender also has a departure-day
                                    // method.
                                    oOTA_HotelAvailNotifRQFunctions.Send_AbreisetageAenderung(dtAbreisetage, sHotelId);
                                }
                            }
                            if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Expedia
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and EXPEDIA='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    AvailRateUpdateRQFunctions oAvailRateUpdateRQFunctions = new AvailRateUpdateRQFunctions();
                                    // false marks the departure path of the shared Expedia method.
                                    oAvailRateUpdateRQFunctions.Send_AnAbreisetageAenderung(dtAbreisetage, sHotelId, "Connect", false);
                                }
                            }
                            if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Lanlavik
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and LANLAVIK='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    UpdateRequestFunctions oUpdateRequestFunctions = new UpdateRequestFunctions();
                                    // Lanlavik departure days use its update sender.
                                    oUpdateRequestFunctions.Send_AbreisetageAenderung(dtAbreisetage, sHotelId, "Connect");
                                }
                            }
                            if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Seekda
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and SEEKDA='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new OTA_HotelRatePlanNotifRQFunctions();
                                    oOTA_HotelRatePlanNotifRQFunctions.Send_AbreisetageAenderung(dtAbreisetage, sHotelId, "Connect");
                                }
                            }
                            if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Feratel
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and FERATEL='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions oOTA_HotelBookingRuleNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions();
                                    // Feratel departure days use the booking-rule class.
                                    oOTA_HotelBookingRuleNotifRQFunctions.Send_AbreisetageAenderung(dtAbreisetage, sHotelId);
                                }
                            }
                            if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Tomas
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and TOMAS='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();
                                    // Tomas departure days use the inventory-count class, like all
                                    // its other changes.
                                    oOTA_HotelInvCountNotifRQFunctions.Send_AbreisetageAenderung(dtAbreisetage, sHotelId);
                                }
                            }
                            if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //MyHotelShop
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and MYHOTELSHOP='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    UpdateRateFunctions oUpdateRateFunctions = new UpdateRateFunctions();
                                    // MyHotelShop departure days use the rate sender.
                                    oUpdateRateFunctions.Send_AbreisetagAenderung(dtAbreisetage, sHotelId);
                                }
                            }
                            if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //GoogleHotels
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and GOOGLEHOTELS='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    Portal.Google.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.Google.OTA_HotelAvailNotifRQFunctions();
                                    // Google departure days use the availability class.
                                    oOTA_HotelAvailNotifRQFunctions.Send_AbreisetagAenderung(dtAbreisetage, sHotelId);
                                }
                            }
                            if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {    //Travelseller
                                DataRow[] drAAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "' and TRAVELSELLER='" + false.ToString() + "'");
                                if (drAAbreisetage != null && drAAbreisetage.Length > 0) {
                                    System.Data.DataTable dtAbreisetage = drAAbreisetage.CopyToDataTable<DataRow>();

                                    IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions = new IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions();
                                    // Travelseller departure days use the generic v1 booking-rule
                                    // sender.
                                    oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions.Send_AbreisetageAenderung(dtAbreisetage, sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_AbreisetageAenderungHrs()
        /// <summary>
        /// HRS-only pass for departure-day changes. Unlike the other HRS passes it calls no sender;
        /// for each linked hotel it passes the hotel's rows with the HRS column to
        /// Update_AenderungenSchnittstelle.
        /// </summary>
        public void Send_AbreisetageAenderungHrs() {
            Functions functions = new Functions();

            try {
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", "");

                // Read with the same (false, true) flags as the other HRS passes.
                DataTable dtAenderungenAbreisetage = functions.Get_Aenderungen("ABREISETAGE", false, true);
                if (dtAenderungenAbreisetage.Rows.Count > 0) {
                    DataTable dtAenderungen = functions.Get_AenderungenHotelIds("ABREISETAGE");
                    for (int b = 0; b < dtAenderungen.Rows.Count; b++) {
                        string sHotelId = functions.Check_NullValues(dtAenderungen.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId, "ConnectHrs");
                        DataRow[] drAenderungenAbreisetage = dtAenderungenAbreisetage.Select("HOTEL_ID='" + sHotelId + "'");

                        if (drAenderungenAbreisetage != null && drAenderungenAbreisetage.Length > 0) {
                            DataTable dtCopyToDataTable = drAenderungenAbreisetage.CopyToDataTable<DataRow>();
                            // Count of this hotel's rows before the link check.
                            functions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtCopyToDataTable.Rows.Count), "ConnectHrs");
                            if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                                // This is the only call made for a linked hotel on this path; no
                                // sender is used.
                                functions.Update_AenderungenSchnittstelle(dtCopyToDataTable, "HRS", 0);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Get_Reservierungen()
        /// <summary>
        /// Starts one background task per reservation source and returns at once. The log entry for
        /// each source is written just before its task starts, not when it finishes.
        /// </summary>
        public void Get_Reservierungen() {
            Functions functions = new Functions();

            try {
                // All fetcher objects are created up front, before any task starts.
                Portal.BookingCom.OTA_HotelResNotifRQFunctions oBookingCom_OTA_HotelResNotifRQFunctions = new Portal.BookingCom.OTA_HotelResNotifRQFunctions();
                OTA_HotelResModifyNotifRQFunctions oBookingCom_OTA_HotelResModifyNotifRQFunctions = new OTA_HotelResModifyNotifRQFunctions();
                Channelmanager.Lanlavik.ReservationRequestFunctions oLanlavik_ReservationRequestFunctions = new Channelmanager.Lanlavik.ReservationRequestFunctions();
                Channelmanager.Seekda.OTA_ReadRQFunctions oSeekda_OTA_ReadRQFunctions = new Channelmanager.Seekda.OTA_ReadRQFunctions();
                Channelmanager.Tomas.OTA_ReadRQFunctions oTomas_OTA_HotelResNotifRQ = new Channelmanager.Tomas.OTA_ReadRQFunctions();
                Portal.Kurzmalweg.ReservierungenFunctions oKurzmalweg_ReservierungenFunctions = new Portal.Kurzmalweg.ReservierungenFunctions();
                Portal.Kurzurlaub.OTA_ReadRQFunctions oKurzurlaub_OTA_ReadRQFunctions = new Portal.Kurzurlaub.OTA_ReadRQFunctions();

                functions.Write_SchnittstelleAblaufProtokoll("Booking.com (neu)", "ConnectReservierungen");
                // A Task built from a method group runs that method as an Action; Start queues it
                // on the default scheduler.
                Task oTask_BookingCom_OTA_HotelResNotifRQ = new Task(oBookingCom_OTA_HotelResNotifRQFunctions.Get_ReservierungenNeu);
                // Start is not awaited or waited on, so this method returns while the fetches are
                // still running.
                oTask_BookingCom_OTA_HotelResNotifRQ.Start();
                functions.Write_SchnittstelleAblaufProtokoll("Lanlavik", "ConnectReservierungen");
                Task oTask_Lanlavik_ReservationRequest = new Task(oLanlavik_ReservationRequestFunctions.Get_Reservierungen);
                // The tasks are independent of one another and may run at the same time, in any
                // order.
                oTask_Lanlavik_ReservationRequest.Start();
                functions.Write_SchnittstelleAblaufProtokoll("Seekda", "ConnectReservierungen");
                Task oTask_Seekda_OTA_HotelResNotifRQ = new Task(oSeekda_OTA_ReadRQFunctions.GetReservierungen);
                oTask_Seekda_OTA_HotelResNotifRQ.Start();
                functions.Write_SchnittstelleAblaufProtokoll("Tomas", "ConnectReservierungen");
                Task oTask_Tomas_OTA_HotelResNotifRQ = new Task(oTomas_OTA_HotelResNotifRQ.Get_Reservierungen);
                oTask_Tomas_OTA_HotelResNotifRQ.Start();

                functions.Write_SchnittstelleAblaufProtokoll("Kurzmalweg", "ConnectReservierungen");
                Task oTask_Kurzmalweg_OTA_HotelResNotifRQ = new Task(oKurzmalweg_ReservierungenFunctions.GetReservierungen);
                oTask_Kurzmalweg_OTA_HotelResNotifRQ.Start();
                functions.Write_SchnittstelleAblaufProtokoll("Kurzurlaub", "ConnectReservierungen");
                Task oTask_Kurzurlaub_OTA_ReadRQ = new Task(oKurzurlaub_OTA_ReadRQFunctions.GetReservierungen);
                oTask_Kurzurlaub_OTA_ReadRQ.Start();

                functions.Write_SchnittstelleAblaufProtokoll("Booking.com (Änderungen)", "ConnectReservierungen");
                Task oTask_BookingCom_OTA_HotelResModifyNotifRQ = new Task(oBookingCom_OTA_HotelResModifyNotifRQFunctions.Get_ReservierungenGeaendertStorniert);
                // Exceptions thrown inside the tasks do not reach the catch below, which only
                // covers constructing and starting them.
                oTask_BookingCom_OTA_HotelResModifyNotifRQ.Start();
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Get_ReservierungenHrs()
        /// <summary>
        /// Starts the HRS reservation fetch as a background task and returns at once, without
        /// waiting for it.
        /// </summary>
        public void Get_ReservierungenHrs() {
            Functions functions = new Functions();

            try {
                HRSHSVReservationInformationRequestFunctions oHrs_HrsHsvReservationInformationRequestFunctions = new HRSHSVReservationInformationRequestFunctions();
                Task oTask_Hrs_HsvReservationInformationRequest = new Task(oHrs_HrsHsvReservationInformationRequestFunctions.Get_Reservierungen);
                // As in Get_Reservierungen, an exception inside the task is not seen by this
                // method's catch.
                oTask_Hrs_HsvReservationInformationRequest.Start();
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_Vollmeldung()
        /// <summary>
        /// Processes full-push jobs for every system except HRS. Each job names a system and a
        /// hotel; when that hotel is in the system's table, the complete data set is sent through
        /// that system's senders. After the loop, the job rows that were read are passed to
        /// Delete_AenderungenSchnittstelle.
        /// </summary>
        public void Send_Vollmeldung() {
            Functions functions = new Functions();

            try {
                // All tables start as null and are loaded only when the first job for that system
                // appears, so systems with no jobs cost no table load.
                DataTable dtBooking = null;
                DataTable dtExpedia = null;
                DataTable dtLanlavik = null;
                DataTable dtSeekda = null;
                DataTable dtFeratel = null;
                DataTable dtTomas = null;
                DataTable dtMyHotelShop = null;
                DataTable dtGoogleHotels = null;
                DataTable dtTravelseller = null;
                DataTable dtKurzurlaub = null;
                DataTable dtKurzmalweg = null;

                // HRS jobs are excluded here; Send_VollmeldungHrs handles them.
                DataTable dtJobs = functions.Get_Jobs("VOLLMELDUNG", "and SYSTEM<>'HRS'");
                for (int b = 0; b < dtJobs.Rows.Count; b++) {
                    // The system name is read as text and normalised before comparison.
                    string sSystem = functions.Check_NullValues(dtJobs.Rows[b]["SYSTEM"], "STRING").ToString();
                    string sHotelId = functions.Check_NullValues(dtJobs.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: " + sSystem, "Connect");

                    // Trim and ToUpper make the match tolerant of case and surrounding spaces, so
                    // " booking " matches as well. A system name that matches no branch is skipped
                    // without a log entry.
                    if (sSystem.Trim().ToUpper() == "BOOKING") {
                        // Loaded once on first use and reused for every later Booking job in this
                        // run.
                        if (dtBooking == null) { dtBooking = functions.Get_HotelIdsZurSchnittstelle("Booking", "", ""); }
                        // A job whose hotel is not in the table sends nothing, but its row is
                        // still deleted with the whole job table after the loop.
                        if (dtBooking.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            Portal.BookingCom.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.BookingCom.OTA_HotelAvailNotifRQFunctions();
                            Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions();

                            // Availability data is sent first, then prices.
                            oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                            oOTA_HotelRateAmountNotifRQFunctions.Send_PreiseKomplett(sHotelId);
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "EXPEDIA") {
                        if (dtExpedia == null) { dtExpedia = functions.Get_HotelIdsZurSchnittstelle("Expedia", "", ""); }
                        if (dtExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            AvailRateUpdateRQFunctions oAvailRateUpdateRQFunctions = new AvailRateUpdateRQFunctions();

                            // Expedia needs a single full-push call.
                            oAvailRateUpdateRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "LANLAVIK") {
                        // Lanlavik jobs use the TYP='E' rows, as in the change passes.
                        if (dtLanlavik == null) { dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E"); }
                        if (dtLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            UpdateRequestFunctions oUpdateRequestFunctions = new UpdateRequestFunctions();

                            oUpdateRequestFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "SEEKDA") {
                        if (dtSeekda == null) { dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", ""); }
                        if (dtSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions();
                            OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new OTA_HotelRatePlanNotifRQFunctions();

                            // Availability is sent before the rate plans for Seekda.
                            oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId);
                            oOTA_HotelRatePlanNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "FERATEL") {
                        if (dtFeratel == null) { dtFeratel = functions.Get_HotelIdsZurSchnittstelle("Feratel", "", ""); }
                        if (dtFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions oFeratel_OTA_HotelInvCountNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions();
                            Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions oFeratel_OTA_HotelRateAmountNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions();
                            Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions oFeratel_OTA_HotelBookingRuleNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions();

                            // Three Feratel calls, in the order inventory, rates, booking rules.
                            oFeratel_OTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId);
                            oFeratel_OTA_HotelRateAmountNotifRQFunctions.Send_DatenKomplett(sHotelId);
                            oFeratel_OTA_HotelBookingRuleNotifRQFunctions.Send_DatenKomplett(sHotelId);
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "TOMAS") {
                        if (dtTomas == null) { dtTomas = functions.Get_HotelIdsZurSchnittstelle("Tomas", "", ""); }
                        if (dtTomas.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();

                            oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId);
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "MYHOTELSHOP") {
                        if (dtMyHotelShop == null) { dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MyHotelShop", "", ""); }
                        if (dtMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            UpdateInventoryFunctions oUpdateInventoryFunctions = new UpdateInventoryFunctions();
                            UpdateRateFunctions oUpdateRateFunctions = new UpdateRateFunctions();

                            // The image folder is built from the BilderVerzeichnis app setting, an
                            // "Images" subfolder and the hotel ID. If the setting is missing, the
                            // null value makes Path.Combine throw and the outer catch ends the run
                            // before the job table is deleted.
                            oUpdateInventoryFunctions.Send_DatenKomplett(sHotelId, "Connect", System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["BilderVerzeichnis"], "Images", sHotelId));
                            oUpdateRateFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "GOOGLEHOTELS") {
                        if (dtGoogleHotels == null) { dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS"); }
                        if (dtGoogleHotels.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            Portal.Google.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.Google.OTA_HotelAvailNotifRQFunctions();
                            Portal.Google.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Portal.Google.OTA_HotelInvCountNotifRQFunctions();
                            Portal.Google.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Portal.Google.OTA_HotelRateAmountNotifRQFunctions();
                            Portal.Google.TaxFeeInfoFunctions oTaxFeeInfoFunctions = new Portal.Google.TaxFeeInfoFunctions();

                            // Google order: inventory count, availability, rate amounts, then tax
                            // and fee information.
                            oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                            oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                            oOTA_HotelRateAmountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                            oTaxFeeInfoFunctions.Send_DatenKomplett(sHotelId);
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "TRAVELSELLER") {
                        if (dtTravelseller == null) { dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER"); }
                        if (dtTravelseller.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions = new IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions();
                            IxneDex.v1.OTA_HotelInvCountNotifRQFunctions oIxneDexAPIOTA_HotelInvCountNotifRQFunctions = new IxneDex.v1.OTA_HotelInvCountNotifRQFunctions();
                            IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions oIxneDexAPIOTA_HotelRateAmountNotifRQFunctions = new IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions();

                            // Travelseller order: inventory, booking rules, then prices.
                            oIxneDexAPIOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                            oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions.Send_DatenKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                            oIxneDexAPIOTA_HotelRateAmountNotifRQFunctions.Send_PreiseKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "KURZURLAUB") {
                        // Looked up with the upper-case name here, while the change passes use the
                        // mixed-case form.
                        if (dtKurzurlaub == null) { dtKurzurlaub = functions.Get_HotelIdsZurSchnittstelle("KURZURLAUB", "", ""); }
                        if (dtKurzurlaub.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions();

                            oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId);
                        }
                    }
                    else if (sSystem.Trim().ToUpper() == "KURZMALWEG") {
                        // Upper-case name as well; the first job for Kurzmalweg triggers the load.
                        if (dtKurzmalweg == null) { dtKurzmalweg = functions.Get_HotelIdsZurSchnittstelle("KURZMALWEG", "", ""); }
                        if (dtKurzmalweg.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            VerfuegbarkeitenFunctions oKurzmalweg_VerfuegbarkeitenFunctions = new VerfuegbarkeitenFunctions();

                            oKurzmalweg_VerfuegbarkeitenFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        }
                    }
                }

                // Deletes every job row that was read, including jobs that sent nothing. An
                // exception in the loop skips this, leaving all jobs in place for the next run.
                functions.Delete_AenderungenSchnittstelle(dtJobs, "JOBS");
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_VollmeldungHrs()
        /// <summary>
        /// Processes only HRS full-push jobs and sends the complete HRS data set for each job whose
        /// hotel is in the HRS table; the job rows are deleted after the loop.
        /// </summary>
        public void Send_VollmeldungHrs() {
            Functions functions = new Functions();

            try {
                // Loaded lazily on the first HRS job, as in Send_Vollmeldung.
                DataTable dtHrs = null;

                // The filter already limits the rows to HRS jobs.
                DataTable dtJobs = functions.Get_Jobs("VOLLMELDUNG", "and SYSTEM='HRS'");
                for (int b = 0; b < dtJobs.Rows.Count; b++) {
                    string sSystem = functions.Check_NullValues(dtJobs.Rows[b]["SYSTEM"], "STRING").ToString();
                    string sHotelId = functions.Check_NullValues(dtJobs.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // Logged to the ConnectHrs protocol for each job, linked or not.
                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId, "ConnectHrs");

                    // The query already returns HRS jobs only, so this test holds for each row the
                    // query returns, unless SYSTEM differs from "HRS" only by case or spaces.
                    if (sSystem.Trim().ToUpper() == "HRS") {
                        if (dtHrs == null) { dtHrs = functions.Get_HotelIdsZurSchnittstelle("Hrs", "", ""); }
                        if (dtHrs.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) {
                            PreiseVerfuegbarkeitenFunctions oHrs_PreiseVerfuegbarkeitenFunctions = new PreiseVerfuegbarkeitenFunctions();

                            oHrs_PreiseVerfuegbarkeitenFunctions.Send_DatenKomplett(sHotelId);
                        }
                    }
                }

                // Deleted only when the loop completes; an exception leaves the jobs for the next
                // run.
                functions.Delete_AenderungenSchnittstelle(dtJobs, "JOBS");
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_VollmeldungAlleKundenBooking()
        /// <summary>
        /// Booking
        /// </summary>
        public void Send_VollmeldungAlleKundenBooking() {
            // Sends the complete data set to every Booking-linked hotel, one after another,
            // regardless of pending jobs. For each hotel it first sets the CONNECT column BOOKING
            // to 'True' and deletes its Booking job, then sends availability and prices and logs
            // start and end time.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                // Every hotel in this table is processed; an empty table makes the call do
                // nothing.
                DataTable dtBooking = functions.Get_HotelIdsZurSchnittstelle("BOOKING", "", "");
                for (int b = 0; b < dtBooking.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtBooking.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // Setting BOOKING to 'True' before the send means Send_...Aenderung, which
                    // picks only rows with BOOKING 'False', will not send these change rows again.
                    // The hotel ID has its single quotes doubled for the SQL literal.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set BOOKING='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    // Removes any pending Booking full-push job for this hotel, since this call
                    // does the same work.
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='BOOKING'", false);

                    Portal.BookingCom.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.BookingCom.OTA_HotelAvailNotifRQFunctions();
                    Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions();

                    // Availability first, then the complete prices.
                    oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                    oOTA_HotelRateAmountNotifRQFunctions.Send_PreiseKomplett(sHotelId);

                    // Start and end times in one line give the duration of each hotel's push in
                    // the ConnectVollmeldung protocol.
                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Booking.com; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenExpedia()
        /// <summary>
        /// Expedia
        /// </summary>
        public void Send_VollmeldungAlleKundenExpedia() {
            // Full push of Expedia data for every linked hotel, in the same order of steps as the
            // Booking method: flag, job delete, send, log.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtExpedia = functions.Get_HotelIdsZurSchnittstelle("EXPEDIA", "", "");
                for (int b = 0; b < dtExpedia.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtExpedia.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // EXPEDIA set to 'True' before sending, so the change rows are not sent again
                    // by the delta pass.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set EXPEDIA='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='EXPEDIA'", false);

                    AvailRateUpdateRQFunctions oAvailRateUpdateRQFunctions = new AvailRateUpdateRQFunctions();

                    // One call sends the complete Expedia data set.
                    oAvailRateUpdateRQFunctions.Send_DatenKomplett(sHotelId, "Connect");

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Expedia; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenHrs(string sWhere)
        /// <summary>
        /// Hrs
        /// </summary>
        /// <param name="sWhere">where Ausdruck für Schnittstellen-Hotel-ID's</param>
        public void Send_VollmeldungAlleKundenHrs(string sWhere) {
            // Full push of HRS data for every hotel that the HRS table returns under the caller's
            // filter. Per hotel: set the HRS column to 'True', delete its HRS job, send, log to
            // ConnectHrs.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                // sWhere is passed straight through as the filter argument; the other calls in
                // this class pass fragments that start with "and", and an empty string selects all
                // HRS hotels.
                DataTable dtHrs = functions.Get_HotelIdsZurSchnittstelle("HRS", sWhere, "");
                for (int b = 0; b < dtHrs.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtHrs.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // Flags the change rows for HRS before sending; quotes in the hotel ID are
                    // doubled for the SQL literal.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set HRS='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='HRS'", false);

                    PreiseVerfuegbarkeitenFunctions oPreiseVerfuegbarkeitenFunctions = new PreiseVerfuegbarkeitenFunctions();

                    // The complete HRS data set for this hotel.
                    oPreiseVerfuegbarkeitenFunctions.Send_DatenKomplett(sHotelId);

                    // Logged to ConnectHrs, not to ConnectVollmeldung as in the other full-push
                    // methods.
                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Hrs; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectHrs");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenLanlavik()
        /// <summary>
        /// Lanlavik
        /// </summary>
        public void Send_VollmeldungAlleKundenLanlavik() {
            // Full push of Lanlavik data for every TYP='E' hotel, with the same flag, job-delete,
            // send and log steps.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                // The filter fragment has a leading space here, unlike the "and TYP='E'" form used
                // elsewhere; both name the same rows.
                DataTable dtLanlavik = functions.Get_HotelIdsZurSchnittstelle("LANLAVIK", " and TYP='E'", "DIRS21E");
                for (int b = 0; b < dtLanlavik.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtLanlavik.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // LANLAVIK set to 'True' before the send, so the delta pass leaves these rows
                    // alone.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set LANLAVIK='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='LANLAVIK'", false);

                    UpdateRequestFunctions oUpdateRequestFunctions = new UpdateRequestFunctions();

                    // One update call carries the complete data set.
                    oUpdateRequestFunctions.Send_DatenKomplett(sHotelId, "Connect");

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Lanlavik; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }


        #endregion

        #region public void Send_VollmeldungAlleKundenSeekda()
        /// <summary>
        /// Seekda
        /// </summary>
        public void Send_VollmeldungAlleKundenSeekda() {
            // Full push of Seekda data for every linked hotel, sending availability and rate
            // plans.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtSeekda = functions.Get_HotelIdsZurSchnittstelle("Seekda", "", "");
                for (int b = 0; b < dtSeekda.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtSeekda.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // SEEKDA set to 'True' before the send.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set SEEKDA='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='SEEKDA'", false);

                    Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions();
                    OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new OTA_HotelRatePlanNotifRQFunctions();

                    // Availability first, then the rate plans.
                    oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId);
                    oOTA_HotelRatePlanNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Seekda; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenFeratel()
        /// <summary>
        /// Feratel
        /// </summary>
        public void Send_VollmeldungAlleKundenFeratel() {
            // Full push of Feratel data for every linked hotel through its three senders.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtFeratel = functions.Get_HotelIdsZurSchnittstelle("FERATEL", "", "");
                for (int b = 0; b < dtFeratel.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtFeratel.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // FERATEL set to 'True' before the send.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set FERATEL='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='FERATEL'", false);

                    Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions();
                    Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions();
                    Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions oOTA_HotelBookingRuleNotifRQFunctions = new Channelmanager.Feratel.OTA_HotelBookingRuleNotifRQFunctions();

                    // Inventory, rates and booking rules, in that order, matching
                    // Send_Vollmeldung.
                    oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId);
                    oOTA_HotelRateAmountNotifRQFunctions.Send_DatenKomplett(sHotelId);
                    oOTA_HotelBookingRuleNotifRQFunctions.Send_DatenKomplett(sHotelId);

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Feratel; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenTomas()
        /// <summary>
        /// Tomas
        /// </summary>
        public void Send_VollmeldungAlleKundenTomas() {
            // Full push of Tomas data for every linked hotel through its inventory-count sender.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtTomas = functions.Get_HotelIdsZurSchnittstelle("TOMAS", "", "");
                for (int b = 0; b < dtTomas.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtTomas.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // TOMAS set to 'True' before the send.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set TOMAS='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='TOMAS'", false);

                    Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();

                    // One call covers the whole Tomas data set.
                    oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId);

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Tomas; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_VollmeldungAlleKundenMyHotelShop()
        /// <summary>
        /// MyHotelShop
        /// </summary>
        public void Send_VollmeldungAlleKundenMyHotelShop() {
            // Full push of MyHotelShop data for every linked hotel: inventory including the
            // hotel's image folder, then rates.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtMyHotelShop = functions.Get_HotelIdsZurSchnittstelle("MYHOTELSHOP", "", "");
                for (int b = 0; b < dtMyHotelShop.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtMyHotelShop.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // MYHOTELSHOP set to 'True' before the send.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set MYHOTELSHOP='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='MYHOTELSHOP'", false);

                    UpdateInventoryFunctions oUpdateInventoryFunctions = new UpdateInventoryFunctions();
                    UpdateRateFunctions oUpdateRateFunctions = new UpdateRateFunctions();

                    // Builds the image folder from the BilderVerzeichnis app setting as
                    // Send_Vollmeldung does; a missing setting throws here and ends the run for
                    // all later hotels.
                    oUpdateInventoryFunctions.Send_DatenKomplett(sHotelId, "Connect", System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["BilderVerzeichnis"], "Images", sHotelId));
                    oUpdateRateFunctions.Send_DatenKomplett(sHotelId, "Connect");

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Myhotelshop; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenGoogle()
        /// <summary>
        /// Google
        /// </summary>
        public void Send_VollmeldungAlleKundenGoogle() {
            // Full push of Google data, split by the first character of the hotel ID so that each
            // weekday handles only part of the hotels. Selected hotels go through the same flag,
            // job-delete, four sends and log steps as the other full-push methods; all other
            // hotels are skipped for today.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtGoogleHotels = functions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                for (int b = 0; b < dtGoogleHotels.Rows.Count; b++) {
                    // The ID is read before the weekday test because the test depends on its first
                    // character.
                    string sHotelId = functions.Check_NullValues(dtGoogleHotels.Rows[b]["HOTEL_ID"], "STRING").ToString();

                    // Always overwritten by the switch below, since every DayOfWeek value has a
                    // case.
                    bool _Found = true;

                    // The first pattern accepts a to m in either case and digits; the second
                    // accepts n to z in either case. Only a single character is tested, so the
                    // star never matters.
                    Regex oAZ = new Regex("^[a-mA-M0-9]*$");
                    Regex oAZ1 = new Regex("^[n-zN-Z]*$");
                    // Sunday, Monday, Wednesday and Friday take IDs starting with a–m or a digit;
                    // Tuesday, Thursday and Saturday take n–z. Example: "k12" runs on a Wednesday
                    // and not on a Tuesday; "Z7" runs on a Saturday and not on a Monday.
                    switch (DateTime.Now.DayOfWeek) {
                        case DayOfWeek.Sunday:
                        case DayOfWeek.Monday:
                        case DayOfWeek.Wednesday:
                        case DayOfWeek.Friday:
                            // An empty hotel ID makes Substring(0, 1) throw, and the outer catch
                            // ends the run for all later hotels. An ID starting with any character
                            // outside both ranges, such as an underscore, is never selected on any
                            // day.
                            _Found = oAZ.Match(sHotelId.Substring(0, 1)).Success;
                            break;
                        case DayOfWeek.Tuesday:
                        case DayOfWeek.Thursday:
                        case DayOfWeek.Saturday:
                            _Found = oAZ1.Match(sHotelId.Substring(0, 1)).Success;
                            break;
                    }

                    // Only selected hotels are flagged, have their job deleted and are sent; for
                    // the others nothing is written.
                    if (_Found == true) {
                        // The start time is taken only for selected hotels, so skipped ones leave
                        // no timing entry.
                        DateTime dtStart = DateTime.Now;
                        // GOOGLEHOTELS set to 'True' before the send.
                        oSqlFunctions.Save_DataToDatabase("update CONNECT set GOOGLEHOTELS='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                        oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='GOOGLEHOTELS'", false);

                        Portal.Google.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new Portal.Google.OTA_HotelAvailNotifRQFunctions();
                        Portal.Google.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Portal.Google.OTA_HotelInvCountNotifRQFunctions();
                        Portal.Google.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new Portal.Google.OTA_HotelRateAmountNotifRQFunctions();
                        Portal.Google.TaxFeeInfoFunctions oTaxFeeInfoFunctions = new Portal.Google.TaxFeeInfoFunctions();

                        // Inventory count, availability, rate amounts, then tax and fee
                        // information, the same order Send_Vollmeldung uses.
                        oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        oOTA_HotelRateAmountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                        oTaxFeeInfoFunctions.Send_DatenKomplett(sHotelId);

                        functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Google; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                    }
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_VollmeldungAlleKundenTravelseller()
        /// <summary>
        /// travelseller
        /// </summary>
        public void Send_VollmeldungAlleKundenTravelseller() {
            // Full push of Travelseller data for every hotel of the STANDARD interface whose
            // system is TRAVELSELLER, through the generic v1 senders.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtTravelseller = functions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                for (int b = 0; b < dtTravelseller.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtTravelseller.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // TRAVELSELLER set to 'True' before the send.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set TRAVELSELLER='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='TRAVELSELLER'", false);

                    IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions = new IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions();
                    IxneDex.v1.OTA_HotelInvCountNotifRQFunctions oIxneDexAPIOTA_HotelInvCountNotifRQFunctions = new IxneDex.v1.OTA_HotelInvCountNotifRQFunctions();
                    IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions oIxneDexAPIOTA_HotelRateAmountNotifRQFunctions = new IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions();

                    // Inventory, booking rules, then prices, each given interface name, endpoint
                    // and login.
                    oIxneDexAPIOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                    oIxneDexAPIOTA_HotelBookingRuleNotifRQFunctions.Send_DatenKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                    oIxneDexAPIOTA_HotelRateAmountNotifRQFunctions.Send_PreiseKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Travelseller; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenKurzurlaub()
        /// <summary>
        /// Kurzurlaub
        /// </summary>
        public void Send_VollmeldungAlleKundenKurzurlaub() {
            // Full push of Kurzurlaub data for every linked hotel through its inventory-count
            // sender.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtKurzurlaub = functions.Get_HotelIdsZurSchnittstelle("Kurzurlaub", "", "");
                for (int b = 0; b < dtKurzurlaub.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtKurzurlaub.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // KURZURLAUB set to 'True' before the send.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set KURZURLAUB='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='KURZURLAUB'", false);

                    Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions();

                    // One call covers the whole Kurzurlaub data set.
                    oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId);

                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Kurzurlaub; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion

        #region public void Send_VollmeldungAlleKundenKurzmalweg()
        /// <summary>
        /// Kurzmalweg
        /// </summary>
        public void Send_VollmeldungAlleKundenKurzmalweg() {
            // Full push of Kurzmalweg data for every linked hotel through its availability sender.
            Functions functions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();

            try {
                DataTable dtKurzmalweg = functions.Get_HotelIdsZurSchnittstelle("Kurzmalweg", "", "");
                for (int b = 0; b < dtKurzmalweg.Rows.Count; b++) {
                    DateTime dtStart = DateTime.Now;
                    string sHotelId = functions.Check_NullValues(dtKurzmalweg.Rows[b]["HOTEL_ID"], "STRING").ToString();
                    // KURZMALWEG set to 'True' before the send, so neither delta pass sends these
                    // rows again.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set KURZMALWEG='" + true.ToString() + "' where HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and SYSTEM='KURZMALWEG'", false);

                    VerfuegbarkeitenFunctions oKurzmalweg_VerfuegbarkeitenFunctions = new VerfuegbarkeitenFunctions();

                    // One call covers the whole Kurzmalweg data set.
                    oKurzmalweg_VerfuegbarkeitenFunctions.Send_DatenKomplett(sHotelId, "Connect");

                    // The same protocol line as the other full-push methods, with this interface's
                    // name.
                    functions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelId + "; System: Kurzmalweg; " + dtStart.ToString() + " - " + DateTime.Now.ToString(), "ConnectVollmeldung");
                }
            }
            catch (Exception ex) {
                functions.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion
    }
}
