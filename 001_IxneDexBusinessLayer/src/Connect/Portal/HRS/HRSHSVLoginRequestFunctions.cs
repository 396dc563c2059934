/*
 * Logs in to the HSV web service for one hotel, using fixed client credentials and a DEU/EUR
 * locale, and returns the session id that other requests use. The request is logged once with the
 * client password masked, then sent up to three times when SOAP faults occur. A received response
 * is logged and its session id returned; otherwise the result is an empty string, with the error
 * text in sFehlermeldung.
 */
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using System;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    /// <summary>
    /// Meldet IxneDex für ein Hotel am HSV-Webservice an und liefert die Session, mit der die übrigen Requests gesendet werden.
    /// </summary>
    public class HRSHSVLoginRequestFunctions
    {
        /// <summary>
        /// Login mit bis zu drei Versuchen. Gibt die Session-Id zurück, oder "" wenn keine Session erhalten wurde;
        /// sFehlermeldung enthält dann den Fehlertext von HRS (z.B. "The given hotel is not activated due to given channel manager").
        /// </summary>
        public string Login(ref string sFehlermeldung, string sHotelIdHrs, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // hotelKey is the caller's hotel id on the remote side; the credentials are the
                // same for every hotel.
                HRSHSVLoginRequest HRSHSVLoginRequest_Temp = new HRSHSVLoginRequest()
                {
                    credentials = new HRSCredentials()
                    {
                        clientType = "<HRS_CLIENT_TYPE>",
                        clientKey = "<HRS_CLIENT_KEY>",
                        clientPassword = "<HRS_CLIENT_PASSWORD>"
                    },
                    locale = new HRSLocale() { iso3Language = "DEU", isoCurrency = "EUR" },
                    hotelKey = sHotelIdHrs
                };

                System.Xml.Serialization.XmlSerializer xmlsSend = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVLoginRequest));
                System.Xml.Serialization.XmlSerializer xmlsReceive = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVLoginResponse));

                int iAnzahlLaeufe = 0;
                // This is reset here, so text the caller passed in does not survive.
                sFehlermeldung = "";
                HSVService HSVService_Temp = new HSVService();

                //request (ohne Passwort ins Protokoll)
                var sSend = Functions_Temp.Get_ResponseXml(xmlsSend, HRSHSVLoginRequest_Temp, null, "UTF-8");
                Functions_Temp.Write_ProtokollWebservice("Connect", sSend.Replace(HRSHSVLoginRequest_Temp.credentials.clientPassword, "********"), "HRSHSVLogin", "HRSHSVLogin Request", sHotelId, "Hrs");

                HRSHSVLoginResponse HRSHSVLoginResponse_Temp = null;
                // iAnzahlLaeufe counts failed attempts as 0, 1 and 2, so three SOAP faults end the
                // loop with a null response. Success sets it to 99 to leave at once. Attempts
                // follow each other without delay, and other exception types go straight to the
                // outer catch.
                while (iAnzahlLaeufe <= 2)
                {
                    try
                    {
                        HRSHSVLoginResponse_Temp = HSVService_Temp.hsvLogin(HRSHSVLoginRequest_Temp);
                        iAnzahlLaeufe = 99;
                    }
                    catch (System.Web.Services.Protocols.SoapException e)
                    {
                        iAnzahlLaeufe++;
                        // If a later attempt succeeds, this text stays set even though a session
                        // id is returned, so only the return value shows success.
                        sFehlermeldung = e.Detail != null ? e.Detail.InnerText : e.Message;
                        Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler Login Versuch " + iAnzahlLaeufe.ToString() + ": " + sFehlermeldung, "ConnectHrs");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sFehlermeldung, "HRSHSVLogin", "HRSHSVLogin Response - FEHLER (Versuch " + iAnzahlLaeufe.ToString() + ")", sHotelId, "Hrs");
                    }
                }

                if (HRSHSVLoginResponse_Temp != null)
                {
                    Functions_Temp.Write_ProtokollWebservice("Connect", Functions_Temp.Get_ResponseXml(xmlsReceive, HRSHSVLoginResponse_Temp, null, "UTF-8"), "HRSHSVLogin", "HRSHSVLogin Response", sHotelId, "Hrs");
                    // A response without a session, or with a blank id, also yields an empty
                    // string and leaves sFehlermeldung as it was.
                    if (HRSHSVLoginResponse_Temp.session != null && !string.IsNullOrWhiteSpace(HRSHSVLoginResponse_Temp.session.sessionId))
                    {
                        return HRSHSVLoginResponse_Temp.session.sessionId;
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                // Any other failure, including serialization or logging, returns an empty string
                // with the exception message.
                sFehlermeldung = ex.Message;
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "";
            }
        }
    }
}
