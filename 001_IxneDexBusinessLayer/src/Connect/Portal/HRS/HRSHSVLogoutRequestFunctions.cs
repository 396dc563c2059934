/*
 * Ends a session on the portal's HSV web service. Logout builds a logout request from the session
 * id with German language and euro currency, then sends it through hsvLogout. It returns nothing
 * and lets no exception escape.
 */
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using System;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    /// <summary>
    /// Beendet eine mit HRSHSVLoginRequestFunctions.Login erhaltene Session am HSV-Webservice.
    /// </summary>
    public class HRSHSVLogoutRequestFunctions
    {
        /// <summary>
        /// Logout der Session; ein Fehler wird nur protokolliert, die Session läuft bei HRS dann von selbst ab.
        /// </summary>
        public void Logout(string sSessionId)
        {
            // Created before the try so both catch blocks can write their log entries through it.
            Functions Functions_Temp = new Functions();
            try
            {
                // An empty or whitespace id returns at once, without contacting the service or
                // writing a log entry.
                if (string.IsNullOrWhiteSpace(sSessionId))
                {
                    return;
                }
                HRSHSVLogoutRequest HRSHSVLogoutRequest_Temp = new HRSHSVLogoutRequest()
                {
                    locale = new HRSLocale() { iso3Language = "DEU", isoCurrency = "EUR" },
                    session = new HRSHSVSession() { sessionId = sSessionId }
                };
                HSVService HSVService_Temp = new HSVService();
                HSVService_Temp.hsvLogout(HRSHSVLogoutRequest_Temp);
            }
            catch (System.Web.Services.Protocols.SoapException e)
            {
                // For a SOAP fault the fault detail text is logged when present, otherwise the
                // message, and only into the "ConnectHrs" flow log.
                Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler Logout: " + (e.Detail != null ? e.Detail.InnerText : e.Message), "ConnectHrs");
            }
            catch (Exception ex)
            {
                // Any other exception is written to the error log and also to the "ConnectHrs"
                // flow log.
                Functions_Temp.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler Logout: " + ex.Message, "ConnectHrs");
            }
        }
    }
}
