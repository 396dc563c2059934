/*
 * Fetches HRS reservations for every hotel linked to the HRS interface and hands each response to
 * the response handler for saving. A stored program parameter marks the last run, and from it the
 * method derives the day from which changed reservations are requested. It then advances that
 * parameter before any hotel is processed. Each hotel is queried on the cloud service first, and
 * only if that attempt throws is the same request sent to the older service. Every step is logged,
 * with the client password masked in the request XML.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS_Cloud;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{    
    public class HRSHSVReservationInformationRequestFunctions
    {
        #region Constructor

        public HRSHSVReservationInformationRequestFunctions()
        {
        }

        #endregion // Constructor

        #region Public Methods

        /// <summary>
        /// Runs one synchronisation pass. The progress parameter is written before the hotel loop,
        /// so a pass that fails for some or all hotels still moves the next start point forward.
        /// </summary>
        public void Get_Reservierungen()
        {
            // Declared outside the try so the outer catch can report the hotel being processed; it
            // stays empty if the failure happens before the loop.
            string sHotelId = "";
            var fCheck = new Functions();

            try
            {
                DateTime dtNow = DateTime.Now;
                DateTime dtLastReservation = fCheck.Get_Datetime(fCheck.Get_ProgrammParameter("LAST_RESERVATION_HRS"));
                // Steps back five minutes from the last run. Only the date part of the result is
                // sent later, so a run shortly after midnight still asks for the previous day.
                DateTime dtRefreshFrom = dtLastReservation.Subtract(new TimeSpan(0, 5, 0));

                // Worked example: last run stored at 00:03, so the refresh start is 23:58 on the
                // previous day. The dates differ, so midnight of today is stored instead of the
                // current time. Once midnight is stored, later runs that day again land on the
                // previous day and store midnight again.
                if (dtNow.Date != dtRefreshFrom.Date)
                {
                    dtNow = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 0, 0, 0);
                }

                fCheck.Save_ProgrammParameter("LAST_RESERVATION_HRS", dtNow.ToString());

                HRSHSVReservationInformationResponseFunctions fResponse = new HRSHSVReservationInformationResponseFunctions();
                WebReferences.WebService_HRS.HSVService ws = new WebReferences.WebService_HRS.HSVService();
                HSVService wsCloud = new HSVService();
                // One row per hotel that uses the HRS interface; the loop reads its HOTEL_ID
                // column.
                DataTable dtHotels = fCheck.Get_HotelIdsZurSchnittstelle("HRS");

                for (int h = 0; h < dtHotels.Rows.Count; h++)
                {
                    // Per-hotel guard: an error for one hotel is logged and the loop moves on to
                    // the next.
                    try
                    {
                        sHotelId = fCheck.Check_NullValues(dtHotels.Rows[h]["HOTEL_ID"], "STRING").ToString();
                        fCheck.Write_SchnittstelleAblaufProtokoll("Reservierungen Hotel-ID: " + sHotelId, "ConnectReservierungen");

                        try
                        {
                            // Webservice HRSCloudReplication
                            HRSHSVReservationInformationRequest oRequest = new HRSHSVReservationInformationRequest()
                            {
                                credentials = new HRSCredentials()
                                {
                                    clientType = "<HRS_CLIENT_TYPE>",
                                    clientKey = "<HRS_CLIENT_KEY>",
                                    clientPassword = "<HRS_CLIENT_PASSWORD>"
                                },
                                locale = new HRSLocale()
                                {
                                    iso3Language = "DEU",
                                    isoCurrency = "EUR"
                                },
                                hotelKey = fCheck.Get_HotelIdSystem(sHotelId, "HRS"),
                                ipAddress = "203.0.113.10",
                                modificationTimestamp = new DateTime(dtRefreshFrom.Year, dtRefreshFrom.Month, dtRefreshFrom.Day),
                                modificationTimestampSpecified = true
                            };

                            // HRS Webdienst ansprechen
                            XmlSerializer requestSerializer = new XmlSerializer(typeof(HRSHSVReservationInformationRequest));
                            XmlSerializer responseSerializer = new XmlSerializer(typeof(HRSHSVReservationInformationResponse));

                            string xmlRequest = fCheck.Get_ResponseXml(requestSerializer, oRequest);
                            // The password is masked in the logged copy only; the request object
                            // sent to the service keeps the real value.
                            fCheck.Write_ProtokollWebservice("Connect", Mask_Passwort(xmlRequest, oRequest.credentials.clientPassword), "HRSHSVReservationInformationRequest", "hsvReservationInformation Request", sHotelId, "HRS");

                            HRSHSVReservationInformationResponse oResponse = wsCloud.hsvReservationInformation(oRequest);

                            string xmlResponse = fCheck.Get_ResponseXml(responseSerializer, oResponse);
                            // Saving comes before the response is logged. If saving throws, the
                            // response is not logged and the old service is tried as well.
                            fResponse.Save_Reservierungen(sHotelId, xmlResponse);

                            fCheck.Write_ProtokollWebservice("Connect", xmlResponse, "HRSHSVReservationInformationRequest", "hsvReservationInformation Response", sHotelId, "HRS");
                        
                        }
                        catch (Exception ex1)
                        {
                            fCheck.Write_SchnittstelleAblaufProtokoll("Reservierungen Fehler (neuer Webservice -> Neuer Versuch beim alten Webservice): " + ex1.Message, "ConnectReservierungen");
                            fCheck.Write_ProtokollWebservice("Connect", "Fehler bei HRS (neuer Webservice -> Neuer Versuch beim alten Webservice)", "HRSHSVReservationInformationRequest", "hsvReservationInformation Response", sHotelId, "HRS");
                            // The fallback builds the same request from the older web reference's
                            // types, because those classes are distinct from the cloud ones.
                            try
                            {
                                // Alter HRS-Webservice
                                WebReferences.WebService_HRS.HRSHSVReservationInformationRequest oRequest = new WebReferences.WebService_HRS.HRSHSVReservationInformationRequest()
                                {
                                    credentials = new WebReferences.WebService_HRS.HRSCredentials()
                                    {
                                        clientType = "<HRS_CLIENT_TYPE>",
                                        clientKey = "<HRS_CLIENT_KEY>",
                                        clientPassword = "<HRS_CLIENT_PASSWORD>"
                                    },
                                    locale = new WebReferences.WebService_HRS.HRSLocale()
                                    {
                                        iso3Language = "DEU",
                                        isoCurrency = "EUR"
                                    },
                                    hotelKey = fCheck.Get_HotelIdSystem(sHotelId, "HRS"),
                                    ipAddress = "203.0.113.10",
                                    modificationTimestamp = new DateTime(dtRefreshFrom.Year, dtRefreshFrom.Month, dtRefreshFrom.Day),
                                    modificationTimestampSpecified = true
                                };

                                // HRS Webdienst ansprechen
                                XmlSerializer requestSerializer = new XmlSerializer(typeof(WebReferences.WebService_HRS.HRSHSVReservationInformationRequest));
                                XmlSerializer responseSerializer = new XmlSerializer(typeof(WebReferences.WebService_HRS.HRSHSVReservationInformationResponse));

                                string xmlRequest = fCheck.Get_ResponseXml(requestSerializer, oRequest);
                                fCheck.Write_ProtokollWebservice("Connect", Mask_Passwort(xmlRequest, oRequest.credentials.clientPassword), "HRSHSVReservationInformationRequest", "hsvReservationInformation Request", sHotelId, "HRS");

                                WebReferences.WebService_HRS.HRSHSVReservationInformationResponse oResponse = ws.hsvReservationInformation(oRequest);

                                string xmlResponse = fCheck.Get_ResponseXml(responseSerializer, oResponse);
                                fResponse.Save_Reservierungen(sHotelId, xmlResponse);

                                fCheck.Write_ProtokollWebservice("Connect", xmlResponse, "HRSHSVReservationInformationRequest", "hsvReservationInformation Response", sHotelId, "HRS");

                            }
                            catch (Exception ex2)
                            {
                                fCheck.Write_SchnittstelleAblaufProtokoll("Reservierungen Fehler (alter Webservice): " + ex2.Message, "ConnectReservierungen");
                                fCheck.Write_ProtokollWebservice("Connect", "Fehler bei HRS (alter Webservice)", "HRSHSVReservationInformationRequest", "hsvReservationInformation Response", sHotelId, "HRS");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        fCheck.Write_SchnittstelleAblaufProtokoll("Reservierungen Fehler: " + ex.Message, "ConnectReservierungen");
                        fCheck.Write_ProtokollWebservice("Connect", "Fehler bei HRS", "HRSHSVReservationInformationRequest", "hsvReservationInformation Response", sHotelId, "HRS");
                    }
                }
            }
            catch (Exception ex)
            {
                fCheck.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fCheck.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion // Public Methods

        #region Private Methods

        /// <summary>
        /// Returns the XML with every occurrence of the password replaced by eight asterisks. Empty
        /// or null input is returned unchanged, because string.Replace rejects an empty search
        /// string.
        /// </summary>
        private static string Mask_Passwort(string sXml, string sPasswort)
        {
            if (string.IsNullOrEmpty(sXml) || string.IsNullOrEmpty(sPasswort))
            {
                return sXml;
            }

            return sXml.Replace(sPasswort, "********");
        }

        #endregion // Private Methods
    }
}
