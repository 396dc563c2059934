/*
 * Handles one booking-rule notification end to end. It checks that the text names the expected
 * root, deserializes it, authenticates the requestor against the given systems, and validates the
 * hotel and interface. It then walks every RuleMessage and BookingRule and collects minimum-stay,
 * arrival and departure restrictions into three lists. Envelope faults return an error response at
 * once. Faults in single messages are appended to comma-separated strings that go out as warnings
 * in the success response. The lists are saved only after all messages are read, and a failed save
 * turns the reply into an error. Exceptions are logged, emailed and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Smarthotel
{
    public class OTA_HotelBookingRuleNotifRQFunctions
    {
        /// <summary>
        /// sHotelId is passed by ref: once HotelCode is read it is overwritten with the request's
        /// value, so both the caller and every later response carry the hotel id from the XML.
        /// </summary>
        public string Get_Regeln(ref string sHotelId, List<Systeme> List_Systeme, string sXml)
        {
            Functions oFunctions = new Functions();
            try
            {
                OTA_HotelBookingRuleNotifRSFunctions oOTA_HotelBookingRuleNotifRSFunctions = new OTA_HotelBookingRuleNotifRSFunctions();
                // The three error strings grow in step, one ', '-terminated entry per problem, so
                // Create_Success can split them into matching warnings; any new entry must be
                // added to all three.
                string sEcho = "";
                string sErrorText = "";
                string sErrorCode = "";
                string sErrorType = "";
                string sSystemId = "";
                string sSystemPasswort = "";

                // This case-insensitive text check runs before any parsing, so text without that
                // root name gets error 848 without being deserialized.
                if (sXml.ToUpper().Contains("OTA_HOTELBOOKINGRULENOTIFRQ") == true)
                {
                    MindestaufenthaltFunctions oMindestaufenthaltFunctions = new MindestaufenthaltFunctions();
                    AnreisetageFunctions oAnreisetageFunctions = new AnreisetageFunctions();
                    AbreisetageFunctions oAbreisetageFunctions = new AbreisetageFunctions();
                    List<Mindestaufenthalt> List_Mindestaufenthalt = new List<Mindestaufenthalt>();
                    List<Anreisetage> List_Anreisetage = new List<Anreisetage>();
                    List<Abreisetage> List_Abreisetage = new List<Abreisetage>();

                    // XML in Object umwandeln
                    XmlSerializer oXmlSerializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.AnfrageBuchungsregeln));
                    // Malformed XML, or a non-integer in an Int32 attribute, throws here and
                    // reaches the catch block instead of producing an error response.
                    OTA_HotelBookingRuleNotifRQ.AnfrageBuchungsregeln oAnfrageBuchungsregeln = (OTA_HotelBookingRuleNotifRQ.AnfrageBuchungsregeln)oXmlSerializer.Deserialize(new System.IO.StringReader(sXml));

                    if (oAnfrageBuchungsregeln != null)
                    {
                        if (oAnfrageBuchungsregeln.EchoToken != null)
                        {
                            sEcho = oAnfrageBuchungsregeln.EchoToken;
                        }

                        // ID überprüfen
                        if (oAnfrageBuchungsregeln.POS != null)
                        {
                            if (oAnfrageBuchungsregeln.POS.Source != null)
                            {
                                if (oAnfrageBuchungsregeln.POS.Source.RequestorID != null)
                                {
                                    if (oAnfrageBuchungsregeln.POS.Source.RequestorID.ID != null)
                                    {
                                        sSystemId = oAnfrageBuchungsregeln.POS.Source.RequestorID.ID;
                                        // If the request's ID equals the configured Smarthotel id,
                                        // it is replaced by the literal name. That name, not the
                                        // raw ID, is then used by the system lookup, the interface
                                        // check, the account lookup and the category mapping.
                                        if (!String.IsNullOrWhiteSpace(sSystemId) && sSystemId == Common.sSystemIdSmarthotel)
                                        {
                                            sSystemId = "Smarthotel";
                                        }
                                    }
                                    if (oAnfrageBuchungsregeln.POS.Source.RequestorID.MessagePassword != null)
                                    {
                                        sSystemPasswort = oAnfrageBuchungsregeln.POS.Source.RequestorID.MessagePassword;
                                    }

                                    // ID and password must both be non-blank; a value of only
                                    // whitespace counts as missing and gets the 'missing' error.
                                    if (!String.IsNullOrWhiteSpace(sSystemId) && !String.IsNullOrWhiteSpace(sSystemPasswort))
                                    {
                                        // Both requestor id and password are compared after
                                        // trimming and upper-casing on both sides; the first
                                        // matching entry in List_Systeme is taken.
                                        Systeme oSysteme = List_Systeme.Where(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() &&
                                                                                   o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper()).FirstOrDefault();
                                        if (oSysteme == null)
                                        {
                                            return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId);
                                        }
                                    }
                                    else
                                    {
                                        return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId);
                                    }
                                }
                                else
                                {
                                    return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId);
                            }
                        }
                        else
                        {
                            return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId);
                        }

                        if (oAnfrageBuchungsregeln.RuleMessages != null)
                        {
                            if (oAnfrageBuchungsregeln.RuleMessages.HotelCode != null)
                            {
                                // The value is stored in the by-ref parameter before it is
                                // validated, so even the 'HotelID does not exist' response carries
                                // it.
                                sHotelId = oAnfrageBuchungsregeln.RuleMessages.HotelCode.ToString();
                                // Ist die Hotel Id eine gültige Id
                                if (!oFunctions.Check_HotelId(sHotelId))
                                {
                                    return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId);
                                }

                                // Ist die Schnittstelle aktiviert
                                if (!oFunctions.Check_Schnittstelle(sHotelId, sSystemId, "", false))
                                {
                                    return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId);
                            }

                            // Fetched once per request and reused by every RuleMessage's category
                            // mapping.
                            Guid guid_SchnittstelleAccountId = oFunctions.Get_SchnittstelleAccountId(sHotelId, false, sSystemId);

                            // Each RuleMessage is handled on its own: a bad one adds a warning and
                            // the loop continues, so valid messages in the same request are still
                            // collected.
                            for (int i = 0; i < oAnfrageBuchungsregeln.RuleMessages.RuleMessage.Count; i++)
                            {
                                if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl != null)
                                {
                                    // End, Start and InvTypeCode must all be present; if any is
                                    // missing, the message is skipped with code 15, type 12.
                                    if ((oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.End != null) &&
                                        (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Start != null) &&
                                        (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.InvTypeCode != null))
                                    {
                                        string sInvTypeCode = oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.InvTypeCode;
                                        string sDatumVon = oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Start;
                                        string sDatumBis = oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.End;

                                        bool bMon = false;
                                        bool bTue = false;
                                        bool bWeds = false;
                                        bool bThur = false;
                                        bool bFri = false;
                                        bool bSat = false;
                                        bool bSun = false;
                                        // bGetAtt records whether any weekday attribute appeared
                                        // at all, whatever its value.
                                        bool bGetAtt = false;

                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Mon != null)
                                        {
                                            bMon = oFunctions.Get_Boolean(oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Mon);
                                            bGetAtt = true;
                                        }
                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Tue != null)
                                        {
                                            bTue = oFunctions.Get_Boolean(oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Tue);
                                            bGetAtt = true;
                                        }
                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Weds != null)
                                        {
                                            bWeds = oFunctions.Get_Boolean(oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Weds);
                                            bGetAtt = true;
                                        }
                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Thur != null)
                                        {
                                            bThur = oFunctions.Get_Boolean(oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Thur);
                                            bGetAtt = true;
                                        }
                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Fri != null)
                                        {
                                            bFri = oFunctions.Get_Boolean(oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Fri);
                                            bGetAtt = true;
                                        }
                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Sat != null)
                                        {
                                            bSat = oFunctions.Get_Boolean(oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Sat);
                                            bGetAtt = true;
                                        }
                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Sun != null)
                                        {
                                            bSun = oFunctions.Get_Boolean(oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Sun);
                                            bGetAtt = true;
                                        }

                                        //Wenn keine Tage angegeben den ganzen Zeitraum zusenden.
                                        if (bGetAtt == false)
                                        {
                                            // The default applies only when no weekday attribute
                                            // appeared. A message that names even one day,
                                            // whatever its value, sets bGetAtt, and every unnamed
                                            // day stays false.
                                            bMon = true;
                                            bTue = true;
                                            bWeds = true;
                                            bThur = true;
                                            bFri = true;
                                            bSat = true;
                                            bSun = true;
                                        }


                                        // Translates the partner's InvTypeCode into the internal
                                        // category id through the mapping lookup, keyed by hotel,
                                        // trimmed upper-cased system id and interface account.
                                        Guid guid_KategorieId = oFunctions.Get_IdZumMappingIxneDex(sHotelId, sInvTypeCode, sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", guid_SchnittstelleAccountId.ToString());
                                        // An empty InvTypeCode is rejected even if a category came
                                        // back; a rejected message gets code 141 and its dates are
                                        // not checked.
                                        if (oFunctions.Check_Kategorie(sHotelId, guid_KategorieId) == false || sInvTypeCode == "")
                                        {
                                            sErrorText = sErrorText + "InvTypeCode " + sInvTypeCode + " does not exist, ";
                                            sErrorCode = sErrorCode + "141, ";
                                            sErrorType = sErrorType + "3, ";
                                        }
                                        else
                                        {
                                            // Check_Datum takes the string by ref, so whatever
                                            // value it leaves in sDatumVon or sDatumBis is what
                                            // the range check and the list entries use.
                                            if (oFunctions.Check_Datum(ref sDatumVon) == false)
                                            {
                                                sErrorText = sErrorText + "Start " + sDatumVon + " is not possible, ";
                                                sErrorCode = sErrorCode + "135, ";
                                                sErrorType = sErrorType + "11, ";
                                            }

                                            else if (oFunctions.Check_Datum(ref sDatumBis) == false)
                                            {
                                                sErrorText = sErrorText + "End " + sDatumBis + " is not possible, ";
                                                sErrorCode = sErrorCode + "136, ";
                                                sErrorType = sErrorType + "11, ";
                                            }

                                            else if (oFunctions.Check_DatumVergangenheit(ref sDatumVon, ref sDatumBis) == true)
                                            {
                                                // Reached only when Check_DatumVergangenheit returns
                                                // true; if it returns false, the message is dropped
                                                // without any warning.
                                                if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules != null)
                                                {
                                                    for (int j = 0; j < oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules.Count; j++)
                                                    {
                                                        // Arrival/Departure
                                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus != null)
                                                        {
                                                            for (int k = 0; k < oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus.Count; k++)
                                                            {
                                                                if ((oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus[k].Restriction != null) &&
                                                                    (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus[k].Status != null))
                                                                {
                                                                    string sRestriction = oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus[k].Restriction.ToString();
                                                                    string sStatus = oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus[k].Status.ToString();

                                                                    // Restriction names are trimmed and upper-cased, so
                                                                    // ' arrival' also matches. MASTER passes this test
                                                                    // and the departure test below, so one MASTER entry
                                                                    // yields an arrival and a departure record with the
                                                                    // same status; other names are ignored.
                                                                    if (sRestriction.Trim().ToUpper() == "ARRIVAL" || sRestriction.Trim().ToUpper() == "MASTER")
                                                                    {
                                                                        // Each entry carries the mapped category, the
                                                                        // message's date range, its weekday flags and the
                                                                        // raw status string.
                                                                        oAnreisetageFunctions.Add_AnreisetageZurListe(ref List_Anreisetage, guid_KategorieId, sDatumVon, sDatumBis, sStatus, bMon, bTue, bWeds, bThur, bFri, bSat, bSun);
                                                                    }

                                                                    if (sRestriction.Trim().ToUpper() == "DEPARTURE" || sRestriction.Trim().ToUpper() == "MASTER")
                                                                    {
                                                                        oAbreisetageFunctions.Add_AbreisetageZurListe(ref List_Abreisetage, guid_KategorieId, sDatumVon, sDatumBis, sStatus, bMon, bTue, bWeds, bThur, bFri, bSat, bSun);
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // Min Stay
                                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay != null)
                                                        {
                                                            if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay != null)
                                                            {
                                                                for (int l = 0; l < oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay.Count; l++)
                                                                {
                                                                    if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay[l].MinMaxMessageType != null)
                                                                    {
                                                                        // Only SetMinLOS, in any letter case, produces a
                                                                        // minimum-stay entry; any other MinMaxMessageType is
                                                                        // skipped.
                                                                        if (oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay[l].MinMaxMessageType.ToString().Trim().ToUpper() == "SETMINLOS")
                                                                        {
                                                                            // Time comes from an Int32 attribute, so a missing
                                                                            // Time arrives here as 0 and is passed on as "0".
                                                                            Int32 iMinAufenthalt = oAnfrageBuchungsregeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay[l].Time;
                                                                            oMindestaufenthaltFunctions.Add_MindestaufenthaltZurListe(ref List_Mindestaufenthalt, guid_KategorieId, sDatumVon, sDatumBis, iMinAufenthalt.ToString(), bMon, bTue, bWeds, bThur, bFri, bSat, bSun);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Messages are counted from 1 in the text; for
                                                    // example, i = 2 gives 'RuleMessage Nr.3'.
                                                    sErrorText = sErrorText + "Tag BookingRules for RuleMessage Nr." + (i + 1).ToString() + " missing, ";
                                                    sErrorCode = sErrorCode + "320, ";
                                                    sErrorType = sErrorType + "12, ";
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        sErrorText = sErrorText + "Attribute End or Start or InvCode for RuleMessage Nr." + (i + 1).ToString() + " missing, ";
                                        sErrorCode = sErrorCode + "15, ";
                                        sErrorType = sErrorType + "12, ";
                                    }
                                }
                                else
                                {
                                    sErrorText = sErrorText + "Tag StatusApplicationControl for RuleMessage Nr." + (i + 1).ToString() + " missing, ";
                                    sErrorCode = sErrorCode + "15, ";
                                    sErrorType = sErrorType + "12, ";
                                }
                            }
                        }
                        else
                        {
                            // Errors 321 and 367 end the request before anything is saved.
                            return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("10", "321", "Tag RuleMessages missing", sHotelId, sSystemId);
                        }
                    }
                    else
                    {
                        return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("10", "367", "No or wrong data received", sHotelId, sSystemId);
                    }

                    //Speichern
                    string sWarning = "";

                    // Saving starts only after every message is read, and each list is written
                    // only if it has entries, so a request with no usable rule saves nothing yet
                    // can still return success.
                    if (List_Mindestaufenthalt.Count > 0)
                    {
                        // The three saves run one after another and a failed save does not stop
                        // the next; it only adds to sWarning.
                        if (oMindestaufenthaltFunctions.Update_Mindestaufenthalt(List_Mindestaufenthalt, sHotelId, sSystemId) == false)
                        {
                            sWarning = sWarning + "Error when saving MinLOS, ";
                        }
                    }

                    if (List_Anreisetage.Count > 0)
                    {
                        if (oAnreisetageFunctions.Update_Anreisetage(List_Anreisetage, sHotelId, sSystemId) == false)
                        {
                            sWarning = sWarning + "Error when saving CTA, ";
                        }
                    }

                    if (List_Abreisetage.Count > 0)
                    {
                        if (oAbreisetageFunctions.Update_Abreisetage(List_Abreisetage, sHotelId, sSystemId) == false)
                        {
                            sWarning = sWarning + "Error when saving CTD, ";
                        }
                    }

                    if (String.IsNullOrWhiteSpace(sWarning) == false)
                    {
                        // Drops the final ', '; for example, 'Error when saving MinLOS, Error when
                        // saving CTD, ' becomes 'Error when saving MinLOS, Error when saving CTD'.
                        sWarning = sWarning.Substring(0, sWarning.Length - 2);
                        // Any failed save makes the whole reply error 448, even if other lists
                        // were stored, and the per-message warnings gathered above are not sent.
                        return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("13", "448", sWarning, sHotelId, sSystemId);
                    }

                    // Warnings from skipped messages go out inside a success response, together
                    // with the echoed token.
                    return oOTA_HotelBookingRuleNotifRSFunctions.Create_Success(sHotelId, sSystemId, sEcho, sErrorText, sErrorCode, sErrorType);
                }
                else
                {
                    return oOTA_HotelBookingRuleNotifRSFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelBookingRuleNotifRQ expected", sHotelId, sSystemId);
                }
            }
            catch (Exception ex)
            {
                //Auslösen der Exception im Webservice
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // After logging and mailing, the bare throw keeps the original exception and
                // stack, so the web service layer sees the failure rather than an OTA error
                // document.
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
