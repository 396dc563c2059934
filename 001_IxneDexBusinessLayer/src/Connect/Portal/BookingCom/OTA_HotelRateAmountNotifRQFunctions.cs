/*
 * Builds OTA_HotelRateAmountNotif rate messages from the hotel's stored category prices and meal
 * surcharges, and posts them as XML to the Booking endpoint, logging each request and response.
 * The public Send_PreiseKomplett walks each account whose reloaded record is active with prices
 * enabled. For every year from the current one through two years ahead and every mapped category,
 * it lets its overload fill one document with one message per day, then collapses runs of equal
 * days. Send_PreiseAenderung instead reads change rows from a DataTable and feeds each valid row
 * through AddPreise into one shared document. It then marks the rows as processed unless the
 * account's request failed. Each method catches its own exceptions, logs them and sends an error
 * mail instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Xml.Serialization;

using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;

namespace IxneDex.BusinessLayer.Connect.Portal.BookingCom
{
	/// <summary>
	/// Funktionen für Preise Booking Kommunikation
	/// </summary>
	public class OTA_HotelRateAmountNotifRQFunctions
	{
		public OTA_HotelRateAmountNotifRQFunctions()
		{
		}

		/// <summary>
		/// Kompletter Preisversand nach Booking
		/// </summary>
		/// <param name="sHotelId">Id des Hotels</param>
		public void Send_PreiseKomplett(string sHotelId)
		{
			// Functions_Temp is created before the try so the catch block can still use it for
			// logging and mail.
			Functions Functions_Temp = new Functions();

			try
			{
				Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingComFunctions BookingComFunctions_Temp = new BookingComFunctions();
				Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
				Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
				Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new Admin.Preise.PreiseFunctions();
				Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();

				// The account, category and meal lists are loaded before Check_HotelId, but they
				// are only used once that check passes.
				List<Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom> BookingComListe_Temp = BookingComFunctions_Temp.Get_BookingComListe(sHotelId);
				List<Admin.Konfiguration.Kategorie> KategorieListe_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
				List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> HpVpZuschlagDatenListe_Temp = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

				if (Functions_Temp.Check_HotelId(sHotelId))
				{
					for (int X = 0; X < BookingComListe_Temp.Count; X++)
					{
						// Each list entry is reloaded by its sHotelIdBooking. Only a non-null
						// record with both bAktiv and bPreise set is processed, and this reloaded
						// record supplies the mappings in L_R and the markup settings.
						Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom BookingCom_Temp = BookingComFunctions_Temp.Get_BookingCom(sHotelId, "Connect", BookingComListe_Temp[X].sHotelIdBooking);
						if (BookingCom_Temp != null && BookingCom_Temp.bAktiv && BookingCom_Temp.bPreise)
						{
							// Covers the current year and the next two. The current year starts
							// today and later years start on 1 January, so days before today are
							// never sent.
							for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
							{
								DateTime DateTime_Jahr = DateTime.Now;
								if (iJahr != DateTime.Now.Year)
								{
									DateTime_Jahr = new DateTime(iJahr, 1, 1);
								}
								// Category prices and meal prices are both requested per year, and
								// DateTime_Jahr.Year always equals iJahr here.
								Admin.Preise.Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", DateTime_Jahr.Year);
								Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", DateTime_Jahr.Year);

								for (int Y = 0; Y < KategorieListe_Temp.Count; Y++)
								{
									string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, KategorieListe_Temp[Y].Id, KategorieListe_Temp[Y].sMapping, "BOOKING", "KATEGORIE_ID", BookingCom_Temp.Id.ToString());
									// A category whose mapping lookup returns its own sMapping
									// counts as unmapped for this account and is skipped.
									if (sMappingKategorie != KategorieListe_Temp[Y].sMapping)
									{
										// One document is built per account, year and category, so
										// each request carries one category with all its meal
										// variants. sDatum is the UTC creation time in round-trip
										// ISO 8601 format.
										OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
										{
											sDatum = DateTime.UtcNow.ToString("o"),
											sTarget = "Production",
											sVersion = "3.000"
										};

										// iId is passed by ref so message ids keep counting across
										// the call without meals and every meal call that fills
										// the same document.
										int iId = 0;

										// Ohne Verpflegung
										Send_PreiseKomplett(ref Preise_Temp, ref iId, sMappingKategorie, KategorieListe_Temp[Y], Guid.Empty, "", BookingCom_Temp, Preisliste_Temp, Preisliste_Verpflegungen, DateTime_Jahr, iJahr, sHotelId);

										// Verpflegungen
										for (int Z = 0; Z < HpVpZuschlagDatenListe_Temp.Count; Z++)
										{
											// Meal variants go into the same document. The
											// overload adds nothing when L_R holds no mapping for
											// this category and meal.
											Send_PreiseKomplett(ref Preise_Temp, ref iId, sMappingKategorie, KategorieListe_Temp[Y], HpVpZuschlagDatenListe_Temp[Z].Id, HpVpZuschlagDatenListe_Temp[Z].sMapping, BookingCom_Temp, Preisliste_Temp, Preisliste_Verpflegungen, DateTime_Jahr, iJahr, sHotelId);
										}

										// No request is sent when no variant produced a message,
										// for example when every mapping was missing.
										if (Preise_Temp.List_RateAmountMessage.Count > 0)
										{
											NameValueCollection Additional_Header_Parameter = new NameValueCollection();
											Additional_Header_Parameter.Add("Accept-Version", "1.1");

											XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
											// The serialized XML is logged before sending and the
											// response afterwards, so a failed send still leaves
											// the request in the log.
											string sRequestString = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp);
											Functions_Temp.Write_ProtokollWebservice("Connect", sRequestString, "OTA_HotelRateAmountNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelRateAmountNotif Request", sHotelId, "Booking");
											string sResponseString = Functions_Temp.Send_Request("https://supply-xml.booking.com/hotels/ota/OTA_HotelRateAmountNotif", sRequestString, "BOOKING_USERNAME", "BOOKING_PASSWORD", "application/xml", false, Additional_Header_Parameter);
											Functions_Temp.Write_ProtokollWebservice("Connect", sResponseString, "OTA_HotelRateAmountNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelRateAmountNotif Response", sHotelId, "Booking");

											// A blank response raises no mail. Otherwise a
											// response that lacks SUCCESS or contains ERROR,
											// compared in upper case, sends request and response
											// to support.
											if (!string.IsNullOrWhiteSpace(sResponseString))
											{
												if (!sResponseString.ToUpper().Contains("SUCCESS") || sResponseString.ToUpper().Contains("ERROR"))
												{
													Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestString, sResponseString, "Booking");
												}
											}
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
				// Any exception here ends the remaining accounts, years and categories of this
				// run. It is logged and mailed, not rethrown.
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}

		/// <summary>
		/// Kompletter Preisversand nach Booking
		/// </summary>
		/// <param name="sHotelId">Id des Hotels</param>
		public void Send_PreiseKomplett(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, ref int iId, string sMappingKategorie, Admin.Konfiguration.Kategorie Kategorie_Temp, Guid VerpflegungId, string sVerpflegungMapping, Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom BookingCom_Temp, Admin.Preise.Preisliste Preisliste_Temp, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen, DateTime DateTime_Start, int iJahr, string sHotelId)
		{
			Functions Functions_Temp = new Functions();

			try
			{
				// Messages are collected locally and merged into Preise_Temp only at the end, so
				// an exception while building leaves the caller's document unchanged.
				List<OTA_HotelRateAmountNotifRQ.RateAmountMessage> rateAmountMessages = new List<OTA_HotelRateAmountNotifRQ.RateAmountMessage>();

				// The rate mapping is chosen by category id and meal id; Guid.Empty selects the
				// variant without meals. A missing mapping returns without adding anything.
				Admin.Schnittstellen.Mapping Mapping_Temp = BookingCom_Temp.L_R.FirstOrDefault(x => x.RId == Kategorie_Temp.Id && x.VId == VerpflegungId);
				if (Mapping_Temp == null)
					return;
				
				string sMappingRate = Mapping_Temp.sMapSys;
				// A blank rate mapping, or one equal to the category's sMapping followed by the
				// meal's sMapping, counts as unmapped and produces nothing.
				if (sMappingRate != Kategorie_Temp.sMapping + sVerpflegungMapping && !string.IsNullOrWhiteSpace(sMappingRate))
				{
					// Prices come from the year's list entry for this category. Without that entry
					// or its person list L_P, nothing is produced.
					Admin.Preise.Preise Preise_Kategorie = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

					if (Preise_Kategorie != null && Preise_Kategorie.L_P != null)
					{
						bool bRateAccessPreisDetailSingleRoomOccupancy = true;
						int iMin = Kategorie_Temp.iMin;
						int iMax = Kategorie_Temp.iMax;

						// With MaximaleBelegung iMin is raised to iMax, so only the maximum
						// occupancy is sent and amounts carry no occupancy attribute. Example:
						// iMin 1 and iMax 3 give occupancies 1, 2 and 3 per occupancy, but only 3
						// in maximum mode.
						if (BookingCom_Temp.enumPreisartBooking == Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom.EnumPreisartBooking.MaximaleBelegung)
						{
							iMin = Kategorie_Temp.iMax;
							bRateAccessPreisDetailSingleRoomOccupancy = false;
						}

						if (VerpflegungId == Guid.Empty)
						{
							// Builds one message per day from the start date to 31 December of
							// iJahr. Each message has start and end set to that day; the merge
							// step below widens them.
							for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
							{
								OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
								OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
								{
									sId = iId.ToString(),
									StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
									{
										sRateMapping = sMappingRate,
										sKategorieMapping = sMappingKategorie,
										sStart = Functions_Temp.Get_XmlDatum(DateTime_Temp),
										sEnde = Functions_Temp.Get_XmlDatum(DateTime_Temp)
									}
								};
								
								for (int iBelegung = iMin; iBelegung <= iMax; iBelegung++)
								{
									// Preise
									Admin.Preise.Person Person_Temp = null;

									// For ProZimmer categories the room price is stored under iAnz
									// -1, and that same price is repeated for every occupancy in
									// the range. Otherwise the entry whose iAnz equals the
									// occupancy is used.
									if (Preise_Kategorie.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer)
									{
										Person_Temp = Preise_Kategorie.L_P.FirstOrDefault(o => o.iAnz == -1);
									}
									else
									{
										Person_Temp = Preise_Kategorie.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
									}
									
									if (Person_Temp != null && Person_Temp.L_PD != null)
									{
										// A day without a stored price, or with a price of zero or
										// less, adds no amount for that occupancy.
										Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
										if (PreisDatum_Temp != null)
										{
											double dPreis = PreisDatum_Temp.dPreis;

											if (dPreis > 0)
											{
												// Markup: Betrag adds dAufpreis as a fixed amount,
												// and any other enumPreisart adds it as a
												// percentage. Example: price 80 with dAufpreis 10
												// gives 90 as Betrag, or 80 + 0.8 × 10 = 88 as a
												// percentage.
												if (BookingCom_Temp.dAufpreis > 0)
												{
													if (BookingCom_Temp.enumPreisart == EnumPreisart.Betrag)
													{
														dPreis = dPreis + BookingCom_Temp.dAufpreis;
													}
													else
													{
														dPreis = dPreis + ((dPreis / 100) * BookingCom_Temp.dAufpreis);
													}
												}

												// Amounts are sent as whole minor units with two
												// decimal places, so 88 becomes "8800".
												// Convert.ToInt32 rounds to the nearest integer,
												// with ties going to the even one.
												OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
												{
													sBetrag = Convert.ToInt32(dPreis * 100).ToString(),
													sDezimalstellen = "2"
												};

												if (bRateAccessPreisDetailSingleRoomOccupancy)
												{
													BaseByGuestAmt_Temp.sBelegung = iBelegung.ToString();
												}

												Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
											}
										}
									}
								}

								// The Rate is added even when it holds no amounts, so every day
								// yields a message, and iId advances once per day.
								RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
								rateAmountMessages.Add(RateAmountMessage_Temp);

								iId++;
							}
						}
						else if (Preisliste_Verpflegungen != null && Preisliste_Verpflegungen.L_P != null)
						{
							// The meal variant needs both the meal price entry for this meal id
							// and its day list. Otherwise no message is produced for this variant.
							Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegungen = Preisliste_Verpflegungen.L_P.FirstOrDefault(o => o.VId == VerpflegungId);

							if (Preise_Verpflegungen != null && Preise_Verpflegungen.L_PD != null)
							{
								for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= new DateTime(iJahr, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
								{
									OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
									OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
									{
										sId = iId.ToString(),
										StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
										{
											sRateMapping = sMappingRate,
											sKategorieMapping = sMappingKategorie,
											sStart = Functions_Temp.Get_XmlDatum(DateTime_Temp),
											sEnde = Functions_Temp.Get_XmlDatum(DateTime_Temp)
										}
									};
									
									for (int iBelegung = iMin; iBelegung <= iMax; iBelegung++)
									{
										// Preise
										Admin.Preise.Person Person_Temp = null;

										if (Preise_Kategorie.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer)
										{
											Person_Temp = Preise_Kategorie.L_P.FirstOrDefault(o => o.iAnz == -1);
										}
										else
										{
											Person_Temp = Preise_Kategorie.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
										}

										if (Person_Temp != null && Person_Temp.L_PD != null)
										{
											Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
											// The room price and the meal price must both exist
											// for the day, or that occupancy gets no amount.
											Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatumVerpflegung_Temp = Preise_Verpflegungen.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

											if (PreisDatum_Temp != null && PreisDatumVerpflegung_Temp != null)
											{
												double dPreis = PreisDatum_Temp.dPreis;
												// The meal price counts once per person, for iMax
												// persons or for the occupancy in per-occupancy
												// mode. Example: room 80, meal 15 and occupancy 2
												// give 80 + 30 = 110. A 10 percent markup then
												// applies to the whole 110, giving 121 and "12100".
												double dPreisVerpflegung = PreisDatumVerpflegung_Temp.dPreis * Kategorie_Temp.iMax;
												if (bRateAccessPreisDetailSingleRoomOccupancy)
												{
													dPreisVerpflegung = PreisDatumVerpflegung_Temp.dPreis * iBelegung;
												}

												// A non-positive room price skips the amount even
												// when a meal price exists for that day.
												if (dPreis > 0)
												{
													dPreis = dPreis + dPreisVerpflegung;

													if (BookingCom_Temp.dAufpreis > 0)
													{
														if (BookingCom_Temp.enumPreisart == EnumPreisart.Betrag)
														{
															dPreis = dPreis + BookingCom_Temp.dAufpreis;
														}
														else
														{
															dPreis = dPreis + ((dPreis / 100) * BookingCom_Temp.dAufpreis);
														}
													}

													OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
													{
														sBetrag = Convert.ToInt32(dPreis * 100).ToString(),
														sDezimalstellen = "2"
													};

													if (bRateAccessPreisDetailSingleRoomOccupancy)
													{
														BaseByGuestAmt_Temp.sBelegung = iBelegung.ToString();
													}

													Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
												}
											}
										}
									}

									// As in the branch without meals, every day yields a message,
									// even one with no amounts.
									RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
									rateAmountMessages.Add(RateAmountMessage_Temp);

									iId++;
								}
							}
						}
						
						// Entfernen der unnötigen RateAmountMessage's
						for (var i = 0; i < rateAmountMessages.Count; i++)
						{
							// The first day is always kept. Each later day is compared with the
							// last kept message. When every amount of the later day finds an
							// amount with the same sBelegung and sBetrag there, only the kept
							// message's end date moves to that day. Example: daily amounts 8800,
							// 8800, 9000 give two messages, the first spanning days one and two.
							if (i == 0)
							{
								Preise_Temp.List_RateAmountMessage.Add(rateAmountMessages[i]);
							}
							else
							{
								// Only the first Rate of each message is compared; each message
								// built above holds exactly one Rate.
								if (rateAmountMessages[i].List_Rate != null && rateAmountMessages[i].List_Rate.Count > 0
									&& Preise_Temp.List_RateAmountMessage[Preise_Temp.List_RateAmountMessage.Count - 1].List_Rate != null && Preise_Temp.List_RateAmountMessage[Preise_Temp.List_RateAmountMessage.Count - 1].List_Rate.Count > 0
									&& rateAmountMessages[i].List_Rate[0].List_BaseByGuestAmt != null && Preise_Temp.List_RateAmountMessage[Preise_Temp.List_RateAmountMessage.Count - 1].List_Rate[0].List_BaseByGuestAmt != null)
								{
									bool bGleich = true;
									for (var j = 0; j < rateAmountMessages[i].List_Rate[0].List_BaseByGuestAmt.Count; j++)
									{
										// Amounts are paired by sBelegung. In maximum-occupancy
										// mode it is unset on both sides, so the single amounts
										// are paired with each other directly.
										OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = Preise_Temp.List_RateAmountMessage[Preise_Temp.List_RateAmountMessage.Count - 1].List_Rate[0].List_BaseByGuestAmt.FirstOrDefault(x => x.sBelegung == rateAmountMessages[i].List_Rate[0].List_BaseByGuestAmt[j].sBelegung);
										if (BaseByGuestAmt_Temp != null)
										{
											if (BaseByGuestAmt_Temp.sBetrag != rateAmountMessages[i].List_Rate[0].List_BaseByGuestAmt[j].sBetrag)
											{
												bGleich = false;
											}
										}
										else
										{
											bGleich = false;
										}
									}

									// The sId of a merged day is dropped, so the sId values left
									// in the document can skip numbers.
									if (bGleich)
									{
										Preise_Temp.List_RateAmountMessage[Preise_Temp.List_RateAmountMessage.Count - 1].StatusApplicationControl.sEnde = rateAmountMessages[i].StatusApplicationControl.sEnde;
									}
									else
									{
										Preise_Temp.List_RateAmountMessage.Add(rateAmountMessages[i]);
									}
								}
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				// An exception stops only this category and meal variant; the caller goes on with
				// the next one.
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}

		/// <summary>
		/// Preisversand Änderungen nach Booking
		/// </summary>
		/// <param name="sHotelId">Id des Hotels</param>
		public void Send_PreiseAenderung(System.Data.DataTable DataTable_Temp, string sHotelId)
		{
			Functions Functions_Temp = new Functions();

			try
			{
				// The first list gets each row's NUMMER once per processed account. The second
				// gets the numbers of accounts whose request failed with a code that is not
				// tolerated.
				List<int> iListeAenderungen_Temp = new List<int>();
				List<int> iListeAenderungenFehlgeschlagen_Temp = new List<int>();

				Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingComFunctions BookingComFunctions_Temp = new BookingComFunctions();
				Admin.Konfiguration.KategorieFunctions KategorieFunctions_Temp = new Admin.Konfiguration.KategorieFunctions();
				Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions();
				Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();

				List<Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom> BookingComListe_Temp = BookingComFunctions_Temp.Get_BookingComListe(sHotelId);
				List<Admin.Konfiguration.Kategorie> KategorieListe_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId);
				List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> HpVpZuschlagDatenListe_Temp = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

				// One document serves the whole call, and iId counts across all rows and accounts.
				OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
				{
					sDatum = DateTime.UtcNow.ToString("o"),
					sTarget = "Production",
					sVersion = "3.000"
				};

				int iId = 0;
				// iYear holds the year of the meal price list currently loaded, so that list is
				// fetched again only when a row falls in another year.
				int iYear = 0;

				if (Functions_Temp.Check_HotelId(sHotelId))
				{
					for (int X = 0; X < BookingComListe_Temp.Count; X++)
					{
						Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom BookingCom_Temp = BookingComFunctions_Temp.Get_BookingCom(sHotelId, "Connect", BookingComListe_Temp[X].sHotelIdBooking);
						if (BookingCom_Temp != null && BookingCom_Temp.bAktiv && BookingCom_Temp.bPreise)
						{
							List<int> iListeAenderungenDurchlauf_Temp = new List<int>();
							// Starts as an empty list. Because iYear starts at 0, the first valid
							// row with meal options always loads the real list.
							Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();

							for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
							{
								// NUMMER is recorded before any filtering, so rows skipped below
								// for BOOKING, category, date or occupancy still count as
								// processed.
								iListeAenderungen_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
								iListeAenderungenDurchlauf_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

								// Rows with BOOKING set add no prices.
								if (!Convert.ToBoolean(DataTable_Temp.Rows[i]["BOOKING"]))
								{
									// KATEGORIE_ID is matched against the hotel's categories, and
									// rows with an unknown id are skipped.
									Admin.Konfiguration.Kategorie Kategorie_Temp = KategorieListe_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
									if (Kategorie_Temp != null)
									{
										string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "BOOKING", "KATEGORIE_ID", BookingCom_Temp.Id.ToString());
										// As in the full send, a category whose mapping lookup
										// returns its own sMapping is skipped for this account.
										if (sMappingKategorie != Kategorie_Temp.sMapping)
										{
											int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
											// TAG is the day of the year counted from 1: TAG 1
											// gives 1 January of JAHR and TAG 32 gives 1 February.
											DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
											// WERT_NEU is read as a string and converted through
											// Get_Decimal before becoming a double.
											double dPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));
											int iBelegung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));

											// Rows for past days send nothing.
											if (DateTime_Datum.Date >= DateTime.Now.Date)
											{
												// A price of zero or less is replaced by 999 before
												// sending.
												if (dPreis <= 0)
												{
													dPreis = 999;
												}

												// Rows with occupancy 0 are skipped.
												if (iBelegung != 0)
												{
													bool bBelegungGueltig = true;
													// In maximum mode a ProPerson row must carry exactly
													// iMax and a ProZimmer row -1. Otherwise ProZimmer
													// rows must carry -1 and ProPerson rows an occupancy
													// from iMin to iMax. Example: iMin 1 and iMax 3
													// accept 1 to 3 in per-occupancy mode but only 3 in
													// maximum mode.
													if (BookingCom_Temp.enumPreisartBooking == Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom.EnumPreisartBooking.MaximaleBelegung)
													{
														if ((iBelegung != Kategorie_Temp.iMax && Kategorie_Temp.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson) || (iBelegung != -1 && Kategorie_Temp.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer))
														{
															bBelegungGueltig = false;
														}
													}
													else if ((iBelegung != -1 && Kategorie_Temp.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProZimmer) || ((iBelegung < Kategorie_Temp.iMin || iBelegung > Kategorie_Temp.iMax) && Kategorie_Temp.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson))
													{
														bBelegungGueltig = false;
													}

													// Daten zusammenstellen und verarbeiten
													if (bBelegungGueltig)
													{
														// Preise ohne Verpflegung
														AddPreise(ref Preise_Temp, ref iId, Kategorie_Temp, sMappingKategorie, DateTime_Datum, dPreis, iBelegung, BookingCom_Temp, null, Guid.Empty, "", sHotelId);

														// Meal variants are added for the same day and price
														// only when the meal list exists; each variant is
														// checked in AddPreise against its own mapping.
														if (HpVpZuschlagDatenListe_Temp != null)
														{
															if (DateTime_Datum.Year != iYear)
															{
																iYear = DateTime_Datum.Year;
																Preisliste_Verpflegungen = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", iYear);
															}

															// Preise mit Verpflegung
															for (int j = 0; j < HpVpZuschlagDatenListe_Temp.Count; j++)
															{
																AddPreise(ref Preise_Temp, ref iId, Kategorie_Temp, sMappingKategorie, DateTime_Datum, dPreis, iBelegung, BookingCom_Temp, Preisliste_Verpflegungen, HpVpZuschlagDatenListe_Temp[j].Id, HpVpZuschlagDatenListe_Temp[j].sMapping, sHotelId);
															}
														}
													}
												}
											}
										}
									}
								}
							}

							// One request per processed account, sent once all rows have been
							// applied.
							if (Preise_Temp.List_RateAmountMessage.Count > 0)
							{
								NameValueCollection Additional_Header_Parameter = new NameValueCollection();
								Additional_Header_Parameter.Add("Accept-Version", "1.1");

								XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
								string sRequestString = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp);
								Functions_Temp.Write_ProtokollWebservice("Connect", sRequestString, "OTA_HotelRateAmountNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelRateAmountNotif Request", sHotelId, "Booking");
								string sResponseString = Functions_Temp.Send_Request("https://supply-xml.booking.com/hotels/ota/OTA_HotelRateAmountNotif", sRequestString, "BOOKING_USERNAME", "BOOKING_PASSWORD", "application/xml", false, Additional_Header_Parameter);
								Functions_Temp.Write_ProtokollWebservice("Connect", sResponseString, "OTA_HotelRateAmountNotifRQ", "https://supply-xml.booking.com/hotels/ota/OTA_HotelRateAmountNotif Response", sHotelId, "Booking");

								// Only ERROR marks a failure here; SUCCESS is not checked, and the
								// comparison is done in upper case.
								if (sResponseString.ToUpper().Contains("ERROR"))
								{
									bool bBrgeGruenInOrdnung = false;

									// These listed error codes are tolerated. The support mail is
									// still sent, but the rows stay counted as processed. Any
									// other ERROR response puts this account's numbers on the
									// failed list.
									if (sResponseString.ToUpper().Contains("RATE_DOES_NOT_BELONG_TO_HOTEL"))
									{
										bBrgeGruenInOrdnung = true;
									}
									else if (sResponseString.ToUpper().Contains("HOTEL_NOT_ALLOWED_FOR_CONNECTION_TYPE"))
									{
										bBrgeGruenInOrdnung = true;
									}
									else if (sResponseString.ToUpper().Contains("HOTEL_ACCESS_DENIED"))
									{
										bBrgeGruenInOrdnung = true;
									}
									else if (sResponseString.ToUpper().Contains("OCCUPANCY_NOT_VALID"))
									{
										bBrgeGruenInOrdnung = true;
									}
									else if (sResponseString.ToUpper().Contains("RATE_EDITABLE_ONLY_ON_EXTRANET"))
									{
										bBrgeGruenInOrdnung = true;
									}
									else if (sResponseString.ToUpper().Contains("OBP_PRICING_PASSED_FOR_RLO_RATE"))
									{
										bBrgeGruenInOrdnung = true;
									}

									if (!bBrgeGruenInOrdnung)
									{
										iListeAenderungenFehlgeschlagen_Temp.AddRange(iListeAenderungenDurchlauf_Temp);
									}

									Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestString, sResponseString, "Booking");
								}
							}
						}
					}
				}

				// Schreiben der AenderungenSchnittstelle-Einträge
				if (iListeAenderungenFehlgeschlagen_Temp.Count > 0)
				{
					// Each failed number removes one matching entry from the processed list.
					for (int i = 0; i < iListeAenderungenFehlgeschlagen_Temp.Count; i++)
					{
						iListeAenderungen_Temp.Remove(iListeAenderungenFehlgeschlagen_Temp[i]);
					}
				}

				// When no number remains, Update_AenderungenSchnittstelle is called once with 0
				// for the whole table; otherwise it is called once per remaining number.
				if (iListeAenderungen_Temp.Count == 0)
				{
					Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", 0);
				}
				else
				{
					for (int i = 0; i < iListeAenderungen_Temp.Count; i++)
					{
						Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "BOOKING", iListeAenderungen_Temp[i]);
					}
				}
			}
			catch (Exception ex)
			{
				// An exception skips the update step entirely, so no row is written for this call.
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}

		/// <summary>
		/// Fügt Preise hinzu
		/// </summary>
		/// <param name="sHotelId">Id des Hotels</param>
		private void AddPreise(ref OTA_HotelRateAmountNotifRQ.Preise Preise_Temp, ref int iId, Admin.Konfiguration.Kategorie Kategorie_Temp, string sKategorieMapping, DateTime DateTime_Datum, double dPreis, int iBelegung, Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom BookingCom_Temp, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegungen, Guid VerpflegungId, string sVerpflegungMapping, string sHotelId)
		{
			Functions Functions_Temp = new Functions();

			try
			{
				// Uses the same mapping rule as the full send: the rate is chosen by category and
				// meal id, and a missing mapping returns at once.
				Admin.Schnittstellen.Mapping Mapping_Temp = BookingCom_Temp.L_R.FirstOrDefault(x => x.RId == Kategorie_Temp.Id && x.VId == VerpflegungId);
				if (Mapping_Temp == null)
					return;

				string sMappingRate = Mapping_Temp.sMapSys;

				// The date is formatted once. It serves as both start and end and as the key for
				// finding an existing message for that day.
				string sDatum = Functions_Temp.Get_XmlDatum(DateTime_Datum);
				if (sMappingRate != Kategorie_Temp.sMapping + sVerpflegungMapping && !string.IsNullOrWhiteSpace(sMappingRate))
				{
					// The branch without meals needs all three conditions: a null price list,
					// Guid.Empty and a blank meal mapping. Send_PreiseAenderung passes exactly
					// these for the base price.
					if (Preisliste_Verpflegungen == null && VerpflegungId == Guid.Empty && string.IsNullOrWhiteSpace(sVerpflegungMapping))
					{
						// Preise ohne Verpflegung
						if (BookingCom_Temp.dAufpreis > 0 && dPreis > 0)
						{
							// The markup follows the same Betrag-or-percentage rule as the full
							// send, applied only to a positive price.
							if (BookingCom_Temp.enumPreisart == EnumPreisart.Betrag)
							{
								dPreis = dPreis + BookingCom_Temp.dAufpreis;
							}
							else
							{
								dPreis = dPreis + ((dPreis / 100) * BookingCom_Temp.dAufpreis);
							}
						}

						// A message for the same rate mapping, category mapping and single day is
						// reused, so several rows for one day become amounts of one message.
						OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp.List_RateAmountMessage.FirstOrDefault(x => x.StatusApplicationControl.sRateMapping == sMappingRate && x.StatusApplicationControl.sKategorieMapping == sKategorieMapping && x.StatusApplicationControl.sStart == sDatum && x.StatusApplicationControl.sEnde == sDatum);
						if (RateAmountMessage_Temp == null)
						{
							// RateAmountMessage hinzufügen
							OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
							RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
							{
								sId = iId.ToString(),
								StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
								{
									sRateMapping = sMappingRate,
									sKategorieMapping = sKategorieMapping,
									sStart = sDatum,
									sEnde = sDatum
								}
							};
							RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
							Preise_Temp.List_RateAmountMessage.Add(RateAmountMessage_Temp);
							iId++;
						}

						// An amount already present for the occupancy is kept. A later row for the
						// same occupancy and day adds nothing.
						OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = RateAmountMessage_Temp.List_Rate[0].List_BaseByGuestAmt.FirstOrDefault(x => x.sBelegung == iBelegung.ToString());
						if (BaseByGuestAmt_Temp == null)
						{
							// BaseByGuestAmt hinzufügen
							BaseByGuestAmt_Temp = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
							{
								sBetrag = Convert.ToInt32(dPreis * 100).ToString(),
								sDezimalstellen = "2"
							};

							// sBelegung is set only for ProPerson categories in PreiseProBelegung
							// mode; otherwise the amount carries no occupancy.
							if (Kategorie_Temp.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson && BookingCom_Temp.enumPreisartBooking == Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom.EnumPreisartBooking.PreiseProBelegung)
							{
								BaseByGuestAmt_Temp.sBelegung = iBelegung.ToString();
							}

							RateAmountMessage_Temp.List_Rate[0].List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
						}
					}
					else if (Preisliste_Verpflegungen != null && Preisliste_Verpflegungen.L_P != null)
					{
						// The meal variant needs the meal's price entry and a price for that exact
						// day; otherwise this call adds nothing.
						Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegungen = Preisliste_Verpflegungen.L_P.FirstOrDefault(o => o.VId == VerpflegungId);

						if (Preise_Verpflegungen != null && Preise_Verpflegungen.L_PD != null)
						{
							Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatumVerpflegung_Temp = Preise_Verpflegungen.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);

							if (PreisDatumVerpflegung_Temp != null)
							{
								double dPreisVerpflegung = dPreis;
								// Verpflegungspreis
								if (BookingCom_Temp.enumPreisartBooking == Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom.EnumPreisartBooking.PreiseProBelegung)
								{
									// Example: price 80, meal 15 and occupancy 2 in
									// PreiseProBelegung give 110. In other modes the meal price is
									// multiplied by iMax instead, so iMax 3 gives 125.
									dPreisVerpflegung = dPreis + (PreisDatumVerpflegung_Temp.dPreis * iBelegung);
								}
								else
								{
									dPreisVerpflegung = dPreis + (PreisDatumVerpflegung_Temp.dPreis * Kategorie_Temp.iMax);
								}

								// The condition tests the base price, but the markup is computed
								// on the sum that includes the meals.
								if (BookingCom_Temp.dAufpreis > 0 && dPreis > 0)
								{
									if (BookingCom_Temp.enumPreisart == EnumPreisart.Betrag)
									{
										dPreisVerpflegung = dPreisVerpflegung + BookingCom_Temp.dAufpreis;
									}
									else
									{
										dPreisVerpflegung = dPreisVerpflegung + ((dPreisVerpflegung / 100) * BookingCom_Temp.dAufpreis);
									}
								}

								// Reuses an existing message for the same rate, category and day,
								// exactly as in the branch without meals.
								OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp.List_RateAmountMessage.FirstOrDefault(x => x.StatusApplicationControl.sRateMapping == sMappingRate && x.StatusApplicationControl.sKategorieMapping == sKategorieMapping && x.StatusApplicationControl.sStart == sDatum && x.StatusApplicationControl.sEnde == sDatum);
								if (RateAmountMessage_Temp == null)
								{
									// RateAmountMessage hinzufügen
									OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate();
									RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage()
									{
										sId = iId.ToString(),
										StatusApplicationControl = new OTA_HotelRateAmountNotifRQ.StatusApplicationControl()
										{
											sRateMapping = sMappingRate,
											sKategorieMapping = sKategorieMapping,
											sStart = sDatum,
											sEnde = sDatum
										}
									};
									RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
									Preise_Temp.List_RateAmountMessage.Add(RateAmountMessage_Temp);
									iId++;
								}

								OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = RateAmountMessage_Temp.List_Rate[0].List_BaseByGuestAmt.FirstOrDefault(x => x.sBelegung == iBelegung.ToString());
								if (BaseByGuestAmt_Temp == null)
								{
									// BaseByGuestAmt hinzufügen
									BaseByGuestAmt_Temp = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
									{
										sBetrag = Convert.ToInt32(dPreisVerpflegung * 100).ToString(),
										sDezimalstellen = "2"
									};

									if (Kategorie_Temp.enumPreisArt == Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson && BookingCom_Temp.enumPreisartBooking == Admin.Schnittstellen.EmpfangendeSysteme.Portal.BookingCom.EnumPreisartBooking.PreiseProBelegung)
									{
										BaseByGuestAmt_Temp.sBelegung = iBelegung.ToString();
									}

									RateAmountMessage_Temp.List_Rate[0].List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Changes already made to Preise_Temp stay after an exception, since AddPreise
				// edits the caller's document directly.
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}
	}
}
