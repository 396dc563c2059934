/*
 * Handles an incoming OTA_HotelDescriptiveInfoRQ. It checks the calling system against the
 * supplied system list, checks that the hotel exists and its interface is active, then hands off
 * to OTA_HotelDescriptiveInfoRSFunctions, which builds either a room-category reply or an
 * extra-services reply. One overload takes an already deserialized request; the other takes raw
 * XML, deserializes it and runs the same checks in the same order. Each failed check returns an
 * error reply string from Create_Error instead of throwing. Unexpected exceptions are logged to
 * the protocol and by email, then rethrown, and the hotel id read from the request reaches the
 * caller through the ref parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

using IxneDex.BusinessLayer;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelDescriptiveInfoRQFunctions
    {
        /// <summary>
        /// Works on a request object deserialized elsewhere. The checks run top to bottom and the
        /// first failure returns: the POS chain, the credentials, HotelCode, hotel existence and
        /// interface state, then the two switches.
        /// </summary>
        public string Get_Kategorien(ref string sHotelId, List<Systeme> List_Systeme, OTA_HotelDescriptiveInfoRQ.AnfrageKategorien AnfrageKategorien_Temp)
        {
            // Created outside the try block so the catch block can use it for logging.
            Functions oFunctions = new Functions();

            try
            {
                OTA_HotelDescriptiveInfoRSFunctions oOTA_HotelDescriptiveInfoRSFunctions = new OTA_HotelDescriptiveInfoRSFunctions();

                // These start empty, so error replies produced before the request supplies them
                // carry empty strings for the system id.
                string sSystemId = "";
                string sSystemPasswort = "";
                bool bSendGuestRooms = false;
                bool bSendData = false;

                // A null request skips every check and falls through to the switch test below,
                // where both flags are still false and the 12/392 reply is returned.
                if (AnfrageKategorien_Temp != null)
                {
                    #region POS
                    // Each level of POS/Source/RequestorID is tested for null in turn, and the
                    // first missing one returns a 4/175 error naming that tag.
                    if (AnfrageKategorien_Temp.POS != null)
                    {
                        if (AnfrageKategorien_Temp.POS.Source != null)
                        {
                            if (AnfrageKategorien_Temp.POS.Source.RequestorID != null)
                            {
                                //Systemid
                                if (AnfrageKategorien_Temp.POS.Source.RequestorID.ID != null)
                                {
                                    sSystemId = AnfrageKategorien_Temp.POS.Source.RequestorID.ID;

                                    // An ID equal to Common.sSystemIdSmarthotel is replaced by the
                                    // name "Smarthotel" before the lookup. List_Systeme then needs
                                    // an entry whose sRequestorId is "Smarthotel", in any letter
                                    // case and padding, for such a caller to pass.
                                    if (!string.IsNullOrWhiteSpace(sSystemId) && sSystemId == Common.sSystemIdSmarthotel)
                                    {
                                        sSystemId = "Smarthotel";
                                    }
                                }

                                //Systempasswort
                                if (AnfrageKategorien_Temp.POS.Source.RequestorID.MessagePassword != null)
                                {
                                    // A null password leaves sSystemPasswort empty, which fails
                                    // the blank test below.
                                    sSystemPasswort = AnfrageKategorien_Temp.POS.Source.RequestorID.MessagePassword;
                                }

                                //Es wurde im Mapper eine Systemid eingegeben
                                if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                                {
                                    //Suche System
                                    Systeme oSystem = List_Systeme.Where(x => x.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && x.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper()).FirstOrDefault();

                                    // The lookup compares both ID and password after Trim and
                                    // ToUpper on each side, so " abc " matches "ABC".
                                    // FirstOrDefault gives null when no entry matches, and takes
                                    // the first when several match.
                                    if (oSystem == null)
                                    {
                                        return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId);
                                    }
                                }
                                else
                                {
                                    // Reached when either value is null, empty or only whitespace;
                                    // both are required.
                                    return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId);
                            }

                        }
                        else
                        {
                            return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId);
                        }
                    }
                    else
                    {
                        return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId);
                    }
                    #endregion

                    #region HotelId
                    // When HotelDescriptiveInfos or HotelDescriptiveInfo is null, the hotel checks
                    // and both switches are skipped, and the method ends in the 12/392 "both
                    // false" reply.
                    if (AnfrageKategorien_Temp.HotelDescriptiveInfos != null && AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo != null)
                    {
                        if (AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode != null)
                        {
                            // Writing the ref parameter here lets the caller, the later error
                            // replies and the catch block's logs see the requested hotel id even
                            // when a later check fails.
                            sHotelId = AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode.ToString();

                            //Prüfe, ob Hotelid existiert
                            if (!oFunctions.Check_HotelId(sHotelId))
                            {
                                // Existence is checked before the interface, so an unknown hotel
                                // gets 12/392 rather than 3/180.
                                return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId);
                            }

                            //Prüfe, ob Schnittstelle aktiv
                            if (!oFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                            {
                                // Uses the system id after the "Smarthotel" mapping above, not the
                                // raw RequestorID value.
                                return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId);
                            }
                        }
                        else
                        {
                            return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId);
                        }

                        #region Kategorien?
                        // A missing FacilityInfo or HotelInfo leaves its switch false.
                        if (AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo != null)
                        {
                            bSendGuestRooms = AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo.SendGuestRooms;
                        }

                        if (AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelInfo != null)
                        {
                            bSendData = AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelInfo.SendData;
                        }
                        #endregion
                    }
                    #endregion
                }

                // SendGuestRooms takes precedence. A request with SendGuestRooms="true" and
                // SendData="true" gets only the room-category reply, never the extra services. The
                // switches are set only behind the hotel checks, so both reply branches run only
                // for a hotel that passed them.
                if (bSendGuestRooms == true)
                {
                    return oOTA_HotelDescriptiveInfoRSFunctions.Get_Kategorien(sHotelId, sSystemId);
                }
                else if (bSendData == true)
                {
                    return oOTA_HotelDescriptiveInfoRSFunctions.Get_Extraleistungen(sHotelId, sSystemId);
                }
                else
                {
                    // Returned when neither switch is true, including the null-request and
                    // missing-HotelDescriptiveInfo cases.
                    return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "FacilityInfo SendGuestRooms=false and HotelInfo SendData=false", sHotelId, sSystemId);
                }
            }
            catch (Exception ex)
            {
                // The hotel id logged is whatever the ref parameter holds when the exception
                // occurs: the caller's value, or the HotelCode already read.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Both reports take the method name from reflection, which is "Get_Kategorien" for
                // either overload.
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrows the same exception with its stack trace after both reports are written.
                throw;
            }
        }

        /// <summary>
        /// Raw-XML variant. It deserializes the string into AnfrageKategorien, requires the request
        /// name in the text, then applies the same checks and error codes as the object overload.
        /// </summary>
        public string Get_Kategorien(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            Functions oFunctions = new Functions();

            try
            {
                OTA_HotelDescriptiveInfoRSFunctions oOTA_HotelDescriptiveInfoRSFunctions = new OTA_HotelDescriptiveInfoRSFunctions();
                // Deserialize needs a root element matching the XmlRoot of AnfrageKategorien.
                // Malformed XML or another root throws InvalidOperationException, which goes to
                // the catch block and is rethrown after logging. A null sXml makes the
                // StringReader constructor throw in the same way.
                XmlSerializer oSerializer = new XmlSerializer(typeof(OTA_HotelDescriptiveInfoRQ.AnfrageKategorien));

                var oReader = new StringReader(sXml);

                var AnfrageKategorien_Temp = (OTA_HotelDescriptiveInfoRQ.AnfrageKategorien)oSerializer.Deserialize(oReader);

                // Declared outside the if so the 7/848 reply below can pass them; they are still
                // empty there.
                string sSystemId = "";
                string sSystemPasswort = "";
                // Case-insensitive substring test on the whole text: it passes if the name appears
                // anywhere, for example "<ota_hoteldescriptiveinforq>". It runs only on text that
                // has already deserialized.
                if (sXml.ToUpper().Contains("OTA_HOTELDESCRIPTIVEINFORQ")) // Daten übereinstimmend
                {
                    bool bSendGuestRooms = false;
                    bool bSendData = false;

                    if (AnfrageKategorien_Temp != null)
                    {
                        #region POS
                        // Same POS, Source and RequestorID checks as the object overload, with the
                        // same 4/175 replies.
                        if (AnfrageKategorien_Temp.POS != null)
                        {
                            if (AnfrageKategorien_Temp.POS.Source != null)
                            {
                                if (AnfrageKategorien_Temp.POS.Source.RequestorID != null)
                                {
                                    //Systemid
                                    if (AnfrageKategorien_Temp.POS.Source.RequestorID.ID != null)
                                    {
                                        sSystemId = AnfrageKategorien_Temp.POS.Source.RequestorID.ID;

                                        // Same "Smarthotel" mapping as in the object overload,
                                        // applied before the system lookup.
                                        if (!string.IsNullOrWhiteSpace(sSystemId) && sSystemId == Common.sSystemIdSmarthotel)
                                        {
                                            sSystemId = "Smarthotel";
                                        }
                                    }

                                    //Systempasswort
                                    if (AnfrageKategorien_Temp.POS.Source.RequestorID.MessagePassword != null)
                                    {
                                        sSystemPasswort = AnfrageKategorien_Temp.POS.Source.RequestorID.MessagePassword;
                                    }

                                    //Es wurde im Mapper eine Systemid eingegeben
                                    if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                                    {
                                        //Suche System
                                        Systeme oSystem = List_Systeme.Where(x => x.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && x.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper()).FirstOrDefault();

                                        // The trimmed, case-insensitive match of ID and password
                                        // found no system entry.
                                        if (oSystem == null)
                                        {
                                            return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId);
                                        }
                                    }
                                    else
                                    {
                                        return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId);
                                    }
                                }
                                else
                                {
                                    return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId);
                                }

                            }
                            else
                            {
                                return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId);
                            }
                        }
                        else
                        {
                            return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId);
                        }
                        #endregion

                        #region HotelId
                        if (AnfrageKategorien_Temp.HotelDescriptiveInfos != null && AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo != null)
                        {
                            if (AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode != null)
                            {
                                // As in the object overload, the ref parameter gets the HotelCode
                                // before any hotel check runs.
                                sHotelId = AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode.ToString();

                                //Prüfe, ob Hotelid existiert
                                if (!oFunctions.Check_HotelId(sHotelId))
                                {
                                    return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId);
                                }

                                //Prüfe, ob Schnittstelle aktiv
                                if (!oFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                                {
                                    return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId);
                            }

                            #region Kategorien?
                            if (AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo != null)
                            {
                                bSendGuestRooms = AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo.SendGuestRooms;
                            }

                            if (AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelInfo != null)
                            {
                                bSendData = AnfrageKategorien_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelInfo.SendData;
                            }
                            #endregion
                        }
                        #endregion
                    }

                    // Same precedence: room categories win over extra services when both switches
                    // are true.
                    if (bSendGuestRooms == true)
                    {
                        return oOTA_HotelDescriptiveInfoRSFunctions.Get_Kategorien(sHotelId, sSystemId);
                    }
                    else if (bSendData == true)
                    {
                        return oOTA_HotelDescriptiveInfoRSFunctions.Get_Extraleistungen(sHotelId, sSystemId);
                    }
                    else
                    {
                        return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "FacilityInfo SendGuestRooms=false and HotelInfo SendData=false", sHotelId, sSystemId);
                    }
                }
                else
                {
                    // Returned when the text does not contain OTA_HotelDescriptiveInfoRQ in any
                    // letter case.
                    return oOTA_HotelDescriptiveInfoRSFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelDescriptiveInfoRQ expected", sHotelId, sSystemId);
                }
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrown unchanged after logging, so callers still see the original exception.
                throw;
            }
        }
    }
}
