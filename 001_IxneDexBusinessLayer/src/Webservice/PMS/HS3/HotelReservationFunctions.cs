/*
 * Turns database reservation rows into one string of reservation XML. Get_Xml merges rows that
 * share a reservation number (the external one when set) and a booking or cancellation type into
 * one HotelReservation.Reservierung, summing guests and price and widening the stay. It then calls
 * Get_Zimmer once per row, so each row becomes its own room. Get_Zimmer fills guest counts through
 * Get_ZimmerGaeste and nightly rates through Get_ZimmerRaten. Get_Xml and the three helpers each
 * log an exception to the protocol and by e-mail with the hotel id, then rethrow, so one failing
 * row ends the whole call.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using static IxneDex.BusinessLayer.Webservice.PMS.HS3.HotelReservation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.HS3
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
	using IxneDex = global::IxneDex;
	public class HotelReservationFunctions
	{
		public HotelReservationFunctions()
		{
		}

		/// <summary>
		/// Returns the concatenated XML of all merged reservations, or an empty string for an empty
		/// input list. Rows are handled in list order. The first row of a group fixes the header
		/// data (guest name, address, currency, created date), and later rows only add to it.
		/// </summary>
		public string Get_Xml(List<IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung> List_ReservierungDatenbank, string sSystem, string sHotelId)
		{
			Functions functions = new Functions();
			string str = "";
			string item;
			try
			{
				SqlFunctions sqlFunction = new SqlFunctions();
				List<HotelReservation.Reservierung> reservierungs = new List<HotelReservation.Reservierung>();
				for (int i = 0; i < List_ReservierungDatenbank.Count; i++)
				{
					// Set only when a new reservation object is built, so that only new objects
					// are appended to the list at the end of the loop.
					bool flag = false;
					// The type is "14" for a booking and "15" for a cancellation. Because it is
					// part of the lookup key, a cancelled row and a live row with the same number
					// go into separate reservations.
					string str3 = "14";
					if (List_ReservierungDatenbank[i].bStorno)
					{
						str3 = "15";
					}
					// The board code defaults to "14" and becomes "19" when the category has at
					// least one active entry in L_V and bHotlineV4Aktiv is off. Get_Zimmer passes
					// it on as the rate's meal plan.
					string str4 = "14";
					KategorieFunctions kategorieFunction = new KategorieFunctions();
					IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions allgemeinFunction = new IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions();
					IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein allgeDB = allgemeinFunction.Get_Allgemein(List_ReservierungDatenbank[i].sHotelId);
					IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie category = kategorieFunction.Get_Kategorie(List_ReservierungDatenbank[i].KId, "", List_ReservierungDatenbank[i].sHotelId);
					if (category.L_V != null && !category.bHotlineV4Aktiv)
					{
						for (int j = 0; j < category.L_V.Count; j++)
						{
							if (category.L_V[j].bAktiv)
							{
								str4 = "19";
							}
						}
					}
					HotelReservation.Reservierung reservierung = reservierungs.FirstOrDefault((HotelReservation.Reservierung x) => {
						if (x.Id.sTyp != str3)
						{
							return false;
						}
						return x.Id.sID == List_ReservierungDatenbank[i].sResNr;
					});
					// The grouping key is the external reservation number when it is not blank,
					// otherwise the internal sResNr, always combined with the type in str3.
					if (!string.IsNullOrWhiteSpace(List_ReservierungDatenbank[i].sResNrFremd))
					{
						reservierung = reservierungs.FirstOrDefault((HotelReservation.Reservierung x) => {
							if (x.Id.sTyp != str3)
							{
								return false;
							}
							return x.Id.sID == List_ReservierungDatenbank[i].sResNrFremd;
						});
					}
					else
					{
						reservierung = reservierungs.FirstOrDefault((HotelReservation.Reservierung x) => {
							if (x.Id.sTyp != str3)
							{
								return false;
							}
							return x.Id.sID == List_ReservierungDatenbank[i].sResNr;
						});
					}
					// No earlier row with this key, so a complete header is built. Created and
					// modified are both the booking date in round-trip "o" format.
					if (reservierung == null)
					{
						reservierung = new HotelReservation.Reservierung();
						flag = true;
						reservierung.sReservierungsStatus = "Reserved";
						reservierung.sErstellt = List_ReservierungDatenbank[i].Buchungsdatum.ToString("o");
						reservierung.sBearbeitet = List_ReservierungDatenbank[i].Buchungsdatum.ToString("o");
						reservierung.Id.sID = List_ReservierungDatenbank[i].sResNr;
						reservierung.Id.sTyp = str3;
						if (!string.IsNullOrWhiteSpace(List_ReservierungDatenbank[i].sResNrFremd))
						{
							reservierung.Id.sID = List_ReservierungDatenbank[i].sResNrFremd;
						}
						// The guest count is adults plus children, kept as a string because later
						// rows of the same group parse and add to it.
						reservierung.Informationen.AllgemeinGaeste.AllgemeinGast.sAnzahl = (List_ReservierungDatenbank[i].iAnzErw + List_ReservierungDatenbank[i].iAnzKind).ToString();
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sCode = functions.Get_Land(List_ReservierungDatenbank[i].enumReLand);
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sCdataOrt = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReOrt, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sCdataPlz = functions.Check_Umlaute(List_ReservierungDatenbank[i].sRePlz, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sCdataStrasse = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReStrasse, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sCdataEmail = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReEmail, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sCdataNachname = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReNachname, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sCdataVorname = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReVorname, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinTelefon.sTelefonnummer = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReTelefon, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.AllgemeinZeitraum.sStart = functions.Get_XmlDatum(List_ReservierungDatenbank[i].Anreise);
						reservierung.Informationen.AllgemeinZeitraum.sEnde = functions.Get_XmlDatum(List_ReservierungDatenbank[i].Abreise);
						// The duration is whole days between departure and arrival. For example,
						// arrival on day 1 and departure on day 4 give "3".
						reservierung.Informationen.AllgemeinZeitraum.sDauer = List_ReservierungDatenbank[i].Abreise.Subtract(List_ReservierungDatenbank[i].Anreise).Days.ToString();
						// "F" gives two decimals in the current culture, and any comma is replaced
						// by a dot, so 150.5 becomes "150.50".
						reservierung.Informationen.Preis.sBetrag = List_ReservierungDatenbank[i].dPreisNaechte.ToString("F").Replace(",", ".");
						// Only Frau and Herr are mapped, to "Mrs"/"Female" and "Mr"/"Male". Any
						// other salutation leaves both fields unset.
						switch (List_ReservierungDatenbank[i].enumRechnungAnrede)
						{
							case IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau:
							{
								reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mrs";
								reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Female";
								break;
							}
							case IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr:
							{
								reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mr";
								reservierung.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Male";
								break;
							}
						}
						// Only these four currencies are mapped. Any other value leaves the header
						// currency unset.
						switch (List_ReservierungDatenbank[i].enumWaehrung)
						{
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
							{
								reservierung.Informationen.Preis.sWaehrung = "EUR";
								break;
							}
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
							{
								reservierung.Informationen.Preis.sWaehrung = "USD";
								break;
							}
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
							{
								reservierung.Informationen.Preis.sWaehrung = "GBP";
								break;
							}
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
							{
								reservierung.Informationen.Preis.sWaehrung = "CHF";
								break;
							}
						}
						reservierung.Informationen.Reservierungsnummer.sNummer = List_ReservierungDatenbank[i].sResNr;
						reservierung.Informationen.Reservierungsnummer.sQuelle1 = functions.Check_Umlaute(List_ReservierungDatenbank[i].sQuelle, List_ReservierungDatenbank[i].sHotelId, "");
						reservierung.Informationen.Reservierungsnummer.sQuelle2 = "ixnedex";
						reservierung.Informationen.Reservierungsnummer.sTyp = str3;
						if (!string.IsNullOrWhiteSpace(List_ReservierungDatenbank[i].sResNrFremd))
						{
							reservierung.Informationen.Reservierungsnummer.sNummer = List_ReservierungDatenbank[i].sResNrFremd;
						}
					}
					else
					{
						// Merging into an existing group changes the object that is already in the
						// list. For example, a first row with 2 adults and 1 child gives "3", and
						// a second row with 2 adults makes it "5".
						reservierung.Informationen.AllgemeinGaeste.AllgemeinGast.sAnzahl = string.Concat(Convert.ToInt32(reservierung.Informationen.AllgemeinGaeste.AllgemeinGast.sAnzahl) + List_ReservierungDatenbank[i].iAnzErw + List_ReservierungDatenbank[i].iAnzKind);
						reservierung.Informationen.Preis.sBetrag = (Convert.ToDouble(reservierung.Informationen.Preis.sBetrag.Replace(".", ",")) + List_ReservierungDatenbank[i].dPreisNaechte).ToString("F").Replace(",", ".");
						// The group period widens to the earliest arrival and latest departure.
						// Rows from day 1 to day 3 and from day 2 to day 5 give day 1 to day 5.
						if (List_ReservierungDatenbank[i].Anreise.Date < Convert.ToDateTime(reservierung.Informationen.AllgemeinZeitraum.sStart))
						{
							reservierung.Informationen.AllgemeinZeitraum.sStart = functions.Get_XmlDatum(List_ReservierungDatenbank[i].Anreise);
						}
						if (List_ReservierungDatenbank[i].Abreise.Date > Convert.ToDateTime(reservierung.Informationen.AllgemeinZeitraum.sEnde))
						{
							reservierung.Informationen.AllgemeinZeitraum.sEnde = functions.Get_XmlDatum(List_ReservierungDatenbank[i].Abreise);
						}
						// The duration is recomputed from the widened period, so the example above
						// gives "4" and not the sum of the rows' nights.
						reservierung.Informationen.AllgemeinZeitraum.sDauer = Convert.ToDateTime(reservierung.Informationen.AllgemeinZeitraum.sEnde).Subtract(Convert.ToDateTime(reservierung.Informationen.AllgemeinZeitraum.sStart)).Days.ToString();
					}
					// Runs for new and merged groups alike, adding one room per database row with
					// that row's own dates, price and category.
					this.Get_Zimmer(ref reservierung, List_ReservierungDatenbank[i], sSystem, str4, allgeDB.sHotelname);
					if (List_ReservierungDatenbank[i].L_G != null)
					{
						// One guest profile is added per entry in L_G. Each profile is filled from
						// the reservation's billing name, address, e-mail and phone, not from the
						// entry itself.
						for (int k = 0; k < List_ReservierungDatenbank[i].L_G.Count; k++)
						{
							HotelReservation.GaesteInformationen.GaesteGastProfile gaesteGastProfile = new HotelReservation.GaesteInformationen.GaesteGastProfile();
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.sTyp = "1";
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.GaesteLand.sLaendercode = functions.Get_Land(List_ReservierungDatenbank[i].enumReLand);
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sCdataOrt = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReOrt, List_ReservierungDatenbank[i].sHotelId, "");
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sCdataPlz = functions.Check_Umlaute(List_ReservierungDatenbank[i].sRePlz, List_ReservierungDatenbank[i].sHotelId, "");
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sCdataStrasse = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReStrasse, List_ReservierungDatenbank[i].sHotelId, "");
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sCdataEmail = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReEmail, List_ReservierungDatenbank[i].sHotelId, "");
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sCdataVorname = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReVorname, List_ReservierungDatenbank[i].sHotelId, "");
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sCdataNachname = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReNachname, List_ReservierungDatenbank[i].sHotelId, "");
							gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteTelefon.sTelefonnummer = functions.Check_Umlaute(List_ReservierungDatenbank[i].sReTelefon, List_ReservierungDatenbank[i].sHotelId, "");
							switch (List_ReservierungDatenbank[i].enumRechnungAnrede)
							{
								case IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau:
								{
									gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "Female";
									// Guest profiles use the German salutations "Frau"/"Herr",
									// while the header above uses "Mrs"/"Mr".
									gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Frau";
									break;
								}
								case IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Herr:
								{
									gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "Male";
									gaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Herr";
									break;
								}
							}
							reservierung.Gaeste.List_GaesteGastProfile.Add(gaesteGastProfile);
						}
					}
					// Groups found by lookup are already in the list and are changed in place, so
					// only new ones are added here.
					if (flag)
					{
						reservierungs.Add(reservierung);
					}
				}
				XmlSerializerNamespaces xmlSerializerNamespace = new XmlSerializerNamespaces();
				// The empty prefix and namespace stop the serializer from writing its default
				// xsi/xsd namespace declarations on each root element.
				xmlSerializerNamespace.Add(string.Empty, string.Empty);
				System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(HotelReservation.Reservierung));
				for (int l = 0; l < reservierungs.Count; l++)
				{
					// Each reservation is serialised on its own through Get_ResponseXml. The first
					// 39 characters of each result are dropped before the pieces are joined one
					// after another into the returned string.
					str = string.Concat(str, functions.Get_ResponseXml(xmlSerializer, reservierungs[l], xmlSerializerNamespace, "UTF-8").Substring(39));
				}
				item = str;
			}
			catch (Exception exception)
			{
				// The error is logged and mailed under the sHotelId argument, then rethrown with
				// its original stack.
				functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				throw;
			}
			return item;
		}

		/// <summary>
		/// Builds one room from a single database row and appends it to the reservation's
		/// List_Zimmer. The row's category is mapped to the external system's room code, and
		/// sVerpflegung is used as the rate's meal plan code.
		/// </summary>
		private void Get_Zimmer(ref HotelReservation.Reservierung Reservierung_Temp, IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem, string sVerpflegung, string sHotelname)
		{
			Functions functions = new Functions();
			try
			{
				HotelReservation.ZimmerInformationen.Zimmer zimmer = new HotelReservation.ZimmerInformationen.Zimmer();
				// Guests and rates are filled first. The fixed fields below do not touch the guest
				// list or the rate list those helpers fill.
				this.Get_ZimmerGaeste(ref zimmer, Reservierung_Datenbank);
				this.Get_ZimmerRaten(ref zimmer, Reservierung_Datenbank);
				zimmer.sStatus = "Reserved";
				// The room index is always "0", even when a merged reservation holds several
				// rooms.
				zimmer.sIndex = "0";
				zimmer.ZimmerGaeste.sProZimmer = "1";
				zimmer.ZimmerHotelInfo.sHotelId = Reservierung_Datenbank.sHotelId;
				zimmer.ZimmerHotelInfo.sHotelname = functions.Check_Umlaute(sHotelname, Reservierung_Datenbank.sHotelId, "");
				zimmer.ZimmerZeitraum.sStart = functions.Get_XmlDatum(Reservierung_Datenbank.Anreise);
				zimmer.ZimmerZeitraum.sEnde = functions.Get_XmlDatum(Reservierung_Datenbank.Abreise);
				zimmer.ZimmerZeitraum.sDauer = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString();
				zimmer.ZimmerTypen.ZimmerTyp.sAnzahl = "1";
				zimmer.ZimmerRaten.ZimmerRate.sAnzahl = "1";
				// The default rate reservation number is sResNr and iResZusatz joined by a hyphen,
				// e.g. "1234-2". Further down it is replaced by the external number when one is
				// set.
				zimmer.ZimmerRaten.ZimmerRate.sReservierungsnummer = string.Concat(Reservierung_Datenbank.sResNr, "-", Reservierung_Datenbank.iResZusatz.ToString());
				zimmer.ZimmerPreis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString("F").Replace(",", ".");
				// The category id is translated via the mapping table for the system name, trimmed
				// and upper-cased, under the "KATEGORIE_ID" key. The same code is copied to the
				// rate category below, so both always agree.
				zimmer.ZimmerTypen.ZimmerTyp.sZimmerCode = functions.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, sSystem.Trim().ToUpper(), "KATEGORIE_ID", "");
				zimmer.ZimmerTypen.ZimmerTyp.ZimmerBeschreibung.sName = functions.Check_Umlaute(Reservierung_Datenbank.sKBez, Reservierung_Datenbank.sHotelId, "");
				zimmer.ZimmerRaten.ZimmerRate.sKategorie = zimmer.ZimmerTypen.ZimmerTyp.sZimmerCode;
				zimmer.ZimmerRaten.ZimmerRate.sVerpflegung = sVerpflegung;
				if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
				{
					zimmer.ZimmerRaten.ZimmerRate.sReservierungsnummer = Reservierung_Datenbank.sResNrFremd;
				}
				switch (Reservierung_Datenbank.enumWaehrung)
				{
					case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
					{
						zimmer.ZimmerPreis.sWaehrung = "EUR";
						break;
					}
					case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
					{
						zimmer.ZimmerPreis.sWaehrung = "USD";
						break;
					}
					case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
					{
						zimmer.ZimmerPreis.sWaehrung = "GBP";
						break;
					}
					case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
					{
						zimmer.ZimmerPreis.sWaehrung = "CHF";
						break;
					}
				}
				Reservierung_Temp.List_Zimmer.Add(zimmer);
			}
			catch (Exception exception)
			{
				functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Replaces the room's guest list with up to two entries: adults with age code "10" and
		/// children with age code "8". A count of zero or less gives no entry, so a row with no
		/// adults and no children yields an empty list.
		/// </summary>
		private void Get_ZimmerGaeste(ref HotelReservation.ZimmerInformationen.Zimmer Zimmer_Temp, IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Datenbank)
		{
			try
			{
				Zimmer_Temp.ZimmerGaeste.GastAnzahl = new List<HotelReservation.ZimmerInformationen.ZimmerGast>();
				if (Reservierung_Datenbank.iAnzErw > 0)
				{
					Zimmer_Temp.ZimmerGaeste.GastAnzahl.Add(new HotelReservation.ZimmerInformationen.ZimmerGast()
					{ 
						sAnzahlGaeste = Reservierung_Datenbank.iAnzErw.ToString(),
						sCodeAlter = "10"
					});
				}
				if (Reservierung_Datenbank.iAnzKind > 0)
				{
					Zimmer_Temp.ZimmerGaeste.GastAnzahl.Add(new HotelReservation.ZimmerInformationen.ZimmerGast()
					{ 
						sAnzahlGaeste = Reservierung_Datenbank.iAnzKind.ToString(),
						sCodeAlter = "8"
					});
				}
			}
			catch (Exception exception)
			{
				Functions functions = new Functions();
				functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Writes one rate per entry in L_P, one per night, sorted by date. The nightly prices are
		/// adjusted so that they add up to dPreisNaechte. L_P null or empty yields no rates.
		/// </summary>
		private void Get_ZimmerRaten(ref HotelReservation.ZimmerInformationen.Zimmer Zimmer_Temp, IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Datenbank)
		{
			Functions functions = new Functions();
			try
			{
				if (Reservierung_Datenbank.L_P != null)
				{
					// The sorted list is assigned back to the row object, so the caller's row
					// keeps the date order after this call.
					Reservierung_Datenbank.L_P = Enumerable.ToList<IxneDex.BusinessLayer.Admin.Verwaltung.Preis>(Enumerable.OrderBy<IxneDex.BusinessLayer.Admin.Verwaltung.Preis, DateTime>(Reservierung_Datenbank.L_P, (IxneDex.BusinessLayer.Admin.Verwaltung.Preis o) => o.Datum));
					int totalDays = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
					double preis = 0;
					bool AufschlagVorhanden = false;
					double AufschlagTotal = 0;
					double AufschlagStueck = 0;
					double AufschlagCounter = 0;
					// The number of price entries, not the nights between arrival and departure,
					// is used as the divisor for spreading the difference.
					if (totalDays != Reservierung_Datenbank.L_P.Count)
					{
						totalDays = Reservierung_Datenbank.L_P.Count;
					}
					for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
					{
						preis = preis + Reservierung_Datenbank.L_P[i].dPreis;
					}
					// A total above the nightly sum is spread as a surcharge, and a total below it
					// as a reduction. Equal amounts leave the share at 0, so prices stay
					// unchanged.
					if (Reservierung_Datenbank.dPreisNaechte > preis)
					{
						AufschlagVorhanden = true;
						AufschlagTotal = Reservierung_Datenbank.dPreisNaechte - preis;
						// The per-night share is rounded down to whole cents. For example, a total
						// of 310 against three nights of 100 gives a difference of 10 and a share
						// of 3.33.
						AufschlagStueck = Math.Floor(AufschlagTotal / (double)totalDays * 100) / 100;
					}
					else if (Reservierung_Datenbank.dPreisNaechte < preis)
					{
						AufschlagTotal = preis - Reservierung_Datenbank.dPreisNaechte;
						AufschlagStueck = Math.Floor(AufschlagTotal / (double)totalDays * 100) / 100;
					}
					for (int j = 0; j < Reservierung_Datenbank.L_P.Count; j++)
					{
						double dPreis = Reservierung_Datenbank.L_P[j].dPreis;
						// When the share rounds down to 0, for example 0.02 spread over 3 nights,
						// no night is adjusted and the nightly prices keep their original sum.
						if (AufschlagStueck > 0)
						{
							AufschlagCounter = AufschlagCounter + AufschlagStueck;
							if (AufschlagVorhanden)
							{
								dPreis = dPreis + AufschlagStueck;
								// The last night also takes the rounding remainder. In the 310
								// example the counter reaches 9.99, so the last night is 100 +
								// 3.33 + 0.01 = 103.34 and the nights sum to 310.00.
								if (j == Reservierung_Datenbank.L_P.Count - 1)
								{
									dPreis = dPreis + (AufschlagTotal - AufschlagCounter);
								}
							}
							else
							{
								dPreis = dPreis - AufschlagStueck;
								if (j == Reservierung_Datenbank.L_P.Count - 1)
								{
									dPreis = dPreis - (AufschlagTotal - AufschlagCounter);
								}
							}
						}
						// Each rate covers exactly one day: start and end are both that night's
						// date, with unit "Day" and multiplier "1".
						HotelReservation.ZimmerInformationen.Rate rate = new HotelReservation.ZimmerInformationen.Rate()
						{ 
							sRateTimeUnit = "Day",
							sUnitMultiplier = "1",
							sStart = functions.Get_XmlDatum(Reservierung_Datenbank.L_P[j].Datum),
							sEnde = functions.Get_XmlDatum(Reservierung_Datenbank.L_P[j].Datum)
						};
						// Base and total carry the same adjusted nightly amount, formatted with
						// two decimals and a dot. An unmapped currency leaves both currency fields
						// unset.
						rate.ZimmerPreisBase.sBetrag = dPreis.ToString("F").Replace(",", ".");
						rate.ZimmerPreisTotal.sBetrag = dPreis.ToString("F").Replace(",", ".");
						switch (Reservierung_Datenbank.enumWaehrung)
						{
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
							{
								rate.ZimmerPreisBase.sWaehrung = "EUR";
								rate.ZimmerPreisTotal.sWaehrung = "EUR";
								break;
							}
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
							{
								rate.ZimmerPreisBase.sWaehrung = "USD";
								rate.ZimmerPreisTotal.sWaehrung = "USD";
								break;
							}
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
							{
								rate.ZimmerPreisBase.sWaehrung = "GBP";
								rate.ZimmerPreisTotal.sWaehrung = "GBP";
								break;
							}
							case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
							{
								rate.ZimmerPreisBase.sWaehrung = "CHF";
								rate.ZimmerPreisTotal.sWaehrung = "CHF";
								break;
							}
						}
						Zimmer_Temp.ZimmerRaten.ZimmerRate.List_Rate.Add(rate);
					}
				}
			}
			catch (Exception exception)
			{
				functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, exception.Message, exception.StackTrace);
				throw;
			}
		}
	}
}
