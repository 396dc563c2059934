/*
 * Turns an OTA hotel reservation notification from the Kurzurlaub channel into internal bookings,
 * and then stores, reworks or cancels them. SaveReservierung deserializes the whole XML batch and
 * handles each reservation on its own. For each one it maps the channel's hotel code to an
 * internal hotel id and checks that the channel connection is active and accepts reservations. It
 * then fills one IBE object with booker data, prices, guests, rooms, meals and extras, and each
 * booked unit of a room becomes its own BuchbareZimmer entry, with guests handed out to the units
 * in order. The reservation status decides whether a booking is inserted, earlier records are
 * reworked and replaced, or earlier records are deleted, and any exception ends the whole batch
 * and is logged and mailed.
 */
namespace IxneDex.BusinessLayer.Connect.Portal.Kurzurlaub
{
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using System.IO;

	/// <summary>
	/// OTA_HotelResNotifRSFunctions.
	/// </summary>
	public class OTA_HotelResNotifRSFunctions
	{
		/// <summary>
		/// Initialisiert eine neue Instanz der <see cref="OTA_HotelResNotifRSFunctions"/> Klasse.
		/// </summary>
		public OTA_HotelResNotifRSFunctions()
		{
		}

		/// <summary>
		/// Processes every reservation in sXml in document order. The sHotelId argument is
		/// overwritten for each reservation with the id found through the channel mapping, so its
		/// incoming value only reaches the error log when parsing fails before the first
		/// reservation.
		/// </summary>
		public void SaveReservierung(string sHotelId, string sXml)
		{
			// One helper instance serves every parsing, mapping, logging and mail call in this
			// method, including those in the catch block, which is why it is created outside the
			// try.
			var oFunctions = new Functions();

			try
			{
				// These service objects are created once per call and reused for every reservation
				// in the batch.
				var oKurzurlaubFunctions = new global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.KurzurlaubFunctions();
				var oAllgemeinFunctions = new global::IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
				var oKategorieFunctions = new global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();
				var oStornierungV5 = new global::IxneDex.BusinessLayer.IBE.V5.StornierungFunctions();
				var oZusammenfassungV5 = new global::IxneDex.BusinessLayer.IBE.V5.ZusammenfassungFunctions();

				// The root type is deserialized with the OTA 2003/05 namespace as its default, so
				// elements in the message must carry that namespace to bind to the properties.
				XmlSerializer oSerializer = new XmlSerializer(typeof(OTA_HotelResNotifRS.Reservierungen), "http://www.opentravel.org/OTA/2003/05");
				// A null result or a missing reservation list leaves the method without doing
				// anything, while malformed XML throws and lands in the catch block.
				OTA_HotelResNotifRS.Reservierungen oReservierungen = (OTA_HotelResNotifRS.Reservierungen)oSerializer.Deserialize(new System.IO.StringReader(sXml));

				if (oReservierungen != null)
				{
					if (oReservierungen.List_Reservierung != null)
					{
						for (int r = 0; r < oReservierungen.List_Reservierung.Count; r++)
						{
							var sKurzurlaubHotelId = "";
							// Both ids are reset for each reservation, so a reservation without a
							// usable hotel code fails the Check_HotelId test instead of inheriting
							// the previous reservation's hotel.
							sHotelId = "";

							// Each reservation is serialized back into its own UTF-8 XML string.
							// This single piece, not the whole batch, is stored on the booking and
							// attached to support mails.
							XmlSerializer oSerializerRes = new XmlSerializer(typeof(OTA_HotelResNotifRS.Reservierung));
							string sXmlRes = oFunctions.Get_ResponseXml(oSerializerRes, oReservierungen.List_Reservierung[r], null, "UTF-8");

							//HotelId holen
							if (oReservierungen.List_Reservierung[r].List_Zimmer != null)
							{
								// Every room is scanned and the last one with a HotelCode wins, so
								// a reservation is handled as belonging to one hotel even when its
								// rooms name different codes.
								for (int z = 0; z < oReservierungen.List_Reservierung[r].List_Zimmer.Count; z++)
								{
									if (oReservierungen.List_Reservierung[r].List_Zimmer[z].BasicPropertyInfo != null && oReservierungen.List_Reservierung[r].List_Zimmer[z].BasicPropertyInfo.HotelCode != null)
									{
										sKurzurlaubHotelId = oReservierungen.List_Reservierung[r].List_Zimmer[z].BasicPropertyInfo.HotelCode;

										//HotelId von IxneDex
										sHotelId = oFunctions.Get_HotelIdIxneDex(sKurzurlaubHotelId, "KURZURLAUB");
									}
								}
							}

							// When no room carried a hotel code, sHotelId stays empty and the
							// reservation is reported as access denied, with an empty channel
							// hotel id in the message.
							if (oFunctions.Check_HotelId(sHotelId))
							{
								// The returned connection record supplies the two flags checked
								// below. It also supplies the Id that scopes every code mapping
								// for room types, rate plans, extras and meals.
								var oKurzurlaub = oKurzurlaubFunctions.Get_Kurzurlaub(sHotelId, "Connect", sKurzurlaubHotelId);
								// The general settings are used only to choose the English
								// category texts when the hotel language is not German.
								var oAllgemein = oAllgemeinFunctions.Get_Allgemein(sHotelId);

								// Both the connection flag and its reservation flag must be true.
								// Each failed check sends the same access denied mail and skips
								// the reservation.
								if (oKurzurlaub.bAktiv == true)
								{
									if (oKurzurlaub.bReservierungen == true)
									{
										// These lists are filled from the guest entries and then
										// consumed from the front as units are built, so the first
										// named adults and children land in the first unit.
										var List_Kinderalter = new List<int>();
										var List_Gaeste = new List<global::IxneDex.BusinessLayer.IBE.V5.Gast>();
										var List_Kinder = new List<global::IxneDex.BusinessLayer.IBE.V5.Gast>();

										// Salutations default to no information and countries to
										// Germany. The booker country can be replaced from the
										// profile address below.
										var oIBE = new global::IxneDex.BusinessLayer.IBE.V5.IBE()
										{
											sHotelId = sHotelId,
											sQuelle = "Kurzurlaub",
											sXml = sXmlRes,
											enumBestellerAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe,
											enumRechnungAnrede = global::IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.KeineAngabe,
											enumBestellerLand = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
											enumRechnungLand = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
											List_BuchbareZimmer = new List<global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer>()
										};

										// An empty status matches none of the BOOK, MODIFY or
										// CANCEL branches, so such a reservation is parsed but
										// never saved. An empty currency falls back to euro.
										string sWaehrung = "";
										string sHinweis = "";
										string sStatus = "";

										if (oReservierungen.List_Reservierung[r].AllgemeineInformationen != null)
										{
											if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.sReservierungsstatus != null)
											{
												sStatus = oReservierungen.List_Reservierung[r].AllgemeineInformationen.sReservierungsstatus;
											}

											if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID != null)
											{
												for (int ri = 0; ri < oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID.Count; ri++)
												{
													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[ri].sResID_Value != null)
													{
														// With several reservation ids the last non-null
														// value wins. It is the key used later to find
														// earlier records when a reservation is modified or
														// cancelled.
														oIBE.sFremdsystemReservierungNr = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[ri].sResID_Value;
													}
												}
											}

											// A cancellation only needs the status and the
											// reservation number, so booker data, prices and dates
											// are not read for it.
											if (sStatus.ToUpper() != "CANCEL")
											{
												if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.BookingChannel != null)
												{
													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.BookingChannel.CompanyName != null)
													{
														oIBE.sQuelleKunde = oReservierungen.List_Reservierung[r].AllgemeineInformationen.BookingChannel.CompanyName;
													}
												}

												if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.Total != null)
												{
													int iBetragKommastelle = 0;

													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.Total.DecimalPlaces != null)
													{
														// Amounts are divided by 10 to the power
														// DecimalPlaces. For example, AmountAfterTax 12550
														// with DecimalPlaces 2 gives 12550 / 100 = 125.5,
														// and a missing DecimalPlaces means no scaling.
														iBetragKommastelle = oFunctions.Get_Integer(oReservierungen.List_Reservierung[r].AllgemeineInformationen.Total.DecimalPlaces);
													}

													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.Total.AmountAfterTax != null)
													{
														// This reservation total is later replaced by a
														// room's base price once a room with a mapped
														// category is built.
														oIBE.dGesamtpreis = oFunctions.Get_Double(oReservierungen.List_Reservierung[r].AllgemeineInformationen.Total.AmountAfterTax) / Math.Pow(10, iBetragKommastelle);
													}

													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.Total.CurrencyCode != null)
													{
														sWaehrung = oReservierungen.List_Reservierung[r].AllgemeineInformationen.Total.CurrencyCode;
													}
												}

												if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.TimeSpan != null)
												{
													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.TimeSpan.Start != null)
													{
														// Convert.ToDateTime parses with the current
														// culture. An unparseable value throws, and the
														// catch block then ends the rest of the batch.
														oIBE.Anreise = Convert.ToDateTime(oReservierungen.List_Reservierung[r].AllgemeineInformationen.TimeSpan.Start);
													}

													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.TimeSpan.End != null)
													{
														oIBE.Abreise = Convert.ToDateTime(oReservierungen.List_Reservierung[r].AllgemeineInformationen.TimeSpan.End);
													}
												}

												if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles != null)
												{
													// Every profile is applied in turn, so when several
													// profiles are present each booker field keeps the
													// last non-null value seen.
													for (int rp = 0; rp < oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles.Count; rp++)
													{
														if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile != null && oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer != null)
														{
															if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address != null)
															{
																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.AddressLine != null)
																{
																	oIBE.sBestellerStrasse = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.AddressLine;
																}

																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.CompanyName != null)
																{
																	oIBE.sBestellerFirma = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.CompanyName;
																}

																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.CityName != null)
																{
																	oIBE.sBestellerOrt = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.CityName;
																}

																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.PostalCode != null)
																{
																	oIBE.sBestellerPlz = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.PostalCode;
																}

																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.CountryName != null)
																{
																	if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.CountryName.Code != null)
																	{
																		// Get_Land turns the country code into the internal
																		// country value. Without a code, the Germany default
																		// set above remains.
																		oIBE.enumBestellerLand = oFunctions.Get_Land(oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Address.CountryName.Code);
																	}
																}
															}

															if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.PersonName != null)
															{
																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.PersonName.GivenName != null)
																{
																	oIBE.sBestellerVorname = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.PersonName.GivenName;
																}

																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.PersonName.Surname != null)
																{
																	oIBE.sBestellerNachname = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.PersonName.Surname;
																}

																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.PersonName.NamePrefix != null)
																{
																	var p = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.PersonName.NamePrefix;

																	// Only HERR/MR and FRAU/MRS are recognised, compared
																	// upper-cased. Any other prefix keeps the
																	// no-information default.
																	if (p.ToUpper() == "HERR" || p.ToUpper() == "MR")
																	{
																		oIBE.enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.Herr;
																	}
																	else if (p.ToUpper() == "FRAU" || p.ToUpper() == "MRS")
																	{
																		oIBE.enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.Frau;
																	}
																}
															}

															if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Telephone != null)
															{
																if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Telephone.PhoneNumber != null)
																{
																	oIBE.sBestellerTelefon = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Telephone.PhoneNumber;
																}
															}

															if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Email != null)
															{
																oIBE.sBestellerEmail = oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_Profiles[rp].Profile.Customer.Email;
															}
														}
													}
												}
											}
										}

										// The same cancel test guards guest, room and price
										// parsing, so a cancellation reaches the status branch
										// with an empty unit list.
										if (sStatus.ToUpper() != "CANCEL")
										{
											if (oReservierungen.List_Reservierung[r].List_Kommentare != null)
											{
												for (int k = 0; k < oReservierungen.List_Reservierung[r].List_Kommentare.Count; k++)
												{
													if (oReservierungen.List_Reservierung[r].List_Kommentare[k].Text != null)
													{
														// Comments are joined with a trailing separator:
														// texts A and B give "A, B, ". This string is the
														// start of every room's special requests.
														sHinweis += oReservierungen.List_Reservierung[r].List_Kommentare[k].Text + ", ";
													}
												}
											}

											if (oReservierungen.List_Reservierung[r].List_Gaeste != null)
											{
												for (int g = 0; g < oReservierungen.List_Reservierung[r].List_Gaeste.Count; g++)
												{
													if (oReservierungen.List_Reservierung[r].List_Gaeste[g].Age != null)
													{
														// Any guest with an Age adds to the child age list,
														// whether or not that guest is sorted into the child
														// list below. The ages are later handed out in order
														// as iAlterKind values.
														List_Kinderalter.Add(Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Gaeste[g].Age));
													}

													if (oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles != null)
													{
														for (int p = 0; p < oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles.Count; p++)
														{
															// A guest entry yields a Gast only when a profile
															// with a person name exists. A guest entry with
															// several such profiles yields several Gast objects.
															if (oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile != null && oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer != null && oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer.PersonName != null)
															{
																var oGast = new global::IxneDex.BusinessLayer.IBE.V5.Gast()
																{
																	enumAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe
																};

																if (oReservierungen.List_Reservierung[r].List_Gaeste[g].ResGuestRPH != null)
																{
																	// ResGuestRPH becomes the guest number, and a
																	// non-numeric value throws.
																	oGast.iNummer = Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Gaeste[g].ResGuestRPH);
																}

																if (oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer.PersonName.GivenName != null)
																{
																	oGast.sVorname = oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer.PersonName.GivenName;
																}

																if (oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer.PersonName.Surname != null)
																{
																	oGast.sNachname = oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer.PersonName.Surname;
																}

																if (oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer.PersonName.NamePrefix != null)
																{
																	var p1 = oReservierungen.List_Reservierung[r].List_Gaeste[g].List_Profiles[p].Profile.Customer.PersonName.NamePrefix;

																	if (p1.ToUpper() == "HERR" || p1.ToUpper() == "MR")
																	{
																		oGast.enumAnrede = Admin.Verwaltung.EnumAnrede.Herr;
																	}
																	else if (p1.ToUpper() == "FRAU" || p1.ToUpper() == "MRS")
																	{
																		oGast.enumAnrede = Admin.Verwaltung.EnumAnrede.Frau;
																	}
																}

																// Any AgeQualifyingCode at all, whatever its value,
																// puts the guest into the child list here. This
																// differs from the count logic below, where code 10
																// or 0 counts as an adult.
																if (oReservierungen.List_Reservierung[r].List_Gaeste[g].AgeQualifyingCode != null)
																{
																	List_Kinder.Add(oGast);
																}
																else
																{
																	List_Gaeste.Add(oGast);
																}
															}
														}
													}
												}
											}

											if (oReservierungen.List_Reservierung[r].List_Zimmer != null)
											{
												for (int z = 0; z < oReservierungen.List_Reservierung[r].List_Zimmer.Count; z++)
												{
													// Per-room state: one unit unless NumberOfUnits says
													// otherwise, an empty category that makes the room
													// skipped unless a mapping is found, and a meal
													// total that is later subtracted from the room
													// price.
													var iAnzahlZimmer = 1;
													var iGaesteZahl = 0;
													var iKinderZahl = 0;
													var oKategorieId = Guid.Empty;
													var sZimmertyp = "";
													var dDehnungsfaktor = 0.0;
													var dZimmerpreis = 0.0;
													// Holds one entry per night for this room and is
													// attached unchanged to the room's rate.
													var List_Preise = new List<global::IxneDex.BusinessLayer.IBE.V5.Preis>();
													var oBuchbaresZimmer = new global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer()
													{
														bAktiv = true,
														List_Zimmer = new List<global::IxneDex.BusinessLayer.IBE.V5.Zimmer>(),
														List_Extraleistungen = new List<global::IxneDex.BusinessLayer.IBE.V5.Extraleistung>(),
														List_Verpflegungen = new List<global::IxneDex.BusinessLayer.IBE.V5.Verpflegung>(),
														List_Gaeste = new List<global::IxneDex.BusinessLayer.IBE.V5.Gast>()
													};

													// Each room starts with the reservation comments and
													// then appends its own room descriptions.
													var sSonderwuensche = sHinweis;

													if (oReservierungen.List_Reservierung[r].List_Zimmer[z].IndexNumber != null)
													{
														// IndexNumber is copied onto every unit built from
														// this room, so all units of one room share the same
														// external code.
														oBuchbaresZimmer.sFremdsystemReservierungsCode = oReservierungen.List_Reservierung[r].List_Zimmer[z].IndexNumber;
													}

													//Preise und Leistungen
													if (oReservierungen.List_Reservierung[r].List_Zimmer[z].Base != null)
													{
														var iKomma3 = 0;
														if (oReservierungen.List_Reservierung[r].List_Zimmer[z].Base.DecimalPlaces != null)
														{
															iKomma3 = oFunctions.Get_Integer(oReservierungen.List_Reservierung[r].List_Zimmer[z].Base.DecimalPlaces);
														}

														if (oReservierungen.List_Reservierung[r].List_Zimmer[z].Base.AmountAfterTax != null)
														{
															// dZimmerpreis stays 0 when the room has no Base
															// amount, and it is scaled the same way as the
															// reservation total.
															dZimmerpreis = oFunctions.Get_Double(oReservierungen.List_Reservierung[r].List_Zimmer[z].Base.AmountAfterTax) / Math.Pow(10, iKomma3);
														}
													}

													//Reservierungtimestamp
													if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID != null)
													{
														// The first reservation id that carries a date sets
														// the booking date, and the break stops there. For
														// the reservation number above, by contrast, the
														// last value wins.
														for (int hi = 0; hi < oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID.Count; hi++)
														{
															if (oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[hi].sResID_Date != null)
															{
																oBuchbaresZimmer.DateTime_Buchungsdatum = oFunctions.Get_Datetime(oReservierungen.List_Reservierung[r].AllgemeineInformationen.List_HotelReservationID[hi].sResID_Date);
																break;
															}
														}
													}

													//Gäste
													if (oReservierungen.List_Reservierung[r].List_Zimmer[z].GuestCounts != null)
													{
														//Erwachsene
														//AgeQualifyingCode fehlt => Erwachsene: 10
														//Kinder: 7
														for (int g = 0; g < oReservierungen.List_Reservierung[r].List_Zimmer[z].GuestCounts.List_GaesteAnzahl.Count; g++)
														{
															var iGaeste = 0;
															if (oReservierungen.List_Reservierung[r].List_Zimmer[z].GuestCounts.List_GaesteAnzahl[g].Count != null)
															{
																// A missing Count adds zero, and a non-numeric one
																// throws.
																iGaeste = Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Zimmer[z].GuestCounts.List_GaesteAnzahl[g].Count);
															}

															// Example: counts of 2 with code 10, 1 with code 8
															// and 1 with no code give iGaesteZahl 3 and
															// iKinderZahl 1.
															if (!string.IsNullOrWhiteSpace(oReservierungen.List_Reservierung[r].List_Zimmer[z].GuestCounts.List_GaesteAnzahl[g].AgeQualifyingCode) && oReservierungen.List_Reservierung[r].List_Zimmer[z].GuestCounts.List_GaesteAnzahl[g].AgeQualifyingCode != "0")
															{
																if (oReservierungen.List_Reservierung[r].List_Zimmer[z].GuestCounts.List_GaesteAnzahl[g].AgeQualifyingCode == "10")
																{
																	iGaesteZahl += iGaeste;
																}
																else
																{
																	iKinderZahl += iGaeste;
																}
															}
															else
															{
																iGaesteZahl += iGaeste;
															}
														}
													}

													//Zimmerkategorie
													if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerTypen != null)
													{
														for (int t = 0; t < oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerTypen.Count; t++)
														{
															if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerTypen[t].RoomTypeCode != null)
															{
																// With several room types, the last code decides the
																// category. A code without a mapping yields
																// Guid.Empty, and then the room is not booked at
																// all.
																sZimmertyp = oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerTypen[t].RoomTypeCode;
																oKategorieId = oFunctions.Get_EinstellungIdZumMapping(sHotelId, sZimmertyp, "KURZURLAUB", "KATEGORIE_ID", oKurzurlaub.Id.ToString());
															}

															if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerTypen[t].RoomDescription != null)
															{
																if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerTypen[t].RoomDescription.Name != null)
																{
																	// Room descriptions become part of the special
																	// requests, with the same trailing separator as the
																	// comments.
																	sSonderwuensche += oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerTypen[t].RoomDescription.Name + ", ";
																}
															}
														}
													}

													//Arrangement
													if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_RatenPlaene != null && oReservierungen.List_Reservierung[r].List_Zimmer[z].List_RatenPlaene.Count > 0 && oReservierungen.List_Reservierung[r].List_Zimmer[z].List_RatenPlaene[0].RatePlanID != null)
													{
														// Only the first rate plan is read. Because
														// sArrangementId sits on the shared IBE object, a
														// room without a rate plan uses the arrangement set
														// by an earlier room when its rate is built.
														var sArrangement = oReservierungen.List_Reservierung[r].List_Zimmer[z].List_RatenPlaene[0].RatePlanID;
														oIBE.sArrangementId = oFunctions.Get_EinstellungIdZumMapping(sHotelId, sArrangement, "KURZURLAUB", "ARRANGEMENT_ID", oKurzurlaub.Id.ToString()).ToString();
													}

													if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten != null && oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten.Count > 0)
													{
														if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].NumberOfUnits != null)
														{
															// NumberOfUnits sets how many separate units are
															// created from this room below. Only the first room
															// rate is read for it and for the nightly prices.
															iAnzahlZimmer = Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].NumberOfUnits);
														}

														if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten != null)
														{
															for (int x = 0; x < oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten.Count; x++)
															{
																// MinValue marks a missing date. A rate without Base
																// never reads its dates, so it adds no nights.
																var da = DateTime.MinValue;
																var db = DateTime.MinValue;
																var dPreis = 0.0;

																if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].Base != null)
																{
																	var iKomma1 = 0;

																	if(oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].EffectiveDate != null)
																	{
																		da = Convert.ToDateTime(oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].EffectiveDate);
																	}

																	if(oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].ExpireDate != null)
																	{
																		db = Convert.ToDateTime(oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].ExpireDate);
																	}

																	if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].Base.DecimalPlaces != null)
																	{
																		iKomma1 = Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].Base.DecimalPlaces);
																	}

																	if (oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].Base.AmountAfterTax != null)
																	{
																		dPreis = oFunctions.Get_Double(oReservierungen.List_Reservierung[r].List_Zimmer[z].List_ZimmerRaten[0].List_Raten[x].Base.AmountAfterTax) / Math.Pow(10, iKomma1);
																	}
																}

																if (da != DateTime.MinValue && db != DateTime.MinValue)
																{
																	// The expire date is exclusive: a rate effective on
																	// day 1 and expiring on day 4 adds three entries,
																	// for days 1, 2 and 3, each with the full rate
																	// amount. Times of day are dropped through Date.
																	for (DateTime td = da.Date; td < db.Date; td = td.AddDays(1))
																	{
																		List_Preise.Add(new global::IxneDex.BusinessLayer.IBE.V5.Preis()
																		{
																			Datum = td,
																			dPreis = dPreis
																		});
																	}
																}
															}
														}
													}

													//Verpflegungsleistungen & Zusatzleistungen
													if (oReservierungen.List_Reservierung[r].List_Leistungen != null)
													{
														// The reservation's service list is evaluated again
														// for every room. Each room therefore gets its own
														// new meal and extra objects and subtracts the full
														// meal total.
														for (int l = 0; l < oReservierungen.List_Reservierung[r].List_Leistungen.Count; l++)
														{
															if (oReservierungen.List_Reservierung[r].List_Leistungen[l].ServiceInventoryCode != null)
															{
																//Extraleistung
																Guid oExtraleistungId = oFunctions.Get_IdZumMappingIxneDex(sHotelId, oReservierungen.List_Reservierung[r].List_Leistungen[l].ServiceInventoryCode, "KURZURLAUB", "EXTRALEISTUNG_ID", "EXTRALEISTUNG", oKurzurlaub.Id.ToString());
																// A service code is first looked up as an extra.
																// Only when that mapping is empty is it tried as a
																// meal surcharge, and a code mapped to neither is
																// dropped.
																if (oExtraleistungId == Guid.Empty)
																{
																	Guid oVPId = oFunctions.Get_IdZumMappingIxneDex(sHotelId, oReservierungen.List_Reservierung[r].List_Leistungen[l].ServiceInventoryCode, "KURZURLAUB", "HPVPZUSCHLAG_ID", "HPVPZUSCHLAEGE", oKurzurlaub.Id.ToString());
																	if (oVPId != Guid.Empty)
																	{
																		var oVerpflegung = new global::IxneDex.BusinessLayer.IBE.V5.Verpflegung();
																		oVerpflegung.bAktiv = true;
																		oVerpflegung.Id = oVPId;

																		if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price != null)
																		{
																			if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Total != null)
																			{
																				int iKomma = 0;
																				if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Total.DecimalPlaces != null)
																				{
																					iKomma = Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Total.DecimalPlaces);
																				}

																				if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Total.AmountAfterTax != null)
																				{
																					oVerpflegung.dPreis = oFunctions.Get_Double(oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Total.AmountAfterTax) / Math.Pow(10, iKomma);
																					// Meal prices are summed so they can be taken out of
																					// the room price. For example, a room at 300 with
																					// meals at 40 and 20 gives a unit and rate total of
																					// 240.
																					dDehnungsfaktor += oVerpflegung.dPreis;
																				}
																			}
																		}

																		oBuchbaresZimmer.List_Verpflegungen.Add(oVerpflegung);
																	}
																}
																else
																{
																	//Preisart/Gestaltung
																	double dPreis = 0.0;
																	// Extras use Price.Base and NumberOfUnits rather
																	// than Price.Total. A missing unit count leaves
																	// iMenge at 0, so the extra's total is 0.
																	string sPreisart = "";
																	int iMenge = 0;

																	if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price != null)
																	{
																		if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Base != null)
																		{
																			int iKomma = 0;

																			if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Base.DecimalPlaces != null)
																			{
																				iKomma = Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Base.DecimalPlaces);
																			}

																			if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Base.AmountAfterTax != null)
																			{
																				dPreis = oFunctions.Get_Double(oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.Base.AmountAfterTax) / Math.Pow(10, iKomma);
																			}
																		}

																		if (oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.NumberOfUnits != null)
																		{
																			iMenge = Convert.ToInt32(oReservierungen.List_Reservierung[r].List_Leistungen[l].Price.NumberOfUnits);
																		}
																	}

																	if (oReservierungen.List_Reservierung[r].List_Leistungen[l].ServicePricingType != null)
																	{
																		sPreisart = oReservierungen.List_Reservierung[r].List_Leistungen[l].ServicePricingType;
																	}

																	// The total is the unit price times the quantity,
																	// for example 12.5 × 2 = 25. The unit price is also
																	// kept separately in dEinzelpreis.
																	var oExtra = new global::IxneDex.BusinessLayer.IBE.V5.Extraleistung()
																	{
																		Id = oExtraleistungId,
																		iMenge = iMenge,
																		dPreis = dPreis * iMenge
																	};

																	// Pricing types are compared trimmed and
																	// upper-cased. Unknown or missing types fall back to
																	// per room.
																	switch (sPreisart.Trim().ToUpper())
																	{
																		case "PER USE":
																		case "PER DAY":
																		case "PER ROOM":
																		case "PER STAY":
																		case "PER HOUR":
																		case "PER MINUTE":
																			oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
																			break;
																		case "PER PERSON":
																			oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson;
																			break;
																		case "PER USE PER NIGHT":
																		case "PER ROOM PER NIGHT":
																		case "PER NIGHT":
																			oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag;
																			break;
																		case "PER PERSON PER NIGHT":
																			oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag;
																			break;
																		default:
																			oExtra.enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;
																			break;
																	}

																	//Einzelpreis
																	oExtra.dEinzelpreis = dPreis;

																	//Pauschale Leistungen nur an erste Buchung hängen
																	if (z == 0 || (sPreisart.Trim().ToUpper() != "PER USE" && sPreisart.Trim().ToUpper() != "PER USE PER NIGHT" && sPreisart.Trim().ToUpper() != "PER STAY"))
																	{
																		// Example: a PER STAY extra in a reservation with
																		// two rooms is added only when z is 0, while a PER
																		// PERSON extra is added for both rooms.
																		oBuchbaresZimmer.List_Extraleistungen.Add(oExtra);
																	}
																}
															}
														}
													}

													// Rooms whose type has no category mapping produce
													// no units, even though their prices, services and
													// booking date were already read.
													if (oKategorieId != Guid.Empty)
													{
														int iNummer = 0;
														var oKategorie = oKategorieFunctions.Get_Kategorie(oKategorieId, "", sHotelId);

														// This overwrites the reservation total taken from
														// AllgemeineInformationen. With several mapped
														// rooms, the value of the last one remains.
														oIBE.dGesamtpreis = dZimmerpreis;

														oBuchbaresZimmer.sSonderwuensche = sSonderwuensche;
														// The unit total excludes meals, which are stored
														// separately in List_Verpflegungen with their own
														// prices.
														oBuchbaresZimmer.dGesamtpreis = dZimmerpreis - dDehnungsfaktor;

														// The texts default to German and are switched to
														// the English ones below when the hotel language is
														// not German.
														var oZimmer = new global::IxneDex.BusinessLayer.IBE.V5.Zimmer()
														{
															bAktiv = true,
															Id = oKategorieId,
															sBezeichnung = oKategorie.sBezDe,
															sBeschreibung = oKategorie.sBesDe,
															List_RatenArrangement = new List<global::IxneDex.BusinessLayer.IBE.V5.RatenArrangement>()
														};

														// Guid.Parse throws if sArrangementId does not hold
														// a GUID string, and the catch block then ends the
														// batch.
														var oRatenArrangement = new global::IxneDex.BusinessLayer.IBE.V5.RatenArrangement()
														{
															bAktiv = true,
															ArrangementId = Guid.Parse(oIBE.sArrangementId),
															List_Raten = new List<global::IxneDex.BusinessLayer.IBE.V5.Raten>()
														};

														var oRaten = new global::IxneDex.BusinessLayer.IBE.V5.Raten()
														{
															List_Preise = new List<global::IxneDex.BusinessLayer.IBE.V5.Preis>(),
															bAktiv = true,
															dGesamtpreis = dZimmerpreis - dDehnungsfaktor
														};

														// The empty list from the initializer is replaced by
														// this room's nightly prices, so all units of the
														// room share one rate and one price list.
														oRaten.List_Preise = List_Preise;

														//Sprache wählen für Rate, Kategorie und Extra
														if (oAllgemein.enumSprache != global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumSprache.deutsch)
														{
															oZimmer.sBezeichnung = oKategorie.sBezEn;
															oZimmer.sBeschreibung = oKategorie.sBesEn;
														}

														oRatenArrangement.List_Raten.Add(oRaten);
														oZimmer.List_RatenArrangement.Add(oRatenArrangement);
														oBuchbaresZimmer.List_Zimmer.Add(oZimmer);

														// Each unit becomes its own BuchbareZimmer that
														// copies the template's scalar fields. Meals and
														// room entries are added to every unit, but extras
														// only to the first (n == 1).
														for (int n = 1; n <= iAnzahlZimmer; n++)
														{
															var oBuchbaresZimmerNeu = new global::IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer()
															{
																List_Extraleistungen = new List<global::IxneDex.BusinessLayer.IBE.V5.Extraleistung>(),
																List_Verpflegungen = new List<global::IxneDex.BusinessLayer.IBE.V5.Verpflegung>(),
																List_Zimmer = new List<global::IxneDex.BusinessLayer.IBE.V5.Zimmer>(),
																List_Gaeste = new List<global::IxneDex.BusinessLayer.IBE.V5.Gast>(),
																bAktiv = oBuchbaresZimmer.bAktiv,
																DateTime_Buchungsdatum = oBuchbaresZimmer.DateTime_Buchungsdatum,
																dGesamtpreis = oBuchbaresZimmer.dGesamtpreis,
																dGesamtpreisRabatt = oBuchbaresZimmer.dGesamtpreisRabatt,
																iNrZi = oBuchbaresZimmer.iNrZi,
																sFremdsystemReservierungsCode = oBuchbaresZimmer.sFremdsystemReservierungsCode,
																sFremdsystemReservierungsNr = oBuchbaresZimmer.sFremdsystemReservierungsNr,
																sKKBetrag = oBuchbaresZimmer.sKKBetrag,
																sReservierungsCode = oBuchbaresZimmer.sReservierungsCode,
																sReservierungsNr = oBuchbaresZimmer.sReservierungsNr,
																sSonderwuensche = oBuchbaresZimmer.sSonderwuensche,
																sStornoVersLink = oBuchbaresZimmer.sStornoVersLink
															};

															oBuchbaresZimmerNeu.List_Verpflegungen.AddRange(oBuchbaresZimmer.List_Verpflegungen);
															oBuchbaresZimmerNeu.List_Zimmer.AddRange(oBuchbaresZimmer.List_Zimmer);

															if (n == 1)
															{
																oBuchbaresZimmerNeu.List_Extraleistungen.AddRange(oBuchbaresZimmer.List_Extraleistungen);
															}

															//Gäste
															if (iGaesteZahl > 0 || iKinderZahl > 0)
															{
																// The remaining counts are divided by the units
																// still to fill, since iNummer counts the units
																// already built. Example: 3 adults over 2 units
																// gives 3 / 2 = 1 for the first unit, and the last
																// unit takes the remaining 2.
																var iGastZahl = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(iGaesteZahl / (iAnzahlZimmer - iNummer))));
																var iKindZahl = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(iKinderZahl / (iAnzahlZimmer - iNummer))));

																//Erwachsene
																if (n == iAnzahlZimmer)
																{
																	// The last unit takes whatever is left, so the
																	// counts across all units add up to the counted
																	// guests.
																	oBuchbaresZimmerNeu.iAnzahlErwachsene = iGaesteZahl;
																	oBuchbaresZimmerNeu.iAnzahlKinder = iKinderZahl;
																}
																else
																{
																	oBuchbaresZimmerNeu.iAnzahlErwachsene = iGastZahl;
																	iGaesteZahl -= iGastZahl;
																	oBuchbaresZimmerNeu.iAnzahlKinder = iKindZahl;
																	iKinderZahl -= iKindZahl;
																}

																// Named adults are copied as new Gast objects as far
																// as the list reaches. A unit may therefore have
																// more adults than named guests.
																for (int i = 0; i < oBuchbaresZimmerNeu.iAnzahlErwachsene; i++)
																{
																	if (List_Gaeste.Count > i)
																	{
																		oBuchbaresZimmerNeu.List_Gaeste.Add(new global::IxneDex.BusinessLayer.IBE.V5.Gast()
																		{
																			enumAnrede = List_Gaeste[i].enumAnrede,
																			Geburtsdatum = List_Gaeste[i].Geburtsdatum,
																			iNummer = List_Gaeste[i].iNummer,
																			sEmail = List_Gaeste[i].sEmail,
																			sGeburtsdatum = List_Gaeste[i].sGeburtsdatum,
																			sNachname = List_Gaeste[i].sNachname,
																			sVorname = List_Gaeste[i].sVorname
																		});
																	}
																}

																// Consumed guests are removed from the front so the
																// next unit starts with the next named adult. There
																// are two cases because RemoveRange throws when
																// asked to remove more items than remain.
																if (List_Gaeste.Count >= oBuchbaresZimmerNeu.iAnzahlErwachsene)
																{
																	List_Gaeste.RemoveRange(0, oBuchbaresZimmerNeu.iAnzahlErwachsene);
																}
																else
																{
																	List_Gaeste.RemoveRange(0, List_Gaeste.Count);
																}

																//Kinder
																for (int i = 0; i < oBuchbaresZimmerNeu.iAnzahlKinder; i++)
																{
																	if (List_Kinder.Count > i)
																	{
																		oBuchbaresZimmerNeu.List_Gaeste.Add(new global::IxneDex.BusinessLayer.IBE.V5.Gast()
																		{
																			enumAnrede = List_Kinder[i].enumAnrede,
																			Geburtsdatum = List_Kinder[i].Geburtsdatum,
																			iNummer = List_Kinder[i].iNummer,
																			sEmail = List_Kinder[i].sEmail,
																			sGeburtsdatum = List_Kinder[i].sGeburtsdatum,
																			sNachname = List_Kinder[i].sNachname,
																			sVorname = List_Kinder[i].sVorname
																		});
																	}
																	// Ages are taken by position within the unit. Only
																	// the first ten children of a unit get an age field;
																	// further children are counted without an age.
																	if (List_Kinderalter.Count > i)
																	{
																		switch (i)
																		{
																			case 0:
																				oBuchbaresZimmerNeu.iAlterKind1 = List_Kinderalter[i];
																				break;
																			case 1:
																				oBuchbaresZimmerNeu.iAlterKind2 = List_Kinderalter[i];
																				break;
																			case 2:
																				oBuchbaresZimmerNeu.iAlterKind3 = List_Kinderalter[i];
																				break;
																			case 3:
																				oBuchbaresZimmerNeu.iAlterKind4 = List_Kinderalter[i];
																				break;
																			case 4:
																				oBuchbaresZimmerNeu.iAlterKind5 = List_Kinderalter[i];
																				break;
																			case 5:
																				oBuchbaresZimmerNeu.iAlterKind6 = List_Kinderalter[i];
																				break;
																			case 6:
																				oBuchbaresZimmerNeu.iAlterKind7 = List_Kinderalter[i];
																				break;
																			case 7:
																				oBuchbaresZimmerNeu.iAlterKind8 = List_Kinderalter[i];
																				break;
																			case 8:
																				oBuchbaresZimmerNeu.iAlterKind9 = List_Kinderalter[i];
																				break;
																			case 9:
																				oBuchbaresZimmerNeu.iAlterKind10 = List_Kinderalter[i];
																				break;
																		}
																	}
																}

																// Ages and child records are consumed in step with
																// the unit's child count, so the next unit continues
																// with the following child.
																if (List_Kinderalter.Count >= oBuchbaresZimmerNeu.iAnzahlKinder)
																{
																	List_Kinderalter.RemoveRange(0, oBuchbaresZimmerNeu.iAnzahlKinder);
																}
																else
																{
																	List_Kinderalter.RemoveRange(0, List_Kinderalter.Count);
																}

																if (List_Kinder.Count >= oBuchbaresZimmerNeu.iAnzahlKinder)
																{
																	List_Kinder.RemoveRange(0, oBuchbaresZimmerNeu.iAnzahlKinder);
																}
																else
																{
																	List_Kinder.RemoveRange(0, List_Kinder.Count);
																}
															}

															// iNummer grows after each unit, so the divisor used
															// above shrinks by one per unit.
															oIBE.List_BuchbareZimmer.Add(oBuchbaresZimmerNeu);
															iNummer++;
														}
													}
												}
											}

											//Waehrung
											switch (sWaehrung.Trim().ToUpper())
											{
												// Only EUR, GBP, USD and CHF are recognised.
												// Anything else, including an empty code, is stored
												// as euro.
												case "EUR":
													oIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
													break;
												case "GBP":
													oIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund;
													break;
												case "USD":
													oIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar;
													break;
												case "CHF":
													oIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken;
													break;
												default:
													oIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
													break;
											}
										}

										//Status
										if (sStatus.ToUpper() == "BOOK")
										{
											// A new booking passes empty reservation number and
											// code to Insert_Buchung. Success writes statistics,
											// and failure mails support with this reservation's
											// XML.
											if (oZusammenfassungV5.Insert_Buchung(ref oIBE, "", "", false, false, true, false))
											{
												oFunctions.Write_StatistikV5(oIBE, "Kurzurlaub");
											}
											else
											{
												oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRes, "Fehler beim Speichern der Reservierung", "Kurzurlaub", "");
											}
										}
										else if (sStatus.ToUpper() == "MODIFY")
										{
											//alle Zimmer der Parentreservierung in Historie reinschieben, dann Storno buchen
											int zaehler = 0;
											// The first lookup uses counter 0. The number and code
											// of the record found are kept and passed to
											// Insert_Buchung for the replacement booking.
											var sParent = oIBE.sFremdsystemReservierungNr;
											var oRes = oFunctions.Get_ReservierungAltV5(sParent, oIBE.sHotelId, "", zaehler.ToString(), false, "", true);
											string sResNr = "";
											string sResCode = "";

											if (oRes.Id != Guid.Empty)
											{
												sResNr = oRes.sResNr;
												sResCode = oRes.sResCode;
											}
											// Earlier records are walked with a growing counter
											// until the lookup returns an empty Id. As many
											// records as there are new units are marked as edited,
											// with availability and statistics updated, and any
											// records beyond that are deleted.
											while (oRes.Id != Guid.Empty)
											{
												zaehler++;

												if (zaehler <= oIBE.List_BuchbareZimmer.Count)
												{
													oFunctions.Set_StatusReservierungBearbeitet(oRes.Id, sHotelId);
													oFunctions.Set_VerfuegbarkeitBuchungBearbeitet(oRes);
													oFunctions.Write_StatistikBearbeitetV5(oRes, "Kurzurlaub");
												}
												else
												{
													oStornierungV5.Delete_Reservierung(oRes, false, "Kurzurlaub", "");
												}

												oRes = oFunctions.Get_ReservierungAltV5(sParent, sHotelId, "", zaehler.ToString(), false, "", true);
											}

											// Unlike a new booking, this call passes the earlier
											// number and code and sets the last flag to true. On
											// failure it mails oIBE.sXml, which holds the same
											// single-reservation XML as sXmlRes.
											if (oZusammenfassungV5.Insert_Buchung(ref oIBE, sResNr, sResCode, false, false, true, true))
											{
												oFunctions.Write_StatistikV5(oIBE, "Kurzurlaub");
											}
											else
											{
												oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, oIBE.sXml, "Fehler beim Speichern der Reservierung", "Kurzurlaub", "");
											}
										}
										else if (sStatus.ToUpper() == "CANCEL")
										{
											// Here the counter argument is empty and every record
											// found is deleted. The loop ends only when the lookup
											// no longer returns a record with an Id, so each
											// delete must remove its record from what the lookup
											// returns.
											var sParent = oIBE.sFremdsystemReservierungNr;
											var oRes = oFunctions.Get_ReservierungAltV5(sParent, oIBE.sHotelId, "", "", false, "", true);

											if (oRes != null)
											{
												while (oRes.Id != Guid.Empty)
												{
													oStornierungV5.Delete_Reservierung(oRes, false, "Kurzurlaub", "");
													oRes = oFunctions.Get_ReservierungAltV5(sParent, sHotelId, "", "", false, "", true);
												}
											}
										}
									}
									else
									{
										// This mail is sent when the connection is active but
										// reservations are switched off. The same text is used for
										// an inactive connection and for a hotel id that fails the
										// check.
										oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRes, "Access denied for hotel " + sKurzurlaubHotelId, "Kurzurlaub", "");
									}
								}
								else
								{
									oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRes, "Access denied for hotel " + sKurzurlaubHotelId, "Kurzurlaub", "");
								}
							}
							else
							{
								oFunctions.Write_EmailFehlerConnectFuerSupport(sHotelId, sXmlRes, "Access denied for hotel " + sKurzurlaubHotelId, "Kurzurlaub", "");
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The try wraps the whole loop, so an exception in one reservation skips every
				// later reservation in the batch. At this point sHotelId is the id of the
				// reservation being processed, or the argument if parsing failed first.
				oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}
	}
}
