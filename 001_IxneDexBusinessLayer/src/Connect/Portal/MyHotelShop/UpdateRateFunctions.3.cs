/*
 * Pushes a hotel's per-day restriction changes (closed to departure, closed to arrival and minimum
 * stay) from a change table to a remote rates endpoint as JSON sent with HTTP PUT. Each of the
 * three methods loads the hotel's channel settings and its category list, then walks the DataTable
 * rows in order. Each pending, future-dated row becomes at most one room entry, holding one rate
 * plan per category mapping, and rooms collect in a shared Rootobject batch. A batch is sent when
 * it grows past 300 rooms or when the last row is reached. Failed sends are mailed to support,
 * successful ones are recorded through Update_AenderungenSchnittstelle, and any exception ends the
 * run and is logged and emailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Collections.Specialized;

using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    using IxneDex = global::IxneDex;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public partial class UpdateRateFunctions
    {
        /// <summary>
        /// Sends closed-to-departure flags. Each row's WERT_NEU is turned into 0 or 1 and written
        /// into the ctd field of every rate plan mapped to the row's category.
        /// </summary>
        public void Send_AbreisetagAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created outside the try so the catch block can still use it to log and mail an
            // exception.
            Functions Functions_Temp = new Functions();

            try
            {
                MyhotelshopFunctions MyhotelshopFunctions_Temp = new MyhotelshopFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();

                // The settings object supplies the activation flag, the remote property id, the
                // standard rate code and the category mappings in L_K, which are used below.
                Myhotelshop Myhotelshop_Temp = MyhotelshopFunctions_Temp.Get_Myhotelshop(sHotelId, "Connect");
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                int iVorausbuchungsfrist = Get_Vorausbuchungsfrist(sHotelId);

                // One batch object is reused for all rows. It is replaced with a fresh instance
                // after every send.
                UpdateRate.Rootobject Request = new UpdateRate.Rootobject();
                // Nothing is sent, and no row is marked, unless the hotel id passes Check_HotelId,
                // the channel is active, and both the remote property id and the standard rate
                // code are filled.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Myhotelshop_Temp.bAktiv == true && string.IsNullOrWhiteSpace(Myhotelshop_Temp.sMyHotelShopId) == false && string.IsNullOrWhiteSpace(Myhotelshop_Temp.sRateCodeStandard)==false)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows whose MYHOTELSHOP column is true are skipped. A DBNull in this
                        // column makes Convert.ToBoolean throw, which ends the whole run in the
                        // catch block.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["MYHOTELSHOP"]) == false)
                        {
                            // The KATEGORIE_ID value is cast to Guid and matched against the
                            // hotel's categories. Rows with no matching category add nothing to
                            // the batch.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                UpdateRate.Room Room_Temp = new UpdateRate.Room();

                                int iDepartureRestriction = 0;
                                int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                // The date is rebuilt from the year and the day-of-year: JAHR plus
                                // 1 January plus (TAG − 1) days, so TAG 1 gives 1 January and TAG
                                // 32 gives 1 February.
                                DateTime dtDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                // WERT_NEU is read as a boolean, passed as text through
                                // Get_Boolean and converted to an integer, which becomes the ctd
                                // value of every plan built for this row.
                                iDepartureRestriction = Convert.ToInt32(Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString()));


                                // Days before today's server-local date are dropped, so only
                                // current and future days are sent.
                                if (dtDatum.Date >= DateTime.Now.Date)
                                {
                                    // The base mapping is the entry for this category whose five
                                    // link ids (VId, HdId, FId, BId, KzId) are all empty. Its
                                    // sMapSys is used as the remote room id for every plan in this
                                    // row.
                                    Mapping Mapping_Temp = Myhotelshop_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty);

                                    // Every mapping of the category, the base one included, yields
                                    // one candidate rate plan.
                                    List<Mapping> List_Mapping = Myhotelshop_Temp.L_K.FindAll(o => o.KId == Kategorie_Temp.Id);
                                    if (List_Mapping != null)
                                    {
                                        for (int iMapping = 0; iMapping < List_Mapping.Count; iMapping++)
                                        {
                                            // A linked mapping sends its own sMapSys as the rate
                                            // plan id. The base mapping instead sends the hotel's
                                            // standard rate code.
                                            string sRateCode = List_Mapping[iMapping].sMapSys;
                                            if (List_Mapping[iMapping].VId == Guid.Empty && List_Mapping[iMapping].HdId == Guid.Empty && List_Mapping[iMapping].FId == Guid.Empty && List_Mapping[iMapping].BId == Guid.Empty && List_Mapping[iMapping].KzId == Guid.Empty)
                                            {
                                                sRateCode = Myhotelshop_Temp.sRateCodeStandard;
                                            }

                                            // A plan is added only when both the room id and the
                                            // rate code are non-blank and pass Check_Integer. For
                                            // example, room "12" with rate code "A1" would be
                                            // skipped.
                                            if (string.IsNullOrWhiteSpace(Mapping_Temp.sMapSys) == false && Functions_Temp.Check_Integer(Mapping_Temp.sMapSys)
                                                && string.IsNullOrWhiteSpace(sRateCode) == false && Functions_Temp.Check_Integer(sRateCode))
                                            {
                                                // Set again for each mapping, but always to the same
                                                // base-mapping value, so the room keeps a single id.
                                                Room_Temp.room_id = Convert.ToInt32(Mapping_Temp.sMapSys);
                                                // The same date is used as both start and end, so
                                                // each plan covers exactly one day.
                                                Room_Temp.rate_plans.Add(new UpdateRate.Rate_Plans { rate_plan_id = Convert.ToInt32(sRateCode), from_date = Functions_Temp.Get_XmlDatum(dtDatum), to_date = Functions_Temp.Get_XmlDatum(dtDatum), ctd = iDepartureRestriction });
                                            }
                                        }
                                    }
                                    // A room whose mappings all failed the integer check is not
                                    // added, so rooms without plans never reach the request.
                                    if (Room_Temp.rate_plans.Count > 0)
                                    {
                                        Request.rooms.Add(Room_Temp);
                                    }
                                }
                            }
                        }

                        // Runs after every row, even a skipped one. A batch is sent once it
                        // reaches 301 rooms (each row adds at most one room), and whatever remains
                        // is sent at the last row. An empty table sends nothing.
                        if (Request.rooms.Count > 300 || (Request.rooms.Count > 0 && i == DataTable_Temp.Rows.Count - 1))
                        {
                            // The JSON body is logged before the PUT and the raw result after it,
                            // so every exchange has a request/response pair in the webservice log.
                            string sContent = Functions_Temp.Get_Json(Request);
                            NameValueCollection AdditionalHeaders = new NameValueCollection();
                            AdditionalHeaders.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");

                            Functions_Temp.Write_ProtokollWebservice("Connect", sContent, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Request", sHotelId, "MyHotelShop", null, null);
                            // The remote property id goes into the path, and the serialized batch
                            // is the body of a PUT with a JSON content type.
                            string sResult = Functions_Temp.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates", sContent, "", "", "application/json", false, AdditionalHeaders, "PUT", "application/json", null, false, "");
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResult, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Response", sHotelId, "MyHotelShop", null, null);

                            // Reset before the result is checked, so a failed batch is not kept.
                            // Its content reaches support only through the email below.
                            Request = new UpdateRate.Rootobject();

                            // Only the exact string "true" counts as success. Any other return
                            // text, including an error message, is treated as a failure.
                            if (sResult != "true")
                            {
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sContent, sResult,"MyHotelShop","");
                            }
                            else
                            {
                                // On success, the whole table and the NUMMER of the row where the
                                // batch was sent are passed to Update_AenderungenSchnittstelle
                                // with the MYHOTELSHOP column name.
                                Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "MYHOTELSHOP", Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Rows already sent in earlier batches stay sent. Rows after the failure point are
                // not processed in this call.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Same flow as the departure method, but each row's flag is written into the cta field of
        /// the rate plans, for arrival restrictions.
        /// </summary>
        public void Send_AnreisetagAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                MyhotelshopFunctions MyhotelshopFunctions_Temp = new MyhotelshopFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();

                Myhotelshop Myhotelshop_Temp = MyhotelshopFunctions_Temp.Get_Myhotelshop(sHotelId, "Connect");
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                int iVorausbuchungsfrist = Get_Vorausbuchungsfrist(sHotelId);

                UpdateRate.Rootobject Request = new UpdateRate.Rootobject();
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Myhotelshop_Temp.bAktiv == true && string.IsNullOrWhiteSpace(Myhotelshop_Temp.sMyHotelShopId) == false && string.IsNullOrWhiteSpace(Myhotelshop_Temp.sRateCodeStandard) == false)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["MYHOTELSHOP"]) == false)
                        {
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                UpdateRate.Room Room_Temp = new UpdateRate.Room();

                                int iArrivalRestriction = 0;
                                int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                DateTime dtDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                // The flag is 1 or 0 from the boolean in WERT_NEU, converted the
                                // same way as in the departure method.
                                iArrivalRestriction = Convert.ToInt32(Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString()));

                                if (dtDatum.Date >= DateTime.Now.Date)
                                {
                                    Mapping Mapping_Temp = Myhotelshop_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty);

                                    List<Mapping> List_Mapping = Myhotelshop_Temp.L_K.FindAll(o => o.KId == Kategorie_Temp.Id);
                                    if (List_Mapping != null)
                                    {
                                        for (int iMapping = 0; iMapping < List_Mapping.Count; iMapping++)
                                        {
                                            string sRateCode = List_Mapping[iMapping].sMapSys;
                                            if (List_Mapping[iMapping].VId == Guid.Empty && List_Mapping[iMapping].HdId == Guid.Empty && List_Mapping[iMapping].FId == Guid.Empty && List_Mapping[iMapping].BId == Guid.Empty && List_Mapping[iMapping].KzId == Guid.Empty)
                                            {
                                                sRateCode = Myhotelshop_Temp.sRateCodeStandard;
                                            }

                                            if (string.IsNullOrWhiteSpace(Mapping_Temp.sMapSys) == false && Functions_Temp.Check_Integer(Mapping_Temp.sMapSys)
                                                && string.IsNullOrWhiteSpace(sRateCode) == false && Functions_Temp.Check_Integer(sRateCode))
                                            {
                                                Room_Temp.room_id = Convert.ToInt32(Mapping_Temp.sMapSys);
                                                // Only cta is set on these plans. Base mappings
                                                // still use the standard rate code, and linked
                                                // mappings use their own sMapSys.
                                                Room_Temp.rate_plans.Add(new UpdateRate.Rate_Plans { rate_plan_id = Convert.ToInt32(sRateCode), from_date = Functions_Temp.Get_XmlDatum(dtDatum), to_date = Functions_Temp.Get_XmlDatum(dtDatum), cta = iArrivalRestriction });
                                            }
                                        }
                                    }
                                    if (Room_Temp.rate_plans.Count > 0)
                                    {
                                        Request.rooms.Add(Room_Temp);
                                    }
                                }
                            }
                        }

                        // Same batching rule as the other methods: send at more than 300 rooms or
                        // at the last row when anything is pending.
                        if (Request.rooms.Count > 300 || (Request.rooms.Count > 0 && i == DataTable_Temp.Rows.Count - 1))
                        {
                            string sContent = Functions_Temp.Get_Json(Request);
                            NameValueCollection AdditionalHeaders = new NameValueCollection();
                            AdditionalHeaders.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");

                            Functions_Temp.Write_ProtokollWebservice("Connect", sContent, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Request", sHotelId, "MyHotelShop", null, null);
                            string sResult = Functions_Temp.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates", sContent, "", "", "application/json", false, AdditionalHeaders, "PUT", "application/json", null, false, "");
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResult, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Response", sHotelId, "MyHotelShop", null, null);

                            Request = new UpdateRate.Rootobject();

                            if (sResult != "true")
                            {
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sContent, sResult,"MyHotelShop","");
                            }
                            else
                            {
                                // Records success through Update_AenderungenSchnittstelle with the
                                // NUMMER of the row at which the batch was sent.
                                Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "MYHOTELSHOP", Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }

        /// <summary>
        /// Sends minimum-stay values. The row's WERT_NEU is the starting value, which can be raised
        /// by the minimum stays of bonuses and early-booking/last-minute offers linked to the
        /// category's mappings.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();

            try
            {
                MyhotelshopFunctions MyhotelshopFunctions_Temp = new MyhotelshopFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                // Bonus and early-booking/last-minute lists are loaded once per call, so the
                // per-mapping lookups below do not go back to the data source.
                IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinuteFunctions Fruehbucher_LastMinuteFunctions_Temp = new Admin.Rabatte.Fruehbucher_LastMinuteFunctions();

                Admin.Rabatte.BonusFunctions BonusFunctions_Temp = new Admin.Rabatte.BonusFunctions();

                Myhotelshop Myhotelshop_Temp = MyhotelshopFunctions_Temp.Get_Myhotelshop(sHotelId, "Connect");
                List<Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                List<Admin.Rabatte.Bonus> List_Bonus = BonusFunctions_Temp.Get_BonusListe(sHotelId);
                List<IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute> List_FruehbucherLastminute = Fruehbucher_LastMinuteFunctions_Temp.Get_FruehbucherLastminuteListe(sHotelId);

                // Only bonuses with a blank sBuchungscode are kept. A mapping linked to a bonus
                // that has a booking code finds no match, and that bonus's minimum stay is
                // ignored.
                List_Bonus = List_Bonus.Where(o => string.IsNullOrWhiteSpace(o.sBuchungscode) == true).ToList();
                // Each list entry is replaced by the object Get_FruehbucherLastminute returns for
                // its Id. The iMindestaufenthalt read below comes from these reloaded objects.
                for (int i = 0; i < List_FruehbucherLastminute.Count; i++)
                {
                    List_FruehbucherLastminute[i] = Fruehbucher_LastMinuteFunctions_Temp.Get_FruehbucherLastminute(List_FruehbucherLastminute[i].Id, "Connect", sHotelId);
                }
                int iVorausbuchungsfrist = Get_Vorausbuchungsfrist(sHotelId);

                UpdateRate.Rootobject Request = new UpdateRate.Rootobject();
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Myhotelshop_Temp.bAktiv == true && string.IsNullOrWhiteSpace(Myhotelshop_Temp.sMyHotelShopId) == false && string.IsNullOrWhiteSpace(Myhotelshop_Temp.sRateCodeStandard) == false)
                {
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["MYHOTELSHOP"]) == false)
                        {
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                UpdateRate.Room Room_Temp = new UpdateRate.Room();

                                int iMinStay = 0;
                                int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                DateTime dtDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                // WERT_NEU is read as a string because it holds a number of nights
                                // here, not a flag.
                                string sValue = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString();



                                if (dtDatum.Date >= DateTime.Now.Date)
                                {
                                    // Rows whose value is not an integer add no room at all, but
                                    // the batch-send check below still runs for them.
                                    bool bIntegerValue = Functions_Temp.Check_Integer(sValue);
                                    if (bIntegerValue == true)
                                    {
                                        iMinStay = Convert.ToInt32(sValue);
                                        // Zero or negative values are raised to 1, so a value of
                                        // "0" is sent as a one-night minimum.
                                        if (iMinStay <= 0)
                                        {
                                            iMinStay = 1;
                                        }

                                        // As in the other methods, the base mapping supplies the
                                        // room id for every plan in this row.
                                        Mapping Mapping_Temp = Myhotelshop_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id && o.VId == Guid.Empty && o.HdId == Guid.Empty && o.FId == Guid.Empty && o.BId == Guid.Empty && o.KzId == Guid.Empty);

                                        List<Mapping> List_Mapping = Myhotelshop_Temp.L_K.FindAll(o => o.KId == Kategorie_Temp.Id);
                                        if (List_Mapping != null)
                                        {
                                            // iMinStay is not reset between mappings, so a value
                                            // raised by one mapping carries over to every later
                                            // mapping in the list. With WERT_NEU "2", a base
                                            // mapping followed by a bonus mapping with minimum 5
                                            // sends 2 and then 5, and any mapping after that also
                                            // sends at least 5.
                                            for (int iMapping = 0; iMapping < List_Mapping.Count; iMapping++)
                                            {
                                                // If the mapping is linked to a bonus, that bonus's
                                                // minimum stay replaces the current value when it is
                                                // larger.
                                                if (List_Mapping[iMapping].BId != Guid.Empty)
                                                {
                                                    IxneDex.BusinessLayer.Admin.Rabatte.Bonus Bonus_Temp = List_Bonus.FirstOrDefault(o => o.Id == List_Mapping[iMapping].BId);
                                                    if (Bonus_Temp != null)
                                                    {
                                                        if (Bonus_Temp.iMinAufenthalt > iMinStay)
                                                        {
                                                            iMinStay = Bonus_Temp.iMinAufenthalt;
                                                        }
                                                    }
                                                }

                                                // If the mapping is linked to an
                                                // early-booking/last-minute offer, its
                                                // iMindestaufenthalt replaces the current value when
                                                // it is larger. A mapping linked to both a bonus and
                                                // an offer gets the larger of the two.
                                                if (List_Mapping[iMapping].FId != Guid.Empty)
                                                {
                                                    IxneDex.BusinessLayer.Admin.Rabatte.Fruehbucher_LastMinute Fruehbucher_LastMinute_Temp = List_FruehbucherLastminute.FirstOrDefault(o => o.Id == List_Mapping[iMapping].FId);
                                                    if (Fruehbucher_LastMinute_Temp != null)
                                                    {
                                                        if (Fruehbucher_LastMinute_Temp.iMindestaufenthalt > iMinStay)
                                                        {
                                                            iMinStay = Fruehbucher_LastMinute_Temp.iMindestaufenthalt;
                                                        }
                                                    }
                                                }

                                                // Rate codes are chosen as in the other methods: the
                                                // standard code for the base mapping, the mapping's
                                                // own sMapSys otherwise.
                                                string sRateCode = List_Mapping[iMapping].sMapSys;
                                                if (List_Mapping[iMapping].VId == Guid.Empty && List_Mapping[iMapping].HdId == Guid.Empty && List_Mapping[iMapping].FId == Guid.Empty && List_Mapping[iMapping].BId == Guid.Empty && List_Mapping[iMapping].KzId == Guid.Empty)
                                                {
                                                    sRateCode = Myhotelshop_Temp.sRateCodeStandard;
                                                }

                                                if (string.IsNullOrWhiteSpace(Mapping_Temp.sMapSys) == false && Functions_Temp.Check_Integer(Mapping_Temp.sMapSys)
                                                    && string.IsNullOrWhiteSpace(sRateCode) == false && Functions_Temp.Check_Integer(sRateCode))
                                                {
                                                    Room_Temp.room_id = Convert.ToInt32(Mapping_Temp.sMapSys);
                                                    // Only min_stay is set on these plans, with the
                                                    // value that holds after this mapping's bonus and
                                                    // offer checks.
                                                    Room_Temp.rate_plans.Add(new UpdateRate.Rate_Plans { rate_plan_id = Convert.ToInt32(sRateCode), from_date = Functions_Temp.Get_XmlDatum(dtDatum), to_date = Functions_Temp.Get_XmlDatum(dtDatum), min_stay = iMinStay });
                                                }
                                            }
                                        }
                                        if (Room_Temp.rate_plans.Count > 0)
                                        {
                                            Request.rooms.Add(Room_Temp);
                                        }
                                    }
                                }
                            }
                        }

                        // Same batching rule: send at more than 300 rooms, or at the last row when
                        // rooms are pending.
                        if (Request.rooms.Count > 300 || (Request.rooms.Count > 0 && i == DataTable_Temp.Rows.Count - 1))
                        {
                            string sContent = Functions_Temp.Get_Json(Request);
                            NameValueCollection AdditionalHeaders = new NameValueCollection();
                            AdditionalHeaders.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");

                            Functions_Temp.Write_ProtokollWebservice("Connect", sContent, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Request", sHotelId, "MyHotelShop", null, null);
                            string sResult = Functions_Temp.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates", sContent, "", "", "application/json", false, AdditionalHeaders, "PUT", "application/json", null, false, "");
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResult, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Response", sHotelId, "MyHotelShop", null, null);

                            Request = new UpdateRate.Rootobject();

                            if (sResult != "true")
                            {
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sContent, sResult,"MyHotelShop","");
                            }
                            else
                            {
                                // Records success through Update_AenderungenSchnittstelle with the
                                // NUMMER of the row where this batch was sent.
                                Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "MYHOTELSHOP", Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                            }
                        }
                    }
                }
            }
            catch (Exception Exception_Temp)
            {
                // Logs and mails the exception with the runtime type and method name, just like
                // the other two methods.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
            }
        }
    }
}
