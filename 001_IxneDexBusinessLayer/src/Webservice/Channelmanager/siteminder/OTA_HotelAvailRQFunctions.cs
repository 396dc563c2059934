/*
 * Answers an OTA availability request by listing every room category of the requested hotel as a
 * RoomStay, with one room type and one fixed rate plan each. The request XML is deserialized, and
 * each search criterion's hotel code is checked against the hotel table and the interface
 * permission. Any failed check returns the error document from
 * OTA_HotelAvailRSFunctions.Create_Error at once. Otherwise the collected rooms are serialized in
 * the OTA namespace and wrapped in a SOAP envelope with a WS-Security UsernameToken taken from the
 * matching Systeme entry.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;
using System.IO;
using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
    using HpVpZuschlag = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
	public class OTA_HotelAvailRQFunctions
	{
		#region Constructors

		public OTA_HotelAvailRQFunctions()
		{

		}

		#endregion

		/// <summary>
		/// Returns the finished SOAP response as a string, and leaves in sHotelId the hotel code of
		/// the last criterion processed, or the one that failed. The exception handler logs that
		/// same value.
		/// </summary>
		public string Get_Kategorien(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
		{

			Functions Functions_Temp = new Functions();
			SqlFunctions SqlFunctions_Temp = new SqlFunctions();

			try
			{
				string sXmlEncodingReplacement = "";
				// Find returns null when no entry has this requestor id. In that case no envelope
				// is built and the method returns an empty string.
				Systeme Systeme_Temp = List_Systeme.Find(o => o.sRequestorId == "siteminder");

				OTA_HotelAvailRSFunctions OTA_HotelAvailRSFunctions_Temp = new OTA_HotelAvailRSFunctions();

				OTA_HotelAvailRS.AntwortKategorieHotelSuccess AntwortKategorieHotelSuccess_Temp = new OTA_HotelAvailRS.AntwortKategorieHotelSuccess();
				// The "o" round-trip format on a UTC time writes an ISO 8601 stamp ending in "Z".
				AntwortKategorieHotelSuccess_Temp.sDatum = DateTime.UtcNow.ToString("o");
				AntwortKategorieHotelSuccess_Temp.sSuccess = "";
				AntwortKategorieHotelSuccess_Temp.sToken = "";
				AntwortKategorieHotelSuccess_Temp.sVersion = "1.000";

				XmlSerializer XmlSerializer_Anfrage = new XmlSerializer(typeof(OTA_HotelAvailRQ.AnfrageKategorienHotel));
				// Malformed XML or a wrong root element makes Deserialize throw. The catch block
				// below logs that exception and rethrows it.
				OTA_HotelAvailRQ.AnfrageKategorienHotel AnfrageKategorienHotel_Temp = (OTA_HotelAvailRQ.AnfrageKategorienHotel)XmlSerializer_Anfrage.Deserialize(new StringReader(sXml));

				if (AnfrageKategorienHotel_Temp != null)
				{
					if (AnfrageKategorienHotel_Temp.List_AvailRequestSegment != null)
					{
						for (int i = 0; i < AnfrageKategorienHotel_Temp.List_AvailRequestSegment.Count; i++)
						{
							if (AnfrageKategorienHotel_Temp.List_AvailRequestSegment[i].List_Kriterien != null)
							{
								for (int j = 0; j < AnfrageKategorienHotel_Temp.List_AvailRequestSegment[i].List_Kriterien.Count; j++)
								{
									// Reset for every criterion, so a criterion with no Hotel
									// element is checked with the empty string and not with the
									// previous criterion's code.
									sHotelId = "";
									if (AnfrageKategorienHotel_Temp.List_AvailRequestSegment[i].List_Kriterien[j].Hotel != null)
										if (AnfrageKategorienHotel_Temp.List_AvailRequestSegment[i].List_Kriterien[j].Hotel.sHotelId != null)
											sHotelId = AnfrageKategorienHotel_Temp.List_AvailRequestSegment[i].List_Kriterien[j].Hotel.sHotelId;

									// Prüfung der Daten
									if (!Functions_Temp.Check_HotelId(sHotelId))
										return OTA_HotelAvailRSFunctions_Temp.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, "siteminder", Systeme_Temp);

									// Either failed check returns the error document at once.
									// Rooms already collected for earlier criteria are thrown
									// away.
									if (!Functions_Temp.Check_Schnittstelle(sHotelId, "siteminder", "", false))
										return OTA_HotelAvailRSFunctions_Temp.Create_Error("6", "180", "Hotelier with code " + sHotelId + " does not allow siteminder to alter data", sHotelId, "siteminder", Systeme_Temp);

									// Kategorien bestimmen
									KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
									// A null list adds no rooms, and the response then carries an
									// empty RoomStays element.
									List<Kategorie> List_KategorieTemp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

									if (List_KategorieTemp != null)
									{
										for (int k = 0; k < List_KategorieTemp.Count; k++)
										{

											// Each category gets its own RoomStay with exactly one
											// RoomType and one RatePlan. Two criteria naming the
											// same hotel therefore list its categories twice.
											OTA_HotelAvailRS.Zimmer Zimmer_Temp = new OTA_HotelAvailRS.Zimmer();

											// RoomTypeCode is the external mapping for the
											// category id under the SITEMINDER / KATEGORIE_ID
											// keys, as resolved by Get_MappingSystem.
											Zimmer_Temp.List_ZimmerTyp.Add(new OTA_HotelAvailRS.ZimmerTyp()
											{
												sMapping = Functions_Temp.Get_MappingSystem(sHotelId, List_KategorieTemp[k].Id, List_KategorieTemp[k].sMapping, "SITEMINDER", "KATEGORIE_ID", ""),

												ZimmerBeschreibung = new OTA_HotelAvailRS.ZimmerBeschreibung()
												{
													sBezeichnung = List_KategorieTemp[k].sBezDe
												}
											});

											// Every rate plan uses the code "STD". Only its
											// description changes with the category's meal option,
											// and "keine" (no meals) is the default.
											OTA_HotelAvailRS.Rate Rate_Temp = new OTA_HotelAvailRS.Rate() { sCode = "STD" };
											Rate_Temp.RateBeschreibung.sName = "Verpflegung: keine";
											int iVerpflegung = Functions_Temp.Get_Verpflegung(List_KategorieTemp[k].Id, sHotelId);

											// A negative result, or a value that matches none of
											// the four cases, leaves the default description in
											// place.
											if (iVerpflegung >= 0)
											{
												switch ((HpVpZuschlag.EnumZuschlagTyp)iVerpflegung)
												{
													case HpVpZuschlag.EnumZuschlagTyp.Fruehstueck:
														Rate_Temp.RateBeschreibung.sName = "Verpflegung: Fruehstueck";
														break;
													case HpVpZuschlag.EnumZuschlagTyp.Halbpension:
														Rate_Temp.RateBeschreibung.sName = "Verpflegung: Halbpension";
														break;
													case HpVpZuschlag.EnumZuschlagTyp.Vollpension:
														Rate_Temp.RateBeschreibung.sName = "Verpflegung: Vollpension";
														break;
													case HpVpZuschlag.EnumZuschlagTyp.AllInclusive:
														Rate_Temp.RateBeschreibung.sName = "Verpflegung: All inclusive";
														break;
												}

											}

											Zimmer_Temp.List_Rate.Add(Rate_Temp);

											AntwortKategorieHotelSuccess_Temp.List_Zimmer.Add(Zimmer_Temp);
										}

									}
								}
							}
						}
					}
				}

				XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
				// Mapping the empty prefix makes the OTA namespace the default one, so the
				// elements are written without a prefix.
				XmlSerializerNamespaces_Temp.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

				XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailRS.AntwortKategorieHotelSuccess), "http://www.opentravel.org/OTA/2003/05");

				// Serializes the success object with UTF-8. The serializer above takes the same
				// namespace as its default, so every element lands in it.
				string sXml_Temp = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, AntwortKategorieHotelSuccess_Temp, XmlSerializerNamespaces_Temp, "UTF-8");

				// Soap-Header einsetzen
				if (Systeme_Temp != null)
				{
					// The envelope repeats the SOAP-ENV declaration on Header and Body. The
					// Systeme requestor id and password go into the UsernameToken as plain text.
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
					// The body gets the serialized response minus its first 39 characters. A
					// result shorter than that makes Substring throw, which the catch block logs
					// and rethrows.
					sXmlEncodingReplacement += sXml_Temp.Substring(39);
					sXmlEncodingReplacement += "</SOAP-ENV:Body>";
					sXmlEncodingReplacement += "</SOAP-ENV:Envelope>";
				}

				return sXmlEncodingReplacement;

			}
			catch (Exception Exception_Temp)
			{
				// Errors are written to the log and sent by mail with the current sHotelId. The
				// exception is then rethrown, so the caller still sees it.
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
				throw;
			}

		}
	}
}
