using System;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    /// <summary>
    /// Enthält die Datenstruktur der Ergebnis-Xml für einen OTA_ErrorRS.
    /// </summary>
    public class OTA_ErrorRS
    {
        /// <summary>
        /// Root element OTA_ErrorRS has four attributes and carries the error message as its text
        /// content.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_ErrorRS")]
        public class AntwortBuchungenHotelError
        {
            /// <summary>
            /// Attibut der OTA-Schnittstelle.
            /// </summary>
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            /// <summary>
            /// Attibut der OTA-Schnittstelle.
            /// </summary>
            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            /// <summary>
            /// Attibut der OTA-Schnittstelle.
            /// </summary>
            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }

            /// <summary>
            /// Attibut der OTA-Schnittstelle.
            /// </summary>
            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            /// <summary>
            /// Enthält den Standard-String-Wert der OTA-Schnittstelle.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }
    }

    /// <summary>
    /// Diese Klasse erstellt die Ergebnis-Xml für einen OTA_ErrorRS gegenüber dem Webservice.
    /// </summary>
    public class OTA_ErrorRSFunctions
    {
        public OTA_ErrorRSFunctions()
        {
        }

        /// <summary>
        /// Erstellt die Ergebnis-Xml für einen OTA_ErrorRS als String, enthält nur den Fehlertext.
        /// </summary>
        /// <param name="sMeldung">Enthält die übergebene Fehlernachricht.</param>
        /// <param name="sHotelId">Die eindeutige Identifikation des Hotels.</param>
        /// <returns>Gibt die Xml als String zurück.</returns>
        public string Create_Error(string sMeldung, string sHotelId, string sSystem)
        {
            Functions FClass = new Functions();

            try
            {
                OTA_ErrorRS.AntwortBuchungenHotelError Temp = new OTA_ErrorRS.AntwortBuchungenHotelError();

                // TimeStamp holds only the local date, without a time part.
                Temp.sDatum = DateTime.Now.ToString("yyyy-MM-dd");
                Temp.sVersion = "1";
                Temp.sTarget = "Production";
                Temp.sSprache = "en";
                Temp.sText = sMeldung;

                XmlSerializer Serializer = new XmlSerializer(typeof(OTA_ErrorRS.AntwortBuchungenHotelError));

                // Unlike the reservation XML, this result keeps the full serializer output,
                // including the XML declaration, and passes null for namespaces, so the default
                // namespace declarations can appear.
                return FClass.Get_ResponseXml(Serializer, Temp, null, "UTF-8");
            }
            catch (Exception Error)
            {
                // The log entry is written without a hotel id, while the error email gets
                // sHotelId.
                FClass.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                FClass.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                throw;
            }
        }
    }
}
