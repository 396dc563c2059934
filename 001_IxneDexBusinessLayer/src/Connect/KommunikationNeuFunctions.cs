/*
 * Moves reservations and change rows between the local database and external interfaces through
 * four groups of public entry points, each creating its own Functions helper and catching every
 * exception. Most Check_ methods act on hotels that a given interface does not serve: they call
 * Update_AenderungenSchnittstelle for each interface list lacking the hotel and then delete the
 * handled rows under "CONNECT", or mark unrouted reservations as collected. The Send_ methods take
 * the opposite branch and post JSON of the same kind of rows or reservations to the service at
 * sUrl, once for each interface serving the hotel. Get_Reservierungen triggers GET pulls, and the
 * Vollmeldung methods push full data sets, either from queued JOBS rows or for every hotel of one
 * interface. The only instance state is sUrl; every method reads its inputs fresh from the
 * database on each call.
 */
using System;
using System.Data;
using System.Web;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.Connect
{
    /// <summary>
    /// Every method returns void and reports failure only through the error protocol and, in all
    /// but the first method, an error mail. A caller therefore never sees an exception and cannot
    /// tell from the call whether a run finished or stopped partway.
    /// </summary>
    public class KommunikationNeuFunctions
    {

        #region "Klassenvariablen"
        /// <summary>
        /// Base address of the REST service. Every HTTP-based method appends an action segment such
        /// as "/Send_Buchung" and a query string to it. The Check_ methods, the AlleKunden methods
        /// and Send_AbreisetageAenderungHrs never read it.
        /// </summary>
        string sUrl = "https://restapi.reservation-hub.example:64232/api/IxneDex";
        #endregion

        #region "Connect"
        /// <summary>
        /// Releases reservations that are unprocessed, flagged for a required payment, not
        /// cancelled and marked paid, once their booking date is more than an hour old.
        /// Availability is adjusted through Set_VerfuegbarkeitBuchungBearbeitet, and the
        /// reservation row is then set to BEARBEITET. On failure only the error protocol is
        /// written, with no mail.
        /// </summary>
        public void Check_ReservierungVormerkungZahlung()
        {
            Functions oFunctions = new Functions();
            // SqlFunctions is needed here because this method runs its own select and update
            // statements instead of going through Functions helpers.
            SqlFunctions oSqlFunctions = new SqlFunctions();

            // -------------------------------
            // Connect Reservierung Vormerkung
            // -------------------------------
            try
            {
                // The flags are compared as text: false.ToString() yields "False" and
                // true.ToString() yields "True", so the filter reads BEARBEITET='False' and
                // VORMERKUNG_ZAHLUNG='True' and STORNIERT='False' and BEZAHLT='True'. Rows match
                // only where the columns hold those spellings, as far as the database's string
                // comparison goes.
                string sSql = "select * from RESERVIERUNG where " +
                              "BEARBEITET='" + false.ToString() + "' and " +
                              "VORMERKUNG_ZAHLUNG='" + true.ToString() + "' and " +
                              "STORNIERT='" + false.ToString() + "' and " +
                              "BEZAHLT='" + true.ToString() + "'";
                // All matching rows are loaded in one query. An empty table skips the loop and the
                // method ends without writing anything.
                DataTable dt = oSqlFunctions.Get_DataFromDatabase(sSql);
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    Guid sId = (Guid)oFunctions.Check_NullValues(dt.Rows[i]["ID"], "GUID");
                    // Convert.ToDateTime accepts the value Check_NullValues returns for "DATETIME"
                    // mode. The result is only used for the one-hour wait below.
                    DateTime dBuchungsdatum = Convert.ToDateTime(oFunctions.Check_NullValues(dt.Rows[i]["BUCHUNGSDATUM"], "DATETIME"));
                    // The reservation number and hotel id, not the row ID, are the keys used to
                    // re-read the reservation through Get_ReservierungAltV5 below.
                    string sResNr = oFunctions.Check_NullValues(dt.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString();
                    string sHotelId = oFunctions.Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // A row is handled only once its booking date plus one hour lies before the
                    // local clock. Example: booked at 10:00; at 10:45 the test 11:00 < 10:45 fails
                    // and the row is left for a later call, while at 11:05 it passes and the row
                    // is processed.
                    if (dBuchungsdatum.AddHours(1) < DateTime.Now)
                    {
                        // Loads the reservation object for this number and hotel. The empty
                        // strings and the true/false flags are passed as given, and their meaning
                        // lies inside Get_ReservierungAltV5. A null result skips the row entirely.
                        global::IxneDex.BusinessLayer.IBE.V5.Reservierung oReservierung = oFunctions.Get_ReservierungAltV5(sResNr, sHotelId, "", "", true, "", false);
                        if (oReservierung != null)
                        {
                            // The loop keeps going while the reservation in hand has a non-empty
                            // Id. Each pass re-reads the same number and hotel, so every
                            // reservation the lookup keeps returning is handled in turn, until the
                            // lookup yields one whose Id is Guid.Empty.
                            while (oReservierung.Id != Guid.Empty)
                            {
                                // VERFÜGBARKEIT UPDATEN
                                oFunctions.Set_VerfuegbarkeitBuchungBearbeitet(oReservierung);

                                // RESERVIERUNG UPDATEN
                                string sSql1 = "update RESERVIERUNG set " +
                                               "BEARBEITET='" + true.ToString() + "' where " +
                                               "ID='" + oReservierung.Id.ToString() + "'";
                                // The update targets the reservation's own ID rather than its
                                // number, so exactly that row flips to BEARBEITET='True' in this
                                // pass. The false argument is handed to Save_DataToDatabase
                                // unchanged.
                                oSqlFunctions.Save_DataToDatabase(sSql1, false);

                                // Re-reading after the update is what moves the loop forward: the
                                // same number and hotel are asked for again after the previous row
                                // was marked.
                                oReservierung = oFunctions.Get_ReservierungAltV5(sResNr, sHotelId, "", "", true, "", false);
                                // One protocol entry is written per pass. It holds the fixed
                                // action text, the table name "Reservierung", class and method
                                // name from reflection, the hotel id, the Id of the reservation
                                // now in hand, and the update statement sSql1.
                                oFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN (System - Zahlung nicht vorhanden obwohl Pflicht)", "Reservierung", this.GetType().ToString() + " - " + System.Reflection.MethodBase.GetCurrentMethod().Name, sHotelId, oReservierung.Id.ToString(), sSql1);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any exception, whether from the query, a cast, a conversion or a lookup, ends
                // the whole pass, so rows after the failing one wait for the next call. Unlike the
                // other methods, nothing is mailed here.
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Looks at outstanding bookings whose hotel is linked to none of nine reservation
        /// interfaces. If Check_SchnittstellenAktiv also reports false, the booking is passed to
        /// Set_StatusReservierungAbgeholt. Bookings of linked hotels are not touched in this
        /// method.
        /// </summary>
        public void Check_SendBuchung()
        {
            Functions oFunctions = new Functions();

            // ---------------
            // Connect Buchung
            // ---------------
            try
            {
                Admin.Verwaltung.ReservierungenFunctions oReservierungen = new Admin.Verwaltung.ReservierungenFunctions();
                // false selects the booking list; Check_SendStornierung calls the same helper with
                // true to get cancellations.
                Admin.Verwaltung.ReservierungListe oReservierungListe = oReservierungen.Get_ReservierunglisteConnectHelper(false);
                // An empty list skips all nine list queries, so no interface lookup runs when
                // nothing is pending.
                if (oReservierungListe.L_R.Count > 0)
                {
                    bool bExist = false;

                    Channelmanager.IxneDexNewOnlineBookingNeuFunctions oSendFunctionNeu = new Channelmanager.IxneDexNewOnlineBookingNeuFunctions();
                    Channelmanager.siteminder.OTA_HotelResNotifRQNeuFunctions oSendFunctionSiteminderNeu = new Channelmanager.siteminder.OTA_HotelResNotifRQNeuFunctions();
                    Channelmanager.Viato.ReservierungFunctions oSendFunctionViato = new Channelmanager.Viato.ReservierungFunctions();
                    Channelmanager.Smarthotel.OTA_HotelResNotifRQFunctions oSendFunctionSmarthotel = new Channelmanager.Smarthotel.OTA_HotelResNotifRQFunctions();
                    // Each interface's hotel list is loaded once before the loop and then filtered
                    // in memory for every reservation, which keeps the number of database queries
                    // at nine per call regardless of list length.
                    DataTable dtSchnittstelleCasablanca = oFunctions.Get_HotelIdsZurSchnittstelle("Casablanca");
                    DataTable dtSchnittstelleSiteminder = oFunctions.Get_HotelIdsZurSchnittstelle("Siteminder");
                    // The fragment "and TYP='S'" is passed as a second argument to narrow the
                    // Lanlavik, Spider and Viato lists. The other six lists are requested by name
                    // alone.
                    DataTable dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'");
                    DataTable dtSchnittstelleSpider = oFunctions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'");
                    DataTable dtSchnittstelleCultuzz = oFunctions.Get_HotelIdsZurSchnittstelle("Cultuzz");
                    DataTable dtSchnittstelleGastrodat = oFunctions.Get_HotelIdsZurSchnittstelle("Gastrodat");
                    DataTable dtSchnittstelleChannelrush = oFunctions.Get_HotelIdsZurSchnittstelle("Channelrush");
                    DataTable dtSchnittstelleViato = oFunctions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'");
                    DataTable dtSchnittstelleSmarthotel = oFunctions.Get_HotelIdsZurSchnittstelle("Smarthotel");

                    for (int j = 0; j < oReservierungListe.L_R.Count; j++)
                    {
                        // bExist has to be reset for every reservation. Without the reset, one
                        // linked hotel would keep all following reservations out of the fallback
                        // branch.
                        bExist = false;

                        // DataTable.Select with the expression HOTEL_ID='<id>' returns the
                        // matching rows of the list. A non-empty array means the hotel is served
                        // by that interface. Example: hotel "7" against a list holding 3 and 7
                        // yields one row, so bExist becomes true.
                        if (dtSchnittstelleCasablanca.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        // The checks are independent ifs rather than an else chain, so all nine
                        // run even after a match. Only the combined flag is used afterwards, so
                        // their order has no effect on the outcome.
                        if (dtSchnittstelleSiteminder.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleLanlavik.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleSpider.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleCultuzz.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleGastrodat.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleChannelrush.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleViato.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleSmarthotel.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        // Fallback for unrouted bookings. Example: a hotel in none of the nine
                        // lists, with Check_SchnittstellenAktiv returning false, gets
                        // Set_StatusReservierungAbgeholt(number, hotel, false). If the check
                        // returns true instead, nothing is changed for that booking here.
                        if (bExist == false)
                        {
                            // The flag pair false, true is passed unchanged to
                            // Check_SchnittstellenAktiv. All four reservation routing methods in
                            // this class use the same pair.
                            if (oFunctions.Check_SchnittstellenAktiv(oReservierungListe.L_R[j].sHotelId, false, true) == false)
                            {
                                oFunctions.Set_StatusReservierungAbgeholt(oReservierungListe.L_R[j].sResNr, oReservierungListe.L_R[j].sHotelId, false);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // A failure ends the remaining reservations of this pass. It is logged and then
                // mailed, with class and method name taken from reflection.
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Applies the routing of Check_SendBuchung to cancellations. A cancellation whose hotel is
        /// outside all nine lists, and for which Check_SchnittstellenAktiv reports false, is marked
        /// collected; all others are left alone.
        /// </summary>
        public void Check_SendStornierung()
        {
            Functions oFunctions = new Functions();

            // -------------------
            // Connect Stornierung
            // -------------------
            try
            {
                Admin.Verwaltung.ReservierungenFunctions oReservierungen = new Admin.Verwaltung.ReservierungenFunctions();
                // true selects the cancellation list from the same helper that Check_SendBuchung
                // calls with false.
                Admin.Verwaltung.ReservierungListe oReservierungListe = oReservierungen.Get_ReservierunglisteConnectHelper(true);
                if (oReservierungListe.L_R.Count > 0)
                {
                    bool bExist = false;

                    Channelmanager.IxneDexNewOnlineBookingStornoFunctions oSendFunctionNeu = new Channelmanager.IxneDexNewOnlineBookingStornoFunctions();
                    Channelmanager.siteminder.OTA_HotelResNotifRQStornoFunctions oSendFunctionSiteminderNeu = new Channelmanager.siteminder.OTA_HotelResNotifRQStornoFunctions();
                    Channelmanager.Viato.StornierungFunctions oSendFunctionViato = new Channelmanager.Viato.StornierungFunctions();
                    Channelmanager.Smarthotel.OTA_CancelRQFunctions oSendFunctionSmarthotel = new Channelmanager.Smarthotel.OTA_CancelRQFunctions();
                    // The nine lists and their filters match Check_SendBuchung exactly. A new
                    // reservation interface has to be added here, in Check_SendBuchung,
                    // Send_Buchung and Send_Stornierung; otherwise its hotels fall into the
                    // collected-status fallback.
                    DataTable dtSchnittstelleCasablanca = oFunctions.Get_HotelIdsZurSchnittstelle("Casablanca");
                    DataTable dtSchnittstelleSiteminder = oFunctions.Get_HotelIdsZurSchnittstelle("Siteminder");
                    DataTable dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'");
                    DataTable dtSchnittstelleSpider = oFunctions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'");
                    DataTable dtSchnittstelleCultuzz = oFunctions.Get_HotelIdsZurSchnittstelle("Cultuzz");
                    DataTable dtSchnittstelleGastrodat = oFunctions.Get_HotelIdsZurSchnittstelle("Gastrodat");
                    DataTable dtSchnittstelleChannelrush = oFunctions.Get_HotelIdsZurSchnittstelle("Channelrush");
                    DataTable dtSchnittstelleViato = oFunctions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'");
                    DataTable dtSchnittstelleSmarthotel = oFunctions.Get_HotelIdsZurSchnittstelle("Smarthotel");

                    for (int j = 0; j < oReservierungListe.L_R.Count; j++)
                    {
                        // Reset per cancellation, for the same reason as in Check_SendBuchung.
                        bExist = false;

                        // Same in-memory HOTEL_ID lookup as for bookings. A non-empty result sets
                        // the flag and the remaining checks still run.
                        if (dtSchnittstelleCasablanca.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleSiteminder.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleLanlavik.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleSpider.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleCultuzz.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleGastrodat.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleChannelrush.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleViato.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        if (dtSchnittstelleSmarthotel.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            bExist = true;
                        }

                        // Only unrouted cancellations reach this branch. The active-interface test
                        // below decides whether the status is changed.
                        if (bExist == false)
                        {
                            if (oFunctions.Check_SchnittstellenAktiv(oReservierungListe.L_R[j].sHotelId, false, true) == false)
                            {
                                oFunctions.Set_StatusReservierungAbgeholt(oReservierungListe.L_R[j].sResNr, oReservierungListe.L_R[j].sHotelId, false);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed. Cancellations after the failing one are retried only on the
                // next call.
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles VERFUEGBARKEIT change rows on the unlinked side. For each hotel with pending
        /// rows, every one of twelve interfaces whose list lacks the hotel gets
        /// Update_AenderungenSchnittstelle(rows, label, 0). The rows are then deleted for
        /// "CONNECT".
        /// </summary>
        public void Check_SendVerfuegbarkeitenAenderung()
        {
            Functions oFunctions = new Functions();

            // --------------------
            // Connect Verfügbarkeit
            // --------------------
            try
            {
                // All twelve lists are read before the change table, so they are queried even on a
                // call that then finds no changes.
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                // The TYP='E' fragment together with the third argument "DIRS21E" selects the
                // Lanlavik list used by every availability, price and stay-rule method here. The
                // reservation methods use TYP='S' without a third argument.
                DataTable dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                // The list name, filter fragment and third argument do not always match the label
                // written later. The GOOGLEHOTELS list takes "GOOGLE_HOTELS", and the TRAVELSELLER
                // list comes from "STANDARD" filtered on SCHNITTSTELLE_STANDARD.SYSTEM. Copy these
                // calls verbatim when adding methods.
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtSchnittstelleKurzurlaub = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzurlaub");
                DataTable dtSchnittstelleKurzmalweg = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzmalweg");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");

                // The flags true, false distinguish this Check_ read from the Send_ reads (false,
                // false) and the Hrs reads (false, true) of the same change type.
                DataTable dt = oFunctions.Get_Aenderungen("VERFUEGBARKEIT", true, false);
                if (dt.Rows.Count > 0)
                {
                    // The hotel ids are read in a separate query and matched against dt. An id
                    // listed here without rows in dt is skipped by the length test below.
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("VERFUEGBARKEIT");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        // Check_NullValues in "STRING" mode followed by ToString gives the text
                        // used in every Select filter for this hotel.
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        // Picks this hotel's rows out of the change table loaded once above.
                        // DataTable.Select never returns null, so the length test is the one that
                        // decides.
                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            // CopyToDataTable throws InvalidOperationException on an empty source,
                            // which is why it runs only after the length test. Example: dt with
                            // five rows, three for hotel A and two for B, gives a three-row dtTemp
                            // for A, and each interface call sees only those three.
                            DataTable dtTemp = oDataRow.CopyToDataTable();

                            // Length == 0 is the inverse of the Send_ methods: the update runs for
                            // interfaces that do not serve the hotel. Example: a hotel listed only
                            // for Booking skips the BOOKING call and gets the other eleven.
                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                // Every call in this class passes 0 as the third argument; its
                                // effect is defined inside Update_AenderungenSchnittstelle.
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "BOOKING", 0);
                            }

                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "EXPEDIA", 0);
                            }

                            // The list loaded with the DIRS21E variant is tested, but the label
                            // written is "LANLAVIK".
                            if (dtSchnittstelleLanlavik.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "LANLAVIK", 0);
                            }

                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "FERATEL", 0);
                            }

                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TOMAS", 0);
                            }

                            // The Hrs list is loaded and checked here like the others, although
                            // the Send_ side handles Hrs through separate methods.
                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "HRS", 0);
                            }

                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "MYHOTELSHOP", 0);
                            }

                            // The list fetched as GOOGLEHOTELS/GOOGLE_HOTELS is tested, and the
                            // label passed on is "GOOGLEHOTELS".
                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "GOOGLEHOTELS", 0);
                            }

                            // The list built from STANDARD with the TRAVELSELLER filter maps to
                            // the label "TRAVELSELLER".
                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TRAVELSELLER", 0);
                            }

                            if (dtSchnittstelleKurzurlaub.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZURLAUB", 0);
                            }

                            if (dtSchnittstelleKurzmalweg.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZMALWEG", 0);
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "SEEKDA", 0);
                            }

                            // Runs after all twelve checks, so the hotel's rows are deleted for
                            // "CONNECT" whether or not any update was made. If an update throws
                            // first, this delete and all later hotels are skipped until the next
                            // call.
                            oFunctions.Delete_AenderungenSchnittstelle(dtTemp, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // The module text here is "IxneDex.Connect", while the reservation methods above
                // log under "IxneDex.BusinessLayer/Connect". Filter the error protocol
                // accordingly.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Follows the same pattern for ARRANGEMENT_PREISE rows, but only two labels depend on the
        /// lists. LANLAVIK and SEEKDA are updated when the hotel is missing from the DIRS21E or
        /// Seekda list, ten more labels are updated for every hotel, and the rows are then deleted
        /// for "CONNECT".
        /// </summary>
        public void Check_SendArrangementPreiseAenderung()
        {
            Functions oFunctions = new Functions();

            // -------------------------
            // Connect Arrangementpreise
            // -------------------------
            try
            {
                // Only two lists are loaded because only these two labels are decided per hotel
                // for package prices.
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");

                // Read with the Check_ flags true, false. An empty result ends the method before
                // the hotel id query.
                DataTable dt = oFunctions.Get_Aenderungen("ARRANGEMENT_PREISE", true, false);
                if (dt.Rows.Count > 0)
                {
                    // The hotel ids for this change type drive the loop. Ids without rows in dt
                    // are skipped by the length test.
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ARRANGEMENT_PREISE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            // Per-hotel copy, as in the availability method; it is safe from the
                            // empty-source exception because of the test above.
                            DataTable dtTemp = oDataRow.CopyToDataTable();

                            // A hotel missing from the DIRS21E list gets the "LANLAVIK" update.
                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "LANLAVIK", 0);
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0)
                            {
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "SEEKDA", 0);
                            }

                            // These ten calls run for every hotel with pending package-price rows,
                            // whatever any list holds. Example: a hotel in both the DIRS21E and
                            // Seekda lists gets exactly these ten calls, and a hotel in neither
                            // gets twelve.
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZURLAUB", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZMALWEG", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TRAVELSELLER", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "GOOGLEHOTELS", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "MYHOTELSHOP", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "HRS", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "EXPEDIA", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "BOOKING", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "FERATEL", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TOMAS", 0);

                            // Deletes the hotel's rows for "CONNECT" once all calls for it have
                            // returned.
                            oFunctions.Delete_AenderungenSchnittstelle(dtTemp, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged under "IxneDex.Connect" and mailed. Hotels after the failure are left for
                // the next call.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// For PREISE rows, ten labels are updated only when the matching list lacks the hotel,
        /// while KURZURLAUB and KURZMALWEG are updated for every hotel. The rows are then deleted
        /// for "CONNECT".
        /// </summary>
        public void Check_SendPreiseAenderung()
        {
            Functions oFunctions = new Functions();

            // ---------------
            // Connect Preise
            // ---------------
            try
            {
                // No Kurzurlaub or Kurzmalweg list is loaded, in line with the unconditional calls
                // for those two labels below.
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // Price changes read with the Check_ flags. Nothing happens when none are pending.
                DataTable dt = oFunctions.Get_Aenderungen("PREISE", true, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("PREISE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            // Copy of this hotel's price rows, made only after the non-empty test.
                            DataTable dtTemp = oDataRow.CopyToDataTable();

                            // One-line form of the absent-from-list test. Example: a hotel in the
                            // Booking and Expedia lists gets eight of these ten calls plus the two
                            // unconditional ones, ten in total.
                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "BOOKING", 0);
                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "EXPEDIA", 0);
                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "LANLAVIK", 0);
                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "FERATEL", 0);
                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TOMAS", 0);
                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "HRS", 0);
                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "MYHOTELSHOP", 0);
                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "GOOGLEHOTELS", 0);
                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TRAVELSELLER", 0);
                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "SEEKDA", 0);

                            // Written for every hotel with price rows, independent of any
                            // interface list.
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZURLAUB", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZMALWEG", 0);

                            // Deletes for "CONNECT" after all twelve calls for the hotel.
                            oFunctions.Delete_AenderungenSchnittstelle(dtTemp, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed. Hotels after the failure keep their rows for the next call.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles MINDESTAUFENTHALT rows with the same label split as Check_SendPreiseAenderung:
        /// ten labels are decided by the lists, KURZURLAUB and KURZMALWEG are always written, and
        /// the rows are then deleted for "CONNECT".
        /// </summary>
        public void Check_SendMindestaufenthaltAenderung()
        {
            Functions oFunctions = new Functions();

            // ---------------------
            // Connect Mindestaufenthalte
            // ---------------------
            try
            {
                // Same ten lists as the price method. Kurzurlaub and Kurzmalweg are not looked up
                // because both labels are written unconditionally.
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");

                // Minimum-stay changes read with the Check_ flags.
                DataTable dt = oFunctions.Get_Aenderungen("MINDESTAUFENTHALT", true, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("MINDESTAUFENTHALT");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            // Per-hotel copy, guarded by the non-empty test.
                            DataTable dtTemp = oDataRow.CopyToDataTable();

                            // Written only where the list lacks the hotel; the same order and
                            // labels as in the price method.
                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "BOOKING", 0);
                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "EXPEDIA", 0);
                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "LANLAVIK", 0);
                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "FERATEL", 0);
                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TOMAS", 0);
                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "HRS", 0);
                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "MYHOTELSHOP", 0);
                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "GOOGLEHOTELS", 0);
                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TRAVELSELLER", 0);
                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "SEEKDA", 0);

                            // Unconditional for every hotel with minimum-stay rows.
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZURLAUB", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZMALWEG", 0);

                            // Runs last, so a throw in any call above leaves this hotel's rows in
                            // place.
                            oFunctions.Delete_AenderungenSchnittstelle(dtTemp, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed, as in the other change methods.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles ANREISETAGE rows. Eleven labels, now including KURZMALWEG, depend on the lists,
        /// only KURZURLAUB is written for every hotel, and the rows are then deleted for "CONNECT".
        /// </summary>
        public void Check_SendAnreisetageAenderung()
        {
            Functions oFunctions = new Functions();

            // --------------------
            // Connect Anreisetage
            // --------------------
            try
            {
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                // The Kurzmalweg list is loaded here, unlike in the price and minimum-stay
                // methods, because for arrival days that label is decided per hotel.
                DataTable dtSchnittstelleKurzmalweg = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzmalweg");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");

                // Arrival-day changes read with the Check_ flags.
                DataTable dt = oFunctions.Get_Aenderungen("ANREISETAGE", true, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ANREISETAGE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            // Per-hotel copy, guarded by the non-empty test.
                            DataTable dtTemp = oDataRow.CopyToDataTable();

                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "BOOKING", 0);
                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "EXPEDIA", 0);
                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "LANLAVIK", 0);
                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "FERATEL", 0);
                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TOMAS", 0);
                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "HRS", 0);
                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "MYHOTELSHOP", 0);
                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "GOOGLEHOTELS", 0);
                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TRAVELSELLER", 0);
                            // Example: a hotel in the Kurzmalweg list skips this call, while the
                            // KURZURLAUB call below still runs for it.
                            if (dtSchnittstelleKurzmalweg.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZMALWEG", 0);
                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "SEEKDA", 0);

                            // The only label written for every hotel in this method; the delete
                            // for "CONNECT" follows right after.
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZURLAUB", 0);
                            oFunctions.Delete_AenderungenSchnittstelle(dtTemp, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Handles ABREISETAGE rows with the same split as prices: ten labels decided by the lists,
        /// KURZURLAUB and KURZMALWEG written for every hotel, then a delete for "CONNECT".
        /// </summary>
        public void Check_SendAbreisetageAenderung()
        {
            Functions oFunctions = new Functions();

            // ----------------------
            // Connect Abreisetage
            // ----------------------
            try
            {
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");

                // Departure-day changes read with the Check_ flags.
                DataTable dt = oFunctions.Get_Aenderungen("ABREISETAGE", true, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ABREISETAGE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            // Per-hotel copy, guarded by the non-empty test.
                            DataTable dtTemp = oDataRow.CopyToDataTable();

                            // HRS is tested second here, while the other methods test it later.
                            // The order does not change which calls are made.
                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "BOOKING", 0);
                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "HRS", 0);
                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "EXPEDIA", 0);
                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "LANLAVIK", 0);
                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "FERATEL", 0);
                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TOMAS", 0);
                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "MYHOTELSHOP", 0);
                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "GOOGLEHOTELS", 0);
                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "TRAVELSELLER", 0);
                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length == 0) oFunctions.Update_AenderungenSchnittstelle(dtTemp, "SEEKDA", 0);

                            // Both labels are written for every hotel before the rows are deleted.
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZURLAUB", 0);
                            oFunctions.Update_AenderungenSchnittstelle(dtTemp, "KURZMALWEG", 0);
                            oFunctions.Delete_AenderungenSchnittstelle(dtTemp, "CONNECT");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }
        #endregion

        #region "Local"
        /// <summary>
        /// Posts outstanding bookings from Get_ReservierunglisteConnect(false) to "/Send_Buchung".
        /// Each reservation is serialized once and sent with a System query value for every one of
        /// nine interfaces whose list holds its hotel. Bookings of hotels in none of the lists get
        /// the same collected-status fallback as in Check_SendBuchung.
        /// </summary>
        public void Send_Buchung()
        {
            Functions oFunctions = new Functions();

            // ---------------
            // Local Buchung
            // ---------------
            try
            {
                // The action segment is appended once; each request only adds its own
                // "?System=..." query.
                string sUrlTemp = sUrl + "/Send_Buchung";
                Admin.Verwaltung.ReservierungenFunctions oReservierungen = new Admin.Verwaltung.ReservierungenFunctions();
                // The list comes from Get_ReservierunglisteConnect, not from the Helper variant
                // used by the Check_ methods.
                Admin.Verwaltung.ReservierungListe oReservierungListe = oReservierungen.Get_ReservierunglisteConnect(false);
                if (oReservierungListe.L_R.Count > 0)
                {
                    bool bExist = false;

                    // The same nine lists and filters as in the Check_ reservation methods, loaded
                    // once per call.
                    DataTable dtSchnittstelleCasablanca = oFunctions.Get_HotelIdsZurSchnittstelle("Casablanca");
                    DataTable dtSchnittstelleSiteminder = oFunctions.Get_HotelIdsZurSchnittstelle("Siteminder");
                    DataTable dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'");
                    DataTable dtSchnittstelleSpider = oFunctions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'");
                    DataTable dtSchnittstelleCultuzz = oFunctions.Get_HotelIdsZurSchnittstelle("Cultuzz");
                    DataTable dtSchnittstelleGastrodat = oFunctions.Get_HotelIdsZurSchnittstelle("Gastrodat");
                    DataTable dtSchnittstelleChannelrush = oFunctions.Get_HotelIdsZurSchnittstelle("Channelrush");
                    DataTable dtSchnittstelleViato = oFunctions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'");
                    DataTable dtSchnittstelleSmarthotel = oFunctions.Get_HotelIdsZurSchnittstelle("Smarthotel");

                    for (int j = 0; j < oReservierungListe.L_R.Count; j++)
                    {
                        // Reset for each booking so that the fallback decision is made per
                        // reservation.
                        bExist = false;
                        // Serialized once per booking with Newtonsoft JsonConvert. A hotel in two
                        // lists is sent the identical body twice, once for each System value.
                        string jsonObjectBooking = Newtonsoft.Json.JsonConvert.SerializeObject(oReservierungListe.L_R[j]);

                        if (dtSchnittstelleCasablanca.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            // Send_Request receives the full address, the JSON body, two empty
                            // strings and a content type. Across the nine calls only the System
                            // query value differs.
                            oFunctions.Send_Request(sUrlTemp + "?System=Casablanca",
                                jsonObjectBooking, "", "", "text/xml");
                            // The flag is set after the request returns. If Send_Request throws,
                            // the catch ends the pass before later interfaces or bookings are
                            // tried.
                            bExist = true;
                        }

                        if (dtSchnittstelleSiteminder.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Siteminder",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleLanlavik.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleSpider.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Spider",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleCultuzz.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Cultuzz",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleGastrodat.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Gastrodat",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleChannelrush.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Channelrush",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleViato.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Viato",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleSmarthotel.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Smarthotel",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        // Reached only when no list held the hotel, so no request was sent. The
                        // same active-interface test as in Check_SendBuchung decides whether the
                        // status is changed.
                        if (bExist == false)
                        {
                            if (oFunctions.Check_SchnittstellenAktiv(oReservierungListe.L_R[j].sHotelId, false, true) == false)
                            {
                                oFunctions.Set_StatusReservierungAbgeholt(oReservierungListe.L_R[j].sResNr, oReservierungListe.L_R[j].sHotelId, false);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed. Bookings after the failing one are sent on a later call.
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts outstanding cancellations from Get_ReservierunglisteConnect(true) to
        /// "/Send_Stornierung", using the nine-list routing and fallback of Send_Buchung.
        /// </summary>
        public void Send_Stornierung()
        {
            Functions oFunctions = new Functions();

            // -------------------
            // Local Stornierung
            // -------------------
            try
            {
                // A separate action segment for cancellations; the query format matches the
                // booking method.
                string sUrlTemp = sUrl + "/Send_Stornierung";
                Admin.Verwaltung.ReservierungenFunctions oReservierungen = new Admin.Verwaltung.ReservierungenFunctions();
                // true selects cancellations from the same list method.
                Admin.Verwaltung.ReservierungListe oReservierungListe = oReservierungen.Get_ReservierunglisteConnect(true);
                if (oReservierungListe.L_R.Count > 0)
                {
                    bool bExist = false;

                    DataTable dtSchnittstelleCasablanca = oFunctions.Get_HotelIdsZurSchnittstelle("Casablanca");
                    DataTable dtSchnittstelleSiteminder = oFunctions.Get_HotelIdsZurSchnittstelle("Siteminder");
                    DataTable dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='S'");
                    DataTable dtSchnittstelleSpider = oFunctions.Get_HotelIdsZurSchnittstelle("Spider", "and TYP='S'");
                    DataTable dtSchnittstelleCultuzz = oFunctions.Get_HotelIdsZurSchnittstelle("Cultuzz");
                    DataTable dtSchnittstelleGastrodat = oFunctions.Get_HotelIdsZurSchnittstelle("Gastrodat");
                    DataTable dtSchnittstelleChannelrush = oFunctions.Get_HotelIdsZurSchnittstelle("Channelrush");
                    DataTable dtSchnittstelleViato = oFunctions.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='S'");
                    DataTable dtSchnittstelleSmarthotel = oFunctions.Get_HotelIdsZurSchnittstelle("Smarthotel");

                    for (int j = 0; j < oReservierungListe.L_R.Count; j++)
                    {
                        bExist = false;
                        // Serialized once per cancellation; each System request below reuses the
                        // same body.
                        var jsonObjectBooking = Newtonsoft.Json.JsonConvert.SerializeObject(oReservierungListe.L_R[j]);

                        if (dtSchnittstelleCasablanca.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            // Same call shape as in Send_Buchung, with only the System value
                            // varying.
                            oFunctions.Send_Request(sUrlTemp + "?System=Casablanca",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleSiteminder.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Siteminder",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleLanlavik.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleSpider.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Spider",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleCultuzz.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Cultuzz",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleGastrodat.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Gastrodat",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleChannelrush.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Channelrush",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleViato.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Viato",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        if (dtSchnittstelleSmarthotel.Select("HOTEL_ID='" + oReservierungListe.L_R[j].sHotelId + "'").Length > 0)
                        {
                            oFunctions.Send_Request(sUrlTemp + "?System=Smarthotel",
                                jsonObjectBooking, "", "", "text/xml");
                            bExist = true;
                        }

                        // Fallback for cancellations whose hotel is in no list, decided by
                        // Check_SchnittstellenAktiv.
                        if (bExist == false)
                        {
                            if (oFunctions.Check_SchnittstellenAktiv(oReservierungListe.L_R[j].sHotelId, false, true) == false)
                            {
                                oFunctions.Set_StatusReservierungAbgeholt(oReservierungListe.L_R[j].sResNr, oReservierungListe.L_R[j].sHotelId, false);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed. Cancellations after the failure wait for the next call.
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts pending VERFUEGBARKEIT rows to "/Send_VerfuegbarkeitAenderung", once for each
        /// hotel and each of eleven interfaces serving it, with System and HotelId in the query.
        /// The Hrs list is not checked here; Send_VerfuegbarkeitenAenderungHrs handles it with a
        /// separate read.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung()
        {
            Functions oFunctions = new Functions();

            // -------------------------
            // Local Verfügbarkeit
            // -------------------------
            try
            {
                // The segment is "VerfuegbarkeitAenderung" in the singular, and the Hrs variant
                // posts to the same segment.
                string sUrlTemp = sUrl + "/Send_VerfuegbarkeitAenderung";
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtSchnittstelleKurzurlaub = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzurlaub");
                DataTable dtSchnittstelleKurzmalweg = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzmalweg");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");

                // Read with the flags false, false used by every non-Hrs send. This method itself
                // neither deletes nor updates the rows it sends.
                DataTable dt = oFunctions.Get_Aenderungen("VERFUEGBARKEIT", false, false);
                if (dt.Rows.Count > 0)
                {
                    // Hotel ids with pending availability changes; each is matched against dt
                    // below.
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("VERFUEGBARKEIT");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        // The non-empty test keeps CopyToDataTable from throwing and skips hotels
                        // with no rows in dt.
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            // Newtonsoft JsonConvert writes a DataTable as a JSON array with one
                            // object per row, keyed by column name. Example: three change rows for
                            // a hotel become an array of three objects, sent unchanged to each
                            // interface that serves it.
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);

                            // Length > 0 is the opposite of the Check_ methods: here a request
                            // goes out only for interfaces that do serve the hotel.
                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // Both the System value and the hotel id go into the query string,
                                // unlike the reservation methods, which send only System.
                                oFunctions.Send_Request(sUrlTemp + "?System=Booking&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Expedia&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            // The DIRS21E list decides the "Lanlavik" System value.
                            if (dtSchnittstelleLanlavik.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Seekda&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // The System value is "Myhotelshop", not the list name
                                // "MyHotelShop". Likewise "Google" below stands for the
                                // GOOGLEHOTELS list and "Travelseller" for the STANDARD list
                                // filtered on TRAVELSELLER.
                                oFunctions.Send_Request(sUrlTemp + "?System=Myhotelshop&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Google&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Travelseller&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            // Kurzurlaub and Kurzmalweg are sent here only for hotels in their
                            // lists, while the Check_ side writes KURZURLAUB unconditionally for
                            // some change types.
                            if (dtSchnittstelleKurzurlaub.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Kurzurlaub&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleKurzmalweg.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Kurzmalweg&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Feratel&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Tomas&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed. A throw in one request skips the remaining interfaces and
                // hotels of this call.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Covers only the Hrs side of availability changes. It reads VERFUEGBARKEIT rows with the
        /// flags false, true, logs each hotel and its row count to the "ConnectHrs" run protocol,
        /// and posts each hotel's rows with System=Hrs when the Hrs list holds the hotel.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderungHrs()
        {
            Functions oFunctions = new Functions();

            // -------------------------
            // Local Verfügbarkeit Hrs
            // -------------------------
            try
            {
                // Same endpoint as the non-Hrs availability send; only the System value and the
                // read flags differ.
                string sUrlTemp = sUrl + "/Send_VerfuegbarkeitAenderung";
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");

                // The false, true flags select the Hrs read of availability changes, as opposed to
                // false, false in Send_VerfuegbarkeitenAenderung.
                DataTable dt = oFunctions.Get_Aenderungen("VERFUEGBARKEIT", false, true);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("VERFUEGBARKEIT");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Written before the row filter, so a hotel id without rows still leaves a
                        // "Hotel-ID: ..." line but no count line.
                        oFunctions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelIdTemp, "ConnectHrs");

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);
                            // Example: two matching rows log "2 Änderungen". The count is logged
                            // before the list test, so it also appears for a hotel outside the Hrs
                            // list, which then sends nothing.
                            oFunctions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtTemp.Rows.Count), "ConnectHrs");

                            // Only the Hrs list is consulted; a hotel outside it produces log
                            // lines but no request.
                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Hrs&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts pending ARRANGEMENT_PREISE rows to "/Send_ArrangementPreiseAenderung" for the two
        /// interfaces that package prices are routed to, the DIRS21E list as "Lanlavik" and the
        /// Seekda list.
        /// </summary>
        public void Send_ArrangementPreiseAenderung()
        {
            Functions oFunctions = new Functions();

            // -------------------------
            // Local Arrangementpreise
            // -------------------------
            try
            {
                string sUrlTemp = sUrl + "/Send_ArrangementPreiseAenderung";
                // Only the two lists that package prices are sent to are loaded.
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");

                // Read with the send flags false, false.
                DataTable dt = oFunctions.Get_Aenderungen("ARRANGEMENT_PREISE", false, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ARRANGEMENT_PREISE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            // One JSON array per hotel, reused for both possible requests.
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);

                            // A hotel in both lists gets two requests with the same body.
                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Seekda&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts pending PREISE rows to "/Send_PreiseAenderung" for nine interfaces. Kurzurlaub and
        /// Kurzmalweg are not among them, and Hrs goes through Send_PreiseAenderungHrs.
        /// </summary>
        public void Send_PreiseAenderung()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Preise
            // -------------
            try
            {
                // Action segment for price changes, shared with the Hrs price send.
                string sUrlTemp = sUrl + "/Send_PreiseAenderung";
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");

                // Read with the send flags false, false.
                DataTable dt = oFunctions.Get_Aenderungen("PREISE", false, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("PREISE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            // JSON array of this hotel's price rows, reused for every matching
                            // interface.
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);

                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Booking&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Expedia&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // The DIRS21E list maps to System=Lanlavik, as in the availability
                                // send.
                                oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Seekda&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // System value "Myhotelshop", as in the other change sends.
                                oFunctions.Send_Request(sUrlTemp + "?System=Myhotelshop&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // System value "Google" for the GOOGLEHOTELS list.
                                oFunctions.Send_Request(sUrlTemp + "?System=Google&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // System value "Travelseller" for the STANDARD list filtered on
                                // TRAVELSELLER.
                                oFunctions.Send_Request(sUrlTemp + "?System=Travelseller&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Feratel&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Tomas&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Hrs-only price send. It reads PREISE rows with the flags false, true, logs progress to
        /// "ConnectHrs", and posts System=Hrs for hotels in the Hrs list.
        /// </summary>
        public void Send_PreiseAenderungHrs()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Preise
            // -------------
            try
            {
                string sUrlTemp = sUrl + "/Send_PreiseAenderung";
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");

                // The Hrs read flags false, true for price changes.
                DataTable dt = oFunctions.Get_Aenderungen("PREISE", false, true);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("PREISE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Logged before filtering, so every hotel id from the id query appears in
                        // the run protocol.
                        oFunctions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelIdTemp, "ConnectHrs");

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);
                            // Row count per hotel; example: four rows log "4 Änderungen".
                            oFunctions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtTemp.Rows.Count), "ConnectHrs");

                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // One request per hotel in the Hrs list, with its rows as JSON.
                                oFunctions.Send_Request(sUrlTemp + "?System=Hrs&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts pending MINDESTAUFENTHALT rows to "/Send_MindestaufenthaltAenderung" for the same
        /// nine interfaces as the price send, with Hrs handled in the separate Hrs method.
        /// </summary>
        public void Send_MindestaufenthaltAenderung()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Mindestaufenthalte
            // -------------
            try
            {
                string sUrlTemp = sUrl + "/Send_MindestaufenthaltAenderung";
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");

                // Read with the send flags false, false.
                DataTable dt = oFunctions.Get_Aenderungen("MINDESTAUFENTHALT", false, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("MINDESTAUFENTHALT");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            // JSON array of this hotel's minimum-stay rows.
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);

                            // Sent only to interfaces whose list holds the hotel; the System
                            // values match the price send.
                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Booking&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Expedia&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Seekda&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Myhotelshop&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Google&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Travelseller&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Feratel&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Tomas&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Hrs-only minimum-stay send, using the read flags false, true and the "ConnectHrs" run
        /// protocol.
        /// </summary>
        public void Send_MindestaufenthaltAenderungHrs()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Mindestaufenthalte
            // -------------
            try
            {
                string sUrlTemp = sUrl + "/Send_MindestaufenthaltAenderung";
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");

                // The Hrs read of minimum-stay changes.
                DataTable dt = oFunctions.Get_Aenderungen("MINDESTAUFENTHALT", false, true);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("MINDESTAUFENTHALT");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Per-hotel progress line, written before the row filter.
                        oFunctions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelIdTemp, "ConnectHrs");

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);
                            // Row count for the hotel, logged even if the hotel is not in the Hrs
                            // list.
                            oFunctions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtTemp.Rows.Count), "ConnectHrs");

                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // Posted only when the Hrs list holds the hotel.
                                oFunctions.Send_Request(sUrlTemp + "?System=Hrs&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts pending ANREISETAGE rows to "/Send_AnreisetageAenderung" for ten interfaces, the
        /// nine used for prices plus Kurzmalweg, with Hrs handled separately.
        /// </summary>
        public void Send_AnreisetageAenderung()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Anreisetage
            // -------------
            try
            {
                string sUrlTemp = sUrl + "/Send_AnreisetageAenderung";
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                // The Kurzmalweg list is loaded here because arrival days are also sent to that
                // interface.
                DataTable dtSchnittstelleKurzmalweg = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzmalweg");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");

                // Read with the send flags false, false.
                DataTable dt = oFunctions.Get_Aenderungen("ANREISETAGE", false, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ANREISETAGE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            // JSON array of this hotel's arrival-day rows.
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);

                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Booking&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Expedia&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Seekda&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Myhotelshop&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Google&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Travelseller&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            // The System value "Kurzmalweg" matches the list name.
                            if (dtSchnittstelleKurzmalweg.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Kurzmalweg&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Feratel&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Tomas&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Hrs-only arrival-day send, using the read flags false, true and the "ConnectHrs" run
        /// protocol.
        /// </summary>
        public void Send_AnreisetageAenderungHrs()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Anreisetage
            // -------------
            try
            {
                string sUrlTemp = sUrl + "/Send_AnreisetageAenderung";
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");

                // The Hrs read of arrival-day changes.
                DataTable dt = oFunctions.Get_Aenderungen("ANREISETAGE", false, true);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ANREISETAGE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Per-hotel progress line, written before the row filter.
                        oFunctions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelIdTemp, "ConnectHrs");

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);
                            // Row count for the hotel, logged before the list test.
                            oFunctions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtTemp.Rows.Count), "ConnectHrs");

                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // Posted only when the Hrs list holds the hotel.
                                oFunctions.Send_Request(sUrlTemp + "?System=Hrs&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Posts pending ABREISETAGE rows to "/Send_AbreisetageAenderung" for the same nine
        /// interfaces as the price send, with Hrs handled in Send_AbreisetageAenderungHrs.
        /// </summary>
        public void Send_AbreisetageAenderung()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Abreisetage
            // -------------
            try
            {
                string sUrlTemp = sUrl + "/Send_AbreisetageAenderung";
                DataTable dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                DataTable dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                DataTable dtSchnittstelleDirs21E = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                DataTable dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                DataTable dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                DataTable dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                DataTable dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                DataTable dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("Feratel");
                DataTable dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("Tomas");

                // Read with the send flags false, false.
                DataTable dt = oFunctions.Get_Aenderungen("ABREISETAGE", false, false);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ABREISETAGE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            // JSON array of this hotel's departure-day rows.
                            var jsonObject = Newtonsoft.Json.JsonConvert.SerializeObject(dtTemp);

                            // Sent only to interfaces whose list holds the hotel.
                            if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Booking&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Expedia&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleDirs21E.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Seekda&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Myhotelshop&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Google&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Travelseller&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Feratel&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }

                            if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                oFunctions.Send_Request(sUrlTemp + "?System=Tomas&HotelId=" + sHotelIdTemp,
                                    jsonObject, "", "", "text/xml");
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads ABREISETAGE rows with the Hrs flags false, true and logs the same progress lines
        /// as the other Hrs methods. Instead of posting, it calls
        /// Update_AenderungenSchnittstelle(rows, "HRS", 0) for hotels in the Hrs list, and no
        /// address is built here.
        /// </summary>
        public void Send_AbreisetageAenderungHrs()
        {
            Functions oFunctions = new Functions();

            // -------------
            // Local Abreisetage
            // -------------
            try
            {
                DataTable dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");

                // The Hrs read of departure-day changes.
                DataTable dt = oFunctions.Get_Aenderungen("ABREISETAGE", false, true);
                if (dt.Rows.Count > 0)
                {
                    DataTable dtAenderungenHotelIds = oFunctions.Get_AenderungenHotelIds("ABREISETAGE");
                    for (int i = 0; i < dtAenderungenHotelIds.Rows.Count; i++)
                    {
                        string sHotelIdTemp = oFunctions.Check_NullValues(dtAenderungenHotelIds.Rows[i]["HOTEL_ID"], "STRING").ToString();
                        // Per-hotel progress line, written before the row filter.
                        oFunctions.Write_SchnittstelleAblaufProtokoll("Hotel-ID: " + sHotelIdTemp, "ConnectHrs");

                        DataRow[] oDataRow = dt.Select("HOTEL_ID='" + sHotelIdTemp + "'");
                        if (oDataRow != null && oDataRow.Length > 0)
                        {
                            DataTable dtTemp = oDataRow.CopyToDataTable();
                            // Row count, logged before the list test, as in the other Hrs methods.
                            oFunctions.Write_SchnittstelleAblaufProtokoll(string.Format("{0} Änderungen", dtTemp.Rows.Count), "ConnectHrs");

                            if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelIdTemp + "'").Length > 0)
                            {
                                // For a hotel in the Hrs list the rows go to
                                // Update_AenderungenSchnittstelle with label "HRS" and 0, the
                                // opposite condition to the Check_ methods, where the update runs
                                // for hotels missing from a list.
                                oFunctions.Update_AenderungenSchnittstelle(dtTemp, "HRS", 0);
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }
        #endregion

        #region "Reservierungen"
        /// <summary>
        /// Triggers reservation pulls on the REST service for six systems in a fixed order. Each
        /// pull is a GET to "/Get_Reservierungen?System=..." with an empty body, preceded by a
        /// "ConnectReservierungen" run-protocol line naming the system. One try block covers all
        /// six, so a throw skips the systems after it.
        /// </summary>
        public void Get_Reservierungen()
        {
            Functions oFunctions = new Functions();
            try
            {
                // Pull segment shared with Get_ReservierungenHrs.
                string sUrlTemp = sUrl + "/Get_Reservierungen";

                #region "Booking.com"
                oFunctions.Write_SchnittstelleAblaufProtokoll("Booking.com", "ConnectReservierungen");
                // The extra arguments false, null and "GET" are passed to Send_Request with an
                // empty body; the change sends above use the five-argument form.
                oFunctions.Send_Request(sUrlTemp + "?System=Booking", "", "", "", "text/xml", false, null, "GET");
                #endregion
                
                #region "Lanlavik"
                oFunctions.Write_SchnittstelleAblaufProtokoll("Lanlavik", "ConnectReservierungen");
                // The System value "Lanlavik" here is sent without the TYP or DIRS21E list
                // selection used by the change methods; no hotel list is consulted in this method.
                oFunctions.Send_Request(sUrlTemp + "?System=Lanlavik", "", "", "", "text/xml", false, null, "GET");
                #endregion
                
                #region "Seekda"
                oFunctions.Write_SchnittstelleAblaufProtokoll("Seekda", "ConnectReservierungen");
                oFunctions.Send_Request(sUrlTemp + "?System=Seekda", "", "", "", "text/xml", false, null, "GET");
                #endregion

                #region "Kurzmalweg"
                oFunctions.Write_SchnittstelleAblaufProtokoll("Kurzmalweg", "ConnectReservierungen");
                oFunctions.Send_Request(sUrlTemp + "?System=Kurzmalweg", "", "", "", "text/xml", false, null, "GET");
                #endregion

                #region "Kurzurlaub"
                oFunctions.Write_SchnittstelleAblaufProtokoll("Kurzurlaub", "ConnectReservierungen");
                oFunctions.Send_Request(sUrlTemp + "?System=Kurzurlaub", "", "", "", "text/xml", false, null, "GET");
                #endregion

                #region "Tomas"
                oFunctions.Write_SchnittstelleAblaufProtokoll("Tomas", "ConnectReservierungen");
                // Last system in the sequence. It runs only if all five earlier requests returned
                // without throwing.
                oFunctions.Send_Request(sUrlTemp + "?System=Tomas", "", "", "", "text/xml", false, null, "GET");
                #endregion
            }
            catch (Exception Ex)
            {
                // Logged and mailed. The run-protocol line of the failing system was already
                // written before its request.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Pulls reservations for Hrs alone, with the same GET call shape as Get_Reservierungen.
        /// This keeps Hrs failures from affecting the other six pulls and the reverse.
        /// </summary>
        public void Get_ReservierungenHrs()
        {
            Functions oFunctions = new Functions();
            try
            {
                string sUrlTemp = sUrl + "/Get_Reservierungen";

                #region "Hrs"
                oFunctions.Write_SchnittstelleAblaufProtokoll("Hrs", "ConnectReservierungen");
                // A single GET with System=Hrs and an empty body.
                oFunctions.Send_Request(sUrlTemp + "?System=Hrs", "", "", "", "text/xml", false, null, "GET");
                #endregion
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }
        #endregion

        #region "Vollmeldung"
        /// <summary>
        /// Works off queued full-report jobs for every system except HRS. For each job whose hotel
        /// is in the list of its system, a GET goes to "/Send_Vollmeldung" with HotelId and System,
        /// and all fetched jobs are deleted after the loop.
        /// </summary>
        public void Send_Vollmeldung()
        {
            Functions oFunctions = new Functions();
            try
            {
                string sUrlTemp = sUrl + "/Send_Vollmeldung";

                // The lists start as null and are loaded the first time a job for that system
                // appears. A run with only Booking jobs therefore makes a single list query, and
                // each list is fetched at most once per call.
                DataTable dtSchnittstelleBooking = null;
                DataTable dtSchnittstelleExpedia = null;
                DataTable dtSchnittstelleLanlavik = null;
                DataTable dtSchnittstelleSeekda = null;
                DataTable dtSchnittstelleMyHotelShop = null;
                DataTable dtSchnittstelleGOOGLE_HOTELS = null;
                DataTable dtSchnittstelleTRAVELSELLER = null;
                DataTable dtSchnittstelleKurzurlaub = null;
                DataTable dtSchnittstelleKurzmalweg = null;
                DataTable dtSchnittstelleFeratel = null;
                DataTable dtSchnittstelleTomas = null;

                // The fragment excludes HRS jobs, which Send_VollmeldungHrs handles.
                DataTable dtJobs = oFunctions.Get_Jobs("VOLLMELDUNG", "and SYSTEM<>'HRS'");
                for (int i = 0; i < dtJobs.Rows.Count; i++)
                {
                    // Declared inside the loop, so each job starts unsent.
                    bool bExist = false;
                    string sSystem = oFunctions.Check_NullValues(dtJobs.Rows[i]["SYSTEM"], "STRING").ToString();
                    string sHotelId = oFunctions.Check_NullValues(dtJobs.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    // The system is compared after Trim and ToUpper, so " booking" and "Booking"
                    // both match "BOOKING". A value outside the eleven names leaves bExist false
                    // and sends nothing.
                    if (sSystem.Trim().ToUpper() == "BOOKING")
                    {
                        if (dtSchnittstelleBooking == null) dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("Booking");
                        if (dtSchnittstelleBooking.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "EXPEDIA")
                    {
                        if (dtSchnittstelleExpedia == null) dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("Expedia");
                        if (dtSchnittstelleExpedia.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "LANLAVIK")
                    {
                        // The DIRS21E variant of the Lanlavik list, the same one the change
                        // methods use.
                        if (dtSchnittstelleLanlavik == null) dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("Lanlavik", "and TYP='E'", "DIRS21E");
                        if (dtSchnittstelleLanlavik.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "SEEKDA")
                    {
                        if (dtSchnittstelleSeekda == null) dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                        if (dtSchnittstelleSeekda.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "MYHOTELSHOP")
                    {
                        if (dtSchnittstelleMyHotelShop == null) dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MyHotelShop");
                        if (dtSchnittstelleMyHotelShop.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "GOOGLEHOTELS")
                    {
                        if (dtSchnittstelleGOOGLE_HOTELS == null) dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                        if (dtSchnittstelleGOOGLE_HOTELS.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "TRAVELSELLER")
                    {
                        // The TRAVELSELLER list is read from STANDARD with the
                        // SCHNITTSTELLE_STANDARD.SYSTEM filter, as in the change methods.
                        if (dtSchnittstelleTRAVELSELLER == null) dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                        if (dtSchnittstelleTRAVELSELLER.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "KURZURLAUB")
                    {
                        // The list names here are passed in upper case ("KURZURLAUB",
                        // "KURZMALWEG", "FERATEL", "TOMAS"), unlike the mixed-case calls in the
                        // change methods.
                        if (dtSchnittstelleKurzurlaub == null) dtSchnittstelleKurzurlaub = oFunctions.Get_HotelIdsZurSchnittstelle("KURZURLAUB");
                        if (dtSchnittstelleKurzurlaub.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "KURZMALWEG")
                    {
                        if (dtSchnittstelleKurzmalweg == null) dtSchnittstelleKurzmalweg = oFunctions.Get_HotelIdsZurSchnittstelle("KURZMALWEG");
                        if (dtSchnittstelleKurzmalweg.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "FERATEL")
                    {
                        if (dtSchnittstelleFeratel == null) dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("FERATEL");
                        if (dtSchnittstelleFeratel.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }
                    else if (sSystem.Trim().ToUpper() == "TOMAS")
                    {
                        if (dtSchnittstelleTomas == null) dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("TOMAS");
                        if (dtSchnittstelleTomas.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) bExist = true;
                    }

                    // The query carries sSystem as read, without Trim or upper-casing. Example: a
                    // job with SYSTEM "Seekda" and HOTEL_ID 40, where 40 is in the Seekda list,
                    // sends "?HotelId=40&System=Seekda" as a GET with an empty body.
                    if (bExist == true) oFunctions.Send_Request(sUrlTemp + "?HotelId=" + sHotelId + "&System=" + sSystem, "", "", "", "text/xml", false, null, "GET");
                }

                // Every fetched job row is deleted after the loop, including jobs that were not
                // sent because their hotel is not linked. If a request throws, this delete is
                // skipped and all jobs stay queued for the next call.
                oFunctions.Delete_AenderungenSchnittstelle(dtJobs, "JOBS");
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Works off queued HRS full-report jobs in the same way, using only the Hrs list and the
        /// same "/Send_Vollmeldung" GET.
        /// </summary>
        public void Send_VollmeldungHrs()
        {
            Functions oFunctions = new Functions();
            try
            {
                string sUrlTemp = sUrl + "/Send_Vollmeldung";

                // Loaded lazily on the first HRS job, so a call with no jobs makes no list query.
                DataTable dtSchnittstelleHrs = null;

                // The fragment limits the jobs to SYSTEM='HRS'.
                DataTable dtJobs = oFunctions.Get_Jobs("VOLLMELDUNG", "and SYSTEM='HRS'");
                for (int i = 0; i < dtJobs.Rows.Count; i++)
                {
                    string sSystem = oFunctions.Check_NullValues(dtJobs.Rows[i]["SYSTEM"], "STRING").ToString();
                    string sHotelId = oFunctions.Check_NullValues(dtJobs.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    #region "Local Update"
                    // Only jobs whose trimmed, upper-cased system is "HRS" are considered for
                    // sending.
                    if (sSystem.Trim().ToUpper() == "HRS")
                    {
                        if (dtSchnittstelleHrs == null) dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("Hrs");
                        // A GET with HotelId and System goes out only for hotels in the Hrs list;
                        // other jobs are dropped by the delete below without a request.
                        if (dtSchnittstelleHrs.Select("HOTEL_ID='" + sHotelId + "'").Length > 0) oFunctions.Send_Request(sUrlTemp + "?HotelId=" + sHotelId + "&System=" + sSystem, "", "", "", "text/xml", false, null, "GET");
                    }
                    #endregion
                }

                // Deletes all fetched HRS jobs after the loop; a throw above leaves them queued.
                oFunctions.Delete_AenderungenSchnittstelle(dtJobs, "JOBS");
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }
        #endregion 

        #region "Vollmeldung alle Kunden"

        /// <summary>
        /// Forces a full report for every hotel in the BOOKING list. For each hotel it sets the
        /// BOOKING column of CONNECT to the text "True", deletes that hotel's BOOKING rows in JOBS,
        /// then calls Send_DatenKomplett(hotel, "Connect") and Send_PreiseKomplett(hotel) on two
        /// portal classes. A throw stops the loop, leaving the remaining hotels untouched.
        /// </summary>
        public void Send_VollmeldungAlleKundenBooking()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleBooking;
                // The list's HOTEL_ID column drives the loop; an empty list means nothing is
                // written or sent.
                dtSchnittstelleBooking = oFunctions.Get_HotelIdsZurSchnittstelle("BOOKING");
                for (int i = 0; i < dtSchnittstelleBooking.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleBooking.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Single quotes in the id are doubled before it goes into the SQL literal, so
                    // a'b becomes 'a''b'. The flag value is the text "True" from true.ToString().
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "BOOKING='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    // Both statements run before the sends below. If a send throws, the flag and
                    // the job deletion for this hotel have already been executed.
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='BOOKING'", false);

                    // New sender instances are created for every hotel.
                    global::IxneDex.BusinessLayer.Connect.Portal.BookingCom.OTA_HotelAvailNotifRQFunctions
                    oSendFunction = new BusinessLayer.Connect.Portal.BookingCom.OTA_HotelAvailNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions
                    oSendFunction1 = new BusinessLayer.Connect.Portal.BookingCom.OTA_HotelRateAmountNotifRQFunctions();
                    // The availability sender runs before the price sender for each hotel.
                    oSendFunction.Send_DatenKomplett(sHotelId, "Connect");
                    oSendFunction1.Send_PreiseKomplett(sHotelId);
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the EXPEDIA list. It sets the EXPEDIA column of
        /// CONNECT, deletes the hotel's EXPEDIA jobs, then calls one portal sender with
        /// Send_DatenKomplett(hotel, "Connect").
        /// </summary>
        public void Send_VollmeldungAlleKundenExpedia()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleExpedia;
                dtSchnittstelleExpedia = oFunctions.Get_HotelIdsZurSchnittstelle("EXPEDIA");
                for (int i = 0; i < dtSchnittstelleExpedia.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleExpedia.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Quote-doubled hotel id; the column name matches the upper-case list name.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "EXPEDIA='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    // Executed before the send, so a failing send leaves the job already deleted.
                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='EXPEDIA'", false);

                    global::IxneDex.BusinessLayer.Connect.Portal.Expedia.AvailRateUpdateRQFunctions
                    oSendFunction = new BusinessLayer.Connect.Portal.Expedia.AvailRateUpdateRQFunctions();
                    // A single sender covers this system, unlike the two-step sends for other
                    // systems.
                    oSendFunction.Send_DatenKomplett(sHotelId, "Connect");
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for HRS hotels. sWhere is passed as the filter fragment of
        /// Get_HotelIdsZurSchnittstelle, the position where other calls pass "and TYP='S'", so the
        /// caller chooses which hotels are covered. Per hotel it sets HRS in CONNECT, deletes HRS
        /// jobs and calls Send_DatenKomplett(hotel).
        /// </summary>
        public void Send_VollmeldungAlleKundenHrs(string sWhere)
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleHrs;
                // With sWhere passed through, the loop covers only the hotels the caller's filter
                // leaves in the list.
                dtSchnittstelleHrs = oFunctions.Get_HotelIdsZurSchnittstelle("HRS", sWhere);
                for (int i = 0; i < dtSchnittstelleHrs.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleHrs.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Quote-doubled id in the CONNECT update, as in the other AlleKunden methods.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "HRS='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='HRS'", false);

                    global::IxneDex.BusinessLayer.Connect.Portal.HRS.PreiseVerfuegbarkeitenFunctions
                    oSendFunction = new BusinessLayer.Connect.Portal.HRS.PreiseVerfuegbarkeitenFunctions();
                    // This sender takes only the hotel id, without the "Connect" argument used for
                    // most other systems.
                    oSendFunction.Send_DatenKomplett(sHotelId);
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the DIRS21E variant of the Lanlavik list. It
        /// sets LANLAVIK in CONNECT, deletes LANLAVIK jobs, then calls the channel-manager sender
        /// with Send_DatenKomplett(hotel, "Connect").
        /// </summary>
        public void Send_VollmeldungAlleKundenLanlavik()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleLanlavik;
                // The fragment here is " and TYP='E'" with a leading space, passed together with
                // "DIRS21E".
                dtSchnittstelleLanlavik = oFunctions.Get_HotelIdsZurSchnittstelle("LANLAVIK", " and TYP='E'", "DIRS21E");
                for (int i = 0; i < dtSchnittstelleLanlavik.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleLanlavik.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Flag and job cleanup run before the send.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "LANLAVIK='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='LANLAVIK'", false);

                    global::IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik.UpdateRequestFunctions oSendFunction = new BusinessLayer.Connect.Channelmanager.Lanlavik.UpdateRequestFunctions();
                    oSendFunction.Send_DatenKomplett(sHotelId, "Connect");
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the Seekda list. Two senders run per hotel: the
        /// availability sender with the hotel id alone, then the rate-plan sender with "Connect".
        /// </summary>
        public void Send_VollmeldungAlleKundenSeekda()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleSeekda;
                dtSchnittstelleSeekda = oFunctions.Get_HotelIdsZurSchnittstelle("Seekda");
                for (int i = 0; i < dtSchnittstelleSeekda.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleSeekda.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets SEEKDA in CONNECT for the hotel before anything is sent.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "SEEKDA='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='SEEKDA'", false);

                    global::IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelAvailNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelRatePlanNotifRQFunctions oOTA_HotelRatePlanNotifRQFunctions = new BusinessLayer.Connect.Channelmanager.Seekda.OTA_HotelRatePlanNotifRQFunctions();
                    // If the availability send throws, the rate-plan send for this hotel and all
                    // later hotels are skipped.
                    oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId);
                    oOTA_HotelRatePlanNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the FERATEL list. It sends inventory counts
        /// first and rate amounts second, each with the hotel id only.
        /// </summary>
        public void Send_VollmeldungAlleKundenFeratel()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleFeratel;
                dtSchnittstelleFeratel = oFunctions.Get_HotelIdsZurSchnittstelle("FERATEL");
                for (int i = 0; i < dtSchnittstelleFeratel.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleFeratel.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets FERATEL in CONNECT, quote-doubling the id.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "FERATEL='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='FERATEL'", false);

                    global::IxneDex.BusinessLayer.Connect.Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions oSendFunction = new BusinessLayer.Connect.Channelmanager.Feratel.OTA_HotelInvCountNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions oSendFunction1 = new BusinessLayer.Connect.Channelmanager.Feratel.OTA_HotelRateAmountNotifRQFunctions();
                    // Inventory goes before rates. A throw in the first call skips the second for
                    // this hotel.
                    oSendFunction.Send_DatenKomplett(sHotelId);
                    oSendFunction1.Send_DatenKomplett(sHotelId);
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the TOMAS list, with a single inventory-count
        /// sender per hotel.
        /// </summary>
        public void Send_VollmeldungAlleKundenTomas()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleTomas;
                dtSchnittstelleTomas = oFunctions.Get_HotelIdsZurSchnittstelle("TOMAS");
                for (int i = 0; i < dtSchnittstelleTomas.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleTomas.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets TOMAS in CONNECT for the hotel.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "TOMAS='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='TOMAS'", false);

                    global::IxneDex.BusinessLayer.Connect.Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions oSendFunction = new BusinessLayer.Connect.Channelmanager.Tomas.OTA_HotelInvCountNotifRQFunctions();
                    // Only the hotel id is passed to this sender.
                    oSendFunction.Send_DatenKomplett(sHotelId);
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the MYHOTELSHOP list. Inventory is sent with a
        /// per-hotel image directory, then rates with "Connect".
        /// </summary>
        public void Send_VollmeldungAlleKundenMyHotelShop()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleMyHotelShop;
                dtSchnittstelleMyHotelShop = oFunctions.Get_HotelIdsZurSchnittstelle("MYHOTELSHOP");
                for (int i = 0; i < dtSchnittstelleMyHotelShop.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleMyHotelShop.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets MYHOTELSHOP in CONNECT for the hotel.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "MYHOTELSHOP='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='MYHOTELSHOP'", false);

                    global::IxneDex.BusinessLayer.Connect.Portal.MyHotelShop.UpdateInventoryFunctions oUpdateInventoryFunctions = new BusinessLayer.Connect.Portal.MyHotelShop.UpdateInventoryFunctions();
                    global::IxneDex.BusinessLayer.Connect.Portal.MyHotelShop.UpdateRateFunctions oUpdateRateFunctions = new BusinessLayer.Connect.Portal.MyHotelShop.UpdateRateFunctions();

                    // The image path is built as <BilderVerzeichnis>/Images/<hotel id>; with the
                    // setting "C:\Bilder" and hotel 12 this gives "C:\Bilder\Images\12". If the
                    // app setting is missing, AppSettings returns null, Path.Combine throws
                    // ArgumentNullException, and the catch ends the loop.
                    oUpdateInventoryFunctions.Send_DatenKomplett(sHotelId, "Connect", System.IO.Path.Combine(System.Configuration.ConfigurationManager.AppSettings["BilderVerzeichnis"], "Images", sHotelId));
                    // The rate send follows the inventory send for the same hotel.
                    oUpdateRateFunctions.Send_DatenKomplett(sHotelId, "Connect");
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the GOOGLEHOTELS list. Four senders run per
        /// hotel in a fixed order: inventory count, availability, rate amount, then tax and fee
        /// info.
        /// </summary>
        public void Send_VollmeldungAlleKundenGoogle()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleGOOGLE_HOTELS;
                // Fetched with the same name and "GOOGLE_HOTELS" argument as in the change
                // methods.
                dtSchnittstelleGOOGLE_HOTELS = oFunctions.Get_HotelIdsZurSchnittstelle("GOOGLEHOTELS", "", "GOOGLE_HOTELS");
                for (int i = 0; i < dtSchnittstelleGOOGLE_HOTELS.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleGOOGLE_HOTELS.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets GOOGLEHOTELS in CONNECT for the hotel.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "GOOGLEHOTELS='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='GOOGLEHOTELS'", false);

                    global::IxneDex.BusinessLayer.Connect.Portal.Google.OTA_HotelAvailNotifRQFunctions oOTA_HotelAvailNotifRQFunctions = new BusinessLayer.Connect.Portal.Google.OTA_HotelAvailNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.Portal.Google.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new BusinessLayer.Connect.Portal.Google.OTA_HotelInvCountNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.Portal.Google.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new BusinessLayer.Connect.Portal.Google.OTA_HotelRateAmountNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.Portal.Google.TaxFeeInfoFunctions oTaxFeeInfoFunctions = new BusinessLayer.Connect.Portal.Google.TaxFeeInfoFunctions();
                    // The order is inventory, availability, rates, taxes. A throw at any step
                    // skips the later steps and all remaining hotels.
                    oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                    oOTA_HotelAvailNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                    oOTA_HotelRateAmountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Connect");
                    // The tax sender takes only the hotel id.
                    oTaxFeeInfoFunctions.Send_DatenKomplett(sHotelId);
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the STANDARD list filtered on TRAVELSELLER.
        /// Three senders run per hotel: inventory count, booking rules, then complete prices.
        /// </summary>
        public void Send_VollmeldungAlleKundenTravelseller()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleTRAVELSELLER;
                // The same STANDARD/TRAVELSELLER call used in the change methods.
                dtSchnittstelleTRAVELSELLER = oFunctions.Get_HotelIdsZurSchnittstelle("STANDARD", " and SCHNITTSTELLE_STANDARD.SYSTEM='TRAVELSELLER'", "TRAVELSELLER");
                for (int i = 0; i < dtSchnittstelleTRAVELSELLER.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleTRAVELSELLER.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets TRAVELSELLER in CONNECT for the hotel.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "TRAVELSELLER='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='TRAVELSELLER'", false);

                    global::IxneDex.BusinessLayer.Connect.IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions oOTA_HotelBookingRuleNotifRQFunctions = new BusinessLayer.Connect.IxneDex.v1.OTA_HotelBookingRuleNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.IxneDex.v1.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new BusinessLayer.Connect.IxneDex.v1.OTA_HotelInvCountNotifRQFunctions();
                    global::IxneDex.BusinessLayer.Connect.IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions oOTA_HotelRateAmountNotifRQFunctions = new BusinessLayer.Connect.IxneDex.v1.OTA_HotelRateAmountNotifRQFunctions();
                    // All three senders receive the same system label, endpoint and login
                    // arguments written inline here. Inventory goes first, booking rules second
                    // and prices last.
                    oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                    oOTA_HotelBookingRuleNotifRQFunctions.Send_DatenKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                    oOTA_HotelRateAmountNotifRQFunctions.Send_PreiseKomplett(sHotelId, "Travelseller", "https://hotel.travelseller.net/caesarapi/", "YOUR_TRAVELSELLER_USER", "YOUR_TRAVELSELLER_PASSWORD");
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the Kurzurlaub list, using a single
        /// inventory-count sender with the hotel id.
        /// </summary>
        public void Send_VollmeldungAlleKundenKurzurlaub()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleKurzurlaub;
                dtSchnittstelleKurzurlaub = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzurlaub");
                for (int i = 0; i < dtSchnittstelleKurzurlaub.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleKurzurlaub.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets KURZURLAUB in CONNECT for the hotel.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                        "KURZURLAUB='" + true.ToString() + "' where " +
                                                        "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='KURZURLAUB'", false);

                    global::IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions oOTA_HotelInvCountNotifRQFunctions = new BusinessLayer.Connect.Portal.Kurzurlaub.OTA_HotelInvCountNotifRQFunctions();
                    // One call per hotel, made after the flag and job cleanup.
                    oOTA_HotelInvCountNotifRQFunctions.Send_DatenKomplett(sHotelId);
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }

        /// <summary>
        /// Forces a full report for every hotel in the Kurzmalweg list, using one availability
        /// sender called with "Connect".
        /// </summary>
        public void Send_VollmeldungAlleKundenKurzmalweg()
        {
            Functions oFunctions = new Functions();
            SqlFunctions oSqlFunctions = new SqlFunctions();
            try
            {
                DataTable dtSchnittstelleKurzmalweg;
                dtSchnittstelleKurzmalweg = oFunctions.Get_HotelIdsZurSchnittstelle("Kurzmalweg");
                for (int i = 0; i < dtSchnittstelleKurzmalweg.Rows.Count; i++)
                {
                    string sHotelId = oFunctions.Check_NullValues(dtSchnittstelleKurzmalweg.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Sets KURZMALWEG in CONNECT for the hotel.
                    oSqlFunctions.Save_DataToDatabase("update CONNECT set " +
                                                      "KURZMALWEG='" + true.ToString() + "' where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "'", false);

                    oSqlFunctions.Save_DataToDatabase("delete from JOBS where " +
                                                      "HOTEL_ID='" + sHotelId.Replace("'", "''") + "' and " +
                                                      "SYSTEM='KURZMALWEG'", false);

                    global::IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg.VerfuegbarkeitenFunctions oSendFunction = new BusinessLayer.Connect.Portal.Kurzmalweg.VerfuegbarkeitenFunctions();
                    // One call per hotel, made after the flag and job cleanup.
                    oSendFunction.Send_DatenKomplett(sHotelId, "Connect");
                }
            }
            catch (Exception Ex)
            {
                // Logged and mailed. Hotels after the failing one get neither the flag nor the
                // send.
                oFunctions.Write_ProtokollFehler("", "IxneDex.Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
                oFunctions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Ex.Message, Ex.StackTrace);
            }
        }
        #endregion
    }
}
