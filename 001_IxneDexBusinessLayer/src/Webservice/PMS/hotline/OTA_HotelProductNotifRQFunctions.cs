/*
 * Receives a hotel product notification as XML, checks who sent it and for which hotel, and turns
 * its arrangements and meal plans into lists that are then written in one batch. Save_Daten
 * deserializes the request and authenticates the requesting system against the passed list. It
 * then verifies the hotel and its interface release, and for interface version V4 also the hotel
 * password, before it walks every arrangement and meal entry. For each arrangement it starts
 * Save_Preise and Save_Gueltigkeit as tasks that fill the price and validity lists while the
 * arrangement data itself is added, and it waits for both before moving on. Once all entries are
 * collected, each non-empty list goes to its update method, and the combined outcome becomes an
 * OTA success or error response string.
 */
namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Threading.Tasks;
	using System.Xml.Serialization;
	using Admin.Konfiguration;
	using static global::IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline;
	using static global::IxneDex.BusinessLayer.Webservice.Arrangement;
	using IxneDex = global::IxneDex;

	/// <summary>
	/// Holds no fields; all working state lives in locals of Save_Daten and reaches the two private
	/// helpers only as arguments.
	/// </summary>
	public class OTA_HotelProductNotifRQFunctions
	{
		public OTA_HotelProductNotifRQFunctions() { }

		/// <summary>
		/// Returns the response XML built by OTA_HotelProductNotifRSFunctions, either success or an
		/// error with type and code. sSystem receives the requestor id as soon as it is read, and
		/// sHotelId is replaced by the request's hotel id once present, so the caller sees both
		/// even when an error is returned later. List_Systeme holds the accepted requestor id and
		/// password pairs.
		/// </summary>
		public String Save_Daten(ref String sHotelId, ref String sSystem, List<Systeme> List_Systeme, String sXml)
		{
			String sReturn;
			// Copy of the hotel id for the task lambdas below, because C# does not allow a ref
			// parameter to be captured in a lambda; it is reassigned together with sHotelId once
			// the request's id is read.
			String sHotelId_Temp = sHotelId;
			String sSystemId = "";
			String sSystemPasswort;
			String sPasswort = "";
			// Helper instances are created per call, so nothing carries over between requests
			// through this class.
			Functions cls_Functions = new Functions();
			VerpflegungFunctions cls_VerpflegungFunctions = new VerpflegungFunctions();
			Webservice.ArrangementFunctions cls_ArrangementFunctions = new Webservice.ArrangementFunctions();
			Webservice.KategorieFunctions cls_KategorieFunctions = new Webservice.KategorieFunctions();
			KinderpreisstufenFunctions cls_KinderpreisstufenFunctions = new KinderpreisstufenFunctions();
			// Collector lists: the parsing below only adds to them, and nothing is passed to the
			// update methods until all entries are read.
			List<VerpflegungDaten> List_VerpflegungDaten = new List<VerpflegungDaten>();
			List<VerpflegungPreise> List_VerpflegungPreise = new List<VerpflegungPreise>();
			List<VerpflegungAktiv> List_VerpflegungAktiv = new List<VerpflegungAktiv>();
			List<ArrangementDaten> List_ArrangementDaten = new List<ArrangementDaten>();
			List<ArrangementAktiv> List_ArrangementAktiv = new List<ArrangementAktiv>();
			List<ArrangementPreise> List_ArrangementPreise = new List<ArrangementPreise>();
			List<Webservice.Kategorie> List_Kategorie = new List<Webservice.Kategorie>();
			OTA_HotelProductNotifRSFunctions cls_OTA_HotelProductNotifRSFunctions = new OTA_HotelProductNotifRSFunctions();

			try
			{
				/*Deserialisieren*/
				XmlSerializer mySerializer083 = new XmlSerializer(typeof(OTA_HotelProductNotifRQ.DatenHotelRQ));
				// Deserialize throws on malformed XML or a root that does not match DatenHotelRQ;
				// the catch at the end logs this and rethrows to the caller.
				OTA_HotelProductNotifRQ.DatenHotelRQ DatenHotelRQ_Temp =
					(OTA_HotelProductNotifRQ.DatenHotelRQ)mySerializer083.Deserialize(new StringReader(sXml));

				if (DatenHotelRQ_Temp != null)
				{
					// A missing Informationen, Quelle or ID node leaves both credentials empty,
					// which the check below answers with error 175.
					if ((DatenHotelRQ_Temp.Informationen != null) && (DatenHotelRQ_Temp.Informationen.Quelle != null) && (DatenHotelRQ_Temp.Informationen.Quelle.ID != null))
					{
						if (DatenHotelRQ_Temp.Informationen.Quelle.ID.sID != null)
						{
							sSystemId = DatenHotelRQ_Temp.Informationen.Quelle.ID.sID;
							// sSystem is set only when an id is present; otherwise the caller's
							// value stays as it was.
							sSystem = sSystemId;
						}
						else
							sSystemId = "";

						// A missing password becomes an empty string, which fails the non-blank
						// test below.
						if (DatenHotelRQ_Temp.Informationen.Quelle.ID.sPasswort != null)
							sSystemPasswort = DatenHotelRQ_Temp.Informationen.Quelle.ID.sPasswort;
						else
							sSystemPasswort = "";
					}
					else
					{
						sSystemId = "";
						sSystemPasswort = "";
					}

					// Both requestor id and password must be non-blank, otherwise the
					// authentication error is returned without looking at List_Systeme.
					if ((!String.IsNullOrWhiteSpace(sSystemId)) && (!String.IsNullOrWhiteSpace(sSystemPasswort)))
					{
						// The comparison trims and upper-cases both sides, so a requestor id "abc
						// " with password "Pw" matches an entry "ABC" with "PW"; any single
						// matching entry is enough.
						if (List_Systeme.FirstOrDefault(o => (o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper())
						   && (o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper())) != null)
						{
							/*Massnahmen einleiten*/
						}
						else
						{
							/*FEHLERMELDUNG --> SystemID oder Passwort falsch*/
							return cls_OTA_HotelProductNotifRSFunctions.Create_Error("4", "175", "username (" + sSystemId + ") or password (" + sSystemPasswort + ") are not authenticated", sHotelId, sSystemId);
						}
					}
					else
					{
						/*FEHLERMELDUNG --> SystemID oder Passwort falsch*/
						return cls_OTA_HotelProductNotifRSFunctions.Create_Error("4", "175", "username (" + sSystemId + ") or password (" + sSystemPasswort + ") are not authenticated", sHotelId, sSystemId);
					}

					// Without HotelProdukte all hotel checks and parsing are skipped, and the
					// lists stay empty for the update block.
					if (DatenHotelRQ_Temp.HotelProdukte != null)
					{
						// The hotel password is optional at this point; it is checked only for
						// interface version V4 below.
						if (DatenHotelRQ_Temp.HotelProdukte.sHotelPasswort != null)
							sPasswort = DatenHotelRQ_Temp.HotelProdukte.sHotelPasswort;

						// A missing hotel id returns error 392 whose message shows the id the
						// caller passed in, since sHotelId has not been replaced yet.
						if (DatenHotelRQ_Temp.HotelProdukte.sHotelId != null)
						{
							// From here on sHotelId, and through ref the caller's variable, holds
							// the request's hotel id, which must then exist and have this
							// requestor's interface released, each failing with its own error
							// response.
							sHotelId = DatenHotelRQ_Temp.HotelProdukte.sHotelId;
							sHotelId_Temp = DatenHotelRQ_Temp.HotelProdukte.sHotelId;
						}
						else
						{
							/*Fehlermeldung*/
							return cls_OTA_HotelProductNotifRSFunctions.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, sSystemId);
						}

						/*Existenz Hotel Pruefen*/
						if (cls_Functions.Check_HotelId(sHotelId) == false)
						{
							/*Fehlermeldung*/
							return cls_OTA_HotelProductNotifRSFunctions.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, sSystemId);
						}

						/*Schnittstellendaten holen dann entsprechend Version übergeben*/

						/*Freigeschaltet*/
						if (cls_Functions.Check_Schnittstelle(sHotelId, sSystemId, "", false) == false)
						{
							/*Fehlermeldung*/
							return cls_OTA_HotelProductNotifRSFunctions.Create_Error("6", "180", "Hotelier with code " + sHotelId + " does not allow " + sSystemId + " to alter data",
							   sHotelId, sSystemId);
						}

						/*Richtiger Hotelcode/Passwort*/
						/*Kinderpreisstufen holen*/
						List<Kinderpreisstufen> List_Kinderpreisstufe = cls_KinderpreisstufenFunctions.Get_Kinderpreisstufenliste(sHotelId);

						// Interface settings are read from a table whose name is built from the
						// trimmed, upper-cased requestor id.
						DataTable dt_Datenbank_Schnittstelle = cls_Functions.Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_" + sSystemId.Trim().ToUpper(), "");
						EnumVersion VersionErmittelt = EnumVersion.V3; //Durch SELECTS müssen alle Eintraege vorhanden sein, falls nicht da, dann neuste Version ziehen

						// When a settings row exists its VERSION column, read as INT through
						// Check_NullValues, decides the version; without a row V3 stays.
						if ((dt_Datenbank_Schnittstelle != null) && (dt_Datenbank_Schnittstelle.Rows.Count > 0))
							VersionErmittelt = (EnumVersion)cls_Functions.Check_NullValues(dt_Datenbank_Schnittstelle.Rows[0]["VERSION"], "INT");

						// Only V4 additionally requires the hotel id and password pair to match
						// for this requestor; other versions skip this check.
						if (VersionErmittelt == EnumVersion.V4)
						{
							/*Hoteliercode/Passwort ueberpruefen*/
							if (cls_Functions.Check_HotelIdKennwort(sHotelId, sPasswort, sSystemId) == false)
							{
								/*FEHLERMELDUNG*/
								return cls_OTA_HotelProductNotifRSFunctions.Create_Error("6", "180", "Hotel-ID and Password not valid", sHotelId, sSystemId);
							}
						}
						// Account id of the interface; it scopes every code-to-id mapping lookup
						// below, and the child price tiers loaded just above go unchanged to every
						// Save_Preise task.
						Guid AccountId = cls_Functions.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);
						if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt != null)
						{
							if ((DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions != null))
							{
								/*Arrangements*/
								if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement != null)
								{
									// Current arrangement rows are loaded once before the loop and
									// handed to every Add_Arrangement call.
									DataTable dt_ArrangementDatenDatenbank = cls_Functions.Get_DatenAusDatenbank(sHotelId, "ARRANGEMENT_DATEN", "");

									// Each entry, including both helper tasks, is finished before
									// the next index starts.
									for (int i = 0; i < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement.Count; i++)
									{
										// Stays Guid.Empty when the entry has no
										// sArrangementTypeCode, and is still passed to the helpers
										// and Add_Arrangement in that case.
										Guid ArrangementId = System.Guid.Empty;
										String sCodeArrangement = "";

										String sMinOccupancy = "";
										String sOccupancy = "";
										String sMaxOccupancy = "";
										Boolean bOccupancy = false;
										Boolean bArrivalDays = false;
										Boolean bMondayArrival = false;
										Boolean bTuesdayArrival = false;
										Boolean bWednesdayArrival = false;
										Boolean bThursdayArrival = false;
										Boolean bFridayArrival = false;
										Boolean bSaturdayArrival = false;
										Boolean bSundayArrival = false;
										String sArrangementKurztextDE = "";
										String sArrangementLangtextDE = "";
										String sArrangementKurztextEN = "";
										String sArrangementLangtextEN = "";
										String sArrangementKurztextIT = "";
										String sArrangementLangtextIT = "";
										String sArrangementKurztextFR = "";
										String sArrangementLangtextFR = "";
										String sArrangementKurztextES = "";
										String sArrangementLangtextES = "";
										String sArrangementKurztextNL = "";
										String sArrangementLangtextNL = "";
										String sArrangementKurztextPL = "";
										String sArrangementLangtextPL = "";
										String sArrangementKurztextDK = "";
										String sArrangementLangtextDK = "";
										String sNumberOfNights = "";
										String sExtendable = "";
										String sNumberOfExtendableNights = "";

										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sArrangementTypeCode != null)
										{
											sCodeArrangement = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sArrangementTypeCode;
											// Looks up the internal id already mapped to this
											// external code in ARRANGEMENT_DATEN under the HOTLINE
											// mapping and this account.
											ArrangementId = cls_Functions.Get_IdZumMappingIxneDex(sHotelId, sCodeArrangement, "HOTLINE", "ARRANGEMENT_ID",
											   "ARRANGEMENT_DATEN", AccountId.ToString());

											// No mapping yet, so a fresh id is created; bOccupancy
											// is therefore true only for arrangements that get a
											// new id here.
											if (ArrangementId == System.Guid.Empty)
											{
												ArrangementId = Guid.NewGuid();
												bOccupancy = true;
											}
										}
										// Occupancy, night and extension values stay raw strings;
										// missing ones become empty strings rather than null.
										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sMinOccupancy != null)
											sMinOccupancy = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sMinOccupancy;

										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sOccupancy != null)
											sOccupancy = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sOccupancy;

										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sMaxOccupancy != null)
											sMaxOccupancy = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sMaxOccupancy;

										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sNumberOfNights != null)
											sNumberOfNights = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sNumberOfNights;

										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sExtendable != null)
											sExtendable = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sExtendable;

										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sNumberOfExtendableNights != null)
											sNumberOfExtendableNights = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].sNumberOfExtendableNights;

										// bArrivalDays records that arrival days were supplied at
										// all; without Anreisetage every weekday flag and
										// bArrivalDays stay false.
										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage != null)
										{
											bArrivalDays = true;

											bTuesdayArrival = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage.bTuesday;
											bThursdayArrival = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage.bThursday;
											bFridayArrival = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage.bFriday;
											bWednesdayArrival = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage.bWednesday;
											bMondayArrival = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage.bMonday;
											bSaturdayArrival = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage.bSaturday;
											bSundayArrival = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].Anreisetage.bSunday;
										}

										// Each description may set short and long text for its
										// language; entries without sLanguage are skipped.
										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung != null)
										{
											for (int j = 0; j < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung.Count; j++)
											{
												if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung[j].sLanguage != null)
												{
													String sTitle = "";
													String sText = "";

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung[j].sName != null)
														sTitle = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung[j].sName;

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung[j].sText != null)
														sText = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung[j].sText;

													// Language codes are trimmed and upper-cased, so "
													// de" counts as DE, and codes other than the eight
													// cases are ignored. A later entry for the same
													// language replaces an earlier one, but a blank
													// title or text never overwrites a value already
													// set.
													switch (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementBeschreibung[j]
													   .sLanguage.Trim().ToUpper())
													{
														case "DE":
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextDE = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextDE = sText;
															break;
														case "EN":
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextEN = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextEN = sText;
															break;
														case "IT":
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextIT = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextIT = sText;
															break;
														case "FR":
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextFR = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextFR = sText;
															break;
														case "ES":
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextES = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextES = sText;
															break;
														case "NL":
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextNL = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextNL = sText;
															break;
														case "PL":
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextPL = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextPL = sText;
															break;
														case "DK": //Dänisch
															if (!String.IsNullOrWhiteSpace(sTitle))
																sArrangementKurztextDK = sTitle;

															if (!String.IsNullOrWhiteSpace(sText))
																sArrangementLangtextDK = sText;
															break;
													}
												}
											}
										}

										/*Preise und Gültigkeit speichern --> eigener Thread, da Aufruf mehrerer Datenbanken --> Calls sonst zu lange*/
										Task Task_Preis = new Task(() => {
											this.Save_Preise(ref List_ArrangementPreise, sHotelId_Temp, DatenHotelRQ_Temp, i, ArrangementId, List_Kinderpreisstufe, AccountId);
										});
										// Prices and validity are collected alongside
										// Add_Arrangement; each task adds to its own list and
										// Add_Arrangement to List_ArrangementDaten, so the three
										// do not share a list.
										Task_Preis.Start();

										Task Task_Gueltigkeit = new Task(() => {
											this.Save_Gueltigkeit(ref List_ArrangementAktiv, sHotelId_Temp, DatenHotelRQ_Temp, i, ArrangementId);
										});
										Task_Gueltigkeit.Start();

										/*Speichern*/
										cls_ArrangementFunctions.Add_Arrangement(ref List_ArrangementDaten, dt_ArrangementDatenDatenbank, ArrangementId,
										   sArrangementKurztextDE, sArrangementKurztextEN, sArrangementKurztextIT, sArrangementKurztextFR, sArrangementKurztextES,
										   sArrangementKurztextNL, sArrangementKurztextPL, sArrangementKurztextDK, sArrangementLangtextDE,
										   sArrangementLangtextEN, sArrangementLangtextIT, sArrangementLangtextFR,
										   sArrangementLangtextES, sArrangementLangtextNL, sArrangementLangtextPL, sArrangementLangtextDK, bArrivalDays, bMondayArrival,
										   bTuesdayArrival, bWednesdayArrival, bThursdayArrival, bFridayArrival, bSaturdayArrival, bSundayArrival, sMinOccupancy,
										   sOccupancy, sMaxOccupancy, sNumberOfNights, sExtendable, sNumberOfExtendableNights, bOccupancy, sCodeArrangement, sHotelId, AccountId.ToString());

										// The lambdas capture the loop variable i and this
										// iteration's ArrangementId, so waiting here keeps both
										// tasks on the current entry before i is incremented.
										Task.WaitAll(Task_Preis, Task_Gueltigkeit);
									}
								}

								/*Verpflegung*/
								if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung != null)
								{
									// Meal plan entries are handled after all arrangements, on the
									// calling thread only.
									for (int i = 0; i < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung.Count; i++)
									{
										String sCodeVerpflegung = "";
										Guid VerpflegungId = System.Guid.Empty;
										Boolean bNewVerpflegung = false;

										String sBeschreibungNodataDE = "";
										String sBeschreibungNodataEN = "";
										String sBeschreibungNodataIT = "";
										String sBeschreibungNodataFR = "";
										String sBeschreibungNodataES = "";
										String sBeschreibungNodataNL = "";
										String sBeschreibungNodataPL = "";
										String sBeschreibungNodataDK = "";

										// Without sVerpflegungMapping the entry keeps
										// VerpflegungId Guid.Empty and an empty code, and its
										// prices are still added under that id.
										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].sVerpflegungMapping != null)
										{
											/*Verpflegungsart --> Mapping notig fuer (NUR)Uebernachtung/Fruehstueck*/
											sCodeVerpflegung = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].sVerpflegungMapping;

											// Looks up the id mapped to this code in
											// HPVPZUSCHLAEGE; without a mapping a new id is made
											// and the entry counts as new, which later decides
											// whether an active window and descriptions are added.
											VerpflegungId = cls_Functions.Get_IdZumMappingIxneDex(sHotelId, sCodeVerpflegung, "HOTLINE", "HPVPZUSCHLAG_ID",
											   "HPVPZUSCHLAEGE", AccountId.ToString());

											if (VerpflegungId == System.Guid.Empty)
											{
												VerpflegungId = Guid.NewGuid();
												bNewVerpflegung = true;
											}
										}

										/*Preise*/
										if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate != null)
										{
											// Each rate is checked on its own; a skipped rate does
											// not stop the remaining ones.
											for (int j = 0; j < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate.Count; j++)
											{
												String sVP_Start = "";
												String sVP_Ende = "";

												// Without a period both dates stay empty, and the
												// Check_Datum test below decides whether the rate is
												// used.
												if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].VerpflegungZeitraum != null)
												{
													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].VerpflegungZeitraum.sEnde != null)
														sVP_Ende = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].VerpflegungZeitraum.sEnde;

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].VerpflegungZeitraum.sStart != null)
														sVP_Start = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].VerpflegungZeitraum.sStart;

													// Check_DatumVergangenheit takes both dates by ref
													// and may rewrite them; when it returns false this
													// rate is skipped entirely.
													if (cls_Functions.Check_DatumVergangenheit(ref sVP_Start, ref sVP_Ende) == false)
													{
														/*Vergangenheit oder falsches Datum --> ntf*/
														continue;
													}

												}

												// Both dates must pass Check_Datum, which also takes
												// them by ref, before any price of this rate is
												// added.
												if ((cls_Functions.Check_Datum(ref sVP_Start)) && (cls_Functions.Check_Datum(ref sVP_Ende)))
												{
													/*Preise*/
													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis != null)
													{
														for (int l = 0; l < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis.Count; l++)
														{
															// Prices without sAlterCode are ignored.
															if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sAlterCode != null)
															{
																// Age code 8 is stored with its age range from
																// sAlterVon and sAlterBis and the type value "1";
																// every other code is stored with ages "0" and "0"
																// and type "0", using only the amount.
																if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sAlterCode.Trim() == "8")
																{
																	/*Erwachsene*/
																	String sAgeGroup_AltersgruppeA = "";
																	String sAgeGroup_AltersgruppeB = "";
																	String sAmount_BetragAB = "";

																	if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sAlterVon != null)
																		sAgeGroup_AltersgruppeA = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sAlterVon;

																	if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sAlterBis != null)
																		sAgeGroup_AltersgruppeB = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sAlterBis;

																	if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sBetrag != null)
																		sAmount_BetragAB = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sBetrag;

																	/*Preise Pruefen*/
																	if ((cls_Functions.Check_Integer(sAgeGroup_AltersgruppeA)) && (cls_Functions.Check_Integer(sAgeGroup_AltersgruppeB)) &&
																	   (cls_Functions.Check_Decimal(sAmount_BetragAB)))
																	{
																		// Both ages must be integers and the amount a
																		// decimal, or the price is dropped without an error.
																		// The end date is moved back one day before storing,
																		// so a period ending on the 10th of a month is
																		// stored as ending on the 9th; Convert.ToDateTime
																		// parses it with the current culture.
																		cls_VerpflegungFunctions.Add_PreisZurListe(ref List_VerpflegungPreise, VerpflegungId, sVP_Start, Convert.ToDateTime(sVP_Ende).Subtract(new System.TimeSpan(1, 0, 0, 0, 0)).ToString(), sAmount_BetragAB, sAgeGroup_AltersgruppeA, sAgeGroup_AltersgruppeB, "1", sHotelId);
																	}
																}
																else
																{
																	String sAmount_BetragA1 = "";

																	if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sBetrag != null)
																		sAmount_BetragA1 = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungRate[j].List_VerpflegungPreis[l].sBetrag;

																	/*Preise Pruefen*/
																	if (cls_Functions.Check_Decimal(sAmount_BetragA1))
																	{
																		// Same one-day shift of the end date as for age code
																		// 8; only the amount has to be a decimal here.
																		cls_VerpflegungFunctions.Add_PreisZurListe(ref List_VerpflegungPreise, VerpflegungId, sVP_Start, Convert.ToDateTime(sVP_Ende).Subtract(new System.TimeSpan(1, 0, 0, 0, 0)).ToString(), sAmount_BetragA1, "0", "0", "0", sHotelId);
																	}
																}
															}
														}
													}
												}
											}
										}

										// Meal plans that already had a mapping only receive
										// prices; the active window and descriptions are added for
										// new ones only.
										if (bNewVerpflegung == true)
										{
											/*Aktiv*/
											cls_VerpflegungFunctions.Add_VerpflegungAktivZurListe(ref List_VerpflegungAktiv, VerpflegungId, DateTime.Now.ToString("dd.MM.yyyy"), new DateTime(DateTime.Now.AddYears(2).Year, 12, 31).ToString("dd.MM.yyyy"), sHotelId);

											/*Beschreibung*/
											if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungBeschreibung != null)
											{
												for (int j = 0; j < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungBeschreibung.Count; j++)
												{
													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungBeschreibung[j].sLanguage != null)
													{
														String sAmountDescription_BetragBeschreibung = "";

														if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungBeschreibung[j].sName != null)
															sAmountDescription_BetragBeschreibung = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungBeschreibung[j].sName;

														// Only sName is used, as the one description per
														// language, with the same trimming, upper-casing and
														// no-overwrite-with-blank rules as the arrangement
														// texts.
														switch (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Verpflegung[i].List_VerpflegungBeschreibung[j]
														   .sLanguage.Trim().ToUpper())
														{
															case "DE":
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataDE = sAmountDescription_BetragBeschreibung;
																break;
															case "EN":
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataEN = sAmountDescription_BetragBeschreibung;
																break;
															case "IT":
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataIT = sAmountDescription_BetragBeschreibung;
																break;
															case "FR":
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataFR = sAmountDescription_BetragBeschreibung;
																break;
															case "ES":
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataES = sAmountDescription_BetragBeschreibung;
																break;
															case "NL":
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataNL = sAmountDescription_BetragBeschreibung;
																break;
															case "PL":
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataPL = sAmountDescription_BetragBeschreibung;
																break;
															case "DK": //Dänisch
																if (!String.IsNullOrWhiteSpace(sAmountDescription_BetragBeschreibung))
																	sBeschreibungNodataDK = sAmountDescription_BetragBeschreibung;
																break;
														}
													}
												}
											}

											// Added once per new meal plan, carrying the last
											// non-blank name seen for each language.
											cls_VerpflegungFunctions.Add_Verpflegung(ref List_VerpflegungDaten, VerpflegungId, sBeschreibungNodataDE, sBeschreibungNodataEN, sBeschreibungNodataIT,
											   sBeschreibungNodataFR, sBeschreibungNodataES, sBeschreibungNodataNL, sBeschreibungNodataPL, sBeschreibungNodataDK, sCodeVerpflegung, sHotelId, AccountId.ToString());
										}
									}
								}
							}
						}
					}
				}

				// Each flag starts true, so a list that stays empty and is never updated counts as
				// saved.
				Boolean bArrangementsSuccess = true;
				Boolean bArrangementsPreiseSuccess = true;
				Boolean bArrangementsAktivSuccess = true;
				Boolean bVerpflegungsSuccess = true;
				Boolean bVerpflegungsAktivSuccess = true;
				Boolean bVerpflegungsPreiseSuccess = true;
				Boolean bKategorienSuccess = true;

				if (List_Kategorie.Count > 0)
					bKategorienSuccess = cls_KategorieFunctions.Update_Kategorie(List_Kategorie, sHotelId, sSystemId);

				// Each update runs whether or not an earlier one failed; its result only feeds the
				// combined check and the error text below.
				if (List_ArrangementDaten.Count > 0)
					bArrangementsSuccess = cls_ArrangementFunctions.Update_Arrangement(List_ArrangementDaten, sHotelId, sSystemId);

				if (List_ArrangementAktiv.Count > 0)
					bArrangementsAktivSuccess = cls_ArrangementFunctions.Update_ArrangementAktiv(List_ArrangementAktiv, sHotelId, sSystemId);

				if (List_ArrangementPreise.Count > 0)
					bArrangementsPreiseSuccess = cls_ArrangementFunctions.Update_ArrangementPreise(List_ArrangementPreise, sHotelId, sSystemId);

				if (List_VerpflegungDaten.Count > 0)
					bVerpflegungsSuccess = cls_VerpflegungFunctions.Update_Verpflegung(List_VerpflegungDaten, sHotelId, sSystemId);

				if (List_VerpflegungAktiv.Count > 0)
					bVerpflegungsAktivSuccess = cls_VerpflegungFunctions.Update_VerpflegungAktiv(List_VerpflegungAktiv, sHotelId, sSystemId);

				if (List_VerpflegungPreise.Count > 0)
					bVerpflegungsPreiseSuccess = cls_VerpflegungFunctions.Update_Preise(List_VerpflegungPreise, sHotelId, sSystemId);

				// Success only when every attempted update returned true.
				if ((bArrangementsSuccess) && (bArrangementsAktivSuccess) && (bArrangementsPreiseSuccess)
					&& (bVerpflegungsSuccess) && (bVerpflegungsAktivSuccess) && (bVerpflegungsPreiseSuccess) && (bKategorienSuccess))
					sReturn = cls_OTA_HotelProductNotifRSFunctions.Create_Success(sHotelId, sSystemId);
				else
				{
					// Collects one phrase per failed update, in a fixed order that differs from
					// the order of the updates.
					String sError = "";

					if (!bKategorienSuccess)
						sError += "Error when saving the categories, ";

					if (!bArrangementsAktivSuccess)
						sError += "Error when saving the active status of arrangements, ";

					if (!bArrangementsSuccess)
						sError += "Error when saving the arrangements, ";

					if (!bArrangementsPreiseSuccess)
						sError += "Error when saving the prices of arrangements, ";

					if (!bVerpflegungsAktivSuccess)
						sError += "Error when saving the active status of the meals, ";

					if (!bVerpflegungsSuccess)
						sError += "Error when saving the meals, ";

					if (!bVerpflegungsPreiseSuccess)
						sError += "Error when saving the prices of the meals, ";

					// Drops the trailing comma and space: if only the meal prices fail, the text
					// ends as "Error when saving the prices of the meals".
					if (sError.Length > 0)
						sError = sError.Substring(0, sError.Length - 2);

					// Any failed update gives error type 13, code 448, with the collected text.
					sReturn = cls_OTA_HotelProductNotifRSFunctions.Create_Error("13", "448", sError, sHotelId, sSystemId);
				}
			}
			catch (Exception ex)
			{
				// Logs and mails the exception, then rethrows it unchanged, so the caller receives
				// the exception instead of a response string.
				cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				cls_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}

			return sReturn;
		}

		/// <summary>
		/// Runs on a task started by Save_Daten for arrangement index i and adds validity rows for
		/// ArrangementId to List_ArrangementAktiv. Exceptions are logged and mailed but not
		/// rethrown, so Save_Daten carries on with whatever rows were added before the failure.
		/// </summary>
		private void Save_Gueltigkeit(ref List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementAktiv> List_ArrangementAktiv, 
			String sHotelId, IxneDex.BusinessLayer.Webservice.PMS.hotline.OTA_HotelProductNotifRQ.DatenHotelRQ DatenHotelRQ_Temp, int i, Guid ArrangementId)
		{
			Functions cls_Functions = new Functions();
			Webservice.ArrangementFunctions cls_ArrangementFunctions = new Webservice.ArrangementFunctions();

			try
			{
				// Nothing is added when the arrangement has no validity periods, not even the
				// default window.
				if ((DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementGueltigkeit != null) 
					&& (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementGueltigkeit.Count > 0))
				{
					// The first row is a default window from today to 31.12 two years ahead,
					// passed with false; the periods from the request follow, passed with true.
					cls_ArrangementFunctions.Add_ArrangementAktivZurListe(ref List_ArrangementAktiv, ArrangementId,
						DateTime.Now.ToString("dd.MM.yyyy"), new DateTime(DateTime.Now.AddYears(2).Year, 12, 31).ToString("dd.MM.yyyy"), sHotelId, false);

					for (int j = 0; j < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementGueltigkeit.Count; j++)
					{
						String sStart = "";
						String sEnde = "";

						if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementGueltigkeit[j].sStart != null)
							sStart = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementGueltigkeit[j].sStart;

						if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementGueltigkeit[j].sEnde != null)
							sEnde = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementGueltigkeit[j].sEnde;

						// A period with a blank start or end is added as is, without any date
						// check; otherwise both dates must pass Check_Datum and
						// Check_DatumVergangenheit, each of which takes them by ref and may
						// rewrite them.
						if ((String.IsNullOrWhiteSpace(sStart)) || (String.IsNullOrWhiteSpace(sEnde)) || ((cls_Functions.Check_Datum(ref sStart)) && (cls_Functions.Check_Datum(ref sEnde))
							&& (cls_Functions.Check_DatumVergangenheit(ref sStart, ref sEnde))))
						{
							cls_ArrangementFunctions.Add_ArrangementAktivZurListe(ref List_ArrangementAktiv, ArrangementId, sStart, sEnde, sHotelId, true);
						}
					}
				}
			}
			catch (Exception ex)
			{
				cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), 
					MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				cls_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}

		/// <summary>
		/// Runs on a task started by Save_Daten for arrangement index i and adds one row per
		/// accepted price to List_ArrangementPreise. Like Save_Gueltigkeit, it logs and mails
		/// exceptions without rethrowing them.
		/// </summary>
		private void Save_Preise(ref List<IxneDex.BusinessLayer.Webservice.Arrangement.ArrangementPreise> List_ArrangementPreise,
			String sHotelId, IxneDex.BusinessLayer.Webservice.PMS.hotline.OTA_HotelProductNotifRQ.DatenHotelRQ DatenHotelRQ_Temp, int i, 
			Guid ArrangementId, List<Kinderpreisstufen> List_Kinderpreisstufe, Guid AccountId)
		{
			Functions cls_Functions = new Functions();
			Webservice.ArrangementFunctions cls_ArrangementFunctions = new Webservice.ArrangementFunctions();

			try
			{
				if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate != null)
				{
					for (int j = 0; j < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate.Count; j++)
					{
						// Rates without ArrangementZeitraum are skipped, since both the dates and
						// the room category come from it.
						if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].ArrangementZeitraum != null)
						{
							String sStart = "";
							String sEnde = "";
							Guid KategorieId = System.Guid.Empty;

							if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].ArrangementZeitraum.sStart != null)
								sStart = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].ArrangementZeitraum.sStart;

							if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].ArrangementZeitraum.sEnde != null)
								sEnde = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].ArrangementZeitraum.sEnde;

							// sInvTypeCode is mapped to an internal category id; with no code or
							// no mapping KategorieId stays Guid.Empty, and Check_Kategorie below
							// decides.
							if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].ArrangementZeitraum.sInvTypeCode != null)
							{
								String sInvTypeCode = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].ArrangementZeitraum.sInvTypeCode;
								KategorieId = cls_Functions.Get_IdZumMappingIxneDex(sHotelId, sInvTypeCode, "HOTLINE", "KATEGORIE_ID", "KATEGORIE", AccountId.ToString());
							}

							// Because && binds tighter than ||, a blank start or end lets the rate
							// through without date checks; otherwise both dates must be valid and
							// pass Check_DatumVergangenheit.
							if ((String.IsNullOrWhiteSpace(sStart)) || (String.IsNullOrWhiteSpace(sEnde)) ||
								((cls_Functions.Check_Datum(ref sStart)) && (cls_Functions.Check_Datum(ref sEnde)))
								&& (cls_Functions.Check_DatumVergangenheit(ref sStart, ref sEnde)))
							{
								// Prices are added only for a category that Check_Kategorie
								// accepts for this hotel.
								if (cls_Functions.Check_Kategorie(sHotelId, KategorieId))
								{
									if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis != null)
									{
										for (int l = 0; l < DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis.Count; l++)
										{
											// Prices without sAgeQualifyingCode are ignored.
											if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sAgeQualifyingCode != null)
											{
												// Age code 8 stores the amount with its min and max
												// age and a child count of "0"; any other code
												// stores the amount with sNumberOfGuests as child
												// count and ages "0".
												if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sAgeQualifyingCode.Trim() == "8")
												{
													/*Erwachsene*/
													String sAmount = "";
													String sAgeGroup_AltersgruppeA = "";
													String sAgeGroup_AltersgruppeB = "";

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sAmountAfterTax != null)
														sAmount = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sAmountAfterTax;

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sMinAge != null)
														sAgeGroup_AltersgruppeA = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sMinAge;

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sMaxAge != null)
														sAgeGroup_AltersgruppeB = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sMaxAge;

													// All three values must parse, or the price is
													// dropped without an error; unlike the meal prices,
													// the end date is passed on unchanged.
													if ((cls_Functions.Check_Decimal(sAmount)) && (cls_Functions.Check_Integer(sAgeGroup_AltersgruppeA))
													   && (cls_Functions.Check_Integer(sAgeGroup_AltersgruppeB)))
													{
														cls_ArrangementFunctions.Add_ArrangementPreisZurListe(ref List_ArrangementPreise, ArrangementId, KategorieId, sStart, sEnde, sAmount, "0",
														   sAgeGroup_AltersgruppeA, sAgeGroup_AltersgruppeB, sHotelId, List_Kinderpreisstufe);
													}
												}
												else //Alle weiteren sind Kinderpreise in der RO oder Hauptsaison bei Hotline --> Alle anderen Arten erstmal gelten lassen
												{
													/*Kinder*/
													String sAmount = "";
													String sKinderanzahl = "";

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sAmountAfterTax != null)
														sAmount = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sAmountAfterTax;

													if (DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sNumberOfGuests != null)
														sKinderanzahl = DatenHotelRQ_Temp.HotelProdukte.HotelProdukt.TPA_Extensions.List_Arrangement[i].List_ArrangementRate[j].List_ArrangementPreis[l].sNumberOfGuests;

													// The amount must be a decimal and the guest count
													// an integer for the child price to be added.
													if ((cls_Functions.Check_Decimal(sAmount)) && (cls_Functions.Check_Integer(sKinderanzahl)))
													{
														cls_ArrangementFunctions.Add_ArrangementPreisZurListe(ref List_ArrangementPreise, ArrangementId, KategorieId, sStart, sEnde, sAmount, sKinderanzahl,
														   "0", "0", sHotelId, List_Kinderpreisstufe);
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
			catch (Exception ex)
			{
				cls_Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				cls_Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}
	}
}
