/*
 * Polls the booking interface once for every hotel linked to it and stores the returned bookings.
 * A time mark kept as the program parameter LAST_RESERVATION_IMWEB sets the lower bound of the
 * last-change filter. For each active hotel with reservations enabled, the method builds a
 * booking_get_rq request, posts it, and logs both the request (password masked) and the response.
 * It then hands the response to booking_get_rsFunctions.Save_Reservierungen. The time mark
 * advances only after every hotel has been processed without an exception.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.ImWeb
{
    /// <summary>
    /// Entry point for one polling run; it keeps no state between calls other than the stored
    /// program parameter.
    /// </summary>
    public class booking_get_rqFunctions
    {
        public void Get_Reservierungen()
        {
            // Declared outside the try block so the catch block can report which hotel was being
            // handled. It stays empty if the failure happens before the first hotel is reached.
            string sHotelId = "";
            Functions cFunctions = new Functions();

            try
            {
                //Daten
                ImWebFunctions cFunctionsImWeb = new ImWebFunctions();

                booking_get_rsFunctions cFunctionsRs = new booking_get_rsFunctions();

                // Taken before any request is sent. The saved mark is therefore the start of this
                // run, and bookings changed while the loop runs fall inside the next run's filter.
                DateTime dGetDate = DateTime.Now;
                // Lower bound for the filter, read from the mark that the previous successful run
                // saved.
                DateTime dLastDate = cFunctions.Get_Datetime(cFunctions.Get_ProgrammParameter("LAST_RESERVATION_IMWEB"));

                // Each row supplies a HOTEL_ID linked to the interface key IMWEB. If there are no
                // rows, no requests are sent and the mark still advances.
                DataTable dtHotelids = cFunctions.Get_HotelIdsZurSchnittstelle("IMWEB", "", "");
                for (int i = 0; i < dtHotelids.Rows.Count; i++)
                {
                    sHotelId = cFunctions.Check_NullValues(dtHotelids.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.ImWeb oImWeb = cFunctionsImWeb.Get_ImWeb(sHotelId, "Connect");
                    // Hotels that are inactive, or whose reservation import is switched off, are
                    // skipped without any request or log entry.
                    if (oImWeb.bAktiv && oImWeb.bReservierungen)
                    {
                        //Filter Last Change
                        booking_get_rq.ReservierungenRQ RQ = new booking_get_rq.ReservierungenRQ()
                        {
                            Authentication = new booking_get_rq.Authentication()
                            {
                                sCdataCompany = oImWeb.sHotelIdImWeb,
                                sCdataPassword = oImWeb.sPasswort,
                                sCdataUser = oImWeb.sBenutzer,
                            },
                            Filter = new booking_get_rq.Filter()
                            {
                                LastChange = new booking_get_rq.LastChange()
                                {
                                    sStart = dLastDate.ToString("yyyy-MM-ddTHH:mm:ss"),
                                }
                            }
                        };

                        //Send and Write - Request
                        XmlSerializer cSerializer = new XmlSerializer(typeof(booking_get_rq.ReservierungenRQ));
                        // Serializes the request. The text still includes its leading characters
                        // at this point; those are removed only in the copy that is sent.
                        string sXmlRequest = cFunctions.Get_ResponseXml(cSerializer, RQ, null, "UTF-8");
                        // Posts the text without its first 39 characters. Substring throws
                        // ArgumentOutOfRangeException if the serialized text is shorter than that,
                        // which lands in the catch block.
                        string sXmlResponse = cFunctions.Send_Request("https://zimmerdemo.im-web.de/Schnittstellen/ZiW.php", sXmlRequest.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false, "");
                        // Masks the password only after the request has been sent, so the logged
                        // copy serialized next carries the mask while the sent one carried the
                        // real value.
                        RQ.Authentication.sCdataPassword = "********";
                        string sXmlRequestLog = cFunctions.Get_ResponseXml(cSerializer, RQ, null, "UTF-8");
                        cFunctions.Write_ProtokollWebservice("Connect", sXmlRequestLog, "booking_get_rq", "booking_get_rq Request", sHotelId, "IMWEB", null, null);
                        cFunctions.Write_ProtokollWebservice("Connect", sXmlResponse, "booking_get_rq", "booking_get_rq Response", sHotelId, "IMWEB", null, null);

                        // Passes the raw response text, the hotel id and the configuration id to
                        // the response handler that stores the bookings.
                        cFunctionsRs.Save_Reservierungen(sXmlResponse, sHotelId, oImWeb.Id.ToString());
                    }
                }

                //Save Programm-Paramter
                cFunctions.Save_ProgrammParameter("LAST_RESERVATION_IMWEB", dGetDate.ToString());
            }
            catch (Exception ex)
            {
                // Logs the error and sends an e-mail, then rethrows. Because the parameter save is
                // skipped, the next run filters from the old mark again and fetches again the
                // hotels already handled in this run.
                cFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

    }
}
