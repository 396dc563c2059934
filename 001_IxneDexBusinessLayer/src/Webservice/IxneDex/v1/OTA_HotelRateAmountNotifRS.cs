/*
 * Builds the XML replies for an OTA_HotelRateAmountNotifRQ request. It defines a success shape,
 * which may carry warnings, and an error shape, and both share the root name
 * OTA_HotelRateAmountNotifRS. Get_Preise calls Create_Error for each rejected request and
 * Create_Success once the prices are handled. Each builder sets the same fixed header attributes
 * with the current UTC time and serializes through Functions.Get_ResponseXml as UTF-8. Exceptions
 * go to Write_ProtokollFehler and Write_EmailFehler and are then rethrown.
 */
using System;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    #region...HotelRateAmountNotifRS

    public class OTA_HotelRateAmountNotifRS
    {
        public OTA_HotelRateAmountNotifRS() { }

        #region...Success

        /// <summary>
        /// Success reply for stored prices; Warnings reports the messages that Get_Preise skipped.
        /// </summary>
        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelRateAmountNotifRS")]
        public class PreiseSuccessRS
        {

            /// <summary>
            /// Set to a bare new object() by Create_Success so that an empty Success element is
            /// written; a null value would leave the element out.
            /// </summary>
            [System.Xml.Serialization.XmlElement("Success")]
            public object Success { get; set; }

            #region...Attribute

            [System.Xml.Serialization.XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string Target { get; set; }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string Version { get; set; }

            #endregion

            #region...Warnungen

            /// <summary>
            /// Null when Create_Success gets no warning text, in which case no Warnings element
            /// appears.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Warnings")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Warnung), ElementName = "Warning")]
            public System.Collections.Generic.List<Warnung> List_Warnung { get; set; }

            #endregion
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("Warning")]
        public class Warnung
        {
            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sTyp { get; set; }
            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }
            [System.Xml.Serialization.XmlAttribute("ShortText")]
            public string sText { get; set; }
        }
        #endregion

        #region...Error

        /// <summary>
        /// Error reply; it lacks EchoToken, so the request's token is not echoed back on failure.
        /// </summary>
        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelRateAmountNotifRS")]
        public class PreiseErrorRS
        {
            public PreiseErrorRS()
            {
                // Pre-created so Create_Error can add its entry directly.
                this.List_Error = new System.Collections.Generic.List<Error>();
            }

            #region...Attribute

            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string Target { get; set; }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string Version { get; set; }

            #endregion

            #region...Fehlermeldungen

            [System.Xml.Serialization.XmlArray("Errors")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Error), ElementName = "Error")]
            public System.Collections.Generic.List<Error> List_Error { get; set; }

            #endregion
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("Error")]
        public class Error
        {
            [System.Xml.Serialization.XmlAttribute("Type")]
            public string sTyp { get; set; }
            [System.Xml.Serialization.XmlAttribute("Code")]
            public string sCode { get; set; }
            [System.Xml.Serialization.XmlAttribute("ShortText")]
            public string sText { get; set; }
        }

        #endregion
    }

    public class OTA_HotelRateAmountNotifRSFunctions
    {
        public OTA_HotelRateAmountNotifRSFunctions() { }

        /// <summary>
        /// Pairs comma-separated pieces of sWarnung, sCode and sTyp by index. Get_Preise builds all
        /// three with a trailing comma and space after every entry, so they split into equal
        /// counts.
        /// </summary>
        public string Create_Success(string sHotelId, string sSystem, string sEchoToken, string sWarnung, string sCode, string sTyp)
        {
            Functions GlobaleFunktionen = new Functions();

            try
            {
                OTA_HotelRateAmountNotifRS.PreiseSuccessRS list = new OTA_HotelRateAmountNotifRS.PreiseSuccessRS();
                list.Success = new object();

                #region...Attribute

                // The "o" format keeps UTC with a trailing Z and the fractional seconds.
                list.TimeStamp = DateTime.UtcNow.ToString("o");
                list.Version = "1";
                list.PrimaryLangID = "eng";
                list.Target = "Production";
                list.EchoToken = sEchoToken;

                #endregion

                #region...Wemnn es Fehlermeldungen gibt

                // Each piece after the split becomes a Warning, including the trailing one left
                // after the final comma; pieces keep their leading space.
                if (!string.IsNullOrWhiteSpace(sWarnung))
                {
                    list.List_Warnung = new System.Collections.Generic.List<OTA_HotelRateAmountNotifRS.Warnung>();

                    string[] sWarnings = sWarnung.Split(',');
                    // sCode and sTyp need at least as many pieces as sWarnung, or the indexing
                    // below throws into the catch. A null value throws here.
                    string[] sCodes = sCode.Split(',');
                    string[] sTypes = sTyp.Split(',');


                    for (int i = 0; i < sWarnings.Length; i++)
                    {
                        list.List_Warnung.Add(new OTA_HotelRateAmountNotifRS.Warnung { sText = sWarnings[i], sTyp = sTypes[i], sCode = sCodes[i] });
                    }
                }

                #endregion

                System.Xml.Serialization.XmlSerializer serializer;

                serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelRateAmountNotifRS.PreiseSuccessRS));

                // The serializer must be built for PreiseSuccessRS to match the object passed.
                return GlobaleFunktionen.Get_ResponseXml(serializer, list, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // The protocol entry is written with an empty hotel id, while the e-mail call
                // receives sHotelId.
                GlobaleFunktionen.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                GlobaleFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Produces an error reply holding exactly one Error built from the given type, code and
        /// text; the caller decides these values.
        /// </summary>
        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions GlobaleFunktionen = new Functions();

            try
            {
                OTA_HotelRateAmountNotifRS.PreiseErrorRS list = new OTA_HotelRateAmountNotifRS.PreiseErrorRS();

                #region...Attribute

                list.TimeStamp = DateTime.UtcNow.ToString("o");
                list.Version = "1";
                list.PrimaryLangID = "eng";
                list.Target = "Production";

                #endregion

                #region..Fehlermeldungen

                list.List_Error.Add(new OTA_HotelRateAmountNotifRS.Error { sCode = sCode, sText = sMeldung, sTyp = sTyp });

                #endregion

                System.Xml.Serialization.XmlSerializer serializer;

                serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelRateAmountNotifRS.PreiseErrorRS));

                return GlobaleFunktionen.Get_ResponseXml(serializer, list, null, "UTF-8");
            }
            catch (Exception ex)
            {
                GlobaleFunktionen.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                GlobaleFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }
    }
    #endregion
}
