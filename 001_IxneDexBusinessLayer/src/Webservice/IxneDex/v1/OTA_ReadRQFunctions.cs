/*
 * Authenticates an OTA_ReadRQ request and, if it passes, fetches the hotel's reservations. The
 * request is deserialized and its requestor ID, password and hotel code are extracted. The ID and
 * password are matched against the configured Systeme list. The hotel and its interface are then
 * checked before OTA_HotelResNotifRQFunctions builds the answer. Each rejected check returns an
 * error message from OTA_ErrorRSFunctions.Create_Error instead of throwing. Other exceptions are
 * logged, emailed and rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Webservice.PMS;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    public class OTA_ReadRQFunctions
    {
        public OTA_ReadRQFunctions()
        {

        }

        #region Methoden

        /// <summary>
        /// Verarbeitet die XML-Suchanfrage
        /// </summary>
        /// <param name="sHotelId">HotelId zurückgeben</param>
        /// <param name="sSystem">System zurückgeben</param>
        /// <param name="List_Systeme">Systeme-Liste</param>
        /// <param name="sXml">XML-String</param>
        /// <returns>Reservierungsdaten</returns>
        public string Get_Reservierungen(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            Functions cls_Functions = new Functions();
            try
            {
                string sPasswort = "";
                string sSystemId = "";

                OTA_ErrorRSFunctions cls_OTA_ErrorRSFunctions = new PMS.OTA_ErrorRSFunctions();

                OTA_HotelResNotifRQFunctions cls_OTA_HotelResNotifRQFunctions = new OTA_HotelResNotifRQFunctions();

                XmlSerializer serializer = new XmlSerializer(typeof(OTA_ReadRQ.ReservierungenRQ));
                OTA_ReadRQ.ReservierungenRQ t = (OTA_ReadRQ.ReservierungenRQ)serializer.Deserialize(new StringReader(sXml));
                if (t != null)
                {
                    if (t.Informationen != null)
                    {
                        if (t.Informationen.Quelle != null)
                        {
                            if (t.Informationen.Quelle.Id != null)
                            {
                                if (t.Informationen.Quelle.Id.sPasswort != null)
                                {
                                    sPasswort = t.Informationen.Quelle.Id.sPasswort;
                                }
                                if (t.Informationen.Quelle.Id.sPassword != null)
                                {
                                    // This is assigned after MessagePasswort, so MessagePassword
                                    // takes precedence when both attributes are present.
                                    sPasswort = t.Informationen.Quelle.Id.sPassword;
                                }
                                if (t.Informationen.Quelle.Id.sSystemId != null)
                                {
                                    sSystemId = t.Informationen.Quelle.Id.sSystemId;
                                    // The ref parameters are overwritten only when the request
                                    // carries the value. On an error return the caller sees
                                    // whatever has been read so far, and otherwise keeps what it
                                    // passed in.
                                    sSystem = sSystemId;
                                }
                            }
                        }
                    }
                    if (t.Anfragen != null)
                    {
                        if (t.Anfragen.Anfrage != null)
                        {
                            if (t.Anfragen.Anfrage.sHotelId != null)
                            {
                                sHotelId = t.Anfragen.Anfrage.sHotelId;
                            }
                        }
                    }
                }
                else
                {
                    // This branch covers a null result from Deserialize. Malformed XML throws
                    // instead and goes to the catch.
                    return cls_OTA_ErrorRSFunctions.Create_Error("No action identified", sHotelId, sSystemId);
                }

                if (!string.IsNullOrWhiteSpace(sSystemId) &&
                    !string.IsNullOrWhiteSpace(sPasswort))
                {
                    // Matching trims and ignores letter case on both sides. For example, a
                    // requestor ID " pms1 " matches an entry stored as "PMS1".
                    List<Systeme> List_Systeme_Temp = List_Systeme.Where(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() &&
                                                                              o.sPasswort.Trim().ToUpper() == sPasswort.Trim().ToUpper()).ToList();
                    // ToList never returns null, so an empty match list is what triggers this
                    // error.
                    if (List_Systeme_Temp == null || List_Systeme_Temp.FirstOrDefault() == null)
                    {
                        return cls_OTA_ErrorRSFunctions.Create_Error("PMS (" + sSystemId + ") and/or PMS-ID (" + sPasswort + ") do not match", sHotelId, sSystemId);
                    }
                }
                else
                {
                    // A blank requestor ID or a blank password is rejected before any list lookup.
                    return cls_OTA_ErrorRSFunctions.Create_Error("PMS (" + sSystemId + ") and/or PMS-ID (" + sPasswort + ") do not match", sHotelId, sSystemId);
                }

                // With a blank hotel code, the hotel and interface checks are skipped and the
                // fetch runs with that blank ID.
                if (!string.IsNullOrWhiteSpace(sHotelId))
                {
                    if (cls_Functions.Check_HotelId(sHotelId) == false)
                    {
                        return cls_OTA_ErrorRSFunctions.Create_Error("Could not find the hotel with the ID " + sHotelId + " PMS=" + sSystemId + " PW=" + sPasswort, sHotelId, sSystemId);
                    }
                    if (!string.IsNullOrWhiteSpace(sSystemId))
                    {
                        // The interface must be active for this hotel under the requestor ID as
                        // system name. The last argument is true here, while Get_System passes
                        // false.
                        if (cls_Functions.Check_Schnittstelle(sHotelId, sSystemId, "", true) == false)
                        {
                            return cls_OTA_ErrorRSFunctions.Create_Error("Interface not activated for user-ID " + sHotelId, sHotelId, sSystemId);
                        }
                    }
                    else
                    {
                        return cls_OTA_ErrorRSFunctions.Create_Error("PMS missing", sHotelId, sSystemId);
                    }
                }

                // The reservation answer comes from OTA_HotelResNotifRQFunctions, given the hotel
                // ID and the requestor ID.
                return cls_OTA_HotelResNotifRQFunctions.Get_Reservierungen(sHotelId, sSystemId);
            }
            catch (Exception ex)
            {
                // The error is logged under sHotelId as read so far. If the failure came before
                // the hotel code was read, this is still the caller's value.
                cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion Methoden
    }
}
