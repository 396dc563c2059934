/*
 * Parses an OTA_HotelRateAmountNotifRQ price message and stores its prices. The nested classes
 * mirror the request XML for XmlSerializer, and their constructors pre-create child objects and
 * lists. Get_Preise checks the message type, authenticates the requestor against the passed system
 * list, and validates the hotel and interface. It then walks each RateAmountMessage, maps its room
 * code to a category and turns every BaseByGuestAmt into a price entry. Problems with a single
 * message become comma-separated warnings and skip only that message, while request-level problems
 * return an error reply at once. All prices are saved in one call, and every reply is built by
 * OTA_HotelRateAmountNotifRSFunctions.
 */
using System;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.IxneDex.v1
{
    #region...HotelRateAmountNotifRQ

    public class OTA_HotelRateAmountNotifRQ
    {
        public OTA_HotelRateAmountNotifRQ() { }

        #region...Preise

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("OTA_HotelRateAmountNotifRQ")]
        public class PreiseRQ
        {
            /// <summary>
            /// XmlSerializer runs this constructor and then sets only the members found in the XML.
            /// A request without RateAmountMessages or POS therefore yields empty objects whose
            /// missing attributes get reported, not null references.
            /// </summary>
            public PreiseRQ()
            {
                this.RateAmountMessages = new RateAmountMessages();
                this.POS = new POS();
            }

            [System.Xml.Serialization.XmlElement("RateAmountMessages")]
            public RateAmountMessages RateAmountMessages { get; set; }

            [System.Xml.Serialization.XmlElement("POS")]
            public POS POS { get; set; }

            [System.Xml.Serialization.XmlAttribute("EchoToken")]
            public string EchoToken { get; set; }

            [System.Xml.Serialization.XmlAttribute("PrimaryLangID")]
            public string PrimaryLangID { get; set; }

            [System.Xml.Serialization.XmlAttribute("Target")]
            public string Target { get; set; }

            [System.Xml.Serialization.XmlAttribute("TimeStamp")]
            public string TimeStamp { get; set; }

            [System.Xml.Serialization.XmlAttribute("Version")]
            public string Version { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("POS")]
        public class POS
        {
            /// <summary>
            /// Pre-creating Source, and through it RequestorID, means a missing POS subtree reaches
            /// the attribute check for ID and password.
            /// </summary>
            public POS()
            {
                this.Source = new Source();
            }

            [System.Xml.Serialization.XmlElement("Source")]
            public Source Source { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("Source")]
        public class Source
        {
            public Source()
            {
                this.RequestorID = new RequestorID();
            }

            [System.Xml.Serialization.XmlElement("RequestorID")]
            public RequestorID RequestorID { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("RequestorID")]
        public class RequestorID
        {
            [System.Xml.Serialization.XmlAttribute("ID")]
            public string ID { get; set; }

            [System.Xml.Serialization.XmlAttribute("MessagePassword")]
            public string MessagePassword { get; set; }

            /// <summary>
            /// Both spellings are read as separate attributes; Get_Preise checks this one last, so
            /// it wins when both are sent.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("MessagePasswort")]
            public string MessagePasswort { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("RateAmountMessages")]
        public class RateAmountMessages
        {
            public RateAmountMessages()
            {
                this.RateAmountMessage = new System.Collections.Generic.List<RateAmountMessage>();
            }

            /// <summary>
            /// XmlElement on a list places repeated RateAmountMessage children directly inside
            /// RateAmountMessages, with no wrapper element.
            /// </summary>
            [System.Xml.Serialization.XmlElement("RateAmountMessage")]
            public System.Collections.Generic.List<RateAmountMessage> RateAmountMessage { get; set; }

            #region...Attribute

            [System.Xml.Serialization.XmlAttribute("HotelCode")]
            public string HotelCode { get; set; }

            #endregion
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("RateAmountMessage")]
        public class RateAmountMessage
        {
            public  RateAmountMessage()
            {
                this.StatusApplicationControl = new StatusApplicationControl();
                Rates = new System.Collections.Generic.List<Rate>();
            }

            [System.Xml.Serialization.XmlElement("StatusApplicationControl")]
            public StatusApplicationControl StatusApplicationControl { get; set; }

            /// <summary>
            /// Unlike RateAmountMessage, rates sit inside a Rates wrapper element, each one written
            /// as Rate.
            /// </summary>
            [System.Xml.Serialization.XmlArray("Rates")]
            [System.Xml.Serialization.XmlArrayItem(typeof(Rate), ElementName = "Rate")]
            public System.Collections.Generic.List<Rate> Rates { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("StatusApplicationControl")]
        public class StatusApplicationControl
        {
            [System.Xml.Serialization.XmlAttribute("InvTypeCode")]
            public string InvTypeCode { get; set; }

            /// <summary>
            /// Start and End stay as text here; Get_Preise validates them through Check_Datum,
            /// which receives them by ref.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("Start")]
            public string Start { get; set; }

            [System.Xml.Serialization.XmlAttribute("End")]
            public string End { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("Rate")]
        public class Rate
        {
            public Rate()
            {
                BaseByGuestAmts = new System.Collections.Generic.List<BaseByGuestAmt>();
            }

            [System.Xml.Serialization.XmlArray("BaseByGuestAmts")]
            [System.Xml.Serialization.XmlArrayItem(typeof(BaseByGuestAmt), ElementName = "BaseByGuestAmt")]
            public System.Collections.Generic.List<BaseByGuestAmt> BaseByGuestAmts { get; set; }
        }

        [System.Serializable()]
        [System.Xml.Serialization.XmlRoot("BaseByGuestAmt")]
        public class BaseByGuestAmt
        {
            /// <summary>
            /// All five attributes are int, so the XML must hold whole numbers; a value such as a
            /// decimal price makes Deserialize throw, which ends in the catch of Get_Preise.
            /// Attributes that are absent stay 0.
            /// </summary>
            [System.Xml.Serialization.XmlAttribute("NumberOfGuests")]
            public int NumberOfGuests { get; set; }

            [System.Xml.Serialization.XmlAttribute("AgeQualifyingCode")]
            public int AgeQualifyingCode { get; set; }

            [System.Xml.Serialization.XmlAttribute("AmountAfterTax")]
            public int AmountAfterTax { get; set; }

            [System.Xml.Serialization.XmlAttribute("MinAge")]
            public int MinAge { get; set; }

            [System.Xml.Serialization.XmlAttribute("MaxAge")]
            public int MaxAge { get; set; }
        }
        #endregion
    }

    public class OTA_HotelRateAmountNotifRQFunctions
    {
        public OTA_HotelRateAmountNotifRQFunctions() { }

        /// <summary>
        /// Returns reply XML for one request string. sSystem is set to the RequestorID ID as soon
        /// as it is read and sHotelId to the HotelCode, so the caller sees these values even when
        /// an error reply follows. List_Systeme supplies the accepted ID and password pairs.
        /// Validation failures come back as error-reply XML; only exceptions are logged and
        /// rethrown.
        /// </summary>
        public string Get_Preise(ref string sHotelId, ref string sSystem, System.Collections.Generic.List<Systeme> List_Systeme, string sXml)
        {
            Functions GlobaleFunktionen = new Functions();

            try
            {
                OTA_HotelRateAmountNotifRSFunctions RateAmountFunctions = new OTA_HotelRateAmountNotifRSFunctions();

                // Warning accumulators: each problem appends its text, code and type with a
                // trailing comma and space, so the three stay aligned by position when
                // Create_Success splits them on commas. Warning texts must therefore contain no
                // commas of their own.
                string sWarnung = "";
                string sCode = "";
                string sTyp = "";
                string sEchoToken = "";
                string sSystemId = "";
                string sSystemPasswort = "";

                // Case-insensitive substring test anywhere in the text, not a check of the root
                // element. Text that passes this test but has another root makes Deserialize throw
                // instead of returning an error reply.
                if (sXml.ToUpper().Contains("OTA_HOTELRATEAMOUNTNOTIFRQ"))
                {
                    PreisFunctions Preis = new PreisFunctions();
                    Admin.Konfiguration.KinderpreisstufenFunctions Kinderpreisstufen = new Admin.Konfiguration.KinderpreisstufenFunctions();
                    Admin.Konfiguration.KategorieFunctions Kategorie = new Admin.Konfiguration.KategorieFunctions();

                    System.Collections.Generic.List<Preis> List_Preis = new System.Collections.Generic.List<Preis>();
                    System.Collections.Generic.List<Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufe = new System.Collections.Generic.List<Admin.Konfiguration.Kinderpreisstufen>();

                    System.Xml.Serialization.XmlSerializer RateAmountMessageSerializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.PreiseRQ));
                    // Malformed XML also throws here and goes to the catch block.
                    OTA_HotelRateAmountNotifRQ.PreiseRQ RateAmountMessage = ((OTA_HotelRateAmountNotifRQ.PreiseRQ)(RateAmountMessageSerializer.Deserialize(new System.IO.StringReader(sXml))));

                    if (RateAmountMessage != null)
                    {
                        #region...Attribute

                        if (RateAmountMessage.EchoToken != null)
                        {
                            sEchoToken = RateAmountMessage.EchoToken;
                        }

                        if (RateAmountMessage.POS != null)
                        {
                            if (RateAmountMessage.POS.Source != null)
                            {
                                if (RateAmountMessage.POS.Source.RequestorID != null)
                                {
                                    #region...Authentifizierung/

                                    if (RateAmountMessage.POS.Source.RequestorID.ID != null)
                                    {
                                        sSystemId = RateAmountMessage.POS.Source.RequestorID.ID;
                                        // Written back through the ref parameter right away,
                                        // before the credentials are checked.
                                        sSystem = sSystemId;
                                    }

                                    if (RateAmountMessage.POS.Source.RequestorID.MessagePassword != null)
                                    {
                                        sSystemPasswort = RateAmountMessage.POS.Source.RequestorID.MessagePassword;
                                    }

                                    // Checked after MessagePassword, so when both attributes are
                                    // present the MessagePasswort value is used.
                                    if (RateAmountMessage.POS.Source.RequestorID.MessagePasswort != null)
                                    {
                                        sSystemPasswort = RateAmountMessage.POS.Source.RequestorID.MessagePasswort;
                                    }

                                    // Both values must be non-blank. The match trims and
                                    // upper-cases both sides, so ID and password compare
                                    // case-insensitively, e.g. " abc " matches "ABC". Entries in
                                    // List_Systeme need non-null sRequestorId and sPasswort, since
                                    // Trim is called on them.
                                    if (!string.IsNullOrWhiteSpace(sSystemId) && !string.IsNullOrWhiteSpace(sSystemPasswort))
                                    {
                                        // Kontrolle ob das System bzw. dessen Passwort im System existiert

                                        Systeme objSystem = List_Systeme.FirstOrDefault(o => o.sRequestorId.Trim().ToUpper() == sSystemId.Trim().ToUpper() && o.sPasswort.Trim().ToUpper() == sSystemPasswort.Trim().ToUpper());

                                        if (objSystem == null)
                                        {
                                            return RateAmountFunctions.Create_Error("4", "175", "RequestorID and MessagePassword not valid", sHotelId, sSystemId);
                                        }
                                    }
                                    else
                                    {
                                        return RateAmountFunctions.Create_Error("4", "175", "Attribute ID or MessagePassword missing", sHotelId, sSystemId);
                                    }

                                    #endregion
                                }
                                else
                                {
                                    return RateAmountFunctions.Create_Error("4", "175", "Tag RequestorID missing", sHotelId, sSystemId);
                                }
                            }
                            else
                            {
                                return RateAmountFunctions.Create_Error("4", "175", "Tag Source missing", sHotelId, sSystemId);
                            }
                        }
                        else
                        {
                            return RateAmountFunctions.Create_Error("4", "175", "Tag POS missing", sHotelId, sSystemId);
                        }

                        #endregion

                        // Reached only after authentication passed, so hotel errors never hide
                        // credential errors.
                        if (RateAmountMessage.RateAmountMessages != null)
                        {
                            if (RateAmountMessage.RateAmountMessages.HotelCode != null)
                            {
                                // Written back through the ref parameter before the checks, so the
                                // caller and the catch block use this hotel id from here on.
                                sHotelId = RateAmountMessage.RateAmountMessages.HotelCode.ToString();

                                #region...Kontrollen

                                // Hotel existence is tested before the interface, so an unknown
                                // hotel reports 392 even if its interface would also fail.
                                if (!GlobaleFunktionen.Check_HotelId(sHotelId))
                                {
                                    return RateAmountFunctions.Create_Error("12", "392", "HotelID does not exist", sHotelId, sSystemId);
                                }

                                if (!GlobaleFunktionen.Check_Schnittstelle(sHotelId, sSystemId, "", true))
                                {
                                    return RateAmountFunctions.Create_Error("3", "180", "Interface is not active", sHotelId, sSystemId);
                                }

                                #endregion
                            }
                            else
                            {
                                return RateAmountFunctions.Create_Error("12", "392", "Attribute HotelCode missing", sHotelId, sSystemId);
                            }

                            Kinderpreisstufen.Get_Kinderpreisstufenliste(sHotelId);

                            // Looked up once for this hotel and system and reused for every
                            // category mapping in the loop.
                            Guid id_Account = GlobaleFunktionen.Get_SchnittstelleAccountId(sHotelId, true, sSystemId);

                            // Messages are handled independently: any continue below skips only
                            // the current message and keeps the others.
                            for (int i = 0; i < RateAmountMessage.RateAmountMessages.RateAmountMessage.Count; i++)
                            {
                                #region...RateAmount

                                if (RateAmountMessage.RateAmountMessages.RateAmountMessage[i].StatusApplicationControl != null)
                                {
                                    #region...StatusApplicationControl

                                    // All three attributes must be present; otherwise the message
                                    // adds a warning and is skipped.
                                    if (RateAmountMessage.RateAmountMessages.RateAmountMessage[i].StatusApplicationControl.InvTypeCode != null && RateAmountMessage.RateAmountMessages.RateAmountMessage[i].StatusApplicationControl.Start != null && RateAmountMessage.RateAmountMessages.RateAmountMessage[i].StatusApplicationControl.End != null)
                                    {
                                        string sKategorieZimmer = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].StatusApplicationControl.InvTypeCode;
                                        string sVon = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].StatusApplicationControl.Start;
                                        string sBis = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].StatusApplicationControl.End;

                                        // Schnittstelle zugewiesene Zimmer-ID ermitteln

                                        Guid id_Kategorie = GlobaleFunktionen.Get_IdZumMappingIxneDex(sHotelId, sKategorieZimmer, sSystemId.Trim().ToUpper(), "KATEGORIE_ID", "KATEGORIE", id_Account.ToString());

                                        // The room code is first translated into a category id
                                        // through the interface mapping, using the system id
                                        // trimmed and upper-cased and the account id as text. An
                                        // empty code, or a category the hotel lacks, adds a 141
                                        // warning and skips the message.
                                        if (!GlobaleFunktionen.Check_Kategorie(sHotelId, id_Kategorie) || sKategorieZimmer == "")
                                        {
                                            sWarnung = sWarnung + "InvTypeCode " + sKategorieZimmer + " does not exist, ";
                                            sCode = sCode + "141, ";
                                            sTyp = sTyp + "3, ";

                                            continue;
                                        }

                                        // The date is passed by ref, so the text used afterwards,
                                        // including in the End warning, is whatever Check_Datum
                                        // leaves in it.
                                        if (!GlobaleFunktionen.Check_Datum(ref sVon))
                                        {
                                            sWarnung = sWarnung + "Start " + sVon + " is not possible, ";
                                            sCode = sCode + "135, ";
                                            sTyp = sTyp + "11, ";

                                            continue;
                                        }

                                        if (!GlobaleFunktionen.Check_Datum(ref sBis))
                                        {
                                            sWarnung = sWarnung + "End " + sBis + " is not possible, ";
                                            sCode = sCode + "136, ";
                                            sTyp = sTyp + "11, ";

                                            continue;
                                        }

                                        // A false result skips the message without adding any
                                        // warning, unlike the checks above it.
                                        if (GlobaleFunktionen.Check_DatumVergangenheit(ref sVon, ref sBis) == false)
                                            continue;

                                        Kategorie.Get_Kategorie(id_Kategorie, "", sHotelId);

                                        #endregion

                                        #region...BaseByGuestAmts

                                        // Rates is not null-checked here because the
                                        // RateAmountMessage constructor creates the list.
                                        for (int j = 0; j < RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates.Count; j++)
                                        {
                                            if (RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts != null)
                                            {
                                                for (int x = 0; x < RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts.Count; x++)
                                                {
                                                    // AgeQualifyingCode 8 takes the age-range path:
                                                    // MinAge and MaxAge are stored and the person number
                                                    // is "0". Any other code stores NumberOfGuests as
                                                    // the person number and "0" for both ages. The code
                                                    // itself is never stored.
                                                    if (RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts[x].AgeQualifyingCode == 8)
                                                    {
                                                        #region...Kinderpreise

                                                        string sAlterVon = "";
                                                        string sAlterBis = "";
                                                        string sPreis = "";

                                                        sAlterVon = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts[x].MinAge.ToString();
                                                        sAlterBis = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts[x].MaxAge.ToString();
                                                        sPreis = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts[x].AmountAfterTax.ToString();

                                                        // The stored range ends one day before End. End is
                                                        // parsed with Convert.ToDateTime, one day is
                                                        // subtracted and the result is turned back into
                                                        // text, so Start on day 1 and End on day 4 give
                                                        // prices for days 1 to 3. Parsing and ToString use
                                                        // the current culture.
                                                        Preis.Add_PreisZurListe(ref List_Preis, id_Kategorie, sVon, Convert.ToDateTime(sBis).Subtract(new TimeSpan(1, 0, 0, 0, 0)).ToString(), sPreis, sAlterVon, sAlterBis, "0", sHotelId, true, true, true, true, true, true, true);

                                                        #endregion
                                                    }
                                                    else
                                                    {
                                                        #region...Normale Preise

                                                        string sPersonennummer = "";
                                                        string sPreis = "";

                                                        sPersonennummer = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts[x].NumberOfGuests.ToString();
                                                        sPreis = RateAmountMessage.RateAmountMessages.RateAmountMessage[i].Rates[j].BaseByGuestAmts[x].AmountAfterTax.ToString();

                                                        // Same date handling as the age-range path; only the
                                                        // age and person-number arguments differ.
                                                        Preis.Add_PreisZurListe(ref List_Preis, id_Kategorie, sVon, Convert.ToDateTime(sBis).Subtract(new TimeSpan(1, 0, 0, 0, 0)).ToString(), sPreis, "0", "0", sPersonennummer, sHotelId, true, true, true, true, true, true, true);

                                                        #endregion
                                                    }
                                                }
                                            }
                                        }

                                        #endregion
                                    }
                                    else
                                    {
                                        // The warning numbers messages from 1, so the third
                                        // message reads Nr.3.
                                        sWarnung = sWarnung + "Attribute End or Start or InvCode for RateAmountMessage Nr." + (i + 1).ToString() + " missing, ";
                                        sCode = sCode + "15, ";
                                        sTyp = sTyp + "12, ";
                                    }
                                }

                                #endregion
                            }
                        }
                        else
                        {
                            return RateAmountFunctions.Create_Error("10", "321", "Tag RateAmountMessages missing", sHotelId, sSystemId);
                        }

                        #region..Datenbank

                        // Prices from all messages are saved together, and only when at least one
                        // was collected. A request whose every message was skipped still gets a
                        // success reply carrying the warnings.
                        if (List_Preis.Count > 0)
                        {
                            if (!Preis.Update_Preise(List_Preis, sHotelId, sSystemId))
                            {
                                // A failed save drops the collected warnings and returns only this
                                // error.
                                return RateAmountFunctions.Create_Error("13", "448", "Error when saving prices", sHotelId, sSystemId);
                            }
                        }

                        #endregion
                    }
                    else
                    {
                        return RateAmountFunctions.Create_Error("10", "367", "No or wrong data received", sHotelId, sSystemId);
                    }

                    // Reached only when the request deserialized and the authentication, hotel and
                    // interface checks all passed.
                    return RateAmountFunctions.Create_Success(sHotelId, sSystemId, sEchoToken, sWarnung, sCode, sTyp);
                }
                else
                {
                    return RateAmountFunctions.Create_Error("7", "848", "Wrong xml-Format: OTA_HotelRateAmountNotifRQ expected", sHotelId, sSystemId);
                }
            }
            catch (Exception ex)
            {
                // Logs with sHotelId as far as HotelCode had updated it before the failure.
                GlobaleFunktionen.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                GlobaleFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }
    }
    #endregion
}
