/*
 * Fetches reservations for one hotel from the channel. After the hotel id passes a check, it
 * builds an OTA_ReadRQ with the contract id as requestor and selection type Undelivered,
 * serializes it as UTF-8 XML, posts it, logs request and response, and passes the response to
 * Save_Reservierung for storage. Any failure is logged and emailed, then rethrown.
 */
using System;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Viato
{
	public class OTA_ReadRQFunctions
	{
		public OTA_ReadRQFunctions() { }

		public void Get_Reservierungen(string sContractId, string sHotelId, string sResId)
		{
			Functions x = new Functions();
			try
			{
				// If the check fails, nothing is sent and the method returns without error.
				if (x.Check_HotelId(sHotelId))
				{
					OTA_ResRetrieveRSFunctions xOTA_ResRetrieveRSFunctions = new OTA_ResRetrieveRSFunctions();

					// The "o" format yields a round-trip ISO 8601 UTC timestamp ending in Z.
					OTA_ReadRQ.AnfrageBuchungenHotel xAnfrageBuchungenHotel = new OTA_ReadRQ.AnfrageBuchungenHotel()
					{
						sDatum = DateTime.UtcNow.ToString("o"),
						sTarget = "Production",
						sVersion = "1.000",
						Informationen = new OTA_ReadRQ.Informationen()
						{
							Quelle = new OTA_ReadRQ.Quelle()
							{
								sAgentDutyCode = "AGENT_DUTY_CODE",
								ID = new OTA_ReadRQ.ID()
								{
									sSystemId = sContractId,
								}
							}
						}
					};

					xAnfrageBuchungenHotel.List_HotelReadRequest.Add(new OTA_ReadRQ.HotelReadRequest()
					{
						sHotelId = sHotelId,
						SelectionCriteria = new OTA_ReadRQ.SelectionCriteria()
						{
							sSelectionType = "Undelivered" //default value, da hier nur noch nicht übertragene abgerufen werden sollen
						},

					});

					System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_ReadRQ.AnfrageBuchungenHotel));
					string sBuchungsrequest = x.Get_ResponseXml(xmlSerializer, xAnfrageBuchungenHotel, null, "UTF-8");
					// Sent as text/xml with POST; both logs come after this call, so a failing
					// send leaves no request log, only the error entries below.
					string sResponse = x.Send_Request("", sBuchungsrequest, "", "", "text/xml", false, null, "POST", "", null, false, "");

					x.Write_ProtokollWebservice("Webservice", sBuchungsrequest, "OTA_ReadRQ", " Request", sHotelId, "Viato", null, null);
					x.Write_ProtokollWebservice("Webservice", sResponse, "OTA_ReadRQ", " Response", sHotelId, "Viato", null, null);

					//Buchungen abspeichern
					xOTA_ResRetrieveRSFunctions.Save_Reservierung(sResponse, sHotelId);
				}
			}
			catch (Exception ex)
			{
				x.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				x.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				// Rethrowing keeps the original stack trace for the caller after logging and
				// email.
				throw;
			}
		}
	}
}
