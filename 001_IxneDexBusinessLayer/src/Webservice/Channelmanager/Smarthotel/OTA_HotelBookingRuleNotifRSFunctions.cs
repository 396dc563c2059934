/*
 * Builds the XML reply strings for booking-rule notifications. Create_Success sets fixed header
 * values, the echo token, a time-derived UniqueID and warnings split from comma-separated strings.
 * Create_Error wraps one error entry. Both serialize through Functions.Get_ResponseXml with UTF-8,
 * and on failure they log, email and rethrow.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelBookingRuleNotifRSFunctions
    {
        public string Create_Success(string sHotelId, string sSystem, string sEchoToken, string sWarnung, string sCode, string sTyp)
        {
            Functions oFunctions = new Functions();
            try
            {
                OTA_HotelBookingRuleNotifRS.AntwortBuchungsregelnSuccess oOTA_HotelBookingRuleNotifRS = new OTA_HotelBookingRuleNotifRS.AntwortBuchungsregelnSuccess();

                // A bare object is enough to make the empty Success element appear.
                oOTA_HotelBookingRuleNotifRS.Success = new Object();
                // Format 'o' gives an ISO 8601 round-trip timestamp in UTC.
                oOTA_HotelBookingRuleNotifRS.TimeStamp = System.DateTime.UtcNow.ToString("o");
                oOTA_HotelBookingRuleNotifRS.Version = "1";
                oOTA_HotelBookingRuleNotifRS.PrimaryLangID = "eng";
                oOTA_HotelBookingRuleNotifRS.Target = "Production";
                oOTA_HotelBookingRuleNotifRS.EchoToken = sEchoToken;
                oOTA_HotelBookingRuleNotifRS.UniqueID = new OTA_HotelBookingRuleNotifRS.UniqueID();
                // Adds day, month and year, subtracts 1000 and appends the local time as HHmmss
                // before parsing as Int32; for example, a sum of 2032 gives 1032, and at 14:07:09
                // the id is 1032140709.
                oOTA_HotelBookingRuleNotifRS.UniqueID.ID = Convert.ToInt32(Convert.ToString(Convert.ToInt32(System.DateTime.Now.Day) + Convert.ToInt32(System.DateTime.Now.Month) + Convert.ToInt32(System.DateTime.Now.Year) - 1000) + System.DateTime.Now.ToString("HHmmss"));
                oOTA_HotelBookingRuleNotifRS.UniqueID.Type = 18;

                if (String.IsNullOrWhiteSpace(sWarnung) == false)
                {
                    oOTA_HotelBookingRuleNotifRS.List_Warnung = new List<OTA_HotelBookingRuleNotifRS.Warnung>();
                    // The three strings are split on commas and read by the same index, so sCode
                    // and sTyp need at least as many pieces as sWarnung or the loop throws; each
                    // piece after the first keeps the space that followed its comma.
                    string[] sWarnungen = sWarnung.Split(',');
                    string[] sCodes = sCode.Split(',');
                    string[] sTypen = sTyp.Split(',');

                    for (int i = 0; i < sWarnungen.Length; i++)
                    {
                        oOTA_HotelBookingRuleNotifRS.List_Warnung.Add(new OTA_HotelBookingRuleNotifRS.Warnung()
                        {
                            sText = sWarnungen[i],
                            sTyp = sTypen[i],
                            sCode = sCodes[i]
                        });
                    }
                }

                XmlSerializer oXmlSerializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRS.AntwortBuchungsregelnSuccess));
                return oFunctions.Get_ResponseXml(oXmlSerializer, oOTA_HotelBookingRuleNotifRS, null, "UTF-8");
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions oFunctions = new Functions();
            try
            {
                OTA_HotelBookingRuleNotifRS.AntwortBuchungsregelnError oOTA_HotelBookingRuleNotifRS = new OTA_HotelBookingRuleNotifRS.AntwortBuchungsregelnError();
                oOTA_HotelBookingRuleNotifRS.sDatum = System.DateTime.UtcNow.ToString("o");
                oOTA_HotelBookingRuleNotifRS.sVersion = "1";
                oOTA_HotelBookingRuleNotifRS.sSprache = "eng";
                oOTA_HotelBookingRuleNotifRS.sTarget = "Production";
                // Each error reply holds exactly one entry built from the caller's type, code and
                // text; for example, Get_Regeln passes type 4, code 175 for credential problems.
                oOTA_HotelBookingRuleNotifRS.List_Error.Add(new OTA_HotelBookingRuleNotifRS.Error()
                {
                    sCode = sCode,
                    sText = sMeldung,
                    sTyp = sTyp
                });

                XmlSerializer oXmlSerializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRS.AntwortBuchungsregelnError));
                return oFunctions.Get_ResponseXml(oXmlSerializer, oOTA_HotelBookingRuleNotifRS, null, "UTF-8");
            }
            catch (Exception ex)
            {
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
