/*
 * Builds OTA HotelRateAmountNotifRQ XML messages for a hotel's rate plans and sends them to the
 * remote hotel rate endpoint, either adding prices with NotifType Overlay or removing rate plans
 * with NotifType Remove. Send_DatenKomplett rebuilds all rates for the current year and the next
 * two. Send_PreiseAenderung turns a table of changed day prices into one Overlay request. Both
 * load the same per-hotel DataTables once and pass them down through Add_Rates, Create_Rate,
 * AddData and Get_Data, so no lower method queries the database itself. Add_Rates uses
 * Check_SendRate on the mappings table to decide, for each mapped rate plan, whether to build
 * prices or to call Delete_Rates. The public methods log every request and response, and they
 * catch all exceptions and report them to the error log and by email instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    using Preise = global::IxneDex.BusinessLayer.Admin.Preise.Preise;
    using Google = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google;
    using IxneDex = global::IxneDex;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;

    /// <summary>
    /// Holds no fields. Every method creates its own helper objects, so nothing carries over
    /// between calls on the same instance.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQFunctionsNEU
    {
        public OTA_HotelRateAmountNotifRQFunctionsNEU()
        {

        }

        /// <summary>
        /// Sends one Remove request per category and rate-plan code pair held in the Google
        /// configuration. Each call to Delete_Rates is a separate HTTP request, so a hotel with 3
        /// categories and 4 L_MHS entries produces 3 × (1 + 4) = 15 requests.
        /// </summary>
        public void Delete_AllRates(string sHotelId, string sUser)
        {
            var Functions = new Functions();

            try
            {
                var GoogleFunctions = new GoogleFunctions();
                var Google = GoogleFunctions.Get_Google(sHotelId, sUser);

                // If there is no configuration or its L_K is null, nothing is sent and nothing is
                // logged.
                if (Google != null && Google.L_K != null)
                {
                    for (int i = 0; i < Google.L_K.Count; i++)
                    {
                        // Entries with an empty KId are skipped, so only real category ids become
                        // InvTypeCode values.
                        if (Google.L_K[i].KId != Guid.Empty)
                        {
                            var KategorieId = Google.L_K[i].KId;

                            // The plan coded by Google.Id itself is removed first, then the plan
                            // coded by each L_MHS entry's Id, all for the same category.
                            Delete_Rates(Google.sHotelId, KategorieId.ToString(), Google.Id.ToString());

                            for (int j = 0; j < Google.L_MHS.Count; j++)
                            {
                                Delete_Rates(Google.sHotelId, KategorieId.ToString(), Google.L_MHS[j].Id.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception Exception)
            {
                // A failure here ends the whole loop. Categories not yet reached get no Remove
                // request.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                Exception.Message, Exception.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                            Exception.Message, Exception.StackTrace);
            }
        }

        /// <summary>
        /// Sends one Remove notification for a single category (InvTypeCode) and rate-plan code
        /// (RatePlanCode), covering today through the end of the second following year. The
        /// response is logged but not checked.
        /// </summary>
        public void Delete_Rates(string sHotelId, string sKategorie, string sRate)
        {
            var Functions = new Functions();

            try
            {
                // An empty category or rate code sends nothing. This is how an empty result from
                // Get_MappingRate turns into a no-op when Add_Rates calls this method.
                if (sKategorie != "" && sRate != "")
                {
                    var Preise = new OTA_HotelRateAmountNotifRQ.Preise();

                    // The EchoToken is the local time down to ten-thousandths of a second.
                    // TimeStamp uses ISO form with the UTC offset.
                    Preise.EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff");
                    Preise.TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz");
                    Preise.Version = "3.0";
                    // Remove tells the receiver to drop the rate plan for the given date range
                    // rather than overlay new amounts.
                    Preise.NotifType = "Remove";
                    Preise.Pos = new OTA_HotelRateAmountNotifRQ.Pos()
                    {
                        Source = new OTA_HotelRateAmountNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle,
                            },
                        },
                    };
                    Preise.RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages()
                    {
                        HotelCode = sHotelId,
                        RateAmountMessage = new List<OTA_HotelRateAmountNotifRQ.RateAmountMessage>()
                        {
                            new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
                            {
                                // Start is today. End is 31 December two years ahead, which
                                // matches the last year Send_DatenKomplett sends. If the current
                                // year is Y, the range ends on 31 December of Y+2.
                                StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
                                {
                                    Start = DateTime.Now.ToString("yyyy-MM-dd"),
                                    End = new DateTime(DateTime.Now.AddYears(2).Year, 12, 31).ToString("yyyy-MM-dd"),
                                    InvTypeCode = sKategorie,
                                    RatePlanCode = sRate,
                                }
                            },
                        },
                    };

                    //Request
                    var Preise_Temp = Preise;
                    // Get_ResponseXml serializes the request object with this serializer into the
                    // XML body that is logged and posted.
                    var XmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                    var sXmlBody = Functions.Get_ResponseXml(XmlSerializer, Preise_Temp);

                    // The request body is logged before sending, so it is on record even when
                    // Send_Request throws.
                    Functions.Write_ProtokollWebservice("Connect", sXmlBody, "OTA_HotelRateAmountNotifRQ",
                                                        "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", sHotelId, "Google");

                    // The response string is only logged. Unlike the Overlay senders, there is no
                    // SUCCESS check and no support mail here.
                    var sResponse = Functions.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sXmlBody);

                    // Response 
                    Functions.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ",
                                                    "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", sHotelId, "Google");
                }
            }
            catch (Exception Exception)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                Exception.Message, Exception.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                            Exception.Message, Exception.StackTrace);
            }
        }

        /// <summary>
        /// Full resend. For each category and each year from the current one to two years ahead, it
        /// rebuilds the mapping lists, loads all discount, meal and extra-service tables once, and
        /// lets Add_Rates send each mapped rate plan. Nothing is sent unless Check_HotelId passes
        /// and the Google configuration is active.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            var Functions = new Functions();
            var SqlFunctions = new SqlFunctions();

            try
            {
                // Start and end entries in the interface run log bracket the whole run, and
                // Add_Rates adds per-plan entries between them.
                Functions.Write_SchnittstelleAblaufProtokoll("Send_DatenKomplett Start: " + DateTime.Now.ToString(), "Connect");


                // Vorbereitungen -------------------------------
                var PreiseFunctions = new PreiseFunctions();
                var HpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                var GoogleFunctions = new GoogleFunctions();
                var KategorieFunctions = new KategorieFunctions();

                // The configuration is read with the user "Connect". The mapping calls further
                // down use the caller's sUser.
                var Google = GoogleFunctions.Get_Google(sHotelId, "Connect");
                var List_Kategorie = KategorieFunctions.Get_Kategorieliste(sHotelId, false);

                // Ab hier die Plausis, ob das Senden ueberhaupt benoetigt wird!
                if (Functions.Check_HotelId(sHotelId) && Google.bAktiv)
                {
                    // Mappings are read for the system key GOOGLEHOTELS and this configuration's
                    // Id. They feed the two calls below that rebuild L_K and L_MHS.
                    var MappingFunctions = new MappingFunctions();
                    var List_Mapping = MappingFunctions.Get_MappingListe(Google.sHotelId, "GOOGLEHOTELS", Google.Id.ToString());

                    // Both lists are reset to empty before the mapping calls, so entries from an
                    // earlier read never mix with the ones returned now. L_MHS drives the per-plan
                    // loop in Add_Rates.
                    Google.L_MHS = new List<Mapping>();
                    Google.L_K = new List<Mapping>();

                    Google = Functions.Get_MappingKategorie(Google, List_Mapping, MappingFunctions, Google.sHotelId, sUser, "GOOGLEHOTELS");
                    Google = Functions.Get_MappingRatenGoogle(Google, List_Mapping, MappingFunctions, Google.sHotelId, sUser, "GOOGLEHOTELS", false);


                    // Daten fuer Raten holen
                    var sWaehrung = "";
                    // Single quotes in the hotel id are doubled so the value stays inside its SQL
                    // string literal. For example, a'b becomes a''b. A null id becomes an empty
                    // string.
                    var sHotelIdSql = (Google.sHotelId ?? "").Replace("'", "''");
                    var DataTable_Mappings = SqlFunctions.Get_DataFromDatabase("select * from GOOGLE_MAPPINGS where HOTEL_ID='" + sHotelIdSql + "'");

                    // JAHR >= the current year loads the day-activity rows for this year and every
                    // later one, which covers the three-year window walked below.
                    var DataTable_Kurzzeit = SqlFunctions.Get_DataFromDatabase("select * from KURZZEIT_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                  DateTime.Now.Year + "'");
                    var DataTable_Fruehbucher = SqlFunctions.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                     DateTime.Now.Year + "'");
                    var DataTable_Bonus = SqlFunctions.Get_DataFromDatabase("select * from BONUS_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                               DateTime.Now.Year + "'");
                    var DataTable_HotDeal = SqlFunctions.Get_DataFromDatabase("select * from HOTDEAL_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                 DateTime.Now.Year + "'");
                    // These per-hotel tables are queried once here and then passed by reference
                    // through every level. Get_Data filters them in memory with DataTable.Select.
                    var DataTable_Extraleistung = SqlFunctions.Get_DataFromDatabase("select * from GOOGLE_EXTRALEISTUNG where HOTEL_ID='" + sHotelIdSql + "'");
                    var DataTable_Verpflegung = SqlFunctions.Get_DataFromDatabase("select * from GOOGLE_VERPFLEGUNG where HOTEL_ID='" + sHotelIdSql + "'");
                    var DataTable_VerpflegungAktiv = SqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                               DateTime.Now.Year + "'");
                    var DataTable_VerpflegungPreise = SqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_PREISE where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                          DateTime.Now.Year + "' and PREISTYP = '0'");
                    var DataTable_ExtraleistungAktiv = SqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                           DateTime.Now.Year + "'");

                    var DataView_Mapping = new DataView(DataTable_Mappings);
                    DataView_Mapping.Sort = "HOTDEAL_ID, FRUEHBUCHER_ID, BONUS_ID, KURZZEIT_ID, HPVPZUSCHLAG_ID";

                    var Functions_Temp = new AllgemeinFunctions();
                    var Functions_Extraleistung = new ExtraleistungDatenFunctions();
                    var Allgemein = Functions_Temp.Get_Allgemein(Google.sHotelId);
                    var List_Extraleistung = Functions_Extraleistung.Get_Extraleistungen(Google.sHotelId);
                    // Maps the hotel currency to an ISO code for CurrencyCode. Any other enum
                    // value leaves sWaehrung empty, and the amounts go out with an empty currency.
                    switch (Allgemein.enumWaehrung)
                    {
                        case Allgemein.EnumWaehrung.Euro:
                            sWaehrung = "EUR";
                            break;
                        case Allgemein.EnumWaehrung.Dollar:
                            sWaehrung = "USD";
                            break;
                        case Allgemein.EnumWaehrung.BritischePfund:
                            sWaehrung = "GBP";
                            break;
                        case Allgemein.EnumWaehrung.SchweizerFranken:
                            sWaehrung = "CHF";
                            break;
                    }


                    // The loop covers three calendar years: the current one and the next two,
                    // inclusive.
                    for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                    {
                        // For the current year the range starts now, so past days are not sent.
                        // Later years start on 1 January. Create_Rate runs each range through 31
                        // December of iJahr.
                        var DateTime_Start = DateTime.Now;
                        if (iJahr != DateTime.Now.Year)
                        {
                            DateTime_Start = new DateTime(iJahr, 1, 1);
                        }

                        // The room price list and the meal-surcharge price list are loaded per
                        // year. If either is missing or has a null L_P, the whole year is skipped
                        // for every category.
                        var Preiseliste = PreiseFunctions.Get_Preiseliste(sHotelId, "Connect", iJahr);
                        var Preisliste = HpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Connect", iJahr);

                        if (Preiseliste != null && Preiseliste.L_P != null && Preisliste != null && Preisliste.L_P != null)
                        {
                            for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                            {
                                var KategorieId = List_Kategorie[iKategorie].Id;
                                // This picks the price entry whose KId equals this category. It is
                                // null when the year has no prices for the category.
                                var Preise_ListPreise = Preiseliste.L_P.FirstOrDefault(o => o.KId == KategorieId);

                                // Passing true for bSendAllData makes Add_Rates build and send a
                                // separate full-range request per rate plan. The single-day
                                // parameters dPreis, iBelegung and Preise_Temp are only used on
                                // the other path, so they get 0, 0 and null.
                                Add_Rates(Google, List_Kategorie, iKategorie, List_Extraleistung, sWaehrung, DateTime_Start, iJahr, Preise_ListPreise, 
                                          0, 0, null, true, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DataTable_Extraleistung, 
                                          DataTable_ExtraleistungAktiv, DataTable_Verpflegung, DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise, DataTable_Mappings);
                            }
                        }
                    }
                }

                Functions.Write_SchnittstelleAblaufProtokoll("Send_DatenKomplett Ende: " + DateTime.Now.ToString(), "Connect");
            }
            catch (Exception Exception)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                Exception.Message, Exception.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                            Exception.Message, Exception.StackTrace);
            }
        }

        /// <summary>
        /// Incremental send. Each row of DataTable_Temp carries one changed day price
        /// (KATEGORIE_ID, JAHR, TAG, PERSONENANZAHL, WERT_NEU). All qualifying rows are collected
        /// into one Overlay request, sent once. The rows are then marked as transferred through
        /// Update_AenderungenSchnittstelle, unless the response reports failure.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            int iJahr;
            var Functions_Temp = new Functions();
            var SqlFunctions = new SqlFunctions();

            try
            {
                // bFehler stays false when no message is built and nothing is sent. In that case
                // the change rows are still marked as processed.
                bool bFehler = false;

                var PreiseFunctions = new PreiseFunctions();
                var HpVpZuschlagPreiseFunctions = new HpVpZuschlagPreiseFunctions();
                var GoogleFunctions = new GoogleFunctions();
                var KategorieFunctions = new KategorieFunctions();

                var Google = GoogleFunctions.Get_Google(sHotelId, "Connect");
                var List_Kategorie = KategorieFunctions.Get_Kategorieliste(sHotelId, false);
                // This request shell is created before the checks. Create_Rate's single-day
                // overload appends one RateAmountMessage per qualifying row and rate plan, and it
                // is serialized only at the end.
                var Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    NotifType = "Overlay",
                    Pos = new OTA_HotelRateAmountNotifRQ.Pos()
                    {
                        Source = new OTA_HotelRateAmountNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle,
                            },
                        },
                    },
                    RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages() { HotelCode = sHotelId },
                };


                // Ab hier die Plausis, ob das Senden ueberhaupt benoetigt wird!
                if (Functions_Temp.Check_HotelId(sHotelId) && Google.bAktiv)
                {
                    if (Google.Id.ToString() != "")
                    {
                        iJahr = 0;
                        var sWaehrung = "";
                        var sHotelIdSql = (Google.sHotelId ?? "").Replace("'", "''");
                        var DataTable_Mappings = SqlFunctions.Get_DataFromDatabase("select * from GOOGLE_MAPPINGS where HOTEL_ID='" + sHotelIdSql + "'");

                        var DataTable_Kurzzeit = SqlFunctions.Get_DataFromDatabase("select * from KURZZEIT_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                   DateTime.Now.Year + "'");
                        var DataTable_Fruehbucher = SqlFunctions.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                      DateTime.Now.Year + "'");
                        var DataTable_Bonus = SqlFunctions.Get_DataFromDatabase("select * from BONUS_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                DateTime.Now.Year + "'");
                        var DataTable_HotDeal = SqlFunctions.Get_DataFromDatabase("select * from HOTDEAL_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                  DateTime.Now.Year + "'");
                        var DataTable_Extraleistung = SqlFunctions.Get_DataFromDatabase("select * from GOOGLE_EXTRALEISTUNG where HOTEL_ID='" + sHotelIdSql + "'");
                        var DataTable_Verpflegung = SqlFunctions.Get_DataFromDatabase("select * from GOOGLE_VERPFLEGUNG where HOTEL_ID='" + sHotelIdSql + "'");
                        var DataTable_VerpflegungAktiv = SqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                             DateTime.Now.Year + "'");
                        var DataTable_VerpflegungPreise = SqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_PREISE where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                           DateTime.Now.Year + "' and PREISTYP = '0'");
                        var DataTable_ExtraleistungAktiv = SqlFunctions.Get_DataFromDatabase("select * from EXTRALEISTUNG_AKTIV where HOTEL_ID='" + sHotelIdSql + "' and JAHR >= '" +
                                                                                            DateTime.Now.Year + "'");

                        var DataView_Mapping = new DataView(DataTable_Mappings);
                        DataView_Mapping.Sort = "HOTDEAL_ID, FRUEHBUCHER_ID, BONUS_ID, KURZZEIT_ID, HPVPZUSCHLAG_ID";

                        var Functions_Temp2 = new AllgemeinFunctions();
                        var Functions_Extraleistung = new ExtraleistungDatenFunctions();
                        var Allgemein = Functions_Temp2.Get_Allgemein(Google.sHotelId);
                        var List_Extraleistung = Functions_Extraleistung.Get_Extraleistungen(Google.sHotelId);
                        switch (Allgemein.enumWaehrung)
                        {
                            case Allgemein.EnumWaehrung.Euro:
                                sWaehrung = "EUR";
                                break;
                            case Allgemein.EnumWaehrung.Dollar:
                                sWaehrung = "USD";
                                break;
                            case Allgemein.EnumWaehrung.BritischePfund:
                                sWaehrung = "GBP";
                                break;
                            case Allgemein.EnumWaehrung.SchweizerFranken:
                                sWaehrung = "CHF";
                                break;
                        }


                        // Each row is handled on its own. The row order decides the order of
                        // messages in the request.
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Only rows whose GOOGLEHOTELS column is false are turned into rates.
                            if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["GOOGLEHOTELS"]))
                            {
                                // The row's category id is looked up in the hotel category list.
                                // An unknown id gives -1, and the row is skipped.
                                var iKategorie = List_Kategorie.FindIndex(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                                if (iKategorie != -1)
                                {
                                    // TAG is a 1-based day of the year. It is added to 1 January
                                    // of JAHR minus one, so TAG 1 is 1 January and TAG 32 is 1
                                    // February.
                                    var iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    var DateTime_Start = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                    var iBelegung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                    var KinderpreisstufeId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");
                                    // WERT_NEU is read as text, parsed by Get_Decimal and
                                    // converted to double. It becomes the base price that AddData
                                    // adjusts.
                                    var dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                    // Rows for days before today are skipped. They are still
                                    // marked at the end if the send succeeds.
                                    if (DateTime_Start.Date >= DateTime.Now.Date)
                                    {
                                        if (iJahr != DateTime_Start.Year)
                                        {
                                            iJahr = DateTime_Start.Year;

                                            var Preiseliste = PreiseFunctions.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                            var Preisliste = HpVpZuschlagPreiseFunctions.Get_Preisliste(sHotelId, "Connect", iJahr);
                                        }

                                        // Occupancy must be non-zero and inside the category's
                                        // iMin..iMax. With a range of 2 to 4, a row for 3 persons
                                        // is sent and a row for 5 is skipped.
                                        if (iBelegung != 0 && iBelegung >= List_Kategorie[iKategorie].iMin && iBelegung <= List_Kategorie[iKategorie].iMax)
                                        {
                                            // With bSendAllData false, Add_Rates calls the
                                            // single-day Create_Rate for each mapped plan, adding
                                            // to Preise_Temp instead of sending.
                                            Add_Rates(Google, List_Kategorie, iKategorie, List_Extraleistung, sWaehrung, DateTime_Start, iJahr, null, dPreis, iBelegung, Preise_Temp, false, DataTable_Kurzzeit,
                                                      DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DataTable_Extraleistung, DataTable_ExtraleistungAktiv, DataTable_Verpflegung, 
                                                      DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise, DataTable_Mappings);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Sent only when at least one message was collected.
                if (Preise_Temp.RateAmountMessages.RateAmountMessage.Count > 0)
                {
                    var XmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                    var sXmlBody = Functions_Temp.Get_ResponseXml(XmlSerializer, Preise_Temp);

                    Functions_Temp.Write_ProtokollWebservice("Connect", sXmlBody, "OTA_HotelRateAmountNotifRQ", 
                                                                "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", sHotelId, "Google");

                    var sResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sXmlBody);

                    // Response 
                    Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", 
                                                                "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", sHotelId, "Google");

                    // Success is detected by the text SUCCESS anywhere in the response, compared
                    // after ToUpper so case does not matter.
                    if (!sResponse.ToUpper().Contains("SUCCESS"))
                    {
                        bFehler = true;

                        // Any other failure sets bFehler and mails the request and response to
                        // support. A response containing INTERNAL MESSAGE PROCESSING ERROR only
                        // blocks the marking, with no mail.
                        if (!sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlBody, sResponse, "Google", "");
                        }
                    }
                }
                // The change rows are marked only when no failed response was seen. An exception
                // anywhere above jumps to the catch and also skips the marking, so those rows stay
                // pending.
                if (!bFehler)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS");
                }
            }
            catch (Exception Exception)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                     Exception.Message, Exception.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                 Exception.Message, Exception.StackTrace);
            }
        }

        /// <summary>
        /// Handles one category for either send mode. For each L_MHS entry, the five ids (meal, hot
        /// deal, short stay, early booking, bonus) are checked against the mappings table. A
        /// matching row leads to Create_Rate, and no match leads to a Remove of that plan.
        /// Exceptions are swallowed here, so a failing plan ends the loop for this category without
        /// a report.
        /// </summary>
        private void Add_Rates(Google Google_Temp, List<Kategorie> List_Kategorie, int iKategorie, List<ExtraleistungDaten> List_Extraleistungen, string sWaehrung, 
                               DateTime DateTime_Start, int iJahr, Preise Preise_ListPreise, double dPreis, int iBelegung, OTA_HotelRateAmountNotifRQ.Preise Preise_Temp,
                               bool bSendAllData, DataTable DataTable_Kurzzeit, DataTable DataTable_Fruehbucher, DataTable DataTable_Bonus, DataTable DataTable_HotDeal,
                               DataTable DataTable_Extraleistung, DataTable DataTable_ExtraleistungAktiv, DataTable DataTable_Verpflegung, DataTable DataTable_VerpflegungAktiv,
                               DataTable DataTable_VerpflegungPreise, DataTable DataTable_Mappings)
        {
            var Functions = new Functions();

            try
            {
                Functions.Write_SchnittstelleAblaufProtokoll("AddRates Start: " + DateTime.Now.ToString(), "Connect");

                // Every L_MHS entry is processed for every category. Whether an entry applies to
                // this category is decided by the mapping lookup below.
                for (int i = 0; i < Google_Temp.L_MHS.Count; i++)
                {
                    Functions.Write_SchnittstelleAblaufProtokoll("AddRate " + i + " Start: " + DateTime.Now.ToString(), "Connect");

                    var VerpflegungId = Google_Temp.L_MHS[i].VId;
                    var HotDealId = Google_Temp.L_MHS[i].HdId;
                    var KurzzeitId = Google_Temp.L_MHS[i].KzId;
                    var FruehbucherId = Google_Temp.L_MHS[i].FId;
                    var BonusId = Google_Temp.L_MHS[i].BId;

                    DataRow[] DataRows = null;
                    // Check_SendRate filters DataTable_Mappings for this category and id
                    // combination and returns true when at least one row matches.
                    var bSend = Check_SendRate(ref DataRows, DataTable_Mappings, List_Kategorie[iKategorie], VerpflegungId, HotDealId, FruehbucherId, BonusId, KurzzeitId);

                    if (bSend)
                    {
                        // The full mode sends one Overlay and one Remove request per plan,
                        // covering DateTime_Start to 31 December of iJahr.
                        if (bSendAllData)
                        {
                            Create_Rate(sWaehrung, Google_Temp, List_Extraleistungen, List_Kategorie[iKategorie], DateTime_Start, new DateTime(iJahr, 12, 31), iJahr, Preise_ListPreise,
                                        VerpflegungId, KurzzeitId, HotDealId, FruehbucherId, BonusId, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DataTable_Extraleistung,
                                        DataTable_ExtraleistungAktiv, DataTable_Verpflegung, DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise, DataTable_Mappings);
                        }
                        else
                        {
                            // The single-day mode only appends to Preise_Temp. Sending is left to
                            // Send_PreiseAenderung.
                            Create_Rate(ref Preise_Temp, sWaehrung, Google_Temp, List_Extraleistungen, List_Kategorie[iKategorie], DateTime_Start, dPreis, iBelegung, 
                                        VerpflegungId, KurzzeitId, HotDealId, FruehbucherId, BonusId, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DataTable_Extraleistung,
                                        DataTable_ExtraleistungAktiv, DataTable_Verpflegung, DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise, DataTable_Mappings);
                        }
                    }
                    else
                    {
                        // Without a mapping row, the plan is removed for this category over the
                        // whole Delete_Rates window. If Get_MappingRate returns an empty string,
                        // Delete_Rates does nothing.
                        Delete_Rates(Google_Temp.sHotelId, List_Kategorie[iKategorie].Id.ToString(), Get_MappingRate(Google_Temp, VerpflegungId, HotDealId, FruehbucherId, BonusId, KurzzeitId));
                    }

                    Functions.Write_SchnittstelleAblaufProtokoll("AddRate " + i + " Ende: " + DateTime.Now.ToString(), "Connect");
                }

                Functions.Write_SchnittstelleAblaufProtokoll("AddRates Ende: " + DateTime.Now.ToString(), "Connect");
            }
            catch (Exception Exception)
            {
            }
        }

        /// <summary>
        /// Returns the Id, as a string, of the first L_MHS entry whose meal, hot deal, early
        /// booking, bonus and short-stay ids all equal the arguments. This Id is the RatePlanCode
        /// used in every message.
        /// </summary>
        private string Get_MappingRate(Google Google_Temp, Guid VerpflegungId, Guid HotDealId, Guid FruehbucherId, Guid BonusId, Guid KurzzeitId)
        {
            var Functions = new Functions();

            try
            {
                // All five ids must match exactly, and Guid.Empty only matches Guid.Empty.
                var MappingRatenGoogle = Google_Temp.L_MHS.FirstOrDefault(o => o.VId == VerpflegungId && o.HdId == HotDealId && o.FId == FruehbucherId && 
                                                                                              o.BId == BonusId && o.KzId == KurzzeitId);

                if (MappingRatenGoogle != null)
                {
                    return MappingRatenGoogle.Id.ToString();
                }
            }
            catch (Exception Exception)
            {
                Functions.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                Exception.Message, Exception.StackTrace);
            }
            // This point is reached when no entry matches or an exception was logged. In both
            // cases the result is an empty string.
            return "";
        }

        /// <summary>
        /// Full-range builder for one category and one rate plan. It walks each day from
        /// DateTime_Start to DateTime_Ende, computes the amounts for every occupancy, and merges
        /// consecutive days with identical amounts into one RateAmountMessage. Days that fail the
        /// date check are merged into Remove ranges instead. The Overlay request and the Remove
        /// request are sent separately at the end.
        /// </summary>
        private void Create_Rate(string sWaehrung, Google Google_Temp, List<ExtraleistungDaten> List_Extraleistung, Kategorie Kategorie_Temp, DateTime DateTime_Start,
                                 DateTime DateTime_Ende, int iJahr, Preise Preise_ListPreise, Guid VerpflegungId, Guid KurzzeitId, Guid HotDealId, Guid FruehbucherId, 
                                 Guid BonusId, DataTable DataTable_Kurzzeit, DataTable DataTable_Fruehbucher, DataTable DataTable_Bonus, DataTable DataTable_HotDeal,
                                 DataTable DataTable_Extraleistung, DataTable DataTable_ExtraleistungAktiv, 
                                 DataTable DataTable_Verpflegung, DataTable DataTable_VerpflegungAktiv, DataTable DataTable_VerpflegungPreise, DataTable DataTable_Mappings)
        {
            var sMapping = "";
            var Functions = new Functions();

            try
            {
                DataRow[] DataRows = null;

                // sMapping is the same for every message built here. It is also the key used to
                // find the previous day's message for merging.
                sMapping = Get_MappingRate(Google_Temp, VerpflegungId, HotDealId, FruehbucherId, BonusId, KurzzeitId);

                // This Overlay request collects the days that pass Check_SendRateDate.
                var Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    NotifType = "Overlay",
                    Pos = new OTA_HotelRateAmountNotifRQ.Pos()
                    {
                        Source = new OTA_HotelRateAmountNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle,
                            },
                        },
                    },
                    RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages() { HotelCode = Google_Temp.sHotelId },
                };
                // This separate Remove request collects the days that fail Check_SendRateDate, so
                // those days are deleted on the receiving side instead of being priced.
                var Preise_Temp2 = new OTA_HotelRateAmountNotifRQ.Preise()
                    {
                        EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                        TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                        Version = "3.0",
                        NotifType = "Remove",
                        Pos = new OTA_HotelRateAmountNotifRQ.Pos()
                        {
                            Source = new OTA_HotelRateAmountNotifRQ.Source()
                            {
                                RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID()
                                {
                                    ID = Common.sSystemNameGoogle,
                                },
                            },
                        },
                        RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages() { HotelCode = Google_Temp.sHotelId },
                    };

                // Comparison uses Date on both ends, so the last day is included even when
                // DateTime_Start has a time of day.
                var DateTime_Temp = DateTime_Start.Date;
                while (DateTime_Temp <= DateTime_Ende.Date)
                {
                    // The day check gets this plan's discount ids. The meal tables are null and
                    // the meal id is Guid.Empty, so only the discount activity decides here.
                    var bSend = Check_SendRateDate(DataRows, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, 
                                                   null, null, null, DateTime_Temp, Guid.Empty, 1, HotDealId, FruehbucherId, BonusId, KurzzeitId);
                    
                    if (bSend)
                    {
                        var Rate_Messages = new List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt>();
                        // One BaseByGuestAmt is built per occupancy from iMin to iMax. A category
                        // with 1 to 3 persons gives three amounts for each day.
                        for (int iBelegung = Kategorie_Temp.iMin; iBelegung <= Kategorie_Temp.iMax; iBelegung++)
                        {
                            Person ListPreise = null;
                            // 999 is the placeholder amount when no price exists for this day and
                            // occupancy. AddData then applies its adjustments to it.
                            var dPeriode = 999d;
                            // Per-person pricing picks the entry whose iAnz equals the occupancy.
                            // Other price types use the single entry with iAnz -1 for every
                            // occupancy.
                            if (Preise_ListPreise.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                            {
                                ListPreise = Preise_ListPreise.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                            }
                            else
                            {
                                ListPreise = Preise_ListPreise.L_P.FirstOrDefault(o => o.iAnz == -1);
                            }

                            if (ListPreise != null && ListPreise.L_PD != null)
                            {
                                // The day price is matched by calendar date. A missing date keeps
                                // the 999 placeholder.
                                var Preis = ListPreise.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                if (Preis != null)
                                {
                                    dPeriode = Preis.dPreis;
                                }
                            }

                            AddData(ref Rate_Messages, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DataTable_Extraleistung,
                                    DataTable_ExtraleistungAktiv, DataTable_Verpflegung, DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise,
                                    DataRows, Kategorie_Temp, DateTime_Temp, dPeriode, iBelegung, sWaehrung, List_Extraleistung, VerpflegungId);
                        }

                        // This looks for a message of the same category and plan whose End is
                        // yesterday, meaning a run that today could extend. If day 1 to day 3
                        // share one message, day 4 looks for End equal to day 3.
                        var RateAmountMessage1 = Preise_Temp.RateAmountMessages.RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.InvTypeCode == Kategorie_Temp.Id.ToString() &&
                                                                                                                   o.StatusApplicationControl.RatePlanCode == sMapping &&
                                                                                                                   o.StatusApplicationControl.End == DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date.ToString("yyyy-MM-dd"));
                        // With no run to extend, a one-day message with an empty Rate is added.
                        // Its empty amount list sends it to the AddRange branch below.
                        if (RateAmountMessage1 == null)
                        {
                            RateAmountMessage1 = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
                            {
                                StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
                                {
                                    Start = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                    End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                    InvTypeCode = Kategorie_Temp.Id.ToString(),
                                    RatePlanCode = sMapping,
                                }
                            };

                            RateAmountMessage1.Rates.Add(new OTA_HotelRateAmountNotifRQ.Rate());

                            Preise_Temp.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage1);
                        }

                        // Every message built here holds exactly one Rate, so index 0 is always
                        // the one to compare or fill.
                        var Rate_Temp = RateAmountMessage1.Rates[0];

                        if (Rate_Temp.BaseByGuestAmts.Count > 0)
                        {
                            var bEqual = true;
                            for (int i = 0; i < Rate_Temp.BaseByGuestAmts.Count; i++)
                            {
                                // Every amount already in the run must appear in today's list with
                                // the same NumberOfGuests and AmountAfterTax. The comparison uses
                                // the formatted strings, so 100.00 and 100.0 would differ.
                                if (Rate_Messages.FirstOrDefault(x => x.NumberOfGuests == Rate_Temp.BaseByGuestAmts[i].NumberOfGuests && x.AmountAfterTax == Rate_Temp.BaseByGuestAmts[i].AmountAfterTax) == null)
                                {
                                    bEqual = false;
                                }
                            }

                            // Same amounts: the run's End moves to today and today's list is
                            // discarded. Three days at 100.00 for 2 guests therefore become one
                            // message from day 1 to day 3.
                            if (RateAmountMessage1 != null && bEqual)
                            {
                                RateAmountMessage1.StatusApplicationControl.End = DateTime_Temp.Date.ToString("yyyy-MM-dd");
                            }
                            else
                            {
                                // Different amounts start a new one-day message with today's list.
                                // The next day compares against this new run.
                                RateAmountMessage1 = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
                                {
                                    StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
                                    {
                                        Start = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                        End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                        InvTypeCode = Kategorie_Temp.Id.ToString(),
                                        RatePlanCode = sMapping,
                                    }
                                };

                                RateAmountMessage1.Rates.Add(new OTA_HotelRateAmountNotifRQ.Rate());

                                Preise_Temp.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage1);

                                Rate_Temp = RateAmountMessage1.Rates[0];

                                Rate_Temp.BaseByGuestAmts.AddRange(Rate_Messages);
                            }
                        }
                        else
                        {
                            // Only new, empty messages get their amounts here.
                            Rate_Temp.BaseByGuestAmts.AddRange(Rate_Messages);
                        }
                    }
                    else
                    {
                        // Remove ranges merge purely by adjacency. A blocked day extends a Remove
                        // message ending yesterday, and otherwise a new one-day Remove message
                        // starts.
                        var RateAmountMessage2 = Preise_Temp2.RateAmountMessages.RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.InvTypeCode == Kategorie_Temp.Id.ToString() &&
                                                                                                            o.StatusApplicationControl.RatePlanCode == sMapping &&
                                                                                                            o.StatusApplicationControl.End == DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date.ToString("yyyy-MM-dd"));
                        if (RateAmountMessage2 == null)
                        {
                            RateAmountMessage2 = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
                            {
                                StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
                                {
                                    Start = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                    End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                    InvTypeCode = Kategorie_Temp.Id.ToString(),
                                    RatePlanCode = sMapping,
                                }
                            };

                            RateAmountMessage2.Rates.Add(new OTA_HotelRateAmountNotifRQ.Rate());

                            Preise_Temp2.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage2);
                        }
                        else
                        {
                            // Extends the existing Remove range by one day.
                            RateAmountMessage2.StatusApplicationControl.End = DateTime_Temp.Date.ToString("yyyy-MM-dd");
                        }
                    }
                    DateTime_Temp = DateTime_Temp.AddDays(1);
                }

                // Senden --------------
                if (Preise_Temp.RateAmountMessages.RateAmountMessage.Count > 0)
                {
                    // The Overlay request is sent before the Remove request. Each is sent once per
                    // call, and only when it holds at least one message.
                    var XmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                    var sXmlBody = Functions.Get_ResponseXml(XmlSerializer, Preise_Temp);

                    Functions.Write_ProtokollWebservice("Connect", sXmlBody, "OTA_HotelRateAmountNotifRQ",
                                                                "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", Google_Temp.sHotelId, "Google");

                    var sResponse = Functions.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sXmlBody);

                    // Response 
                    Functions.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ",
                                                                "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", Google_Temp.sHotelId, "Google");

                    // A failed response sends a support mail, except for an internal processing
                    // error. Nothing is rethrown, and the Remove request is still sent.
                    if (!sResponse.ToUpper().Contains("SUCCESS"))
                    {
                        if (!sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                        {
                            Functions.Write_EmailFehlerConnectFuerSupport(Google_Temp.sHotelId, sXmlBody, sResponse, "Google", "");
                        }
                    }
                }

                // The Remove request is logged and checked the same way as the Overlay request.
                if (Preise_Temp2.RateAmountMessages.RateAmountMessage.Count > 0)
                {
                    var XmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                    var sXmlBody = Functions.Get_ResponseXml(XmlSerializer, Preise_Temp2);

                    Functions.Write_ProtokollWebservice("Connect", sXmlBody, "OTA_HotelRateAmountNotifRQ",
                                                                "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Request", Google_Temp.sHotelId, "Google");

                    var sResponse = Functions.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif", sXmlBody);

                    // Response 
                    Functions.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ",
                                                                "https://www.google.com/travel/hotels/uploads/ota/hotel_rate_amount_notif Response", Google_Temp.sHotelId, "Google");

                    if (!sResponse.ToUpper().Contains("SUCCESS"))
                    {
                        if (!sResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR"))
                        {
                            Functions.Write_EmailFehlerConnectFuerSupport(Google_Temp.sHotelId, sXmlBody, sResponse, "Google", "");
                        }
                    }
                }
            }
            catch (Exception Exception)
            {
                Functions.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                Exception.Message, Exception.StackTrace);
                Functions.Write_EmailFehler(Google_Temp.sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                            Exception.Message, Exception.StackTrace);
            }
        }

        /// <summary>
        /// Decides for one day whether a rate may be sent, based on the activity flags that
        /// Get_Data resolves. It returns true on any exception, because bSend starts true and the
        /// catch leaves it unchanged.
        /// </summary>
        private bool Check_SendRateDate(DataRow[] DataRows, DataTable DataTable_Kurzzeit, DataTable DataTable_Fruehbucher, DataTable DataTable_Bonus, DataTable DataTable_HotDeal,
                                        DataTable DataTable_Verpflegung, DataTable DataTable_VerpflegungAktiv, DataTable DataTable_VerpflegungPreise, 
                                        DateTime DateTime_Temp, Guid VerpflegungId, int iBelegung, Guid? HotDealId = null, Guid? FruehbucherId = null, Guid? BonusId = null, Guid? KurzzeitId = null)
        {
            var bSend = true;

            try
            {
                var bHotDeal = true;
                var bFruehbucher = true;
                var bBonus = true;
                var bKurzzeit = true;
                var bVerpflegung = true;
                var bExtraleistung = false;

                var dHotDeal = 0d;
                var dFruehbucher = 0d;
                var dBonus = 0d;
                var dKurzzeit = 0d;
                var dVerpflegung = 0d;
                var dExtraleistung = 0d;

                // The flags start true before this call. A lookup that finds no row therefore
                // leaves the option counted as active.
                Get_Data(ref bHotDeal, ref bFruehbucher, ref bBonus, ref bKurzzeit, ref bVerpflegung, ref bExtraleistung, ref dHotDeal, ref dFruehbucher, ref dBonus, 
                         ref dKurzzeit, ref dVerpflegung, ref dExtraleistung, DateTime_Temp, DataRows, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal,
                         null, null, DataTable_Verpflegung, DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise, null, VerpflegungId, iBelegung);

                // The day is blocked only when all four discount ids are non-null and all four of
                // their flags are false. If any one of them is active or not supplied, this branch
                // is not taken.
                if ((HotDealId != null && !bHotDeal) && (FruehbucherId != null && !bFruehbucher) && (BonusId != null && !bBonus) && (KurzzeitId != null && !bKurzzeit))
                {
                    bSend = false;
                }
                else
                {
                    // Otherwise the meal flag alone decides. An inactive meal surcharge for this
                    // day blocks the rate.
                    if (!bVerpflegung)
                    {
                        bSend = false;
                    }
                }
            }
            catch (Exception Exception)
            {
            }

            return bSend;
        }

        /// <summary>
        /// Builds a DataTable.Select filter over the mappings table that requires the exact
        /// discount and meal combination. It stores the matching rows in DataRows through ref and
        /// returns true when there is at least one.
        /// </summary>
        private bool Check_SendRate(ref DataRow[] DataRows, DataTable DataTable_Mappings, Kategorie Kategorie_Temp, Guid VerpflegungId,
                                    Guid? HotDealId = null, Guid? FruehbucherId = null, Guid? BonusId = null, Guid? KurzzeitId = null)
        {
            var Functions = new Functions();
            var bSend = true;

            try
            {
                // A null or empty id requires the column to be null or the empty GUID. A set id
                // requires that id plus the matching category column. For a hot deal H in category
                // K with no other discounts and meal V, the filter is: HOTDEAL_ID = 'H' and
                // HOTDEAL_KATEGORIE_ID = 'K' and (FRUEHBUCHER_ID is null or …) and …
                // HPVPZUSCHLAG_ID = 'V'.
                var sSQL = "";
                if (HotDealId == null || HotDealId == Guid.Empty)
                {
                    sSQL = sSQL + "(HOTDEAL_ID is null or HOTDEAL_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    // The category column ties a discount to the category being sent. The same
                    // discount mapped only for another category does not match.
                    sSQL = sSQL + string.Format("HOTDEAL_ID = '{0}' and HOTDEAL_KATEGORIE_ID = '{1}' and ", HotDealId, Kategorie_Temp.Id);
                }

                if (FruehbucherId == null || FruehbucherId == Guid.Empty)
                {
                    sSQL = sSQL + "(FRUEHBUCHER_ID is null or FRUEHBUCHER_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    sSQL = sSQL + string.Format("FRUEHBUCHER_ID = '{0}' and FRUEHBUCHER_LASTMINUTE_KATEGORIE_ID = '{1}' and ", FruehbucherId, Kategorie_Temp.Id);
                }

                if (BonusId == null || BonusId == Guid.Empty)
                {
                    sSQL = sSQL + "(BONUS_ID is null or BONUS_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    sSQL = sSQL + string.Format("BONUS_ID = '{0}' and BONUS_KATEGORIE_ID = '{1}' and ", BonusId, Kategorie_Temp.Id);
                }

                if (KurzzeitId == null || KurzzeitId == Guid.Empty)
                {
                    sSQL = sSQL + "(KURZZEIT_ID is null or KURZZEIT_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    sSQL = sSQL + string.Format("KURZZEIT_ID = '{0}' and KURZZEIT_KATEGORIE_ID = '{1}' and ", KurzzeitId, Kategorie_Temp.Id);
                }

                // Every clause above ends with "and", so the meal condition closes the expression.
                // The meal id is always required, even when it is the empty GUID.
                DataRows = DataTable_Mappings.Select(sSQL + string.Format(" HPVPZUSCHLAG_ID = '{0}'", VerpflegungId));

                // No matching row means false. Add_Rates then removes the plan instead of building
                // prices.
                if (DataRows == null || DataRows.Count() <= 0)
                {
                    bSend = false;
                }
            }
            catch (Exception Exception)
            {
            }

            return bSend;
        }

        /// <summary>
        /// Resolves the active flags and amounts for one day through ref parameters. Only one of
        /// three branches runs: an extra service when ExtraleistungId is set, otherwise the meal
        /// surcharge when VerpflegungId is set, otherwise the first mapping row in DataRows.
        /// Per-day activity is read from a column named TAG plus the zero-padded day of the year,
        /// and exceptions are swallowed.
        /// </summary>
        private void Get_Data(ref bool bHotDeal, ref bool bFruehbucher, ref bool bBonus, ref bool bKurzzeit, ref bool bVerpflegung, ref bool bExtraleistung,
                              ref double dHotDeal, ref double dFruehbucher, ref double dBonus, ref double dKurzzeit, ref double dVerpflegung, ref double dExtraleistung,
                              DateTime DateTime_Temp, DataRow[] DataRows, DataTable DataTable_Kurzzeit, DataTable DataTable_Fruehbucher, DataTable DataTable_Bonus, DataTable DataTable_HotDeal,
                              DataTable DataTable_Extraleistung, DataTable DataTable_ExtraleistungAktiv, 
                              DataTable DataTable_Verpflegung, DataTable DataTable_VerpflegungAktiv, DataTable DataTable_VerpflegungPreise, Guid? ExtraleistungId = null, 
                              Guid? VerpflegungId = null, int iBelegung = 1)
        {
            var Functions = new Functions();

            try
            {
                // Preise VPZUSCHLAG / EL -------------------
                if (ExtraleistungId != null)
                {
                    // Both extra-service tables are needed. If either is null, the ref values keep
                    // what the caller passed.
                    if (DataTable_Extraleistung != null && DataTable_ExtraleistungAktiv != null)
                    {
                        var ELData = DataTable_Extraleistung.Select(string.Format("ID = '{0}'", ExtraleistungId));
                        if (ELData != null && ELData.Count() > 0)
                        {
                            // The pricing mode decides below whether the price is per person.
                            var enumPreisgestaltung = (ExtraleistungDaten.EnumPreisgestaltung)Functions.Check_NullValues(ELData[0]["PREISGESTALTUNG"], "INT");

                            // DURCHGEHEND_GUELTIG true means the service applies on every day, so
                            // the day lookup below is skipped.
                            bExtraleistung = Convert.ToBoolean(Functions.Check_NullValues(ELData[0]["DURCHGEHEND_GUELTIG"], "BOOL"));
                            dExtraleistung = Convert.ToDouble(Functions.Check_NullValues(ELData[0]["PREIS"], "DOUBLE"));

                            // A per-person-per-day service is multiplied by occupancy. A price of
                            // 5 with 3 persons gives 15.
                            if (enumPreisgestaltung == ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag)
                            {
                                dExtraleistung = dExtraleistung * iBelegung;
                            }
                        }

                        // A service that is not always valid uses the activity row for the day's
                        // year. If that row is missing, bExtraleistung stays false.
                        if (!bExtraleistung)
                        {
                            var ELAktivData = DataTable_ExtraleistungAktiv.Select(string.Format("EXTRALEISTUNG_ID = '{0}' and JAHR = '{1}'", ExtraleistungId, DateTime_Temp.Year));
                            if (ELAktivData != null && ELAktivData.Count() > 0)
                            {
                                // The column is picked by day of year padded to three digits. Day
                                // 45 reads TAG045, and day 365 reads TAG365.
                                bExtraleistung = Convert.ToBoolean(Functions.Check_NullValues(ELAktivData[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                            }
                        }
                    }
                }
                else if (VerpflegungId != null)
                {
                    // The meal lookup needs the meal table and its price table. The activity table
                    // is only read when the flag is false.
                    if (DataTable_Verpflegung != null && DataTable_VerpflegungPreise != null)
                    {
                        var HPVPData = DataTable_Verpflegung.Select(string.Format("ID = '{0}'", VerpflegungId));
                        var HPVPPreiseData = DataTable_VerpflegungPreise.Select(string.Format("HPVPZUSCHLAG_ID = '{0}' and JAHR = '{1}'", VerpflegungId, DateTime_Temp.Year));

                        if (HPVPPreiseData != null && HPVPPreiseData.Count() > 0)
                        {
                            // The day's meal price from the PREISTYP 0 rows is multiplied by
                            // occupancy. Without a price row, dVerpflegung keeps its incoming
                            // value.
                            dVerpflegung = Convert.ToDouble(Functions.Check_NullValues(HPVPPreiseData[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "DOUBLE")) * iBelegung;
                        }

                        if (HPVPData != null && HPVPData.Count() > 0)
                        {
                            // With no meal row, bVerpflegung keeps the caller's value, which is
                            // true in both callers.
                            bVerpflegung = Convert.ToBoolean(Functions.Check_NullValues(HPVPData[0]["DURCHGEHEND_GUELTIG"], "BOOL"));
                        }

                        // A meal that is not always valid takes its day flag from the activity
                        // table for that year.
                        if (!bVerpflegung)
                        {
                            var HPVPAktivData = DataTable_VerpflegungAktiv.Select(string.Format("HPVPZUSCHLAG_ID = '{0}' and JAHR = '{1}'", VerpflegungId, DateTime_Temp.Year));
                            if (HPVPAktivData != null && HPVPAktivData.Count() > 0)
                            {
                                bVerpflegung = Convert.ToBoolean(Functions.Check_NullValues(HPVPAktivData[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                            }
                        }
                    }
                }

                // Preise aus Rate -------------------
                else if (DataRows != null && DataRows.Count() > 0)
                {
                    // Each discount's id, amount and always-valid flag come from the first
                    // matching mapping row. Further rows are ignored.
                    var HipHip_ID = (Guid)Functions.Check_NullValues(DataRows[0]["HOTDEAL_ID"], "GUID");
                    dHotDeal = Convert.ToDouble(Functions.Check_NullValues(DataRows[0]["HOTDEAL_PREIS"], "DOUBLE"));
                    bHotDeal = Convert.ToBoolean(Functions.Check_NullValues(DataRows[0]["HOTDEAL_DURCHGEHEND_GUELTIG"], "BOOL"));

                    var FB_ID = (Guid)Functions.Check_NullValues(DataRows[0]["FRUEHBUCHER_ID"], "GUID");
                    dFruehbucher = Convert.ToDouble(Functions.Check_NullValues(DataRows[0]["FRUEHBUCHER_LASTMINUTE_PREIS"], "DOUBLE"));
                    bFruehbucher = Convert.ToBoolean(Functions.Check_NullValues(DataRows[0]["FRUEHBUCHER_LASTMINUTE_DURCHGEHEND_GUELTIG"], "BOOL"));

                    var Bonus_ID = (Guid)Functions.Check_NullValues(DataRows[0]["BONUS_ID"], "GUID");
                    dBonus = Convert.ToDouble(Functions.Check_NullValues(DataRows[0]["BONUS_PREIS"], "DOUBLE"));
                    bBonus = Convert.ToBoolean(Functions.Check_NullValues(DataRows[0]["BONUS_DURCHGEHEND_GUELTIG"], "BOOL"));

                    var Kurz_ID = (Guid)Functions.Check_NullValues(DataRows[0]["KURZZEIT_ID"], "GUID");
                    dKurzzeit = Convert.ToDouble(Functions.Check_NullValues(DataRows[0]["KURZZEIT_PREIS"], "DOUBLE"));
                    bKurzzeit = Convert.ToBoolean(Functions.Check_NullValues(DataRows[0]["KURZZEIT_DURCHGEHEND_GUELTIG"], "BOOL"));

                    // For each discount with an id that is not always valid, the TAG column of its
                    // activity row for the year decides. A missing row leaves the flag false.
                    if (HipHip_ID != Guid.Empty && !bHotDeal)
                    {
                        var HipHipAktivData = DataTable_HotDeal.Select(string.Format("HOTDEAL_ID = '{0}' and JAHR = '{1}'", HipHip_ID, DateTime_Temp.Year));
                        if (HipHipAktivData != null && HipHipAktivData.Count() > 0)
                        {
                            bHotDeal = Convert.ToBoolean(Functions.Check_NullValues(HipHipAktivData[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }

                    if (FB_ID != Guid.Empty && !bFruehbucher)
                    {
                        var FBAktivData = DataTable_Fruehbucher.Select(string.Format("FRUEHBUCHER_LASTMINUTE_ID = '{0}' and JAHR = '{1}'", FB_ID, DateTime_Temp.Year));
                        if (FBAktivData != null && FBAktivData.Count() > 0)
                        {
                            bFruehbucher = Convert.ToBoolean(Functions.Check_NullValues(FBAktivData[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }

                    if (Bonus_ID != Guid.Empty && !bBonus)
                    {
                        var BonusAktivData = DataTable_Bonus.Select(string.Format("BONUS_ID = '{0}' and JAHR = '{1}'", Bonus_ID, DateTime_Temp.Year));
                        if (BonusAktivData != null && BonusAktivData.Count() > 0)
                        {
                            bBonus = Convert.ToBoolean(Functions.Check_NullValues(BonusAktivData[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }

                    if (Kurz_ID != Guid.Empty && !bKurzzeit)
                    {
                        var KurzzeitAktivData = DataTable_Kurzzeit.Select(string.Format("KURZZEIT_ID = '{0}' and JAHR = '{1}'", Kurz_ID, DateTime_Temp.Year));
                        if (KurzzeitAktivData != null && KurzzeitAktivData.Count() > 0)
                        {
                            bKurzzeit = Convert.ToBoolean(Functions.Check_NullValues(KurzzeitAktivData[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }
                }
            }
            catch (Exception Exception)
            {
            }
        }

        /// <summary>
        /// Computes the final amount for one day and occupancy and appends it to List_Belegungen.
        /// It applies, in order: hot-deal, early-booking and bonus reductions, the short-stay
        /// surcharge, the meal surcharge, then active extra services. Rounding to two decimals
        /// happens after each discount step. Exceptions are swallowed, so a failure simply adds no
        /// amount for that occupancy.
        /// </summary>
        private void AddData(ref List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt> List_Belegungen, DataTable DataTable_Kurzzeit, DataTable DataTable_Fruehbucher, DataTable DataTable_Bonus,
                             DataTable DataTable_HotDeal,
                             DataTable DataTable_Extraleistung, DataTable DataTable_ExtraleistungAktiv, 
                             DataTable DataTable_Verpflegung, DataTable DataTable_VerpflegungAktiv, DataTable DataTable_VerpflegungPreise, DataRow[] DataRows, Kategorie Kategorie_Temp,
                             DateTime DateTime_Temp, double dPreis, int iBelegung, string sWaehrung, List<ExtraleistungDaten> List_Extraleistung, Guid? VerpflegungId = null)
        {
            var Functions = new Functions();

            try
            {
                // The defaults match Check_SendRateDate, so the same inputs give the same flags
                // there and here.
                var bHotDeal = true;
                var bFruehbucher = true;
                var bBonus = true;
                var bKurzzeit = true;
                var bVerpflegung = true;
                var bExtraleistung = false;

                var dHotDeal = 0d;
                var dFruehbucher = 0d;
                var dBonus = 0d;
                var dKurzzeit = 0d;
                var dVerpflegung = 0d;
                var dExtraleistung = 0d;
                Get_Data(ref bHotDeal, ref bFruehbucher, ref bBonus, ref bKurzzeit, ref bVerpflegung, ref bExtraleistung, ref dHotDeal, ref dFruehbucher, ref dBonus, ref dKurzzeit, 
                         ref dVerpflegung, ref dExtraleistung, DateTime_Temp, DataRows, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal,
                         null, null, DataTable_Verpflegung, DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise, null, VerpflegungId, iBelegung);

                // When the category does not have bHotlineV4Aktiv and its L_V holds an active
                // entry for this meal id, the meal surcharge is not added.
                var bVerpflegungsKategorie = false;
                if (!Kategorie_Temp.bHotlineV4Aktiv && Kategorie_Temp.L_V != null)
                {
                    var VerpflegungsKategorie = Kategorie_Temp.L_V.FirstOrDefault(x => x.VId == VerpflegungId);
                    if (VerpflegungsKategorie != null && VerpflegungsKategorie.bAktiv)
                    {
                        bVerpflegungsKategorie = true;
                    }
                }

                // Die Aktivdaten berücksichtigen
                if (bHotDeal && dHotDeal != 0)
                {
                    // The hot deal is a percentage off. 100 with 10 gives 90.
                    dPreis = Math.Round(dPreis - ((dHotDeal / 100) * dPreis), 2);
                }

                if (bFruehbucher && dFruehbucher != 0)
                {
                    // The reductions compound, each applied to the already reduced price. 90 with
                    // an early-booking value of 5 gives 85.5.
                    dPreis = Math.Round(dPreis - ((dFruehbucher / 100) * dPreis), 2);
                }

                if (bBonus && dBonus != 0)
                {
                    // Bonus mode BetragProTag subtracts a fixed amount per day, and any other mode
                    // subtracts a percentage. This reads BONUS_PREISART from DataRows[0], so it
                    // needs the mapping row.
                    if ((IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumPreisart)Functions.Check_NullValues(DataRows[0]["BONUS_PREISART"], "INT") == IxneDex.BusinessLayer.Admin.Rabatte.Bonus.EnumPreisart.BetragProTag)
                    {
                        dPreis = Math.Round(dPreis - dBonus, 2);
                    }
                    else
                    {
                        dPreis = Math.Round(dPreis - ((dBonus / 100) * dPreis), 2);
                    }
                }

                if (bKurzzeit && dKurzzeit != 0)
                {
                    // The short-stay value is a surcharge added to the price. Its mode is read
                    // from the mapping row's KURZZEIT_PREISART.
                    var enumPreisart = (IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit.EnumPreisart)Functions.Check_NullValues(DataRows[0]["KURZZEIT_PREISART"], "INT");
                    if (enumPreisart == IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.Prozent)
                    {
                        dPreis = Math.Round(dPreis + ((dKurzzeit / 100) * dPreis), 2);
                    }
                    else if (enumPreisart == IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.ProzentProPerson)
                    {
                        // Per-person percentage multiplies the percentage amount by occupancy. 100
                        // with 10 for 2 persons gives 100 + 10 × 2 = 120.
                        dPreis = Math.Round(dPreis + (((dKurzzeit / 100) * dPreis) * iBelegung), 2);
                    }
                    else if (enumPreisart == IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kurzzeit.EnumPreisart.BetragProPerson)
                    {
                        dPreis = Math.Round(dPreis + (dKurzzeit * iBelegung), 2);
                    }
                    else
                    {
                        dPreis = Math.Round(dPreis + dKurzzeit, 2);
                    }
                }

                if (!bVerpflegungsKategorie)
                {
                    // The meal surcharge is added unless the category already covers this meal
                    // (bVerpflegungsKategorie). This step is not rounded.
                    dPreis = dPreis + (dVerpflegung * iBelegung);
                }

                // Senden  -------------
                var dPreisGesamt = dPreis;
                // A price that ends at zero or below is replaced with 999, and the extra services
                // are then skipped for that amount.
                if (dPreisGesamt <= 0)
                {
                    dPreisGesamt = 999;
                }
                else
                {
                    // Extraleistungspreis aufschlagen
                    if (List_Extraleistung != null)
                    {
                        // Every extra service of the hotel is checked for this day and added when
                        // active with a non-zero price.
                        for (int i = 0; i < List_Extraleistung.Count; i++)
                        {
                            // Both values are reset for each service, so a previous service's
                            // price or flag never carries into the next check.
                            bExtraleistung = false;
                            dExtraleistung = 0;

                            // Passing the service id and null meal data makes Get_Data take only
                            // its extra-service branch, so the discount flags and amounts are not
                            // recomputed.
                            Get_Data(ref bHotDeal, ref bFruehbucher, ref bBonus, ref bKurzzeit, ref bVerpflegung, ref bExtraleistung, ref dHotDeal, ref dFruehbucher, ref dBonus, ref dKurzzeit,
                                     ref dVerpflegung, ref dExtraleistung, DateTime_Temp, null, null, null, null, null, DataTable_Extraleistung, DataTable_ExtraleistungAktiv, 
                                     null, null, null, List_Extraleistung[i].Id, null, iBelegung);

                            if (bExtraleistung && dExtraleistung != 0)
                            {
                                dPreisGesamt = dPreisGesamt + dExtraleistung;
                            }
                        }
                    }
                }

                // Erstmal nur fuer Rates --------
                var BaseByGuestAmt = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt()
                {
                    AmountAfterTax = dPreisGesamt.ToString("F").Replace(",", "."),
                    NumberOfGuests = iBelegung.ToString(),
                    CurrencyCode = sWaehrung
                };

                // The amount uses fixed-point F formatting with any comma replaced by a dot,
                // because F follows the current culture's decimal separator. In a comma culture,
                // 88,55 becomes 88.55.
                List_Belegungen.Add(BaseByGuestAmt);
            }
            catch (Exception Exception)
            {
            }
        }

        /// <summary>
        /// Single-day builder used by Send_PreiseAenderung. For the given date and occupancy it
        /// appends one RateAmountMessage with a single amount to the caller's Preise_Temp, without
        /// sending anything. Errors are logged and mailed, and the day is then missing from the
        /// request.
        /// </summary>
        private void Create_Rate(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, string sWaehrung, Google Google_Temp, List<ExtraleistungDaten> List_Extraleistung, Kategorie Kategorie_Temp,
                                 DateTime DateTime_Datum, double dPreis, int iBelegung, Guid VerpflegungId, Guid KurzzeitId, Guid HotDealId, Guid FruehbucherId, Guid BonusId,
                                 DataTable DataTable_Kurzzeit, DataTable DataTable_Fruehbucher, DataTable DataTable_Bonus, DataTable DataTable_HotDeal,
                                 DataTable DataTable_Extraleistung, DataTable DataTable_ExtraleistungAktiv,
                                 DataTable DataTable_Verpflegung, DataTable DataTable_VerpflegungAktiv, DataTable DataTable_VerpflegungPreise, DataTable DataTable_Mappings)
        {
            var Functions = new Functions();

            try
            {
                DataRow[] DataRows = null;

                // The plan code comes from the same lookup as in the full-range builder, so both
                // paths write the same RatePlanCode for a plan.
                var sMapping = Get_MappingRate(Google_Temp, VerpflegungId, HotDealId, FruehbucherId, BonusId, KurzzeitId);

                // Unlike the full-range path, this check gets the meal tables, the meal id and the
                // real occupancy, so an inactive meal surcharge on this day blocks the message.
                var bSend = Check_SendRateDate(DataRows, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DataTable_Verpflegung, DataTable_VerpflegungAktiv,
                                               DataTable_VerpflegungPreise, DateTime_Datum, VerpflegungId, iBelegung, HotDealId, FruehbucherId, BonusId, KurzzeitId);

                if (bSend)
                {
                    // The message covers exactly one day, with Start equal to End. No merging with
                    // neighbouring days happens on this path.
                    var RateAmountMessage = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
                    {
                        StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
                        {
                            Start = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                            End = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                            InvTypeCode = Kategorie_Temp.Id.ToString(),
                            RatePlanCode = sMapping,
                        }
                    };
                    var Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
                    var Rate_Messages = new List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt>();

                    AddData(ref Rate_Messages, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DataTable_Extraleistung,
                            DataTable_ExtraleistungAktiv, DataTable_Verpflegung, DataTable_VerpflegungAktiv, DataTable_VerpflegungPreise,
                            DataRows, Kategorie_Temp, DateTime_Datum, dPreis, iBelegung, sWaehrung, List_Extraleistung, VerpflegungId);

                    // AddData adds at most one amount here, for iBelegung, starting from the
                    // changed price dPreis instead of a stored day price.
                    Rate_Temp.BaseByGuestAmts.AddRange(Rate_Messages);
                    RateAmountMessage.Rates.Add(Rate_Temp);

                    // The message is appended to the request object shared with
                    // Send_PreiseAenderung. Multiple rows for the same day and plan become
                    // separate messages in one request.
                    Preise_Temp.RateAmountMessages.RateAmountMessage.Add(RateAmountMessage);
                }
            }
            catch (Exception Exception)
            {
                Functions.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                                Exception.Message, Exception.StackTrace);
                Functions.Write_EmailFehler(Google_Temp.sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name,
                                            Exception.Message, Exception.StackTrace);
            }
        }
    }
}
