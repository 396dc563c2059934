/*
 * Builds the two kinds of rate-plan response content used by Get_Raten. Get_Kategorien turns a
 * hotel's category rows into one rate plan that lists each category's mapped code as a sellable
 * product. Create_Error serializes an error document holding one error entry. Both methods log and
 * mail any exception before rethrowing it.
 */
using System;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelRatePlanRSFunctions
    {
        /// <summary>
        /// Abfrage aller Raten in IxneDex.BusinessLayer mit entsprechendem Mapping
        /// </summary>
        /// <param name="sHotelId">HotelId</param>
        /// <returns></returns>
        public OTA_HotelRatePlanRS.RatePlan Get_Kategorien(string sHotelId)
        {
            // Function
            Functions oFunctions = new Functions();
            try
            {

                // This system name is passed to the mapping lookup for every category.
                string sSystem = "SMARTHOTEL";

                // The query returns one row per category, and an empty table gives a plan with no
                // sellable products.
                System.Data.DataTable dtKategorie = oFunctions.Get_DatenAusDatenbank(sHotelId, "KATEGORIE", "");
                // Standard Rate
                OTA_HotelRatePlanRS.RatePlan oRatePlan = new OTA_HotelRatePlanRS.RatePlan()
                {
                    RatePlanCode = 1,
                    Description = new OTA_HotelRatePlanRS.Description() { Name = "Name", Text = "Standard Rate" }
                };


                // The single returned plan always has RatePlanCode 1, with a description whose
                // Name is "Name" and whose Text is "Standard Rate"; only its SellableProducts grow
                // in this loop.
                for (int s = 0; s < dtKategorie.Rows.Count; ++s)
                {
                    // Check_NullValues is called with a type hint before the cast to Guid and
                    // before the mapping value is turned into a string.
                    Guid ID = (Guid)oFunctions.Check_NullValues(dtKategorie.Rows[s]["ID"], "GUID");
                    // The mapped value must convert with Convert.ToInt32: text such as "12" gives
                    // InvTypeCode 12, while non-numeric text throws, and the catch block logs and
                    // rethrows that exception.
                    string sMapping = oFunctions.Check_NullValues(dtKategorie.Rows[s]["MAPPING"], "STRING").ToString();

                    // Mapping
                    oRatePlan.SellableProducts.Add(new OTA_HotelRatePlanRS.SellableProduct() { InvTypeCode = Convert.ToInt32(oFunctions.Get_MappingSystem(sHotelId, ID, sMapping, sSystem, "KATEGORIE_ID", "")) });
                }

                return oRatePlan;
            }
            catch (Exception ErrorObj)
            {
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ErrorObj.Message, ErrorObj.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ErrorObj.Message, ErrorObj.StackTrace);
                // throw preserves the original stack trace for Get_Raten, which logs the exception
                // again before rethrowing it.
                throw;
            }
        }

        /// <summary>
        /// Erzeugt die Fehlerantwort
        /// </summary>
        /// <param name="sTyp">Typ</param>
        /// <param name="sCode">Code</param>
        /// <param name="sMeldung">Meldung</param>
        /// <param name="sHotelId">HotelId</param>
        /// <param name="sSystem">Systemname</param>
        /// <returns></returns>
        public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
        {
            // Functions
            Functions oFunctions = new Functions();
            // The header values match those Get_Raten sets on a normal response, apart from
            // EchoToken, which the error type does not have.
            try
            {
                // Antwort XML 
                OTA_HotelRatePlanRS.AntwortRatenError oXmlAntwort = new OTA_HotelRatePlanRS.AntwortRatenError()
                {
                    sDatum = Convert.ToDateTime(DateTime.UtcNow).ToString("o"),
                    sVersion = "1",
                    sSprache = "eng",
                    sTarget = "Production"
                };
                // Exactly one Error entry is added, so the Errors list always holds one element.
                oXmlAntwort.List_Error.Add(new OTA_HotelRatePlanRS.Error()
                {
                    sCode = sCode,
                    sText = sMeldung,
                    sTyp = sTyp
                });

                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelRatePlanRS.AntwortRatenError));
                // The result is an XML string with the OTA_HotelRatePlanRS root and the UTF-8
                // encoding name, and Get_Raten returns it unchanged.
                return oFunctions.Get_ResponseXml(ser, oXmlAntwort, null, "UTF-8");
            }
            catch (Exception ErrorObj)
            {
                oFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ErrorObj.Message, ErrorObj.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ErrorObj.Message, ErrorObj.StackTrace);
                // Rethrows after logging, so the caller receives the exception instead of an error
                // document.
                throw;
            }
        }
    }
}
