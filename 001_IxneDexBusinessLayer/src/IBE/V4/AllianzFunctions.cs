/*
 * Talks to a remote travel-insurance SOAP service in two steps. Get_Tarife turns the active rooms
 * of an IBE booking into a plan search request and sums their prices. It returns an AllianzIBE
 * that holds the search response with the guest contact data, covered trips and guests, already in
 * booking-request form. Set_Tarif takes that object back once plan, service and payment fields are
 * filled, books the chosen plan and returns the parsed reply. Both public methods go through
 * Send_Anfrage and return null when required data or the expected response element is missing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Xml.Serialization;

using PortalBusinessLayer = IxneDex.BusinessLayer.Admin.Verwaltung;

namespace IxneDex.BusinessLayer.IBE.V4
{
	public class AllianzFunctions
	{
		public AllianzFunctions() { }

		/// <summary>
		/// Expects the object returned by Get_Tarife with sPlanID and sServiceID set. The plan is
		/// looked up by PlanID in the stored search response, and the service by ID within that
		/// plan's quote. If either is missing, nothing is sent and null comes back.
		/// </summary>
		public Allianz.TarifBuchenResponse.Elvia_InsuranceBookRS Set_Tarif(Allianz.AllianzIBE AllianzIBE_Temp)
		{
			Functions CaesarFunctions = new Functions();
			try
			{
				// Becomes true only when card payment is chosen; Send_Anfrage then posts through
				// Send_RequestDatatransTEST instead of Send_Request.
				bool bDatatrans = false;

				if (AllianzIBE_Temp != null && AllianzIBE_Temp.Elvia_InsurancePlanSearchRS.AvailablePlans != null && AllianzIBE_Temp.Elvia_InsurancePlanSearchRS.AvailablePlans.AvailablePlan != null && !string.IsNullOrWhiteSpace(AllianzIBE_Temp.sPlanID))
				{
					Allianz.TarifeAnzeigenResponse.AvailablePlan avTarif = AllianzIBE_Temp.Elvia_InsurancePlanSearchRS.AvailablePlans.AvailablePlan.FirstOrDefault(o => o.PlanID == AllianzIBE_Temp.sPlanID);
					if (avTarif != null && avTarif.Quote != null && avTarif.Quote.Services != null && avTarif.Quote.Services.Service != null)
					{
						Allianz.TarifeAnzeigenResponse.Service AllianzService_Temp = avTarif.Quote.Services.Service.FirstOrDefault(o => o.ID == AllianzIBE_Temp.sServiceID);
						if (AllianzService_Temp != null)
						{
							// Target switches to "Test" for hotels that Check_DemoAccount reports
							// as demo accounts. TotalTripCost.Amount is sent in minor units with
							// DecimalPlaces "2", so a dGesamtpreis of 249.5 gives "24950".
							// NamePrefix starts empty and is only set further down from
							// enumAnrede.
							Allianz.TarifBuchenRequest.Elvia_InsuranceBookRQ TarifBuchenRQ = new Allianz.TarifBuchenRequest.Elvia_InsuranceBookRQ
							{
								Target = CaesarFunctions.Check_DemoAccount(AllianzIBE_Temp.sHotelId) ? "Test" : "Production",
								TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
								Version = "2005.1",
								POS = new Allianz.TarifBuchenRequest.POS
								{
									Source = new Allianz.TarifBuchenRequest.Source
									{
										AgentDutyCode = "",
										ISOCountry = "DE",
										ISOCurrency = "EUR",
										TerminalID = "HTL129",
										RequestorID = new Allianz.TarifBuchenRequest.RequestorID
										{
											ID = "OTA",
											Type = "5"
										}
									}
								},
								PlanForBookRQ = new Allianz.TarifBuchenRequest.PlanForBookRQ
								{
									PlanID = AllianzIBE_Temp.sPlanID,
									QuoteIDRef = avTarif.Quote.ID,
									InsuranceCompany = avTarif.InsuranceCompany,
									InsCoverageDetail = new Allianz.TarifBuchenRequest.InsCoverageDetail
									{
										TotalTripCost = new Allianz.TarifBuchenRequest.TotalTripCost
										{
											Amount = (AllianzIBE_Temp.dGesamtpreis * 100).ToString(),
											CurrencyCode = AllianzIBE_Temp.sWaehrung,
											DecimalPlaces = "2"
										}
									},
									InsuranceCustomer = new Allianz.TarifBuchenRequest.InsuranceCustomer
									{
										Email = AllianzIBE_Temp.sEmail,
										PersonName = new Allianz.TarifBuchenRequest.PersonName
										{
											NamePrefix = "",
											GivenName = AllianzIBE_Temp.sVorname,
											Surname = AllianzIBE_Temp.sNachname
										},
										Telephone = new Allianz.TarifBuchenRequest.Telephone
										{
											PhoneNumber = AllianzIBE_Temp.sTelefon
										},
										Address = new Allianz.TarifBuchenRequest.Address
										{
											CityName = AllianzIBE_Temp.sOrt,
											CountryName = CaesarFunctions.Get_Land(AllianzIBE_Temp.enumLand),
											PostalCode = AllianzIBE_Temp.sPlz,
											StreetNmbr = AllianzIBE_Temp.sStrasse
										}
									},
								}
							};

							// Carries over the ID and tariff code of the quoted service; its
							// traveler allocations are copied below before the service is attached
							// to the request.
							Allianz.TarifBuchenRequest.Service service = new Allianz.TarifBuchenRequest.Service
							{
								ID = AllianzService_Temp.ID,
								QuotedTariff = new Allianz.TarifBuchenRequest.QuotedTariff
								{
									TariffCode = AllianzService_Temp.Tariff.TariffCode
								}
							};

							// Bank debit is used only when IBAN, BIC and account holder are all
							// non-blank; if any one is blank, the card token fields are sent
							// instead, whatever they hold.
							if (!string.IsNullOrWhiteSpace(AllianzIBE_Temp.sIBAN) && !string.IsNullOrWhiteSpace(AllianzIBE_Temp.sBIC) && !string.IsNullOrWhiteSpace(AllianzIBE_Temp.sKontoinhaber))
							{
								TarifBuchenRQ.PlanForBookRQ.InsuranceCustomer.PaymentForm.BankAcct = new Allianz.TarifBuchenRequest.BankAcct
								{
									BankAcctNumber = AllianzIBE_Temp.sIBAN,
									BankID = AllianzIBE_Temp.sBIC,
									BankAcctName = AllianzIBE_Temp.sKontoinhaber
								};
							}
							else
							{
								bDatatrans = true;
								// sKKGueltigBis is parsed by Convert.ToDateTime and reduced to
								// month and two-digit year, so "2027-03-31" becomes "0327". Text
								// that cannot be parsed throws and ends in the catch below.
								TarifBuchenRQ.PlanForBookRQ.InsuranceCustomer.PaymentForm.PaymentCard = new Allianz.TarifBuchenRequest.PaymentCard
								{
									CardNumber = AllianzIBE_Temp.sTokenKK,
									CardCode = AllianzIBE_Temp.sTokenKKCvv,
									CardHolderName = AllianzIBE_Temp.sKKInhaber,
									ExpireDate = Convert.ToDateTime(AllianzIBE_Temp.sKKGueltigBis).ToString("MMyy")
								};
							}

							// Each traveler allocation of the chosen quote service is copied one
							// to one, keeping CoInsured, ID and TravelerIDRef as the search
							// response returned them.
							for (int i = 0; i < AllianzService_Temp.TravelerAllocations.Count; i++)
							{
								service.TravelerAllocations.Add(new Allianz.TarifBuchenRequest.TravelerAllocation
								{
									CoInsured = AllianzService_Temp.TravelerAllocations[i].CoInsured,
									ID = AllianzService_Temp.TravelerAllocations[i].ID,
									TravelerIDRef = AllianzService_Temp.TravelerAllocations[i].TravelerIDRef
								});
							}

							TarifBuchenRQ.PlanForBookRQ.BookServices.Add(service);

							// Salutation codes: Herr maps to "H", Frau to "D", and any other value
							// leaves the prefix empty. The same mapping is applied to each guest
							// below.
							if (AllianzIBE_Temp.enumAnrede == PortalBusinessLayer.EnumAnrede.Herr)
							{
								TarifBuchenRQ.PlanForBookRQ.InsuranceCustomer.PersonName.NamePrefix = "H";
							}
							else if (AllianzIBE_Temp.enumAnrede == PortalBusinessLayer.EnumAnrede.Frau)
							{
								TarifBuchenRQ.PlanForBookRQ.InsuranceCustomer.PersonName.NamePrefix = "D";
							}

							if (AllianzIBE_Temp.L_Gast != null)
							{
								// Guests get IDs by list position starting at 1, so three guests
								// become "1", "2" and "3". L_Gast holds the guests of all active
								// rooms in room order, as gathered by Get_Tarife. Birth dates go
								// through Get_Datetime and are sent as yyyy-MM-dd.
								for (int i = 0; i < AllianzIBE_Temp.L_Gast.Count; i++)
								{
									Allianz.TarifBuchenRequest.CoveredTraveler Gast_Temp = new Allianz.TarifBuchenRequest.CoveredTraveler
									{
										ID = (i + 1).ToString(),
										CoveredPerson = new Allianz.TarifBuchenRequest.CoveredPerson
										{
											NamePrefix = "",
											GivenName = AllianzIBE_Temp.L_Gast[i].sVorname,
											Surname = AllianzIBE_Temp.L_Gast[i].sNachname,
											BirthDate = CaesarFunctions.Get_Datetime(AllianzIBE_Temp.L_Gast[i].sGeburtsdatum).ToString("yyyy-MM-dd")
										}
									};
									if (AllianzIBE_Temp.L_Gast[i].enumAnrede == PortalBusinessLayer.EnumAnrede.Herr)
									{
										Gast_Temp.CoveredPerson.NamePrefix = "H";
									}
									else if (AllianzIBE_Temp.L_Gast[i].enumAnrede == PortalBusinessLayer.EnumAnrede.Frau)
									{
										Gast_Temp.CoveredPerson.NamePrefix = "D";
									}
									TarifBuchenRQ.PlanForBookRQ.CoveredTravelers.Add(Gast_Temp);
								}
							}

							// Covered trips were already built in booking-request form by
							// Get_Tarife and are added unchanged.
							if (AllianzIBE_Temp.L_CoveredTrip != null)
							{
								for (int i = 0; i < AllianzIBE_Temp.L_CoveredTrip.Count; i++)
								{
									TarifBuchenRQ.PlanForBookRQ.InsCoverageDetail.CoveredTrips.Add(AllianzIBE_Temp.L_CoveredTrip[i]);
								} 
							}

							// The request serializer uses the service namespace as default. The
							// response serializer has none because it reads only the element cut
							// out of the SOAP reply.
							XmlSerializer TarifBuchenSerializer = new XmlSerializer(typeof(Allianz.TarifBuchenRequest.Elvia_InsuranceBookRQ), "http://xml.elvia-merlin.de/2005/");
							XmlSerializer TarifBuchenResponse = new XmlSerializer(typeof(Allianz.TarifBuchenResponse.Elvia_InsuranceBookRS));

							string sResponse = Send_Anfrage(TarifBuchenRQ, "Elvia_InsuranceBookRQ", TarifBuchenSerializer, bDatatrans);

							// Cuts the booking response element out of the envelope by searching
							// the upper-cased text. 24 is the length of the searched end-tag text
							// plus the closing ">", so the cut ends right after the end tag.
							// Without the element, for example when Send_Anfrage returned "" after
							// an error, the method falls through to return null.
							if (sResponse != null && sResponse.ToUpper().Contains("<ELVIA_INSURANCEBOOKRS"))
							{
								sResponse = sResponse.Substring(sResponse.ToUpper().IndexOf("<ELVIA_INSURANCEBOOKRS"));
								sResponse = sResponse.Substring(0, sResponse.ToUpper().IndexOf("</ELVIA_INSURANCEBOOKRS") + 24);

								return (Allianz.TarifBuchenResponse.Elvia_InsuranceBookRS)TarifBuchenResponse.Deserialize(new StringReader(sResponse));
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Logs with an empty hotel id, then rethrows so the caller sees the original
				// exception.
				CaesarFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
			return null;
		}

		/// <summary>
		/// Only rooms with bAktiv set count: their prices are summed, each becomes one covered trip
		/// with the hotel country as destination, and each of their guests becomes one search
		/// traveler. Returns null when IBE_Temp is null or the reply holds no plan search response.
		/// </summary>
		public Allianz.AllianzIBE Get_Tarife(IBE IBE_Temp)
		{
			Functions CaesarFunctions = new Functions();
			try
			{
				if (IBE_Temp != null)
				{
					string strCurrencyCode = "";
					double decPreis = 0;

					// Header values match those in Set_Tarif, including the switch to "Test" for
					// demo hotels.
					Allianz.TarifeAnzeigenRequest.Elvia_InsurancePlanSearchRQ TarifAnzeigenRQ = new Allianz.TarifeAnzeigenRequest.Elvia_InsurancePlanSearchRQ
					{
						Target = CaesarFunctions.Check_DemoAccount(IBE_Temp.sHotelId) ? "Test" : "Production",
						TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
						Version = "2005.1",
						POS = new Allianz.TarifeAnzeigenRequest.POS
						{
							Source = new Allianz.TarifeAnzeigenRequest.Source
							{
								AgentDutyCode = "",
								ISOCountry = "DE",
								ISOCurrency = "EUR",
								TerminalID = "HTL129",
								RequestorID = new Allianz.TarifeAnzeigenRequest.RequestorID
								{
									ID = "OTA",
									Type = "5"
								}
							}
						}
					};

					// Two active rooms at 180.00 and 220.50 give decPreis 400.5, sent later as
					// Amount "40050". Start and End are full timestamps with milliseconds and UTC
					// offset.
					if (IBE_Temp.L_BZ != null)
					{
						for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
						{
							if (IBE_Temp.L_BZ[i].bAktiv)
							{
								decPreis += IBE_Temp.L_BZ[i].dGesamtpreis;

								TarifAnzeigenRQ.SearchTripInfo.CoveredTrips.Add(new Allianz.TarifeAnzeigenRequest.CoveredTrip
								{
									Start = CaesarFunctions.Get_Datetime(IBE_Temp.L_BZ[i].sAnreise).ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
									End = CaesarFunctions.Get_Datetime(IBE_Temp.L_BZ[i].sAbreise).ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
									TravelType = "OTHER",
									Destinations = new List<Allianz.TarifeAnzeigenRequest.Destination>
									{
										new Allianz.TarifeAnzeigenRequest.Destination
										{
											DestinationCategory = new Allianz.TarifeAnzeigenRequest.DestinationCategory
											{
												Country = CaesarFunctions.Get_Land(IBE_Temp.enumHotelLand)
											}
										}
									}
								});
							}
						}
					}

					// Unknown currency values fall back to "EUR".
					switch (IBE_Temp.enumWaehrung)
					{
						case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro: strCurrencyCode = "EUR"; break;
						case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar: strCurrencyCode = "USD"; break;
						case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund: strCurrencyCode = "GBP"; break;
						case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken: strCurrencyCode = "CHF"; break;
						default: strCurrencyCode = "EUR"; break;
					}

					if (IBE_Temp.L_BZ != null)
					{
						// Traveler IDs restart at 1 for every active room, so two rooms with two
						// guests each yield IDs 1, 2, 1, 2. Inactive rooms and rooms without a
						// guest list add none.
						for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
						{
							if (IBE_Temp.L_BZ[i].bAktiv && IBE_Temp.L_BZ[i].L_G != null)
							{
								for (int j = 0; j < IBE_Temp.L_BZ[i].L_G.Count; j++)
								{
									TarifAnzeigenRQ.SearchTravInfo.SearchTravelers.Add(new Allianz.TarifeAnzeigenRequest.SearchTraveler
									{
										ID = (j + 1).ToString()
									});
								}
							}
						}
					}

					// Min and max travelers are both the total traveler count, 4 in the example
					// above; with no guests both are "0".
					TarifAnzeigenRQ.SearchTripInfo.TotalTripCost.Amount = (decPreis * 100).ToString();
					TarifAnzeigenRQ.SearchTripInfo.TotalTripCost.DecimalPlaces = "2";
					TarifAnzeigenRQ.SearchTripInfo.TotalTripCost.CurrencyCode = strCurrencyCode;
					TarifAnzeigenRQ.SearchTravInfo.MinTravelers = TarifAnzeigenRQ.SearchTravInfo.SearchTravelers.Count.ToString();
					TarifAnzeigenRQ.SearchTravInfo.MaxTravelers = TarifAnzeigenRQ.SearchTravInfo.MinTravelers;

					XmlSerializer XmlSerializer_TarifAnzeigenRQ = new XmlSerializer(typeof(Allianz.TarifeAnzeigenRequest.Elvia_InsurancePlanSearchRQ), "http://xml.elvia-merlin.de/2005/");
					XmlSerializer XmlSerializer_TarifAnzeigenRS = new XmlSerializer(typeof(Allianz.TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS));

					// false selects the plain Send_Request path; the card route is only used for
					// booking.
					string sResponse = Send_Anfrage(TarifAnzeigenRQ, "Elvia_InsurancePlanSearchRQ", XmlSerializer_TarifAnzeigenRQ, false);

					// 30 is the length of the searched end-tag text plus the closing ">", so the
					// cut keeps the whole end tag.
					if (sResponse != null && sResponse.ToUpper().Contains("<ELVIA_INSURANCEPLANSEARCHRS"))
					{
						sResponse = sResponse.Substring(sResponse.ToUpper().IndexOf("<ELVIA_INSURANCEPLANSEARCHRS"));
						sResponse = sResponse.Substring(0, sResponse.ToUpper().IndexOf("</ELVIA_INSURANCEPLANSEARCHRS") + 30);

						Allianz.TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS Elvia_InsurancePlanSearchRS = new Allianz.TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS();
						Elvia_InsurancePlanSearchRS = (Allianz.TarifeAnzeigenResponse.Elvia_InsurancePlanSearchRS)XmlSerializer_TarifAnzeigenRS.Deserialize(new StringReader(sResponse));

						// Holds the search response and the customer data from the sRe* fields of
						// IBE_Temp. Price and currency code are the ones sent in the search, so
						// Set_Tarif books with the same trip cost.
						Allianz.AllianzIBE AllianzIBE_Temp = new Allianz.AllianzIBE
						{
							Elvia_InsurancePlanSearchRS = Elvia_InsurancePlanSearchRS,
							sResNr = IBE_Temp.sResNr,
							dGesamtpreis = decPreis,
							sWaehrung = strCurrencyCode,
							enumAnrede = IBE_Temp.enumReAnrede,
							enumLand = IBE_Temp.enumReLand,
							sEmail = IBE_Temp.sReEmail,
							sNachname = IBE_Temp.sReNachname,
							sOrt = IBE_Temp.sReOrt,
							sPlz = IBE_Temp.sRePlz,
							sStrasse = IBE_Temp.sReStrasse,
							sTelefon = IBE_Temp.sReTelefon,
							sVorname = IBE_Temp.sReVorname,
							sHotelId = IBE_Temp.sHotelId,
							sSprache = IBE_Temp.sSprache,
							sLogo = IBE_Temp.sLogo,
							sHomepage = IBE_Temp.sHomepage,
							enumHotelLand = IBE_Temp.enumHotelLand
						};

						// Rebuilds the covered trips in booking-request form and gathers the
						// guests of all active rooms in room order for Set_Tarif.
						if (IBE_Temp.L_BZ != null)
						{
							for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
							{
								if (IBE_Temp.L_BZ[i].bAktiv)
								{
									AllianzIBE_Temp.L_CoveredTrip.Add(new Allianz.TarifBuchenRequest.CoveredTrip
									{
										Start = CaesarFunctions.Get_Datetime(IBE_Temp.L_BZ[i].sAnreise).ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
										End = CaesarFunctions.Get_Datetime(IBE_Temp.L_BZ[i].sAbreise).ToString("yyyy-MM-ddTHH:mm:ss.fffzzz"),
										TravelType = "OTHER",
										Destinations = new List<Allianz.TarifBuchenRequest.Destination>
										{
											new Allianz.TarifBuchenRequest.Destination
											{
												DestinationCategory = new Allianz.TarifBuchenRequest.DestinationCategory
												{
													Country = CaesarFunctions.Get_Land(IBE_Temp.enumHotelLand)
												}
											}
										}
									});

									if (IBE_Temp.L_BZ[i].L_G != null)
									{
										AllianzIBE_Temp.L_Gast.AddRange(IBE_Temp.L_BZ[i].L_G);
									}
								}
							}
						}

						return AllianzIBE_Temp;
					}
				}
			}
			catch (Exception ex)
			{
				CaesarFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
			return null;
		}

		/// <summary>
		/// objElvia must be of the type XmlSerializer_Temp was made for; sKlasse only labels the
		/// log entries. On any exception the error is logged and "" is returned, which both callers
		/// treat like a reply without the expected element.
		/// </summary>
		private string Send_Anfrage(object objElvia, string sKlasse, XmlSerializer XmlSerializer_Temp, bool bDatatrans)
		{
			Functions CaesarFunctions = new Functions();
			try
			{
				// The service namespace becomes the default namespace of the serialized element,
				// and "env" is declared as the SOAP envelope prefix.
				XmlSerializerNamespaces nameSpace = new XmlSerializerNamespaces();
				nameSpace.Add(string.Empty, "http://xml.elvia-merlin.de/2005/");
				nameSpace.Add("env", "http://schemas.xmlsoap.org/soap/envelope/");
				string sXMLstringRequest = CaesarFunctions.Get_ResponseXml(XmlSerializer_Temp, objElvia, nameSpace, "UTF-8");
				// The first 39 characters of the serialized text are dropped before it is placed
				// inside the SOAP body.
				sXMLstringRequest = sXMLstringRequest.Substring(39);

				string SOAPStringRequest = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ns=\"http://xml.elvia-merlin.de/2005/\">";
				SOAPStringRequest += "<soapenv:Header />";
				SOAPStringRequest += "<soapenv:Body>";
				SOAPStringRequest += sXMLstringRequest;
				SOAPStringRequest += "</soapenv:Body>";
				SOAPStringRequest += "</soapenv:Envelope>";

				string sResponse = "";
				// bDatatrans chooses between the two sender helpers; both post to the same
				// endpoint as text/xml.
				if (bDatatrans)
				{
					sResponse = CaesarFunctions.Send_RequestDatatransTEST("https://ota-test.elviab2b.de/ota/services/Ota_Service", SOAPStringRequest, "", "", "text/xml");
				}
				else
				{
					sResponse = CaesarFunctions.Send_Request("https://ota-test.elviab2b.de/ota/services/Ota_Service", SOAPStringRequest, "", "", "text/xml", false, null, "POST", "", null, false, "");
				}

				// Logs the request body without its envelope, then the raw response. This runs
				// only after the send returned, so a failed send leaves only the error log entry.
				CaesarFunctions.Write_ProtokollWebservice("IBE", sXMLstringRequest, sKlasse, "https://ota-test.elviab2b.de/ota/services/Ota_Service Request", "", "Allianz", null, null);
				CaesarFunctions.Write_ProtokollWebservice("IBE", sResponse, sKlasse, "https://ota-test.elviab2b.de/ota/services/Ota_Service Response", "", "Allianz", null, null);

				return sResponse;
			}
			catch (Exception ex)
			{
				CaesarFunctions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				return "";
			}
		}
	}
}
