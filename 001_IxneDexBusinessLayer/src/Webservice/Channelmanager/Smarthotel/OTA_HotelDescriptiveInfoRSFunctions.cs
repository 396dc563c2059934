/*
 * Builds OTA_HotelDescriptiveInfoRS reply strings for the SmartHotel channel: the hotel's room
 * categories, its extra services, or an error message. Both data methods follow the same path.
 * They read the hotel's rows through Functions.Get_DatenAusDatenbank, set the header attributes on
 * a response object, and fill one HotelDescriptiveContent. The response and an XmlSerializer for
 * its type then go to Functions.Get_ResponseXml, which produces the UTF-8 output. Each method
 * creates its own Functions instance, so no state is shared between calls. On any exception a
 * method logs it with Write_ProtokollFehler, mails it with Write_EmailFehler and rethrows, so the
 * caller still sees the failure.
 */
using System;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{

    #region OTA_HotelDescriptiveInfoRS Funktionen (xml-Datei)

    /// <summary>
    /// The class has no fields, so its methods can be called alone and in any order.
    /// </summary>
    public class OTA_HotelDescriptiveInfoRSFunctions
    {
        public OTA_HotelDescriptiveInfoRSFunctions() { }

        /// <summary>
        /// Returns the room categories of hotel sHotelId as XML, one GuestRoom for each row of the
        /// KATEGORIE table. An empty table gives a reply with one content block and no rooms.
        /// </summary>
        public String Get_Kategorien(String sHotelId, String sSystem)
        {
            Functions gFunctions = new Functions();

            try
            {
                /// 1.) Kategorien aus der Datenbank holen.
                System.Data.DataTable dtTabelle = gFunctions.Get_DatenAusDatenbank(sHotelId, "KATEGORIE", "");

                /////////
                /// 2.) Creates an instance of the Response class and attaches to it the guest rooms
                ///     at HotelDescriptiveContent/FacilityInfo/GuestRooms.
                OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel AntwortHotelDescriptiveInfo = new OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel() { Success = new System.Object() };
                AntwortHotelDescriptiveInfo.TimeStamp = System.DateTime.UtcNow.ToString("o");
                AntwortHotelDescriptiveInfo.Version = "1";
                AntwortHotelDescriptiveInfo.PrimaryLangID = "eng";
                AntwortHotelDescriptiveInfo.Target = "Production";
                // The three date parts are added as integers first, and the sum is then joined as
                // text with the local time. For day 5, month 3, year 2016 at 14:30:05 this gives
                // 5+3+2016-1000 = 1024 and the token "1024143005". TimeStamp above is in UTC,
                // while this token uses local time.
                AntwortHotelDescriptiveInfo.EchoToken = Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000 + DateTime.Now.ToString("HHmmss");

                OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel Antwort = AntwortHotelDescriptiveInfo;
                // The loop adds to FacilityInfo.GuestRooms without creating that list, so this
                // relies on FacilityInfo supplying it. If the list is null, the first Add throws,
                // and the catch block logs the error and rethrows.
                OTA_HotelDescriptiveInfoRS.HotelDescriptiveContent Datei = new OTA_HotelDescriptiveInfoRS.HotelDescriptiveContent() { FacilityInfo = new OTA_HotelDescriptiveInfoRS.FacilityInfo() };

                for (int i = 0; i < dtTabelle.Rows.Count; i++)
                {
                    // The result of Check_NullValues is cast straight to Guid, so an ID value of
                    // any other type throws InvalidCastException and ends in the catch block.
                    System.Guid GuidKategorieID = (System.Guid)gFunctions.Check_NullValues(dtTabelle.Rows[i]["ID"], "GUID");
                    String sMappingStr = gFunctions.Check_NullValues(dtTabelle.Rows[i]["MAPPING"], "STRING").ToString();

                    // Code is the SmartHotel category number that Get_MappingSystem looks up from
                    // the local GUID and the row's MAPPING text. Convert.ToInt32 throws on text
                    // that is not a whole number, which aborts the whole reply instead of skipping
                    // the row. The room name is always the German label.
                    Datei.FacilityInfo.GuestRooms.Add(new OTA_HotelDescriptiveInfoRS.GuestRoom() {
                        Code = Convert.ToInt32(gFunctions.Get_MappingSystem(sHotelId, GuidKategorieID, sMappingStr, "SMARTHOTEL", "KATEGORIE_ID", "")),
                        TypeRoom = new OTA_HotelDescriptiveInfoRS.TypeRoom() { Name = gFunctions.Check_NullValues(dtTabelle.Rows[i]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString() }
                    });
                }

                // All categories go into a single HotelDescriptiveContent, which is attached once,
                // after the loop.
                Antwort.HotelDescriptiveContents.Add(Datei);

                /////////
                /// 3.) Creates an instance of the XmlSerializer class and pass it the Type of the class whose instance 
                ///     you want to serialize. It then serializes the Response object to a string.
                System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel));
                // The serializer is built for the exact response type, and the null argument and
                // "UTF-8" are passed unchanged to Get_ResponseXml.
                return gFunctions.Get_ResponseXml(mySerializer, Antwort, null, "UTF-8");
            }

            catch (Exception ex)
            {
                // The error is logged under the hotel id, the same details are then mailed, and
                // the bare throw rethrows the exception with its original stack trace.
                gFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                gFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Returns the hotel's extra services as XML. Each EXTRALEISTUNG row becomes one Service,
        /// keyed by its MAPPING text and described in German and English.
        /// </summary>
        public String Get_Extraleistungen(String sHotelId, String sSystem)
        {
            Functions gFunctions = new Functions();

            try
            {
                /// 1.) Extraleistungen aus der Datenbank holen.
                System.Data.DataTable dtTabelle = gFunctions.Get_DatenAusDatenbank(sHotelId, "EXTRALEISTUNG", "");
                /////////
                /// 2.) Creates an instance of the Response class and attaches to it the hotel services
                ///     at HotelDescriptiveContent/TPA_Extensions/HotelInfo/HotelServices.
                OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel AntwortHotelDescriptiveInfo = new OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel() { Success = new System.Object() };
                AntwortHotelDescriptiveInfo.TimeStamp = System.DateTime.UtcNow.ToString("o");
                AntwortHotelDescriptiveInfo.Version = "1";
                AntwortHotelDescriptiveInfo.PrimaryLangID = "eng";
                AntwortHotelDescriptiveInfo.Target = "Production";
                AntwortHotelDescriptiveInfo.EchoToken = Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000 + DateTime.Now.ToString("HHmmss");

                OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel Antwort = AntwortHotelDescriptiveInfo;
                // Only TPA_Extensions is set here, not FacilityInfo, so the same response type
                // carries services instead of rooms. HotelInfo and HotelServices are used without
                // being created in this method.
                OTA_HotelDescriptiveInfoRS.HotelDescriptiveContent Datei = new OTA_HotelDescriptiveInfoRS.HotelDescriptiveContent() { TPA_Extensions = new OTA_HotelDescriptiveInfoRS.TPA_Extensions() };

                // Declared outside the loop but overwritten on every row, so no value carries over
                // from one service to the next.
                String sMappingStr = "";
                for (int i = 0; i < dtTabelle.Rows.Count; i++)
                {
                    // Das ist der Schlüssel im Ancosys. Daruf hat SmartHotel keinen Zugriff, deshalb kriegen sie das Mapping. Das Mapping besteht nicht aus einem String (Bezeichnung)
                    // sondern aus der SmartHotel-id (8-stellige Zahl).
                    sMappingStr = gFunctions.Check_NullValues(dtTabelle.Rows[i]["MAPPING"], "STRING").ToString();
                    // ID keeps the mapping as plain text. Get_Kategorien, by contrast, converts
                    // its mapped code to an integer.
                    OTA_HotelDescriptiveInfoRS.Service Leistung = new OTA_HotelDescriptiveInfoRS.Service() { ID = sMappingStr };
                    // Each service gets exactly two descriptions, tagged deu and eng in that
                    // order.
                    Leistung.ServiceDetails.ServiceDescriptions.Add(new OTA_HotelDescriptiveInfoRS.ServiceDescription() { Text = gFunctions.Check_NullValues(dtTabelle.Rows[i]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString(), Language = "deu" });
                    Leistung.ServiceDetails.ServiceDescriptions.Add(new OTA_HotelDescriptiveInfoRS.ServiceDescription() { Text = gFunctions.Check_NullValues(dtTabelle.Rows[i]["BEZEICHNUNG_ENGLISCH"], "STRING").ToString(), Language = "eng" });
                    Datei.TPA_Extensions.HotelInfo.HotelServices.Add(Leistung);
                }

                Antwort.HotelDescriptiveContents.Add(Datei);

                /////////
                /// 3.) Creates an instance of the XmlSerializer class and pass it the Type of the class whose instance 
                ///     you want to serialize. It then serializes the Response object to a string.
                System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelDescriptiveInfoRS.AntwortKategorienHotel));
                return gFunctions.Get_ResponseXml(mySerializer, Antwort, null, "UTF-8");

            }

            catch (Exception ex)
            {
                gFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                gFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Builds an error reply with exactly one Error holding the given type, code and text. It
        /// uses the separate error type, whose header is set through its own field names and which
        /// gets no EchoToken. sHotelId is used only for reporting if building the reply fails.
        /// </summary>
        public String Create_Error(String sTyp, String sCode, String sMeldung, String sHotelId, String sSystem)
        {
            Functions gFunctions = new Functions();

            try
            {
                OTA_HotelDescriptiveInfoRS.AntwortKategorienHotelError AntwortError = new OTA_HotelDescriptiveInfoRS.AntwortKategorienHotelError()
                {
                    sDatum = System.DateTime.UtcNow.ToString("o"),
                    sVersion = "1",
                    sSprache = "eng",
                    sTarget = "Production"
                };
                AntwortError.List_Error.Add(new OTA_HotelDescriptiveInfoRS.Error() { sCode = sCode, sText = sMeldung, sTyp = sTyp });

                /////////
                /// 2.) Creates an instance of the XmlSerializer class and pass it the Type of the class whose instance 
                ///     you want to serialize. It then serializes the Response object to a string.
                System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelDescriptiveInfoRS.AntwortKategorienHotelError));
                return gFunctions.Get_ResponseXml(mySerializer, AntwortError, null, "UTF-8");
            }

            catch (Exception ex)
            {
                gFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                gFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

    }

    #endregion

}
