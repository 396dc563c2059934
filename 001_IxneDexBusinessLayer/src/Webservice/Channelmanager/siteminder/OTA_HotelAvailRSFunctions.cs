/*
 * Builds the OTA availability error response that the availability handler returns when a hotel
 * check fails. A single Error entry with the given type, code and text is serialized as UTF-8. The
 * result is then wrapped in the same SOAP envelope and WS-Security UsernameToken as the success
 * path, using credentials from the Systeme entry passed in.
 */
using System;

using System.Data.SqlClient;
using System.Transactions;
using System.Xml.Serialization;
using System.Web;

using IxneDex.Database;


namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
	public class OTA_HotelAvailRSFunctions
	{
		/// <summary>
		/// sTyp and sCode are copied as given into the Error attributes, and sMeldung becomes the
		/// element text. sSystem is not read in this body.
		/// </summary>
		public string Create_Error(string sTyp, string sCode, string sMeldung, string sHotelId, string sSystem, Systeme Systeme_Temp)
		{
			Functions Functions_Temp = new Functions();

			try
			{
				string sXmlEncodingReplacement = "";

				// Rückmeldung erstellten

				OTA_HotelAvailRS.AntwortKategorieHotelError AntwortKategorieHotelError_Temp = new OTA_HotelAvailRS.AntwortKategorieHotelError();
				// Writes only the local date, unlike the UTC round-trip stamp in the success
				// response.
				AntwortKategorieHotelError_Temp.sDatum = DateTime.Now.ToString("yyyy-MM-dd");
				AntwortKategorieHotelError_Temp.sVersion = "1";
				AntwortKategorieHotelError_Temp.sSprache = "en";
				AntwortKategorieHotelError_Temp.sTarget = "Production";

				// Each call produces exactly one Error element.
				AntwortKategorieHotelError_Temp.List_Error.Add(new OTA_HotelAvailRS.Error()
				{
					sCode = sCode,
					sText = sMeldung,
					sTyp = sTyp
				});

				XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailRS.AntwortKategorieHotelError));

				XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
				XmlSerializerNamespaces_Temp.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

				// Here the namespaces object built above is not passed on: null goes to
				// Get_ResponseXml, and this serializer has no default namespace.
				string sXml_Temp = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, AntwortKategorieHotelError_Temp, null, "UTF-8");

				// Soap-Header einsetzen
				if (Systeme_Temp != null)
				{
					// The same envelope text as in Get_Kategorien. It is built only when a Systeme
					// entry was found.
					sXmlEncodingReplacement = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
					sXmlEncodingReplacement += "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
					sXmlEncodingReplacement += "<SOAP-ENV:Header xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
					sXmlEncodingReplacement += "<wsse:Security soap:mustUnderstand=\"1\" xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">";
					sXmlEncodingReplacement += "<wsse:UsernameToken>";
					sXmlEncodingReplacement += "<wsse:Username>" + Systeme_Temp.sRequestorId + "</wsse:Username>";
					sXmlEncodingReplacement += "<wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText\">" + Systeme_Temp.sPasswort + "</wsse:Password>";
					sXmlEncodingReplacement += "</wsse:UsernameToken>";
					sXmlEncodingReplacement += "</wsse:Security>";
					sXmlEncodingReplacement += "</SOAP-ENV:Header>";
					sXmlEncodingReplacement += "<SOAP-ENV:Body xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
					// Cuts the first 39 characters off the serialized error. A shorter result
					// throws and ends up in the catch block.
					sXmlEncodingReplacement += sXml_Temp.Substring(39);
					sXmlEncodingReplacement += "</SOAP-ENV:Body>";
					sXmlEncodingReplacement += "</SOAP-ENV:Envelope>";


				}


				// Returns an empty string when Systeme_Temp is null.
				return sXmlEncodingReplacement;
			}
			catch (Exception Exception_Temp)
			{
				// The log entry gets an empty hotel id, while the mail gets sHotelId. The
				// exception is rethrown afterwards.
				Functions_Temp.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
				throw;
			}

		}
	}
}
