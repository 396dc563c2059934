/*
 * Processes an OTA_HotelInvCountNotifRQ availability update and returns the reply XML.
 * Get_Verfuegbarkeit checks the root name and deserializes the request. It then authenticates the
 * requestor against List_Systeme and validates the hotel and interface. Next it walks each
 * Inventory, turning valid entries into Verfuegbarkeit items and recording invalid ones as text
 * instead of stopping. Collected items are saved in one Update_Verfuegbarkeit call, and the reply
 * is a success document that still reports the per-inventory problems, while request-level
 * failures return an error document at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
	public class OTA_HotelInvCountNotifRQFunctions
	{
		public OTA_HotelInvCountNotifRQFunctions()
		{
		}

		/// <summary>
		/// sHotelId and sSystem are ref parameters, so the caller receives the hotel code and
		/// requestor ID read from the request, including on error replies issued after they were
		/// read.
		/// </summary>
		public string Get_Verfuegbarkeit(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
		{
			Functions functions = new Functions();

			try
			{
				OTA_HotelInvCountNotifRSFunctions ota_hotelInvCountNotifRSFunctions = new OTA_HotelInvCountNotifRSFunctions();
				VerfuegbarkeitFunctions verfuegbarkeitFunctions = new VerfuegbarkeitFunctions();

				string sEchoToken = "";
				// Three parallel comma-separated lists, where each problem appends one entry to
				// all three, so the nth text, number and type belong together. Example: inventory
				// 2 lacks StatusApplicationControl and inventory 3 lacks End. Then sError is "Tag
				// StatusApplicationControl for Inventory Nr.2 missing, Attribute End or Start or
				// InvCode for Inventory Nr.3 missing, ", sErrorNr is "15, 15, " and sErrorType is
				// "12, 12, ".
				string sError = "", sErrorNr = "", sErrorType = "";

				string sSystemId = "";
				string sSystemPasswort = "";

				// Case-insensitive text test made before deserialization, so a document not
				// containing the name gets the 848 reply without being parsed.
				if (sXml.ToUpper().Contains("OTA_HOTELINVCOUNTNOTIFRQ"))
				{
					List<Verfuegbarkeit> List_Verfuegbarkeit = new List<Verfuegbarkeit>();

					XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ));
					OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ VerfuegbarkeitenRQ_Temp = (OTA_HotelInvCountNotifRQ.VerfuegbarkeitenRQ)serializer.Deserialize(new System.IO.StringReader(sXml));

					if (VerfuegbarkeitenRQ_Temp != null)
					{
						if (VerfuegbarkeitenRQ_Temp.EchoToken != null)
						{
							// Kept so the success reply can echo the client's token.
							sEchoToken = VerfuegbarkeitenRQ_Temp.EchoToken;
						}

						if (VerfuegbarkeitenRQ_Temp.POS != null)
						{
							if (VerfuegbarkeitenRQ_Temp.POS.Source != null)
							{
								if (VerfuegbarkeitenRQ_Temp.POS.Source.RequestorID != null)
								{
									if (VerfuegbarkeitenRQ_Temp.POS.Source.RequestorID.ID != null)
									{
										sSystemId = VerfuegbarkeitenRQ_Temp.POS.Source.RequestorID.ID;
										sSystem = sSystemId;
									}
									if (VerfuegbarkeitenRQ_Temp.POS.Source.RequestorID.MessagePassword != null)
									{
										sSystemPasswort = VerfuegbarkeitenRQ_Temp.POS.Source.RequestorID.MessagePassword;
									}
									if (VerfuegbarkeitenRQ_Temp.POS.Source.RequestorID.MessagePasswort != null)
									{
										sSystemPasswort = VerfuegbarkeitenRQ_Temp.POS.Source.RequestorID.MessagePasswort;
									}

									if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
									{
										// Same credential rule as the descriptive-info request:
										// the ID is compared trimmed and ignoring case, the
										// password trimmed and case-sensitive.
										if (List_Systeme.FirstOrDefault((Systeme o) => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort != null && string.Equals(o.sPasswort.Trim(), sSystemPasswort.Trim(), StringComparison.Ordinal)) == null)
										{
											return (ota_hotelInvCountNotifRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId));
										}
									}
									else
									{
										return (ota_hotelInvCountNotifRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId));
									}
								}
								else
								{
									return (ota_hotelInvCountNotifRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId));
								}
							}
							else
							{
								return (ota_hotelInvCountNotifRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId));
							}
						}
						else
						{
							return (ota_hotelInvCountNotifRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId));
						}

						if (VerfuegbarkeitenRQ_Temp.Inventories != null)
						{
							if (VerfuegbarkeitenRQ_Temp.Inventories.HotelCode != null)
							{
								sHotelId = VerfuegbarkeitenRQ_Temp.Inventories.HotelCode.ToString();

								if (!(functions.Check_HotelId(sHotelId)))
								{
									return (ota_hotelInvCountNotifRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId));
								}
								else if (!(functions.Check_Schnittstelle(sHotelId, sSystemId, "", true)))
								{
									return (ota_hotelInvCountNotifRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId));
								}
							}
							else
							{
								return (ota_hotelInvCountNotifRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId));
							}

							// Looked up once per request and used for every category mapping in
							// the loop.
							Guid guAccountId = functions.Get_SchnittstelleAccountId(sHotelId, true, sSystemId);

							// A problem inside one inventory is recorded and the loop moves on;
							// only the request-level checks above return early.
							for (int i = 0; i < VerfuegbarkeitenRQ_Temp.Inventories.Inventory.Count; i++)
							{
								if (VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].StatusApplicationControl != null)
								{
									if (VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].StatusApplicationControl.End != null && VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].StatusApplicationControl.Start != null && VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].StatusApplicationControl.InvTypeCode != null)
									{
										string sKategorieCode = VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].StatusApplicationControl.InvTypeCode;
										string sAnreise = VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].StatusApplicationControl.Start;
										string sAbreise = VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].StatusApplicationControl.End;

										string sCountTemp = "";

										// Translates the requestor's InvTypeCode into the internal
										// category ID, scoped to the upper-cased requestor ID and
										// this account.
										Guid guKategorieId = functions.Get_IdZumMappingIxneDex(sHotelId, sKategorieCode, sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", guAccountId.ToString());

										// Checks run in this order, and only the first failure is
										// recorded for an inventory: unknown or empty category,
										// then invalid Start, then invalid End. Check_Datum takes
										// the dates by ref, so later steps use whatever value it
										// leaves in the variables.
										if (!(functions.Check_Kategorie(sHotelId, guKategorieId)) || sKategorieCode == "")
										{
											sError += "InvTypeCode " + sKategorieCode + " does not exist, ";
											sErrorNr += "141, ";
											sErrorType += "3, ";
										}
										else if (!(functions.Check_Datum(ref sAnreise)))
										{
											sError += "Start " + sAnreise + " is not possible, ";
											sErrorNr += "135, ";
											sErrorType += "11, ";
										}
										else if (!(functions.Check_Datum(ref sAbreise)))
										{
											sError += "End " + sAbreise + " is not possible, ";
											sErrorNr += "136, ";
											sErrorType += "11, ";
										}
										else if ((functions.Check_DatumVergangenheit(ref sAnreise, ref sAbreise)))
										{
											// Reached only when Check_DatumVergangenheit returns
											// true; when it returns false, this inventory adds
											// neither items nor error text.
											if (VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].InvCounts != null)
											{
												// Each InvCount becomes its own Verfuegbarkeit item
												// with the same category and dates.
												for (int x = 0; x < VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].InvCounts.Count; x++)
												{
													sCountTemp = VerfuegbarkeitenRQ_Temp.Inventories.Inventory[i].InvCounts[x].Count.ToString();

													if (functions.Check_Integer(sCountTemp))
													{
														verfuegbarkeitFunctions.Add_VerfuegbarkeitZurListe(ref List_Verfuegbarkeit, guKategorieId, sAnreise, sAbreise, sCountTemp, true, true, true, true, true, true, true);
													}
													else
													{
														sError += "Attribute Count for Inventory Nr." + sCountTemp + 1.ToString() + " is not a valid integer value, ";
														sErrorNr += "320, ";
														sErrorType += "3, ";
													}
												}
											}
											else
											{
												sError += "Tag InvCounts for Inventory Nr." + (i + 1).ToString() + " missing, ";
												sErrorNr += "320, ";
												sErrorType += "12, ";
											}
										}
									}
									else
									{
										sError += "Attribute End or Start or InvCode for Inventory Nr." + (i + 1).ToString() + " missing, ";
										sErrorNr += "15, ";
										sErrorType += "12, ";
									}
								}
								else
								{
									sError += "Tag StatusApplicationControl for Inventory Nr." + (i + 1).ToString() + " missing, ";
									sErrorNr += "15, ";
									sErrorType += "12, ";
								}
							}
						}
						else
						{
							// Unlike the per-inventory problems, a missing Inventories element
							// ends the request with an error reply.
							return (ota_hotelInvCountNotifRSFunctions.Create_Error("10", "321", "Tag Inventories missing", sHotelId, sSystemId));
						}
					}
					else
					{
						return (ota_hotelInvCountNotifRSFunctions.Create_Error("10", "367", "No or wrong data received", sHotelId, sSystemId));
					}

					#region Anlegen in der Datenbank

					// Nothing is written when no inventory passed validation, yet the reply below
					// is still a success document carrying the collected error text.
					if (List_Verfuegbarkeit.Count > 0)
					{
						//Speichern in der Datenbank
						if (!(verfuegbarkeitFunctions.Update_Verfuegbarkeit(List_Verfuegbarkeit, sHotelId, sSystemId)))
						{
							// A failed save replaces the success reply with an error, and the
							// per-inventory error text is not included in it.
							return (ota_hotelInvCountNotifRSFunctions.Create_Error("13", "448", "Error when saving availabilities", sHotelId, sSystemId));
						}
					}

					// Sent even when some inventories failed, with the three error strings passed
					// along so the reply can report them.
					return (ota_hotelInvCountNotifRSFunctions.Create_Success(sHotelId, sSystemId, sEchoToken, sError, sErrorNr, sErrorType));

					#endregion
				}
				else
				{
					return (ota_hotelInvCountNotifRSFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelInvCountNotifRQ expected", sHotelId, sSystemId));
				}
			}
			catch (Exception ex)
			{
				// Logs the exception to the protocol and by e-mail under the hotel ID known at
				// that point, then rethrows it.
				functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

				throw;
			}
		}
	}
}
