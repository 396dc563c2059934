/*
 * Keeps a hotel's rate plans on the portal in line with its local offers. Check_Mapping first
 * creates or updates the fixed "Standard" plan. It then creates or updates one plan per entry of
 * Myhotelshop_Temp.L_MHS, and finally closes the rates of entries whose referenced category, board
 * surcharge, hot deal, early-bird/last-minute, bonus or short-stay record can no longer be found.
 * Both create methods build a JSON body, log request and response, and send POST for a new plan or
 * PUT for a known one; after a POST they keep the returned rate_plan_id in memory and in the
 * database. Each method catches and logs its own exceptions instead of throwing.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.Database;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Holds no fields: each method creates its own Functions and SqlFunctions helpers, and all
    /// shared state travels through the Myhotelshop object and Mapping entries passed in.
    /// </summary>
    public class CreateRatePlanFunctions
    {
        public CreateRatePlanFunctions()
        {
        }

        /// <summary>
        /// Order matters: the standard plan comes first, then every L_MHS entry is created or
        /// updated, and only then is the close check run over the same list. An exception inside
        /// the two loops stops the remaining entries and is only written to the error log.
        /// Exceptions inside the create methods are caught there and do not stop the loop.
        /// </summary>
        public void Check_Mapping(ref Myhotelshop Myhotelshop_Temp, string sUser)
        {
            Functions Functions = new Functions();

            try
            {
                // A blank stored standard code leads to a POST of a new plan, otherwise the stored
                // id is updated with PUT.
                if (string.IsNullOrWhiteSpace(Myhotelshop_Temp.sRateCodeStandard) == true)
                {
                    // Create Rate Plan (Standard)
                    Create_RatePlanStandard(ref Myhotelshop_Temp, Myhotelshop_Temp.sHotelId, sUser, false);
                }
                else
                {
                    Create_RatePlanStandard(ref Myhotelshop_Temp, Myhotelshop_Temp.sHotelId, sUser, true);
                }

                KategorieFunctions Kategorie_Functions = new KategorieFunctions();
                HpVpZuschlagDatenFunctions Zuschlag_Datenfunctions = new HpVpZuschlagDatenFunctions();
                HotDealFunctions HotDeal_Functions = new HotDealFunctions();
                Fruehbucher_LastMinuteFunctions Fruehbucher_LastMinuteFunctions = new Fruehbucher_LastMinuteFunctions();
                BonusFunctions Bonus_Functions = new BonusFunctions();
                KurzzeitFunctions Kurzzeit_Functions = new KurzzeitFunctions();

                // Every lookup list is loaded once per call for this hotel and reused for all
                // entries in both loops.
                List<Kurzzeit> Liste_Kurzzeit = Kurzzeit_Functions.Get_KurzzeitListe(Myhotelshop_Temp.sHotelId);
                List<Bonus> Liste_Bonus = Bonus_Functions.Get_BonusListe(Myhotelshop_Temp.sHotelId);
                List<Fruehbucher_LastMinute> Liste_Fruehbucher_Lastminute = Fruehbucher_LastMinuteFunctions.Get_FruehbucherLastminuteListe(Myhotelshop_Temp.sHotelId);
                HotDealListe HotDealListe = HotDeal_Functions.Get_HotDealListe(Myhotelshop_Temp.sHotelId);
                List<HpVpZuschlagDaten> Liste_HpVpZuschlagDaten = Zuschlag_Datenfunctions.Get_HpVpZuschlaege(Myhotelshop_Temp.sHotelId);
                List<Kategorie> Liste_Kategorie = Kategorie_Functions.Get_Kategorieliste(Myhotelshop_Temp.sHotelId, false, "");

                // First pass: for each entry the meal code and hot-deal flag are derived, then the
                // plan is updated by its id when sMapSys is set, or created when it is blank.
                for (int i = 0; i < Myhotelshop_Temp.L_MHS.Count; i++)
                {
                    // The meal code defaults to room only. It changes only when VId points to a
                    // loaded surcharge of one of the four board types, e.g. a Halbpension
                    // surcharge gives "HB"; an unknown VId or any other surcharge type keeps "RO".
                    string sVT = "RO";
                    bool bHD = false;

                    // A linked hot deal makes Create_RatePlan send the plan as non-refundable.
                    if (Myhotelshop_Temp.L_MHS[i].HdId != Guid.Empty)
                    {
                        bHD = true;
                    }

                    if (Myhotelshop_Temp.L_MHS[i].VId != Guid.Empty)
                    {
                        Guid VerpflegungID = Myhotelshop_Temp.L_MHS[i].VId;
                        HpVpZuschlagDaten Zuschlag = Liste_HpVpZuschlagDaten.FirstOrDefault(o => o.Id == VerpflegungID);

                        if (Zuschlag != null)
                        {
                            switch (Zuschlag.enumZuschlagTyp)
                            {
                                case EnumZuschlagTyp.Fruehstueck:
                                    {
                                        sVT = "BB";
                                        break;
                                    }
                                case EnumZuschlagTyp.Halbpension:
                                    {
                                        sVT = "HB";
                                        break;
                                    }
                                case EnumZuschlagTyp.Vollpension:
                                    {
                                        sVT = "FB";
                                        break;
                                    }
                                case EnumZuschlagTyp.AllInclusive:
                                    {
                                        sVT = "AI";
                                        break;
                                    }
                            }
                        }
                    }

                    // Create oder Updaten RatePlan
                    if (string.IsNullOrWhiteSpace(Myhotelshop_Temp.L_MHS[i].sMapSys) == false)
                    {
                        // Update Rate Plan
                        Create_RatePlan(Myhotelshop_Temp.sHotelId, sUser, true, Myhotelshop_Temp.L_MHS[i], sVT, ref Myhotelshop_Temp, bHD);
                    }
                    else
                    {
                        // Create Rate Plan
                        Create_RatePlan(Myhotelshop_Temp.sHotelId, sUser, false, Myhotelshop_Temp.L_MHS[i], sVT, ref Myhotelshop_Temp, bHD);
                    }
                }

                // Prüfung ob RatePlan gelöscht werden muss
                for (int i = 0; i < Myhotelshop_Temp.L_MHS.Count; i++)
                {
                    // The flag stays true only while every non-empty reference of the entry is
                    // found in the loaded lists. The first missing reference sets it false and
                    // skips the later checks, and a false flag is what leads to closing the plan.
                    // An entry whose ids are all empty keeps true and is never closed.
                    bool bLoeschen = true;

                    if (Myhotelshop_Temp.L_MHS[i].KId != Guid.Empty)
                    {
                        Guid KategorieId = Myhotelshop_Temp.L_MHS[i].KId;
                        Kategorie ListKategorie = Liste_Kategorie.FirstOrDefault(o => o.Id == KategorieId);

                        if (ListKategorie == null)
                        {
                            bLoeschen = false;
                        }
                    }

                    if (Myhotelshop_Temp.L_MHS[i].VId != Guid.Empty & bLoeschen == true)
                    {
                        Guid VerpflegungID = Myhotelshop_Temp.L_MHS[i].VId;
                        HpVpZuschlagDaten Zuschlag = Liste_HpVpZuschlagDaten.FirstOrDefault(o => o.Id == VerpflegungID);

                        if (Zuschlag == null)
                        {
                            bLoeschen = false;
                        }
                    }

                    if (Myhotelshop_Temp.L_MHS[i].HdId != Guid.Empty & bLoeschen == true)
                    {
                        // A missing hot-deal list counts the same as a hot deal that is not found.
                        if (HotDealListe.List_HotDeal != null)
                        {
                            Guid HotDealID = Myhotelshop_Temp.L_MHS[i].HdId;
                            HotDeal ListHotDeal = HotDealListe.List_HotDeal.FirstOrDefault(o => o.Id == HotDealID);

                            if (ListHotDeal == null)
                            {
                                bLoeschen = false;
                            }
                        }
                        else
                        {
                            bLoeschen = false;
                        }
                    }

                    if (Myhotelshop_Temp.L_MHS[i].FId != Guid.Empty & bLoeschen == true)
                    {
                        Guid FruehbucherId = Myhotelshop_Temp.L_MHS[i].FId;
                        Fruehbucher_LastMinute ListFruehbucher = Liste_Fruehbucher_Lastminute.FirstOrDefault(o => o.Id == FruehbucherId);

                        if (ListFruehbucher == null)
                        {
                            bLoeschen = false;
                        }
                    }

                    if (Myhotelshop_Temp.L_MHS[i].BId != Guid.Empty & bLoeschen == true)
                    {
                        Guid BonusId = Myhotelshop_Temp.L_MHS[i].BId;
                        Bonus ListBonus = Liste_Bonus.FirstOrDefault(o => o.Id == BonusId);

                        if (ListBonus == null)
                        {
                            bLoeschen = false;
                        }
                    }

                    if (Myhotelshop_Temp.L_MHS[i].KzId != Guid.Empty & bLoeschen == true)
                    {
                        Guid KurzzeitId = Myhotelshop_Temp.L_MHS[i].KzId;
                        Kurzzeit ListKurzzeit = Liste_Kurzzeit.FirstOrDefault(o => o.Id == KurzzeitId);

                        if (ListKurzzeit == null)
                        {
                            bLoeschen = false;
                        }
                    }

                    // Without category mappings in L_K no room id is known, so nothing is closed
                    // for this entry.
                    if (bLoeschen == false & Myhotelshop_Temp.L_K != null)
                    {
                        Guid KategorieId = Myhotelshop_Temp.L_MHS[i].KId;
                        // The first L_K mapping with the entry's category supplies the room id. If
                        // none matches, the entry is left alone.
                        Mapping List_Mapping = Myhotelshop_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);

                        if (List_Mapping != null)
                        {
                            // Passes the category's room id and the entry's own rate plan id.
                            // Delete_RatePlan does nothing unless both pass
                            // Functions.Check_Integer.
                            Delete_RatePlan(Myhotelshop_Temp.sHotelId, List_Mapping.sMapSys, Myhotelshop_Temp.L_MHS[i].sMapSys, Myhotelshop_Temp.sMyHotelShopId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this catch only writes the error log under the Admin
                // tag and sends no email.
                Functions.Write_ProtokollFehler(Myhotelshop_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// bUpdate selects PUT on the stored standard id or POST of a new plan. The plan is always
        /// sent with code and name "Standard", as refundable and room only.
        /// </summary>
        public void Create_RatePlanStandard(ref Myhotelshop Myhotelshop_Temp, string sHotelId, string sUser, bool bUpdate)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                CreateRatePlan.Rootobject RatePlan = new CreateRatePlan.Rootobject()
                {
                    code = "Standard",
                    name = "Standard",
                    is_refundable = true,
                    meal_code = "RO"
                };

                // Each category mapping with a non-blank sMapSys adds its id as an int, e.g. ids
                // "12", "" and "15" give [12, 15]. A non-numeric id makes Convert.ToInt32 throw,
                // so no request is sent and the error is logged and emailed.
                if (Myhotelshop_Temp.L_K != null && Myhotelshop_Temp.L_K.Count > 0)
                {
                    for (int i = 0; i < Myhotelshop_Temp.L_K.Count; i++)
                    {
                        if (string.IsNullOrWhiteSpace(Myhotelshop_Temp.L_K[i].sMapSys) == false)
                        {
                            RatePlan.room_type_id.Add(Convert.ToInt32(Myhotelshop_Temp.L_K[i].sMapSys));
                        }
                    }
                }

                string ratePlan_JSON = Functions.Get_Json(RatePlan);
                NameValueCollection header = new NameValueCollection();
                header.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");

                // An update with a blank stored id sends nothing; Check_Mapping passes true only
                // when that id is set.
                if (bUpdate == true)
                {
                    if (string.IsNullOrWhiteSpace(Myhotelshop_Temp.sRateCodeStandard) == false)
                    {
                        Functions.Write_ProtokollWebservice("Connect", ratePlan_JSON, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan/" + Myhotelshop_Temp.sRateCodeStandard + " Request", sHotelId, "MyHotelShop", null, null);

                        // The PUT response is logged but not inspected, so a rejected update
                        // leaves no other trace.
                        string resultRatePlan = Functions.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan/" + Myhotelshop_Temp.sRateCodeStandard, ratePlan_JSON, "", "", "application/json", false, header, "PUT", "application/json", null, false, "");

                        Functions.Write_ProtokollWebservice("Connect", resultRatePlan, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan/" + Myhotelshop_Temp.sRateCodeStandard + " Response", sHotelId, "MyHotelShop", null, null);
                    }
                }
                else
                {
                    Functions.Write_ProtokollWebservice("Connect", ratePlan_JSON, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan Request", sHotelId, "MyHotelShop", null, null);

                    string resultRatePlan = Functions.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan", ratePlan_JSON, "", "", "application/json", false, header, "POST", "application/json", null, false, "");

                    Functions.Write_ProtokollWebservice("Connect", resultRatePlan, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan Response", sHotelId, "MyHotelShop", null, null);

                    // JObject.Parse throws when the response is not a JSON object; the catch below
                    // then logs and emails the error and no id is kept.
                    var resultRatePlanJSON = JObject.Parse(resultRatePlan);

                    // Without rate_plan_id nothing is stored, so the standard code stays blank and
                    // the next Check_Mapping call posts again.
                    if (resultRatePlanJSON["rate_plan_id"] != null)
                    {
                        string sMapSys = resultRatePlanJSON["rate_plan_id"].ToString();

                        // Set on the ref object so the caller sees the new id at once, and written
                        // to the hotel's interface row so it is kept beyond this call.
                        Myhotelshop_Temp.sRateCodeStandard = sMapSys;

                        string update = "update SCHNITTSTELLE_MYHOTELSHOP set RATECODE_STANDARD='" + Functions.Check_Eingaben(sMapSys, true, -1).Trim() + "', GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where HOTEL_ID='" + Functions.Check_Eingaben(sHotelId, true, -1) + "'";
                        SqlFunctions.Save_DataToDatabase(update, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Same request flow as Create_RatePlanStandard for one mapping entry: code comes from
        /// sMapCD, double quotes are removed from sBez for the name, sZuschlag becomes the meal
        /// code and bHotDeal turns refundability off. Myhotelshop_Temp is only read here, for L_K
        /// and the property id; a new id is written to Mapping_Temp.
        /// </summary>
        public void Create_RatePlan(string sHotelId, string sUser, bool bUpdate, Mapping Mapping_Temp, string sZuschlag, ref Myhotelshop Myhotelshop_Temp, bool bHotDeal)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                CreateRatePlan.Rootobject RatePlan = new CreateRatePlan.Rootobject()
                {
                    code = Mapping_Temp.sMapCD,
                    name = Mapping_Temp.sBez.Replace("\"", ""),
                    is_refundable = !bHotDeal,
                    meal_code = sZuschlag
                };

                // Room types come from all category mappings, the same list the standard plan
                // gets, so each plan is sent for every mapped room type and not only for the
                // entry's own category.
                if (Myhotelshop_Temp.L_K != null && Myhotelshop_Temp.L_K.Count > 0)
                {
                    for (int i = 0; i < Myhotelshop_Temp.L_K.Count; i++)
                    {
                        if (string.IsNullOrWhiteSpace(Myhotelshop_Temp.L_K[i].sMapSys) == false)
                        {
                            RatePlan.room_type_id.Add(Convert.ToInt32(Myhotelshop_Temp.L_K[i].sMapSys));
                        }
                    }
                }

                string ratePlan_JSON = Functions.Get_Json(RatePlan);
                NameValueCollection header = new NameValueCollection();
                header.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");

                // On update the id in sMapSys is used as it is, and the response is only logged.
                if (bUpdate == true)
                {
                    Functions.Write_ProtokollWebservice("Connect", ratePlan_JSON, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan/" + Mapping_Temp.sMapSys + " Request", sHotelId, "MyHotelShop", null, null);

                    string resultRatePlan = Functions.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan/" + Mapping_Temp.sMapSys, ratePlan_JSON, "", "", "application/json", false, header, "PUT", "application/json", null, false, "");

                    Functions.Write_ProtokollWebservice("Connect", resultRatePlan, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan/" + Mapping_Temp.sMapSys + " Response", sHotelId, "MyHotelShop", null, null);
                }
                else
                {
                    Functions.Write_ProtokollWebservice("Connect", ratePlan_JSON, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan Request", sHotelId, "MyHotelShop", null, null);

                    string resultRatePlan = Functions.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan", ratePlan_JSON, "", "", "application/json", false, header, "POST", "application/json", null, false, "");

                    Functions.Write_ProtokollWebservice("Connect", resultRatePlan, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rateplan Response", sHotelId, "MyHotelShop", null, null);

                    // A response that is not a JSON object throws here and ends in the catch; no
                    // id is stored then.
                    var resultRatePlanJSON = JObject.Parse(resultRatePlan);

                    if (resultRatePlanJSON["rate_plan_id"] != null)
                    {
                        string sMapSys = resultRatePlanJSON["rate_plan_id"].ToString();

                        // The returned id goes to the mapping entry and is persisted to its
                        // MAPPINGCODES row, found by the entry's Id.
                        Mapping_Temp.sMapSys = sMapSys;

                        string update = "update MAPPINGCODES set MAPPING='" + Functions.Check_Eingaben(sMapSys, true, -1).Trim() + "', GEAENDERT_VON='" + Functions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + Mapping_Temp.Id.ToString() + "'";
                        SqlFunctions.Save_DataToDatabase(update, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Closes the rate plan instead of removing it: one rates update for one room and plan sets
        /// status 0 and zero units to sell from today to 31 December two years ahead, e.g. a call
        /// in year Y covers until the end of Y+2.
        /// </summary>
        private void Delete_RatePlan(string sHotelId, string sMappingKategorie, string sMapping, string sMyHotelShopId)
        {
            Functions Functions = new Functions();

            try
            {
                // Both ids must pass Functions.Check_Integer; otherwise the method returns without
                // a request or a log entry.
                if (Functions.Check_Integer(sMappingKategorie) == true && Functions.Check_Integer(sMapping) == true)
                {
                    UpdateRate.Rootobject Rate = new UpdateRate.Rootobject();

                    Rate.rooms = new List<UpdateRate.Room>();
                    Rate.rooms.Add(new UpdateRate.Room()
                    {
                        room_id = Convert.ToInt32(sMappingKategorie)
                    });
                    // The rate plan is attached to the room just added, which is the only element
                    // of the list.
                    Rate.rooms[Rate.rooms.Count - 1].rate_plans = new List<UpdateRate.Rate_Plans>();
                    Rate.rooms[Rate.rooms.Count - 1].rate_plans.Add(new UpdateRate.Rate_Plans()
                    {
                        rate_plan_id = Convert.ToInt32(sMapping),
                        from_date = Functions.Get_XmlDatum(DateTime.Now.Date),
                        to_date = Functions.Get_XmlDatum(new System.DateTime(DateTime.Now.AddYears(2).Year, 12, 31)),
                        status = 0,
                        units_to_sell = 0,
                        units_sold = 0,
                        min_stay = 1,
                        max_stay = 99,
                        cta = 1,
                        ctd = 1,
                        cut_off_days = 99
                    });

                    string JSON_UpdateRate = Functions.Get_Json(Rate);
                    NameValueCollection header = new NameValueCollection();
                    header.Add("Authorization", "MHS Key=<API_KEY>, Signature=<API_SIGNATURE>");

                    Functions.Write_ProtokollWebservice("Connect", JSON_UpdateRate, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + sMyHotelShopId + "/rates Request", sHotelId, "MyHotelShop", null, null);

                    // Sent as PUT to the property's rates endpoint, not to the rate plan endpoint
                    // used by the create methods.
                    string result = Functions.Send_Request("https://ari.myhotelshop.com/v1/property/" + sMyHotelShopId + "/rates", JSON_UpdateRate, "", "", "application/json", false, header, "PUT", "application/json", null, false, "");

                    Functions.Write_ProtokollWebservice("Connect", result, "CreateRatePlan", "https://ari.myhotelshop.com/v1/property/" + sMyHotelShopId + "/rates Response", sHotelId, "MyHotelShop", null, null);

                    Rate = new UpdateRate.Rootobject();

                    // Any response text other than exactly "true" sends request and response to
                    // support by email; exceptions go to the catch instead.
                    if (result != "true")
                    {
                        Functions.Write_EmailFehlerConnectFuerSupport(sHotelId, JSON_UpdateRate, result, "MyHotelShop", "");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are both logged and emailed, and no rethrow happens, so Check_Mapping
                // goes on with the next entry.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
