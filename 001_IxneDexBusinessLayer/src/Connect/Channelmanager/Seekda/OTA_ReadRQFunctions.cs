/*
 * Polls Seekda for reservations and hands them to the reservation import. For each hotel
 * registered for the SEEKDA interface, every active access with reservations enabled gets an
 * OTA_ReadRQ covering the last 30 minutes. The response is deserialized and split into one message
 * per reservation. Each message is passed, with a normalized status, to Save_Reservierungen. A
 * failure on one access is logged, and the loop continues with the next access.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using OTA_ReadRQ = IxneDex.BusinessLayer.Connect.Channelmanager.Tomas.OTA_ReadRQ;
using SeekdaEinstellungen = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Seekda;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Seekda
{
    /// <summary>
    /// Holt die Reservierungen der letzten 30 Minuten von Seekda (OTA_ReadRQ, Antwort OTA_ResRetrieveRS)
    /// und übergibt jede Reservierung mit ihrem ResStatus an OTA_ResRetrieveRSFunctions.Save_Reservierungen.
    /// Die OTA_ReadRQ-Datenklassen sind die von Tomas (dieselbe OTA-Nachricht).
    /// </summary>
    public class OTA_ReadRQFunctions
    {
        private const string sUrlSeekda = "https://switch.seekda.com/switch/1.009/ChannelConnect";

        public OTA_ReadRQFunctions()
        { }

        public void GetReservierungen()
        {
            // Declared outside the loops so that both catch blocks can log the hotel that was
            // being processed.
            string sHotelId = "";
            Functions Functions_Temp = new Functions();
            try
            {
                // The window start is fixed once per run, while the end is taken per request, so
                // later accesses ask for a slightly wider span.
                DateTime DateTime_Zeitpunkt = DateTime.Now.Subtract(new TimeSpan(0, 30, 0));
                SeekdaFunctions SeekdaFunctions_Temp = new SeekdaFunctions();
                OTA_ResRetrieveRSFunctions OTA_ResRetrieveRSFunctions_Temp = new OTA_ResRetrieveRSFunctions();

                DataTable DataTable_Hotels = Functions_Temp.Get_HotelIdsZurSchnittstelle("SEEKDA", "", "");
                for (int i = 0; i < DataTable_Hotels.Rows.Count; i++)
                {
                    sHotelId = Functions_Temp.Check_NullValues(DataTable_Hotels.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    List<SeekdaEinstellungen> List_Seekda = SeekdaFunctions_Temp.Get_SeekdaListe(sHotelId);
                    // Hotels that fail Check_HotelId or have no access list are skipped before
                    // anything is logged or sent.
                    if (!Functions_Temp.Check_HotelId(sHotelId) || List_Seekda == null)
                    {
                        continue;
                    }
                    Functions_Temp.Write_SchnittstelleAblaufProtokoll("Seekda - Hotel-ID: " + sHotelId, "ConnectReservierungen");

                    for (int j = 0; j < List_Seekda.Count; j++)
                    {
                        // Each access has its own try block, so one failing request or reservation
                        // does not stop the other accesses and hotels.
                        try
                        {
                            // The full access is loaded with the user Connect. Only active
                            // accesses with the reservation switch set are polled.
                            SeekdaEinstellungen Seekda_Temp = SeekdaFunctions_Temp.Get_Seekda(sHotelId, "Connect", List_Seekda[j].sHotelIdSeekda);
                            if (Seekda_Temp == null || !Seekda_Temp.bAktiv || !Seekda_Temp.bReservierungen)
                            {
                                continue;
                            }

                            OTA_ReadRQ.BuchungenRQ BuchungenRQ_Temp = new OTA_ReadRQ.BuchungenRQ()
                            {
                                sTarget = "Production",
                                sVersion = "1.001"
                            };
                            BuchungenRQ_Temp.POS.Source.sTerminalID = "203.0.113.74";
                            BuchungenRQ_Temp.POS.Source.RequestorID.sURL = Seekda_Temp.sBenutzername;
                            BuchungenRQ_Temp.POS.Source.RequestorID.sMessagePassword = Seekda_Temp.sPasswort;
                            BuchungenRQ_Temp.POS.Source.RequestorID.sID = Guid.NewGuid().ToString();
                            BuchungenRQ_Temp.POS.Source.RequestorID.sType = "10";
                            // The request holds a single HotelReadRequest with the Seekda hotel
                            // code and the time window, formatted without a time zone.
                            BuchungenRQ_Temp.List_HotelReadRequest.Add(new OTA_ReadRQ.HotelReadRequest()
                            {
                                sHotelCode = Seekda_Temp.sHotelIdSeekda,
                                Verification = new OTA_ReadRQ.Verification()
                                {
                                    ReservationTimeSpan = new OTA_ReadRQ.ReservationTimeSpan()
                                    {
                                        sStart = DateTime_Zeitpunkt.ToString("yyyy-MM-ddTHH:mm:ss"),
                                        sEnd = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
                                    }
                                }
                            });

                            XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                            XmlSerializerNamespaces_Temp.Add("ota", "http://www.opentravel.org/OTA/2003/05");
                            // Unlike the rate message, this serializer also gets the OTA namespace
                            // as its default namespace.
                            XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_ReadRQ.BuchungenRQ), "http://www.opentravel.org/OTA/2003/05");
                            string sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, BuchungenRQ_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                            // Only the logged copy has the password masked.
                            string sProtokoll = string.IsNullOrEmpty(Seekda_Temp.sPasswort) ? sRequest : sRequest.Replace(Seekda_Temp.sPasswort, "********");

                            Functions_Temp.Write_ProtokollWebservice("Connect", sProtokoll, "OTA_ReadRQ", sUrlSeekda + " Request", sHotelId, "Seekda", null, null);
                            string sResponse = Functions_Temp.Send_Request(sUrlSeekda, sRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_ReadRQ", sUrlSeekda + " Response", sHotelId, "Seekda", null, null);

                            // Empty responses and responses containing an Errors element, with or
                            // without a prefix, are skipped without saving; they have already been
                            // logged above.
                            if (string.IsNullOrWhiteSpace(sResponse) || sResponse.ToUpper().Contains("<ERRORS") || sResponse.ToUpper().Contains(":ERRORS"))
                            {
                                continue;
                            }

                            // Save_Reservierungen verarbeitet eine Nachricht mit einem Status: jede Reservierung einzeln mit ihrem ResStatus übergeben
                            XmlSerializer XmlSerializer_Antwort = new XmlSerializer(typeof(OTA_ResRetrieveRS.BuchungenRS));
                            // The ota: and seekda: prefixes are removed from the text before
                            // deserializing.
                            OTA_ResRetrieveRS.BuchungenRS BuchungenRS_Temp = (OTA_ResRetrieveRS.BuchungenRS)XmlSerializer_Antwort.Deserialize(new StringReader(sResponse.Replace("ota:", "").Replace("seekda:", "")));
                            if (BuchungenRS_Temp != null && BuchungenRS_Temp.List_HotelReservation != null)
                            {
                                for (int k = 0; k < BuchungenRS_Temp.List_HotelReservation.Count; k++)
                                {
                                    // A copy holding just this one reservation is serialized
                                    // again, so each call of Save_Reservierungen gets exactly one
                                    // reservation.
                                    OTA_ResRetrieveRS.BuchungenRS BuchungenRS_Einzeln = new OTA_ResRetrieveRS.BuchungenRS()
                                    {
                                        List_HotelReservation = new List<OTA_ResRetrieveRS.HotelReservation> { BuchungenRS_Temp.List_HotelReservation[k] }
                                    };
                                    // No namespaces are passed when serializing the single
                                    // reservation.
                                    string sReservierung = Functions_Temp.Get_ResponseXml(XmlSerializer_Antwort, BuchungenRS_Einzeln, null, "UTF-8");
                                    string sStatus = BuchungenRS_Temp.List_HotelReservation[k].sResStatus ?? "";
                                    // Statuses are compared trimmed and case-insensitively: Book
                                    // and Commit become RESERVED, and Cancel becomes CANCELLED.
                                    // Any other status is passed on unchanged, and a missing one
                                    // is passed as an empty string.
                                    if (sStatus.Trim().ToUpper() == "BOOK" || sStatus.Trim().ToUpper() == "COMMIT")
                                    {
                                        sStatus = "RESERVED";
                                    }
                                    else if (sStatus.Trim().ToUpper() == "CANCEL")
                                    {
                                        sStatus = "CANCELLED";
                                    }
                                    OTA_ResRetrieveRSFunctions_Temp.Save_Reservierungen(sHotelId, sReservierung, Seekda_Temp, sStatus);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error goes to both the process log and the error log; no mail is
                            // sent at this level.
                            Functions_Temp.Write_SchnittstelleAblaufProtokoll("Seekda - Reservierungen Fehler: " + ex.Message, "ConnectReservierungen");
                            Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only errors outside the per-access loop reach here, such as a failure reading
                // the hotel list. They are logged and mailed, and the run ends.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
