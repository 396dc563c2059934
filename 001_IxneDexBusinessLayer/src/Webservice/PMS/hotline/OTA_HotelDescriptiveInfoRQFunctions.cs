/*
 * Answers a category (room type) query from an external hotel system. The request XML is
 * deserialized and the requesting system is authenticated against the supplied list of known
 * systems. Each requested hotel is then checked for existence and interface permission, and for a
 * version V4 interface also for its own password. The categories of every hotel that passes become
 * GuestRoom entries of a success response, which is serialized back to XML. Any failed check
 * instead returns the error XML from OTA_HotelDescriptiveInfoRSFunctions.Create_Error, and
 * unexpected exceptions are logged, emailed and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    using IxneDex = global::IxneDex;
    public class OTA_HotelDescriptiveInfoRQFunctions
    {
        /// <summary>
        /// sHotelId and sSystem are ref, so the caller's variables end up holding the requestor id
        /// and the hotel handled last (or the one that failed). This also holds when an exception
        /// escapes. sHotelId is also what the catch block logs under.
        /// </summary>
        public string Get_Kategorien(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            // One Functions instance serves the database checks, the response serialization and
            // the error logging in catch, so it is created before the try.
            Functions functions = new Functions();
            try
            {
                string sSystemId = "";
                string sSystemPasswort = "";
                OTA_HotelDescriptiveInfoRSFunctions rsFunctions = new OTA_HotelDescriptiveInfoRSFunctions();
                // The success header is filled up front. TimeStamp is the current UTC time in
                // round-trip ISO 8601 format with a Z suffix. sSuccess is an empty string, so an
                // empty Success element is written.
                OTA_HotelDescriptiveInfoRS.AntwortKategorieHotelSuccess antwort = new OTA_HotelDescriptiveInfoRS.AntwortKategorieHotelSuccess { sDatum = DateTime.UtcNow.ToString("o"), sSprache = "en", sSpracheAlt = "en", sSuccess = "", sTarget = "Production", sVersion = "1.000" };
                System.Xml.Serialization.XmlSerializer serializerAnfrage = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelDescriptiveInfoRQ.AnfrageKategorienHotel));
                // Malformed XML or an unexpected root element makes Deserialize throw, which ends
                // in the catch block below rather than in an error response.
                OTA_HotelDescriptiveInfoRQ.AnfrageKategorienHotel anfrage = (OTA_HotelDescriptiveInfoRQ.AnfrageKategorienHotel)serializerAnfrage.Deserialize(new System.IO.StringReader(sXml));
                if (anfrage != null)
                {
                    // The requestor id and password come only from the RequestorID attributes; if
                    // any level is absent both stay empty and the credential check below returns
                    // the authentication error.
                    if (anfrage.Informationen != null && anfrage.Informationen.Quelle != null && anfrage.Informationen.Quelle.ID != null)
                    {
                        if (anfrage.Informationen.Quelle.ID.sID != null)
                        {
                            sSystemId = anfrage.Informationen.Quelle.ID.sID;
                            sSystem = sSystemId;
                        }
                        if (anfrage.Informationen.Quelle.ID.sPasswort != null)
                        {
                            sSystemPasswort = anfrage.Informationen.Quelle.ID.sPasswort;
                        }
                    }
                    // Request kommt aus einem bekannten System? -------------------------------------------------------
                    if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                    {
                        // Both id and password are compared after trimming and upper-casing, so a
                        // request with ' Hotline ' and 'abc' matches an entry HOTLINE/ABC. Any
                        // match is enough; the entry found is not used further.
                        Systeme system = List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper());
                        if (system == null)
                        {
                            // An unknown id/password pair and, in the else branch, a missing id or
                            // password produce the same error of type 4 and code 175.
                            return rsFunctions.Create_Error("4", "175", "username (" + sSystemId + ") or password (" + sSystemPasswort + ") are not authenticated", sHotelId, sSystemId);
                        }
                    }
                    else
                    {
                        return rsFunctions.Create_Error("4", "175", "username (" + sSystemId + ") or password (" + sSystemPasswort + ") are not authenticated", sHotelId, sSystemId);
                    }
                    if (anfrage.List_Hotel != null)
                    {
                        // Hotels are processed in request order. The first hotel that fails a
                        // check aborts the whole request: the error response replaces everything,
                        // including hotels already added to antwort.
                        for (int hotelIndex = 0; hotelIndex < anfrage.List_Hotel.Count; hotelIndex++)
                        {
                            // Both values are reset per hotel, so a missing HotelCode or password
                            // gives an empty string instead of the previous hotel's value.
                            sHotelId = "";
                            string sHotelPasswort = "";
                            if (anfrage.List_Hotel[hotelIndex].sHotelId != null)
                            {
                                sHotelId = anfrage.List_Hotel[hotelIndex].sHotelId;
                            }
                            if (anfrage.List_Hotel[hotelIndex].sHotelPasswort != null)
                            {
                                sHotelPasswort = anfrage.List_Hotel[hotelIndex].sHotelPasswort;
                            }
                            // The checks run in a fixed order: the hotel exists, then this system
                            // may use the hotel's interface, then (V4 only) the hotel password.
                            // Each failure returns its own message.
                            if (!functions.Check_HotelId(sHotelId))
                            {
                                return rsFunctions.Create_Error("6", "392", "Cannot find hotelier with code " + sHotelId, sHotelId, sSystemId);
                            }
                            if (!functions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                            {
                                return rsFunctions.Create_Error("6", "180", "Hotelier with code " + sHotelId + " does not allow " + sSystemId + " to alter data", sHotelId, sSystemId);
                            }
                            // The interface settings come from a table whose name is built from
                            // the trimmed upper-case requestor id; for example, requestor '
                            // hotline' reads SCHNITTSTELLE_HOTLINE. Only the VERSION column of the
                            // first row is used.
                            DataTable dtSchnittstelle = functions.Get_DatenAusDatenbank(sHotelId, "SCHNITTSTELLE_" + sSystemId.Trim().ToUpper(), "");
                            // Without a settings row the version stays V3, which skips the hotel
                            // password check below.
                            IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion version = IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion.V3;
                            if (dtSchnittstelle != null && dtSchnittstelle.Rows.Count > 0)
                            {
                                version = (IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion)functions.Check_NullValues(dtSchnittstelle.Rows[0]["VERSION"], "INT");
                            }
                            if (version == IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline.EnumVersion.V4)
                            {
                                if (!functions.Check_HotelIdKennwort(sHotelId, sHotelPasswort, sSystemId))
                                {
                                    return rsFunctions.Create_Error("6", "180", "Hotel-ID and Password not valid", sHotelId, sSystemId);
                                }
                            }
                            IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions kategorieFunctions = new IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions();
                            List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> listKategorie = kategorieFunctions.Get_Kategorieliste(sHotelId, false, "");
                            // A null category list leaves this hotel out of the response without
                            // an error, while an empty list still adds the hotel with an empty
                            // GuestRooms element.
                            if (listKategorie != null)
                            {
                                OTA_HotelDescriptiveInfoRS.Hotel hotel = new OTA_HotelDescriptiveInfoRS.Hotel { sHotelId = sHotelId };
                                #region Kategorien
                                for (int kategorieIndex = 0; kategorieIndex < listKategorie.Count; kategorieIndex++)
                                {
                                    // iMax fills both MaxOccupancy and MaxAdultOccupancy, and
                                    // children are reported as 0. sBezDe becomes RoomTypeName. The
                                    // GuestRoom ID is whatever Get_MappingSystem returns for the
                                    // HOTLINE system, given the category Id and its stored
                                    // sMapping.
                                    OTA_HotelDescriptiveInfoRS.Kategorie neueKategorie = new OTA_HotelDescriptiveInfoRS.Kategorie { sBelegungMax = listKategorie[kategorieIndex].iMax.ToString(), sBezeichnung = listKategorie[kategorieIndex].sBezDe, sErwachseneMax = listKategorie[kategorieIndex].iMax.ToString(), sKinderMax = "0", sMapping = functions.Get_MappingSystem(sHotelId, listKategorie[kategorieIndex].Id, listKategorie[kategorieIndex].sMapping, "HOTLINE", "KATEGORIE_ID", "") };
                                    OTA_HotelDescriptiveInfoRS.Kategorie kategorie = neueKategorie;
                                    // KategorieInfo needs no null check because the Kategorie
                                    // constructor creates it.
                                    kategorie.KategorieInfo.sBelegungStd = listKategorie[kategorieIndex].iStd.ToString();
                                    // The TypeRoom Name depends on iMax alone: 2 gives 'double'
                                    // and 5 gives '5 beds room'. For 0, negative values or 10 and
                                    // above, Name stays null and the serializer leaves the
                                    // attribute out.
                                    switch (listKategorie[kategorieIndex].iMax)
                                    {
                                        case 1:
                                            kategorie.KategorieInfo.sBezeichnung = "single";
                                            break;
                                        case 2:
                                            kategorie.KategorieInfo.sBezeichnung = "double";
                                            break;
                                        case 3:
                                            kategorie.KategorieInfo.sBezeichnung = "triple";
                                            break;
                                        case 4:
                                            kategorie.KategorieInfo.sBezeichnung = "quad";
                                            break;
                                        case 5:
                                            kategorie.KategorieInfo.sBezeichnung = "5 beds room";
                                            break;
                                        case 6:
                                            kategorie.KategorieInfo.sBezeichnung = "6 beds room";
                                            break;
                                        case 7:
                                            kategorie.KategorieInfo.sBezeichnung = "7 beds room";
                                            break;
                                        case 8:
                                            kategorie.KategorieInfo.sBezeichnung = "8 beds room";
                                            break;
                                        case 9:
                                            kategorie.KategorieInfo.sBezeichnung = "9 beds room";
                                            break;
                                        default:
                                            break;
                                    }
                                    // HotelInfo and its List_Kategorie are created by the Hotel
                                    // and HotelInfo constructors, so adding needs no setup here.
                                    hotel.HotelInfo.List_Kategorie.Add(kategorie);
                                }
                                antwort.List_Hotel.Add(hotel);
                                #endregion
                            }
                        }
                    }
                }
                System.Xml.Serialization.XmlSerializer serializerAntwort = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelDescriptiveInfoRS.AntwortKategorieHotelSuccess));
                // Also reached when the request has no hotel list; the response then contains an
                // empty HotelDescriptiveContents element.
                return functions.Get_ResponseXml(serializerAntwort, antwort, null, "UTF-8");
            }
            catch (Exception ex)
            {
                // The error is logged and emailed under the current sHotelId, which is still the
                // caller's value if no hotel was read yet. A bare throw keeps the original stack
                // trace for the caller.
                functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                functions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
