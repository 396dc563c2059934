/*
 * Pushes room inventory counts to an external inventory endpoint as JSON over HTTP PUT: a full
 * three-year resend, and a per-day resend driven by a table of changed values. For each room
 * category both paths take the stored count for a day and subtract the hotel's own held-back
 * amount and each still-valid quota's allotment for that day, clamping at zero. A category is sent
 * only when its mapping yields an integer room id. Each request and response is written to the
 * webservice protocol, and non-"true" responses trigger a support email. UpdateRate holds the JSON
 * shape of a rate update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using System.Collections.Specialized;
using System.Linq;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using Newtonsoft.Json;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    /// <summary>
    /// Builds and sends inventory update payloads; it holds no state, so each public method loads
    /// everything it needs on every call.
    /// </summary>
    public class UpdateInventoryFunctions
    {
        public UpdateInventoryFunctions()
        {
        }

        /// <summary>
        /// Full resend for one hotel, from today through the end of the year two years ahead, with
        /// one PUT per mapped category and year. Within a year, consecutive days with the same
        /// count are merged into one date range, so the payload has one room entry per change of
        /// value rather than one per day. Any exception is logged and emailed and is not rethrown,
        /// so the caller gets no failure signal.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser, string sPfad)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                MyhotelshopFunctions MyhotelshopFunctions_Temp = new MyhotelshopFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                Myhotelshop Myhotelshop_Temp;
                List<KontingentDaten> List_Kontingente;
                MappingFunctions MappingFunctions_Temp;
                List<Mapping> List_Mapping;

                Myhotelshop_Temp = MyhotelshopFunctions_Temp.Get_Myhotelshop(sHotelId, "Connect");
                List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                MappingFunctions_Temp = new MappingFunctions();
                // The mapping list and the two helper calls that follow fill the category and rate
                // mappings onto Myhotelshop_Temp; L_MHS and L_K are reset first so those helpers
                // start from empty lists.
                List_Mapping = MappingFunctions_Temp.Get_MappingListe(Myhotelshop_Temp.sHotelId, "MYHOTELSHOP", Myhotelshop_Temp.Id.ToString());
                Myhotelshop_Temp.L_MHS = new List<Mapping>();
                Myhotelshop_Temp.L_K = new List<Mapping>();
                Myhotelshop_Temp = Functions_Temp.Get_MappingKategorie(Myhotelshop_Temp, List_Mapping, MappingFunctions_Temp, Myhotelshop_Temp.sHotelId, sUser, "MYHOTELSHOP");
                Myhotelshop_Temp = Functions_Temp.Get_MappingRatenMyhotelshop(Myhotelshop_Temp, List_Mapping, MappingFunctions_Temp, Myhotelshop_Temp.sHotelId, sUser, "MYHOTELSHOP", false);
                // Keeps only quotas that are active and whose expiry date is today or later; each
                // RemoveAt is followed by a decrement so the element that shifted into the freed
                // index is checked next. An unparsable sVerfallsdatum throws and ends the whole
                // run through the catch.
                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    if (List_Kontingente[iKontingent].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent = iKontingent - 1;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent = iKontingent - 1;
                    }
                }
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    if (Myhotelshop_Temp.bAktiv)
                    {
                        CreatePropertyFunctions CreatePropertyFunctions_Temp = new CreatePropertyFunctions();
                        CreateRoomTypeFunctions CreateRoomTypeFunctions_Temp = new CreateRoomTypeFunctions();
                        CreateRatePlanFunctions CreateRatePlanFunctions_Temp = new CreateRatePlanFunctions();

                        // If the property mapping check fails the method returns and nothing is
                        // sent; the results of the room type and rate plan checks are not checked.
                        if (!CreatePropertyFunctions_Temp.Check_Mapping(ref Myhotelshop_Temp, sUser))
                        {
                            return;
                        }
                        CreateRoomTypeFunctions_Temp.Check_Mapping(ref Myhotelshop_Temp, sUser, sPfad);
                        CreateRatePlanFunctions_Temp.Check_Mapping(ref Myhotelshop_Temp, sUser);
                    }
                    // bAktiv is read again because the Check_Mapping calls receive the object by
                    // ref and may change or replace it.
                    if (Myhotelshop_Temp.bAktiv)
                    {
                        int iJahr;
                        DateTime DateTime_Temp;
                        List<Admin.Konfiguration.Kategorie> List_Kategorie;
                        Preisliste Preisliste_Temp;
                        List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe;
                        // Covers three calendar years. The current year starts at the current
                        // moment, and later years start on January 1.
                        for (iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                        {
                            DateTime_Temp = DateTime.Now;
                            if (iJahr != DateTime.Now.Year)
                            {
                                DateTime_Temp = new DateTime(iJahr, 1, 1);
                            }

                            // Categories and the price list are reloaded for every year; the price
                            // list carries the per-day stored counts in L_P[].L_V.
                            List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                            Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                            // Availability is loaded for every remaining quota and every month of
                            // the year, 12 lookups per quota. It is then searched by quota id and
                            // month in the day loop.
                            List_KontingentVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();
                            for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                            {
                                for (int iMonat = 1; iMonat <= 12; iMonat++)
                                {
                                    List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, iJahr, iMonat));
                                }
                            }

                            int iKategorie = 0;
                            while (iKategorie < List_Kategorie.Count)
                            {
                                // Own held-back units for this category from the settings object;
                                // 0 when no entry exists.
                                int iEigeneVerfuegbarkeit = 0;
                                if (Myhotelshop_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = Myhotelshop_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iEigeneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }


                                string sMappingId_Hotel;
                                sMappingId_Hotel = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id, List_Kategorie[iKategorie].sMapping, "MYHOTELSHOP", "KATEGORIE_ID", Myhotelshop_Temp.Id.ToString());
                                // Categories are sent only when the mapping result differs from
                                // the category's own sMapping and is an integer, because it
                                // becomes room_id through Convert.ToInt32.
                                if (sMappingId_Hotel != List_Kategorie[iKategorie].sMapping && Functions_Temp.Check_Integer(sMappingId_Hotel))
                                {
                                    UpdateInventory.Rootobject Object = new UpdateInventory.Rootobject();

                                    // Categories with no price entry or no per-day list produce no
                                    // rooms, so the Count check at 193 skips the request.
                                    Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                    if (Preise_Temp != null && Preise_Temp.L_V != null)
                                    {
                                        DateTime DateTime_Start = DateTime_Temp;
                                        int iAnz = 0;
                                        // Walks each day from the start date to December 31 of
                                        // iJahr. iAnz is the value of the current run and
                                        // DateTime_Start is where that run began. Days with no
                                        // stored entry are skipped and do not end a run.
                                        for (DateTime DateTime_Datum = DateTime_Temp.Date; DateTime_Datum <= new DateTime(iJahr, 12, 31).Date; DateTime_Datum = DateTime_Datum.AddDays(1))
                                        {
                                            Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                            if (Verfuegbarkeit_Temp != null)
                                            {
                                                // Example: a stored count of 10 with 2 held back
                                                // gives 8. A quota holding 3 on that day then leaves
                                                // 5.
                                                int iNeu = Verfuegbarkeit_Temp.iAnz - iEigeneVerfuegbarkeit;
                                                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                                {
                                                    // A quota is deducted only on days up to and
                                                    // including its expiry date.
                                                    if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                                    {
                                                        KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                                        if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                                        {
                                                            Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                                            if (Kategorie_Temp != null && Kategorie_Temp.L_V != null)
                                                            {
                                                                Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit KontingentVerfuegbarkeit_Temp = Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                                if (KontingentVerfuegbarkeit_Temp != null)
                                                                {
                                                                    iNeu = iNeu - KontingentVerfuegbarkeit_Temp.iAnz;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Deductions can exceed the stored count, so the
                                                // value is clamped so that no negative unit count is
                                                // sent.
                                                if (iNeu < 0)
                                                {
                                                    iNeu = 0;
                                                }

                                                // On the start day the run value is seeded from that
                                                // day, so no range is emitted for it.
                                                if (DateTime_Datum.Date == DateTime_Temp.Date)
                                                {
                                                    iAnz = iNeu;
                                                }
                                                // A change in value closes the previous run, ending
                                                // the day before the current entry. Example: 5 on
                                                // days 1 to 3 and 4 on day 4 emits 5 for days 1 to 3
                                                // and starts a new run at day 4 with 4.
                                                if (iAnz != iNeu)
                                                {
                                                    Object.rooms.Add(new UpdateInventory.Room
                                                    {
                                                        room_id = Convert.ToInt32(sMappingId_Hotel),
                                                        units_to_sell = iAnz,
                                                        units_sold = 0,
                                                        from_date = Functions_Temp.Get_XmlDatum(DateTime_Start),
                                                        to_date = Functions_Temp.Get_XmlDatum(Verfuegbarkeit_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0))),
                                                        status = 1
                                                    });
                                                    // The new run begins at the day whose value
                                                    // differed.
                                                    DateTime_Start = DateTime_Datum;
                                                    iAnz = iNeu;
                                                }
                                                // On December 31 the open run is closed, ending on
                                                // that day, and sent. The range is emitted only if
                                                // that date has a stored entry.
                                                if (DateTime_Datum.Date == new DateTime(iJahr, 12, 31).Date)
                                                {
                                                    Object.rooms.Add(new UpdateInventory.Room
                                                    {
                                                        room_id = Convert.ToInt32(sMappingId_Hotel),
                                                        units_to_sell = iAnz,
                                                        units_sold = 0,
                                                        from_date = Functions_Temp.Get_XmlDatum(DateTime_Start),
                                                        to_date = Functions_Temp.Get_XmlDatum(Verfuegbarkeit_Temp.Datum),
                                                        status = 1
                                                    });
                                                    DateTime_Start = DateTime_Datum;
                                                    iAnz = iNeu;
                                                }
                                            }
                                        }
                                    }

                                    if (Object.rooms.Count > 0)
                                    {
                                        // Serializes the payload, logs the request, sends a PUT
                                        // with JSON content, and logs the response. Any response
                                        // other than the exact string "true" is reported by email,
                                        // and the loop continues with the next category.
                                        string sJson = Functions_Temp.Get_Json(Object);
                                        NameValueCollection Header = new NameValueCollection();
                                        Header.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sJson, "UpdateInventory", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/inventory Request", sHotelId, "MyHotelShop");
                                        string sResult = Functions_Temp.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/inventory", sJson, "", "", "application/json", false, Header, "PUT", "application/json", null, false, "");
                                        Functions_Temp.Write_ProtokollWebservice("Connect", sResult, "UpdateInventory", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/inventory Response", sHotelId, "MyHotelShop");
                                        if (sResult != "true")
                                        {
                                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sJson, sResult, "MyHotelShop", "");
                                        }
                                    }
                                }

                                iKategorie = iKategorie + 1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and emails the exception. Work already sent for earlier categories or years
                // is not undone.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Resends single days listed in a change table. Each row needs MYHOTELSHOP, KATEGORIE_ID,
        /// JAHR, TAG and WERT_NEU columns, and WERT_NEU is the new stored count. Rooms are gathered
        /// into batches and sent. The rows are marked as processed through
        /// Update_AenderungenSchnittstelle only when no batch response failed and no exception
        /// occurred.
        /// </summary>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // Set by any batch whose response is not "true"; it blocks marking the change rows
                // as processed.
                bool bError = false;
                MyhotelshopFunctions MyhotelshopFunctions_Temp = new MyhotelshopFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
                KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                Myhotelshop Myhotelshop_Temp = MyhotelshopFunctions_Temp.Get_Myhotelshop(sHotelId, "Connect");
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Same quota filter as the full resend: only active quotas with an expiry of today
                // or later remain, and the index is decremented after each removal.
                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    if (List_Kontingente[iKontingent].bAktiv == true)
                    {
                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent = iKontingent - 1;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent = iKontingent - 1;
                    }
                }

                // Holds the current batch; it is replaced with an empty object after each send.
                UpdateInventory.Rootobject Object = new UpdateInventory.Rootobject();
                // Requires an accepted hotel id, an active configuration, a property id and a
                // standard rate code. When this is false nothing is sent, but bError stays false,
                // so the rows are still marked at 339.
                if (Functions_Temp.Check_HotelId(sHotelId) && Myhotelshop_Temp.bAktiv && !string.IsNullOrWhiteSpace(Myhotelshop_Temp.sMyHotelShopId) && !string.IsNullOrWhiteSpace(Myhotelshop_Temp.sRateCodeStandard))
                {
                    for (int iZeile = 0; iZeile < DataTable_Temp.Rows.Count; iZeile++)
                    {
                        // Recreated per row, so it only ever holds the month lists fetched for
                        // this row's date.
                        List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<KontingentVerfuegbarkeitListe>();
                        // Only rows whose MYHOTELSHOP flag is false are processed. A DBNull flag
                        // makes Convert.ToBoolean throw, which ends the run through the catch.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[iZeile]["MYHOTELSHOP"]) == false)
                        {
                            // Rows whose category id matches no loaded category are skipped.
                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                int iEigeneVerfuegbarkeit = 0;
                                if (Myhotelshop_Temp.List_Verfuegbarkeiten != null)
                                {
                                    Verfuegbarkeit Verfuegbarkeit_Temp = Myhotelshop_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iEigeneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                string sMappingId_Hotel;
                                sMappingId_Hotel = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "MYHOTELSHOP", "KATEGORIE_ID", Myhotelshop_Temp.Id.ToString());
                                if (sMappingId_Hotel != Kategorie_Temp.sMapping && Functions_Temp.Check_Integer(sMappingId_Hotel))
                                {
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["TAG"], "INT"));
                                    // TAG is a 1-based day of the year, so TAG 32 gives January 1
                                    // plus 31 days, which is February 1 of JAHR.
                                    DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                    int iWert = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iZeile]["WERT_NEU"], "STRING").ToString());
                                    // The held-back own units are subtracted first, then each
                                    // quota's allotment for that date, as in the full resend.
                                    iWert = iWert - iEigeneVerfuegbarkeit;
                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        // Loads this quota's availability for the row's year and
                                        // month before looking it up by quota id and month.
                                        List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));
                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
                                        {
                                            KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
                                            if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                            {
                                                Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie2_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
                                                if (Kategorie2_Temp != null && Kategorie2_Temp.L_V != null)
                                                {
                                                    Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit KontingentVerfuegbarkeit_Temp = Kategorie2_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                                                    if (KontingentVerfuegbarkeit_Temp != null)
                                                    {
                                                        iWert = iWert - KontingentVerfuegbarkeit_Temp.iAnz;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Clamped so that no negative unit count is sent.
                                    if (iWert < 0)
                                    {
                                        iWert = 0;
                                    }
                                    // Dates before today are dropped from the payload, but the row
                                    // still counts as handled when the table is marked.
                                    if (DateTime_Datum.Date >= DateTime.Now.Date)
                                    {
                                        // Each row becomes a single-day range with from_date equal
                                        // to to_date; no merging happens here.
                                        Object.rooms.Add(new UpdateInventory.Room
                                        {
                                            room_id = Convert.ToInt32(sMappingId_Hotel),
                                            units_to_sell = iWert,
                                            units_sold = 0,
                                            from_date = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                            to_date = Functions_Temp.Get_XmlDatum(DateTime_Datum),
                                            status = 1
                                        });
                                    }
                                }
                            }
                        }

                        // A batch is flushed once it holds more than 300 rooms, so at most 301
                        // rooms, or on the last row if it holds any rooms. The check runs after
                        // every row, including skipped ones, so the last row flushes the remainder
                        // even when it added nothing.
                        if (Object.rooms.Count > 300 || (Object.rooms.Count > 0 && iZeile == DataTable_Temp.Rows.Count - 1))
                        {
                            string sJson = Functions_Temp.Get_Json(Object);
                            NameValueCollection Header = new NameValueCollection();
                            Header.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");
                            Functions_Temp.Write_ProtokollWebservice("Connect", sJson, "UpdateInventory", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/inventory Request", sHotelId, "MyHotelShop");
                            string sResult = Functions_Temp.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/inventory", sJson, "", "", "application/json", false, Header, "PUT", "application/json", null, false, "");
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResult, "UpdateInventory", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/inventory Response", sHotelId, "MyHotelShop");
                            // The batch is cleared before the result is checked, so a failed batch
                            // is not retried within this call.
                            Object = new UpdateInventory.Rootobject();
                            if (sResult != "true")
                            {
                                bError = true;
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sJson, sResult, "MyHotelShop", "");
                            }
                        }
                    }
                }
                // Marking rows as processed is skipped after any failed batch, so those rows
                // remain for a later run.
                if (bError == false)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "MYHOTELSHOP", 0);
                }
            }
            catch (Exception ex)
            {
                // On an exception the rows are not marked, since the exception jumps past the
                // marking step.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }

    /// <summary>
    /// Object model for a rate update payload. Property names are lower-case with underscores to
    /// match the JSON field names when serialized.
    /// </summary>
    public class UpdateRate
    {
        /// <summary>
        /// Top-level payload. The constructor creates an empty rooms list so callers can Add
        /// without a null check.
        /// </summary>
        public class Rootobject
        {
            public Rootobject()
            {
                rooms = new List<UpdateRate.Room>();
            }
            public List<UpdateRate.Room> rooms { get; set; }
        }

        /// <summary>
        /// One room by numeric id, with its rate plans; the list starts empty.
        /// </summary>
        public class Room
        {
            public Room()
            {
                rate_plans = new List<Rate_Plans>();
            }
            public int room_id { get; set; }
            public List<Rate_Plans> rate_plans { get; set; }
        }

        /// <summary>
        /// Settings for one rate plan over a from_date to to_date range. Numeric fields are
        /// nullable so a value can be left unset, and rates starts as an empty Rates object.
        /// </summary>
        public class Rate_Plans
        {
            public Rate_Plans()
            {
                rates = new Rates();
            }
            public int rate_plan_id { get; set; }
            public string from_date { get; set; }
            public string to_date { get; set; }
            public int? status { get; set; }
            public int? min_stay { get; set; }
            public int? max_stay { get; set; }
            public int? units_to_sell { get; set; }
            public int? units_sold { get; set; }
            public int? cta { get; set; }
            public int? ctd { get; set; }
            public int? cut_off_days { get; set; }
            public int? last_min_booking_days { get; set; }
            public Rates rates { get; set; }
        }

        /// <summary>
        /// Cancellation settings: a duration, a charge type and a charge value, each of which can
        /// be left without a value.
        /// </summary>
        public class CancellationPolicy
        {
            public int? duration { get; set; }
            public string charge_type { get; set; }
            public int? charge_value { get; set; }
        }

        /// <summary>
        /// Rate amounts in six nullable integer fields, named as they stand.
        /// </summary>
        public class Rates
        {
            public int? a1 { get; set; }
            public int? a2 { get; set; }
            public int? a3 { get; set; }
            public int? a4 { get; set; }
            public int? c1 { get; set; }
            public int? c2 { get; set; }
        }
    }
}
