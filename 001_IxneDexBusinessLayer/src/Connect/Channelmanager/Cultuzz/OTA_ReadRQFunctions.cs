/*
 * Fetches reservations from the channel manager for every hotel linked to the "Cultuzz" interface
 * with TYP='E'. For each hotel it loads that hotel's Cultuzz settings and skips the hotel unless
 * bReservierungen is true. Otherwise it builds an OTA_ReadRQ.BuchungenRQ with fixed attribute
 * values and the hotel's Cultuzz id, serializes it and posts it. It passes the raw response to
 * OTA_ResRetrieveRSFunctions.Save_Reservierungen and then logs the request and the response.
 * Hotels are processed one after another in a single try block.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    public class OTA_ReadRQFunctions
    {
        #region Reservierungen holen

        public void Get_Reservierungen()
        {
            // Declared outside the try block so the catch can report the hotel being processed. If
            // the failure happens before the first row is read, it still holds its initial value.
            String sHotelId = "";
            
            Functions Functions = new Functions();
            try
            {
                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.CultuzzFunctions CultuzzFunctions = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.CultuzzFunctions();
                OTA_ResRetrieveRSFunctions OTA_ResRetrieveRSFunctions = new OTA_ResRetrieveRSFunctions();

                // The hotel list comes from Functions.Get_HotelIdsZurSchnittstelle. If it returns
                // no rows, the loop does nothing and no request is sent.
                DataTable dtHotels = Functions.Get_HotelIdsZurSchnittstelle("Cultuzz", "and TYP='E'", "");
                for (int i = 0; i < dtHotels.Rows.Count; i++)
                {
                    // The hotel id read here is used three ways: it selects the Cultuzz settings,
                    // it is passed to Save_Reservierungen, and it tags the log entries. The id
                    // placed in the request itself is Cultuzz.sHotelIdCultuzz.
                    sHotelId = Functions.Check_NullValues(dtHotels.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    //Parameter holen für Abfrage Reservierungen
                    Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Cultuzz Cultuzz = CultuzzFunctions.Get_Cultuzz(sHotelId, "Connect");

                    //bReservierungen = 1 => Parameter liegen vor; jetzt Request abschicken
                    if (Cultuzz.bReservierungen == true)
                    {
                        //-------------------------------------------------
                        //Klasse BuchungenRQ
                        //-------------------------------------------------
                        OTA_ReadRQ.BuchungenRQ Buchungen = new OTA_ReadRQ.BuchungenRQ()
                        {
                            sTarget = "Production",
                            sVersion = "3.30",
                            sPrimaryLangID = "de",
                            sReservationType = "3",
                            sReqRespVersion = "3.30",
                            POS = new OTA_ReadRQ.POS()
                            {
                                Source = new OTA_ReadRQ.Source()
                                {
                                    sAgentDutyCode = "AGENT_DUTY_CODE",
                                    sAgentSine = "13",
                                    RequestorID = new OTA_ReadRQ.RequestorID()
                                    {
                                        sID = Cultuzz.sHotelIdCultuzz,
                                        sType = "10",
                                        sIDContext = "CLTZ"
                                    },
                                    BookingChannel = new OTA_ReadRQ.BookingChannel()
                                    {
                                        sType = "4"
                                    }
                                }
                            }
                        };
                        // Exactly one read request is sent per hotel. It uses the same Cultuzz
                        // hotel id as RequestorID.sID, with the context "CLTZ" in both places.
                        OTA_ReadRQ.HotelReadRequest READ = new OTA_ReadRQ.HotelReadRequest()
                        {
                            sHotelCode = Cultuzz.sHotelIdCultuzz,
                            sHotelCodeContext = "CLTZ"
                        };
                        Buchungen.List_HotelReadRequest.Add(READ);
                        
                        //-------------------------------------------------
                        //Boddy aufbauen
                        //-------------------------------------------------
                        //XML aufbauen (Objekt in XML umwandeln)
                        XmlSerializer SerializerABR = new XmlSerializer(typeof(OTA_ReadRQ.BuchungenRQ));
                        // The full serialized text is logged below, but only the text from index
                        // 39 onward is posted. If Get_ResponseXml returns fewer than 39
                        // characters, Substring throws ArgumentOutOfRangeException, which ends the
                        // whole run.
                        String sBodyRequest = Functions.Get_ResponseXml(SerializerABR, Buchungen, null, "UTF-8");

                        //-------------------------------------------------
                        //Methode: OTA_ResRetrieveRS
                        //-------------------------------------------------
                        String sResponse = Functions.Send_Request("https://cultswitch.cultuzz.de:8443/cultswitch/processOTA", sBodyRequest.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");
                        // Runs before any webservice logging. If Send_Request or
                        // Save_Reservierungen throws, neither the request nor the response of that
                        // hotel is written to the webservice protocol.
                        OTA_ResRetrieveRSFunctions.Save_Reservierungen(sHotelId, sResponse);

                        //Protokoll
                        Functions.Write_ProtokollWebservice("Connect", sBodyRequest, "OTA_ReadRQ", "OTA_ReadRQ Request", sHotelId, "Cultuzz", null, null);
                        // Each processed hotel produces two protocol entries: the request body and
                        // the raw response. Both are tagged "OTA_ReadRQ" and carry the internal
                        // hotel id.
                        Functions.Write_ProtokollWebservice("Connect", sResponse, "OTA_ReadRQ", "OTA_ResRetrieveRS Response", sHotelId, "Cultuzz", null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the loop, so the remaining hotels are not queried. The error
                // is logged and emailed with the current hotel id and then rethrown to the caller.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion
    }
}
