/*
 * Handles a request that names reservations by number. It deserializes the XML into
 * OTA_NotifReportRQ.BuchungLoeschenRequest, pulls out the system and hotel credentials and checks
 * them. Only if every check passes does it call Set_StatusReservierungAbgeholt with true for each
 * listed number. Failed checks only set bError instead of returning, so the method still falls
 * through and builds the same reply, which echoes the request token. The ref parameters sSystem
 * and sHotelId are written as soon as the values are read, so the caller and the catch block see
 * them even if a later step throws.
 */
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    public class OTA_NotifReportRQFunctions
    {
        #region Delete_Reservierungen
        public String Delete_Reservierungen(ref String sHotelId, ref String sSystem, List<Systeme> List_Systeme, string sXml)
        {
            Functions oFunctions = new Functions();

            try
            {
                String sHotelPasswort = "";
                String sSystemId = "";
                String sSystemPasswort = "";
                bool bError = false;

                XmlSerializer serializer = new XmlSerializer(typeof(OTA_NotifReportRQ.BuchungLoeschenRequest));
                // With Namespaces = false every element is read with an empty namespace, so a
                // default xmlns on the input does not stop it matching the namespace-free classes.
                // DTDs are refused.
                OTA_NotifReportRQ.BuchungLoeschenRequest oRequest = (OTA_NotifReportRQ.BuchungLoeschenRequest)serializer.Deserialize(new XmlTextReader(new StringReader(sXml)) { Namespaces = false, DtdProcessing = DtdProcessing.Prohibit });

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
                            if (oRequest.Informationen.Quelle.Id.sPasswort != null)
                            {
                                sHotelPasswort = oRequest.Informationen.Quelle.Id.sPasswort;
                            }
                            if (oRequest.Informationen.Quelle.Id.sHotelId != null)
                            {
                                sHotelId = oRequest.Informationen.Quelle.Id.sHotelId;
                            }
                        }
                    }
                }
                else { bError = true; }

                if (!String.IsNullOrWhiteSpace(sSystemId) && !String.IsNullOrWhiteSpace(sSystemPasswort))
                {
                    // The match is trimmed and case-insensitive on both id and password, so
                    // agentsine " hs3 " matches a configured requestor id "HS3".
                    Systeme oSystem = List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper());
                    if (oSystem == null)
                    {
                        bError = true;
                    }
                }
                else { bError = true; }

                if (!String.IsNullOrWhiteSpace(sHotelId))
                {
                    // The three hotel checks are separate statements, so each one runs even when
                    // an earlier one already failed. The password check is skipped only when the
                    // password is blank.
                    if (!oFunctions.Check_HotelId(sHotelId)) { bError = true; }
                    if (String.IsNullOrWhiteSpace(sHotelPasswort) || !oFunctions.Check_HotelIdKennwort(sHotelId, sHotelPasswort, sSystemId)) { bError = true; }
                    if (!String.IsNullOrWhiteSpace(sSystemId)) { if (!oFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false)) { bError = true; } }
                    else { bError = true; }
                }
                else { bError = true; }


                if (!bError)
                {
                    // Entries without a uniqueid or its id attribute are skipped, and the rest are
                    // updated one by one in list order. A repeated number is simply passed twice.
                    if (oRequest.Details != null && oRequest.Details.DetailsReport != null && oRequest.Details.DetailsReport.List_Reservierung != null)
                    {
                        for (int i = 0; i < oRequest.Details.DetailsReport.List_Reservierung.Count; i++)
                        {
                            if (oRequest.Details.DetailsReport.List_Reservierung[i].ReservierungId != null && oRequest.Details.DetailsReport.List_Reservierung[i].ReservierungId.sReservierungsnummer != null)
                            {
                                String sReservierungsnummer = oRequest.Details.DetailsReport.List_Reservierung[i].ReservierungId.sReservierungsnummer;
                                oFunctions.Set_StatusReservierungAbgeholt(sReservierungsnummer, sHotelId, true);
                            }
                        }
                    }
                }

                // sDatum carries only the local date in yyyy-MM-dd form, without a time. The other
                // attributes are fixed values plus the echoed token.
                OTA_NotifReportRQ.BuchungLoeschenResponse oResponse = new OTA_NotifReportRQ.BuchungLoeschenResponse()
                {
                    sDatum = DateTime.Now.ToString("yyyy-MM-dd"),
                    sVersion = "2.1",
                    sTarget = "Production",
                    sToken = oRequest.sToken,
                    sSuccess = "", // Success-Tag steht leer, Fehler aktuell noch nicht möglich
                };

                XmlSerializerNamespaces oNamespaces = new XmlSerializerNamespaces();
                // Registering the namespace with an empty prefix makes it the default xmlns of the
                // reply, so its elements are written without a prefix.
                oNamespaces.Add(string.Empty, "http://www.opentravel.org/ota/2003/05");
                XmlSerializer oSerializer = new XmlSerializer(typeof(OTA_NotifReportRQ.BuchungLoeschenResponse));

                return oFunctions.Get_ResponseXml(oSerializer, oResponse, oNamespaces, "UTF-8");
            }
            catch (Exception e)
            {
                // Failures are logged to the protocol and by email with whatever sHotelId holds at
                // that moment, then rethrown with the original stack.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
