/*
 * Answers a request for a hotel's reservations. It deserializes the XML into
 * OTA_ReadRQ.AnfrageBuchungenHotel, extracts the system and hotel credentials, and checks them in
 * a fixed order. At the first failure it returns an error document from
 * OTA_ErrorRSFunctions.Create_Error. When all checks pass, it loads two reservation lists for the
 * hotel and concatenates an OTA_ResRetrieveRS reply, handing each list to a builder chosen by the
 * system id. As with Delete_Reservierungen, sSystem and sHotelId are written back through ref as
 * soon as they are read.
 */
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    public class OTA_ReadRQFunctions
    {
        #region Get_Reservierungen
        // Methode erwartet die sHotelId und eine Liste der Systeme
        public String Get_Reservierungen(ref String sHotelId, ref String sSystem, List<Systeme> List_Systeme, string sXml)
        {
            Functions oFunctions = new Functions();

            try
            {
                String sHotelPasswort = "";
                String sSystemId = "";
                String sSystemPasswort = "";

                OTA_ErrorRSFunctions oError = new OTA_ErrorRSFunctions();

                XmlSerializer serializer = new XmlSerializer(typeof(OTA_ReadRQ.AnfrageBuchungenHotel));
                // Deserialized with namespace handling off and DTDs prohibited, the same way as
                // the delete request.
                OTA_ReadRQ.AnfrageBuchungenHotel oRequest = (OTA_ReadRQ.AnfrageBuchungenHotel)serializer.Deserialize(new XmlTextReader(new StringReader(sXml)) { Namespaces = false, DtdProcessing = DtdProcessing.Prohibit });


                if (oRequest != null)
                {
                    if (oRequest.Informationen != null && oRequest.Informationen.Quelle != null)
                    {
                        if (oRequest.Informationen.Quelle.sSystemId != null)
                        {
                            sSystemId = oRequest.Informationen.Quelle.sSystemId;
                            sSystem = sSystemId;
                        }
                        if (oRequest.Informationen.Quelle.sPasswort != null)
                        {
                            sSystemPasswort = oRequest.Informationen.Quelle.sPasswort;
                        }
                        if (oRequest.Informationen.Quelle.Id != null)
                        {
                            if (oRequest.Informationen.Quelle.Id.sHotelId != null)
                            {
                                sHotelId = oRequest.Informationen.Quelle.Id.sHotelId;
                            }
                            if (oRequest.Informationen.Quelle.Id.sPasswort != null)
                            {
                                sHotelPasswort = oRequest.Informationen.Quelle.Id.sPasswort;
                            }
                        }
                    }
                }
                else
                {
                    // No credentials have been read at this point, so sSystemId is still empty in
                    // the error call.
                    return oError.Create_Error("No action identified", sHotelId, sSystemId);
                }

                if (!String.IsNullOrWhiteSpace(sSystemId) && !String.IsNullOrWhiteSpace(sSystemPasswort))
                {
                    // The requestor id and the password must both match one configured system
                    // after trimming and upper-casing.
                    Systeme oSystem = List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper());
                    if (oSystem == null)
                    {
                        return oError.Create_Error("PMS (" + sSystemId + ") and/or PMS-ID (" + sSystemPasswort + ") do not match", sHotelId, sSystemId);
                    }
                }
                else
                {
                    return oError.Create_Error("PMS (" + sSystemId + ") and/or PMS-ID (" + sSystemPasswort + ") do not match", sHotelId, sSystemId);
                }

                // Unlike the delete path, a blank hotel password stops the request here. The three
                // checks then run in order (existence, password, interface activation), and the
                // first one that fails decides the error text.
                if (!String.IsNullOrWhiteSpace(sHotelId) && !String.IsNullOrWhiteSpace(sHotelPasswort))
                {
                    if (!oFunctions.Check_HotelId(sHotelId))
                    {
                        return oError.Create_Error("Could not find the hotel with the ID " + sHotelId + " PMS=" + sSystemId + " PW=" + sSystemPasswort, sHotelId, sSystemId);
                    }
                    if (!oFunctions.Check_HotelIdKennwort(sHotelId, sHotelPasswort, sSystemId))
                    {
                        return oError.Create_Error("ID and MessagePassword not valid", sHotelId, sSystemId);
                    }
                    if (!oFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                    {
                        return oError.Create_Error("Interface not activated for user-ID " + sHotelId, sHotelId, sSystemId);
                    }
                }
                else
                {
                    return oError.Create_Error("Attribute AgentSine or AgentDutyCode missing", sHotelId, sSystemId);
                }

                ReservierungenFunctions oFunction1 = new ReservierungenFunctions();
                HotelReservationNeuFunctions oFunctionHRNeu = new HotelReservationNeuFunctions();
                HotelReservationStornoFunctions oFunctionHRStorno = new HotelReservationStornoFunctions();
                HS3.HotelReservationFunctions oFunctionHS3 = new HS3.HotelReservationFunctions();

                // The first list feeds the HotelReservationNeuFunctions builder and the second
                // feeds the HotelReservationStornoFunctions builder. Both are read only after
                // every check has passed.
                ReservierungListe oList = oFunction1.Get_ReservierunglisteConnect(sHotelId);

                ReservierungListe oListStorno = oFunction1.Get_ReservierunglisteStornoConnect(sHotelId);

                //Response
                StringBuilder sbResponse = new StringBuilder();
                // The reply is assembled as raw text, so each Get_Xml fragment is inserted
                // verbatim. Its unprefixed elements fall into the default OTA namespace declared
                // on the root.
                sbResponse.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                // TimeStamp uses DateTime.UtcNow with the round-trip format "o", which gives a
                // full UTC date and time with fractional seconds and a trailing Z.
                sbResponse.Append("<OTA_ResRetrieveRS xmlns=\"http://www.opentravel.org/OTA/2003/05\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.opentravel.org/OTA/2003/05 OTA_ResRetrieveRS.xsd\" Target=\"Production\" TimeStamp=\"" + DateTime.UtcNow.ToString("o") + "\" Version=\"2.100\">");
                sbResponse.Append("<Success/>");
                sbResponse.Append("<ReservationsList>");
                // With no reservations, the reply still contains Success and an empty
                // ReservationsList element.
                if (oList.L_R.Count > 0)
                {
                    // When the system id is HS3 (matched trimmed and case-insensitively), the
                    // whole list goes to one HS3 call that also gets the hotel id. Any other
                    // system gets one fragment per reservation.
                    if (sSystemId.Trim().ToUpper() == "HS3")
                    {
                        sbResponse.Append(oFunctionHS3.Get_Xml(oList.L_R, sSystemId, sHotelId));
                    }
                    else
                    {
                        for (int f = 0; f < oList.L_R.Count; f++)
                        {
                            sbResponse.Append(oFunctionHRNeu.Get_Xml(oList.L_R[f], sSystemId));
                        }
                    }
                }
                if (oListStorno.L_R.Count > 0)
                {
                    if (sSystemId.Trim().ToUpper() == "HS3")
                    {
                        // HS3 gets a second, separate call for the second list, so that output
                        // follows the fragment from the first list.
                        sbResponse.Append(oFunctionHS3.Get_Xml(oListStorno.L_R, sSystemId, sHotelId));
                    }
                    else
                    {
                        for (int f = 0; f < oListStorno.L_R.Count; f++)
                        {
                            sbResponse.Append(oFunctionHRStorno.Get_Xml(oListStorno.L_R[f], sSystemId));
                        }
                    }
                }
                sbResponse.Append("</ReservationsList>");
                sbResponse.Append("</OTA_ResRetrieveRS>");

                return sbResponse.ToString();
            }
            catch (Exception e)
            {
                // The exception is logged with the hotel id known so far and then rethrown, so the
                // caller receives the exception rather than an error document.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
