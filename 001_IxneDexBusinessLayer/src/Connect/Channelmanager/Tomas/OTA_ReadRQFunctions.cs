/*
 * Polls the TOMAS channel manager for reservations. For every IxneDex hotel linked to the TOMAS
 * interface, it looks up the hotel's TOMAS entries. For each active entry with reservations
 * enabled, it builds an OTA_ReadRQ.BuchungenRQ, serializes it, POSTs it, and passes the raw
 * response text to OTA_ResRetrieveRSFunctions.Save_Reservierungen. Both request and response go to
 * the web-service protocol, the request with its password masked. A single try block covers the
 * whole run, so the first exception stops all remaining hotels and is reported once.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Tomas
{
    using IxneDex = global::IxneDex;
    public class OTA_ReadRQFunctions
    {
        public OTA_ReadRQFunctions()
        { }


        /// <summary>
        /// Holt neue Reservierungen aller aktiven Hotels ab
        /// </summary>
        public void Get_Reservierungen()
        {
            // Declared outside the try so the catch can report the hotel being processed when the
            // error occurred; it is still empty if the failure happens before the first row.
            string sHotelIdCaesar = "";


            Functions cls_Functions = new Functions();
            try
            {
                // Start of the query window, taken once per run. A run at 10:00:00 asks for
                // 09:30:00 up to the moment each request is built, so hotels handled later get a
                // slightly longer window.
                DateTime dtZeitpunkt = DateTime.Now.Subtract(new TimeSpan(0, 30, 0));

                //Instanzierung
                TomasFunctions cls_TomasFunctions = new TomasFunctions();
                OTA_ResRetrieveRSFunctions cls_ResRetrieveRSFunctions = new OTA_ResRetrieveRSFunctions();

                //IxneDex-Hotelliste holen die Tomas nutzen
                DataTable dt_Hotels = cls_Functions.Get_HotelIdsZurSchnittstelle("TOMAS", "", "");
                for (int i = 0; i < dt_Hotels.Rows.Count; i++)
                {
                    sHotelIdCaesar = cls_Functions.Check_NullValues(dt_Hotels.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    //Hotelliste von Tomas holen 
                    List<IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Tomas> Tomas_Liste = cls_TomasFunctions.Get_TomasListe(sHotelIdCaesar);
                    // Get_TomasListe has already run at this point, so it is called even for hotel
                    // IDs that Check_HotelId rejects.
                    if (cls_Functions.Check_HotelId(sHotelIdCaesar) && Tomas_Liste != null)
                    {
                        cls_Functions.Write_SchnittstelleAblaufProtokoll("Tomas - Hotel-ID: " + sHotelIdCaesar, "ConnectReservierungen");

                        //IxneDex-Hoteldaten ermitteln
                        for (int j = 0; j < Tomas_Liste.Count; j++)
                        {
                            Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Tomas d_Tomas = cls_TomasFunctions.Get_Tomas(sHotelIdCaesar, "Connect", Tomas_Liste[j].sHotelIdTomas);
                            if (d_Tomas != null)
                            {
                                // Entries that are inactive or have reservations switched off are
                                // skipped without any protocol entry.
                                if (d_Tomas.bAktiv && d_Tomas.bReservierungen)
                                {
                                    //BuchungenRQ-Objekt anlegen
                                    IxneDex.BusinessLayer.Connect.Channelmanager.Tomas.OTA_ReadRQ.BuchungenRQ d_BuchungenRQ = new IxneDex.BusinessLayer.Connect.Channelmanager.Tomas.OTA_ReadRQ.BuchungenRQ()
                                    {
                                        sTarget = "Production",
                                        sVersion = "1.007",
                                        POS = new OTA_ReadRQ.POS()
                                        {
                                            Source = new OTA_ReadRQ.Source()
                                            {
                                                sAgentDutyCode = Common.sSystemTomasBenutzername,
                                                sTerminalID = d_Tomas.sTerminalId,
                                                sERSP_UserID = d_Tomas.sBenutzer,
                                                RequestorID = new OTA_ReadRQ.RequestorID()
                                                {
                                                    sID = d_Tomas.sHotelIdTomas,
                                                    sMessagePassword = d_Tomas.sPasswort,
                                                }
                                            }
                                        }
                                    };

                                    // Each request carries exactly one HotelReadRequest, for this
                                    // entry's TOMAS hotel code.
                                    IxneDex.BusinessLayer.Connect.Channelmanager.Tomas.OTA_ReadRQ.HotelReadRequest d_HotelReadRequest = new OTA_ReadRQ.HotelReadRequest()
                                    {
                                        sHotelCode = d_Tomas.sHotelIdTomas,
                                        Verification = new OTA_ReadRQ.Verification()
                                        {
                                            ReservationTimeSpan = new OTA_ReadRQ.ReservationTimeSpan()
                                            {
                                                sStart = dtZeitpunkt.ToString("yyyy-MM-ddTHH:mm:ss"),
                                                sEnd = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                            }
                                        }
                                    };
                                    d_BuchungenRQ.List_HotelReadRequest.Add(d_HotelReadRequest);

                                    XmlSerializerNamespaces d_Namespace = new XmlSerializerNamespaces();
                                    d_Namespace.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
                                    d_Namespace.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                                    // The default namespace passed here applies to nested types
                                    // that declare none, so their elements land in the OTA
                                    // namespace as well.
                                    System.Xml.Serialization.XmlSerializer s_Serializer = new System.Xml.Serialization.XmlSerializer(typeof(IxneDex.BusinessLayer.Connect.Channelmanager.Tomas.OTA_ReadRQ.BuchungenRQ), "http://www.opentravel.org/OTA/2003/05");
                                    string sRequestBody = cls_Functions.Get_ResponseXml(s_Serializer, d_BuchungenRQ, d_Namespace, "UTF-8");

                                    //Passwort im Protokoll maskieren
                                    d_BuchungenRQ.POS.Source.RequestorID.sMessagePassword = "********";
                                    // The object was serialized for sending before the password
                                    // was overwritten; swapping those steps would send the masked
                                    // value. This second serialization exists only for the
                                    // protocol entry.
                                    string sProtokollBody = cls_Functions.Get_ResponseXml(s_Serializer, d_BuchungenRQ, d_Namespace, "UTF-8");

                                        //Protokolleintrag Request
                                        cls_Functions.Write_ProtokollWebservice("Connect", sProtokollBody, "OTA_ReadRQ", "OTA_ReadRQ Request", sHotelIdCaesar, "TOMAS", null, null);

                                        // Only the serialized text from index 39 onward is posted;
                                        // a shorter string throws ArgumentOutOfRangeException and
                                        // ends the run through the catch. The bearer token comes
                                        // from Common, while the per-hotel credentials travel
                                        // inside the XML.
                                        string sResponse = cls_Functions.Send_Request("https://tconnect.tomas-travel.com/hub/reservations", sRequestBody.Substring(39), Common.sSystemTomasBearerToken, "", "text/xml", false, null, "POST", "", null, false, "");

                                        //Protokolleintrag Response
                                        cls_Functions.Write_ProtokollWebservice("Connect", sResponse, "OTA_ReadRQ", "OTA_ResRetrieveRS Response", sHotelIdCaesar, "TOMAS", null, null);

                                        //Reservierungen aufbereiten
                                        cls_ResRetrieveRSFunctions.Save_Reservierungen(sHotelIdCaesar, sResponse, d_Tomas);
                                    
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                // The error is reported both to the error protocol and by e-mail, naming the
                // current method via reflection.
                cls_Functions.Write_ProtokollFehler(sHotelIdCaesar, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelIdCaesar, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
