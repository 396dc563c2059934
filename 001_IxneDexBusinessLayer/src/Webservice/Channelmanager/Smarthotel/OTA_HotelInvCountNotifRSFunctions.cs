/*
 * Builds the XML reply strings for availability notifications. Create_Success fills a success
 * object with fixed header values, the echoed token, a generated UniqueID and warnings split from
 * parallel comma-separated strings. Create_Error fills an error object with one Error entry. Both
 * methods serialize through Functions.Get_ResponseXml with UTF-8. On an exception, each logs,
 * sends an email and rethrows.
 */
using IxneDex.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Web.Hosting;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    /// <summary>
    /// Stateless. A new instance is created for each request, and each method builds its own
    /// serializer.
    /// </summary>
    public class OTA_HotelInvCountNotifRSFunctions
    {
        #region Functions
        /// <summary>
        /// Create_Success
        /// </summary>
        public String Create_Success(string sHotelId, string sSystem, string sEchoToken, string sWarnung, string sCode, string sTyp)
        {
            Functions objFunctions = new Functions();
            try
            {
                OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitenSuccess obj = new OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitenSuccess();

                obj.Success = new object();
                // TimeStamp is written in UTC using the round-trip "o" format. UniqueID below is
                // built from local time instead.
                obj.TimeStamp = DateTime.UtcNow.ToString("o");
                obj.Version = "1";
                obj.PrimaryLangID = "eng";
                obj.Target = "Production";
                obj.EchoToken = sEchoToken;
                obj.UniqueID = new OTA_HotelInvCountNotifRS.UniqueID();
                // The prefix is day + month + year − 1000, and HHmmss is appended after it. If the
                // three parts sum to 2045 and the time is 14:30:05, the text is "1045143005",
                // which is converted to int.
                obj.UniqueID.ID = Convert.ToInt32((Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000).ToString() + DateTime.Now.ToString("HHmmss"));
                obj.UniqueID.Type = 18;

                // Warnings are built only when the message string is not blank. Otherwise Warnings
                // is left null and omitted from the XML.
                if (!string.IsNullOrWhiteSpace(sWarnung))
                {
                    obj.List_Warnung = new List<OTA_HotelInvCountNotifRS.Warnung>();
                    // All three strings are split on commas and paired by index. They must hold
                    // the same number of entries, in the same order in which Get_Verfuegbarkeit
                    // appended them.
                    string[] arrWarnung = sWarnung.Split(Convert.ToChar(","));
                    string[] arrCode = sCode.Split(Convert.ToChar(","));
                    string[] arrTyp = sTyp.Split(Convert.ToChar(","));

                    for (int i = 0; i < arrWarnung.Length; i++)
                    {
                        obj.List_Warnung.Add(new OTA_HotelInvCountNotifRS.Warnung() { sText = arrWarnung[i], sTyp = arrTyp[i], sCode = arrCode[i] });
                    }
                }

                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitenSuccess));

                // Returns the serialized XML text produced by Get_ResponseXml.
                return objFunctions.Get_ResponseXml(serializer, obj, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // After logging and emailing, the exception is rethrown, so no response string is
                // returned.
                objFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                objFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }
        }

        /// <summary>
        /// Create_Error
        /// </summary>
        public String Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions objFunctions = new Functions();
            try
            {
                OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitenError obj = new OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitenError();

                obj.sDatum = DateTime.UtcNow.ToString("o");
                obj.sVersion = "1";
                obj.sSprache = "eng";
                obj.sTarget = "Production";

                // Each error response carries exactly one Error, taking its type, code and text
                // from the arguments.
                obj.List_Error.Add(new OTA_HotelInvCountNotifRS.Error() { sCode = sCode, sText = sMeldung, sTyp = sTyp });

                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelInvCountNotifRS.AntwortVerfuegbarkeitenError));

                return objFunctions.Get_ResponseXml(serializer, obj, null, "UTF-8");
            }
            catch (Exception ex)
            {
                objFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                objFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }
        }
        #endregion
    }

}
