/*
 * Processes an availability update request end to end: it deserializes the XML, authenticates the
 * sender and validates the hotel. It then turns each valid inventory entry into Verfuegbarkeit
 * records and stores them in one call. Request-level problems (wrong root, missing POS chain, bad
 * credentials, unknown hotel, inactive interface, missing Inventories) return an error response at
 * once. Problems inside a single inventory are collected as warnings and do not stop the loop.
 * Responses are built by OTA_HotelInvCountNotifRSFunctions.
 */
using IxneDex.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    /// <summary>
    /// Get_Verfuegbarkeit returns a serialized response string, never a status value. It writes the
    /// HotelCode it reads back to the caller through the ref hotel id, even when it later returns
    /// an error.
    /// </summary>
    public class OTA_HotelInvCountNotifRQFunctions
    {
        #region Prozedur
        /// <summary>
        /// Prozedur
        /// </summary>
        public String Get_Verfuegbarkeit(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            // Declared outside the try block, so the catch block can use it for logging.
            Functions objFunctions = new Functions();
            try
            {
                // Builds every response, success or error.
                OTA_HotelInvCountNotifRSFunctions objOTA_HotelInvCountNotifRSFunctions = new OTA_HotelInvCountNotifRSFunctions();
                VerfuegbarkeitFunctions objVerfuegbarkeitFunctions = new VerfuegbarkeitFunctions();

                string sEchoToken = "";
                // sMeldung, sCode and sTyp are parallel lists, each entry ending with ", ". For
                // every problem, one item is appended to all three in the same order, and
                // Create_Success splits them back by index into Warning elements.
                string sMeldung = "";
                string sCode = "";
                string sTyp = "";

                string sSystemId = "";
                string sSystemPasswort = "";

                // This is a case-insensitive substring test on the raw text, made before any
                // parsing. Text that does not contain the root name gets error 7/848 and is never
                // deserialized.
                if (sXml.ToUpper().Contains("OTA_HOTELINVCOUNTNOTIFRQ"))
                {
                    List<Verfuegbarkeit> List_Verfuegbarkeit = new List<Verfuegbarkeit>();

                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelInvCountNotifRQ.AnfrageVerfuegbarkeiten));
                    var reader = new System.IO.StringReader(sXml);
                    // Malformed XML or a non-numeric int attribute makes Deserialize throw. That
                    // exception goes to the catch block, which logs it and rethrows, so no error
                    // response is produced.
                    OTA_HotelInvCountNotifRQ.AnfrageVerfuegbarkeiten obj = (OTA_HotelInvCountNotifRQ.AnfrageVerfuegbarkeiten)serializer.Deserialize(reader);

                    if (obj != null)
                    {
                        // The EchoToken is returned unchanged in the success response, so the
                        // sender can match the reply to its request.
                        if (obj.EchoToken != null)
                            sEchoToken = obj.EchoToken.ToString();

                        #region Kontrolle gegen Mitgabe im POS
                        // The checks run in this order: POS, Source, RequestorID, then the ID and
                        // password attributes. A missing level returns error 4/175 at once, with a
                        // message naming that level.
                        if (obj.POS != null)
                        {
                            if (obj.POS.Source != null)
                            {
                                if (obj.POS.Source.RequestorID != null)
                                {
                                    if (obj.POS.Source.RequestorID.ID != null)
                                    {
                                        sSystemId = obj.POS.Source.RequestorID.ID.ToString();

                                        // The configured Smarthotel requestor ID is replaced by
                                        // the literal "Smarthotel". From here on, the credential
                                        // lookup, the interface check and the category mapping all
                                        // use that name rather than the raw ID.
                                        if (!string.IsNullOrWhiteSpace(sSystemId) && sSystemId == Common.sSystemIdSmarthotel)
                                        {
                                            sSystemId = "Smarthotel";
                                        }
                                    }

                                    if (obj.POS.Source.RequestorID.MessagePassword != null)
                                    {
                                        sSystemPasswort = obj.POS.Source.RequestorID.MessagePassword.ToString();
                                    }

                                    // Both values must be non-blank. If either is empty or
                                    // whitespace, the request is rejected before the system list
                                    // is searched.
                                    if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                                    {
                                        // The ID and the password are each compared trimmed and
                                        // upper-cased. For example, " smarthotel " with password
                                        // "abc" matches an entry "Smarthotel"/"ABC". If no entry
                                        // matches both, error 4/175 is returned.
                                        if (List_Systeme.Where(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper()).FirstOrDefault() == null)
                                        {
                                            return objOTA_HotelInvCountNotifRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId);
                                        }
                                    }
                                    else
                                    {
                                        return objOTA_HotelInvCountNotifRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId);
                                    }
                                }
                                else
                                {
                                    return objOTA_HotelInvCountNotifRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return objOTA_HotelInvCountNotifRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId);
                            }
                        }
                        else
                        {
                            return objOTA_HotelInvCountNotifRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId);
                        }
                        #endregion

                        if (obj.Inventories != null)
                        {
                            if (obj.Inventories.HotelCode != null)
                            {
                                // The ref parameter is updated here, so the caller and all later
                                // responses carry the HotelCode from the request.
                                sHotelId = obj.Inventories.HotelCode.ToString();

                                if (!objFunctions.Check_HotelId(sHotelId))
                                {
                                    return objOTA_HotelInvCountNotifRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId);
                                }

                                // The hotel must have an active interface for this sending system,
                                // otherwise error 3/180 is returned.
                                if (!objFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                                {
                                    return objOTA_HotelInvCountNotifRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return objOTA_HotelInvCountNotifRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId);
                            }

                            // The interface account id is looked up once and passed into every
                            // category mapping in the loop below.
                            Guid gSchnittstelleAccountId = objFunctions.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);

                            // Each inventory is validated on its own. A failure appends a warning
                            // and moves on to the next inventory instead of returning.
                            for (int iInventories = 0; iInventories < obj.Inventories.Inventory.Count; iInventories++)
                            {
                                #region Inventories
                                if (obj.Inventories.Inventory[iInventories].StatusApplicationControl != null)
                                {
                                    // Start, End and InvTypeCode are all required. If any is null,
                                    // the inventory gets warning code 15, type 12.
                                    if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.End != null && obj.Inventories.Inventory[iInventories].StatusApplicationControl.Start != null && obj.Inventories.Inventory[iInventories].StatusApplicationControl.InvTypeCode != null)
                                    {
                                        string sKategorieIxneDexId = obj.Inventories.Inventory[iInventories].StatusApplicationControl.InvTypeCode;
                                        string sVon = obj.Inventories.Inventory[iInventories].StatusApplicationControl.Start;
                                        string sBis = obj.Inventories.Inventory[iInventories].StatusApplicationControl.End;
                                        string sZaehler = "";

                                        bool bMontag = false;
                                        bool bDienstag = false;
                                        bool bMittwoch = false;
                                        bool bDonnerstag = false;
                                        bool bFreitag = false;
                                        bool bSamstag = false;
                                        bool bSonntag = false;
                                        // Records whether at least one weekday attribute was
                                        // present. Days without an attribute stay false, so
                                        // Mon="true" alone applies the count to Mondays only.
                                        bool bWochentagGefunden = false;

                                        if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.Mon != null)
                                        {
                                            bMontag = objFunctions.Get_Boolean(obj.Inventories.Inventory[iInventories].StatusApplicationControl.Mon);
                                            bWochentagGefunden = true;
                                        }

                                        if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.Tue != null)
                                        {
                                            bDienstag = objFunctions.Get_Boolean(obj.Inventories.Inventory[iInventories].StatusApplicationControl.Tue);
                                            bWochentagGefunden = true;
                                        }

                                        if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.Weds != null)
                                        {
                                            bMittwoch = objFunctions.Get_Boolean(obj.Inventories.Inventory[iInventories].StatusApplicationControl.Weds);
                                            bWochentagGefunden = true;
                                        }

                                        if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.Thur != null)
                                        {
                                            bDonnerstag = objFunctions.Get_Boolean(obj.Inventories.Inventory[iInventories].StatusApplicationControl.Thur);
                                            bWochentagGefunden = true;
                                        }

                                        if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.Fri != null)
                                        {
                                            bFreitag = objFunctions.Get_Boolean(obj.Inventories.Inventory[iInventories].StatusApplicationControl.Fri);
                                            bWochentagGefunden = true;
                                        }

                                        if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.Sat != null)
                                        {
                                            bSamstag = objFunctions.Get_Boolean(obj.Inventories.Inventory[iInventories].StatusApplicationControl.Sat);
                                            bWochentagGefunden = true;
                                        }

                                        if (obj.Inventories.Inventory[iInventories].StatusApplicationControl.Sun != null)
                                        {
                                            bSonntag = objFunctions.Get_Boolean(obj.Inventories.Inventory[iInventories].StatusApplicationControl.Sun);
                                            bWochentagGefunden = true;
                                        }

                                        // If no weekday attribute is present at all, all seven
                                        // days are set to true.
                                        if (!bWochentagGefunden)
                                        {
                                            //Bei Fehlen der Wochentage auf Standard setzen
                                            bMontag = true;
                                            bDienstag = true;
                                            bMittwoch = true;
                                            bDonnerstag = true;
                                            bFreitag = true;
                                            bSamstag = true;
                                            bSonntag = true;
                                        }

                                        // Maps the external InvTypeCode to the internal category
                                        // Guid for this hotel, system and interface account.
                                        Guid gKategorieIxneDexId = objFunctions.Get_IdZumMappingIxneDex(sHotelId, sKategorieIxneDexId, sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", gSchnittstelleAccountId.ToString());
                                        // This if/else-if chain records only the first failure, in
                                        // this order: unknown or blank category (141), bad Start
                                        // (135), bad End (136).
                                        if (!objFunctions.Check_Kategorie(sHotelId, gKategorieIxneDexId) || sKategorieIxneDexId == "")
                                        {
                                            sMeldung = sMeldung + "InvTypeCode " + sKategorieIxneDexId + " does not exist, ";
                                            sCode = sCode + "141, ";
                                            sTyp = sTyp + "3, ";
                                        }
                                        else if (!objFunctions.Check_Datum(ref sVon))
                                        {
                                            // Check_Datum takes the date by ref. The sVon and sBis
                                            // values used in later checks and stored in the list
                                            // are whatever these calls leave in them.
                                            sMeldung = sMeldung + "Start " + sVon + " is not possible, ";
                                            sCode = sCode + "135, ";
                                            sTyp = sTyp + "11, ";
                                        }
                                        else if (!objFunctions.Check_Datum(ref sBis))
                                        {
                                            sMeldung = sMeldung + "End " + sBis + " is not possible, ";
                                            sCode = sCode + "136, ";
                                            sTyp = sTyp + "11, ";
                                        }
                                        else if (objFunctions.Check_DatumVergangenheit(ref sVon, ref sBis))
                                        {
                                            // This branch runs only when Check_DatumVergangenheit
                                            // returns true. When it returns false, the inventory
                                            // adds neither data nor a warning.
                                            if (obj.Inventories.Inventory[iInventories].InvCounts != null)
                                            {
                                                for (int iInvCounts = 0; iInvCounts < obj.Inventories.Inventory[iInventories].InvCounts.Count; iInvCounts++)
                                                {
                                                    // Count is already an int, so its string form is
                                                    // passed to Check_Integer and then stored as text.
                                                    sZaehler = obj.Inventories.Inventory[iInventories].InvCounts[iInvCounts].Count.ToString();

                                                    // Only CountType 1 produces availability. Any other
                                                    // value, including 0 from a missing attribute, adds
                                                    // a 320 warning for this inventory.
                                                    if (obj.Inventories.Inventory[iInventories].InvCounts[iInvCounts].CountType == 1)
                                                    {
                                                        if (objFunctions.Check_Integer(sZaehler))
                                                        {
                                                            // Each accepted count is added with the same
                                                            // category, dates and weekday flags of its
                                                            // inventory. The list is passed by ref and written
                                                            // in bulk after the loop.
                                                            objVerfuegbarkeitFunctions.Add_VerfuegbarkeitZurListe(ref List_Verfuegbarkeit, gKategorieIxneDexId, sVon, sBis, sZaehler, bMontag, bDienstag, bMittwoch, bDonnerstag, bFreitag, bSamstag, bSonntag);
                                                        }
                                                        else
                                                        {
                                                            // Warnings number inventories from 1, so the first
                                                            // Inventory element is "Nr.1".
                                                            sMeldung = sMeldung + "Attribute Count for Inventory Nr." + (iInventories + 1).ToString() + " is not a valid integer value, ";
                                                            sCode = sCode + "320, ";
                                                            sTyp = sTyp + "3, ";
                                                        }
                                                    }
                                                    else
                                                    {
                                                        sMeldung = sMeldung + "Attribute CountType for Inventory Nr." + (iInventories + 1).ToString() + " invalid value, ";
                                                        sCode = sCode + "320, ";
                                                        sTyp = sTyp + "3, ";
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // InvCounts is null here, so the whole inventory is
                                                // reported as missing its counts (code 320, type
                                                // 12).
                                                sMeldung = sMeldung + "Tag InvCounts for Inventory Nr." + (iInventories + 1).ToString() + " missing, ";
                                                sCode = sCode + "320, ";
                                                sTyp = sTyp + "12, ";
                                            }

                                        }
                                    }
                                    else
                                    {
                                        sMeldung = sMeldung + "Attribute End or Start or InvCode for Inventory Nr." + (iInventories + 1).ToString() + " missing, ";
                                        sCode = sCode + "15, ";
                                        sTyp = sTyp + "12, ";
                                    }
                                }
                                else
                                {
                                    // An inventory without StatusApplicationControl cannot be
                                    // mapped to a category or dates, so it is only reported.
                                    sMeldung = sMeldung + "Tag StatusApplicationControl for Inventory Nr." + (iInventories + 1).ToString() + " missing, ";
                                    sCode = sCode + "15, ";
                                    sTyp = sTyp + "12, ";
                                }
                                #endregion
                            }
                        }
                        else
                        {
                            // A request without Inventories ends with error 10/321 after
                            // authentication and before any data is read.
                            return objOTA_HotelInvCountNotifRSFunctions.Create_Error("10", "321", "Tag Inventories missing", sHotelId, sSystemId);
                        }
                    }
                    else
                    {
                        return objOTA_HotelInvCountNotifRSFunctions.Create_Error("10", "367", "No or wrong data received", sHotelId, sSystemId);
                    }
                    #region Daten in IxneDex ablegen
                    // Nothing is written unless at least one count was accepted. If every
                    // inventory failed, the method still returns a success response carrying the
                    // warnings.
                    if (List_Verfuegbarkeit.Count > 0)
                    {
                        // A failed save returns error 13/448. Any warnings collected so far are
                        // not included in that response.
                        if (!objVerfuegbarkeitFunctions.Update_Verfuegbarkeit(List_Verfuegbarkeit, sHotelId, sSystemId))
                        {
                            return objOTA_HotelInvCountNotifRSFunctions.Create_Error("13", "448", "Error when saving availabilities", sHotelId, sSystemId);
                        }
                    }
                    #endregion

                    // The accumulated warning strings are passed on to be split into individual
                    // Warning elements.
                    return objOTA_HotelInvCountNotifRSFunctions.Create_Success(sHotelId, sSystemId, sEchoToken, sMeldung, sCode, sTyp);
                }
                else
                {
                    return objOTA_HotelInvCountNotifRSFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelInvCountNotifRQ expected", sHotelId, sSystemId);
                }
            }
            catch (Exception ex)
            {
                // The exception is written to the error log and sent by email, then rethrown, so
                // the caller receives it instead of a response string.
                objFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                objFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message.ToString(), ex.StackTrace.ToString());
                throw;
            }
        }
        #endregion
    }

}
