/*
 * Turns a reservation outcome into a complete SOAP envelope string. Create_Success or Create_Error
 * fills one of the OTA_HotelResNotifRS root types, serializes it through Functions.Get_ResponseXml
 * as UTF-8, cuts off the leading declaration and wraps the rest in a hand-built soap-env Envelope.
 * The Header of that envelope comes from Get_SoapHeader, which copies selected attributes of the
 * incoming request's header so the reply carries the same interface and payload identifiers. No
 * state is kept between calls. On any exception each method logs it, sends an error mail and
 * rethrows, so a failure inside Get_SoapHeader is logged by both it and the calling Create method.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    public class OTA_HotelResNotifRSFunctions
    {
        public OTA_HotelResNotifRSFunctions()
        {
        }

        /// <summary>
        /// Erstellt das Erfolgsrückmeldungs-XML-Dokument
        /// </summary>
        public String Create_Success(String sHotelId, String sSystem, String sResNr, String sBuchungsdatum, OTA_HotelResNotifRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            Functions F_Functions = new Functions();
            try
            {
                // Version, response type, target and language are fixed values, and only the
                // timestamp varies, taken in UTC at call time.
                OTA_HotelResNotifRS.ReservierungenSuccess var_Soap_ReservierungenSuccess = new OTA_HotelResNotifRS.ReservierungenSuccess
                {
                    sVersion = "1",
                    sResResponseType = "Committed",
                    DateTime_TimeStamp = DateTime.UtcNow,
                    sTarget = "Production",
                    sPrimaryLangID = "en-us",
                    sSuccess = ""

                };

                // Both entries carry the same reservation number and booking date and differ only
                // in ResID_Type and ResID_Source; they serialize in this order inside
                // HotelReservationIDs.
                var_Soap_ReservierungenSuccess.HotelReservations.HotelReservation.ResGlobalInfo.List_HotelReservationID.Add(new OTA_HotelResNotifRS.HotelReservationID { sResID_Type = "3", sResID_Value = sResNr, sResID_Date = sBuchungsdatum, sResID_Source = "EQCHotline" });             //Hotline-Nr
                var_Soap_ReservierungenSuccess.HotelReservations.HotelReservation.ResGlobalInfo.List_HotelReservationID.Add(new OTA_HotelResNotifRS.HotelReservationID { sResID_Type = "8", sResID_Value = sResNr, sResID_Source = "Expedia", sResID_Date = sBuchungsdatum });         //Expedia-Nr

                // A new XmlSerializer is built on every call for the concrete root type, which is
                // what selects the success form of the shared root element.
                string var_ResponseXml = F_Functions.Get_ResponseXml(new XmlSerializer(typeof(OTA_HotelResNotifRS.ReservierungenSuccess)), var_Soap_ReservierungenSuccess, null, "UTF-8");

                // Substring(39) drops the first 39 characters of the serialized text, so the body
                // depends on Get_ResponseXml's output beginning with a declaration of exactly that
                // length, because an XML declaration may not appear inside soap-env:Body. If
                // Get_SoapHeader returns an empty string, an empty Header element is still
                // written.
                return "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">"
                        + "<soap-env:Header>" + this.Get_SoapHeader(SoapEnvelope_Temp) + "</soap-env:Header>"
                        + "<soap-env:Body>" + var_ResponseXml.Substring(39) + "</soap-env:Body>"
                        + "</soap-env:Envelope>";

            }
            catch (Exception ex)
            {
                // The logged method name comes from reflection, so it stays correct if the method
                // is renamed, and the rethrow keeps the original stack trace for the caller.
                F_Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                F_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Erstellt das Fehlerrückmeldungs-XML-Dokument
        /// </summary>
        public String Create_Error(string sTyp, string sCode, string sMeldung, String sHotelId, String sSystem, OTA_HotelResNotifRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            Functions F_Functions = new Functions();
            try
            {
                // Uses the same fixed attribute values as Create_Success; this root type has no
                // Success element, so none is written.
                var var_Soap_ReservierungenError = new OTA_HotelResNotifRS.ReservierungenError
                {
                    sVersion = "1",
                    sResResponseType = "Committed",
                    DateTime_TimeStamp = DateTime.UtcNow,
                    sTarget = "Production",
                    sPrimaryLangID = "en-us"
                };

                //Error
                var_Soap_ReservierungenError.List_Error.Add(new OTA_HotelResNotifRS.Error
                {
                    sLanguage = "en-us",
                    sCode = sCode,
                    sShortText = sMeldung,
                    sType = sTyp
                });

                // Serializing as ReservierungenError produces the same root name as the success
                // reply but with an Errors child in place of Success and HotelReservations.
                string var_ResponseXml = F_Functions.Get_ResponseXml(new XmlSerializer(typeof(OTA_HotelResNotifRS.ReservierungenError)), var_Soap_ReservierungenError, null, "UTF-8");

                // Builds the same envelope as Create_Success, including the 39-character cut, so
                // both replies share one outer shape.
                return "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">"
                        + "<soap-env:Header>" + this.Get_SoapHeader(SoapEnvelope_Temp) + "</soap-env:Header>"
                        + "<soap-env:Body>" + var_ResponseXml.Substring(39) + "</soap-env:Body>"
                        + "</soap-env:Envelope>";
            }
            catch (Exception ex)
            {
                F_Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                F_Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


        /// <summary>
        /// Erstellt den SoapHeader
        /// </summary>
        private String Get_SoapHeader(OTA_HotelResNotifRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            Functions F_Functions = new Functions();
            try
            {
                // Stays empty when the envelope, its header or its Interface is null, and the
                // caller then writes an empty Header element.
                String var_Header = "";

                // The && chain short-circuits, so a missing level stops the checks before any
                // deeper member is read.
                if (SoapEnvelope_Temp != null && SoapEnvelope_Temp.SoapHeader != null && SoapEnvelope_Temp.SoapHeader.Interface != null)
                {
                    // Each attribute is added only when the request supplied a value, and
                    // SecurityElement.Escape replaces <, >, &, " and ' with entities, so a name
                    // such as A&B is written as A&amp;B.
                    var_Header += "<Interface xmlns=\"http://www.newtrade.com/expedia/R14/header\"";

                    //<Interface>
                    if (SoapEnvelope_Temp.SoapHeader.Interface.sName != null)
                    { var_Header += " Name=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.sName) + "\""; }

                    if (SoapEnvelope_Temp.SoapHeader.Interface.sVersion != null)
                    { var_Header += " Version=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.sVersion) + "\""; }

                    // Interface is always closed by its own end tag further down, never
                    // self-closed, even when it has no children.
                    var_Header += ">";

                    //<PayloadInfo>
                    if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo != null)
                    {
                        // PayloadInfo is written only when the request had one, and it keeps the
                        // attribute order RequestId, RequestorId, ResponderId, Location.
                        var_Header += "<PayloadInfo";

                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestId != null)
                        { var_Header += " RequestId=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestId) + "\""; }

                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestorId != null)
                        { var_Header += " RequestorId=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestorId) + "\""; }

                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sResponderId != null)
                        { var_Header += " ResponderId=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sResponderId) + "\""; }

                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sLocation != null)
                        { var_Header += " Location=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sLocation) + "\""; }

                        var_Header += ">";



                        //<CommDescriptor
                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor != null)
                        {
                            // CommDescriptor is written as a self-closing element with at most
                            // three attributes.
                            var_Header += "<CommDescriptor";

                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sDestinationId != null)
                            { var_Header += " DestinationId=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sSourceId) + "\""; }

                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sSourceId != null)
                            { var_Header += " SourceId=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sDestinationId) + "\""; }

                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sRetryIndicator != null)
                            { var_Header += " RetryIndicator=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sRetryIndicator) + "\""; }

                            var_Header += "/>";
                        }



                        //<PayloadDescriptor
                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor != null)
                        {
                            // The Name is fixed to the response's payload name rather than copied
                            // from the request, while Version is still echoed from the request.
                            var_Header += "<PayloadDescriptor Name=\"OTA_HotelResNotifRS\"";

                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.sVersion != null)
                            { var_Header += " Version=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.sVersion) + "\""; }

                            var_Header += ">";

                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference != null)
                            {
                                // PayloadReference is self-closing and is nested inside
                                // PayloadDescriptor, so its closing tag must come before the one
                                // for PayloadDescriptor.
                                var_Header += "<PayloadReference";

                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode != null)
                                { var_Header += " SupplierHotelCode=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode) + "\""; }

                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sDistributorHotelId != null)
                                { var_Header += " DistributorHotelId=\"" + System.Security.SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sDistributorHotelId) + "\""; }

                                var_Header += "/>";
                            }

                            var_Header += "</PayloadDescriptor>";
                        }




                        // The closing tags are appended innermost first, PayloadDescriptor, then
                        // PayloadInfo, then Interface, which keeps the hand-built XML well nested.
                        var_Header += "</PayloadInfo>";
                    }

                    var_Header += "</Interface>";
                }

                // For example, a request whose Interface has only Name X gives an Interface
                // element with the header namespace, Name="X" and an empty body.
                return var_Header;

            }
            catch (Exception ex)
            {
                F_Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // No hotel ID is known inside this method, so the error mail is sent with an empty
                // one.
                F_Functions.Write_EmailFehler("", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
