/*
 * Builds and serializes OTA_HotelResNotifRS replies. Callers fill a ReservierungenSuccess, adding
 * ID pairs to each Reservierung with Add_Reservierung and recording failures with Add_Error, and
 * then call Create_Success for the XML string. Add_Error has to run before Create_Success, because
 * Create_Success decides whether to write the Success element from whether the error list exists.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Spider
{
    public class OTA_HotelResNotifRSFunctions
    {
        public OTA_HotelResNotifRSFunctions()
        {
        }

        public string Create_Success(OTA_HotelResNotifRS.ReservierungenSuccess ReservierungenSuccess_Temp, string sHotelId, string sSystem)
        {
            Functions functions = new Functions();

            try
            {
                // Only while List_Error is still null does the empty string turn on an empty
                // Success element. Once errors exist, sSuccess is left as it is, and if it is
                // null, Success is left out of the output.
                if (ReservierungenSuccess_Temp.List_Error == null)
                {
                    ReservierungenSuccess_Temp.sSuccess = "";
                }

                XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.ReservierungenSuccess));
                // Serialization goes through the shared Functions helper, with UTF-8 passed as the
                // encoding argument, and the helper's string is returned as the reply.
                return functions.Get_ResponseXml(xmlSerializer, ReservierungenSuccess_Temp, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // The failure is logged and mailed with the hotel id and method name, and the bare
                // throw then rethrows the exception with its original stack trace.
                functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public void Add_Error(ref OTA_HotelResNotifRS.ReservierungenSuccess ReservierungenSuccess_Temp, string sTyp, string sCode, string sStatus, string sText)
        {
            try
            {
                // Created on the first error; its existence later suppresses the Success marker in
                // Create_Success.
                if (ReservierungenSuccess_Temp.List_Error == null)
                {
                    ReservierungenSuccess_Temp.List_Error = new System.Collections.Generic.List<OTA_HotelResNotifRS.Error>();
                }

                ReservierungenSuccess_Temp.List_Error.Add(new OTA_HotelResNotifRS.Error()
                {
                    sCode = sCode,
                    sShortText = sText,
                    sStatus = sStatus,
                    sType = sTyp
                });
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Relies on the Reservierung constructor having created AllgemeineInformationen and its ID
        /// list. A null instance or a list set to null raises NullReferenceException, which the
        /// catch rethrows unchanged.
        /// </summary>
        public void Add_Reservierung(ref OTA_HotelResNotifRS.Reservierung Reservierungen_Temp, string sResNrSpider, string sResTyp, string sResNrCD, string sQuelle, string sQuelleId)
        {
            try
            {
                // The first entry always carries the fixed type "40" with the value from
                // sResNrSpider and no source attributes.
                Reservierungen_Temp.AllgemeineInformationen.List_HotelReservationID.Add(new OTA_HotelResNotifRS.HotelReservationID()
                {
                    sResID_Type = "40",
                    sResID_Value = sResNrSpider
                });

                // The second entry is fully caller-defined. Each call appends both entries, so two
                // calls on one Reservierung give four IDs. The Reservierung itself is not added to
                // the root's List_Reservierung here.
                Reservierungen_Temp.AllgemeineInformationen.List_HotelReservationID.Add(new OTA_HotelResNotifRS.HotelReservationID()
                {
                    sResID_Source = sQuelleId,
                    sResID_SourceContext = sQuelle,
                    sResID_Type = sResTyp,
                    sResID_Value = sResNrCD
                });

            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
