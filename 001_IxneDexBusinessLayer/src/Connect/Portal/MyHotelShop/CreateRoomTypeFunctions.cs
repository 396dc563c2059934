/*
 * Pushes a hotel's room categories to MyHotelShop and then closes inventory for categories that
 * are gone. Check_Mapping loads the category mappings into Myhotelshop_Temp.L_K, which is passed
 * by ref and read by every later step. For each current category it calls Create_RoomType, which
 * sends a PUT when the mapping already has an sMapSys value and a POST otherwise. After a POST,
 * the returned room_type_id is written back into both the mapping and the MAPPINGCODES table.
 * Finally, any mapping whose category no longer exists goes to Delete_RoomType, which sets that
 * room's inventory to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Specialized;

namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public class CreateRoomTypeFunctions
    {
        #region Konstruktoren

        public CreateRoomTypeFunctions()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs once per sync. Creating or updating categories comes before closing deleted ones,
        /// so IDs assigned by a POST are already in L_K when the second loop reads it.
        /// </summary>
        public void Check_Mapping(ref Admin.Schnittstellen.EmpfangendeSysteme.Portal.Myhotelshop Myhotelshop_Temp, string sUser, string sPfad)
        {
            Functions oFunctions = new Functions();

            try
            {
                Admin.Schnittstellen.MappingFunctions oMappingFunctions = new Admin.Schnittstellen.MappingFunctions();
                List<Admin.Schnittstellen.Mapping> List_Mapping = oMappingFunctions.Get_MappingListe(Myhotelshop_Temp.sHotelId, "MYHOTELSHOP", Myhotelshop_Temp.Id.ToString());
                // L_K is cleared before the call. The object returned by Get_MappingKategorie then
                // replaces Myhotelshop_Temp, and its L_K is what both loops below read.
                Myhotelshop_Temp.L_K = new List<Admin.Schnittstellen.Mapping>();
                Myhotelshop_Temp = oFunctions.Get_MappingKategorie(Myhotelshop_Temp, List_Mapping, oMappingFunctions, Myhotelshop_Temp.sHotelId, sUser, "MYHOTELSHOP");

                Admin.Konfiguration.KategorieFunctions oKategorieFunctions = new Admin.Konfiguration.KategorieFunctions();
                List<Admin.Konfiguration.Kategorie> List_Kategorie = oKategorieFunctions.Get_Kategorieliste(Myhotelshop_Temp.sHotelId, false, "");
                for (int i = 0; i < List_Kategorie.Count; i++)
                {
                    // A category counts as mapped only if an L_K entry with its Id exists and that
                    // entry's sMapSys is not blank. Mapped categories are updated; all others go
                    // down the create path.
                    bool bMapping = false;
                    if (Myhotelshop_Temp.L_K != null)
                    {
                        Admin.Schnittstellen.Mapping oMapping = Myhotelshop_Temp.L_K.FirstOrDefault(o => o.KId == List_Kategorie[i].Id);
                        if ((oMapping != null) && (!string.IsNullOrWhiteSpace(oMapping.sMapSys)))
                        {
                            bMapping = true;
                        }
                    }

                    if (!bMapping)
                    {
                        Create_RoomType(Myhotelshop_Temp.sHotelId, List_Kategorie[i].Id, sUser, sPfad, false, ref Myhotelshop_Temp);
                    }
                    else
                    {
                        Create_RoomType(Myhotelshop_Temp.sHotelId, List_Kategorie[i].Id, sUser, sPfad, true, ref Myhotelshop_Temp);
                    }
                }

                // This loop covers mappings whose KId matches none of the categories just loaded,
                // and it uses the sMapSys value stored on each such mapping.
                for (int i = 0; i < Myhotelshop_Temp.L_K.Count; i++)
                {
                    Guid KategorieId = Myhotelshop_Temp.L_K[i].KId;
                    Admin.Konfiguration.Kategorie oKategorie = List_Kategorie.FirstOrDefault(o => o.Id == KategorieId);
                    if (oKategorie == null)
                    {
                        Delete_RoomType(Myhotelshop_Temp.sHotelId, Myhotelshop_Temp.L_K[i].sMapSys, Myhotelshop_Temp.sMyHotelShopId);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here ends the whole sync and is only logged, not emailed.
                // Exceptions inside Create_RoomType are caught there, so the loop continues with
                // the next category.
                oFunctions.Write_ProtokollFehler(Myhotelshop_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the room-type JSON for one category and sends it only if that category has an
        /// entry in L_K. When bUpdate is true, it PUTs to the room path with the mapped ID
        /// appended; otherwise it POSTs to the room collection and stores the new ID.
        /// </summary>
        private void Create_RoomType(string sHotelId, Guid KategorieId, string sUser, string sPfad, bool bUpdate, ref Admin.Schnittstellen.EmpfangendeSysteme.Portal.Myhotelshop Myhotelshop_Temp)
        {
            Functions oFunctions = new Functions();
            Database.SqlFunctions oSqlFunctions = new Database.SqlFunctions();

            try
            {
                Admin.Konfiguration.KategorieFunctions oKategorieFunctions = new Admin.Konfiguration.KategorieFunctions();
                Admin.Konfiguration.Kategorie oKategorie = oKategorieFunctions.Get_Kategorie(KategorieId, sPfad, sHotelId);

                // A category with zero or fewer rooms is skipped without any request, so it is
                // neither created nor updated.
                if (oKategorie.iAnzZimmer > 0) 
                {
                    // Double quotes are stripped from the German name and description. std_child
                    // is always 0, while the other occupancy fields come from the category.
                    CreateRoomType.Rootobject CreateRoomType = new CreateRoomType.Rootobject() { name = oKategorie.sBezDe.Replace("\"", ""), description = oKategorie.sBesDe.Replace("\"", ""), std_adults = oKategorie.iStd, std_child = 0, max_adults = oKategorie.iMax, max_child = oKategorie.iKinderMax, is_smoking = oKategorie.bRaucherzimmer, total_rooms = oKategorie.iAnzZimmer };
                    if (oKategorie.L_B != null)
                    {
                        for (int i = 0; i < oKategorie.L_B.Count; i++)
                        {
                            // Each image URL is built from the hotel ID, the category ID and the
                            // image name. For example, image a.jpg becomes
                            // .../Images/{hotel}/{category}/a.jpg.
                            CreateRoomType.images.Add(new CreateRoomType.Image() { description = oKategorie.L_B[i].sName, path = "https://ibe.booking-portal.example/Images/" + sHotelId + "/" + KategorieId +"/" + oKategorie.L_B[i].sName });
                        }
                    }

                    string sContent; 
                    sContent = oFunctions.Get_Json(CreateRoomType);
                    NameValueCollection Headers = new NameValueCollection();
                    Headers.Add("Authorization", "MHS Key=YOUR_MHS_KEY, Signature=YOUR_MHS_SIGNATURE");
                    // If L_K is null or has no entry for this category, the JSON is built but
                    // nothing is sent or logged.
                    if (Myhotelshop_Temp.L_K != null)
                    {
                        Admin.Schnittstellen.Mapping oMapping = Myhotelshop_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);
                        if (oMapping != null)
                        {
                            if (bUpdate)
                            {
                                // Both the request and the response are written to the webservice
                                // log, with " Request" or " Response" appended to the URL.
                                oFunctions.Write_ProtokollWebservice("Connect", sContent, "CreateRoomType", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/room/" + oMapping.sMapSys + " Request", sHotelId, "MyHotelShop");
                                string sResponse = oFunctions.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/room/" + oMapping.sMapSys, sContent, "", "", "application/json", false, Headers, "PUT", "application/json", null, false, "");
                                oFunctions.Write_ProtokollWebservice("Connect", sResponse, "CreateRoomType", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/room/" + oMapping.sMapSys + " Response", sHotelId, "MyHotelShop");
                            }
                            else
                            {
                                oFunctions.Write_ProtokollWebservice("Connect", sContent, "CreateRoomType", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/room Request", sHotelId, "MyHotelShop");
                                string sResponse = oFunctions.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/room", sContent, "", "", "application/json", false, Headers, "POST", "application/json", null, false, "");
                                oFunctions.Write_ProtokollWebservice("Connect", sResponse, "CreateRoomType", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + "/room Response", sHotelId, "MyHotelShop");

                                // The POST response must be JSON. A non-JSON body makes Parse
                                // throw, and the exception is logged and emailed in the catch
                                // below.
                                JObject jsonObj = JObject.Parse(sResponse);
                                if (jsonObj["room_type_id"] != null)
                                {
                                    string sId = jsonObj["room_type_id"].ToString();
                                    // Setting sMapSys on the shared mapping object makes the new
                                    // ID visible to the caller through L_K. The SQL update stores
                                    // the same value in the MAPPINGCODES row whose ID matches the
                                    // mapping's Id.
                                    oMapping.sMapSys = sId;
                                    // The change date uses DateTime.Now.ToString(), so its text
                                    // format follows the current culture.
                                    string strSql3 = "update MAPPINGCODES set MAPPING='" + oFunctions.Check_Eingaben(sId, true, -1).Trim() + "', GEAENDERT_VON='" + oFunctions.Check_Eingaben(sUser, true, -1) + "', GEAENDERT_DATUM='" + DateTime.Now.ToString() + "' where ID='" + oMapping.Id.ToString() + "'";
                                    oSqlFunctions.Save_DataToDatabase(strSql3, false);
                                }
                            }
                        }
                    }              
                }
            }
            catch (Exception ex)
            {
                // Failures are both logged and emailed for this one category, and Check_Mapping
                // then moves on to the next.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Does not remove the room type on MyHotelShop. Instead it sends an inventory update that
        /// sets status, units_to_sell and units_sold to 0 for the room with ID sMapping.
        /// </summary>
        private void Delete_RoomType(string sHotelId, string sMapping, string sMyHotelShopId)
        {
            Functions oFunctions = new Functions();
      
            try
            {
                // A mapping that is not a valid integer, such as an empty one, is skipped silently
                // because room_id must be an int.
                if (oFunctions.Check_Integer(sMapping))
                {
                    string sContent;
                    UpdateInventory.Rootobject UpdateInventory = new UpdateInventory.Rootobject();
                    // The range runs from today to 31 December two years ahead. For example, any
                    // day in year Y gives an end date of 31 December of Y+2.
                    UpdateInventory.rooms.Add(new UpdateInventory.Room() { room_id = Convert.ToInt32(sMapping), from_date = oFunctions.Get_XmlDatum(DateTime.Now.Date), to_date = oFunctions.Get_XmlDatum(new DateTime(DateTime.Now.AddYears(2).Year, 12, 31)), status = 0, units_to_sell = 0, units_sold = 0 });
                    sContent = oFunctions.Get_Json(UpdateInventory);
                    NameValueCollection Headers = new NameValueCollection();
                    Headers.Add("Authorization", "MHS Key=YOUR_MHS_KEY, Signature=YOUR_MHS_SIGNATURE");
                    oFunctions.Write_ProtokollWebservice("Connect", sContent, "UpdateInventory", "https://ari.myhotelshop.com/v1/property/" + sMyHotelShopId + "/inventory Request", sHotelId, "MyHotelShop");
                    string sResponse = oFunctions.Send_Request("https://ari.myhotelshop.com/v1/property/" + sMyHotelShopId + "/inventory", sContent, "", "", "application/json", false, Headers, "PUT", "application/json", null, false, "");
                    oFunctions.Write_ProtokollWebservice("Connect", sResponse, "UpdateInventory", "https://ari.myhotelshop.com/v1/property/" + sMyHotelShopId + "/inventory Response", sHotelId, "MyHotelShop");
                    // Any response body other than exactly "true" counts as a failure and sends
                    // the request and response to support by email.
                    if (sResponse != "true")
                    {
                        oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, sContent, sResponse, "MyHotelShop", "");
                    }
                }
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }

    /// <summary>
    /// Request body for the inventory endpoint, serialized by Get_Json in Delete_RoomType.
    /// </summary>
    public class UpdateInventory
    {
        public class Rootobject
        {
            public Rootobject()
            {
                // rooms is created here so that callers can Add to it straight away without a null
                // check.
                rooms = new List<Room>();
            }

            public List<Room> rooms { get; set; }
        }

        public class Room
        {
            public int room_id { get; set; }
            public string from_date { get; set; }
            public string to_date { get; set; }
            public int status { get; set; }
            public int units_to_sell { get; set; }
            public int units_sold { get; set; }
        }

    }
}
