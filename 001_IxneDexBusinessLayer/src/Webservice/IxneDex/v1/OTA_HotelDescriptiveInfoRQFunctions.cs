/*
 * Validates an OTA_HotelDescriptiveInfoRQ category request and returns the reply XML as a string.
 * Both Get_Kategorien overloads run the same steps. First they read the requestor ID and password
 * from POS/Source/RequestorID and match them against List_Systeme. Then they check that the hotel
 * code exists and that the interface is active for that requestor. Finally they require
 * FacilityInfo SendGuestRooms to be true before handing off to
 * OTA_HotelDescriptiveInfoRSFunctions.Get_Kategorien. A failed check returns an error document
 * from Create_Error instead of throwing, and the hotel ID read from the request is passed back
 * through the ref parameter.
 */
using System.Xml.Serialization;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System;
using System.IO;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
	public class OTA_HotelDescriptiveInfoRQFunctions
	{
		public OTA_HotelDescriptiveInfoRQFunctions()
		{
		}

		/// <summary>
		/// Works on a request that is already deserialized. sHotelId is both input and output:
		/// error replies issued before the HotelCode step carry the caller's value, and later ones
		/// carry the code from the request. A null request skips every check and ends in the
		/// SendGuestRooms=false error, because bGuestRoom stays false.
		/// </summary>
		public string Get_Kategorien(ref string sHotelId, List<Systeme> List_Systeme, OTA_HotelDescriptiveInfoRQ.KategorienRQ KategorienRQ_Temp)
		{
			// Created outside the try block so the catch block can use it to write the error
			// protocol and the error e-mail.
			Functions functions = new Functions();

			try
			{
				OTA_HotelDescriptiveInfoRSFunctions ota_hotelDescriptiveInfoRSFunctions = new OTA_HotelDescriptiveInfoRSFunctions();

				// Starts as an empty string rather than null, so Create_Error always receives a
				// string even when RequestorID has no ID.
				string sSystemId = "";
				string sSystemPasswort = "";

				bool bGuestRoom = false;

				if (KategorienRQ_Temp != null)
				{
					if (KategorienRQ_Temp.POS != null)
					{
						if (KategorienRQ_Temp.POS.Source != null)
						{
							if (KategorienRQ_Temp.POS.Source.RequestorID != null)
							{
								if (KategorienRQ_Temp.POS.Source.RequestorID.ID != null)
								{
									sSystemId = KategorienRQ_Temp.POS.Source.RequestorID.ID;
								}
								if (KategorienRQ_Temp.POS.Source.RequestorID.MessagePassword != null)
								{
									sSystemPasswort = KategorienRQ_Temp.POS.Source.RequestorID.MessagePassword;
								}
								// MessagePasswort is read after MessagePassword, so when a request
								// carries both attributes the MessagePasswort value wins.
								if (KategorienRQ_Temp.POS.Source.RequestorID.MessagePasswort != null)
								{
									sSystemPasswort = KategorienRQ_Temp.POS.Source.RequestorID.MessagePasswort;
								}

								if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
								{
									// Requestor IDs match after trimming and ignoring case, while
									// passwords must match exactly after trimming (ordinal
									// comparison). Example: ID " abc " matches a stored "ABC", but
									// password "Secret" does not match a stored "secret".
									if (List_Systeme.FirstOrDefault((Systeme o) => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort != null && string.Equals(o.sPasswort.Trim(), sSystemPasswort.Trim(), StringComparison.Ordinal)) == null)
									{
										return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId));
									}
								}
								else
								{
									return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId));
								}
							}
							else
							{
								return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId));
							}
						}
						else
						{
							return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId));
						}
					}
					else
					{
						return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId));
					}

					// Reached only after authentication succeeded, since every failing branch
					// above returns. A missing HotelDescriptiveInfos or HotelDescriptiveInfo
					// produces no error of its own and falls through to the SendGuestRooms=false
					// reply.
					if (KategorienRQ_Temp.HotelDescriptiveInfos != null)
					{
						if (KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo != null)
						{
							if (KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode != null)
							{
								sHotelId = KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode.ToString();

								// The hotel must exist before the interface is checked, and
								// Check_Schnittstelle is given the authenticated requestor ID.
								if (!(functions.Check_HotelId(sHotelId)))
								{
									return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId));
								}
								else if (!(functions.Check_Schnittstelle(sHotelId, sSystemId, "", true)))
								{
									return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId));
								}
							}
							else
							{
								return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId));
							}

							// Without FacilityInfo, bGuestRoom keeps its false default.
							if (KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo != null)
							{
								bGuestRoom = KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo.SendGuestRooms;
							}
						}
					}
				}

				#region Output

				// Only SendGuestRooms=true leads to the room list; every other path that gets
				// through the checks ends in the error below.
				if (bGuestRoom)
				{
					return (ota_hotelDescriptiveInfoRSFunctions.Get_Kategorien(sHotelId, sSystemId));
				}
				else
				{
					return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "FacilityInfo SendGuestRooms=false", sHotelId, sSystemId));
				}

				#endregion
			}
			catch (Exception ex)
			{
				// Logs to the protocol and by e-mail, then rethrows the original exception with
				// its stack trace intact, so the caller still sees the failure.
				functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

				throw;
			}
		}

		/// <summary>
		/// Runs the same checks as the overload above, but takes raw XML and also passes the
		/// requestor ID back to the caller through sSystem.
		/// </summary>
		public string Get_Kategorien(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
		{
			Functions functions = new Functions();

			try
			{
				OTA_HotelDescriptiveInfoRSFunctions ota_hotelDescriptiveInfoRSFunctions = new OTA_HotelDescriptiveInfoRSFunctions();

				XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelDescriptiveInfoRQ.KategorienRQ));
				// Deserialization happens here, before the root-name text test below.
				OTA_HotelDescriptiveInfoRQ.KategorienRQ KategorienRQ_Temp = (OTA_HotelDescriptiveInfoRQ.KategorienRQ)serializer.Deserialize(new StringReader(sXml));

				string sSystemId = "";
				string sSystemPasswort = "";

				// Case-insensitive substring test on the whole text, so the name may appear
				// anywhere in the XML for this test to pass.
				if (sXml.ToUpper().Contains("OTA_HOTELDESCRIPTIVEINFORQ"))
				{
					bool bGuestRoom = false;

					if (KategorienRQ_Temp != null)
					{
						if (KategorienRQ_Temp.POS != null)
						{
							if (KategorienRQ_Temp.POS.Source != null)
							{
								if (KategorienRQ_Temp.POS.Source.RequestorID != null)
								{
									if (KategorienRQ_Temp.POS.Source.RequestorID.ID != null)
									{
										sSystemId = KategorienRQ_Temp.POS.Source.RequestorID.ID;
										// sSystem is set as soon as an ID is present, before the
										// credentials are checked, so the caller gets the
										// requestor ID even for an invalid password.
										sSystem = sSystemId;
									}
									if (KategorienRQ_Temp.POS.Source.RequestorID.MessagePassword != null)
									{
										sSystemPasswort = KategorienRQ_Temp.POS.Source.RequestorID.MessagePassword;
									}
									if (KategorienRQ_Temp.POS.Source.RequestorID.MessagePasswort != null)
									{
										sSystemPasswort = KategorienRQ_Temp.POS.Source.RequestorID.MessagePasswort;
									}

									if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
									{
										if (List_Systeme.FirstOrDefault((Systeme o) => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort != null && string.Equals(o.sPasswort.Trim(), sSystemPasswort.Trim(), StringComparison.Ordinal)) == null)
										{
											return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId));
										}
									}
									else
									{
										return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId));
									}
								}
								else
								{
									return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId));
								}
							}
							else
							{
								return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId));
							}
						}
						else
						{
							return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId));
						}

						if (KategorienRQ_Temp.HotelDescriptiveInfos != null)
						{
							if (KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo != null)
							{
								if (KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode != null)
								{
									sHotelId = KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.HotelCode.ToString();

									if (!(functions.Check_HotelId(sHotelId)))
									{
										return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId));
									}
									else if (!(functions.Check_Schnittstelle(sHotelId, sSystemId, "", true)))
									{
										return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId));
									}
								}
								else
								{
									return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId));
								}

								if (KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo != null)
								{
									bGuestRoom = KategorienRQ_Temp.HotelDescriptiveInfos.HotelDescriptiveInfo.FacilityInfo.SendGuestRooms;
								}
							}
						}
					}

					#region Output

					if (bGuestRoom)
					{
						return (ota_hotelDescriptiveInfoRSFunctions.Get_Kategorien(sHotelId, sSystemId));
					}
					else
					{
						return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("12", "392", "FacilityInfo SendGuestRooms=false", sHotelId, sSystemId));
					}

					#endregion
				}

				// Reached only when the text does not contain the request name, because every
				// branch inside the if returns.
				return (ota_hotelDescriptiveInfoRSFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelDescriptiveInfoRQ expected", sHotelId, sSystemId));
			}
			catch (Exception ex)
			{
				functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
				functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

				throw;
			}
		}
	}
}
