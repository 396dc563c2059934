/*
 * Fetches bookings from a remote SOAP channel-manager service for each hotel linked to the
 * "KURZMALWEG" interface and turns them into local reservations. GetReservierungen goes through
 * the hotels and then their portal configurations. For each one it sends a request for bookings
 * changed between yesterday and today, logs the request and the response, and walks the returned
 * XML down to each booking's key/value items. Those items fill an IBE object and some local
 * strings. A status check then decides whether to insert the booking, replace earlier versions of
 * it, or cancel it. Any exception ends the whole run and goes to the error log.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using IxneDex.BusinessLayer;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.IBE.V5;

namespace IxneDex.BusinessLayer.Connect.Portal.Kurzmalweg
{
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
	/// <summary>
	/// Holds no fields: every call to GetReservierungen creates its own helper objects, so nothing
	/// is shared between calls or instances.
	/// </summary>
	public class ReservierungenFunctions
	{
		public ReservierungenFunctions()
		{
		}

		/// <summary>
		/// Runs one full import pass over all configured hotels. It takes no input and returns
		/// nothing; results are the stored or cancelled reservations plus the log entries. Work is
		/// sequential: one hotel, one configuration, one booking at a time, each written before the
		/// next is read.
		/// </summary>
		public void GetReservierungen()
		{
			// The single shared helper for database access, logging, lookups and HTTP; every later
			// step goes through this instance.
			Functions DC_Functions = new Functions();

			// This one try covers the entire pass, so an exception for any booking also skips all
			// bookings and hotels that come after it.
			try
			{
				#region Variablen (KURZMALWEG)
				// Declared outside the loops and reassigned for each configuration entry; it holds
				// the remote hotel identifier as text before it is parsed.
				string sHotelIdKurzmalweg = "";
				#endregion

				#region Klassen
				// Reads the portal configuration entries that belong to one local hotel.
				KurzmalwegFunctions KurzmalwegFunctions = new KurzmalwegFunctions();
				ZusammenfassungFunctions ZusammenfassungFunctions = new ZusammenfassungFunctions();
				// Removes existing reservations when a booking arrives as cancelled.
				StornierungFunctions StornierungFunctions = new StornierungFunctions();
				#endregion

				XmlSerializer serializer = new XmlSerializer(typeof(Reservierungen));

				// Local hotels registered for this interface key; each row must provide a HOTEL_ID
				// column.
				DataTable Table_Hotels = DC_Functions.Get_HotelIdsZurSchnittstelle("KURZMALWEG");

				if (Table_Hotels != null)
				{
					for (int i = 0; i < Table_Hotels.Rows.Count; i++)
					{
						// The raw cell goes through Check_NullValues with type "STRING" before
						// being turned into text, and that text is the local hotel id used for
						// every later lookup and log call.
						string sHotelId = DC_Functions.Check_NullValues(Table_Hotels.Rows[i]["HOTEL_ID"], "STRING").ToString();

						// A local hotel can have several configuration entries, and each one is
						// processed separately below.
						List<Admin.Schnittstellen.EmpfangendeSysteme.Portal.Kurzmalweg> List_Kurzmalweg_Hotel = KurzmalwegFunctions.Get_KurzmalwegListe(sHotelId);

						if (List_Kurzmalweg_Hotel != null)
						{
							// Only hotels that returned a configuration list get this progress
							// line in the interface log.
							DC_Functions.Write_SchnittstelleAblaufProtokoll("Kurzmalweg - Hotel-ID: " + sHotelId, "ConnectReservierungen");

							for (int j = 0; j < List_Kurzmalweg_Hotel.Count; j++)
							{
								sHotelIdKurzmalweg = List_Kurzmalweg_Hotel[j].sHotelIdKurzmalweg;
								int iHotelIdKurzmalweg;

								// Skips entries that are inactive, have reservation import
								// switched off, or whose remote id is blank or not an integer. For
								// example, "1234" passes and "12a" is skipped. The parsed integer
								// goes into the request, not the text.
								if (List_Kurzmalweg_Hotel[j].bAktiv && List_Kurzmalweg_Hotel[j].bReservierungen && (!string.IsNullOrWhiteSpace(sHotelIdKurzmalweg)) && int.TryParse(sHotelIdKurzmalweg, out iHotelIdKurzmalweg))
								{
									// Asks for bookings by modification date over a window from
									// yesterday to today in yyyy-MM-dd form. Because
									// onlyNewOrChangedBookings is false, bookings already imported
									// come back again, and the Check_Reservierung… calls below
									// filter them out.
									string Body = @"<?xml version=""1.0"" encoding=""utf-8""?><env:Envelope xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:env=""http://www.w3.org/2003/05/soap-envelope"" xmlns:enc=""http://www.w3.org/2003/05/soap-encoding""><env:Body><env:getArrangementBookings env:encodingStyle=""http://www.w3.org/2003/05/soap-encoding""><hotelId xsi:type=""xsd:int"">" + iHotelIdKurzmalweg + "</hotelId><from xsi:type=\"xsd:string\">" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "</from><to xsi:type=\"xsd:string\">" + DateTime.Now.ToString("yyyy-MM-dd") + "</to><onlyNewOrChangedBookings xsi:type=\"xsd:boolean\">false</onlyNewOrChangedBookings><getByModificationDate xsi:type=\"xsd:boolean\">true</getByModificationDate></env:getArrangementBookings></env:Body></env:Envelope>";

									// The request body is logged before sending, so it is on
									// record even when the call fails.
									DC_Functions.Write_ProtokollWebservice("Connect", Body, "getArrangementBookings", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request/v/2 Request", sHotelId, "Kurzmalweg");

									string sResult = DC_Functions.Send_RequestKurzmalweg(Body, "getArrangementBookings", "POST", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request/v/2");

									// The raw response is logged before parsing, so malformed
									// replies can still be examined after the catch has fired.
									DC_Functions.Write_ProtokollWebservice("Connect", sResult, "getArrangementBookings", "https://extranet.kurz-mal-weg.de/ChannelManager/Soap/request/v/2 Response", sHotelId, "Kurzmalweg");

									XmlDocument xmlDoc = new XmlDocument();
									// The first 39 characters of the response are cut off before
									// the rest is loaded. A shorter response makes Substring
									// throw, and malformed XML makes the InnerXml setter throw;
									// either ends the run in the catch.
									xmlDoc.InnerXml = sResult.Substring(39);

									if (xmlDoc != null && xmlDoc.ChildNodes != null)
									{
										// The walk below finds elements by their qualified name
										// (prefix included), compared after trimming and
										// upper-casing. A reply that uses other prefixes matches
										// nothing and produces no bookings, with no error.
										for (int l = 0; l < xmlDoc.ChildNodes.Count; l++)
										{
											#region Envelope
											// Level 1: the SOAP envelope element.
											if (xmlDoc.ChildNodes[l].Name.Trim().ToUpper() == "ENV:ENVELOPE" && xmlDoc.ChildNodes[l].ChildNodes != null)
											{
												for (int k = 0; k < xmlDoc.ChildNodes[l].ChildNodes.Count; k++)
												{
													#region Body
													// Level 2: the SOAP body inside the envelope.
													if (xmlDoc.ChildNodes[l].ChildNodes[k].Name.Trim().ToUpper() == "ENV:BODY" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes != null)
													{
														for (int i1 = 0; i1 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes.Count; i1++)
														{
															#region ns1:getArrangementBookingsResponse
															// Level 3: the response element for
															// getArrangementBookings.
															if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].Name.Trim().ToUpper() == "NS1:GETARRANGEMENTBOOKINGSRESPONSE" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes != null)
															{
																for (int j1 = 0; j1 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes.Count; j1++)
																{
																	#region return
																	// Level 4: the return element, whose children are
																	// the individual bookings.
																	if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].Name.Trim().ToUpper() == "RETURN" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes != null)
																	{
																		// Each child of return is taken as one booking, so u
																		// counts bookings.
																		for (int u = 0; u < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes.Count; u++)
																		{
																			if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes != null)
																			{
																				// One booking record per remote booking. Salutations
																				// start as "not given" and both countries as
																				// Germany; only the orderer country can be
																				// overwritten later (COUNTRY under CUSTOMER). sXml
																				// keeps the raw booking XML for the support e-mail.
																				IBE.V5.IBE IBE = new IBE.V5.IBE() 
																				{ 
																					sHotelId = sHotelId,
																					sQuelle = "Kurzmalweg",
																					sXml = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].InnerXml,
																					enumBestellerAnrede = EnumAnrede.KeineAngabe,
																					enumRechnungAnrede = EnumAnrede.KeineAngabe,
																					enumBestellerLand = EnumLand.Deutschland,
																					enumRechnungLand = EnumLand.Deutschland,
																					List_BuchbareZimmer = new List<BuchbareZimmer>()
																				};
																				
																				// These strings gather values that are only used
																				// once all items of the booking have been read. They
																				// start empty, and the later checks treat empty as
																				// "not sent".
																				string sCountOfRooms = "";
																				string sNumberOfTravellers = "";
																				string sCurrency = "";
																				string sBookingStatus = "";
																				string sModificationDate = "";
																				string sArrangementId = "";
																				string sInclusiveServices = "";
																				string sAuxiliaryServices = "";
																				string sBookedAt = "";
																				// Remote room ids in document order; position n is
																				// mapped to room n in the room loop further down.
																				List<string> List_RoomIds = new List<string>();

																				#region u
																				// Each child of a booking is an item made of a KEY
																				// element and a VALUE element.
																				for (int u1 = 0; u1 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes.Count; u1++)
																				{
																					if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes != null)
																					{
																						// sk and sv are reset for each item, so a key never
																						// carries over to the next item. The KEY child must
																						// come before the VALUE child, because the VALUE
																						// branch reads sk as it is at that moment.
																						string sk = "";
																						string sv = "";

																						for (int v = 0; v < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes.Count; v++)
																						{
																							if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].Name.Trim().ToUpper() == "KEY" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].InnerText != null)
																							{
																								sk = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].InnerText;
																							}

																							if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].Name.Trim().ToUpper() == "VALUE")
																							{
																								// CUSTOMER's value is itself a list of key/value
																								// items describing the orderer.
																								if (sk.Trim().ToUpper() == "CUSTOMER")
																								{
																									if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes != null)
																									{
																										for (int v1 = 0; v1 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes.Count; v1++)
																										{
																											if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes != null)
																											{
																												string sk1 = "";
																												string sv1 = "";

																												for (int w = 0; w < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes.Count; w++)
																												{
																													if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[w].Name.Trim().ToUpper() == "KEY" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[w].InnerText != null)
																													{
																														sk1 = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[w].InnerText;
																													}

																													if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[w].Name.Trim().ToUpper() == "VALUE" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[w].InnerText != null)
																													{
																														sv1 = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[w].InnerText;
																													}
																												}

																												// A customer field is only assigned when both its
																												// key and its value are non-empty, so an empty value
																												// leaves the existing default in place.
																												if (sk1 != "" && sv1 != "")
																												{
																													switch (sk1.Trim().ToUpper())
																													{
																														case "TITLE":
																															IBE.sBestellerTitel = sv1;
																															break;
																														case "FIRSTNAME":
																															IBE.sBestellerVorname = sv1;
																															break;
																														case "LASTNAME":
																															IBE.sBestellerNachname = sv1;
																															break;
																														case "EMAIL":
																															IBE.sBestellerEmail = sv1;
																															break;
																														case "PHONE":
																															IBE.sBestellerTelefon = sv1;
																															break;
																														case "STREET":
																															IBE.sBestellerStrasse = sv1;
																															break;
																														case "ZIP":
																															IBE.sBestellerPlz = sv1;
																															break;
																														case "CITY":
																															IBE.sBestellerOrt = sv1;
																															break;
																														case "COUNTRY":
																															// Get_Land turns the remote country text into the
																															// local country enum and replaces the Germany
																															// default.
																															IBE.enumBestellerLand = DC_Functions.Get_Land(sv1);
																															break;
																													}
																												}
																											}
																										}
																									}
																								}
																								else if (sk.Trim().ToUpper() == "ROOMS")
																								{
																									if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes != null)
																									{
																										for (int v1 = 0; v1 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes.Count; v1++)
																										{
																											if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes != null)
																											{
																												for (int v2 = 0; v2 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes.Count; v2++)
																												{
																													if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes != null)
																													{
																														string sk1 = "";
																														string sv1 = "";

																														for (int w = 0; w < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes.Count; w++)
																														{
																															if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].Name.Trim().ToUpper() == "KEY" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText != null)
																															{
																																sk1 = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText;
																															}

																															if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].Name.Trim().ToUpper() == "VALUE" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText != null)
																															{
																																sv1 = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText;
																															}
																														}

																														// Room ids are appended in document order, and an id
																														// repeated across rooms is added again.
																														if (sk1 != "" && sv1 != "" && sk1.Trim().ToUpper() == "ROOMID")
																														{
																															List_RoomIds.Add(sv1);
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																								else if (sk.Trim().ToUpper() == "INCLUSIVES")
																								{
																									if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes != null)
																									{
																										for (int v1 = 0; v1 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes.Count; v1++)
																										{
																											if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].InnerText != null)
																											{
																												sInclusiveServices += xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].InnerText + ", ";
																											}
																										}
																									}
																								}
																								else if (sk.Trim().ToUpper() == "AUXILIARIES")
																								{
																									if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes != null)
																									{
																										for (int v1 = 0; v1 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes.Count; v1++)
																										{
																											if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes != null)
																											{
																												// These are reset for each service, so a service
																												// without, say, PRICE gets an empty price and does
																												// not reuse the previous service's price.
																												string sName = "";
																												string sCount = "";
																												string sPrice = "";
																												string sInBookingPrice = "";

																												for (int v2 = 0; v2 < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes.Count; v2++)
																												{
																													if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes != null)
																													{
																														string sk1 = "";
																														string sv1 = "";

																														for (int w = 0; w < xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes.Count; w++)
																														{
																															if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].Name.Trim().ToUpper() == "KEY" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText != null)
																															{
																																sk1 = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText;
																															}

																															if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].Name.Trim().ToUpper() == "VALUE" && xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText != null)
																															{
																																sv1 = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].ChildNodes[v1].ChildNodes[v2].ChildNodes[w].InnerText;
																															}
																														}

																														if (sk1.Trim().ToUpper() == "NAME")
																														{
																															sName = sv1;
																														}
																														else if (sk1.Trim().ToUpper() == "COUNT")
																														{
																															sCount = sv1;
																														}
																														else if (sk1.Trim().ToUpper() == "PRICE")
																														{
																															sPrice = sv1;
																														}
																														else if (sk1.Trim().ToUpper() == "INBOOKINGPRICE")
																														{
																															sInBookingPrice = sv1;
																														}
																													}
																												}

																												// Every service is listed in the note, charged or
																												// not. For example, COUNT 2, NAME "Dinner", PRICE
																												// 25.00 gives "2x Dinner (25.00 €), ".
																												sAuxiliaryServices += sCount + "x " + sName + " (" + sPrice + " €), ";

																												// Only services whose INBOOKINGPRICE is "false" (in
																												// any letter case) are added to the total. For
																												// example, 2 × 25.00 adds 50.00. PRICE is parsed
																												// with the invariant culture, so a dot is the
																												// decimal separator; an empty or non-numeric COUNT
																												// or PRICE throws.
																												if (sInBookingPrice.Trim().ToUpper() == "FALSE")
																												{
																													// ORIGINALPRICE assigns dGesamtpreis instead of
																													// adding to it, so this addition only remains in the
																													// total if ORIGINALPRICE came earlier in the
																													// booking.
																													IBE.dGesamtpreis += (Convert.ToDouble(sPrice, CultureInfo.InvariantCulture) * Convert.ToInt32(sCount));
																												}
																											}
																										}
																									}
																								}
																								else if (xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].InnerText != null)
																								{
																									sv = xmlDoc.ChildNodes[l].ChildNodes[k].ChildNodes[i1].ChildNodes[j1].ChildNodes[u].ChildNodes[u1].ChildNodes[v].InnerText;
																								}
																							}
																						}

																						// Only items with both a key and a scalar value
																						// reach the switch. The list keys above leave sv
																						// empty, so they never get here.
																						if (sv != "" && sk != "")
																						{
																							switch (sk.Trim().ToUpper())
																							{
																								// These three keys are recognised and deliberately
																								// left out.
																								case "BOOKEDASVOUCHER":
																									break;
																								case "AUXILIARIESBOOKED":
																									break;
																								case "AUXILIARYEXTRACOSTS":
																									break;
																								case "NUMBER":
																									IBE.sFremdsystemReservierungNr = sv;
																									break;
																								case "BOOKEDAT":
																									sBookedAt = sv;
																									break;
																								case "CHECKIN":
																									// Convert.ToDateTime parses with the current
																									// culture, and a value it cannot read throws.
																									IBE.Anreise = Convert.ToDateTime(sv);
																									break;
																								case "CHECKOUT":
																									IBE.Abreise = Convert.ToDateTime(sv);
																									break;
																								case "COMMENT":
																									IBE.sSonderwuensche = sv;
																									break;
																								case "NUMBEROFROOMS":
																									sCountOfRooms = sv;
																									break;
																								case "NUMBEROFTRAVELLERS":
																									sNumberOfTravellers = sv;
																									break;
																								case "ORIGINALPRICE":
																									// Sets the booking total and overwrites any amount
																									// added before. The invariant culture means "199.90"
																									// is read as 199.9.
																									IBE.dGesamtpreis = Convert.ToDouble(sv, CultureInfo.InvariantCulture);
																									break;
																								case "CURRENCY":
																									sCurrency = sv;
																									break;
																								case "BOOKINGSTATUS":
																									sBookingStatus = sv;
																									break;
																								case "MODIFICATIONDATE":
																									sModificationDate = sv;
																									break;
																								case "KMWBOOKINGNUMBER":
																									// KMWBOOKINGNUMBER and NUMBER together identify the
																									// booking for the duplicate, change and cancellation
																									// checks below.
																									IBE.sFremdsystemReservierungId = sv;
																									break;
																								case "ARRANGEMENTID":
																									sArrangementId = sv;
																									break;
																								case "BOOKINGSOURCE":
																									IBE.sQuelleKunde = sv;
																									break;
																							}
																						}
																					}
																				}
																				#endregion

																				// A modification date other than the all-zero value
																				// means the booking has been changed. An in-progress
																				// or optional booking with such a date is then
																				// handled as MODIFIED. For example, status
																				// "OPTIONAL" with modification date "2020-01-02
																				// 10:00:00" becomes "MODIFIED".
																				if (sModificationDate != ("0000-00-00 00:00:00")) // Modified
																				{
																					if (sBookingStatus.Trim().ToUpper() == ("IN PROGRESS") || sBookingStatus.Trim().ToUpper() == ("OPTIONAL"))
																					{
																						sBookingStatus = "MODIFIED";
																					}
																				}

																				// bBuchen decides whether this booking leads to any
																				// write. Bookings with other status values, or ones
																				// already handled, are skipped without a log entry.
																				bool bBuchen = false;

																				// After the rewrite above, this case only holds for
																				// unmodified new bookings. They are stored only if
																				// no reservation with the same remote id and number
																				// exists yet.
																				if (sBookingStatus.Trim().ToUpper() == ("IN PROGRESS") || sBookingStatus.Trim().ToUpper() == ("OPTIONAL"))
																				{
																					if (!DC_Functions.Check_ReservierungVorhanden(sHotelId, IBE.sFremdsystemReservierungId, IBE.sFremdsystemReservierungNr))
																					{
																						bBuchen = true;
																					}
																				}
																				// A change is stored once per modification date.
																				// Short-circuit evaluation means the date is only
																				// parsed when it is not the all-zero value and the
																				// status is MODIFIED.
																				if (sModificationDate != "0000-00-00 00:00:00" && (sBookingStatus.Trim().ToUpper() == ("MODIFIED")) && (!DC_Functions.Check_ReservierungAenderungVorhanden(sHotelId, IBE.sFremdsystemReservierungId, IBE.sFremdsystemReservierungNr, Convert.ToDateTime(sModificationDate))))
																				{
																					bBuchen = true;
																				}
																				else if ((sBookingStatus.Trim().ToUpper() == ("CANCELLED")) && (!DC_Functions.Check_ReservierungStornoVorhanden(sHotelId, IBE.sFremdsystemReservierungId, IBE.sFremdsystemReservierungNr)))
																				{
																					bBuchen = true;
																				}

																				if (bBuchen)
																				{
																					// Stays empty when no ARRANGEMENTID was sent, and
																					// the rate arrangement then keeps its default id.
																					Guid IBE_ArrangementID = Guid.Empty;

																					if (sArrangementId != "")
																					{
																						// Maps the remote arrangement id to a local id
																						// through this configuration entry's mapping table,
																						// with category "ARRANGEMENT_ID".
																						IBE_ArrangementID = DC_Functions.Get_EinstellungIdZumMapping(sHotelId, sArrangementId, "KURZMALWEG", "ARRANGEMENT_ID", List_Kurzmalweg_Hotel[j].Id.ToString(), "");
																					}

																					if (sInclusiveServices != "")
																					{
																						// Cuts off the last ", ". For example, "Breakfast,
																						// Spa, " becomes "Breakfast, Spa".
																						sInclusiveServices = sInclusiveServices.Substring(0, sInclusiveServices.Length - 2);

																						// Adds "; " only when COMMENT already filled the
																						// special requests, so the note never starts with a
																						// separator.
																						if ((IBE.sSonderwuensche != null) && (IBE.sSonderwuensche != ""))
																						{
																							IBE.sSonderwuensche += "; ";
																						}

																						IBE.sSonderwuensche += "Inkludierte Leistungen: ";
																						IBE.sSonderwuensche += sInclusiveServices;
																					}

																					if (sAuxiliaryServices != "")
																					{
																						// Same trimming as for the included services, and
																						// this block runs after it, so booked services
																						// follow the included ones in the note.
																						sAuxiliaryServices = sAuxiliaryServices.Substring(0, sAuxiliaryServices.Length - 2);

																						if ((IBE.sSonderwuensche != null) && (IBE.sSonderwuensche != ""))
																						{
																							IBE.sSonderwuensche += "; ";
																						}

																						IBE.sSonderwuensche += "Gebuchte Leistungen: ";
																						IBE.sSonderwuensche += sAuxiliaryServices;
																					}

																					// sCurrency starts as "", so a booking without
																					// CURRENCY falls to the default case and is treated
																					// as Euro. Any code not listed is also treated as
																					// Euro.
																					if (sCurrency != null)
																					{
																						switch (sCurrency)
																						{
																							case "EUR":
																								IBE.enumWaehrung = EnumWaehrung.Euro;
																								break;
																							case "GBP":
																								IBE.enumWaehrung = EnumWaehrung.BritischePfund;
																								break;
																							case "USD":
																								IBE.enumWaehrung = EnumWaehrung.Dollar;
																								break;
																							case "CHF":
																								IBE.enumWaehrung = EnumWaehrung.SchweizerFranken;
																								break;
																							default:
																								IBE.enumWaehrung = EnumWaehrung.Euro;
																								break;
																						}
																					}

																					// Travellers are split across rooms in whole
																					// numbers. An empty or non-numeric
																					// NUMBEROFTRAVELLERS throws here, and so does
																					// NUMBEROFROOMS in the loop header.
																					int iGastZaehler = Convert.ToInt32(sNumberOfTravellers);
																					int iGastZaehler2 = 0;

																					// One bookable room per booked room, so
																					// NUMBEROFROOMS 0 produces a booking with no rooms,
																					// which is still passed on to be stored or replaced.
																					for (int per_l = 0; per_l < Convert.ToInt32(sCountOfRooms); per_l++)
																					{
																						// Each room gets the total divided by the room
																						// count, rounded to two decimals. For example,
																						// 100.00 over 3 rooms gives 33.33 each, so the room
																						// sum can be off by a cent from the total. The
																						// booking date comes from BOOKEDAT, and an empty
																						// value throws.
																						BuchbareZimmer BuchbareZimmer = new BuchbareZimmer()
																						{
																							bAktiv = true,
																							dGesamtpreis = Math.Round(IBE.dGesamtpreis / Convert.ToInt32(sCountOfRooms), 2),
																							DateTime_Buchungsdatum = Convert.ToDateTime(sBookedAt),
																							List_Zimmer = new List<Zimmer>(),
																							List_Extraleistungen = new List<Extraleistung>(),
																							List_Verpflegungen = new List<Verpflegung>(),
																							List_Gaeste = new List<Gast>()
																						};

																						Zimmer Zimmer = new Zimmer()
																						{
																							bAktiv = true,
																							List_RatenArrangement = new List<RatenArrangement>()
																						};

																						RatenArrangement RatenArrangement = new RatenArrangement()
																						{
																							bAktiv = true,
																							List_Raten = new List<Raten>()
																						};

																						// One rate with a single price entry dated on the
																						// arrival day carries the room's whole share; there
																						// is no split per night.
																						Raten Raten = new Raten()
																						{
																							bAktiv = true,
																							dGesamtpreis = Math.Round(IBE.dGesamtpreis / Convert.ToInt32(sCountOfRooms), 2),
																							List_Preise = new List<Preis>()
																							{
																								new Preis()
																								{
																									Datum = IBE.Anreise,
																									dPreisNormal = Math.Round(IBE.dGesamtpreis / Convert.ToInt32(sCountOfRooms), 2)
																								}
																							}
																						};

																						// Rooms get a last-change date only when the booking
																						// has a real modification date.
																						if (sModificationDate != "0000-00-00 00:00:00")
																						{
																							BuchbareZimmer.DateTime_DatumLetzteAenderung = Convert.ToDateTime(sModificationDate);
																						}

																						// Every room except the last gets the rounded-down
																						// share of travellers, and the last room takes the
																						// remainder. For example, 5 travellers in 2 rooms
																						// gives room 0 5/2 = 2 and room 1 5 − 2 = 3.
																						if (per_l == (Convert.ToInt32(sCountOfRooms) - 1)) // Letztes Zimmer
																						{
																							BuchbareZimmer.iAnzahlErwachsene = iGastZaehler - iGastZaehler2;
																						}
																						else
																						{
																							BuchbareZimmer.iAnzahlErwachsene = iGastZaehler / Convert.ToInt32(sCountOfRooms);
																							iGastZaehler2 += BuchbareZimmer.iAnzahlErwachsene;
																						}

																						if (IBE_ArrangementID != Guid.Empty)
																						{
																							RatenArrangement.ArrangementId = IBE_ArrangementID;
																						}

																						// Room ids are matched by position. If fewer ROOMID
																						// entries than rooms were sent, the extra rooms keep
																						// the default category id.
																						if (List_RoomIds != null && List_RoomIds.Count > per_l)
																						{
																							// Same mapping lookup as the arrangement id, but
																							// with category "KATEGORIE_ID".
																							Zimmer.Id = DC_Functions.Get_EinstellungIdZumMapping(sHotelId, List_RoomIds[per_l], "KURZMALWEG", "KATEGORIE_ID", List_Kurzmalweg_Hotel[j].Id.ToString(), "");
																						}

																						// Builds the hierarchy from the inside out: the rate
																						// goes into the arrangement, the arrangement into
																						// the room, the room into the bookable room, and the
																						// bookable room into the booking.
																						RatenArrangement.List_Raten.Add(Raten);
																						Zimmer.List_RatenArrangement.Add(RatenArrangement);
																						BuchbareZimmer.List_Zimmer.Add(Zimmer);
																						IBE.List_BuchbareZimmer.Add(BuchbareZimmer);
																					}

																					// The final action follows the status after the
																					// earlier rewrite; bBuchen has already ruled out
																					// bookings that were handled before.
																					if (sBookingStatus != null)
																					{
																						if (sBookingStatus.Trim().ToUpper() == ("IN PROGRESS") || sBookingStatus.Trim().ToUpper() == ("OPTIONAL"))
																						{
																							// A new booking is stored without a reservation
																							// number or code. A successful insert is counted in
																							// the statistics, and a failed one sends the raw
																							// booking XML to support by e-mail.
																							if (ZusammenfassungFunctions.Insert_Buchung(ref IBE, "", "", false, false, true, false))
																							{
																								DC_Functions.Write_StatistikV5(IBE, "Kurzmalweg");
																							}
																							else
																							{
																								DC_Functions.Write_EmailFehlerConnectFuerSupport(sHotelId, IBE.sXml, "Fehler beim Speichern der Reservierung", "Kurzmalweg", "");
																							}
																						}
																						else if (sBookingStatus.Trim().ToUpper() == ("MODIFIED"))
																						{
																							// NUMBER is the key used to look up earlier stored
																							// versions of this booking.
																							string sBookingNumberOld = IBE.sFremdsystemReservierungNr;

																							IBE.V5.Reservierung Reservierung = DC_Functions.Get_ReservierungAltV5(sBookingNumberOld, IBE.sHotelId, "", "", false, "", true);

																							string sResNr = "";
																							string sResCode = "";

																							// The reservation number and code are taken from the
																							// first earlier version found, so the new version
																							// keeps them when it is inserted.
																							if (Reservierung.Id != Guid.Empty)
																							{
																								sResNr = Reservierung.sResNr;
																								sResCode = Reservierung.sResCode;

																								// Each pass marks the found reservation as edited,
																								// updates availability, records statistics, then
																								// looks up again with the same number. The loop only
																								// stops when the lookup returns a reservation with
																								// an empty Id.
																								while (Reservierung.Id != Guid.Empty)
																								{
																									DC_Functions.Set_StatusReservierungBearbeitet(Reservierung.Id, sHotelId);
																									DC_Functions.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung);
																									DC_Functions.Write_StatistikBearbeitetV5(Reservierung, "Kurzmalweg");
																									Reservierung = DC_Functions.Get_ReservierungAltV5(sBookingNumberOld, sHotelId, "", "", false, "", true);
																								}
																							}

																							// The replacement is stored with the old number and
																							// code. The last flag is true here, whereas the
																							// new-booking insert passes false.
																							if (ZusammenfassungFunctions.Insert_Buchung(ref IBE, sResNr, sResCode, false, false, true, true))
																							{
																								DC_Functions.Write_StatistikV5(IBE, "Kurzmalweg");
																							}
																							else
																							{
																								DC_Functions.Write_EmailFehlerConnectFuerSupport(sHotelId, IBE.sXml, "Fehler beim Speichern der Reservierung", "Kurzmalweg", "");
																							}
																						}
																						else if (sBookingStatus.Trim().ToUpper() == ("CANCELLED"))
																						{
																							// Cancellation uses the same lookup by NUMBER and
																							// removes every stored version it finds.
																							string sBookingNumberOld = IBE.sFremdsystemReservierungNr;

																							IBE.V5.Reservierung Reservierung = DC_Functions.Get_ReservierungAltV5(sBookingNumberOld, IBE.sHotelId, "", "", false, "", true);

																							if (Reservierung != null)
																							{
																								// Repeats until the lookup returns an empty Id, so
																								// each Delete_Reservierung call needs to take the
																								// found reservation out of what the next lookup
																								// returns.
																								while (Reservierung.Id != Guid.Empty)
																								{
																									StornierungFunctions.Delete_Reservierung(Reservierung, false, "Kurzmalweg", "");
																									Reservierung = DC_Functions.Get_ReservierungAltV5(sBookingNumberOld, sHotelId, "", "", false, "", true);
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																	#endregion
																}
															}
															#endregion
														}
													}
													#endregion
												}
											}
											#endregion
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Logs the message and stack trace under this class and method name; the pass ends
				// here and is not retried.
				DC_Functions.Write_ProtokollFehler("", "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}
	}
}
