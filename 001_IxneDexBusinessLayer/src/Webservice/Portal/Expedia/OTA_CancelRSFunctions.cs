/*
 * Builds the SOAP replies sent back for an OTA_CancelRQ cancellation request, as either a success
 * or an error message. Each public method fills one of the OTA_CancelRS serialization classes and
 * turns it into XML through Functions.Get_ResponseXml. It then wraps that text, by string
 * concatenation, in a soap-env Envelope whose Header comes from Get_SoapHeader. Get_SoapHeader
 * copies the Interface block of the incoming request envelope into the reply. No state is kept
 * between calls; each method creates its own Functions instance for serializing and for error
 * reporting.
 */
using System;
using System.Security;
using System.Xml.Serialization;
using System.Web;

namespace IxneDex.BusinessLayer.Webservice.Portal.Expedia
{
    public class OTA_CancelRSFunctions
    {
        #region Constructor

        public OTA_CancelRSFunctions()
        {
        }

        #endregion

        #region Stornierung - Success

        /// <summary>
        /// Returns the complete success envelope as a string. sResNr and sResNrFremd both go into
        /// the UniqueID list, while the CancelInfoRS block gets sResNr with an "S" appended, so
        /// "12345" becomes "12345S".
        /// </summary>
        public string Create_Success(string sHotelId, string sSystem, string sResNr, string sResNrFremd, OTA_CancelRQ.SoapEnvelope SoapEnvelope_Temp)
        {            
            Functions f = new Functions();
            try
            {
                #region DatenSession - Daten

                // TimeStamp is taken in UTC when the reply is built, and Target and language are
                // fixed to Production and en-us. Setting sSuccess to a non-null string makes
                // XmlSerializer write an empty Success element; if it were left null, the element
                // would be omitted.
                OTA_CancelRS.StornierungenSuccess StornierungenSuccess = new OTA_CancelRS.StornierungenSuccess()
                {
                    sVersion = "1",
                    sResResponseType = "Committed",
                    DateTime_TimeStamp = DateTime.UtcNow,
                    sTarget = "Production",                    
                    sPrimaryLangID ="en-us",
                    sSuccess = "",
                };

                // The StornierungenSuccess constructor has already created CancelInfoRS and its
                // UniqueID, so these assignments cannot hit a null reference.
                StornierungenSuccess.CancelInfoRS.UniqueID.iType = 10;
                StornierungenSuccess.CancelInfoRS.UniqueID.sID = sResNr+"S";
                StornierungenSuccess.CancelInfoRS.UniqueID.sCompanyName = "EQCHotline";

                // The order of adding decides the order of the UniqueID elements in the XML: first
                // the type 14 entry with sResNrFremd and company Expedia, then the type 10 entry
                // with sResNr and company EQCHotline. Because List_UniqueID is mapped with
                // XmlElement, each entry becomes a sibling UniqueID element directly under the
                // root, with no wrapping container.
                StornierungenSuccess.List_UniqueID.Add(new OTA_CancelRS.UniqueID() { iType = 14, sID = sResNrFremd, sCompanyName = "Expedia" });
                StornierungenSuccess.List_UniqueID.Add(new OTA_CancelRS.UniqueID() { iType = 10, sID = sResNr, sCompanyName = "EQCHotline" });

                #endregion

                #region Serialisierung

                XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
                xmlSerializerNamespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                XmlSerializer XmlSerializer_Empfangen = new XmlSerializer(typeof(OTA_CancelRS.StornierungenSuccess));
                // Get_ResponseXml receives the serializer, the filled object and UTF-8 as the
                // encoding; its string result is trimmed and placed into the Body below.
                string sAntwort = f.Get_ResponseXml(XmlSerializer_Empfangen, StornierungenSuccess,null, "UTF-8");

                #endregion

                // The first 39 characters of sAntwort are left out of the Body. If the serialized
                // text is shorter than that, Substring throws ArgumentOutOfRangeException, which
                // the catch block reports and rethrows. The soap-env prefix is declared only on
                // the Envelope element.
                return "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">"+
                        "<soap-env:Header>" + Get_SoapHeader(SoapEnvelope_Temp)+"</soap-env:Header>"+
                        "<soap-env:Body>" + sAntwort.Substring(39)+"</soap-env:Body>"+
                    "</soap-env:Envelope>";
            }
            catch (Exception _e)
            {
                // Failures are written to the error protocol and sent by email together with the
                // hotel ID.
                f.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, _e.Message, _e.StackTrace);
                f.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, _e.Message, _e.StackTrace);
                // A bare throw keeps the original exception and stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// Returns an error envelope with exactly one Error entry. sTyp, sCode and sMeldung are
        /// copied unchanged into the Type, Code and ShortText attributes, so the caller decides
        /// which values the receiving side sees.
        /// </summary>
        public string Create_Error(string sTyp,string sCode, string sMeldung,string sHotelId, string sSystem, OTA_CancelRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            Functions f = new Functions();
            try
            {
                #region DatenSession - Daten

                OTA_CancelRS.StornierungError StornierungError = new OTA_CancelRS.StornierungError()
                {
                    sVersion = "1",
                    DateTime_TimeStamp = DateTime.UtcNow,
                    sTarget = "Production", 
                    sPrimaryLangID = "en-us",
                };

                // The StornierungError constructor creates List_Error empty. Because the list is
                // mapped with XmlArray, this entry is written as an Error element inside an Errors
                // wrapper. Status is never set, so that attribute does not appear.
                StornierungError.List_Error.Add(new OTA_CancelRS.Error()
                {
                    sLanguage ="en-us",
                    sCode = sCode,
                    sShortText = sMeldung,
                    sType = sTyp
                });

                #endregion

                #region Serialisierung

                XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
                xmlSerializerNamespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                XmlSerializer XmlSerializer_Empfangen = new XmlSerializer(typeof(OTA_CancelRS.StornierungError));
                string sAntwort = f.Get_ResponseXml(XmlSerializer_Empfangen, StornierungError, null, "UTF-8");

                #endregion

                // Same envelope layout and same 39-character cut as in Create_Success; the two
                // methods have to change together if the output of Get_ResponseXml changes.
                return "<soap-env:Envelope xmlns:soap-env=\"http://schemas.xmlsoap.org/soap/envelope/\">" +
                        "<soap-env:Header>" + Get_SoapHeader(SoapEnvelope_Temp) + "</soap-env:Header>" +
                        "<soap-env:Body>" + sAntwort.Substring(39) + "</soap-env:Body>" +
                    "</soap-env:Envelope>";

            }
            catch (Exception _e)
            {
                f.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, _e.Message, _e.StackTrace);
                f.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, _e.Message, _e.StackTrace);
                throw;
            }
        }

        #region Get - Funktionen

        /// <summary>
        /// Rebuilds the Interface header of the request as a raw XML string. Each attribute is
        /// written only when its source value is non-null. Values pass through
        /// SecurityElement.Escape, so characters such as &amp;, &lt;, &gt; and quotes become
        /// entities and cannot break the markup.
        /// </summary>
        private string Get_SoapHeader(OTA_CancelRQ.SoapEnvelope SoapEnvelope_Temp)
        {
            Functions f = new Functions();
            try
            {
                string sResult = "";

                // If the envelope, its header or the Interface is null, an empty string is
                // returned and the reply gets an empty soap-env:Header element.
                if (SoapEnvelope_Temp != null && SoapEnvelope_Temp.SoapHeader != null && SoapEnvelope_Temp.SoapHeader.Interface != null)
                {
                    sResult += "<Interface xmlns=\"http://www.newtrade.com/expedia/R14/header\"";
                    if (SoapEnvelope_Temp.SoapHeader.Interface.sName != null)
                    {
                        sResult += " Name=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.sName) + "\"";
                    }
                    if (SoapEnvelope_Temp.SoapHeader.Interface.sVersion != null)
                    {
                        sResult += " Version=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.sVersion) + "\"";
                    }
                    sResult += ">";

                    // PayloadInfo, and inside it CommDescriptor and PayloadDescriptor, are each
                    // written only when present. Every opening tag appended in a branch is closed
                    // later in that same branch, so the string stays well-formed whichever parts
                    // are missing.
                    if(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo !=null)
                    {
                        #region PayloadInfo

                        sResult += "<PayloadInfo";
                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestId != null)
                        {
                            sResult += " RequestId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestId) + "\"";
                        }
                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestorId != null)
                        {
                            sResult += " RequestorId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sRequestorId) + "\"";
                        }
                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sResponderId != null)
                        {
                            sResult += " ResponderId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sResponderId) + "\"";
                        }
                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sLocation != null)
                        {
                            sResult += " Location=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.sLocation) + "\"";
                        }
                        sResult += ">";

                        #region Common Descriptor

                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor != null)
                        {
                            sResult += "<CommDescriptor";
                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sDestinationId  != null)
                            {
                                sResult += " DestinationId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sSourceId) + "\"";
                            }
                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sSourceId != null)
                            {
                                sResult += " SourceId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sDestinationId) + "\"";
                            }
                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sRetryIndicator  != null)
                            {
                                sResult += " RetryIndicator=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.CommDescriptor.sRetryIndicator) + "\"";
                            }
                            sResult += "/>";
                        }

                        #endregion

                        #region PayloadDescriptor

                        if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor!=null)
                        {
                            // The descriptor name is always written as OTA_CancelRS, whatever the
                            // request held; only the Version attribute is taken from the request.
                            sResult += "<PayloadDescriptor Name=\"OTA_CancelRS\"";
                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.sVersion !=null)
                            {
                                sResult += " Version=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.sVersion) + "\"";
                            }
                            sResult += ">";

                            #region Payload Reference

                            // PayloadReference is written as a self-closing element carrying the
                            // hotel codes from the request, so the reply names the same hotel.
                            if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference!=null)
                            {
                                sResult += "<PayloadReference";
                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode !=null)
                                {
                                    sResult += " SupplierHotelCode=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sSupplierHotelCode) + "\"";
                                }
                                if (SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sDistributorHotelId !=null)
                                {
                                    sResult += " DistributorHotelId=\"" + SecurityElement.Escape(SoapEnvelope_Temp.SoapHeader.Interface.PayloadInfo.PayloadDescriptor.PayloadReference.sDistributorHotelId) + "\"";
                                }
                                sResult += "/>";
                            }

                            #endregion

                            sResult += "</PayloadDescriptor>";
                        }

                        #endregion

                        sResult += "</PayloadInfo>";

                        #endregion
                    }
                    sResult +="</Interface>";
                }

                // The empty-string result and the built header are both inserted as-is between the
                // soap-env:Header tags by the callers.
                return sResult;
            }
            catch (Exception _e)
            {
                // Header errors are logged like in the other methods, but with an empty hotel ID,
                // since this method receives none.
                f.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, _e.Message, _e.StackTrace);
                f.Write_EmailFehler("", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, _e.Message, _e.StackTrace);
                throw;
            }
        }

        #endregion

        #endregion
    }
}
