/*
 * Builds a hotel's room-category list for a channel manager, in XML or in JSON. Both public
 * methods follow the same path. They check the hotel ID, find the connected channel system through
 * Get_System, and load the hotel's categories. Each category is then mapped to a room code for
 * that system and marked as priced per person or per unit. An empty string comes back when the
 * hotel ID fails the check or no listed system is active. Other failures are logged, emailed and
 * rethrown.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
    public class ChannelmanagerCheckHotelDataFunctions
    {
        public ChannelmanagerCheckHotelDataFunctions()
        {

        }

        #region Methoden

        /// <summary>
        /// Gibt die Hoteldaten als XML zurück
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sRequest">Request-Typ</param>
        /// <param name="sJahr">Jahr</param>
        /// <returns>Antwort im XML-Format</returns>
        public string Get_HotelDataXml(string sHotelId, string sRequest, string sJahr)
        {
            Functions cls_Functions = new Functions();
            try
            {
                if (cls_Functions.Check_HotelId(sHotelId) == true)
                {
                    // An empty system means either that no listed interface is active or that
                    // Get_System hit an error, which it swallows. In both cases the caller gets an
                    // empty string rather than an exception.
                    string sSystem = this.Get_System(sHotelId);
                    if (sSystem == "")
                    {
                        return "";
                    }

                    KategorieFunctions cls_KategorieFunctions = new KategorieFunctions();
                    // If the hotel has no categories, the message still goes out, with an empty
                    // Rooms element.
                    List<Kategorie> List_Kategorie = cls_KategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                    // Only an empty string is replaced, by the current year of the server clock as
                    // text. A null year stays null, and the Year element is then omitted.
                    if (sJahr == "") { sJahr = DateTime.Now.Year.ToString(); }

                    ChannelmanagerCheckHotelDataXml.DatenChannelmanager obj = new ChannelmanagerCheckHotelDataXml.DatenChannelmanager
                    {
                        sHotelId = sHotelId,
                        sHotelTyp = "Hotel",
                        sBookingEngineVersion = "ixnedex 4.0",
                        sJahr = sJahr,
                    };

                    for (int i = 0; i < List_Kategorie.Count; i++)
                    {
                        // The room code comes from Get_MappingSystem, given the category Id, its
                        // stored mapping and the system name trimmed and upper-cased. For example,
                        // Get_System's "Channelrush" is passed as "CHANNELRUSH".
                        ChannelmanagerCheckHotelDataXml.Room obj_Room = new ChannelmanagerCheckHotelDataXml.Room
                        {
                            sCode = cls_Functions.Get_MappingSystem(sHotelId, List_Kategorie[i].Id, List_Kategorie[i].sMapping, sSystem.Trim().ToUpper(), "KATEGORIE_ID", ""),
                            sName = List_Kategorie[i].sBezDe,
                            sMultiplier = "1",
                        };

                        // Per-person categories get rate type ppp. Every other price kind falls
                        // into ppu.
                        if ((int)List_Kategorie[i].enumPreisArt == (int)global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                        {
                            obj_Room.sRateType = "ppp";
                        }
                        else
                        {
                            obj_Room.sRateType = "ppu";
                        }
                        // Only Spider receives occupancies, one entry per guest count from iMin to
                        // iMax inclusive. For example, iMin 1 and iMax 3 give 1, 2 and 3. If iMin
                        // is above iMax, an empty Occupancies element is written. For other
                        // systems the list stays null and the element is left out.
                        if (sSystem.Trim().ToUpper() == "SPIDER")
                        {
                            obj_Room.List_Occupancy = new List<ChannelmanagerCheckHotelDataXml.Occupancy>();
                            for (int b = List_Kategorie[i].iMin; b <= List_Kategorie[i].iMax; b++)
                            {
                                obj_Room.List_Occupancy.Add(new ChannelmanagerCheckHotelDataXml.Occupancy { sNumberOfGuests = b.ToString() });
                            }
                        }
                        obj.List_Room.Add(obj_Room);
                    }

                    System.Xml.Serialization.XmlSerializerNamespaces ns = new System.Xml.Serialization.XmlSerializerNamespaces();
                    ns.Add(string.Empty, string.Empty);

                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(ChannelmanagerCheckHotelDataXml.DatenChannelmanager));

                    // The first 39 characters of Get_ResponseXml's text are cut off before
                    // returning. A result shorter than that makes Substring throw, and the catch
                    // logs and rethrows it.
                    return cls_Functions.Get_ResponseXml(serializer, obj, null, "UTF-8").Substring(39);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // The error is written to the protocol and sent by email before being rethrown, so
                // the caller still receives the original exception.
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Gibt die Hoteldaten als JSON zurück
        /// </summary>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sRequest">Request-Typ</param>
        /// <param name="sJahr">Jahr</param>
        /// <returns>Antwort im JSON-Format</returns>
        public string Get_HotelDataJson(string sHotelId, string sRequest, string sJahr)
        {
            Functions cls_Functions = new Functions();
            try
            {
                if (cls_Functions.Check_HotelId(sHotelId) == true)
                {
                    string sSystem = this.Get_System(sHotelId);
                    if (sSystem == "")
                    {
                        return "";
                    }

                    KategorieFunctions cls_KategorieFunctions = new KategorieFunctions();
                    List<Kategorie> List_Kategorie = cls_KategorieFunctions.Get_Kategorieliste(sHotelId, false, "");

                    if (sJahr == "") { sJahr = DateTime.Now.Year.ToString(); }

                    // Rooms is sized to the category count up front and filled by index in the
                    // loop below. Request is fixed to RateType, a field the XML shape does not
                    // have.
                    ChannelmanagerCheckHotelDataJson.DatenChannelmanager obj = new ChannelmanagerCheckHotelDataJson.DatenChannelmanager
                    {
                        HotelID = sHotelId,
                        CaesarHotelType = "Hotel",
                        BookingEngineVersion = "ixnedex 4.0",
                        Year = sJahr,
                        Request = "RateType",
                        Rooms = new ChannelmanagerCheckHotelDataJson.Room[List_Kategorie.Count],
                    };

                    for (int i = 0; i < List_Kategorie.Count; i++)
                    {
                        ChannelmanagerCheckHotelDataJson.Room obj_Room = new ChannelmanagerCheckHotelDataJson.Room
                        {
                            RoomCode = cls_Functions.Get_MappingSystem(sHotelId, List_Kategorie[i].Id, List_Kategorie[i].sMapping, sSystem.Trim().ToUpper(), "KATEGORIE_ID", ""),
                            RoomName = List_Kategorie[i].sBezDe,
                        };

                        // Only one of ppp or ppu is set to "1" and the other stays null. How the
                        // null one appears in the output is up to Get_Json.
                        if ((int)List_Kategorie[i].enumPreisArt == (int)global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                        {
                            obj_Room.ppp = "1";
                        }
                        else
                        {
                            obj_Room.ppu = "1";
                        }

                        obj.Rooms[i] = obj_Room;
                    }

                    return cls_Functions.Get_Json(obj);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Checks the interfaces Viato, Spider, Channelrush, Channelpro, Hotelpartner and Cultuzz
        /// in that order and returns the first active one. A hotel with several active interfaces
        /// therefore gets only the earliest. An empty string is returned when none is active.
        /// </summary>
        private string Get_System(string sHotelId)
        {
            Functions cls_Functions = new Functions();
            try
            {
                string sSystem = "";
                if (cls_Functions.Check_Schnittstelle(sHotelId, "Viato", "", false) == true)
                {
                    sSystem = "Viato";
                }
                else if (cls_Functions.Check_Schnittstelle(sHotelId, "Spider", "", false) == true)
                {
                    sSystem = "Spider";
                }
                else if (cls_Functions.Check_Schnittstelle(sHotelId, "Channelrush", "", false) == true)
                {
                    sSystem = "Channelrush";
                }
                else if (cls_Functions.Check_Schnittstelle(sHotelId, "Channelpro", "", false) == true)
                {
                    sSystem = "Channelpro";
                }
                else if (cls_Functions.Check_Schnittstelle(sHotelId, "Hotelpartner", "", false) == true)
                {
                    sSystem = "Hotelpartner";
                }
                else if (cls_Functions.Check_Schnittstelle(sHotelId, "Cultuzz", "", false) == true)
                {
                    sSystem = "Cultuzz";
                }
                return sSystem;
            }
            catch (Exception ex)
            {
                // Unlike in the public methods, failures here are only logged, not emailed or
                // rethrown, and show up to the caller as an empty system name.
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }
        #endregion Methoden
    }
}
