/*
 * Builds the XML replies for the booking-rule notification: either a success document that may
 * list warnings, or an error document holding exactly one error. Both set the same fixed header
 * attributes and a current UTC timestamp, and both are serialized through
 * Functions.Get_ResponseXml with UTF-8. The warning list is rebuilt from the three comma-separated
 * strings that Set_Regeln accumulates.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    public class OTA_HotelBookingRuleNotifRS
    {

        /// <summary>
        /// Shares its root name with BuchungsregelnErrorRS; which shape is sent depends on which
        /// Create_ method built it.
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelBookingRuleNotifRS")]
        public class BuchungsregelnSuccessRS
        {
            /// <summary>
            /// Typed as object; any non-null value makes the serializer write the Success element.
            /// </summary>
            [XmlElement("Success")]
            public Object Success { get; set; }

            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }

            /// <summary>
            /// Left null when there are no warnings, so no Warnings element is written.
            /// </summary>
            [XmlArray("Warnings")]
            [XmlArrayItem(typeof(OTA_HotelBookingRuleNotifRS.Warnung), ElementName = "Warning")]
            public List<OTA_HotelBookingRuleNotifRS.Warnung> List_Warnung { get; set; }
        }

        [Serializable, XmlRoot("Warning")]
        public class Warnung
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("ShortText")]
            public string sText { get; set; }

        }

        [Serializable, XmlRoot("OTA_HotelBookingRuleNotifRS")]
        public class BuchungsregelnErrorRS
        {
            public BuchungsregelnErrorRS()
            {
                List_Error = new List<Error>();
            }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }

            [XmlArray("Errors")]
            [XmlArrayItem(typeof(OTA_HotelBookingRuleNotifRS.Error), ElementName = "Error")]
            public List<OTA_HotelBookingRuleNotifRS.Error> List_Error { get; set; }
        }

        [Serializable, XmlRoot("Error")]
        public class Error
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            [XmlAttribute("ShortText")]
            public string sText { get; set; }

        }


    }



    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    //Funktionen für die OTA_HotelBookingRuleNotif
    public class OTA_HotelBookingRuleNotifRSFunctions
    {
        /// <summary>
        /// sWarnung, sCode and sTyp are split on commas and paired by index, so they need the same
        /// number of entries; if sCode or sTyp has fewer, the indexing throws and the catch
        /// rethrows.
        /// </summary>
        public string Create_Success(string sHotelId, string sSystem, string sEchoToken, string sWarnung, string sCode, string sTyp)
        {
            Functions Functions = new Functions();

            try
            {
                OTA_HotelBookingRuleNotifRS.BuchungsregelnSuccessRS success = new OTA_HotelBookingRuleNotifRS.BuchungsregelnSuccessRS();
                success.Success = new Object();
                // Round-trip format "o" gives ISO 8601 with fractional seconds, ending in Z
                // because the time is UTC.
                success.TimeStamp = DateTime.UtcNow.ToString("o");
                success.Version = "1";
                success.PrimaryLangID = "eng";
                success.Target = "Production";

                //Warnung
                if (!String.IsNullOrWhiteSpace(sWarnung))
                {
                    success.List_Warnung = new List<OTA_HotelBookingRuleNotifRS.Warnung>();
                    string[] warnungsArray = sWarnung.Split(',');
                    string[] codeArray = sCode.Split(',');
                    string[] typArray = sTyp.Split(',');
                    for (int i = 0; i < warnungsArray.Length; i++)
                    {
                        success.List_Warnung.Add(new OTA_HotelBookingRuleNotifRS.Warnung() { sText = warnungsArray[i], sTyp = typArray[i], sCode = codeArray[i] });
                    }
                }


                success.EchoToken = sEchoToken;

                XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRS.BuchungsregelnSuccessRS));
                return Functions.Get_ResponseXml(Serializer, success, null, "UTF-8");

            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Wraps one error with the given type, code and message; unlike the success reply it
        /// carries no EchoToken.
        /// </summary>
        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions Functions = new Functions();

            try
            {
                OTA_HotelBookingRuleNotifRS.BuchungsregelnErrorRS error = new OTA_HotelBookingRuleNotifRS.BuchungsregelnErrorRS();
                error.TimeStamp = DateTime.UtcNow.ToString("o");
                error.Version = "1";
                error.PrimaryLangID = "eng";
                error.Target = "Production";

                error.List_Error.Add(new OTA_HotelBookingRuleNotifRS.Error() { sCode = sCode, sText = sMeldung, sTyp = sTyp });
                XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRS.BuchungsregelnErrorRS));
                return Functions.Get_ResponseXml(Serializer, error, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // Logged and rethrown; no fallback reply is produced.
                Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
