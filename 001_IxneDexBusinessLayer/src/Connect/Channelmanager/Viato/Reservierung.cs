/*
 * Turns one stored reservation into a booking message and posts it as application/json to a given
 * link, but only when the hotel's interface check passes. Reservierung, Bookingmadeby, Bookingdata
 * and Dailyrate are plain carriers that Functions.Get_Json turns into text. Send_Buchung asks
 * Create_Xml for the messages, sends each one, marks the reservation as fetched on an empty
 * response, and logs request and response. Create_Xml also spreads any gap between the stored
 * nightly total and the sum of the daily prices across the daily rates. Errors in both methods are
 * logged and emailed, never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using IxneDex.BusinessLayer.Admin.Verwaltung;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
	public class Reservierung
	{
		/// <summary>
		/// BookingMadeBy is created up front so Create_Xml can set its fields directly. BookingData
		/// stays null until Create_Xml assigns it.
		/// </summary>
		public Reservierung()
		{
			this.BookingMadeBy = new Bookingmadeby();
		}

		/// <summary>
		/// Every field is a string, so numbers, dates and flags are formatted in Create_Xml before
		/// being set.
		/// </summary>
		public string CaesarID { get; set; }
		public string TimeStamp { get; set; }
		public string BookingNumber { get; set; }
		public string ArrivalDay { get; set; }
		public string NumberOfNights { get; set; }
		public string NumberOfRooms { get; set; }
		public string Currency { get; set; }
		public string GuaranteedBooking { get; set; }
		public Bookingdata[] BookingData { get; set; }
		public Bookingmadeby BookingMadeBy { get; set; }
	}

	public class Bookingmadeby
	{
		public string Company { get; set; }
		public string Name { get; set; }
		public string Address { get; set; }
		public string ZIP { get; set; }
		public string Town { get; set; }
		public string Country { get; set; }
		public string CountryCode { get; set; }
		public string Phone { get; set; }
		public string Mail { get; set; }
	}
	public class Bookingdata
	{
		public string RoomCode { get; set; }
		public string PackageRate { get; set; }
		public Dailyrate[] DailyRates { get; set; }
		public string Occupancy { get; set; }
		public string NameOfGuest { get; set; }
	}

	public class Dailyrate
	{
		public string Day { get; set; }
		public string Rate { get; set; }
	}

	public class ReservierungFunctions
	{
		public ReservierungFunctions()
		{
		}

		/// <summary>
		/// sSystem is trimmed and upper-cased for the interface check and the mapping lookup, but
		/// the logs receive it unchanged.
		/// </summary>
		public void Send_Buchung(global::IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem, string sLink)
		{
			Functions o_Functions = new Functions();

			try
			{
				// When the check fails, nothing is built, sent or logged.
				if (o_Functions.Check_Schnittstelle(Reservierung_Datenbank.sHotelId, sSystem.Trim().ToUpper()))
				{
					List<string> L_Daten = Create_Xml(Reservierung_Datenbank, sSystem.Trim().ToUpper());
					for (int i = 0; i < L_Daten.Count; i++)
					{
						string sMessage = o_Functions.Send_Request(sLink, L_Daten[i], "", "", "application/json; charset=utf-8");
						// An empty response counts as success. The status key is always
						// sResNr-iResZusatz, even when the message carried sResNrFremd instead.
						if (sMessage == "") o_Functions.Set_StatusReservierungAbgeholt(Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString(), Reservierung_Datenbank.sHotelId, true);

						// Both log entries are written after every send, whether the response was
						// empty or not.
						o_Functions.Write_ProtokollWebservice("Connect", L_Daten[i], "Viato-Reservierung", sLink + " Request", Reservierung_Datenbank.sHotelId, sSystem);
						o_Functions.Write_ProtokollWebservice("Connect", sMessage, "Viato-Reservierung", sLink + " Response", Reservierung_Datenbank.sHotelId, sSystem);
					}
				}
			}
			catch (Exception ex)
			{
				// The exception is swallowed after logging and emailing, so the caller cannot tell
				// a failure from a refused check.
				o_Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				o_Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}

		/// <summary>
		/// Returns at most one message despite the list type. A null reservation yields an empty
		/// list.
		/// </summary>
		private List<string> Create_Xml(global::IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem)
		{
			List<string> L_Daten = new List<string>();
			Functions o_Functions = new Functions();

			try
			{
				if (Reservierung_Datenbank != null)
				{
					string sName = "";
					// The number of nights is the whole-day difference between departure and
					// arrival. It sizes DailyRates and divides the price gap.
					int iNaechte = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
					bool boolPriceAdjust = false;
					double dPriceAdjust = 0, dPriceAmount = 0;

					if (Reservierung_Datenbank.L_P != null)
					{
						double dPreisTotal = 0;

						// Sorting by Datum makes the daily rates follow the stay in order. The
						// sorted list replaces L_P on the passed reservation object.
						Reservierung_Datenbank.L_P = Reservierung_Datenbank.L_P.OrderBy(o => o.Datum).ToList();
						for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++) dPreisTotal += Reservierung_Datenbank.L_P[i].dPreis;

						// Worked example: dPreisNaechte 100, three daily prices of 30 each. The
						// gap is 10, and dPriceAmount is floor(333.33)/100 = 3.33. The loop below
						// turns the rates into 33.33, 33.33 and 33.34, which add up to 100.
						if (Reservierung_Datenbank.dPreisNaechte > dPreisTotal)
						{
							boolPriceAdjust = true;
							dPriceAdjust = Reservierung_Datenbank.dPreisNaechte - dPreisTotal;
							dPriceAmount = Math.Floor((dPriceAdjust / iNaechte) * 100) / 100;
						}
						else if (Reservierung_Datenbank.dPreisNaechte < dPreisTotal)
						{
							// When the stored total is below the daily sum, boolPriceAdjust stays
							// false, so the loop subtracts instead of adding.
							dPriceAdjust = dPreisTotal - Reservierung_Datenbank.dPreisNaechte;
							dPriceAmount = Math.Floor((dPriceAdjust / iNaechte) * 100) / 100;
						}
					}


					Reservierung o_Sendung = new Reservierung();

					o_Sendung.CaesarID = Reservierung_Datenbank.sHotelId;
					// The round-trip "o" format writes local time with its offset.
					o_Sendung.TimeStamp = DateTime.Now.ToString("o");
					o_Sendung.BookingNumber = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
					o_Sendung.ArrivalDay = o_Functions.Get_XmlDatum(Reservierung_Datenbank.Anreise);
					o_Sendung.NumberOfNights = iNaechte.ToString(); ;
					o_Sendung.NumberOfRooms = "1";
					o_Sendung.GuaranteedBooking = "no";
					// An external reservation number, when present, replaces the internal
					// sResNr-iResZusatz number.
					if (!String.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd)) o_Sendung.BookingNumber = Reservierung_Datenbank.sResNrFremd;
					// Any non-null sTokenKK marks the booking as guaranteed.
					if (Reservierung_Datenbank.sTokenKK != null) o_Sendung.GuaranteedBooking = "yes";

					// Only the first guest's name is sent. With no guests the name stays empty.
					if (Reservierung_Datenbank.L_G != null && Reservierung_Datenbank.L_G.Count > 0) sName = Reservierung_Datenbank.L_G[0].sVorname + " " + Reservierung_Datenbank.L_G[0].sNachname;

					// PackageRate carries the nightly total only when AId is set; otherwise it is
					// "0". RoomCode comes from the category mapping in both branches.
					if (Reservierung_Datenbank.AId != Guid.Empty) o_Sendung.BookingData = new Bookingdata[1] {new Bookingdata {
						RoomCode = o_Functions.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, sSystem, "KATEGORIE_ID", ""), 
						PackageRate = Reservierung_Datenbank.dPreisNaechte.ToString(), 
						Occupancy = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString(), 
						NameOfGuest = sName} };
					else o_Sendung.BookingData = new Bookingdata[1] {new Bookingdata {
						RoomCode = o_Functions.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, sSystem, "KATEGORIE_ID", ""), 
						PackageRate = "0", 
						Occupancy = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString(), 
						NameOfGuest = sName} };

					if (Reservierung_Datenbank.L_P != null)
					{
						// The array has one slot per night, independent of how many price entries
						// exist.
						o_Sendung.BookingData[0].DailyRates = new Dailyrate[iNaechte];

						double dPricePos = 0;
						for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
						{
							double dRate = Reservierung_Datenbank.L_P[i].dPreis;

							// The gap is spread only when it reaches at least 0.01 per night. For
							// example, a gap of 0.02 over three nights floors to 0, and the rates
							// go out unchanged.
							if (dPriceAmount > 0)
							{
								dPricePos += dPriceAmount;

								if (boolPriceAdjust)
								{
									dRate += dPriceAmount;
									// The last entry takes the rounding remainder, so the adjusted
									// rates sum to dPreisNaechte.
									if (i == Reservierung_Datenbank.L_P.Count - 1) dRate += dPriceAdjust - dPricePos;
								}
								else
								{
									dRate -= dPriceAmount;
									if (i == Reservierung_Datenbank.L_P.Count - 1) dRate -= dPriceAdjust - dPricePos;
								}
							}

							// Day is the 1-based position in the sorted list. Rate uses the
							// default double.ToString formatting.
							o_Sendung.BookingData[0].DailyRates[i] = new Dailyrate { Day = (i + 1).ToString(), Rate = dRate.ToString() };
						}

						// Nights with no price entry are padded with a rate of "0".
						for (int i = Reservierung_Datenbank.L_P.Count; i < iNaechte; i++) o_Sendung.BookingData[0].DailyRates[i] = new Dailyrate { Day = (i + 1).ToString(), Rate = "0" };
					}

					o_Sendung.BookingMadeBy.Address = Reservierung_Datenbank.sReStrasse;
					o_Sendung.BookingMadeBy.Mail = Reservierung_Datenbank.sReEmail;
					o_Sendung.BookingMadeBy.Company = Reservierung_Datenbank.sReFirma;
					// The country name and the country code are both derived from the same
					// enumReLand value.
					o_Sendung.BookingMadeBy.Country = o_Functions.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand);
					o_Sendung.BookingMadeBy.CountryCode = o_Functions.Get_Land(Reservierung_Datenbank.enumReLand);
					o_Sendung.BookingMadeBy.Name = Reservierung_Datenbank.sReVorname + " " + Reservierung_Datenbank.sReNachname;
					o_Sendung.BookingMadeBy.Town = Reservierung_Datenbank.sReOrt;
					o_Sendung.BookingMadeBy.ZIP = Reservierung_Datenbank.sRePlz;
					o_Sendung.BookingMadeBy.Phone = Reservierung_Datenbank.sReTelefon;

					L_Daten.Add(o_Functions.Get_Json(o_Sendung));
				}

				return L_Daten;
			}
			catch (Exception ex)
			{
				// The error is logged and emailed, and the list is returned as it stood, so the
				// caller sends nothing.
				o_Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				o_Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

				return L_Daten;
			}
		}
	}
}
