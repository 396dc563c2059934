/*
 * Builds the SOAP reply string for an OTA_HotelResModifyNotifRQ, in either a success or an error
 * variant. Create_Success and Create_Error each fill the matching reply object from
 * OTA_HotelResModifyNotifRS and serialize it through Functions.Get_ResponseXml. They then cut the
 * leading part of that text and place the rest in a soap-env Body. Get_SoapHeader rebuilds the
 * Interface header from the incoming request envelope, so the reply carries the same request
 * identifiers. Every method writes any exception to the error protocol, sends it by email and then
 * rethrows it.
 */
using System;
using System.Reflection;
using System.Security;
using System.Xml.Serialization;

using IxneDex.Database;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    /// <summary>
    /// Funktionen für OTA_HotelResModifyNotifRS
    /// </summary>
    public class OTA_HotelResModifyNotifRSFunctions
    {
        public OTA_HotelResModifyNotifRSFunctions()
        { 
        }

        #region ReservierungenSuccess
        /// <summary>
        /// Erzeuge dyn. Response für erfolgreiche Verarbeitung der Anfrage
        /// </summary>
        public string Create_Success(
            string sHotelId, 
            string sSystem, 
            string sResNr, 
            string sBuchungsdatum,
            OTA_HotelResModifyNotifRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            // Functions is created before the try so that the catch block can use it for logging.
            Functions Functions = new Functions();
            try
            {
                // The reply attributes are fixed: version 1, Committed, Production target, en-us,
                // and a UTC timestamp taken at call time. sSuccess is set to "" so the empty
                // Success element is emitted, and EchoToken stays null, so that attribute is left
                // out.
                OTA_HotelResModifyNotifRS.ReservierungenSuccess R_HotelResModifyNotif = new OTA_HotelResModifyNotifRS.ReservierungenSuccess()
                {
                    sVersion = "1",
                    sResResponseType = "Committed",
                    DateTime_TimeStamp = DateTime.UtcNow,
                    sTarget = "Production",
                    sPrimaryLangID = "en-us",
                    sSuccess = ""
                };

                // Two reservation IDs are written for the same booking. Both carry sResNr and
                // sBuchungsdatum and differ only in type code and source, so the one booking
                // number appears once under each source.
                R_HotelResModifyNotif.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID.Add(new OTA_HotelResModifyNotifRS.HotelReservationID()
                {
                    sResID_Type = "3",
                    sResID_Value = sResNr,
                    sResID_Date = sBuchungsdatum,
                    sResID_Source = "EQCHotline"
                });

                R_HotelResModifyNotif.HotelResModifies.HotelResModify.ResGlobalInfo.List_HotelReservationID.Add(new OTA_HotelResModifyNotifRS.HotelReservationID()
                {
                    sResID_Type = "8",
                    sResID_Value = sResNr,
                    sResID_Source = "Expedia",
                    sResID_Date = sBuchungsdatum
                });

                XmlSerializerNamespaces Namespaces = new XmlSerializerNamespaces();
                Namespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                // A new serializer is built on every call for the success type; the root namespace
                // comes from the XmlRoot attribute on ReservierungenSuccess.
                System.Xml.Serialization.XmlSerializer s_HotelResModifyNotif = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelResModifyNotifRS.ReservierungenSuccess));
                string sResponseXml = Functions.Get_ResponseXml(s_HotelResModifyNotif, R_HotelResModifyNotif, null, "UTF-8");

                // The Body keeps the serialized text from index 39 onward. A text shorter than 39
                // characters makes Substring throw ArgumentOutOfRangeException, which the catch
                // below logs and rethrows. If the output of Get_ResponseXml changes how it begins,
                // this cut has to change with it. The Header is empty when the request has no
                // Interface header.
                return "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soap-env:Header>" +
                    Get_SoapHeader(SoapEnvelope_Temp) +
                    "</soap-env:Header>" +
                    "<soap-env:Body>" + sResponseXml.Substring(39) + "</soap-env:Body>" +
                    "</soap-env:Envelope>";
            }
            catch (Exception ex)
            {
                // The failure goes to the protocol log and is mailed with the hotel id. A bare
                // throw then passes the original exception and stack trace on to the caller.
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region ReservierungenError
        /// <summary>
        /// Erzeuge dyn. Response mit Fehlern
        /// </summary>
        public string Create_Error(
            string sTyp,
            string sCode,
            string sMeldung,
            string sHotelId,
            string sSystem,
            OTA_HotelResModifyNotifRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            Functions Functions = new Functions();
            try
            {
                // These are the same fixed attributes as in the success reply; this type has no
                // Success element.
                OTA_HotelResModifyNotifRS.ReservierungenError R_HotelResModifyNotif = new OTA_HotelResModifyNotifRS.ReservierungenError()
                {
                    sVersion = "1",
                    sResResponseType = "Committed",
                    DateTime_TimeStamp = DateTime.UtcNow,
                    sTarget = "Production",
                    sPrimaryLangID = "en-us"
                };

                // The caller's sTyp, sCode and sMeldung become the single Error entry, and its
                // language is fixed to en-us.
                R_HotelResModifyNotif.List_Error.Add(new OTA_HotelResModifyNotifRS.Error()
                {
                    sLanguage = "en-us",
                    sCode = sCode,
                    sShortText = sMeldung,
                    sType = sTyp
                });

                XmlSerializerNamespaces Namespaces = new XmlSerializerNamespaces();
                Namespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                // The serializer is built for ReservierungenError, so the same root name is
                // written with an Errors list in place of the reservation IDs.
                System.Xml.Serialization.XmlSerializer s_HotelResModifyNotif = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelResModifyNotifRS.ReservierungenError));
                string sResponseXml = Functions.Get_ResponseXml(s_HotelResModifyNotif, R_HotelResModifyNotif, null, "UTF-8");

                // The envelope is put together as in Create_Success, with the same cut at index 39
                // and the same header copied from the request.
                return "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                    "<soap-env:Header>" +
                    Get_SoapHeader(SoapEnvelope_Temp) +
                    "</soap-env:Header>" +
                    "<soap-env:Body>" + sResponseXml.Substring(39) + "</soap-env:Body>" +
                    "</soap-env:Envelope>";
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Returns the header content as a string: an Interface element in the header namespace,
        /// with PayloadInfo, CommDescriptor, PayloadDescriptor and PayloadReference nested inside
        /// it as far as the request has them. A null level stops the nesting at that point, and a
        /// null attribute is left out. For example, a request whose Interface has only Name, and
        /// whose PayloadInfo has only RequestId, gives an Interface with Name that contains a
        /// PayloadInfo with RequestId and nothing else.
        /// </summary>
        private string Get_SoapHeader(OTA_HotelResModifyNotifRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            Functions Functions = new Functions();
            try
            {
                string sResult = "";
                // If the envelope, its header or its Interface is null, the result stays "", and
                // the reply then has an empty soap-env:Header instead of failing.
                if (SoapEnvelope_Temp != null)
                {
                    if (SoapEnvelope_Temp.SoapHeader != null)
                    {
                        if (SoapEnvelope_Temp.SoapHeader.Interface != null)
                        {
                            sResult += "<Interface xmlns=\"http://www.newtrade.com/expedia/R14/header\"";
                            if (SoapEnvelope_Temp.SoapHeader.Interface.sName != null)
                                sResult += " Name=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.sName) + "\"";
                            if (SoapEnvelope_Temp.SoapHeader.Interface.sVersion != null)
                                sResult += " Version=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.sVersion) + "\"";
                            // The start tag is closed only after all optional attributes are
                            // appended, so their order is fixed: Name, then Version.
                            sResult += ">";

                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo != null)
                            {
                                sResult += "<PayloadInfo";
                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestId != null)
                                    sResult += " RequestId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestId) + "\"";
                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestorId != null)
                                    sResult += " RequestorId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestorId) + "\"";
                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sResponderId != null)
                                    sResult += " ResponderId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sResponderId) + "\"";
                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sLocation != null)
                                    sResult += " Location=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sLocation) + "\"";
                                // PayloadInfo keeps its attribute order: RequestId, RequestorId,
                                // ResponderId, then Location.
                                sResult += ">";

                                if(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor != null)
                                {
                                    sResult += "<CommDescriptor";
                                    if(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sDestinationId != null)
                                        sResult += " DestinationId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sSourceId) + "\"";
                                    if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sSourceId != null)
                                        sResult += " SourceId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sDestinationId) + "\"";
                                    if(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sRetryIndicator != null)
                                        sResult += " RetryIndicator=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sRetryIndicator) + "\"";
                                    // CommDescriptor carries only attributes, so it is written as
                                    // a self-closing element.
                                    sResult += "/>";
                                }

                                if(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor != null)
                                {
                                    // The Name attribute of PayloadDescriptor is a fixed literal;
                                    // only Version is taken from the request.
                                    sResult += "<PayloadDescriptor Name=\"OTA_HotelResModifNotifRS\"";
                                    if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.sVersion != null)
                                        sResult += " Version=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.sVersion) + "\"";
                                    sResult += ">";

                                    if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference != null)
                                    {
                                        sResult += "<PayloadReference";
                                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode != null)
                                            sResult += " SupplierHotelCode=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode) + "\"";
                                        if(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sDistributorHotelId != null)
                                            sResult += " DistributorHotelId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sDistributorHotelId) + "\"";
                                        // PayloadReference repeats the hotel codes from the
                                        // request and is self-closing.
                                        sResult += "/>";
                                    }
                                    sResult += "</PayloadDescriptor>";
                                }
                                // Closing tags are appended in the reverse order of opening, so
                                // any new child element has to go before the closing line of its
                                // parent.
                                sResult += "</PayloadInfo>";
                            }
                            sResult += "</Interface>";
                        }
                    }
                }
                return sResult;
            }
            catch (Exception Exception)
            {
                // No hotel id is available here, so the mail gets an empty one. Because
                // Create_Success and Create_Error call this method inside their own try, a header
                // failure is logged and mailed twice: once here and once by the caller after the
                // rethrow.
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception.Message, Exception.StackTrace);
                Functions.Write_EmailFehler("", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Exception.Message, Exception.StackTrace);
                throw;
            }
        }
    }
}
