/*
 * Keeps one hotel's settings for a booking-portal interface and moves them between the
 * SCHNITTSTELLE_BOOKING table, the mapping helpers and the portal's XML endpoints. Get_BookingCom
 * reads a row and then passes the object through the Functions mapping loaders, each returning it
 * enriched. Update_BookingCom writes the row, then the mappings and withheld availabilities keyed
 * by its Id. Get_Mappings and Get_AlteReservierungen post XML to the portal and deserialize the
 * answer into room and rate lists or into imports of missing reservations. Each method builds its
 * own helpers, so calls share no state; failures are logged, then rethrown or returned as false or
 * partial results.
 */
using IxneDex.Database;
using IxneDex.Translation.Admin;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal
{
    /// <summary>
    /// Settings record for one portal hotel account. Get_BookingCom sets the inherited L_K, L_E,
    /// L_V and L_R lists to empty lists before the mapping loaders run, and leaves them empty when
    /// no row exists.
    /// </summary>
    public class BookingCom : MappingListen
    {
        /// <summary>
        /// Primary key of the SCHNITTSTELLE_BOOKING row and the key under which mappings and
        /// withheld availabilities are loaded and saved. It is Guid.Empty when Get_BookingCom found
        /// no row.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Internal hotel key; together with sHotelIdBooking it selects the row in Get_BookingCom
        /// and in Delete_BookingCom.
        /// </summary>
        public string sHotelId { get; set; }
        [Display(Name = "SchnittstelleAktiv", ResourceType = typeof(Beschriftung))]
        public bool bAktiv { get; set; }
        /// <summary>
        /// The portal's own hotel id, placed into the body of every portal request; it is trimmed
        /// on insert and update.
        /// </summary>
        [Display(Name = "HotelId", ResourceType = typeof(Beschriftung))]
        public string sHotelIdBooking { get; set; }
        [Display(Name = "RateCodeStandard", ResourceType = typeof(Beschriftung))]
        public string sRateCodeStandard { get; set; }
        /// <summary>
        /// This switch and the six after it are written into the SQL text as bool.ToString, "True"
        /// or "False", and read back with Convert.ToBoolean. A new configuration starts with all
        /// seven set to true.
        /// </summary>
        [Display(Name = "Preise", ResourceType = typeof(Beschriftung))]
        public bool bPreise { get; set; }
        [Display(Name = "Verfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public bool bVerfuegbarkeiten { get; set; }
        [Display(Name = "Mindestaufenthalt", ResourceType = typeof(Beschriftung))]
        public bool bMindestaufenthalt { get; set; }
        [Display(Name = "GesperrteAnreisetage", ResourceType = typeof(Beschriftung))]
        public bool bAnreise { get; set; }
        [Display(Name = "GesperrteAbreisetage", ResourceType = typeof(Beschriftung))]
        public bool bAbreise { get; set; }
        [Display(Name = "Reservierungen", ResourceType = typeof(Beschriftung))]
        public bool bReservierungen { get; set; }
        [Display(Name = "BestaetigungenBooking", ResourceType = typeof(Beschriftung))]
        public bool bBestaetigungen { get; set; }

        /// <summary>
        /// Stored as its integer value in PREISART_AUFPREIS; Betrag is the default for a new
        /// configuration.
        /// </summary>
        [Display(Name = "PreisartAufpreis", ResourceType = typeof(Beschriftung))]
        public EnumPreisart enumPreisart { get; set; }
        /// <summary>
        /// Written with commas replaced by dots, so under a culture with decimal commas 2,5 reaches
        /// the SQL text as 2.5. A new configuration starts at 0.
        /// </summary>
        [Display(Name = "AufAbschlag", ResourceType = typeof(Beschriftung))]
        public double dAufpreis { get; set; }
        [Display(Name = "Preisgestaltung", ResourceType = typeof(Beschriftung))]
        public EnumPreisartBooking enumPreisartBooking { get; set; }

        /// <summary>
        /// Stored as its integer in PREISART_PREISE, so the explicit 0 and 1 are what saved rows
        /// hold; renumbering would change the meaning of existing rows. MaximaleBelegung is the
        /// default.
        /// </summary>
        public enum EnumPreisartBooking
        {
            [Display(Name = "BookingPreisMaximalbelegung", ResourceType = typeof(Beschriftung))]
            MaximaleBelegung = 0,
            [Display(Name = "BookingPreisProBelegung", ResourceType = typeof(Beschriftung))]
            PreiseProBelegung = 1
        }

        /// <summary>
        /// Filled by Get_ZurueckgehalteneVerfuegbarkeiten and written back by
        /// Save_ZurueckgehalteneVerfuegbarkeiten in Update_BookingCom. Get_BookingCom starts it as
        /// an empty list.
        /// </summary>
        [Display(Name = "ZurueckgehalteneVerfuegbarkeiten", ResourceType = typeof(Beschriftung))]
        public List<Verfuegbarkeit> List_Verfuegbarkeiten { get; set; }
        /// <summary>
        /// Read from GEAENDERT_DATUM and handed to the rate mapping loader, so it must be set
        /// before that call runs. Each insert and update stamps the column with DateTime.Now.
        /// </summary>
        public DateTime DateTime_LetzteAenderung { get; set; }
    }

    /// <summary>
    /// Operations on BookingCom settings; the constructor does nothing and no fields exist, so an
    /// instance can be created per call.
    /// </summary>
    public class BookingComFunctions
    {
        public BookingComFunctions()
        {
        }

        //#####################################################################################################
        //Reservierungsanrufe die im alten System liegen holen
        //#####################################################################################################
        public string Get_AlteReservierungen(string sHotelId, string sHotelIdBooking)
        {
            // Returns a comma list of reservation ids that the portal reports but the local
            // database lacks, importing each one on the way; new ids A and B give "A, B". If
            // either id is blank, no request is sent and the result is empty. Errors are logged
            // and rethrown.
            Functions myFunctions = new Functions();

            try
            {
                IxneDex.BusinessLayer.Connect.Portal.BookingCom.OTA_HotelResNotifRQFunctions myResFunctions = new IxneDex.BusinessLayer.Connect.Portal.BookingCom.OTA_HotelResNotifRQFunctions();

                string sReservierungen = "";

                if (!string.IsNullOrWhiteSpace(sHotelId) && !string.IsNullOrWhiteSpace(sHotelIdBooking))
                {
                    // The portal hotel id goes into the request body; the account name and
                    // password are passed to Send_Request as separate arguments.
                    string sAntwort = myFunctions.Send_Request(
                        "https://secure-supply-xml.booking.com/hotels/xml/reservationssummary",
                        "<request>" +
                        "<hotel_id>" + sHotelIdBooking + "</hotel_id>" +
                        "</request>", "BOOKING_USERNAME", "BOOKING_PASSWORD", "text/xml", false, null, "POST", "", null, false, "");
                    // An answer counts as usable only if it is nonblank and contains no "ERROR" in
                    // any letter case, so any answer text holding that word skips the whole
                    // import.
                    if (!string.IsNullOrWhiteSpace(sAntwort) && !sAntwort.ToUpper().Contains("ERROR"))
                    {
                        // The answer is deserialized as BookingBuchungen; an answer in another
                        // shape throws and ends in the catch below.
                        XmlSerializer myReservierungXmlSerializer = new XmlSerializer(typeof(BookingBuchungen));

                        StringReader myStringReader = new StringReader(sAntwort);

                        BookingBuchungen myBuchungenTemp = (BookingBuchungen)myReservierungXmlSerializer.Deserialize(myStringReader);

                        if (myBuchungenTemp != null && myBuchungenTemp.List_Buchungen != null)
                        {
                            for (int b = 0; b < myBuchungenTemp.List_Buchungen.Count; b++)
                            {
                                // The local check runs per reservation, so repeated calls import
                                // only ids not yet stored locally.
                                if (!myFunctions.Check_ReservierungVorhanden(sHotelId, "", myBuchungenTemp.List_Buchungen[b].sId))
                                {
                                    //es werden nur die daten von booking.com geholt. Diese sind noch nicht in der eigenen datenbank vorhanden
                                    myResFunctions.Get_ReservierungenNeu(true, myBuchungenTemp.List_Buchungen[b].sId);

                                    // Each id is followed by ", " so no position check is needed
                                    // while appending; the trailing separator is removed below.
                                    sReservierungen += myBuchungenTemp.List_Buchungen[b].sId + ", ";
                                }
                            }
                        }
                    }
                }

                if (!string.IsNullOrWhiteSpace(sReservierungen))
                {
                    // Cuts the last two characters, the final ", ", so "A, B, " becomes "A, B".
                    // The blank check keeps an empty result from being cut.
                    sReservierungen = sReservierungen.Substring(0, sReservierungen.Length - 2);
                }

                return sReservierungen;
            }
            catch (Exception ex)
            {
                // The error is logged with the internal hotel id and then rethrown, so the caller
                // sees the original exception.
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Fetches the account's rooms and their rates from the portal and returns them as
        /// BookingMappings sorted by room name, each with its rates sorted by rate name. sHotelId
        /// serves only for error logging. Errors are logged and swallowed, so the caller gets
        /// whatever list was built until then, possibly empty and unsorted.
        /// </summary>
        public List<BookingMappings> Get_Mappings(string sHotelId, string sHotelIdBooking)
        {
            Functions myFunctions = new Functions();

            List<BookingMappings> List_MappingsTemp = new List<BookingMappings>();

            try
            {
                System.Collections.Specialized.NameValueCollection nvc = new System.Collections.Specialized.NameValueCollection();
                // Sent as an HTTP header through the name-value collection; this request carries
                // the credentials both in the XML body and as Send_Request arguments.
                nvc.Add("Accept-Version", "1.1");

                string sAntwort = myFunctions.Send_Request(
                    "https://supply-xml.booking.com/hotels/xml/roomrates",
                    "<request>" +
                    "<username>BOOKING_USERNAME</username>" +
                    "<password>BOOKING_PASSWORD</password>" +
                    "<hotel_id>" + sHotelIdBooking + "</hotel_id>" +
                    "</request>", "BOOKING_USERNAME", "BOOKING_PASSWORD", "text/xml", false, nvc, "POST", "", null, false, "");

                // Same usability test as for reservations: a blank answer or one containing
                // "ERROR" leaves the list empty.
                if (!string.IsNullOrWhiteSpace(sAntwort) && !sAntwort.ToUpper().Contains("ERROR"))
                {
                    XmlSerializer myXmlSerializer = new XmlSerializer(typeof(BookingKategorien));

                    StringReader myStringReader = new StringReader(sAntwort);

                    // An answer in another shape throws here and is swallowed by the method's
                    // catch, returning the empty list.
                    BookingKategorien myKategorienTemp = (BookingKategorien)myXmlSerializer.Deserialize(myStringReader);

                    if (myKategorienTemp != null && myKategorienTemp.List_Kategorien != null)
                    {
                        for (int k = 0; k < myKategorienTemp.List_Kategorien.Count; k++)
                        {
                            BookingMappings myNewMapping = new BookingMappings();

                            // Null ids and names are skipped rather than copied, so those fields
                            // keep whatever a new BookingMappings holds.
                            if (myKategorienTemp.List_Kategorien[k].sId != null)
                            {
                                myNewMapping.sMapping = myKategorienTemp.List_Kategorien[k].sId;
                            }
                            if (myKategorienTemp.List_Kategorien[k].sKategorieName != null)
                            {
                                myNewMapping.sKategorieName = myKategorienTemp.List_Kategorien[k].sKategorieName;
                            }

                            if (myKategorienTemp.List_Kategorien[k].List_Raten != null)
                            {
                                for (int r = 0; r < myKategorienTemp.List_Kategorien[k].List_Raten.Count; r++)
                                {
                                    BookingRate myNewRate = new BookingRate();

                                    if (myKategorienTemp.List_Kategorien[k].List_Raten[r].sId != null)
                                    {
                                        myNewRate.sMapping = myKategorienTemp.List_Kategorien[k].List_Raten[r].sId;
                                    }
                                    if (myKategorienTemp.List_Kategorien[k].List_Raten[r].sRateName != null)
                                    {
                                        myNewRate.sRateName = myKategorienTemp.List_Kategorien[k].List_Raten[r].sRateName;
                                    }


                                    // Relies on a new BookingMappings already having a List_Raten
                                    // to add to.
                                    myNewMapping.List_Raten.Add(myNewRate);
                                }
                            }
                            // Rates sort by name with the default string order, in which a null
                            // name comes before any text; the sort also runs for a room without
                            // rates.
                            myNewMapping.List_Raten = myNewMapping.List_Raten.OrderBy(o => o.sRateName).ToList();
                            List_MappingsTemp.Add(myNewMapping);
                        }
                    }
                }

                // Rooms are sorted only after all have been built, so an exception while building
                // leaves them in portal order.
                List_MappingsTemp = List_MappingsTemp.OrderBy(o => o.sKategorieName).ToList();
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            return List_MappingsTemp;
        }

        /// <summary>
        /// Registers a quick-access entry for the BookingCom edit view with "accountId=" plus the
        /// account id as its parameter. Errors are logged and not rethrown.
        /// </summary>
        public void Save_Schnellzugriff(string sHotelId, string sUser, string sBookingAccountId)
        {
            Functions myFunctions = new Functions();

            try
            {
                myFunctions.Set_Schnellzugriff(sHotelId, "BookingCom", "Edit", "", "accountId=" + sBookingAccountId, sUser, "Booking", "Booking");

            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Lists every configured portal account of a hotel, ordered by portal hotel id, filling
        /// only Id, sHotelId and sHotelIdBooking; all other fields keep their defaults, so
        /// Get_BookingCom is needed for full settings. Errors are logged and rethrown.
        /// </summary>
        public List<BookingCom> Get_BookingComListe(string sHotelId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                List<BookingCom> List_BookingComTemp = new List<BookingCom>();


                string sDatabaseCommand = "select * from SCHNITTSTELLE_BOOKING where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "' order by HOTELID_BOOKING";

                DataTable myBookingComTable = mySqlFunctions.Get_DataFromDatabase(sDatabaseCommand);

                for (int b = 0; b < myBookingComTable.Rows.Count; b++)
                {
                    List_BookingComTemp.Add(new BookingCom()
                    {
                        Id = (Guid)myFunctions.Check_NullValues(myBookingComTable.Rows[b]["ID"], "GUID"),
                        sHotelId = myFunctions.Check_NullValues(myBookingComTable.Rows[b]["HOTEL_ID"], "STRING").ToString(),
                        sHotelIdBooking = myFunctions.Check_NullValues(myBookingComTable.Rows[b]["HOTELID_BOOKING"], "STRING").ToString()
                    });
                }

                return List_BookingComTemp;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        /// <summary>
        /// Loads one account's full settings plus its mappings and withheld availabilities, or
        /// returns an unsaved default configuration when no row matches. sUser is only passed on to
        /// the mapping loaders. Errors are logged and rethrown.
        /// </summary>
        public BookingCom Get_BookingCom(string sHotelId, string sUser, string sBookingAccountId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                BookingCom myBookingCom = new BookingCom();

                // The inherited lists and the availability list start empty so that the no-row
                // branch also returns non-null lists.
                myBookingCom.L_K = new List<Mapping>();
                myBookingCom.L_E = new List<Mapping>();
                myBookingCom.L_V = new List<Mapping>();
                myBookingCom.L_R = new List<Mapping>();

                myBookingCom.List_Verfuegbarkeiten = new List<Verfuegbarkeit>();

                string sDatabaseCommand = "select * from SCHNITTSTELLE_BOOKING where HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "' and HOTELID_BOOKING='" + myFunctions.Check_Eingaben(sBookingAccountId, true, -1) + "'";

                DataTable myBookingComTable = mySqlFunctions.Get_DataFromDatabase(sDatabaseCommand);

                if (myBookingComTable.Rows.Count > 0)
                {
                    // If several rows share both hotel ids, each one overwrites the previous, so
                    // the last row returned wins.
                    for (int b = 0; b < myBookingComTable.Rows.Count; b++)
                    {
                        myBookingCom.Id = (Guid)myFunctions.Check_NullValues(myBookingComTable.Rows[b]["ID"], "GUID");
                        myBookingCom.sHotelId = myFunctions.Check_NullValues(myBookingComTable.Rows[b]["HOTEL_ID"], "STRING").ToString();
                        myBookingCom.bAktiv = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["AKTIV"], "BOOL").ToString());
                        myBookingCom.sHotelIdBooking = myFunctions.Check_NullValues(myBookingComTable.Rows[b]["HOTELID_BOOKING"], "STRING").ToString();
                        myBookingCom.sRateCodeStandard = myFunctions.Check_NullValues(myBookingComTable.Rows[b]["RATECODE_STANDARD"], "STRING").ToString();

                        myBookingCom.bPreise = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["PREISE"], "BOOL").ToString());
                        myBookingCom.bVerfuegbarkeiten = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["VERFUEGBARKEITEN"], "BOOL").ToString());
                        myBookingCom.bMindestaufenthalt = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["MINDESTAUFENTHALT"], "BOOL").ToString());
                        myBookingCom.bAbreise = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["ABREISE"], "BOOL").ToString());
                        myBookingCom.bAnreise = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["ANREISE"], "BOOL").ToString());
                        myBookingCom.bReservierungen = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["RESERVIERUNGEN"], "BOOL").ToString());
                        myBookingCom.bBestaetigungen = Convert.ToBoolean(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["BESTAETIGUNGEN"], "BOOL").ToString());

                        myBookingCom.enumPreisart = (EnumPreisart)myFunctions.Check_NullValues(myBookingComTable.Rows[b]["PREISART_AUFPREIS"], "INT");
                        myBookingCom.enumPreisartBooking = (BookingCom.EnumPreisartBooking)myFunctions.Check_NullValues(myBookingComTable.Rows[b]["PREISART_PREISE"], "INT");
                        myBookingCom.dAufpreis = Convert.ToDouble(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["AUFPREIS"], "DOUBLE").ToString());

                        myBookingCom.DateTime_LetzteAenderung = Convert.ToDateTime(myFunctions.Check_NullValues(myBookingComTable.Rows[b]["GEAENDERT_DATUM"], "DATETIME").ToString());
                    }

                    //Mappings holen
                    MappingFunctions myMappingsFunctions = new MappingFunctions();

                    // Mappings are loaded once under the row Id and shared by the four loaders
                    // below. Each loader returns the object and it is reassigned, so later loaders
                    // see earlier results.
                    List<Mapping> List_MappingsTemp = myMappingsFunctions.Get_MappingListe(sHotelId, "BOOKING", myBookingCom.Id.ToString());

                    //Kategorien holen
                    myBookingCom = myFunctions.Get_MappingKategorie(myBookingCom, List_MappingsTemp, myMappingsFunctions, sHotelId, sUser, "BOOKING");

                    //Extras holen
                    myBookingCom = myFunctions.Get_MappingExtraleistung(myBookingCom, List_MappingsTemp, myMappingsFunctions, sHotelId, sUser, "BOOKING");

                    //Verpflegung holen
                    myBookingCom = myFunctions.Get_MappingHpVpZuschlag(myBookingCom, List_MappingsTemp, myMappingsFunctions, sHotelId, sUser, "BOOKING");

                    //Raten holen
                    myBookingCom = myFunctions.Get_MappingKategorieVerpflegungRaten(myBookingCom, List_MappingsTemp, myMappingsFunctions, sHotelId, sUser, "BOOKING", myBookingCom.DateTime_LetzteAenderung);

                    //zurückgehaltene Verfuegbarkeiten
                    myBookingCom = myFunctions.Get_ZurueckgehalteneVerfuegbarkeiten(myBookingCom, sHotelId, "BOOKING", myBookingCom.Id.ToString());
                }
                else
                {
                    // Defaults for a new account: inactive, every transfer switch on, an amount
                    // surcharge of 0 and maximum-occupancy prices. Id stays Guid.Empty until
                    // Insert_BookingCom stores a row.
                    myBookingCom.Id = Guid.Empty;
                    myBookingCom.sHotelId = sHotelId;
                    myBookingCom.bAktiv = false;
                    myBookingCom.sHotelIdBooking = "";
                    myBookingCom.sRateCodeStandard = "";

                    myBookingCom.bPreise = true;
                    myBookingCom.bVerfuegbarkeiten = true;
                    myBookingCom.bMindestaufenthalt = true;
                    myBookingCom.bAbreise = true;
                    myBookingCom.bAnreise = true;
                    myBookingCom.bReservierungen = true;
                    myBookingCom.bBestaetigungen = true;

                    myBookingCom.enumPreisart = EnumPreisart.Betrag;
                    myBookingCom.enumPreisartBooking = BookingCom.EnumPreisartBooking.MaximaleBelegung;
                    myBookingCom.dAufpreis = 0;
                }

                return myBookingCom;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Inserts a new row for the settings and writes a creation protocol entry; it saves no
        /// mappings or withheld availabilities. Returns false when the insert or anything else
        /// fails, and true when it succeeded or BookingCom_Temp was null.
        /// </summary>
        public bool Insert_BookingCom(BookingCom BookingCom_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                bool bError = false;

                if (BookingCom_Temp != null)
                {
                    //Mappings
                    MappingFunctions myMappingsFunctions = new MappingFunctions();

                    //Booking-Benutzer
                    string sDatabaseCommand = "insert SCHNITTSTELLE_BOOKING (" +
                        "ID, " +
                        "HOTEL_ID, " +
                        "AKTIV, " +
                        "HOTELID_BOOKING, " +
                        "RATECODE_STANDARD, " +

                        "PREISE, " +
                        "VERFUEGBARKEITEN, " +
                        "MINDESTAUFENTHALT, " +
                        "ANREISE, " +
                        "ABREISE, " +
                        "RESERVIERUNGEN, " +

                        "PREISART_AUFPREIS, " +
                        "AUFPREIS, " +
                        "PREISART_PREISE, " +

                        "BESTAETIGUNGEN, " +

                        "GEAENDERT_VON, " +
                        "GEAENDERT_DATUM" +
                        ") values ('" +

                        Guid.NewGuid() + "', '" +
                        myFunctions.Check_Eingaben(BookingCom_Temp.sHotelId, true, -1) + "', '" +
                        BookingCom_Temp.bAktiv + "', '" +
                        myFunctions.Check_Eingaben(BookingCom_Temp.sHotelIdBooking, true, -1).Trim() + "', '" +
                        myFunctions.Check_Eingaben(BookingCom_Temp.sRateCodeStandard, true, -1).Trim() + "', '" +

                        BookingCom_Temp.bPreise + "', '" +
                        BookingCom_Temp.bVerfuegbarkeiten + "', '" +
                        BookingCom_Temp.bMindestaufenthalt + "', '" +
                        BookingCom_Temp.bAnreise + "', '" +
                        BookingCom_Temp.bAbreise + "', '" +
                        BookingCom_Temp.bReservierungen + "', '" +

                        ((int)BookingCom_Temp.enumPreisart).ToString() + "', '" +
                        BookingCom_Temp.dAufpreis.ToString().Replace(",", ".") + "', '" +
                        ((int)BookingCom_Temp.enumPreisartBooking).ToString() + "', '" +

                        BookingCom_Temp.bBestaetigungen + "', '" +

                        myFunctions.Check_Eingaben(sUser, true, -1) + "', '" +
                        DateTime.Now + "')";

                    // The new row's ID is generated inside the command and not written back to
                    // BookingCom_Temp, so the protocol entry below carries the Id the caller
                    // passed in. A failed insert only sets bError and the protocol entry is still
                    // written.
                    try
                    {
                        mySqlFunctions.Save_DataToDatabase(sDatabaseCommand);
                    }
                    catch (Exception ex)
                    {
                        myFunctions.Write_ProtokollFehler(BookingCom_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }

                    //Protokoll
                    myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(BookingCom)), BookingCom_Temp, "ERSTELLEN", "Schnittstelle_Booking", sUser, BookingCom_Temp.sHotelId, BookingCom_Temp.Id.ToString());
                }

                if (bError)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(BookingCom_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// Updates the row selected by Id, then the mappings and the withheld availabilities, and
        /// writes an edit protocol entry. The three saves run independently, each failure only
        /// setting bError, so a failed row update does not stop the mapping save. True comes back
        /// only if all three succeeded, or if BookingCom_Temp was null.
        /// </summary>
        public bool Update_BookingCom(BookingCom BookingCom_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                bool bError = false;

                if (BookingCom_Temp != null)
                {
                    //Mappings
                    MappingFunctions myMappingsFunctions = new MappingFunctions();

                    //Datenbank
                    string sDatabaseCommand = "update SCHNITTSTELLE_BOOKING set " +
                        "AKTIV='" + BookingCom_Temp.bAktiv + "', " +
                        "HOTELID_BOOKING='" + myFunctions.Check_Eingaben(BookingCom_Temp.sHotelIdBooking, true, -1).Trim() + "', " +
                        "RATECODE_STANDARD='" + myFunctions.Check_Eingaben(BookingCom_Temp.sRateCodeStandard, true, -1).Trim() + "', " +

                        "PREISE='" + BookingCom_Temp.bPreise + "', " +
                        "VERFUEGBARKEITEN='" + BookingCom_Temp.bVerfuegbarkeiten + "', " +
                        "MINDESTAUFENTHALT='" + BookingCom_Temp.bMindestaufenthalt + "', " +
                        "ANREISE='" + BookingCom_Temp.bAnreise + "', " +
                        "ABREISE='" + BookingCom_Temp.bAbreise + "', " +
                        "RESERVIERUNGEN='" + BookingCom_Temp.bReservierungen + "', " +

                        "BESTAETIGUNGEN='" + BookingCom_Temp.bBestaetigungen + "', " +

                        "PREISART_AUFPREIS='" + ((int)BookingCom_Temp.enumPreisart).ToString() + "', " +
                        "PREISART_PREISE='" + ((int)BookingCom_Temp.enumPreisartBooking).ToString() + "', " +
                        "AUFPREIS='" + BookingCom_Temp.dAufpreis.ToString().Replace(",", ".") + "', " +

                        "GEAENDERT_VON='" + myFunctions.Check_Eingaben(sUser, true, -1) + "', " +
                        "GEAENDERT_DATUM='" + DateTime.Now + "' where " +
                        "ID='" + BookingCom_Temp.Id.ToString() + "'";


                    try
                    {
                        mySqlFunctions.Save_DataToDatabase(sDatabaseCommand);
                    }
                    catch (Exception ex)
                    {
                        myFunctions.Write_ProtokollFehler(BookingCom_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        bError = true;
                    }

                    // Mappings are saved under "BOOKING" from the object itself, after the row,
                    // whatever the outcome of the row update.
                    if (!myMappingsFunctions.Update_Mapping(BookingCom_Temp, "BOOKING", sUser))
                    {
                        bError = true;
                    }

                    // Withheld availabilities are keyed by the row Id; a Guid.Empty Id from an
                    // unsaved default configuration is passed on as it is.
                    if (!myFunctions.Save_ZurueckgehalteneVerfuegbarkeiten(BookingCom_Temp, BookingCom_Temp.sHotelId, "BOOKING", sUser, BookingCom_Temp.Id.ToString()))
                    {
                        bError = true;
                    }

                    //Protokoll
                    myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(BookingCom)), BookingCom_Temp, "BEARBEITEN", "Schnittstelle_Booking", sUser, BookingCom_Temp.sHotelId, BookingCom_Temp.Id.ToString());
                }

                if (bError)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(BookingCom_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Deletes by the pair of hotel ids rather than by Id, so every row with that pair is
        /// removed; mappings and withheld availabilities are not touched here. The protocol entry
        /// is keyed by the portal hotel id. Returns true on success or null input, and false after
        /// a logged error.
        /// </summary>
        public bool Delete_BookingCom(BookingCom BookingCom_Temp, string sUser)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                if (BookingCom_Temp != null)
                {
                    //Datenbank
                    string sDatabaseCommand = "delete from SCHNITTSTELLE_BOOKING where HOTEL_ID='" + myFunctions.Check_Eingaben(BookingCom_Temp.sHotelId, true, -1) + "' and HOTELID_BOOKING='" + myFunctions.Check_Eingaben(BookingCom_Temp.sHotelIdBooking, true, -1) + "'";
                    // A database error here skips the protocol entry and lands in the catch, which
                    // returns false.
                    mySqlFunctions.Save_DataToDatabase(sDatabaseCommand);

                    //Protokoll
                    myFunctions.Write_ProtokollDaten(new XmlSerializer(typeof(BookingCom)), BookingCom_Temp, "LOESCHEN", "Schnittstelle_Booking", sUser, BookingCom_Temp.sHotelId, BookingCom_Temp.sHotelIdBooking);
                }

                return true;
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(BookingCom_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Makes sure one VOLLMELDUNG job row exists for this hotel and system BOOKING, inserting
        /// it only when none is found, so repeated calls add no duplicates. A null hotel id does
        /// nothing. Errors are logged and rethrown.
        /// </summary>
        public void Add_Vollmeldung(string sHotelId)
        {
            Functions myFunctions = new Functions();
            SqlFunctions mySqlFunctions = new SqlFunctions();

            try
            {
                if (sHotelId != null)
                {
                    DataTable dtTemp = mySqlFunctions.Get_DataFromDatabase("select * from JOBS where ART='VOLLMELDUNG' and SYSTEM='BOOKING' and HOTEL_ID='" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "'");

                    // A null result table is treated like an empty one and leads to the insert.
                    if (dtTemp == null || dtTemp.Rows.Count == 0)
                    {
                        //Eintrag muss einmalig angelegt werden, weil jobs-Tabelle nicht auf angelegten Eintrag aktualisiert
                        string sDatenbankbefehl = "insert JOBS (ART, SYSTEM, HOTEL_ID) values ('VOLLMELDUNG', 'BOOKING', '" + myFunctions.Check_Eingaben(sHotelId, true, -1) + "')";

                        mySqlFunctions.Save_DataToDatabase(sDatenbankbefehl);
                    }
                }
            }
            catch (Exception ex)
            {
                myFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
