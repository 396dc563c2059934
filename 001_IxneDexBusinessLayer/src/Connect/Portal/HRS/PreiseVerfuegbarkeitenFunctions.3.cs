using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.WebReferences.WebService_HRS;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using static IxneDex.BusinessLayer.Admin.Rabatte.HotDeal;
using Hrs = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.HRS;

/******************************************************************************/
/*  
/*  CLASS PREISEVERFUEGBARKEITENFUNCTIONS
/*  
/*  Liste mit Funktionen für Verfügbarkeiten und Preisen
/*  
/******************************************************************************/

namespace IxneDex.BusinessLayer.Connect.Portal.HRS
{
    using Preise = global::IxneDex.BusinessLayer.Admin.Preise.Preise;
    using PreisDatum = global::IxneDex.BusinessLayer.Admin.Preise.PreisDatum;
    public partial class PreiseVerfuegbarkeitenFunctions
    {
		#region *** Verfügbarkeitenänderung senden an HRS ***

		/// <summary>
		/// Änderungen versenden an HRS
		/// </summary>
		public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, System.String sHotelId)
        {
			List<KontingentDaten> List_Kontingente;
			int iIndex;
			Functions Functions_Temp = new Functions();
			HRSHSVRateSaveRequestFunctions HRSHSVRateSaveRequestFunctions_Temp = new HRSHSVRateSaveRequestFunctions();
			HRSHSVCategoryAvailabilitySaveRequestFunctions HRSHSVCategoryAvailabilitySaveRequestFunctions_Temp = new HRSHSVCategoryAvailabilitySaveRequestFunctions();
			HRSHSVGroupsRequestFunctions HRSHSVGroupsRequestFunctions_Temp = new HRSHSVGroupsRequestFunctions();

			try
            {
				HRSFunctions HRSFunctions_Temp = new HRSFunctions();
				KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
				AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
				MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
				PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
				HotDealFunctions HotDealFunctions_Temp = new HotDealFunctions();
				BuchungsgarantieFunctions BuchungsgarantieFunctions_Temp = new BuchungsgarantieFunctions();
				KontingentDatenFunctions KontingentDatenFunctions_Temp = new KontingentDatenFunctions();
				KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new KontingentVerfuegbarkeitFunctions();
				HpVpZuschlagDatenFunctions HpVpZuschlagFunctions_Temp = new HpVpZuschlagDatenFunctions();
				HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new HpVpZuschlagPreiseFunctions();

				Hrs HrsManager_Temp = HRSFunctions_Temp.Get_HRS(sHotelId, "Connect");

				List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
				List<Stornofrist> List_Stornofristen = Get_StornofristListe(sHotelId);
				
				Admin.Preise.Preisliste Preisliste_1 = new Admin.Preise.Preisliste();
				Anreisetage Anreisetage_0 = new Anreisetage();
				Anreisetage Anreisetage_1 = new Anreisetage();
				Anreisetage Anreisetage_2 = new Anreisetage();
				Mindestaufenthalt Mindestaufenthalt_1 = new Mindestaufenthalt();
				List<Buchungsgarantie> List_Garantie = new List<Buchungsgarantie>();
				List_Garantie.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.Year, sHotelId, "Connect"));
				List_Garantie.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.AddYears(1).Year, sHotelId, "Connect"));
				List_Garantie.Add(BuchungsgarantieFunctions_Temp.Get_Buchungsgarantie(DateTime.Now.AddYears(2).Year, sHotelId, "Connect"));
				List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
				List_Kontingente = List_Kontingente.FindAll(x => Convert.ToDateTime(x.sVerfallsdatum).Date < DateTime.Now.Date);
				List<HpVpZuschlagDaten> List_Zuschlaege = HpVpZuschlagFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
				Admin.Zusatzoptionen.HpVpZuschlag.Preisliste PreislisteZuschlag_1 = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();
				bool bHlV4Aktiv = Functions_Temp.Check_HotlineV4Aktiv(sHotelId);
				
				if (Functions_Temp.Check_HotelId(sHotelId) == true && HrsManager_Temp.bAktiv == true)
				{
					//Login durchführen
					HRSHSVLoginRequestFunctions HRSHSVLoginRequestFunctions_Temp = new HRSHSVLoginRequestFunctions();
					HRSHSVLogoutRequestFunctions HRSHSVLogoutRequestFunctions_Temp = new HRSHSVLogoutRequestFunctions();
					
					string sLoginMessage = "";
					string sLoginToken = HRSHSVLoginRequestFunctions_Temp.Login(ref sLoginMessage, HrsManager_Temp.sHotelIdHrs, sHotelId);
					// An empty token means the login failed. Only the channel-manager rejection
					// updates the pending rows. Every other failure leaves them as they are and
					// only writes a log entry.
					if (sLoginToken == "")
					{
						//Wenn das Hotel im Channel-Manager nicht gesetzt ist, Bearbeitung beenden
						if (sLoginMessage.ToUpper().Contains("THE GIVEN HOTEL IS NOT ACTIVATED DUE TO GIVEN CHANNEL MANAGER"))
						{
							// The rows are updated with flag 0 before returning, so a hotel the
							// portal rejects for this channel manager does not stop the run on the
							// same rows with only a log entry.
							Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
						}

						Functions_Temp.Write_SchnittstelleAblaufProtokoll("Fehler beim Login (keine Session von Hrs erhalten) ", "ConnectHrs");
						return;
					}
				
					//Raten
					HRSHSVGroupsRequestFunctions_Temp.Check_Raten(sHotelId, HrsManager_Temp.enumHoteltyp, sLoginToken);
						
					//Daten ermitteln und Request füllen
					Guid GuidTowerId_1 = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "single", "HRS", "KATEGORIE_ID", HrsManager_Temp.Id.ToString(), "");
					Guid GuidTowerId_2 = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "double", "HRS", "KATEGORIE_ID", HrsManager_Temp.Id.ToString(), "");
					Guid GuidTowerId_3 = Functions_Temp.Get_EinstellungIdZumMapping(sHotelId, "extraBed1", "HRS", "KATEGORIE_ID", HrsManager_Temp.Id.ToString(), "");
					// Only hot deals tied to the single or double category ids are loaded,
					// matching the mappings that build hot deal requests.
					HotDealListe HotDealListe_Temp = HotDealFunctions_Temp.Get_HotDealListeHrs(sHotelId, GuidTowerId_1, GuidTowerId_2);
					int iJahrAlt = 0;
					List<HRSHSVRateSaveRequest> List_HrsRequests = new List<HRSHSVRateSaveRequest>();
					List<HRSHSVRateSaveRequest> List_TradeshowRequests = new List<HRSHSVRateSaveRequest>();
					List<HRSHSVRateSaveRequest> List_HotDealRequests = new List<HRSHSVRateSaveRequest>();
					List<HRSHSVRateSaveRequest> List_SeasonRequests = new List<HRSHSVRateSaveRequest>();
					List<HRSHSVCategoryAvailabilitySaveRequest> List_AvailabilityRequests = new List<HRSHSVCategoryAvailabilitySaveRequest>();
					for (iIndex = 0; iIndex < DataTable_Temp.Rows.Count; iIndex++)
					{
						List<KontingentVerfuegbarkeitListe> List_KontingentMonate = new List<KontingentVerfuegbarkeitListe>();

						// Rows already flagged in the HRS column are skipped. Only unsent changes
						// build requests.
						if (Convert.ToBoolean(DataTable_Temp.Rows[iIndex]["HRS"]) == false)
						{
							//Daten ermitteln
							int iJahrNeu = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iIndex]["JAHR"], "INT"));

							// Yearly data (prices, arrival days for the previous, current and next
							// year, minimum stay, board surcharges) is reloaded only when the year
							// changes. Rows sorted by year therefore load each year once. iJahrAlt
							// starts at 0 so the first row always loads.
							if (iJahrAlt != iJahrNeu)
							{
								Preisliste_1 = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahrNeu);
								Anreisetage_0 = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu - 1, sHotelId, "Connect");
								Anreisetage_1 = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu, sHotelId, "Connect");
								Anreisetage_2 = AnreisetageFunctions_Temp.Get_Anreisetage(iJahrNeu + 1, sHotelId, "Connect");
								Mindestaufenthalt_1 = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahrNeu);
								PreislisteZuschlag_1 = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, "Connect", iJahrNeu);
								iJahrAlt = iJahrNeu;
							}

							Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorien.FirstOrDefault(o => o.Id == (System.Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iIndex]["KATEGORIE_ID"], "GUID"));
							// If the category is unknown or the year has no price list, the row is
							// skipped without being updated.
							if (Kategorie_Temp != null && Preisliste_1 != null)
							{
								int iVerfuegbarkeit = 0;
								//Aktuelle Verfügbarkeit ermitteln
								if (HrsManager_Temp.List_Verfuegbarkeiten != null)
								{
									Verfuegbarkeit Verfuegbarkeit_Temp = HrsManager_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
									if (Verfuegbarkeit_Temp != null)
									{
										iVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
									}
								}

								if (Preisliste_1.L_P != null)
								{
									//Variable Belegung mit Mapping ermitteln
									string sHrsMappingId = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "HRS", "KATEGORIE_ID", HrsManager_Temp.Id.ToString());
									// A row is processed only when the portal mapping exists and
									// differs from the category's own mapping. Otherwise the else
									// branch updates the rows with flag 0 and nothing is sent for
									// it.
									if (string.IsNullOrWhiteSpace(sHrsMappingId) == false && sHrsMappingId != Kategorie_Temp.sMapping)
									{
										System.Guid KategorieId = (System.Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iIndex]["KATEGORIE_ID"], "GUID");
										string sOccupancy = Get_Verpflegung(HrsManager_Temp, iJahrAlt, sHotelId);
										// The default occupancy is the category's standard
										// occupancy, capped at 2. For example, iStd 3 gives 2. A
										// known mapping name then overrides it with a fixed value
										// from 1 to 4. An unknown name keeps the capped value.
										int iStart = Kategorie_Temp.iStd;
										int iEnd = Kategorie_Temp.iStd;
										if (iStart > 2)
										{
											iStart = 2;
										}
										if (iEnd > 2)
										{
											iEnd = 2;
										}
										switch (sHrsMappingId.Trim().ToUpper())
										{
											case "SINGLE":
												{
													iStart = 1;
													iEnd = 1;
													break;
												}
											case "DOUBLE":
												{
													iStart = 2;
													iEnd = 2;
													break;
												}
											case "EXTRABED1":
												{
													iStart = 3;
													iEnd = 3;
													break;
												}
											case "EXTRABED2":
												{
													iStart = 4;
													iEnd = 4;
													break;
												}
										}

										//Preis setzen
										Preise Preise_Temp = Preisliste_1.L_P.FirstOrDefault(o => o.KId == KategorieId);
										if (Preise_Temp != null && Preise_Temp.L_P != null && Preise_Temp.L_V != null)
										{
											//Datumsparameter ermitteln
											int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iIndex]["TAG"], "INT"));
											// TAG is the day of the year counted from 1. For
											// example, TAG 32 in any year gives the first of
											// February.
											DateTime DateTime_Datum = new System.DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iIndex]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);

											//Verfügbarkeiten ermitteln
											int iVerfuegbarkeitNeu = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iIndex]["WERT_NEU"], "STRING").ToString());

											//für jede Belegung den Preis muss gesetzt werden
											for (int iBelegung = iStart; iBelegung <= iEnd; iBelegung++)
											{
												//setzt HrsBelegung und Belegung
												string sHrsBelegung = "single";
												int iBelegungTemp = 1;
												// Occupancies 3 and 4 are sent as "double" and
												// priced at occupancy 2. iBelegung itself is still
												// passed on to the availability request.
												if (iBelegung >= 2)
												{
													sHrsBelegung = "double";
													iBelegungTemp = 2;
												}

												Person Person_Temp = null;
												// Amount prices have one entry per person count and
												// are looked up by the exact occupancy. Every other
												// price type uses the single entry stored with iAnz
												// -1.
												if (Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
												{
													Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
												}
												else
												{
													Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
												}

												if (Person_Temp != null)
												{
													PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
													// Days without a price entry send nothing for this
													// occupancy.
													if (PreisDatum_Temp != null)
													{
														//Preis ermitteln
														double dPreis = Get_Preis(HrsManager_Temp, sHotelId, PreisDatum_Temp.dPreis, KategorieId, DateTime_Datum, List_Zuschlaege, PreislisteZuschlag_1, iBelegungTemp, bHlV4Aktiv, false, 0, HotDeal.EnumPreisart.Betrag);

																												//Kontingente ermitteln
																												int iAnzahlFreieKontingente = iVerfuegbarkeitNeu - iVerfuegbarkeit;
																												// The free rooms are the new value minus the current
																												// availability stored for the portal. Allotments
																												// valid on that day are subtracted next.
																												int iAnzahlFreieKontingenteHrs = 0;
																												int iAnzahlFreieKontingenteTradeshow = 0;
																												int iAnzahlFreieKontingenteHotDeal = 0;
																												// The loop reads every allotment's month list for
																												// this date. Only allotments that have the category
																												// and a day entry for the date reduce the count.
																												for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
																												{
																													List_KontingentMonate.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId, "Connect", List_Kontingente[iKontingent].Id, DateTime_Datum.Year, DateTime_Datum.Month));
																													// An allotment reduces the free rooms only on days
																													// up to and including its expiry date.
																													if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date >= DateTime_Datum.Date)
																													{
																														KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentMonate.FirstOrDefault(o => o.Id == List_Kontingente[iKontingent].Id && o.iMonat == DateTime_Datum.Month);
																														if (KontingentVerfuegbarkeitListe_Temp != null && KontingentVerfuegbarkeitListe_Temp.L_K != null)
																														{
																															Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp1 = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);
																															if (Kategorie_Temp1 != null && Kategorie_Temp1.L_V != null)
																															{
																																Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Temp = Kategorie_Temp1.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
																																if (Verfuegbarkeit_Temp != null)
																																{
																																	//Wenn das Kontingent die Verfügbarkeit beeinflusst
																																	iAnzahlFreieKontingente = iAnzahlFreieKontingente - Verfuegbarkeit_Temp.iAnz;
																																}
																															}
																														}
																													}
																												}
																												// Allotments can exceed the free rooms, so the count
																												// is floored at 0 before it is split.
																												if (iAnzahlFreieKontingente < 0) { iAnzahlFreieKontingente = 0; }
																												if (HrsManager_Temp.iRateHrs > 0)
																												{
																													// Each rate gets its percentage of the free rooms,
																													// rounded with Math.Round. Math.Round rounds halves
																													// to the even number. For example, 30/30/30 percent
																													// of 10 rooms gives 3, 3 and 3.
																													iAnzahlFreieKontingenteHrs = System.Convert.ToInt32(System.Math.Round((((double)HrsManager_Temp.iRateHrs / 100) * iAnzahlFreieKontingente), 0));
																												}
																												if (HrsManager_Temp.iRateTradeshow > 0)
																												{
																													iAnzahlFreieKontingenteTradeshow = System.Convert.ToInt32(System.Math.Round((((double)HrsManager_Temp.iRateTradeshow / 100) * iAnzahlFreieKontingente), 0));
																												}
																												if (HrsManager_Temp.iRateHotDeal > 0)
																												{
																													iAnzahlFreieKontingenteHotDeal = System.Convert.ToInt32(System.Math.Round((((double)HrsManager_Temp.iRateHotDeal / 100) * iAnzahlFreieKontingente), 0));
																												}
																												// The rounding remainder goes to the first active
																												// rate in the order HRS, tradeshow, hot deal. In the
																												// example above the remainder is 1, so HRS gets 4.
																												// The remainder can be negative. With 50/50 percent
																												// of 3 rooms, both shares round to 2, the remainder
																												// is -1, and HRS ends at 1. If no rate is active,
																												// the remainder is dropped.
																												int iAnzahlFreieKontingenterest = iAnzahlFreieKontingente - iAnzahlFreieKontingenteHotDeal - iAnzahlFreieKontingenteHrs - iAnzahlFreieKontingenteTradeshow;
																												if (HrsManager_Temp.iRateHrs > 0)
																												{
																													iAnzahlFreieKontingenteHrs = iAnzahlFreieKontingenteHrs + iAnzahlFreieKontingenterest;
																												}
																												else if (HrsManager_Temp.iRateTradeshow > 0)
																												{
																													iAnzahlFreieKontingenteTradeshow = iAnzahlFreieKontingenteTradeshow + iAnzahlFreieKontingenterest;
																												}
																												else if (HrsManager_Temp.iRateHotDeal > 0)
																												{
																													iAnzahlFreieKontingenteHotDeal = iAnzahlFreieKontingenteHotDeal + iAnzahlFreieKontingenterest;
																												}

																												//TypHotel City
																												if (HrsManager_Temp.enumHoteltyp == Hrs.EnumHoteltyp.City)
																												{
																													//HRS 
																													if (HrsManager_Temp.iRateHrs > 0)
																													{
																														// Rate requests are built only for the single and
																														// double mappings. Every other mapping becomes an
																														// availability request instead.
																														if (sHrsMappingId.Trim().ToUpper() == "SINGLE" || sHrsMappingId.Trim().ToUpper() == "DOUBLE")
																														{
																															// The city HRS rate is sent without arrival days,
																															// minimum stay, cancellation periods or guarantees.
																															// The tradeshow and season requests do carry them.
																															List_HrsRequests.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, true, false, false, false, 1, sLoginToken, DateTime_Datum, dPreis, iAnzahlFreieKontingenteHrs, sHrsBelegung, sOccupancy, -1, -1, -1, -1, null, null, null, null, null, null, null, null, Hrs.EnumHoteltyp.City));
																														}
																													}

																													//Tradeshow 
																													if (HrsManager_Temp.iRateTradeshow > 0)
																													{
																														if (sHrsMappingId.Trim().ToUpper() == "SINGLE" || sHrsMappingId.Trim().ToUpper() == "DOUBLE")
																														{
																															List_TradeshowRequests.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, true, false, false, 2, sLoginToken, DateTime_Datum, dPreis, iAnzahlFreieKontingenteTradeshow, sHrsBelegung, sOccupancy, -1, -1, -1, -1, Anreisetage_1, Anreisetage_0, Anreisetage_2, Mindestaufenthalt_1, List_Stornofristen, List_Garantie, null, Kategorie_Temp.Id.ToString(), HrsManager_Temp.enumHoteltyp));
																														}
																													}

																													//Hotdeals 
																													if (HrsManager_Temp.iRateHotDeal > 0)
																													{
																														if (sHrsMappingId.Trim().ToUpper() == "SINGLE" || sHrsMappingId.Trim().ToUpper() == "DOUBLE")
																														{
																															// Hot deals are checked in list order. A request is
																															// built only from a deal that is active, has this
																															// category active, and has an entry for this year
																															// and date.
																															if (HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
																															{
																																for (int iHotDeal = 0; iHotDeal < HotDealListe_Temp.List_HotDeal.Count; iHotDeal++)
																																{
																																	if (HotDealListe_Temp.List_HotDeal[iHotDeal].bAktiv == true)
																																	{
																																		HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[iHotDeal].Id, "Connect", "");
																																		if (HotDeal_Temp != null && HotDeal_Temp.L_K != null)
																																		{
																																			Admin.Rabatte.HotDeal.Kategorie Kategorie_Temp1 = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);
																																			if (Kategorie_Temp1 != null && Kategorie_Temp1.bAktiv == true && HotDeal_Temp.L_Z != null)
																																			{
																																				Admin.Rabatte.HotDeal.Zulassen Zulassen_Temp = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
																																				if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
																																				{
																																					Admin.Rabatte.HotDeal.Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
																																					// If a deal has no entry for the date, or the entry
																																					// is inactive, the break ends the search over all
																																					// remaining deals for this day and occupancy.
																																					if (Aktiv_Temp == null || Aktiv_Temp.bAktiv == false)
																																					{
																																						break;
																																					}

																																					//Preis ermitteln
																																					double dPreis_Temp = dPreis;
																																					if (HotDeal_Temp.L_P != null)
																																					{
																																						Admin.Rabatte.HotDeal.Preis Preis_Temp1 = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
																																						if (Preis_Temp1 != null)
																																						{
																																							dPreis_Temp = Get_Preis(HrsManager_Temp, sHotelId, PreisDatum_Temp.dPreis, KategorieId, DateTime_Datum, List_Zuschlaege, PreislisteZuschlag_1, iBelegungTemp, bHlV4Aktiv, true, Preis_Temp1.dPreis, HotDeal_Temp.enumPreisart);
																																						}
																																					}

																																					//Stornofrist ermitteln
																																					int iVorAnkunftTage = -1;
																																					if (HotDeal_Temp.enumGueltigkeit == Admin.Rabatte.HotDeal.EnumGueltigkeit.VorAnkunft)
																																					{
																																						iVorAnkunftTage = HotDeal_Temp.iVorAnkunft;
																																					}

																																					List_HotDealRequests.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sLoginToken, DateTime_Datum, dPreis_Temp, iAnzahlFreieKontingenteHotDeal, sHrsBelegung, sOccupancy, -1, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iVorAnkunftTage, Anreisetage_1, Anreisetage_0, Anreisetage_2, Mindestaufenthalt_1, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), HrsManager_Temp.enumHoteltyp));
																																					// At most one hot deal request is added per day and
																																					// occupancy. The first matching deal ends the loop.
																																					break;
																																				}
																																			}
																																		}
																																	}
																																}
																															}
																														}
																													}
																													//Availability
																													if (sHrsMappingId.Trim().ToUpper() != "SINGLE" && sHrsMappingId.Trim().ToUpper() != "DOUBLE")
																													{
																														// Availability requests receive the full free count,
																														// not a rate share. They are priced from the whole
																														// price list together with the single, double and
																														// extra-bed category ids.
																														List_AvailabilityRequests.Add(HRSHSVCategoryAvailabilitySaveRequestFunctions_Temp.Create_Request(sHotelId, sLoginToken, sHrsMappingId, iAnzahlFreieKontingente, sHrsBelegung, DateTime_Datum, dPreis, iBelegung, Preisliste_1, GuidTowerId_1, GuidTowerId_2, GuidTowerId_3, HrsManager_Temp, List_Zuschlaege, PreislisteZuschlag_1));
																													}
																												}
																												//TypHotel ITL
																												else
																												{
																													//Raten 
																													if (HrsManager_Temp.iRateHrs > 0)
																													{
																														if (sHrsMappingId.Trim().ToUpper() == "SINGLE" || sHrsMappingId.Trim().ToUpper() == "DOUBLE")
																														{
																															// Season requests pass the mapping name where the
																															// city requests pass "single" or "double".
																															List_SeasonRequests.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, false, true, 1, sLoginToken, DateTime_Datum, dPreis, iAnzahlFreieKontingenteHrs, sHrsMappingId, sOccupancy, -1, -1, -1, -1, Anreisetage_1, Anreisetage_0, Anreisetage_2, Mindestaufenthalt_1, List_Stornofristen, List_Garantie, null, Kategorie_Temp.Id.ToString(), HrsManager_Temp.enumHoteltyp));
																														}
																													}
																													//Availability
																													if (sHrsMappingId.Trim().ToUpper() != "SINGLE" && sHrsMappingId.Trim().ToUpper() != "DOUBLE")
																													{
																														List_AvailabilityRequests.Add(HRSHSVCategoryAvailabilitySaveRequestFunctions_Temp.Create_Request(sHotelId, sLoginToken, sHrsMappingId, iAnzahlFreieKontingente, sHrsBelegung, DateTime_Datum, dPreis, iBelegung, Preisliste_1, GuidTowerId_1, GuidTowerId_2, GuidTowerId_3, HrsManager_Temp, List_Zuschlaege, PreislisteZuschlag_1));
																													}
																													//TypHotel ITL Hotdeals 
																													if (HrsManager_Temp.iRateHotDeal > 0)
																													{
																														if (sHrsMappingId.Trim().ToUpper() == "SINGLE" || sHrsMappingId.Trim().ToUpper() == "DOUBLE")
																														{
																															if (HotDealListe_Temp != null && HotDealListe_Temp.List_HotDeal != null)
																															{
																																for (int iHotDeal = 0; iHotDeal < HotDealListe_Temp.List_HotDeal.Count; iHotDeal++)
																																{
																																	if (HotDealListe_Temp.List_HotDeal[iHotDeal].bAktiv == true)
																																	{
																																		HotDeal HotDeal_Temp = HotDealFunctions_Temp.Get_HotDeal(HotDealListe_Temp.List_HotDeal[iHotDeal].Id, "Connect", "");
																																		if (HotDeal_Temp != null && HotDeal_Temp.L_K != null)
																																		{
																																			Admin.Rabatte.HotDeal.Kategorie Kategorie_Temp1 = HotDeal_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);
																																			if (Kategorie_Temp1 != null && Kategorie_Temp1.bAktiv == true && HotDeal_Temp.L_Z != null)
																																			{
																																				Admin.Rabatte.HotDeal.Zulassen Zulassen_Temp = HotDeal_Temp.L_Z.FirstOrDefault(o => o.iJahr == iJahrNeu);
																																				if (Zulassen_Temp != null && Zulassen_Temp.L_A != null)
																																				{
																																					Admin.Rabatte.HotDeal.Aktiv Aktiv_Temp = Zulassen_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
																																					if (Aktiv_Temp == null || Aktiv_Temp.bAktiv == false)
																																					{
																																						break;
																																					}

																																					//Preis ermitteln
																																					double dPreis_Temp = dPreis;
																																					if (HotDeal_Temp.L_P != null)
																																					{
																																						Admin.Rabatte.HotDeal.Preis Preis_Temp1 = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
																																						if (Preis_Temp1 != null)
																																						{
																																							dPreis_Temp = Get_Preis(HrsManager_Temp, sHotelId, PreisDatum_Temp.dPreis, KategorieId, DateTime_Datum, List_Zuschlaege, PreislisteZuschlag_1, iBelegungTemp, bHlV4Aktiv, true, Preis_Temp1.dPreis, HotDeal_Temp.enumPreisart);
																																						}
																																					}

																																					//Stornofrist ermitteln
																																					int iVorAnkunftTage = -1;
																																					if (HotDeal_Temp.enumGueltigkeit == Admin.Rabatte.HotDeal.EnumGueltigkeit.VorAnkunft)
																																					{
																																						iVorAnkunftTage = HotDeal_Temp.iVorAnkunft;
																																					}

																																					List_HotDealRequests.Add(HRSHSVRateSaveRequestFunctions_Temp.Create_Request(sHotelId, false, false, true, false, 1, sLoginToken, DateTime_Datum, dPreis_Temp, iAnzahlFreieKontingenteHotDeal, sHrsBelegung, sOccupancy, -1, HotDeal_Temp.iVorauszahlung, HotDeal_Temp.iErstattung, iVorAnkunftTage, Anreisetage_1, Anreisetage_0, Anreisetage_2, Mindestaufenthalt_1, null, null, HotDeal_Temp, Kategorie_Temp.Id.ToString(), HrsManager_Temp.enumHoteltyp));
																																					break;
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
												}
											}
										}
									}
									else
									{
										DataTable_Temp.Clone().Rows.Add(DataTable_Temp.Rows[iIndex].ItemArray);
										Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HRS", 0);
									}
								}
							}
						}
					}

					//Daten übertragen
					HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(List_HrsRequests, sHotelId, DataTable_Temp, "hrs");
					HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(List_TradeshowRequests, sHotelId, DataTable_Temp, "tradeshow");
					HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(List_HotDealRequests, sHotelId, DataTable_Temp, "hotdeal");
					HRSHSVRateSaveRequestFunctions_Temp.Check_Listen(List_SeasonRequests, sHotelId, DataTable_Temp, "season");
					HRSHSVCategoryAvailabilitySaveRequestFunctions_Temp.Check_Listen(List_AvailabilityRequests, sHotelId, DataTable_Temp);
					
					//Logout durchführen
					HRSHSVLogoutRequestFunctions_Temp.Logout(sLoginToken);
				}
			}
			catch (Exception ex)
			{
				// Any exception is written to the protocol and sent by e-mail. The rows are left
				// unchanged and the logout call is skipped.
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}

		#endregion
	}
}
