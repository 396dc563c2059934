/*
 * Defines the XML shapes of the OTA_HotelRatePlanNotifRS reply and builds them as strings. Success
 * and error replies are separate classes with the same root name, so the serializer type that
 * Create_Success or Create_Error picks decides which shape is written. Get_ResponseXml then turns
 * the filled object into the returned text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    public class OTA_HotelRatePlanNotifRS
    {
        public OTA_HotelRatePlanNotifRS()
        {
        }

        /// <summary>
        /// Create_Success never sets Target or PrimaryLangID, so XmlSerializer leaves these null
        /// attributes out of the success reply.
        /// </summary>
        [Serializable]
        [XmlRoot("OTA_HotelRatePlanNotifRS")]
        public class AntwortPreiseHotelSuccess
        {
            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }

            /// <summary>
            /// Set to an empty string so that an empty Success element is written; a null value
            /// would omit the element.
            /// </summary>
            [XmlElement("Success")]
            public string sSuccess { get; set; }
        }

        [Serializable]
        [XmlRoot("OTA_HotelRatePlanNotifRS")]
        public class AntwortPreiseHotelError
        {
            /// <summary>
            /// The list is created here so Create_Error can add its entry without a null check.
            /// </summary>
            public AntwortPreiseHotelError()
            {
                List_Error = new List<Error>();
            }

            [XmlAttribute("TimeStamp")]
            public string sDatum { get; set; }

            [XmlAttribute("Version")]
            public string sVersion { get; set; }

            [XmlAttribute("Target")]
            public string sTarget { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string sSprache { get; set; }

            /// <summary>
            /// Serialized as an Errors wrapper that holds one Error element per list entry.
            /// </summary>
            [XmlArray("Errors")]
            [XmlArrayItem(typeof(Error), ElementName = "Error")]
            public List<OTA_HotelRatePlanNotifRS.Error> List_Error { get; set; }
        }

        [Serializable]
        [XmlRoot("Error")]
        public class Error
        {
            [XmlAttribute("Type")]
            public string sTyp { get; set; }

            [XmlAttribute("Code")]
            public string sCode { get; set; }

            /// <summary>
            /// The message becomes the element's text, while Type and Code are written as
            /// attributes.
            /// </summary>
            [XmlText]
            public string sText { get; set; }
        }
    }

    public class OTA_HotelRatePlanNotifRSFunctions
    {
        public OTA_HotelRatePlanNotifRSFunctions()
        {
        }

        /// <summary>
        /// TimeStamp carries only the server's local date in yyyy-MM-dd form, with no time part.
        /// </summary>
        public string Create_Success(string sHotelId, string sSystem)
        {
            Functions clF = new Functions();

            try
            {
                OTA_HotelRatePlanNotifRS.AntwortPreiseHotelSuccess clAntwortPreiseHotel = new OTA_HotelRatePlanNotifRS.AntwortPreiseHotelSuccess()
                {
                    sDatum = DateTime.Now.ToString("yyyy-MM-dd"),
                    sVersion = "1",
                    sSuccess = ""
                };

                System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRS.AntwortPreiseHotelSuccess));
                
                return clF.Get_ResponseXml(serializer, clAntwortPreiseHotel, null, "UTF-8");
            }
            catch (Exception ex)
            {
                clF.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clF.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Each reply holds exactly one Error element. sTyp and sCode are written as given; for
        /// example, "6" and "392" for an unknown hotel.
        /// </summary>
        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            Functions clF = new Functions();

            try
            {
                OTA_HotelRatePlanNotifRS.AntwortPreiseHotelError clAntwortPreiseHotel = new OTA_HotelRatePlanNotifRS.AntwortPreiseHotelError()
                {
                    sDatum = DateTime.Now.ToString("yyyy-MM-dd"), 
                    sVersion="1", 
                    sSprache="en", 
                    sTarget="Production"               
                };

                clAntwortPreiseHotel.List_Error.Add(new OTA_HotelRatePlanNotifRS.Error()
                {
                    sCode = sCode,
                    sText = sMeldung,
                    sTyp = sTyp
                });

                System.Xml.Serialization.XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRS.AntwortPreiseHotelError));

                return clF.Get_ResponseXml(serializer, clAntwortPreiseHotel, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // The exception is logged and mailed, then rethrown, so the request handler's own
                // catch block also sees it.
                clF.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                clF.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        
    }
}
