/*
 * Imports room prices from an OTA rate amount notification. The request is deserialized, the
 * HotelCode is checked, and each RateAmountMessage's room type code is mapped to an internal
 * category through the interface account. Valid base and extra-person amounts are collected into a
 * Preis list for the given date range. The whole list is stored with one
 * PreisFunctions.Update_Preise call, and the handler answers with a success or error document from
 * OTA_HotelRateAmountNotifRSFunctions.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Transactions;
using System.Xml.Serialization;
using System.IO;
using System.Web;


using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Konfiguration;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.siteminder
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
	public class OTA_HotelRateAmountNotifRQFunctions
	{
		/// <summary>
		/// sHotelId is overwritten with the request's HotelCode once one is present. The caller and
		/// the error log then see that value.
		/// </summary>
		public string Save_Preise(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
		{
			Functions Functions_Temp = new Functions();

			try
			{
				// May be null. Create_Error and Create_Success get it to build the SOAP envelope.
				Systeme Systeme_Temp = List_Systeme.Find(o => o.sRequestorId == "siteminder");
				PreisFunctions PreisFunctions_Temp = new PreisFunctions();
				List<Preis> List_Preis = new List<Preis>();
				OTA_HotelRateAmountNotifRSFunctions OTA_HotelRateAmountNotifRSFunctions_Temp = new OTA_HotelRateAmountNotifRSFunctions();
				KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();

				XmlSerializer XmlSerializer_Temp1 = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.AnfragePreiseHotel));
				OTA_HotelRateAmountNotifRQ.AnfragePreiseHotel AnfragePreiseHotel_Temp = (OTA_HotelRateAmountNotifRQ.AnfragePreiseHotel)XmlSerializer_Temp1.Deserialize(new StringReader(sXml));

				if (AnfragePreiseHotel_Temp != null)
				{
					if (AnfragePreiseHotel_Temp.Kategorien != null)
					{
						// HotelId
						if (AnfragePreiseHotel_Temp.Kategorien.sHotelId != null)
						{
							// A missing HotelCode goes to the else branch, which returns the 392
							// error with the sHotelId the caller passed in.
							sHotelId = AnfragePreiseHotel_Temp.Kategorien.sHotelId;

							// Prüfung Daten
							if (!Functions_Temp.Check_HotelId(sHotelId))
								return OTA_HotelRateAmountNotifRSFunctions_Temp.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, Systeme_Temp);

							// Checks run in order, hotel first and then interface permission. The
							// first one that fails ends the request before any price is collected.
							if (!Functions_Temp.Check_Schnittstelle(sHotelId, "siteminder", "", false))
								return OTA_HotelRateAmountNotifRSFunctions_Temp.Create_Error("6", "180", "Hotelier with code " + sHotelId + " does not allow siteminder to alter data", sHotelId, Systeme_Temp);
						}
						else
							return OTA_HotelRateAmountNotifRSFunctions_Temp.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, Systeme_Temp);

						// AccountId bestimmen
						Guid guAccountId_Temp = Functions_Temp.Get_SchnittstelleAccountId(sHotelId, false, "siteminder");

						// Preise übernehmen
						if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie != null)
						{
							for (int i = 0; i < AnfragePreiseHotel_Temp.Kategorien.List_Kategorie.Count; i++)
							{
								// MappingTemp, EndeTemp, KategorieTemp, StartTemp
								string sKategorieSchnittstelle = "";
								// Stays Guid.Empty when the message has no InvTypeCode. In that
								// case Check_Category decides whether the message is skipped.
								Guid guKategorieId = Guid.Empty;
								string sStart = "";
								string sEnde = "";

								if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].Zeitraum != null)
								{
									if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].Zeitraum.sEnde != null)
										sEnde = AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].Zeitraum.sEnde;

									if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].Zeitraum.sKategorie != null)
									{
										sKategorieSchnittstelle = AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].Zeitraum.sKategorie;

										// Ziel-Kategorie
										guKategorieId = Functions_Temp.Get_IdZumMappingIxneDex(sHotelId, sKategorieSchnittstelle, "SITEMINDER", "KATEGORIE_ID", "KATEGORIE", guAccountId_Temp.ToString());
									}

									if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].Zeitraum.sStart != null)
										sStart = AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].Zeitraum.sStart;
								}

								// A message with a bad date, a date-range result from
								// Check_DatumVergangenheit, or an unknown category is skipped
								// without any error entry. Check_Datum receives the dates by ref
								// and may rewrite them before they are stored.
								if (Functions_Temp.Check_Datum(ref sStart) && Functions_Temp.Check_Datum(ref sEnde) && Functions_Temp.Check_DatumVergangenheit(ref sStart, ref sEnde) && Functions_Temp.Check_Kategorie(sHotelId, guKategorieId))
								{
									// Only iMax is read from this category; it is the top
									// occupancy that extra-person prices are generated for.
									Kategorie Kategorie_Temp = KategorieFunctions_Temp.Get_Kategorie(guKategorieId, "", sHotelId);

									// Preis
									if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate != null)
									{


										for (int j = 0; j < AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate.Count; j++)
										{
											// Preis pro Person
											if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisPerson != null)
											{
												// These are declared outside the loop over base
												// amounts, so after that loop they still hold the
												// last entry's guest count and price. The
												// extra-person prices build on those values.
												string sPersonenTemp = "";
												string sPreisTemp = "";
												string sPreisTempZusatzBetten = "";

												for (int k = 0; k < AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisPerson.Count; k++)
												{
													sPersonenTemp = "";
													sPreisTemp = "";

													if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisPerson[k].sBelegung != null)
														sPersonenTemp = AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisPerson[k].sBelegung;

													if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisPerson[k].sPreis != null)
														sPreisTemp = AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisPerson[k].sPreis;

													// Entries whose guest count is not an integer or
													// whose price is not a decimal are dropped one by
													// one. The other entries of the same rate are still
													// used.
													if (Functions_Temp.Check_Integer(sPersonenTemp) && Functions_Temp.Check_Decimal(sPreisTemp))
													{
														// The guest count is stored as the occupancy of this
														// price, over the message's start to end range.
														PreisFunctions_Temp.Add_PreisZurListe(ref List_Preis, guKategorieId, sStart, sEnde, sPreisTemp, "0", "0", sPersonenTemp, sHotelId, true, true, true, true, true, true, true);

													}
												}

												// zusätzliche Betten
												if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisZusaetzlichePerson != null)
												{
													for (int k = 0; k < AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisZusaetzlichePerson.Count; k++)
													{
														sPreisTempZusatzBetten = "";

														if (AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisZusaetzlichePerson[k].sPreis != null)
															sPreisTempZusatzBetten = AnfragePreiseHotel_Temp.Kategorien.List_Kategorie[i].List_Rate[j].List_PreisZusaetzlichePerson[k].sPreis;

														if (Functions_Temp.Check_Decimal(sPreisTempZusatzBetten))
														{
															// The price grows step by step. For a last base
															// entry of 2 guests at "100.00", an extra amount of
															// "20.00" and iMax 4, the loop stores 120.00 for 3
															// guests and 140.00 for 4. When iMax is not above
															// the base count, nothing is added.
															string sPreis = sPreisTemp;
															for (int p = Convert.ToInt32(sPersonenTemp) + 1; p <= Kategorie_Temp.iMax; p++)
															{
																// Preis
																sPreis = (decimal.Parse(sPreis, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US")) + decimal.Parse(sPreisTempZusatzBetten, NumberStyles.AllowDecimalPoint, new CultureInfo("en-US"))).ToString();
																// decimal.ToString() uses the current culture.
																// Replacing "," turns a German-style "120,00" into
																// "120.00" before the next parse and before storing.
																sPreis = sPreis.Replace(",", ".");


																PreisFunctions_Temp.Add_PreisZurListe(ref List_Preis, guKategorieId, sStart, sEnde, sPreis, "0", "0", p.ToString(), sHotelId, true, true, true, true, true, true, true);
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

				// Update_Preise runs only when at least one price was collected. Its failure
				// returns the 448 error.
				if (List_Preis.Count > 0)
				{
					if (!PreisFunctions_Temp.Update_Preise(List_Preis, sHotelId, "siteminder"))
						return OTA_HotelRateAmountNotifRSFunctions_Temp.Create_Error("13", "448", "Error when saving prices", sHotelId, Systeme_Temp);
				}

				// Success is returned even if every message was skipped and nothing was stored.
				return OTA_HotelRateAmountNotifRSFunctions_Temp.Create_Success(sHotelId, "siteminder", Systeme_Temp);

			}
			catch (Exception Exception_Temp)
			{
				// Logs and mails the failure with the hotel code read so far, then rethrows.
				Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
				Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, Exception_Temp.Message, Exception_Temp.StackTrace);
				throw;
			}

		}
	}
}
