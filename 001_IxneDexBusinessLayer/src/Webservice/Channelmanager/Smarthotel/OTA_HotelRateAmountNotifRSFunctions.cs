/*
 * Builds the success or error reply for a rate-amount notification and returns it as UTF-8 XML
 * text. Each method fills the matching root class with fixed version, language and target values
 * plus a UTC timestamp in round-trip format. Serialization itself is handed to
 * Functions.Get_ResponseXml. Any exception is logged, reported by e-mail and then rethrown to the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelRateAmountNotifRSFunctions
    {
        /// <summary>
        /// sWarnung, sCode and sTyp are parallel comma-separated lists: entry i of each forms one
        /// Warning.
        /// </summary>
        public string Create_Success(string sHotelId, string sSystem, string sEchoToken, string sWarnung, string sCode, string sTyp)
        {
            Functions oFunc = new Functions();
            try
            {
                // Mapping
                var Response = new OTA_HotelRateAmountNotifRS.AntwortPreiseSuccess
                {
                    Success = new object(),
                    TimeStamp = DateTime.UtcNow.ToString("o"),
                    Version = "1",
                    PrimaryLangID = "eng",
                    Target = "Production",
                    EchoToken = sEchoToken,
                    UniqueID = new OTA_HotelRateAmountNotifRS.UniqueID
                    {
                        ID = Convert.ToInt32((Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000).ToString() + DateTime.Now.ToString("HHmmss")),
                        Type = 18
                    }
                };

                // With no warning text, List_Warnung stays null, so the reply carries no Warnings
                // element.
                if (!string.IsNullOrWhiteSpace(sWarnung))
                {
                    Response.List_Warnung = new List<OTA_HotelRateAmountNotifRS.Warnung>();
                    var List_Warnung = sWarnung.Split(',');
                    // sCode and sTyp must have at least as many entries as sWarnung. Fewer
                    // entries, or a null value, throws inside the loop and ends up in the catch
                    // below. Warning text cannot contain commas, because a comma would split it.
                    var List_Code = sCode.Split(',');
                    var List_Typ = sTyp.Split(',');

                    for (int i = 0; i < List_Warnung.Length; i++)
                    {
                        Response.List_Warnung.Add(new OTA_HotelRateAmountNotifRS.Warnung
                        {
                            sText = List_Warnung[i],
                            sTyp = List_Typ[i],
                            sCode = List_Code[i]
                        });
                    }
                }

                // Serialize XML
                var xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRS.AntwortPreiseSuccess));
                return oFunc.Get_ResponseXml(xmlSerializer, Response, null, "UTF-8");
            }
            catch (Exception ex)
            {
                oFunc.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunc.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace after logging and the e-mail report.
                throw;
            }
        }

        /// <summary>
        /// Always produces exactly one Error entry, built from sTyp, sCode and sMeldung.
        /// </summary>
        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions oFunc = new Functions();
            try
            {
                // Mapping
                var Response = new OTA_HotelRateAmountNotifRS.AntwortPreiseError()
                {
                    sDatum = DateTime.UtcNow.ToString("o"),
                    sVersion = "1",
                    sSprache = "eng",
                    sTarget = "Production"
                };
                // This Add relies on the constructor having already created List_Error.
                Response.List_Error.Add(new OTA_HotelRateAmountNotifRS.Error()
                {
                    sCode = sCode,
                    sText = sMeldung,
                    sTyp = sTyp
                });

                // Serialize XML
                var xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRS.AntwortPreiseError));
                return oFunc.Get_ResponseXml(xmlSerializer, Response, null, "UTF-8");
            }
            catch (Exception ex)
            {
                oFunc.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunc.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Same handling as Create_Success: log, report by e-mail, then rethrow.
                throw;
            }
        }
    }
}
