/*
 * Sends one PUT to the MyHotelShop rates endpoint that closes one rate plan of one room from a
 * given day until the end of that year. Disable_Rate finds the rate plan by matching five board
 * and offer IDs against the hotel's L_MHS mappings. It then builds an UpdateRate payload,
 * serializes it to JSON, and logs both the request and the response. Only a body of exactly "true"
 * counts as success and anything else is mailed to support. Exceptions are logged and mailed
 * without being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using Convert = System.Convert;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public partial class UpdateRateFunctions
    {
        private void Disable_Rate(string sMappingKategorie, DateTime DateTime_Datum, Myhotelshop Myhotelshop_Temp, Guid VerpflegungId, Guid HotDealId, Guid FruehbucherId, Guid BonusId, Guid KurzzeitId, string sHotelId)
        {
            var uf = new Functions();

            try
            {
                // All five IDs must be equal for a match, and the first matching mapping is used.
                // If nothing matches, the method returns without sending a request or writing any
                // log.
                var mMhs = Myhotelshop_Temp.L_MHS.FirstOrDefault(o => o.VId == VerpflegungId && o.HdId == HotDealId && o.FId == FruehbucherId && o.BId == BonusId && o.KzId == KurzzeitId);
                if (mMhs != null)
                {
                    var sUpdateRate = new UpdateRate.Rootobject
                    {
                        rooms = new List<UpdateRate.Room>
                        {
                            new UpdateRate.Room
                            {
                                // Convert.ToInt32 throws on a non-numeric category or mapping
                                // value. The exception lands in the catch below, so no request is
                                // sent.
                                room_id = Convert.ToInt32(sMappingKategorie),
                                rate_plans = new List<UpdateRate.Rate_Plans>
                                {
                                    new UpdateRate.Rate_Plans
                                    {
                                        rate_plan_id = Convert.ToInt32(mMhs.sMapSys),
                                        from_date = uf.Get_XmlDatum(DateTime_Datum),
                                        to_date = uf.Get_XmlDatum(new DateTime(DateTime_Datum.Year, 12, 31)),
                                        status = 0     // available flag (0 -> the room is closed/disabled, 1 -> the room is open/available)
                                    }
                                }
                            }
                        }
                    };

                    var sRequestJson = uf.Get_Json(sUpdateRate);

                    var sHeaders = new NameValueCollection();
                    sHeaders.Add("Authorization", "MHS Key=YOUR_API_KEY, Signature=YOUR_API_SIGNATURE");

                    // The request is logged before sending, so the protocol still holds it when
                    // Send_Request fails and the catch runs.
                    uf.Write_ProtokollWebservice("Connect", sRequestJson, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Request", sHotelId, "MyHotelShop");
                    var sResponse = uf.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates", sRequestJson, "", "", "application/json", false, sHeaders, "PUT", "application/json", null, false, "");
                    uf.Write_ProtokollWebservice("Connect", sResponse, "UpdateRate", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/rates Response", sHotelId, "MyHotelShop");
                    // The comparison is exact and case-sensitive, so "True", a JSON object or null
                    // all trigger the support mail.
                    if (sResponse != "true")
                    {
                        uf.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestJson, sResponse, "MyHotelShop");
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and mailed but not rethrown, so the caller cannot tell a
                // disabled rate from a failed attempt.
                uf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                uf.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }
        }
    }
}
