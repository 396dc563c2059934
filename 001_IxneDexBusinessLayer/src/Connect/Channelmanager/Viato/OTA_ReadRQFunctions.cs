/*
 * Polls reservations for every hotel returned for the "Viato" interface with the filter "and
 * TYP='E'". For each hotel it loads that hotel's settings and, only when bReservierungen is set,
 * builds an OTA_ReadRQ for undelivered bookings. The request is sent to a fixed endpoint and the
 * raw reply goes to Save_Reservierung, which stores it. Both messages are then logged. All hotels
 * share one try block, so the first exception stops the loop for the remaining hotels; it is
 * logged against the hotel being processed and then rethrown.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Reflection;

using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;

using OTA_ReadRQ = IxneDex.BusinessLayer.Connect.Channelmanager.Viato.OTA_ReadRQ;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
    using OTA_ResRetrieveRSFunctions = global::IxneDex.BusinessLayer.Webservice.Channelmanager.Viato.OTA_ResRetrieveRSFunctions;
    public class OTA_ReadRQFunctions
    {
        public OTA_ReadRQFunctions()
        {
        }

        public void Get_Reservierungen()
        {
            // Declared outside the try so the catch block can report which hotel failed; it is
            // still "" if the failure happens before the first row is read.
            string sHotelId = "";
            Functions functions_Temp = new Functions();

            try
            {
                ViatoFunctions viatoFunctions_Temp = new ViatoFunctions();
                OTA_ResRetrieveRSFunctions otaResRetrieveRSFunctions_Temp = new OTA_ResRetrieveRSFunctions();

                // Liste der zu verarbeitenden Hotels anlegen

                DataTable dtBuchungen = new DataTable();
                dtBuchungen = functions_Temp.Get_HotelIdsZurSchnittstelle("Viato", "and TYP='E'", "");

                // Liste aller Hotels durchlaufen

                for (int i = 0; i < dtBuchungen.Rows.Count; i++)
                {
                    // Check_NullValues with "STRING" turns a database null in HOTEL_ID into a
                    // usable value before ToString.
                    sHotelId = functions_Temp.Check_NullValues(dtBuchungen.Rows[i]["HOTEL_ID"], "STRING").ToString();

                    // Hole die notwendigen Datenbankwerte
                    Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Viato Viato_Temp = viatoFunctions_Temp.Get_Viato(sHotelId, "Connect");

                    // Hotels without reservation retrieval enabled are skipped silently, with no
                    // request and no log entry.
                    if (Viato_Temp.bReservierungen == true)
                    {
                        // Xml Anfrage erstellen

                        OTA_ReadRQ.BuchungenRQ BuchungenRQ_Temp = new OTA_ReadRQ.BuchungenRQ
                        {
                            sTimeStamp = DateTime.UtcNow.ToString("o"),
                            sTarget = "Production",
                            sVersion = "1.000",
                            POS = new OTA_ReadRQ.POS
                            {
                                Source = new OTA_ReadRQ.Source
                                {
                                    sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER",
                                    RequestorID = new OTA_ReadRQ.RequestorID
                                    {
                                        sID = Viato_Temp.sRequestorId
                                    }
                                }
                            }
                        };

                        // The hotel code sent is the interface's own hotel ID from the settings,
                        // not the internal sHotelId.
                        OTA_ReadRQ.HotelReadRequest HotelReadRequest_Temp = new OTA_ReadRQ.HotelReadRequest
                        {
                            sHotelCode = Viato_Temp.sHotelIdViato,
                            SelectionCriteria = new OTA_ReadRQ.SelectionCriteria
                            {
                                sSelectionType = "Undelivered"
                            }
                        };

                        // Exactly one read request is sent per message, for the current hotel.
                        BuchungenRQ_Temp.List_HotelReadRequest.Add(HotelReadRequest_Temp);

                        var SerializerRQ = new XmlSerializer(typeof(OTA_ReadRQ.BuchungenRQ));
                        string sXmlRequest = functions_Temp.Get_ResponseXml(SerializerRQ, BuchungenRQ_Temp, null, "UTF-8");

                        // Holt die Daten vom Server mit den Abfragedaten

                        string sResponse = functions_Temp.Send_Request("http://cmm3.cm/ix/ota", sXmlRequest.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");
                        
                        // Saving happens before logging, so if Save_Reservierung throws, neither
                        // message is logged and the remaining hotels are not processed.
                        otaResRetrieveRSFunctions_Temp.Save_Reservierung(sResponse, sHotelId);

                        functions_Temp.Write_ProtokollWebservice("Connect", sXmlRequest, "OTA_ReadRQ", "OTA_ReadRQ Request", sHotelId, "Viato");
                        functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_ReadRQ", "OTA_ResRetrieveRS Response", sHotelId, "Viato");
                    }
                }
            }
            catch (Exception e)
            {
                functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                // Rethrowing means one hotel's failure reaches the caller instead of being handled
                // hotel by hotel.
                throw;
            }
        }
    }
}
