/*
 * Sends a cancellation for a stored reservation as an application/json message, following the same
 * steps as the booking path. It checks the hotel's interface, builds one message, posts it, marks
 * the reservation as fetched on an empty response, and logs request and response. Stornierung
 * carries only the hotel id, a timestamp, the booking number and a fixed cancellation flag.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Reflection;
using Newtonsoft.Json;
using IxneDex.BusinessLayer.Admin.Verwaltung;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Viato
{
	public class Stornierung
	{
		public string CaesarID{ get; set; }
		public string TimeStamp{ get; set; }
		public string BookingNumber{ get; set; }
		public string Cancellation{ get; set; }
	}

	public class StornierungFunctions
	{
		public StornierungFunctions()
		{
		}

		/// <summary>
		/// The trimmed, upper-cased sSystem is used only for the interface check. The logs receive
		/// it as passed.
		/// </summary>
		public void Send_Stornierung(global::IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem, string sLink)
		{
			Functions o_Functions = new Functions();

			try
			{
				if (o_Functions.Check_Schnittstelle(Reservierung_Datenbank.sHotelId, sSystem.Trim().ToUpper()))
				{
					// The list holds one message, or none for a null reservation, in which case
					// nothing is sent.
					List<string> L_Daten = Create_Xml(Reservierung_Datenbank);
					for (int i = 0; i < L_Daten.Count; i++)
					{
						string sMessage = o_Functions.Send_Request(sLink, L_Daten[i], "", "", "application/json; charset=utf-8");
						// As in the booking path, the status key is sResNr-iResZusatz even when
						// the message carried sResNrFremd.
						if (sMessage == "") o_Functions.Set_StatusReservierungAbgeholt(Reservierung_Datenbank.sResNr.ToString() + "-" + Reservierung_Datenbank.iResZusatz.ToString(), Reservierung_Datenbank.sHotelId, true);

						o_Functions.Write_ProtokollWebservice("Connect", L_Daten[i], "Viato-Stornierung", sLink + " Request", Reservierung_Datenbank.sHotelId, sSystem);
						o_Functions.Write_ProtokollWebservice("Connect", sMessage, "Viato-Stornierung", sLink + " Response", Reservierung_Datenbank.sHotelId, sSystem);
					}
				}
			}
			catch (Exception ex)
			{
				o_Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				o_Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}

		/// <summary>
		/// Any exception is logged and emailed, and the list is returned as it stood, which may be
		/// empty.
		/// </summary>
		private List<string> Create_Xml(global::IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Datenbank)
		{
			List<string> L_Daten = new List<string>();
			Functions o_Functions = new Functions();

			try
			{
				if (Reservierung_Datenbank != null)
				{
					Stornierung o_Sendung = new Stornierung();

					o_Sendung.CaesarID = Reservierung_Datenbank.sHotelId;
					o_Sendung.TimeStamp = DateTime.Now.ToString("o");
					o_Sendung.BookingNumber = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
					// Cancellation is always the string "1". The message has no field that could
					// express anything else.
					o_Sendung.Cancellation = "1";
					// The external number takes precedence here too, so a cancellation names the
					// same booking as the original booking message.
					if (!String.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd)) o_Sendung.BookingNumber = Reservierung_Datenbank.sResNrFremd;

					L_Daten.Add(o_Functions.Get_Json(o_Sendung));
				}

				return L_Daten;
			}
			catch (Exception ex)
			{
				o_Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				o_Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

				return L_Daten;
			}
		}
	}
}
