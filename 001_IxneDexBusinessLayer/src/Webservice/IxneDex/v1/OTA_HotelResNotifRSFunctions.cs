/*
 * Handles reservation-notification replies. Confirm_Reservierung reads a success reply and updates
 * the status of each reservation it lists. Create_Success and Create_Error turn a success object
 * or a single error into reply XML through Get_ResponseXml. Each method writes failures to the
 * protocol and by email, then rethrows them.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    public class OTA_HotelResNotifRSFunctions
    {
        public OTA_HotelResNotifRSFunctions()
        {

        }

        #region Methoden

        /// <summary>
        /// Bestätigungsmeldung
        /// </summary>
        /// <param name="sXml">XML-String</param>
        public void Confirm_Reservierung(string sXml)
        {
            Functions cls_Functions = new Functions();
            try
            {
                // The success form is parsed only when the text contains SUCCESS in any letter
                // case. Otherwise the method returns without doing anything. A null input throws
                // here, and the exception is logged and rethrown.
                if (sXml.ToUpper().Contains("SUCCESS") == true)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.ReservierungenSuccess));
                    // Malformed XML, or a root other than OTA_HotelResNotifRS, makes Deserialize
                    // throw InvalidOperationException, which the catch handles.
                    OTA_HotelResNotifRS.ReservierungenSuccess t = (OTA_HotelResNotifRS.ReservierungenSuccess)serializer.Deserialize(new StringReader(sXml));
                    if (t != null)
                    {
                        if (t.sSuccess != null && t.List_Reservierung != null)
                        {
                            for (int i = 0; i < t.List_Reservierung.Count; i++)
                            {
                                if (t.List_Reservierung[i].AllgemeineInformationen != null && t.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID != null)
                                {
                                    for (int b = 0; b < t.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID.Count; b++)
                                    {
                                        // IDs lacking a value or a source are skipped without
                                        // notice. Each complete ID is passed with true to
                                        // Set_StatusReservierungAbgeholt. For example, two
                                        // reservations with three complete IDs each lead to six
                                        // calls.
                                        if (t.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[b].sResID_Value != null && t.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[b].sResID_Source != null)
                                        {
                                            cls_Functions.Set_StatusReservierungAbgeholt(t.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[b].sResID_Value, t.List_Reservierung[i].AllgemeineInformationen.List_HotelReservationID[b].sResID_Source, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // No hotel ID is known at this point, so both log entries get an empty one.
                cls_Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler("", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Erfolgsmeldung
        /// </summary>
        /// <param name="ReservierungenSuccess_Temp">XML-Klasse</param>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sSystem">System</param>
        /// <returns>Erfolgsmeldung</returns>
        public string Create_Success(OTA_HotelResNotifRS.ReservierungenSuccess ReservierungenSuccess_Temp, string sHotelId, string sSystem)
        {
            Functions cls_Functions = new Functions();
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelResNotifRS.ReservierungenSuccess));

                // The object is serialized as given, in UTF-8, with no check of its contents.
                // Unlike in Get_HotelDataXml, the result is returned without cutting.
                return cls_Functions.Get_ResponseXml(serializer, ReservierungenSuccess_Temp, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // The protocol entry gets an empty hotel ID, while the email gets sHotelId.
                cls_Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Fehlermeldung
        /// </summary>
        /// <param name="sCode">Code</param>
        /// <param name="sReservierungsnummer">Reservierungsnummer</param>
        /// <param name="sMeldung">Meldung</param>
        /// <param name="sHotelId">Hotel-ID</param>
        /// <param name="sSystem">System</param>
        /// <returns>Fehlermeldung</returns>
        public string Create_Error(string sCode, string sReservierungsnummer, string sMeldung, string sHotelId, string sSystem)
        {
            Functions cls_Functions = new Functions();
            try
            {
                OTA_HotelResNotifRS.ReservierungenError ReservierungenError_Temp = new OTA_HotelResNotifRS.ReservierungenError();
                // Each call writes exactly one Error entry: the code, the reservation number as
                // RecordID and the message as ShortText. A null argument leaves its attribute out.
                ReservierungenError_Temp.List_Error.Add(new OTA_HotelResNotifRS.Error { sCode = sCode, sRecordID = sReservierungsnummer, sShortText = sMeldung });

                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelResNotifRS.ReservierungenError));

                return cls_Functions.Get_ResponseXml(serializer, ReservierungenError_Temp, null, "UTF-8");
            }
            catch (Exception ex)
            {
                cls_Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                cls_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion Methoden
    }
}
