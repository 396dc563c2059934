/*
 * Produces the SOAP replies for a rate amount update in the same way as the availability replies.
 * An OTA_HotelRateAmountNotifRS success or error object is filled, serialized with UTF-8 requested
 * and stripped of its first 39 characters. The result is then placed inside an envelope whose
 * WS-Security header carries the Systeme requestor ID and password as plain text. A null Systeme
 * entry yields an empty string. Create_Error here takes no system name argument.
 */
using System;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
    public class OTA_HotelRateAmountNotifRSFunctions
    {
        #region Create_Success
        /// <summary>
        /// Returns the success envelope or, when Systeme_Temp is null, an empty string.
        /// </summary>
        public string Create_Success(string sHotelId, string sSystem, Systeme Systeme_Temp)
        {
            Functions Functions = new Functions();

            try
            {
                string s_Response = "";

                OTA_HotelRateAmountNotifRS.AntwortPreiseHotelSuccess AntwortPreiseHotelSuccess = new OTA_HotelRateAmountNotifRS.AntwortPreiseHotelSuccess();
                // Only the local date, without a time, goes into TimeStamp.
                AntwortPreiseHotelSuccess.sDatum = System.DateTime.Now.ToString("yyyy-MM-dd");
                AntwortPreiseHotelSuccess.sVersion = "1";
                AntwortPreiseHotelSuccess.sSuccess = "";

                XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRS.AntwortPreiseHotelSuccess));
                XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
                xmlSerializerNamespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                string s_Temp = Functions.Get_ResponseXml(xmlSerializer_Temp, AntwortPreiseHotelSuccess, null, "UTF-8");

                // If no Systeme entry was found, the serialized text is dropped and s_Response
                // stays empty.
                if (Systeme_Temp != null)
                {
                    s_Response = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                    s_Response += "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    s_Response += "<SOAP-ENV:Header xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    // The security header sets mustUnderstand=1 and sends the password as
                    // PasswordText, so the receiver reads it in clear form.
                    s_Response += "<wsse:Security soap:mustUnderstand=\"1\" xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    s_Response += "<wsse:UsernameToken>";
                    // The requestor ID and password are inserted into the header exactly as stored
                    // in the Systeme entry.
                    s_Response += "<wsse:Username>" + Systeme_Temp.sRequestorId + "</wsse:Username>";
                    s_Response += "<wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText\">" + Systeme_Temp.sPasswort + "</wsse:Password>";
                    s_Response += "</wsse:UsernameToken>";
                    s_Response += "</wsse:Security>";
                    s_Response += "</SOAP-ENV:Header>";
                    s_Response += "<SOAP-ENV:Body xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    // Drops the first 39 characters of the serialized text before the body is
                    // appended; a serialized string shorter than that throws
                    // ArgumentOutOfRangeException, which ends in the catch block.
                    s_Response += s_Temp.Substring(39);
                    s_Response += "</SOAP-ENV:Body>";
                    s_Response += "</SOAP-ENV:Envelope>";
                }

                return s_Response;
            }
            catch (Exception ex)
            {
                // Logs with an empty hotel ID but emails with sHotelId, then rethrows so the
                // caller sees the failure.
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Create_Error
        /// <summary>
        /// Unlike the availability version, this method has no sSystem parameter. It fills sTyp,
        /// sCode and sText of a single Error from the arguments.
        /// </summary>
        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, Systeme Systeme_Temp)
        {
            Functions Functions = new Functions();

            try
            {
                string s_Response = "";

                OTA_HotelRateAmountNotifRS.AntwortPreiseHotelError AntwortPreiseHotelError = new OTA_HotelRateAmountNotifRS.AntwortPreiseHotelError();
                AntwortPreiseHotelError.sDatum = System.DateTime.Now.ToString("yyyy-MM-dd");
                AntwortPreiseHotelError.sVersion = "1";
                // Exactly one Error is added, so any combined message has to arrive already joined
                // in sMeldung.
                AntwortPreiseHotelError.List_Error.Add(new OTA_HotelRateAmountNotifRS.Error() { sCode = sCode, sText = sMeldung, sTyp = sTyp });

                XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRS.AntwortPreiseHotelError));
                XmlSerializerNamespaces xmlSerializerNamespaces = new XmlSerializerNamespaces();
                xmlSerializerNamespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                string s_Temp = Functions.Get_ResponseXml(xmlSerializer_Temp, AntwortPreiseHotelError, null, "UTF-8");

                // The same rule applies as for success: without a Systeme entry the reply is an
                // empty string.
                if (Systeme_Temp != null)
                {
                    s_Response = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                    s_Response += "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    s_Response += "<SOAP-ENV:Header xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    s_Response += "<wsse:Security soap:mustUnderstand=\"1\" xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    s_Response += "<wsse:UsernameToken>";
                    s_Response += "<wsse:Username>" + Systeme_Temp.sRequestorId + "</wsse:Username>";
                    s_Response += "<wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText\">" + Systeme_Temp.sPasswort + "</wsse:Password>";
                    s_Response += "</wsse:UsernameToken>";
                    s_Response += "</wsse:Security>";
                    s_Response += "</SOAP-ENV:Header>";
                    s_Response += "<SOAP-ENV:Body xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    // This is the same fixed 39-character cut as in Create_Success, so both places
                    // rely on one serialized prefix length.
                    s_Response += s_Temp.Substring(39);
                    s_Response += "</SOAP-ENV:Body>";
                    s_Response += "</SOAP-ENV:Envelope>";
                }

                return s_Response;
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
