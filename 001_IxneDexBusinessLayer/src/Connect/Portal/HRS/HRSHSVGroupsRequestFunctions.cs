/*
 * Makes sure an HRS hotel of type City has groups on the HSV service, adding one when the service
 * reports fewer than two. Check_Raten filters by hotel type. Check_Rate asks hsvGroups for the
 * existing groups and, if too few come back, calls Create_Rate, which sends hsvGroupAdd. Both
 * calls go through an overloaded Send_Request that retries SOAP faults up to three times and logs
 * request and response. The session id comes from the caller and is put into each request
 * unchanged.
 */
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Connect.Portal.HRS;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using System;

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    public class HRSHSVGroupsRequestFunctions
    {
        #region variablen

        #endregion

        #region webservice

        #region sends

        /// <summary>
        /// Only the City type leads to any service call; other types return at once. Errors are
        /// logged and mailed, never passed on.
        /// </summary>
        public void Check_Raten(string sHotelIdIxneDex, Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp enumHoteltyp, string sSession)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                //nur Hotels
                if (enumHoteltyp == Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS.EnumHoteltyp.City)
                {
                    Check_Rate(sHotelIdIxneDex, sSession);
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelIdIxneDex, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelIdIxneDex, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        private Boolean Check_Rate(string sHotelIdIxneDex, string sSession)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // hotDealGroups is false and marked Specified, so the flag is written into the XML
                // rather than left out.
                HRSHSVGroupsRequest HRSHSVGroupsRequest_Temp = new HRSHSVGroupsRequest() { hotDealGroups = false, hotDealGroupsSpecified = true };
                // Unlike the availability requests, this locale carries only language and
                // currency, no country.
                HRSHSVGroupsRequest_Temp.locale = new HRSLocale() { iso3Language = "DEU", isoCurrency = "EUR" };
                HRSHSVGroupsRequest_Temp.session = new HRSHSVSession() { sessionId = sSession };
                // sReceive holds the serialized response, the last fault text, or an empty string.
                // The check below looks for the response element name to tell a response from the
                // other cases.
                var sReceive = Send_Request(HRSHSVGroupsRequest_Temp, sHotelIdIxneDex);

                //result
                if (sReceive.ToUpper().Contains("HRSHSVGROUPSRESPONSE"))
                {
                    System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVGroupsResponse));
                    // A parse failure ends in the catch and returns false without creating a
                    // group.
                    HRSHSVGroupsResponse HRSHSVGroupsResponse_Temp = (HRSHSVGroupsResponse)xmls.Deserialize(new System.IO.StringReader(sReceive.Substring(39)));

                    // Two or more groups count as present. A null array, no groups or exactly one
                    // group leads to Create_Rate, whose result is returned.
                    if (HRSHSVGroupsResponse_Temp != null && HRSHSVGroupsResponse_Temp.groups != null && HRSHSVGroupsResponse_Temp.groups.Length > 1)
                    {
                        return true;
                    }
                    else
                    {
                        return Create_Rate(sHotelIdIxneDex, sSession);
                    }
                }
                // An answer without the response element, such as fault text after three failed
                // attempts, returns false and creates nothing.
                return false;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelIdIxneDex, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelIdIxneDex, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Sends one hsvGroupAdd request. Returns true whenever Send_Request returns, even when
        /// every attempt ended in a SOAP fault, because that overload only logs faults. Any other
        /// exception gives false.
        /// </summary>
        private Boolean Create_Rate(string sHotelIdIxneDex, string sSession)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                HRSHSVGroupAddRequest HRSHSVGroupAddRequest_Temp = new HRSHSVGroupAddRequest() { hotDealGroup = false, hotDealGroupSpecified = true };
                HRSHSVGroupAddRequest_Temp.locale = new HRSLocale() { iso3Language = "DEU", isoCurrency = "EUR" };
                HRSHSVGroupAddRequest_Temp.session = new HRSHSVSession() { sessionId = sSession };

                Send_Request(HRSHSVGroupAddRequest_Temp, sHotelIdIxneDex);
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelIdIxneDex, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelIdIxneDex, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Calls hsvGroups up to three times, retrying only SOAP faults. Returns the serialized
        /// response or the last fault detail text, and an empty string when no fault occurred and
        /// no object came back. Unlike the availability send, faults here are not written to the
        /// run log.
        /// </summary>
        private string Send_Request(HRSHSVGroupsRequest HRSHSVGroupsRequest_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                System.Xml.Serialization.XmlSerializer xmlsSend = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVGroupsRequest));
                System.Xml.Serialization.XmlSerializer xmlsReceive = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVGroupsResponse));

                int iAnzahlLaeufe = 0;
                string sFehlermeldung = "";
                WebReferences.WebService_HRS.HSVService HSVService_Temp = new WebReferences.WebService_HRS.HSVService();

                //request
                var sSend = Functions_Temp.Get_ResponseXml(xmlsSend, HRSHSVGroupsRequest_Temp, null, "UTF-8");
                Functions_Temp.Write_ProtokollWebservice("Connect", sSend, "HRSHSVGroups", "HRSHSVGroups Request", sHotelId, "Hrs");

                HRSHSVGroupsResponse HRSHSVGroupsResponse_Temp = null;
                // Runs for counts 0, 1 and 2; a success sets 99 to stop.
                while (iAnzahlLaeufe <= 2)
                {
                    try
                    {
                        HRSHSVGroupsResponse_Temp = HSVService_Temp.hsvGroups(HRSHSVGroupsRequest_Temp);
                        iAnzahlLaeufe = 99;
                    }
                    catch (System.Web.Services.Protocols.SoapException e)
                    {
                        iAnzahlLaeufe++;
                        sFehlermeldung = e.Detail.InnerText;
                        Functions_Temp.Write_ProtokollWebservice("Connect", sFehlermeldung, "HRSHSVGroups", "HRSHSVGroups Response - FEHLER (Versuch " + iAnzahlLaeufe.ToString() + ")", sHotelId, "Hrs");
                    }
                }
                // A returned object replaces the fault text of earlier attempts.
                if (HRSHSVGroupsResponse_Temp != null)
                {
                    sFehlermeldung = Functions_Temp.Get_ResponseXml(xmlsReceive, HRSHSVGroupsResponse_Temp, null, "UTF-8");
                }
                Functions_Temp.Write_ProtokollWebservice("Connect", sFehlermeldung, "HRSHSVGroups", "HRSHSVGroups Response", sHotelId, "Hrs");

                return sFehlermeldung;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Same retry scheme for hsvGroupAdd, but it returns nothing, so the caller cannot tell
        /// success from three faults. Non-SOAP exceptions are logged, mailed and rethrown, and
        /// Create_Rate turns them into false.
        /// </summary>
        private void Send_Request(HRSHSVGroupAddRequest HRSHSVGroupAddRequest_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                System.Xml.Serialization.XmlSerializer xmlsSend = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVGroupAddRequest));
                System.Xml.Serialization.XmlSerializer xmlsReceive = new System.Xml.Serialization.XmlSerializer(typeof(HRSHSVGroupAddResponse));

                int iAnzahlLaeufe = 0;
                string sFehlermeldung = "";
                WebReferences.WebService_HRS.HSVService HSVService_Temp = new WebReferences.WebService_HRS.HSVService();

                //request
                var sSend = Functions_Temp.Get_ResponseXml(xmlsSend, HRSHSVGroupAddRequest_Temp, null, "UTF-8");
                Functions_Temp.Write_ProtokollWebservice("Connect", sSend, "HRSHSVGroupAdd", "HRSHSVGroupAdd Request", sHotelId, "Hrs");

                // The response starts as an empty object instead of null. After three faults the
                // empty object is serialized below, and the final log entry shows it instead of
                // the fault text, which appears only in the per-attempt entries.
                HRSHSVGroupAddResponse HRSHSVGroupAddResponse_Temp = new HRSHSVGroupAddResponse();
                while (iAnzahlLaeufe <= 2)
                {
                    try
                    {
                        HRSHSVGroupAddResponse_Temp = HSVService_Temp.hsvGroupAdd(HRSHSVGroupAddRequest_Temp);
                        iAnzahlLaeufe = 99;
                    }
                    catch (System.Web.Services.Protocols.SoapException e)
                    {
                        iAnzahlLaeufe++;
                        sFehlermeldung = e.Detail.InnerText;
                        Functions_Temp.Write_ProtokollWebservice("Connect", sFehlermeldung, "HRSHSVGroupAdd", "HRSHSVGroupAdd Response - FEHLER (Versuch " + iAnzahlLaeufe.ToString() + ")", sHotelId, "Hrs");
                    }
                }
                sFehlermeldung = Functions_Temp.Get_ResponseXml(xmlsReceive, HRSHSVGroupAddResponse_Temp, null, "UTF-8");
                Functions_Temp.Write_ProtokollWebservice("Connect", sFehlermeldung, "HRSHSVGroupAdd", "HRSHSVGroupAdd Response", sHotelId, "Hrs");
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler("", "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion

        #endregion
    }
}
