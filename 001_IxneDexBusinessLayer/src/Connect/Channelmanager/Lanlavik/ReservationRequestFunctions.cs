/*
 * Pulls reservations for each hotel row that the interface table lists for the receiving side.
 * Only hotels whose RESERVIERUNGEN flag is true get a ReservationsRequest XML, which is posted
 * with the provider credentials. The request and the reply are both logged, and the raw reply goes
 * to ReservationsFunctions.Get_Reservierungen with both the internal and the external hotel id.
 * Hotels are handled one after another, in the row order of the returned table.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    public class ReservationRequestFunctions
    {
        Functions u_Funktion = new Functions();
        Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions u_Dirs21Funktion = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions();
        ReservationsFunctions u_FunktionReservations = new ReservationsFunctions();

        /// <summary>
        /// Prüft, welche Hotels im Staamm der Lanlavik-Anbindung hinterlegt sind, aktiv sind und prüft ob dem Hotel Reservierungen-Pull freigegeben ist
        /// wenn dies erfüllt ist, wird ein XML-Request an die Lanlavik-Api geschickt um Reservierungen zu holen
        /// </summary>
        public void Get_Reservierungen()
        {
            // The try wraps the whole loop, so an exception for one hotel ends the run for every
            // later row. It is logged and mailed with an empty hotel id and not rethrown, and the
            // caller sees a normal return.
            try
            {
                // Only receiving-side LANLAVIK rows (TYP='E') are read.
                DataTable dt_Hotels = u_Funktion.Get_HotelIdsZurSchnittstelle("LANLAVIK", "and TYP='E'","DIRS21E");

                for (int i = 0; i < dt_Hotels.Rows.Count; i++)
                {
                    string sHotelID = u_Funktion.Check_NullValues(dt_Hotels.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    string sHotelIDLanlavik = u_Funktion.Check_NullValues(dt_Hotels.Rows[i]["HOTELID_LANLAVIK"], "STRING").ToString();

                    // Convert.ToBoolean on a string accepts only "True" or "False" in any letter
                    // case. Any other text throws a FormatException, which lands in the outer
                    // catch.
                    if (Convert.ToBoolean(u_Funktion.Check_NullValues(dt_Hotels.Rows[i]["RESERVIERUNGEN"], "BOOL").ToString()))
                    {
                        u_Funktion.Write_SchnittstelleAblaufProtokoll("Lanlavik - Hotel-ID: " + sHotelID, "ConnectReservierungen");

                        // The time is local, to the second, with no fraction or offset. The T in
                        // the format string is not a specifier, so it is copied literally. For
                        // example, 14:05:09 yields "…T14:05:09". Limit is left null and so is
                        // omitted from the XML.
                        ReservationsRequest.ReservierungenAnfrage ReservierungenAnfrage_Temp = new ReservationsRequest.ReservierungenAnfrage
                        {
                            sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                            lPropertyId = u_Funktion.Get_Long(sHotelIDLanlavik),
                            sTyp = "ReservationPull",
                        };

                        XmlSerializerNamespaces xns = new XmlSerializerNamespaces();
                        xns.Add("xsd", "http://www.w3.org/2001/XMLSchema");
                        xns.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");

                        XmlSerializer Serializer = new XmlSerializer(typeof(ReservationsRequest.ReservierungenAnfrage));
                        string sRequest = u_Funktion.Get_ResponseXml(Serializer, ReservierungenAnfrage_Temp, xns);

                        // The provider name and password go to the send call as a separate
                        // name/value collection, not inside the XML body.
                        NameValueCollection AuthPost = new NameValueCollection()
                        {
                            { "provider_name", Common.sSystemDirs21Benutzername },
                            { "provider_password", Common.sSystemDirs21Passwort }
                        };
                        // The request is logged before sending and the response after it. If the
                        // send throws, only the request entry exists for this hotel.
                        u_Funktion.Write_ProtokollWebservice("Connect", sRequest, "ReservationsRequest", "https://v3.pms.lanlavik.de/api/default/reservations Request", sHotelID, "LANLAVIK");
                        string sResponse = u_Funktion.Send_RequestDatatrans("https://api.pci-proxy.com/v1/push/YOUR_PUSH_ID", sRequest, "", "", "text/xml", AuthPost);
                        u_Funktion.Write_ProtokollWebservice("Connect", sResponse, "ReservationsRequest", "https://v3.pms.lanlavik.de/api/default/reservations Response", sHotelID, "LANLAVIK");
                        // This class does no parsing of the reply; it receives the raw response
                        // text together with the internal and external ids.
                        u_FunktionReservations.Get_Reservierungen(sResponse, sHotelID, sHotelIDLanlavik);
                    }
                }
            }
            catch (System.Exception ex)
            {
                u_Funktion.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                u_Funktion.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
