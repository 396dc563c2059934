/*
 * Handles one rate-plan request from end to end. The request XML is deserialized into
 * OTA_HotelRatePlanRQ.AnfrageRaten, the requestor credentials in POS are checked against the
 * permitted systems, and each requested plan's hotel code is checked for existence and an active
 * interface. For every plan that passes, OTA_HotelRatePlanRSFunctions.Get_Kategorien supplies a
 * RatePlan that is added to an OTA_HotelRatePlanRS.AntwortRaten response, which is then serialized
 * to an XML string with the UTF-8 encoding name. Any failed check returns an error document from
 * Create_Error instead, and unexpected exceptions are logged, mailed and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelRatePlanRQFunctions
    {
        /// <summary>
        /// Testet den Requestor den Kategorien
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="List_Systeme">Zugelassene Systeme</param>
        /// <param name="sXml">Xml im recht de OTA_HotelRatePlanRQ</param>
        /// <returns></returns>
        public string Get_Raten(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            // Functions
            Functions oFunctions = new Functions();

            try
            {
                // This helper supplies both the per-hotel rate plans and every error document
                // returned below.
                OTA_HotelRatePlanRSFunctions oClassFunctions = new OTA_HotelRatePlanRSFunctions();
                // The response is filled step by step and is only serialized if every check
                // passes.
                OTA_HotelRatePlanRS.AntwortRaten oRS = new OTA_HotelRatePlanRS.AntwortRaten();

                // Request OTA_HotelRatePlan
                System.Xml.Serialization.XmlSerializer serializerRQ = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelRatePlanRQ.AnfrageRaten));
                System.IO.TextReader inStream = new System.IO.StringReader(sXml);
                // Malformed XML, or non-integer text in the integer elements, throws here and ends
                // in the catch block below.
                OTA_HotelRatePlanRQ.AnfrageRaten RQ = (OTA_HotelRatePlanRQ.AnfrageRaten)serializerRQ.Deserialize(inStream);


                // Both values stay empty until they are read from POS. sSystemId is passed into
                // every error document, so errors raised before it is read carry an empty system
                // name.
                string sSystemId = "";
                string sSystemPasswort = "";

                // Prüfung Root Tag
                if (sXml.ToUpper().Contains("OTA_HOTELRATEPLANRQ"))
                {
                    // Header
                    oRS.Success = new object();
                    // The response time stamp is UTC in the round-trip "o" format, so it ends in
                    // Z.
                    oRS.TimeStamp = Convert.ToDateTime(DateTime.UtcNow).ToString("o");
                    oRS.Version = "1";
                    oRS.PrimaryLangID = "eng";
                    oRS.Target = "Production";
                    // EchoToken is day plus month plus year minus 1000, followed by the local time
                    // as HHmmss; for day 10, month 6 and year 2010 at 09:05:07 the prefix is
                    // 10+6+2010-1000 = 1036 and the token is "1036090507".
                    oRS.EchoToken = (Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000).ToString() + DateTime.Now.ToString("HHmmss");

                    // A null result skips all checks, and the response is sent with its header
                    // only.
                    if (RQ != null)
                        {
                        // Tag POS
                        if (RQ.POS != null)
                        {
                            if (RQ.POS.Source != null)
                            {
                                if (RQ.POS.Source.RequestorID != null)
                                {
                                    if (RQ.POS.Source.RequestorID.ID != null)
                                    {
                                        sSystemId = RQ.POS.Source.RequestorID.ID;
                                        // A requestor ID equal to the configured Smarthotel ID is
                                        // replaced by the name "Smarthotel", so the lookup in
                                        // List_Systeme, the interface check and later error
                                        // documents all use that name instead of the raw ID.
                                        if ((!string.IsNullOrWhiteSpace(sSystemId)) && (sSystemId == Common.sSystemIdSmarthotel))
                                        {
                                            sSystemId = "Smarthotel";
                                        }
                                    }
                                    if (RQ.POS.Source.RequestorID.MessagePassword != null)
                                    {
                                        sSystemPasswort = RQ.POS.Source.RequestorID.MessagePassword;
                                    }

                                    // Both values must be present and not blank; otherwise the
                                    // request is rejected before any lookup.
                                    if ((!string.IsNullOrWhiteSpace(sSystemId)) && (!string.IsNullOrWhiteSpace(sSystemPasswort)))
                                    {
                                        // FirstOrDefault yields null when no entry of List_Systeme
                                        // matches both the requestor ID and the password, which
                                        // rejects the request.
                                        if (List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper()) == null)
                                        {
                                            // Every credential and POS failure uses type 4 and
                                            // code 175, and the failures differ only in their
                                            // message text.
                                            return oClassFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId);
                                        }
                                    }
                                    else
                                    {
                                        return oClassFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId);
                                    }
                                }
                                else
                                {
                                    return oClassFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return oClassFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId);
                            }
                        }
                        else
                        {
                            return oClassFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId);
                        }

                        // Tag RatePlans
                        if (RQ.RatePlans != null)
                        {
                            // Plans are handled in order. The first plan that fails a check
                            // returns an error document, and any plans already added to oRS are
                            // discarded with it.
                            for (int z = 0; z < RQ.RatePlans.Count; z++)
                            {
                                // Tag HotelRef
                                if (RQ.RatePlans[z].HotelRef != null)
                                {
                                    if (RQ.RatePlans[z].HotelRef.HotelCode != null)
                                    {
                                        // Writing the hotel code into the ref parameter lets the
                                        // caller see the code of the last plan processed, and
                                        // later error documents name that hotel.
                                        sHotelId = RQ.RatePlans[z].HotelRef.HotelCode.ToString();
                                        // Prüfung Hotelid
                                        if (!oFunctions.Check_HotelId(sHotelId))
                                        {
                                            // Error 12/392 is returned when Check_HotelId does not
                                            // accept the code.
                                            return oClassFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId);
                                        }
                                        // Prüfung ob Schnittstelle zu dem Hotel und den Schnittstelle überhaupt besteht
                                        if (!oFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                                        {
                                            // Check_Schnittstelle is called with the hotel and the
                                            // resolved system name, and a false result gives error
                                            // 3/180.
                                            return oClassFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId);
                                        }
                                    }
                                    else
                                    {
                                        // Every deserialized plan has a HotelRef, so a plan whose
                                        // HotelRef element or HotelCode attribute is absent ends
                                        // up here.
                                        return oClassFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId);
                                    }
                                }

                                // Proceses
                                oRS.RatePlans.Add(oClassFunctions.Get_Kategorien(sHotelId));
                            }
                        }
                    }
                    // HotelAvail Respond
                    System.Xml.Serialization.XmlSerializer serializerRS = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelRatePlanRS.AntwortRaten));

                    // Reached after all plans pass or when RQ is null; the response is serialized
                    // with the UTF-8 encoding name passed to Get_ResponseXml.
                    return oFunctions.Get_ResponseXml(serializerRS, oRS, null, "UTF-8");
                }
                else
                {
                    // Returned when the upper-cased request text does not contain
                    // OTA_HOTELRATEPLANRQ.
                    return oClassFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelRatePlanRQ expected", sHotelId, sSystemId);
                }
            }
            catch (Exception ErrorObj)
            {
                // The failure is written to the error log and mailed, and then throw rethrows it
                // with its original stack trace.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ErrorObj.Message, ErrorObj.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ErrorObj.Message, ErrorObj.StackTrace);
                throw;
            }
        }
    }
}
