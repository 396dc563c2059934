/*
 * Reads an OTA_HotelBookingRuleNotifRQ message into nested XML-serializable classes and turns its
 * booking rules into minimum-stay, arrival and departure restriction lists for one hotel.
 * Set_Regeln deserializes the text, checks the requestor against the supplied system list, and
 * checks that the hotel exists and is linked to that system. It then walks each RuleMessage,
 * collecting per-message problems as warnings and valid rules into three lists. Only after the
 * loop are the lists saved, and the reply XML is built by OTA_HotelBookingRuleNotifRSFunctions: a
 * single error for the first blocking problem, or success carrying the collected warnings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    //XML-Klassen für OTA_HotelBookingRuleNotif
    public class OTA_HotelBookingRuleNotifRQ
    {
        /// <summary>
        /// Root of the request; element and attribute names mirror the OTA message, and
        /// XmlSerializer maps incoming XML onto these properties by those names.
        /// </summary>
        [Serializable, XmlRoot("OTA_HotelBookingRuleNotifRQ")]
        public class BuchungsregelnRQ
        {
            /// <summary>
            /// XmlSerializer calls this constructor before filling properties, so when an element
            /// is absent from the XML the property keeps this empty instance rather than being
            /// null.
            /// </summary>
            public BuchungsregelnRQ()
            {
                RuleMessages = new RuleMessages();
                POS = new POS();
            }

            [XmlElement("RuleMessages")]
            public RuleMessages RuleMessages { get; set; }

            [XmlElement("POS")]
            public POS POS { get; set; }

            /// <summary>
            /// Copied into sEchoToken by Set_Regeln and returned in the success reply; the error
            /// reply does not carry it.
            /// </summary>
            [XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [XmlAttribute("Target")]
            public string Target { get; set; }

            [XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [XmlAttribute("Version")]
            public string Version { get; set; }
        }

        /// <summary>
        /// Set_Regeln only reads POS/Source/RequestorID from this wrapper.
        /// </summary>
        [Serializable, XmlRoot("POS")]
        public class POS
        {
            public POS()
            {
                Source = new Source();
            }

            [XmlElement("Source")]
            public Source Source { get; set; }
        }

        [Serializable, XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                RequestorID = new RequestorID();
            }

            [XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        /// <summary>
        /// Credentials that Set_Regeln matches against the configured systems in List_Systeme.
        /// </summary>
        [Serializable, XmlRoot("RequestorID")]
        public class RequestorID
        {
            [XmlAttribute("ID")]
            public string ID { get; set; }

            /// <summary>
            /// When both spellings are sent, Set_Regeln uses MessagePasswort, because it reads that
            /// attribute after this one and overwrites the value.
            /// </summary>
            [XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }

            //Schreibweise mit Tippfehler wird ebenfalls akzeptiert - MessagePassword
            [XmlAttribute("MessagePasswort")]
            public string MessagePasswort { get; set; }
        }

        /// <summary>
        /// HotelCode applies to every RuleMessage in the list, so one request updates one hotel
        /// only.
        /// </summary>
        [Serializable, XmlRoot("RuleMessages")]
        public class RuleMessages
        {
            public RuleMessages()
            {
                // Starts empty, so the loop in Set_Regeln sees Count 0 rather than null when no
                // RuleMessage element arrives.
                RuleMessage = new List<RuleMessage>();
            }

            [XmlElement("RuleMessage")]
            public List<RuleMessage> RuleMessage { get; set; }

            [XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }
        }

        /// <summary>
        /// One room category and date range, plus the rules that apply to it.
        /// </summary>
        [Serializable, XmlRoot("RuleMessage")]
        public class RuleMessage
        {
            public RuleMessage()
            {
                StatusApplicationControl = new StatusApplicationControl();
                BookingRules = new List<BookingRule>();
            }

            [XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// BookingRules is a wrapper element with BookingRule children, unlike RuleMessage and
            /// LengthOfStay, which repeat directly under their parent.
            /// </summary>
            [XmlArray("BookingRules")]
            [XmlArrayItem(typeof(BookingRule), ElementName = "BookingRule")]
            public List<BookingRule> BookingRules { get; set; }

        }

        [Serializable, XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            /// <summary>
            /// An int attribute: when absent it stays 0, which Set_Regeln treats as missing;
            /// non-numeric text makes deserialization throw.
            /// </summary>
            [XmlAttribute("InvTypeCode")]
            public int InvTypeCode { get; set; }

            /// <summary>
            /// Kept as text; Set_Regeln passes it by ref to Check_Datum and uses whatever value
            /// that call leaves in place.
            /// </summary>
            [XmlAttribute("Start")]
            public string Start { get; set; }

            [XmlAttribute("End")]
            public string End { get; set; }
        }

        [Serializable, XmlRoot("BookingRule")]
        public class BookingRule
        {
            public BookingRule()
            {
                RestrictionStatus = new RestrictionStatus();
                LengthsOfStay = new LengthsOfStay();
            }

            [XmlElement("RestrictionStatus")]
            public RestrictionStatus RestrictionStatus { get; set; }

            [XmlElement("LengthsOfStay")]
            public LengthsOfStay LengthsOfStay { get; set; }

        }

        /// <summary>
        /// Restriction selects the target list (ARRIVAL or DEPARTURE, compared trimmed and
        /// case-insensitively); Status is passed on unchanged.
        /// </summary>
        [Serializable, XmlRoot("RestrictionStatus")]
        public class RestrictionStatus
        {

            [XmlAttribute("Restriction")]
            public string Restriction { get; set; }

            [XmlAttribute("Status")]
            public string Status { get; set; }
        }

        [Serializable, XmlRoot("LengthsOfStay")]
        public class LengthsOfStay
        {
            public LengthsOfStay()
            {
                LengthOfStay = new List<LengthOfStay>();
            }

            [XmlElement("LengthOfStay")]
            public List<LengthOfStay> LengthOfStay { get; set; }
        }

        /// <summary>
        /// Only entries whose MinMaxMessageType is SETMINLOS are used, with Time as the minimum
        /// number of days.
        /// </summary>
        [Serializable, XmlRoot("LengthOfStay")]
        public class LengthOfStay
        {
            [XmlAttribute("MinMaxMessageType")]
            public string MinMaxMessageType { get; set; }

            /// <summary>
            /// Like InvTypeCode, an absent attribute leaves 0 and non-numeric text makes
            /// deserialization throw.
            /// </summary>
            [XmlAttribute("Time")]
            public int Time { get; set; }
        }

     
    }





    //+++++++++++++++++++++++++++++++++++++++++++++++++++++++++
    //Funktionen für die OTA_Schnittstelle - OTA_HotelBookingRuleNotif
    public class OTA_HotelBookingRuleNotifRQFunctions
    {
        
        /// <summary>
        /// Returns response XML as a string for every handled outcome; only unexpected exceptions
        /// propagate. sHotelId and sSystem are ref, so the caller learns the hotel code and
        /// requestor ID even when an error reply comes back; each is written as soon as it is read,
        /// before validation ends.
        /// </summary>
        public string Set_Regeln(ref string sHotelId, ref string sSystem, List<Systeme> List_Systeme, string sXml)
        {
            Functions Functions = new Functions();

            try
            {
                OTA_HotelBookingRuleNotifRSFunctions OTA_HotelBookingRuleNotifRSFunctions = new OTA_HotelBookingRuleNotifRSFunctions();
                string sEchoToken = "";
                // The three warning strings grow in step, each entry ending in ", ", so
                // Create_Success can split them and pair entries by position. Example: an unknown
                // category 7 followed by a bad Start x gives "InvTypeCode 7 does not exist, Start
                // x is not possible, ", codes "141, 135, " and types "3, 11, ".
                string sWarnung = "";
                string sWarnungCode = "";
                string sWarnungTyp = "";

                string sSystemId = "";
                string sSystemPasswort = "";

                //===========
                //xml-lesen
                if (sXml.ToUpper().Contains("OTA_HOTELBOOKINGRULENOTIFRQ"))
                {
                    // The lists gather rules from all messages and are saved once per kind after
                    // the loop, so nothing is written when an error reply is returned earlier.
                    MindestaufenthaltFunctions Mindestaufenthalt = new MindestaufenthaltFunctions();
                    AnreisetageFunctions Anreisetage = new AnreisetageFunctions();
                    AbreisetageFunctions Abreisetage = new AbreisetageFunctions();

                    List<Mindestaufenthalt> List_Mindestaufenthalt = new List<Mindestaufenthalt>();
                    List<Anreisetage> List_Anreisetage = new List<Anreisetage>();
                    List<Abreisetage> List_Abreisetage = new List<Abreisetage>();


                    XmlSerializer Serializer = new XmlSerializer(typeof(OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ));
                    // Deserialize throws on malformed XML or a different root element; the catch
                    // at the end logs and rethrows that exception.
                    OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ Regeln = (OTA_HotelBookingRuleNotifRQ.BuchungsregelnRQ)Serializer.Deserialize(new StringReader(sXml));
                    
                    if (Regeln != null)
                    {
                        //EchoToken
                        if (Regeln.EchoToken != null)
                        {
                            sEchoToken = Regeln.EchoToken;
                        }

                        //System
                        if (Regeln.POS != null)
                        {
                            if (Regeln.POS.Source != null)
                            {
                                if (Regeln.POS.Source.RequestorID != null)
                                {
                                    if (Regeln.POS.Source.RequestorID.ID != null)
                                    {
                                        sSystemId = Regeln.POS.Source.RequestorID.ID;
                                        // Reaches the caller's variable before the credentials
                                        // have been checked.
                                        sSystem = sSystemId;
                                    }
                                    if (Regeln.POS.Source.RequestorID.MessagePassword != null)
                                    {
                                        sSystemPasswort = Regeln.POS.Source.RequestorID.MessagePassword;
                                    }
                                    if (Regeln.POS.Source.RequestorID.MessagePasswort != null)
                                    {
                                        sSystemPasswort = Regeln.POS.Source.RequestorID.MessagePasswort;
                                    }

                                    // ID and password must both be non-blank; the lookup in
                                    // List_Systeme ignores surrounding spaces and letter case on
                                    // both values.
                                    if (!String.IsNullOrWhiteSpace(sSystemId) && !String.IsNullOrWhiteSpace(sSystemPasswort))
                                    {
                                        if (List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper()) == null)
                                        {
                                            return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId);
                                        }
                                    }
                                    else
                                        return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId);

                                }
                                else
                                    return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId);
                            }
                            else
                                return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId);
                        }
                        else
                            return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId);


                        //Regeln
                        if (Regeln.RuleMessages != null)
                        {
                            //HotelId
                            if (Regeln.RuleMessages.HotelCode != null)
                            {
                                // From here on sHotelId holds the request's hotel code, which
                                // every later error reply and all three saves use.
                                sHotelId = Regeln.RuleMessages.HotelCode.ToString();

                                //===========
                                // ist HotelId, DestinationId in der Datenbank vorhanden
                                if (!Functions.Check_HotelId(sHotelId))
                                {
                                    return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId);
                                }

                                //===========
                                // ist HotelId, DestinationId mit der Schnittstelle verbunden
                                if (!Functions.Check_Schnittstelle(sHotelId, sSystemId, "", true))
                                {
                                    // The hotel must exist and be linked to this requestor; either
                                    // failure stops the whole request before any rule is read.
                                    return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId);
                                }


                            }
                            else
                                return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId);

                            //SchnittstellenId holen
                            Guid sSchnittstelleAccountId = Functions.Get_SchnittstelleAccountId(sHotelId, true, sSystemId);


                            // Each RuleMessage is handled on its own: a problem adds one warning
                            // and skips that message, while the remaining messages are still
                            // processed.
                            for (int i = 0; i < Regeln.RuleMessages.RuleMessage.Count; i++)
                            {
                                if (Regeln.RuleMessages.RuleMessage[i].StatusApplicationControl != null)
                                {
                                    // An InvTypeCode of 0 counts as missing, since 0 is what an
                                    // absent int attribute deserializes to.
                                    if (Regeln.RuleMessages.RuleMessage[i].StatusApplicationControl.End != null && Regeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Start != null && Regeln.RuleMessages.RuleMessage[i].StatusApplicationControl.InvTypeCode != 0)
                                    {

                                        string sKategorieCode = Regeln.RuleMessages.RuleMessage[i].StatusApplicationControl.InvTypeCode.ToString();
                                        string sDatumAb = Regeln.RuleMessages.RuleMessage[i].StatusApplicationControl.Start;
                                        string sDatumBis = Regeln.RuleMessages.RuleMessage[i].StatusApplicationControl.End;
                                        // Translates the external InvTypeCode into the internal
                                        // category Guid through the interface mapping for this
                                        // hotel, system and account.
                                        Guid sKategorieId = Functions.Get_IdZumMappingIxneDex(sHotelId, sKategorieCode, sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", sSchnittstelleAccountId.ToString());


                                        //===========
                                        // ist KategorieId in der Datenbank vorhanden
                                        if (!Functions.Check_Kategorie(sHotelId, sKategorieId))
                                        {
                                            // Checks run in the order category, Start, End,
                                            // past-date test; only the first one that fails is
                                            // reported for a message.
                                            sWarnung = sWarnung + "InvTypeCode " + sKategorieCode + " does not exist, ";
                                            sWarnungCode = sWarnungCode + "141, ";
                                            sWarnungTyp = sWarnungTyp + "3, ";
                                        }

                                        //===========
                                        // Datumstest
                                        else if (!Functions.Check_Datum(ref sDatumAb))
                                        {
                                            sWarnung = sWarnung + "Start " + sDatumAb + " is not possible, ";
                                            sWarnungCode = sWarnungCode + "135, ";
                                            sWarnungTyp = sWarnungTyp + "11, ";
                                        }
                                        //===========
                                        // Datumstest
                                        else if (!Functions.Check_Datum(ref sDatumBis))
                                        {
                                            sWarnung = sWarnung + "End " + sDatumBis + " is not possible, ";
                                            sWarnungCode = sWarnungCode + "136, ";
                                            sWarnungTyp = sWarnungTyp + "11, ";
                                        }
                                        // Datum ab in der Vergangenheit
                                        else if (Functions.Check_DatumVergangenheit(ref sDatumAb, ref sDatumBis) == true)
                                        {
                                            // Reached only when Check_DatumVergangenheit returns
                                            // true; when it returns false the message is skipped
                                            // without a warning.
                                            if (Regeln.RuleMessages.RuleMessage[i].BookingRules != null)
                                            {
                                                for (int j = 0; j < Regeln.RuleMessages.RuleMessage[i].BookingRules.Count; j++)
                                                {
                                                    // A BookingRule may carry a restriction, a
                                                    // length-of-stay list, or both; each part is checked
                                                    // independently.
                                                    if (Regeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus != null && Regeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus.Restriction != null && Regeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus.Status != null)
                                                    {
                                                        // Restrictions other than ARRIVAL and DEPARTURE
                                                        // match neither branch and are dropped without a
                                                        // warning.
                                                        string sRestriction = Regeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus.Restriction.ToString();
                                                        string sStatus = Regeln.RuleMessages.RuleMessage[i].BookingRules[j].RestrictionStatus.Status.ToString();
                                                        //Anreisreisetagen
                                                        if (sRestriction.Trim().ToUpper() == "ARRIVAL")
                                                        {
                                                            Anreisetage.Add_AnreisetageZurListe(ref List_Anreisetage, sKategorieId, sDatumAb, sDatumBis, sStatus, true, true, true, true, true, true, true);
                                                        }
                                                        //Abreisetage
                                                        if (sRestriction.Trim().ToUpper() == "DEPARTURE")
                                                        {
                                                            Abreisetage.Add_AbreisetageZurListe(ref List_Abreisetage, sKategorieId, sDatumAb, sDatumBis, sStatus, true, true, true, true, true, true, true);
                                                        }
                                                    }
                                                    if (Regeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay != null && Regeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay != null)
                                                    {
                                                        for (int k = 0; k < Regeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay.Count; k++)
                                                        {
                                                            // The type is compared trimmed and
                                                            // case-insensitively; entries of any other type are
                                                            // skipped.
                                                            if (Regeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay[k].MinMaxMessageType != null && Regeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay[k].MinMaxMessageType.ToString().Trim().ToUpper() == "SETMINLOS")
                                                            {
                                                                //Mindestaufenthalt
                                                                int iTage = Regeln.RuleMessages.RuleMessage[i].BookingRules[j].LengthsOfStay.LengthOfStay[k].Time;
                                                                // Time is passed as text; a 0, which is also what a
                                                                // missing Time attribute yields, is passed on
                                                                // unchanged.
                                                                Mindestaufenthalt.Add_MindestaufenthaltZurListe(ref List_Mindestaufenthalt, sKategorieId, sDatumAb, sDatumBis, iTage.ToString(), true, true, true, true, true, true, true);
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // An empty BookingRules element gives Count 0, so it
                                                // adds neither rules nor this warning.
                                                sWarnung = sWarnung + "Tag BookingRules for RuleMessage Nr." + (i + 1).ToString() + " missing, ";
                                                sWarnungCode = sWarnungCode + "320, ";
                                                sWarnungTyp = sWarnungTyp + "12, ";
                                            }
                                        }
                                    }
                                    else
                                    {
                                        sWarnung = sWarnung + "Attribute End or Start or InvCode for RuleMessage Nr." + (i + 1).ToString() + " missing, ";
                                        sWarnungCode = sWarnungCode + "15, ";
                                        sWarnungTyp = sWarnungTyp + "12, ";
                                    }
                                }
                                else
                                {
                                    // (i + 1) makes the message number in the text one-based.
                                    sWarnung = sWarnung + "Tag StatusApplicationControl for RuleMessage Nr." + (i + 1).ToString() + " missing, ";
                                    sWarnungCode = sWarnungCode + "15, ";
                                    sWarnungTyp = sWarnungTyp + "12, ";
                                }
                                
                            }

                        }
                        else
                            return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("10", "321", "Tag RuleMessages missing", sHotelId, sSystemId);
                    }
                    else
                        return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("10", "367", "No or wrong data received", sHotelId, sSystemId);

                    // Saves run only for non-empty lists and independently of each other, so one
                    // kind may be stored while another fails.
                    string sFehler = "";
                    if (List_Mindestaufenthalt.Count > 0 && !(Mindestaufenthalt.Update_Mindestaufenthalt(List_Mindestaufenthalt, sHotelId, sSystemId)))
                    {
                        sFehler = sFehler + "Error when saving MinLOS, ";
                    }
                    if (List_Anreisetage.Count > 0 && !(Anreisetage.Update_Anreisetage(List_Anreisetage, sHotelId, sSystemId)))
                    {
                        sFehler = sFehler + "Error when saving CTA, ";
                    }
                    if (List_Abreisetage.Count > 0 && !(Abreisetage.Update_Abreisetage(List_Abreisetage, sHotelId, sSystemId)))
                    {
                        sFehler = sFehler + "Error when saving CTD, ";
                    }

                    if (!String.IsNullOrWhiteSpace(sFehler))
                    {
                        // Drops the trailing ", "; for example "Error when saving CTA, " becomes
                        // "Error when saving CTA".
                        sFehler = sFehler.Substring(0, sFehler.Length - 2);
                        // A save failure takes precedence: the reply is an error and the collected
                        // warnings are not sent.
                        return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("13", "448", sFehler, sHotelId, sSystemId);
                    }

                    // Success still lists warnings for skipped messages, so a partly applied
                    // request is reported as success with warnings.
                    return OTA_HotelBookingRuleNotifRSFunctions.Create_Success(sHotelId, sSystemId, sEchoToken, sWarnung, sWarnungCode, sWarnungTyp);

                }

                // Reached when the text does not contain the root name in any letter case; the
                // test is a substring search over the whole text, not a check of the root element.
                return OTA_HotelBookingRuleNotifRSFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelBookingRuleNotifRQ expected", sHotelId, sSystemId);

            }
            catch (Exception ex)
            {
                // Logs to the protocol and by email, then rethrows, so the caller receives the
                // exception instead of an error reply.
                Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }


    }

}
