/*
 * Builds a hotel's property record from its stored general data, facility list and shop settings,
 * serializes it to JSON and sends it to the remote property API. If the hotel has no remote id
 * yet, the record is created with POST; otherwise the existing property is updated with PUT.
 * Check_Mapping only chooses the mode from whether sMyHotelShopId is blank and delegates to
 * Create_Property. On create, the returned property_id is written both into the ref argument and
 * into the hotel's SCHNITTSTELLE_MYHOTELSHOP row. Every request and response is logged. Whenever
 * Create_Property does not return true, a support e-mail carrying the request and response is sent
 * and false is returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;


namespace IxneDex.BusinessLayer.Connect.Portal.MyHotelShop
{
    public class CreatePropertyFunctions
    {
            //-------------------------------------------------------------------------------------------------
            public CreatePropertyFunctions()
            {

            }

            //Hotel mit Stammdaten im MyHotelShop anlegen (wenn noch keine MyHotelShopId zugeordnet ist) bzw. aktualisieren
            //-------------------------------------------------------------------------------------------------
            public bool Check_Mapping(ref Myhotelshop Myhotelshop_Temp, string sUser)
            {
                Functions clFunctions = new Functions();
                try
                {
                    // A null, empty or whitespace-only id means no remote property exists yet, so
                    // the record is created (bUpdate false). Any other value is treated as an
                    // existing remote id and updated under that id.
                    if (String.IsNullOrWhiteSpace(Myhotelshop_Temp.sMyHotelShopId))
                    {
                        return Create_Property(ref Myhotelshop_Temp, sUser, false);
                    }
                    else
                    {
                        return Create_Property(ref Myhotelshop_Temp, sUser, true);
                    }
                }
                catch (Exception ex)
                {
                    // Only exceptions thrown outside Create_Property's own catch reach here; they
                    // are logged under the Admin area and the method returns false.
                    clFunctions.Write_ProtokollFehler(Myhotelshop_Temp.sHotelId, "IxneDex.BusinessLayer/Admin", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                }
                return false;
            }

            //Hotel mit Stammdaten im MyHotelShop anlegen (wenn noch keine MyHotelShopId zugeordnet ist) bzw. aktualisieren
        //-------------------------------------------------------------------------------------------------
        public bool Create_Property(ref Myhotelshop Myhotelshop_Temp, string sUser, bool bUpdate)
        {
            Functions clFunctions = new Functions();
            SqlFunctions clSqlFunctions = new SqlFunctions();
            // Request and response are declared outside the try so the support e-mail at the end
            // can include whatever was built or received before a failure. They stay "" if the
            // failure happened before serialization.
            string sRequest = "";
            string sResponse = "";
            try
            {
                AllgemeinFunctions clAllgemeinFunctions = new AllgemeinFunctions();
                MyhotelshopFunctions clMyhotelshopFunctions = new MyhotelshopFunctions();
                AusstattungFunctions clAusstattungFunctions = new AusstattungFunctions();

                Allgemein Allgemein_Temp = clAllgemeinFunctions.Get_Allgemein(Myhotelshop_Temp.sHotelId);
                AusstattungListe Ausstattung_Temp = clAusstattungFunctions.Get_Ausstattung(Myhotelshop_Temp.sHotelId, sUser);
                CreateProperty.Rootobject CreateProperty_Temp = new CreateProperty.Rootobject();

                // EUR is the fallback; any currency value outside the four mapped cases is sent as
                // EUR.
                string sCurrency = "EUR";
                switch (Allgemein_Temp.enumWaehrung)
                {
                    case Allgemein.EnumWaehrung.Euro:
                        sCurrency = "EUR";
                        break;
                    case Allgemein.EnumWaehrung.Dollar:
                        sCurrency = "USD";
                        break;
                    case Allgemein.EnumWaehrung.BritischePfund:
                        sCurrency = "GBP";
                        break;
                    case Allgemein.EnumWaehrung.SchweizerFranken:
                        sCurrency = "CHF";
                        break;
                    default:
                        break;
                }

                // Keine and any unmapped value leave 0. Because rating is only assigned when the
                // count is above 0, such hotels send no star value of their own.
                int iSterne = 0;
                switch (Allgemein_Temp.enumAnzahlSterne)
                {
                    case Allgemein.EnumSterne.Keine:
                        iSterne = 0;
                        break;
                    case Allgemein.EnumSterne.Ein:
                        iSterne = 1;
                        break;
                    case Allgemein.EnumSterne.Zwei:
                        iSterne = 2;
                        break;
                    case Allgemein.EnumSterne.Drei:
                        iSterne = 3;
                        break;
                    case Allgemein.EnumSterne.Vier:
                        iSterne = 4;
                        break;
                    case Allgemein.EnumSterne.Fuenf:
                        iSterne = 5;
                        break;
                    default:
                        break;
                }
                //Daten muss via Replace von Anführungszeichen befreit werden, da sie sonst im Webservice nicht übertragen werden
                
                CreateProperty_Temp.name = Allgemein_Temp.sHotelname.Replace("\"", "");
                // Calling Replace on a null field throws a NullReferenceException, so a missing
                // hotel name, e-mail, phone, street, city, postcode or description ends in the
                // catch block and the support e-mail.
                CreateProperty_Temp.email = Allgemein_Temp.sEmail1.Replace("\"", "");
                CreateProperty_Temp.phone = Allgemein_Temp.sTelefon.Replace("\"", "");
                CreateProperty_Temp.currency = sCurrency;
                CreateProperty_Temp.phone = Allgemein_Temp.sTelefon.Replace("\"", "");
                CreateProperty_Temp.description = Myhotelshop_Temp.sHotelbeschreibung.Replace("\"", "");

                //Location
                CreateProperty_Temp.location.address = Allgemein_Temp.sStrasse.Replace("\"", "");
                CreateProperty_Temp.location.city = Allgemein_Temp.sOrt.Replace("\"", "");
                // state and country both receive the country's display name, while country_code
                // comes from Get_Land for the same enum value.
                CreateProperty_Temp.location.state = clFunctions.Get_LandBezeichnung(Allgemein_Temp.enumLand);
                CreateProperty_Temp.location.country = clFunctions.Get_LandBezeichnung(Allgemein_Temp.enumLand);
                CreateProperty_Temp.location.country_code = clFunctions.Get_Land(Allgemein_Temp.enumLand);
                CreateProperty_Temp.location.postal_code = Allgemein_Temp.sPlz.Replace("\"", "");
                // The room total is computed from the hotel id by Get_GesamtzahlZimmer, not read
                // from the general data.
                CreateProperty_Temp.total_rooms = clFunctions.Get_GesamtzahlZimmer(Myhotelshop_Temp.sHotelId);
                if (iSterne > 0)
                {
                    CreateProperty_Temp.rating = iSterne;
                }                

                //neue Schnittstellen Systeme (funktionieren auch für alte) - nach CaesarCentral Update 22.02.2018 ergänzt  (Punkt vor Komma damit beide Varianten (,  .) möglich sind)
                if (!Allgemein_Temp.sGpsDaten.Replace("\"", "").Contains(","))
                {
                    // Dot-only format: the string is split at every dot and needs at least four
                    // parts, for example "48.1374.11.5755" gives latitude "48.1374" and longitude
                    // "11.5755". With fewer parts, no coordinates are set here. The comma test
                    // uses the quote-stripped value, but the split works on the raw value.
                    string[] sTeilen = Allgemein_Temp.sGpsDaten.Split(new char[] { '.' });
                    if (sTeilen.Length >= 4)
                    {
                        CreateProperty_Temp.location.latitude = sTeilen[0] + "." + sTeilen[1];
                        CreateProperty_Temp.location.longitude = sTeilen[2] + "." + sTeilen[3];
                    }
                }
                //normale Schnittstellen Systeme (CC3)
                if (Allgemein_Temp.sGpsDaten.IndexOf(',') > 0)
                {
                    CreateProperty_Temp.location.latitude = Allgemein_Temp.sGpsDaten.Substring(0, Allgemein_Temp.sGpsDaten.IndexOf(','));
                    CreateProperty_Temp.location.longitude = Allgemein_Temp.sGpsDaten.Substring(Allgemein_Temp.sGpsDaten.IndexOf(',') + 1).Trim();
                }
                
                

                //Images
                if (!String.IsNullOrWhiteSpace(Allgemein_Temp.sHotelbildDateiname))
                {
                    // At most one image is sent. Its path is the booking-engine image base, the
                    // hotel id, the Hotelbild folder and the file name, and the file name doubles
                    // as the description.
                    CreateProperty_Temp.images.Add
                    (
                    new CreateProperty.Image()
                    {
                        description = Allgemein_Temp.sHotelbildDateiname,
                        path = "https://ibe.booking-engine.example/Images/" + Myhotelshop_Temp.sHotelId + "/Hotelbild/" + Allgemein_Temp.sHotelbildDateiname
                    }
                    );
                }

                //Facilities (nur die allgemeine Ausstattung wird gemapped)
                if (Ausstattung_Temp != null && Ausstattung_Temp.L_A != null)
                {
                    // The list is only created when at least one facility is active; otherwise
                    // facilities keeps whatever value Rootobject gave it.
                    if (Ausstattung_Temp.L_A.Where(o => o.bAktiv == true).ToList().Count > 0)
                    {
                        CreateProperty_Temp.facilities = new List<string>();
                        // Active entries are added in list order by their sBez text, and repeated
                        // names are not merged.
                        for (int i = 0; i < Ausstattung_Temp.L_A.Count; i++)
                        {
                            if (Ausstattung_Temp.L_A[i].bAktiv == true)
                            {
                                CreateProperty_Temp.facilities.Add(Ausstattung_Temp.L_A[i].sBez);
                            }
                        }
                    }
                }


                NameValueCollection nvHeaderPush = new NameValueCollection();
                // The same Authorization header is sent with both the PUT and the POST request.
                nvHeaderPush.Add("Authorization", "MHS Key=YOUR_MYHOTELSHOP_KEY, Signature=YOUR_MYHOTELSHOP_SIGNATURE");
                if (bUpdate)
                {
                    // Update path: partner_property_id is not set before serializing. The JSON is
                    // sent with PUT to the property URL ending in the stored remote id. Once
                    // Send_Request returns, the method returns true without inspecting the
                    // response.
                    sRequest = clFunctions.Get_Json(CreateProperty_Temp);
                    clFunctions.Write_ProtokollWebservice("Connect", sRequest, "CreateProperty", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + " Request", Myhotelshop_Temp.sHotelId, "MyHotelShop", null, null);
                    sResponse = clFunctions.Send_Request("https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId, sRequest, "", "", "application/json", false, nvHeaderPush, "PUT", "application/json");
                    clFunctions.Write_ProtokollWebservice("Connect", sResponse, "CreateProperty", "https://ari.myhotelshop.com/v1/property/" + Myhotelshop_Temp.sMyHotelShopId + " Response", Myhotelshop_Temp.sHotelId, "MyHotelShop", null, null);
                    return true;
                }
                else
                {
                    //Partner Property Id muss nachträglich hinzugefügt werden, da bei einem Update sonst dieser Wert immer geändert wird
                    CreateProperty_Temp.partner_property_id = Myhotelshop_Temp.sHotelId;

                    sRequest = clFunctions.Get_Json(CreateProperty_Temp);
                    clFunctions.Write_ProtokollWebservice("Connect", sRequest, "CreateProperty", "https://ari.myhotelshop.com/v1/property Request", Myhotelshop_Temp.sHotelId, "MyHotelShop", null, null);
                    // Create path: the request is sent with POST to the collection URL, and the
                    // raw response is logged before it is parsed.
                    sResponse = clFunctions.Send_Request("https://ari.myhotelshop.com/v1/property", sRequest, "", "", "application/json", false, nvHeaderPush, "POST", "application/json");
                    clFunctions.Write_ProtokollWebservice("Connect", sResponse, "CreateProperty", "https://ari.myhotelshop.com/v1/property Response", Myhotelshop_Temp.sHotelId, "MyHotelShop", null, null);
                    // A response body that is not a JSON object makes Parse throw, which is
                    // handled by the catch. A valid object without property_id falls through to
                    // the support e-mail and false.
                    Newtonsoft.Json.Linq.JObject JObject_Responsetext = Newtonsoft.Json.Linq.JObject.Parse(sResponse);
                    if (((Newtonsoft.Json.Linq.JObject)JObject_Responsetext)["property_id"] != null)
                    {
                        //MyhotelshopId uebernehmen
                        Myhotelshop_Temp.sMyHotelShopId = ((Newtonsoft.Json.Linq.JObject)JObject_Responsetext)["property_id"].ToString().Trim();
                        // Each text value passes through Check_Eingaben before being embedded. The
                        // change date is DateTime.Now.ToString(), so its format follows the
                        // current culture. Only the row matching this hotel id is changed.
                        string sSql = "update SCHNITTSTELLE_MYHOTELSHOP set "
                            + "MYHOTELSHOP_ID='" + clFunctions.Check_Eingaben(((Newtonsoft.Json.Linq.JObject)JObject_Responsetext)["property_id"].ToString(), true).Trim() + "', "
                            + "GEAENDERT_VON='" + clFunctions.Check_Eingaben(sUser, true) + "', "
                            + "GEAENDERT_DATUM='" + System.DateTime.Now.ToString() + "' "
                            + "where HOTEL_ID='" + clFunctions.Check_Eingaben(Myhotelshop_Temp.sHotelId, true) + "'";
                        clSqlFunctions.Save_DataToDatabase(sSql);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is both logged and e-mailed, then execution continues to the
                // support e-mail below with whatever request and response were captured.
                clFunctions.Write_ProtokollFehler(Myhotelshop_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clFunctions.Write_EmailFehler(Myhotelshop_Temp.sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
            //Wenn Update 400Fehler , muss Hotelstammdaten im Support geprüft und ergänzt werden
            clFunctions.Write_EmailFehlerConnectFuerSupport(Myhotelshop_Temp.sHotelId, "Fehler bei Create_Property - bitte Daten prüfen und evtl. Pflichtfelder ergänzen: " + sRequest, sResponse, "MyHotelShop", "");
            // This is reached after any exception, or after a create whose response lacked
            // property_id.
            return false;
        }
    }
}
