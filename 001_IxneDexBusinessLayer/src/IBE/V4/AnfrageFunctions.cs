/*
 * Builds and sends e-mail booking requests for dates that cannot be booked online. Get_Anfrage
 * reads the hotel's contact settings and composes a prefilled request text, in German or English,
 * from the selected arrangement and the active rooms of an IBE booking. Once the guest has
 * completed the form, Send_Anfrage reloads the hotel address, assembles the mail body and sends it
 * over SMTP to the hotel with the guest in copy. Both methods log and rethrow exceptions.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Text;

using PortalBusinessLayer = IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.IBE.V4
{
	public class AnfrageFunctions
	{
		public AnfrageFunctions() { }

		/// <summary>
		/// Reads the hotel's settings row; at least one row must exist, or Rows[0] throws. German
		/// text requires both that sSprache contains "de" and that enumSprache is deutsch. Anything
		/// else, such as sSprache "de" with another enumSprache, gives English.
		/// </summary>
		public Anfrage Get_Anfrage(IBE IBE_Temp)
		{
			PortalBusinessLayer.AllgemeinFunctions PortalAllgemein = new PortalBusinessLayer.AllgemeinFunctions();
			Functions CaesarFunctions = new Functions();
			try
			{
				DataTable dtAllgemein = PortalAllgemein.Get_AllgemeinDataTable(IBE_Temp.sHotelId, "EMAIL1, TELEFON, SPRACHE, LOGO_DATEINAME, INTERNET");

				Anfrage Anfrage_Temp = new Anfrage();

				if (IBE_Temp != null)
				{
					Anfrage_Temp.sHotelId = IBE_Temp.sHotelId;
					Anfrage_Temp.sSprache = IBE_Temp.sSprache;
					Anfrage_Temp.sUser = IBE_Temp.sUser;
					Anfrage_Temp.sEmailHotel = CaesarFunctions.Check_NullValues(dtAllgemein.Rows[0]["EMAIL1"], "STRING").ToString();
					Anfrage_Temp.sTelefon = CaesarFunctions.Check_NullValues(dtAllgemein.Rows[0]["TELEFON"], "STRING").ToString();
					// SPRACHE is read as an int and cast to the language enum; Send_Anfrage later
					// picks the mail labels from this value alone.
					Anfrage_Temp.enumSprache = (PortalBusinessLayer.Allgemein.EnumSprache)CaesarFunctions.Check_NullValues(dtAllgemein.Rows[0]["SPRACHE"], "INT");
					Anfrage_Temp.sLogo = CaesarFunctions.Check_NullValues(dtAllgemein.Rows[0]["LOGO_DATEINAME"], "STRING").ToString();
					Anfrage_Temp.sHomepage = CaesarFunctions.Check_NullValues(dtAllgemein.Rows[0]["INTERNET"], "STRING").ToString();

					if (IBE_Temp.sSprache.Contains("de") && IBE_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
					{
						Anfrage_Temp.sEmailText = "Sehr geehrte Damen und Herren, \r\n\r\nda eine Online-Buchung für den von mir vorgegebenen Termin nicht möglich ist, sende ich Ihnen hiermit eine E-Mail Anfrage.\r\n\r\nIch möchte Folgendes buchen:\r\n";
					}
					else
					{
						Anfrage_Temp.sEmailText = "Dear Ladies and Gentlemen, \r\nas it is not possible to book online for the date given by me, I am sending you an e-mail request.\r\nI would like to book the following:\r\n";
					}

					// The arrangement line is added only when sArrId is not the empty Guid text
					// and an arrangement with that Id is in L_Arr.
					if (IBE_Temp.sArrId != Guid.Empty.ToString() && IBE_Temp.L_Arr != null)
					{
						Arrangement Arr_Temp = IBE_Temp.L_Arr.FirstOrDefault(o => o.Id == Guid.Parse(IBE_Temp.sArrId));
						if (Arr_Temp != null)
						{
							if (IBE_Temp.sSprache.Contains("de") && IBE_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
							{
								Anfrage_Temp.sEmailText += "Angebot \"" + Arr_Temp.sBez + "\"\r\n";
							}
							else
							{
								Anfrage_Temp.sEmailText += "Offer \"" + Arr_Temp.sBez + "\"\r\n";
							}
						}
					}

					// Each active room adds one line. For example, 1 adult and 2 children aged 4
					// and 7 give "1 Zimmer vom <Anreise> bis <Abreise> für 1 Erwachsenen und 2
					// Kinder (4, 7 Jahre)" in German and "1 room from ... for 1 adult and 2
					// children (4, 7 years)" in English. Dates are inserted as the stored text.
					if (IBE_Temp.L_BZ != null)
					{
						for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
						{
							if (IBE_Temp.L_BZ[i].bAktiv)
							{
								if (IBE_Temp.sSprache.Contains("de") && IBE_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
								{
									Anfrage_Temp.sEmailText += "1 Zimmer vom " + IBE_Temp.L_BZ[i].sAnreise + " bis " + IBE_Temp.L_BZ[i].sAbreise + " für " + IBE_Temp.L_BZ[i].iAnzErwachsene.ToString() + " Erwachsene";
									// German adds "n" only for exactly one adult, while English
									// adds "s" only for more than one.
									if (IBE_Temp.L_BZ[i].iAnzErwachsene == 1)
									{
										Anfrage_Temp.sEmailText += "n";
									}
								}
								else
								{
									Anfrage_Temp.sEmailText += "1 room from " + IBE_Temp.L_BZ[i].sAnreise + " to " + IBE_Temp.L_BZ[i].sAbreise + " for " + IBE_Temp.L_BZ[i].iAnzErwachsene.ToString() + " adult";
									if (IBE_Temp.L_BZ[i].iAnzErwachsene > 1)
									{
										Anfrage_Temp.sEmailText += "s";
									}
								}

								if (IBE_Temp.L_BZ[i].iAnzKinder > 0)
								{
									if (IBE_Temp.sSprache.Contains("de") && IBE_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
									{
										Anfrage_Temp.sEmailText += " und " + IBE_Temp.L_BZ[i].iAnzKinder.ToString() + " Kind";
										if (IBE_Temp.L_BZ[i].iAnzKinder > 1)
										{
											Anfrage_Temp.sEmailText += "er";
										}
									}
									else
									{
										Anfrage_Temp.sEmailText += " and " + IBE_Temp.L_BZ[i].iAnzKinder.ToString() + " child";
										if (IBE_Temp.L_BZ[i].iAnzKinder > 1)
										{
											Anfrage_Temp.sEmailText += "ren";
										}
									}

									// Lists one age per child, starting at iAltK1; at most ten
									// ages are written, so an eleventh child gets no age.
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 1)
									{
										Anfrage_Temp.sEmailText += " (" + IBE_Temp.L_BZ[i].iAltK1.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 2)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK2.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 3)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK3.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 4)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK4.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 5)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK5.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 6)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK6.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 7)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK7.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 8)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK8.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 9)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK9.ToString();
									}
									if (IBE_Temp.L_BZ[i].iAnzKinder >= 10)
									{
										Anfrage_Temp.sEmailText += ", " + IBE_Temp.L_BZ[i].iAltK10.ToString();
									}

									if (IBE_Temp.sSprache.Contains("de") && IBE_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
									{
										Anfrage_Temp.sEmailText += " Jahre)";
									}
									else
									{
										Anfrage_Temp.sEmailText += " years)";
									}
								}

								// A non-blank booking code is appended to the room line, before
								// the blank line that ends it.
								if (!string.IsNullOrWhiteSpace(IBE_Temp.L_BZ[i].sBuCode))
								{
									if (IBE_Temp.sSprache.Contains("de") && IBE_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
									{
										Anfrage_Temp.sEmailText += " - Buchungscode " + IBE_Temp.L_BZ[i].sBuCode;
									}
									else
									{
										Anfrage_Temp.sEmailText += " - booking code " + IBE_Temp.L_BZ[i].sBuCode;
									}
								}

								Anfrage_Temp.sEmailText += "\r\n\r\n";
							}
						}
					}

					if (IBE_Temp.sSprache.Contains("de") && IBE_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
					{
						Anfrage_Temp.sEmailText += "Bitte teilen Sie mir schnellstmöglich mit, ob eine entsprechende Buchung möglich ist.\r\n\r\nVielen Dank.";
					}
					else
					{
						Anfrage_Temp.sEmailText += "Please let me know as soon as possible whether a corresponding booking is possible.\r\n\r\nThank you very much.";
					}
				}
				return Anfrage_Temp;
			}
			catch (Exception ex)
			{
				CaesarFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}

		/// <summary>
		/// Overwrites sEmailHotel with the EMAIL1 setting, so the recipient never comes from the
		/// form. Subject and labels are German when enumSprache is deutsch and English otherwise;
		/// the request text is sent as the guest left it.
		/// </summary>
		public Anfrage Send_Anfrage(Anfrage Anfrage_Temp)
		{
			PortalBusinessLayer.AllgemeinFunctions PortalAllgemein = new PortalBusinessLayer.AllgemeinFunctions();
			Functions CaesarFunctions = new Functions();
			try
			{
				DataTable dtAllgemein = PortalAllgemein.Get_AllgemeinDataTable(Anfrage_Temp.sHotelId, "EMAIL1");
				Anfrage_Temp.sEmailHotel = CaesarFunctions.Check_NullValues(dtAllgemein.Rows[0]["EMAIL1"], "STRING").ToString();

				string Betreff = "New booking request";
				string Absender = "Sender";
				string EMail = "Email address";
				string Anfrage = "Request";
				if (Anfrage_Temp.enumSprache == PortalBusinessLayer.Allgemein.EnumSprache.deutsch)
				{
					Betreff = "Neue Buchungsanfrage";
					Absender = "Absender";
					EMail = "E-Mailadresse";
					Anfrage = "Anfrage";
				}

				// Body layout: sender label, name line, e-mail line, a blank line, then the
				// request label and the request text.
				string sBody = "" + Absender + ":\r\n" +
					"Name: " + Anfrage_Temp.sName + "\r\n" +
					"" + EMail + ": " + Anfrage_Temp.sEmailAdresse + "\r\n\r\n" +
					"" + Anfrage + ":\r\n" + Anfrage_Temp.sEmailText;

				// The server host comes from the MailServer app setting, and the port is fixed at
				// 25.
				SmtpClient Smtp_Client = new SmtpClient(System.Configuration.ConfigurationManager.AppSettings["MailServer"]);
				Smtp_Client.Port = 25;

				MailMessage Mail_Message = new MailMessage
				{
					From = new MailAddress("reservation@booking-desk.example"),
					Sender = new MailAddress("reservation@booking-desk.example"),
					Subject = Betreff,
					Body = sBody,
					SubjectEncoding = Encoding.UTF8,
					BodyEncoding = Encoding.UTF8,
				};

				// The Message-ID is built from the local time, down to ten-thousandths of a
				// second, and a fixed host.
				Mail_Message.Headers.Add("Message-ID", String.Format("<{0}@{1}>", DateTime.Now.ToString("yyyyMMddHHmmssffff"), "relay.booking-desk.example"));
				// MailAddress throws on a malformed or empty address, so a bad hotel or guest
				// address ends in the catch, which logs and rethrows.
				Mail_Message.To.Add(new MailAddress(Anfrage_Temp.sEmailHotel));
				Mail_Message.CC.Add(new MailAddress(Anfrage_Temp.sEmailAdresse));
				Mail_Message.ReplyToList.Add(new MailAddress(Anfrage_Temp.sEmailAdresse));

				System.ComponentModel.DataAnnotations.EmailAddressAttribute EmailCheck = new System.ComponentModel.DataAnnotations.EmailAddressAttribute();
				// Only the hotel address is validated here; when the check fails, nothing is sent,
				// but bGesendet is still set to true below.
				if (EmailCheck.IsValid(Anfrage_Temp.sEmailHotel))
				{
					Smtp_Client.Send(Mail_Message);
				}

				Anfrage_Temp.bGesendet = true;

				return Anfrage_Temp;
			}
			catch (Exception ex)
			{
				CaesarFunctions.Write_ProtokollFehler(Anfrage_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}
	}
}
