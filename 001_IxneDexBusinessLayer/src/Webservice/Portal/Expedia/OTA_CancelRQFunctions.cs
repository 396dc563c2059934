/*
 * Handles one incoming SOAP cancellation request and returns the XML reply text. Save_Stornierung
 * deserialises the envelope with the OTA_CancelRQ mapping types and takes the credentials and
 * supplier hotel code from the header. It then checks, in this order, the credentials against the
 * passed systems, the mapped hotel id, and whether the webservice is active for that hotel,
 * returning an error reply from OTA_CancelRSFunctions at the first failure. Afterwards it reads
 * the booking numbers, deletes every matching stored reservation when reservations are enabled,
 * and builds a success reply. sHotelId is passed by ref, so the caller sees the mapped id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Mail;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    public class OTA_CancelRQFunctions
    {
        /// <summary>
        /// Class OTA_CancelRQFunctions
        /// </summary>
        public OTA_CancelRQFunctions()
        {
        }

        /// <summary>
        /// Stornierung einer Buchung von Expedia
        /// 
        /// Returnwert ist der XML-String was per Webservice an Expedia gesendet wird
        /// 
        /// Methode zum konvertieren des empfangenden XML-Files des OTA-Standards zur Stornierung einer Buchung.
        /// </summary> 
        public string Save_Stornierung(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            // Created before the try so the catch can use it for logging; it also supplies the
            // hotel mapping, the hotel check and the reservation lookup.
            Functions oFunctions = new Functions();

            try
            {
                // Passed to every error and success reply as the name of the sending system.
                string sVerwaltungssystem = "Expedia";
                // Starts empty so that a request without credentials fails the whitespace check
                // below and gets error 1001.
                string sSystemBenutzer = "";
                string sSystemPasswort = "";

                ExpediaFunctions oExpediaFunctions = new ExpediaFunctions();
                StornierungFunctions oStornierungFunctions = new StornierungFunctions();

                #region Webservice-Anfrage de-serialisieren

                XmlSerializer oXmlSerializer_SoapEnvelope = new XmlSerializer(typeof(OTA_CancelRQ.SoapEnvelope));
                // With DTD processing prohibited and no resolver, a document that contains a
                // DOCTYPE makes the reader throw instead of expanding entities or loading external
                // resources.
                XmlReaderSettings oXmlReaderSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                OTA_CancelRQ.SoapEnvelope oSoapEnvelope;
                using (XmlReader oXmlReader = XmlReader.Create(new StringReader(sXml), oXmlReaderSettings))
                {
                    // A root other than the SOAP Envelope, or badly typed attribute values, make
                    // this throw; the catch logs, sends an email and rethrows.
                    oSoapEnvelope = (OTA_CancelRQ.SoapEnvelope)oXmlSerializer_SoapEnvelope.Deserialize(oXmlReader);
                }

                if (oSoapEnvelope != null)
                {
                    if (oSoapEnvelope.SoapHeader != null)
                    {
                        if (oSoapEnvelope.SoapHeader.Interface != null)
                        {
                            if (oSoapEnvelope.SoapHeader.Interface.PayloadInfo != null)
                            {
                               
                                // The hotel id is replaced only when a SupplierHotelCode is
                                // present; otherwise the incoming value stays and is checked
                                // later.
                                if (oSoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor != null && oSoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference != null && oSoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode != null)
                                {
                                    sHotelId = oSoapEnvelope.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode;
                                    sHotelId = oFunctions.Get_HotelIdIxneDex(sHotelId, "EXPEDIA", false);
                                }

                                if (oSoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor != null && oSoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication != null)
                                {
                                    if (oSoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sUsername != null)
                                    {
                                        sSystemBenutzer = oSoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sUsername;
                                    }
                                    if (oSoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sPassword != null)
                                    {
                                        sSystemPasswort = oSoapEnvelope.SoapHeader.Interface.PayloadInfo.CommDescriptor.Authentication.sPassword;
                                    }
                                }
                            }
                        }
                    }
                }

                // Both values must be non-blank before any lookup; a blank one goes to the else
                // branch with the same 1001 reply as wrong credentials.
                if (!string.IsNullOrWhiteSpace(sSystemBenutzer) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                {
                    // The user name is compared trimmed and case-insensitively, the password
                    // trimmed but with exact case. Example: a stored requestor ' abc ' matches a
                    // sent 'ABC', but a stored password 'Secret' does not match 'secret'.
                    if (List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemBenutzer.Trim().ToUpper() && string.Equals(o.sPasswort.Trim(), sSystemPasswort.Trim(), StringComparison.Ordinal)) == null)
                    {
                        OTA_CancelRSFunctions oOTA_CancelRSFunctions = new OTA_CancelRSFunctions();
                        return oOTA_CancelRSFunctions.Create_Error("", "1001", "Authentication error: invalid username or password.", sHotelId, sVerwaltungssystem, oSoapEnvelope);
                    }
                }
                else
                {
                    OTA_CancelRSFunctions oOTA_CancelRSFunctions = new OTA_CancelRSFunctions();
                    return oOTA_CancelRSFunctions.Create_Error("", "1001", "Authentication error: invalid username or password.", sHotelId, sVerwaltungssystem, oSoapEnvelope);
                }

                #endregion

                #region HotelId prüfen

                // Runs only after authentication; error 3202 also covers the unchanged incoming id
                // when no supplier code was sent and the check rejects it.
                if (!oFunctions.Check_HotelId(sHotelId))
                {
                    OTA_CancelRSFunctions oOTA_CancelRSFunctions = new OTA_CancelRSFunctions();
                    return oOTA_CancelRSFunctions.Create_Error("", "3202", "The property Identifier is missing or invalid", sHotelId, sVerwaltungssystem, oSoapEnvelope);
                }

                #endregion

                #region Aktivierung (Portal.Expedia.Webservice) prüfen

                // Loads the hotel's settings of type Webservice: bAktiv gates all further
                // processing, and bReservierungen later decides whether reservations are deleted
                // at all.
                global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Expedia oExpedia_Webservice = oExpediaFunctions.Get_Expedia(sHotelId, "Webservice");
                if (!oExpedia_Webservice.bAktiv)
                {
                    OTA_CancelRSFunctions oOTA_CancelRSFunctions = new OTA_CancelRSFunctions();
                    return oOTA_CancelRSFunctions.Create_Error("", "3206", "Your system is not allowed to send data for this Hotel ID", sHotelId, sVerwaltungssystem, oSoapEnvelope);
                }

                #endregion

                #region Aus dem XML-File lesen

                if (oSoapEnvelope != null)
                {
                    if (oSoapEnvelope.SoapBody != null)
                    {
                        if (oSoapEnvelope.SoapBody.Stornierungen != null)
                        {
                            // Only a true value leads to the success reply, so a failed delete
                            // ends in the empty-string return.
                            bool bSuccessful = true;

                            string sBuchungsnummer_IBE = "";
                            string sBuchungsnummer_PMS = "";

                            #region 00217: Buchungsnummer

                            if (oSoapEnvelope.SoapBody.Stornierungen.List_UniqueID != null)
                            {
                                for(int i = 0; i < oSoapEnvelope.SoapBody.Stornierungen.List_UniqueID.Count; i++)
                                {
                                    // Both types are tested on every entry, so entries of other
                                    // types are ignored and, with repeated entries, the last one
                                    // of each type wins.
                                    if (oSoapEnvelope.SoapBody.Stornierungen.List_UniqueID[i].iType == 10)
                                    {
                                        sBuchungsnummer_IBE = oSoapEnvelope.SoapBody.Stornierungen.List_UniqueID[i].sID;
                                    }
                                    if (oSoapEnvelope.SoapBody.Stornierungen.List_UniqueID[i].iType == 14)
                                    {
                                        sBuchungsnummer_PMS = oSoapEnvelope.SoapBody.Stornierungen.List_UniqueID[i].sID;
                                    }
                                }

                                // Without a Type 14 number, or with reservations disabled, nothing
                                // is deleted, yet the request still gets a success reply.
                                if (!string.IsNullOrWhiteSpace(sBuchungsnummer_PMS) && oExpedia_Webservice.bReservierungen)
                                {
                                    // An empty Guid in the result means no stored reservation
                                    // matched the number and hotel.
                                    Reservierung oReservierung = oFunctions.Get_ReservierungAltV5(sBuchungsnummer_PMS, sHotelId, "", "", false, "", true);
                                    if (oReservierung.Id != Guid.Empty)
                                    {
                                        // Deletes and looks up again until the lookup returns an
                                        // empty Guid, so every reservation stored under the number
                                        // is removed, not only the first.
                                        while (oReservierung.Id != Guid.Empty)
                                        {
                                            bool bDelete = oStornierungFunctions.Delete_Reservierung(oReservierung, false, "Expedia", "");
                                            oReservierung = oFunctions.Get_ReservierungAltV5(sBuchungsnummer_PMS, sHotelId, sBuchungsnummer_IBE, "", false, "", true);

                                            // Keeps the first failure: once false, later
                                            // successful deletes do not reset it, although
                                            // deleting goes on for the remaining reservations.
                                            if (bSuccessful)
                                            {
                                                bSuccessful = bDelete;
                                            }
                                        }
                                    }
                                }
                            }

                            #endregion

                            if (bSuccessful)
                            {
                                #region OTA_CancelRS

                                OTA_CancelRSFunctions oOTA_CancelRSFunctions = new OTA_CancelRSFunctions();
                                // Both booking numbers go into the reply, even when one of them is
                                // empty because no UniqueID of that type was sent.
                                return oOTA_CancelRSFunctions.Create_Success(sHotelId, sVerwaltungssystem, sBuchungsnummer_IBE, sBuchungsnummer_PMS, oSoapEnvelope);

                                #endregion
                            }
                        }
                    }
                }

                #endregion

                // Reached when the body or its OTA_CancelRQ element is missing, or when a delete
                // failed; the caller gets an empty string rather than an error reply.
                return "";
            }
            catch (Exception oException)
            {
                // Uses the hotel id as it stands at this point, which is already the mapped id if
                // mapping has run; after logging and the email, the throw passes the original
                // exception on to the caller.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                throw;
            }

        }
    }
}
