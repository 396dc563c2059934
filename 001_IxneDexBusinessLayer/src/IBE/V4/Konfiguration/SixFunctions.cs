/*
 * Runs a card payment for an IBE reservation through a hosted payment page. Create_Iframe totals
 * the selected items, posts an initialize request, and stores the returned token and redirect URL
 * on the IBE object and in RESERVIERUNG. Check_Zahlung later asserts that token and records the
 * result as a SIX_PROVISION row; if the transaction is only authorized, it hands over to
 * Set_Zahlung, which captures it and rewrites that row's status through Update_Provision. The IBE
 * object is passed by ref and carries state between the steps: Create_Iframe must set
 * sSixRequestId and sSixToken before Check_Zahlung, and Check_Zahlung sets sSixTransactionId
 * before Set_Zahlung. Every request goes to the test host when Check_DemoAccount reports a demo
 * hotel.
 */
using System;
using System.Data;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using IxneDex.Database;
using IxneDex.BusinessLayer.Angebotmanager;

namespace IxneDex.BusinessLayer.IBE.V4.Konfiguration
{
	public class SixFunctions
	{
		public SixFunctions()
		{
		}
		
		
		/// <summary>
		/// Builds and sends the payment page initialize request for the reservation in IBE_Temp,
		/// using the terminal, customer id and credentials in Six_Temp. On success it fills
		/// IBE_Temp.sSixToken and sSixUrl. Error responses and exceptions are only logged, so a
		/// caller sees a failure only because those fields keep their earlier values.
		/// </summary>
		public void Create_Iframe(ref IBE IBE_Temp, Six Six_Temp)
		{
			Functions classFunctions = new Functions();
			try
			{
				// Stays null when both EMAIL1 and EMAIL2 are blank or no row is found, so
				// MerchantEmails is passed as null.
				string[] sNotifications = null;

				AllgemeinFunctions AllgemeinFunctions_Klasse= new AllgemeinFunctions();
				SqlFunctions SqlFunctions_Klasse = new SqlFunctions();

				DataTable DataTable_Temp = AllgemeinFunctions_Klasse.Get_AllgemeinDataTable(IBE_Temp.sHotelId, "EMAIL1,EMAIL2");
  				if (DataTable_Temp != null)
  				{
					if (DataTable_Temp.Rows.Count > 0)
					{
						string sEmail1 = classFunctions.Check_NullValues(DataTable_Temp.Rows[0]["EMAIL1"], "STRING").ToString();
						string sEmail2 = classFunctions.Check_NullValues(DataTable_Temp.Rows[0]["EMAIL2"], "STRING").ToString();
						// Only non-blank addresses are kept, trimmed, in EMAIL1-then-EMAIL2 order;
						// for example, a blank EMAIL1 and an EMAIL2 of "x@y " give a one-element
						// array holding "x@y".
						if (!string.IsNullOrWhiteSpace(sEmail1))
						{
							if (!string.IsNullOrWhiteSpace(sEmail2))
							{
								sNotifications = new string[2];
								sNotifications[0] = sEmail1.Trim();
								sNotifications[1] = sEmail2.Trim();
							}
							else
							{
								sNotifications = new string[1];
								sNotifications[0] = sEmail1.Trim();
							}
						}
						else
						{
							if (!string.IsNullOrWhiteSpace(sEmail2))
							{
								sNotifications = new string[1];
								sNotifications[0] = sEmail2.Trim();
							}
						}
					}
				}

				classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nPayment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

				// A 17-digit local timestamp down to the millisecond, with every part zero-padded
				// to a fixed width. The same id is reused in the assert and capture request
				// headers and is sent back in NotifyUrl.
				IBE_Temp.sSixRequestId = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00") + DateTime.Now.Hour.ToString("00") + DateTime.Now.Minute.ToString("00") + DateTime.Now.Second.ToString("00") + DateTime.Now.Millisecond.ToString("000");

				// Any enum value not listed below leaves the EUR default in place.
				string sWährung = "EUR";
				switch (IBE_Temp.enumWaehrung)
				{
					case Allgemein.EnumWaehrung.Euro:
						sWährung = "EUR";
						break;
					case Allgemein.EnumWaehrung.Dollar:
						sWährung = "USD";
						break;
					case Allgemein.EnumWaehrung.BritischePfund:
						sWährung = "GBP";
						break;
					case Allgemein.EnumWaehrung.SchweizerFranken:
						sWährung = "CHF";
						break;
				}

				// Accumulated in major currency units and converted to minor units only when the
				// request is built.
				double dBetrag = 0.00;
				bool bGutscheinAbgezogen = false;
				string sOrder = "";
				if (IBE_Temp.L_BZ != null)
				{
					for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
					{
						if (IBE_Temp.L_BZ[i].bAktiv)
						{
							if (IBE_Temp.L_BZ[i].L_Z != null)
							{
								for (int j = 0; j < IBE_Temp.L_BZ[i].L_Z.Count; j++)
								{
									// For each active L_BZ, only the L_Z entry whose index equals
									// the parsed sZiAuswahl is charged. Its L_V and L_E amounts
									// are added inside this match, so they count only when the
									// selection hits an existing index.
									if (j == classFunctions.Get_Integer(classFunctions.Check_Eingaben(IBE_Temp.L_BZ[i].sZiAuswahl, true)))
									{
										if (IBE_Temp.L_BZ[i].L_V != null)
										{
											for (int k = 0; k < IBE_Temp.L_BZ[i].L_V.Count; k++)
											{
												// An L_V item is charged when it is active or when
												// bBuchungPflicht marks it as required.
												if (IBE_Temp.L_BZ[i].L_V[k].bAktiv || IBE_Temp.L_BZ[i].L_V[k].bBuchungPflicht)
												{
													dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_V[k].dPreis;
												}
											}
										}
										if (IBE_Temp.L_BZ[i].L_E != null)
										{
											for (int k = 0; k < IBE_Temp.L_BZ[i].L_E.Count; k++)
											{
												if (IBE_Temp.L_BZ[i].L_E[k].iMenge > 0)
												{
													// L_E items are charged per unit; for example,
													// dPreis 12.50 with iMenge 3 adds 37.50.
													dBetrag = dBetrag + (IBE_Temp.L_BZ[i].L_E[k].dPreis * IBE_Temp.L_BZ[i].L_E[k].iMenge);
												}
											}
										}

										// With bGarantie and a positive dAnzahlung, only the
										// deposit is charged. In percent mode or for HotDeal
										// offers, dAnzahlung is a percentage of the discounted
										// price if that is positive, otherwise of the full price:
										// dGesamtpreisRabatt 400 with dAnzahlung 25 adds 100. In
										// every other case dAnzahlung is added as a fixed amount.
										if (IBE_Temp.L_BZ[i].L_Z[j].bGarantie && IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung > 0.00)
										{
											if (IBE_Temp.enumAnzArt == Allgemein.EnumAnzahlungArt.Prozent || IBE_Temp.L_BZ[i].L_Z[j].enumAngebotArt == EnumAngebotArt.HotDeal)
											{
												if (IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt > 0.00)
													dBetrag = dBetrag + ((IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt / 100.00) * IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung);
												else
													dBetrag = dBetrag + ((IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreis / 100.00) * IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung);
											}
											else
											{
												dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_Z[j].dAnzahlung;
											}
										}
										else
										{
											// Without a deposit the whole price is charged, and a
											// positive discounted price takes precedence over
											// dGesamtpreis.
											if (IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt > 0.00)
												dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreisRabatt;
											else
												dBetrag = dBetrag + IBE_Temp.L_BZ[i].L_Z[j].dGesamtpreis;
										}

										//Gutschein
										if (!bGutscheinAbgezogen && !string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinNr) && string.IsNullOrWhiteSpace(IBE_Temp.sGutscheinFehler) && IBE_Temp.dGutscheinBetrag > 0.00)
										{
											// bGutscheinAbgezogen makes sure the voucher is
											// deducted only once across all L_BZ entries. The
											// deduction needs a voucher number, no voucher error
											// and a positive voucher amount.
											dBetrag = dBetrag - IBE_Temp.dGutscheinBetrag;
											bGutscheinAbgezogen = true;
										}

										// Builds the description as one CRLF-separated line per
										// charged L_Z, each line being "1 " followed by its sBez.
										if (!string.IsNullOrWhiteSpace(sOrder))
										{
											sOrder = sOrder + "\r\n";
										}

										sOrder = sOrder + "1 " + IBE_Temp.L_BZ[i].L_Z[j].sBez;
									}
								}
							}
						}
					}
				}

				string sBezahlungsgrund = "Reservierung " + classFunctions.Check_Eingaben(IBE_Temp.sHotelname, false);
				// The payer note is cut to its first 50 characters; a 62-character "Reservierung "
				// plus hotel name keeps only characters 0 to 49.
				if (sBezahlungsgrund.Length > 50)
				{
					sBezahlungsgrund = sBezahlungsgrund.Substring(0, 50);
				}

				// Amount.Value is dBetrag in minor units, rounded by Convert.ToInt32 to the
				// nearest integer (ties to even): 123.456 becomes 12345.6 and then "12346".
				// NotifyUrl passes the reservation number, request id, hotel id and language as
				// query parameters.
				PaymentPageInitialize PaymentPageInitialize_Temp = new PaymentPageInitialize()
				{
					TerminalId = Six_Temp.sTerminalId,
					RequestHeader = new RequestHeader()
					{
						CustomerId = Six_Temp.sCustomerId,
						RequestId = IBE_Temp.sSixRequestId,
						RetryIndicator = 0,
						SpecVersion = "1.17"
					},
					Payment = new Payment()
					{
						Description = sOrder,
						PayerNote = sBezahlungsgrund,
						OrderId = IBE_Temp.sResNr,
						Amount = new Amount()
						{
							Value = Convert.ToInt32(dBetrag * 100).ToString(),
							CurrencyCode = sWährung
						}
					},
					ReturnUrls = new ReturnUrls()
					{
						Success = "https://ibe.payment-host.example/Six/Success",
						Fail = "https://ibe.payment-host.example/Six/Fail"
					},
					Styling = new Styling()
					{
						CssUrl = "https://ibe.payment-host.example/Styles/Six.css"
					},
					Notification = new Notification()
					{
						MerchantEmails = sNotifications,
						NotifyUrl = "https://restapiip.payment-host.example/api/Six/Get_Notify?sResNr=" + IBE_Temp.sResNr + "&sRequestId=" + IBE_Temp.sSixRequestId + "&sHotelId=" + IBE_Temp.sHotelId + "&sSprache=" + IBE_Temp.sSprache
					}
				};
				
				string sRequest = Newtonsoft.Json.JsonConvert.SerializeObject(PaymentPageInitialize_Temp);

				string sURL = "https://www.saferpay.com/api/Payment/v1/PaymentPage/Initialize";
				if (classFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
				{
					sURL = "https://test.saferpay.com/api/Payment/v1/PaymentPage/Initialize";
				}

				// The request and response are logged after the call, so both appear together in
				// the webservice log.
				string sResponse = classFunctions.Send_Request(sURL, sRequest, Six_Temp.sBenutzername, Six_Temp.sPasswort);
				classFunctions.Write_ProtokollWebservice("IBE", sRequest, "Six_PaymentPageInitialize", sURL + " Request", IBE_Temp.sHotelId, "Six");
				classFunctions.Write_ProtokollWebservice("IBE", sResponse, "Six_PaymentPageInitialize", sURL + " Response", IBE_Temp.sHotelId, "Six");
					
				// A response containing "ERROR" in any letter case counts as a failure; the token
				// and redirect URL are then left as they were.
				if (!sResponse.ToUpper().Contains("ERROR"))
				{
					// The response is read dynamically, so absent JSON properties come back as
					// null; each one is checked before it is copied.
					dynamic Antwort = Newtonsoft.Json.JsonConvert.DeserializeObject(sResponse);

					if (Antwort.Token != null)
					{
						IBE_Temp.sSixToken = Antwort.Token;
					}

					if (Antwort.RedirectUrl != null)
					{
						IBE_Temp.sSixUrl = Antwort.RedirectUrl;
					}

					// Stores the token against the reservation number so that the reservation row
					// and the later payment steps refer to the same payment page.
					string sQuery = "update RESERVIERUNG set SIX_REQUEST_TOKEN=N'" + classFunctions.Check_Eingaben(IBE_Temp.sSixToken) + "' where RESERVIERUNGSNUMMER='" + classFunctions.Check_Eingaben(IBE_Temp.sResNr) + "'";
					SqlFunctions_Klasse.Save_DataToDatabase(sQuery, true);

					// Writes an audit entry that includes the executed update statement.
					classFunctions.Write_ProtokollDaten(null, null, "BEARBEITEN (Six)", "Reservierung", this.GetType().ToString() + " - " + System.Reflection.MethodInfo.GetCurrentMethod().Name, IBE_Temp.sHotelId, IBE_Temp.sResNr, sQuery);

					classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Payment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
				}
				else
				{
					classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Fehler Response Payment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
				}
			}
			catch (Exception ex)
			{
				// Any exception ends the initialization: it is logged to both the flow log and the
				// error log and is not rethrown.
				classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Fehler Exception Payment-Page initialisieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
				classFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
			}
		}


		/// <summary>
		/// Asserts the payment page result using the token and request id stored by Create_Iframe,
		/// and reloads this hotel's Six settings with Get_Six. Returns true only when the status is
		/// CAPTURED, or when it is AUTHORIZED and Set_Zahlung's capture succeeds. Any other status,
		/// an error response or an exception returns false.
		/// </summary>
		public bool Check_Zahlung(ref IBE IBE_Temp)
		{
			Functions classFunctions = new Functions();
			try
			{
				classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nZahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

				// Written fully qualified because this class has the same name, SixFunctions, as
				// the admin class that supplies Get_Six.
				IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.SixFunctions SixFunctions_Klasse = new IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.SixFunctions();

				Six Six_Temp = SixFunctions_Klasse.Get_Six(IBE_Temp.sHotelId);
				
				PaymentPageAssert PaymentPageAssert_Temp = new PaymentPageAssert()
				{
					Token = IBE_Temp.sSixToken,
					RequestHeader = new RequestHeader()
					{
						CustomerId = Six_Temp.sCustomerId,
						RequestId = IBE_Temp.sSixRequestId,
						RetryIndicator = 0,
						SpecVersion = "1.10"
					}
				};
				
				string sRequest = Newtonsoft.Json.JsonConvert.SerializeObject(PaymentPageAssert_Temp);

				string sURL = "https://www.saferpay.com/api/Payment/v1/PaymentPage/Assert";
				if (classFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
				{
					sURL = "https://test.saferpay.com/api/Payment/v1/PaymentPage/Assert";
				}

				string sResponse = classFunctions.Send_Request(sURL, sRequest, Six_Temp.sBenutzername, Six_Temp.sPasswort);
				classFunctions.Write_ProtokollWebservice("IBE", sRequest, "Six_PaymentPageAssert", sURL + " Request", IBE_Temp.sHotelId, "Six");
				classFunctions.Write_ProtokollWebservice("IBE", sResponse, "Six_PaymentPageAssert", sURL + " Response", IBE_Temp.sHotelId, "Six");

				// Uses the same case-insensitive "ERROR" test as Create_Iframe.
				if (!sResponse.ToUpper().Contains("ERROR"))
				{
					string sAbbuchungsstatus = "";
					string sFehler = "";
					string sTransactionReference = "";

					bool bZahlungsmittelAkzeptiert = false;

					dynamic Antwort = Newtonsoft.Json.JsonConvert.DeserializeObject(sResponse);

					if (Antwort.Transaction != null)
					{
						if (Antwort.Transaction.Status != null)
						{
							sAbbuchungsstatus = Antwort.Transaction.Status;
						}

						if (Antwort.Transaction.SixTransactionReference != null)
						{
							sTransactionReference = Antwort.Transaction.SixTransactionReference;
						}

						if (Antwort.Transaction.Id != null)
						{
							IBE_Temp.sSixTransactionId = Antwort.Transaction.Id;
						}

						if (Antwort.Transaction.Amount != null)
						{
							if (Antwort.Transaction.Amount.Value != null)
							{
								// sKKBetrag holds the transaction amount as a string in minor
								// units, as returned by the service.
								IBE_Temp.sKKBetrag = Antwort.Transaction.Amount.Value;

								// Assigns a share of the amount to each L_BZ by comparing the
								// whole amount with that entry's own price in minor units. If the
								// amount is larger, the entry gets its full price; if smaller, an
								// even share; if equal, the whole amount. With two entries priced
								// 200.00, an amount of 30000 gives each "20000", and 15000 gives
								// each "7500".
								if (IBE_Temp.L_BZ != null)
								{
									for (int i = 0; i < IBE_Temp.L_BZ.Count; i++)
									{
										if (!string.IsNullOrWhiteSpace(IBE_Temp.sKKBetrag))
										{
											if (classFunctions.Get_Double(IBE_Temp.sKKBetrag) > IBE_Temp.L_BZ[i].dGesamtpreis * 100)
											{
												IBE_Temp.L_BZ[i].sKKBetrag = (IBE_Temp.L_BZ[i].dGesamtpreis * 100).ToString();
											}
											else if (classFunctions.Get_Double(IBE_Temp.sKKBetrag) < IBE_Temp.L_BZ[i].dGesamtpreis * 100)
											{
												IBE_Temp.L_BZ[i].sKKBetrag = (classFunctions.Get_Double(IBE_Temp.sKKBetrag) / IBE_Temp.L_BZ.Count).ToString();
											}
											else
											{
												IBE_Temp.L_BZ[i].sKKBetrag = IBE_Temp.sKKBetrag;
											}
										}
									}
								}
							}

							if (Antwort.Transaction.Amount.CurrencyCode != null)
							{
								IBE_Temp.sKKWaehrung = Antwort.Transaction.Amount.CurrencyCode;
							}
						}
					}

					if (Antwort.PaymentMeans != null)
					{
						if (Antwort.PaymentMeans.Brand != null)
						{
							if (Antwort.PaymentMeans.Brand.PaymentMethod != null)
							{
								IBE_Temp.sKKTyp = Antwort.PaymentMeans.Brand.PaymentMethod;
							}
						}
					}

					// A top-level Liability.LiabilityShift, when present, overrides the ThreeDs
					// value. If neither is present, the flag stays false.
					if (Antwort.Liability != null)
					{
						if (Antwort.Liability.ThreeDs != null)
						{
							if (Antwort.Liability.ThreeDs.LiabilityShift != null)
							{
								bZahlungsmittelAkzeptiert = Antwort.Liability.ThreeDs.LiabilityShift;
							}
						}

						if (Antwort.Liability.LiabilityShift != null)
						{
							bZahlungsmittelAkzeptiert = Antwort.Liability.LiabilityShift;
						}
					}

					// This text is only written into the STATUS column; it does not stop the
					// capture or the CAPTURED check below.
					if (!bZahlungsmittelAkzeptiert)
					{
						sFehler = "3D-Secure nicht möglich";
					}

					// This id is passed on to Set_Zahlung so that the capture result updates the
					// same SIX_PROVISION row.
					Guid ProvisionId = Guid.NewGuid();
					SqlFunctions SqlFunctions_Klasse = new SqlFunctions();
					// STATUS stores the error text followed by the status in parentheses, for
					// example "3D-Secure nicht möglich(AUTHORIZED)", or just "(CAPTURED)" when the
					// liability shift was accepted.
					string sQuery = "insert SIX_PROVISION (ID, HOTEL_ID, STATUS, TRANSACTION_ID, TRANSACTION_REFERENCE, ZAHLART, BETRAG, WAEHRUNG, DATUM) values('" + ProvisionId +
						"', '" + classFunctions.Check_Eingaben(IBE_Temp.sHotelId) + 
						"', '" + classFunctions.Check_Eingaben(sFehler + "(" + sAbbuchungsstatus + ")") + 
						"', '" + classFunctions.Check_Eingaben(IBE_Temp.sSixTransactionId) +
						"', '" + classFunctions.Check_Eingaben(sTransactionReference) + 
						"', '" + classFunctions.Check_Eingaben(IBE_Temp.sKKTyp) + 
						"', '" + classFunctions.Check_Eingaben(IBE_Temp.sKKBetrag) + 
						"', '" + classFunctions.Check_Eingaben(IBE_Temp.sKKWaehrung) + 
						"', '" + DateTime.Now.ToString() + "')";

					SqlFunctions_Klasse.Save_DataToDatabase(sQuery, false);

					classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Zahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

					// Both status comparisons trim the value and ignore letter case.
					if (sAbbuchungsstatus.Trim().ToUpper() == "AUTHORIZED")
					{
						return Set_Zahlung(ref IBE_Temp, ProvisionId, Six_Temp);
					}
					else if (sAbbuchungsstatus.Trim().ToUpper() == "CAPTURED")
					{
						IBE_Temp.bBezahlt = true;
						return true;
					}
				}
				else
				{
					classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Fehler Response Zahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
				}

				// Reached on an error response and on any status other than AUTHORIZED or
				// CAPTURED.
				return false;
			}
			catch (Exception ex)
			{
				classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Fehler Exception Zahlung prüfen\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
				classFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				return false;
			}
		}


		/// <summary>
		/// Overwrites the STATUS of one SIX_PROVISION row. Failures are logged and rethrown, so
		/// inside Set_Zahlung a database error falls into that method's catch and makes it return
		/// false.
		/// </summary>
		private void Update_Provision(Guid Id, string sHotelId, string sStatus)
		{
			Functions classFunctions = new Functions();
			try
			{
				SqlFunctions SqlFunctions_Klasse = new SqlFunctions();

				string sQuery = "update SIX_PROVISION set STATUS='" + classFunctions.Check_Eingaben(sStatus) + "' where ID='" + Id + "'";

				SqlFunctions_Klasse.Save_DataToDatabase(sQuery, false);
			}
			catch (Exception ex)
			{
				classFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				throw;
			}
		}


		/// <summary>
		/// Captures the authorized transaction identified by sSixTransactionId, reusing the request
		/// id from the initialize step. On success it sets bBezahlt and returns true.
		/// </summary>
		private bool Set_Zahlung(ref IBE IBE_Temp, Guid ProvisionId, Six Six_Temp)
		{
			Functions classFunctions = new Functions();
			try
			{
				classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nZahlung aktivieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

				TransactionCapture TransactionCapture_Temp = new TransactionCapture()
				{
					RequestHeader = new RequestHeader()
					{
						CustomerId = Six_Temp.sCustomerId,
						RequestId = IBE_Temp.sSixRequestId,
						RetryIndicator = 0,
						SpecVersion = "1.10"
					},
					TransactionReference = new TransactionReference()
					{
						TransactionId = IBE_Temp.sSixTransactionId
					}
				};

				string sRequest = Newtonsoft.Json.JsonConvert.SerializeObject(TransactionCapture_Temp);

				string sURL = "https://www.saferpay.com/api/Payment/v1/Transaction/Capture";
				string sStatus = "";
				string sFehler = "";
				if (classFunctions.Check_DemoAccount(IBE_Temp.sHotelId))
				{
					sURL = "https://test.saferpay.com/api/Payment/v1/Transaction/Capture";
				}

				string sResponse = classFunctions.Send_Request(sURL, sRequest, Six_Temp.sBenutzername, Six_Temp.sPasswort);
				classFunctions.Write_ProtokollWebservice("IBE", sRequest, "Six_TransactionCapture", sURL + " Request", IBE_Temp.sHotelId, "Six");
				classFunctions.Write_ProtokollWebservice("IBE", sResponse, "Six_TransactionCapture", sURL + " Response", IBE_Temp.sHotelId, "Six");
				// Besides the webservice log, the exchange is stored as a PROTOKOLL_SIX row.
				Write_Protokoll(IBE_Temp.sHotelId, "Set_Zahlung", sURL, sRequest, sResponse);

				// The response is parsed without the "ERROR" test used elsewhere, because an error
				// body's ErrorName is needed for the already-captured case below.
				dynamic Antwort = Newtonsoft.Json.JsonConvert.DeserializeObject(sResponse);
				if (Antwort.Status != null)
				{
					sStatus = Antwort.Status;
				}
				if (Antwort.ErrorName != null)
				{
					sFehler = Antwort.ErrorName;
				}
				
				// Replaces the provision status with the capture status; the status becomes an
				// empty string when the response has no Status.
				Update_Provision(ProvisionId, IBE_Temp.sHotelId, sStatus);

				classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Zahlung aktivieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");

				// TRANSACTION_ALREADY_CAPTURED also counts as paid, so capturing a transaction
				// that was already captured still marks the reservation paid.
				if (sStatus.Trim().ToUpper() == "CAPTURED" || sFehler.Trim().ToUpper() == "TRANSACTION_ALREADY_CAPTURED")
				{
					IBE_Temp.bBezahlt = true;
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception ex)
			{
				classFunctions.Write_ProtokollWebservice("IBE", "Res-Nr.: " + IBE_Temp.sResNr + "\r\nENDE Fehler Exception Zahlung aktivieren\r\n\r\n", "Six Ablauf", "", IBE_Temp.sHotelId, "Six");
				classFunctions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				return false;
			}
		}


		/// <summary>
		/// Inserts one PROTOKOLL_SIX row holding the function name, endpoint, request and response.
		/// Every exception is swallowed, so a failed log write never interrupts the payment steps
		/// that call it.
		/// </summary>
		public void Write_Protokoll(string sHotelId, string sFunktion, string sLink, string sDaten, string sAntwort)
		{
			try
			{
				Functions Functions_Klasse = new Functions();
				SqlFunctions SqlFunctions_Klasse = new SqlFunctions();

				string sQuery = "insert PROTOKOLL_SIX (ID, HOTEL_ID, FUNKTION, LINK, DATEN, ANTWORT, DATUM) values('" + Guid.NewGuid().ToString() +
				"', '" + Functions_Klasse.Check_Eingaben(sHotelId) + 
				"', '" + Functions_Klasse.Check_Eingaben(sFunktion) + 
				"', '" + Functions_Klasse.Check_Eingaben(sLink) + 
				"', '" + Functions_Klasse.Check_Eingaben(sDaten) + 
				"', '" + Functions_Klasse.Check_Eingaben(sAntwort) + 
				"', '" + DateTime.Now.ToString() + "')";

				SqlFunctions_Klasse.Save_DataToDatabase(sQuery, false);
			}
			catch (Exception)
			{
			}
		}
	}
}
