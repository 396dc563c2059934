/*
 * Builds the XML strings for OTA_HotelDescriptiveInfoRS replies. Get_Kategorien loads the hotel's
 * category rows, maps each one to a GuestRoom whose code is translated for the requesting system,
 * and serializes a KategorienRS. Create_Error serializes a KategorienErrorRS holding a single
 * error. Both pass the object to Functions.Get_ResponseXml with UTF-8, and on an exception both
 * log it and rethrow.
 */
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
	public class OTA_HotelDescriptiveInfoRSFunctions
	{
		public OTA_HotelDescriptiveInfoRSFunctions()
		{
		}

		/// <summary>
		/// Expects sHotelId and sSystem that the request side has already validated. An empty
		/// result table gives a reply with one HotelDescriptiveContent and an empty GuestRooms
		/// list.
		/// </summary>
		public string Get_Kategorien(string sHotelId, string sSystem)
		{
			Functions functions = new Functions();

			try
			{
				DataTable dataTable = functions.Get_DatenAusDatenbank(sHotelId, "KATEGORIE", "");


				//Create XML
				OTA_HotelDescriptiveInfoRS.KategorienRS ota_hotelDescriptiveInfoRS = new OTA_HotelDescriptiveInfoRS.KategorienRS();
				// A non-null Success is what marks this document as the success form of the reply.
				ota_hotelDescriptiveInfoRS.Success = new object();

				// TimeStamp uses UTC in round-trip format, while EchoToken below is built from
				// local time.
				ota_hotelDescriptiveInfoRS.TimeStamp = DateTime.UtcNow.ToString("o");
				ota_hotelDescriptiveInfoRS.Version = "1";
				ota_hotelDescriptiveInfoRS.PrimaryLangID = "eng";
				ota_hotelDescriptiveInfoRS.Target = "Production";
				// Day + month + year − 1000, followed by the local time as HHmmss. On 15 March
				// 2024 at 09:05:07 this gives 15 + 3 + 2024 − 1000 = 1042 and the token
				// "1042090507".
				ota_hotelDescriptiveInfoRS.EchoToken = (Convert.ToInt32(DateTime.Now.Day) + Convert.ToInt32(DateTime.Now.Month) + Convert.ToInt32(DateTime.Now.Year) - 1000).ToString() + DateTime.Now.ToString("HHmmss");

				// All rooms go into this single content element, which is added to the reply once,
				// after the loop.
				OTA_HotelDescriptiveInfoRS.HotelDescriptiveContent ota_hotelDescriptiveInfoHotelDescriptiveContent = new OTA_HotelDescriptiveInfoRS.HotelDescriptiveContent();
				ota_hotelDescriptiveInfoHotelDescriptiveContent.FacilityInfo = new OTA_HotelDescriptiveInfoRS.FacilityInfo();


				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					Guid guId = (Guid)functions.Check_NullValues(dataTable.Rows[i]["ID"], "GUID");
					string sMapping = functions.Check_NullValues(dataTable.Rows[i]["MAPPING"], "STRING").ToString();

					// Code is the category's mapped ID for the requesting system (requestor ID
					// trimmed and upper-cased), converted with Convert.ToInt32, so a mapping value
					// that is not an integer throws into the catch block. RoomTypeName comes from
					// BEZEICHNUNG_DEUTSCH.
					ota_hotelDescriptiveInfoHotelDescriptiveContent.FacilityInfo.GuestRooms.Add(new OTA_HotelDescriptiveInfoRS.GuestRoom()
					{
						Code = Convert.ToInt32(functions.Get_MappingSystem(sHotelId, guId, sMapping, sSystem.Trim().ToUpper(), "KATEGORIE_ID", "")),
						RoomTypeName = functions.Check_NullValues(dataTable.Rows[i]["BEZEICHNUNG_DEUTSCH"], "STRING").ToString()
				});
				}

				ota_hotelDescriptiveInfoRS.HotelDescriptiveContents.Add(ota_hotelDescriptiveInfoHotelDescriptiveContent);

				XmlSerializer serializerResponse = new XmlSerializer(typeof(OTA_HotelDescriptiveInfoRS.KategorienRS));

				return functions.Get_ResponseXml(serializerResponse, ota_hotelDescriptiveInfoRS, null, "UTF-8");
			}
			catch (Exception ex)
			{
				functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

				throw;
			}
		}

		/// <summary>
		/// sTyp, sCode and sMeldung become the Type, Code and ShortText attributes of the one Error
		/// element. sSystem is not written into the reply, and sHotelId appears only in error
		/// logging.
		/// </summary>
		public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem)
		{
			Functions functions = new Functions();

			try
			{
				//Create XML
				OTA_HotelDescriptiveInfoRS.KategorienErrorRS ota_hotelDescriptiveInfoRS = new OTA_HotelDescriptiveInfoRS.KategorienErrorRS();

				ota_hotelDescriptiveInfoRS.sDatum = DateTime.UtcNow.ToString("o");
				ota_hotelDescriptiveInfoRS.sVersion = "1";
				ota_hotelDescriptiveInfoRS.sSprache = "eng";
				ota_hotelDescriptiveInfoRS.sTarget = "Production";
				ota_hotelDescriptiveInfoRS.List_Error.Add(new OTA_HotelDescriptiveInfoRS.Error() { sCode = sCode, sText = sMeldung, sTyp = sTyp });

				XmlSerializer serializerResponse = new XmlSerializer(typeof(OTA_HotelDescriptiveInfoRS.KategorienErrorRS));

				return functions.Get_ResponseXml(serializerResponse, ota_hotelDescriptiveInfoRS, null, "UTF-8");

			}
			catch (Exception ex)
			{
				functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

				throw;
			}
		}
	}
}
