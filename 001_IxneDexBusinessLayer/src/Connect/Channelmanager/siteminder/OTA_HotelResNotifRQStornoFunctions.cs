/*
 * Builds a cancellation notice for one reservation as a SOAP envelope, posts it to a remote
 * channel endpoint and records the outcome. Send_Stornierung calls Create_Xml, which copies dates,
 * identifiers, price, currency, room category, head count and guest names from the Reservierung
 * into an OTA_HotelResNotifRQStorno.StornierungenHotel object graph. Create_Xml then serializes
 * that graph and wraps it in an envelope with a username-token security header. Each returned
 * envelope is posted, a reply containing SUCCESS marks the reservation as fetched, and both
 * request and reply go to the webservice log. Errors in either method are logged and emailed
 * inside the method rather than rethrown.
 */
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.siteminder
{
    /// <summary>
    /// Functions
    /// </summary>
    public class OTA_HotelResNotifRQStornoFunctions
    {
        #region Function

        /// <summary>
        /// Constructor
        /// </summary>
        public OTA_HotelResNotifRQStornoFunctions()
        {

        }

        /// <summary>
        /// Send_Stornierung
        /// </summary>
        /// <param name="Reservierung_Temp"></param>
        /// <param name="sSystem"></param>
        public void Send_Stornierung(Reservierung Reservierung_Temp, string sSystem)
        {
            /*****************************************************************/
            /* Parameter                                                     */
            /*****************************************************************/
            Functions Functions_Temp = new Functions();
            try
            {
                //Create Xml
                List<string> L_Xml = Create_Xml(Reservierung_Temp);
                // Create_Xml yields at most one envelope. It returns an empty list when the
                // reservation is null or building failed, and in that case nothing is sent or
                // logged here.
                for (int x = 0; x < L_Xml.Count; x++)
                {
                    //Send Data
                    string sResponse = Functions_Temp.Send_Request("https://ws.siteminder.com/siteconnect/services/", L_Xml[x], "", "", "text/xml", false, null, "POST", "", null, false, "");
                    // The test is case-insensitive and matches the word anywhere in the reply
                    // text. A reply without it leaves the reservation status untouched but is
                    // still logged below.
                    if (sResponse.ToUpper().Contains("SUCCESS"))
                    {
                        // The reservation key is the number and the suffix joined by a hyphen,
                        // e.g. sResNr "1234" and iResZusatz 2 give "1234-2", together with the
                        // hotel id.
                        Functions_Temp.Set_StatusReservierungAbgeholt(Reservierung_Temp.sResNr.ToString() + "-" + Reservierung_Temp.iResZusatz.ToString(), Reservierung_Temp.sHotelId, true);
                    }
                    //Protokoll
                    Functions_Temp.Write_ProtokollWebservice("Connect", System.Text.RegularExpressions.Regex.Replace(L_Xml[x], "(<wsse:Password[^>]*>)[^<]*(</wsse:Password>)", "$1****$2"), "OTA_HotelResNotifRQ", "https://ws.siteminder.com/siteconnect/services/ Request", Reservierung_Temp.sHotelId, sSystem);
                    // In the request logged just above, the regex keeps both password tags through
                    // $1 and $2 and replaces only the text between them with ****. The reply is
                    // logged unchanged, once per envelope, whether or not it reported success.
                    Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelResNotifRQ", "https://ws.siteminder.com/siteconnect/services/ Response", Reservierung_Temp.sHotelId, sSystem);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from Send_Request or from the logging calls, ends
                // the loop. It is written to the error log and mailed, and the method then returns
                // normally.
                Functions_Temp.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(Reservierung_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

        }

        /// <summary>
        /// Create_Xml
        /// </summary>
        /// <param name="Reservierung_Temp"></param>
        /// <returns></returns>
        private List<string> Create_Xml(Reservierung Reservierung_Temp)
        {
            /*****************************************************************/
            /* Parameter                                                     */
            /*****************************************************************/
            List<string> L_Xml = new List<string>();
            // Create_Xml returns a list with one envelope for a non-null reservation. It returns
            // an empty list for null, or when any step throws.
            Functions Function_Temp = new Functions();
            try
            {
                /*****************************************************************/
                /*****************************************************************/
                /* Create Xml                                                    */
                /*****************************************************************/
                /*****************************************************************/
                if (Reservierung_Temp != null)
                {
                    // Blank billing names are replaced on the caller's own Reservierung object, so
                    // the placeholder remains after the call. A null name makes Trim throw, and
                    // the catch then returns the list still empty.
                    if (Reservierung_Temp.sReNachname.Trim() == "")
                    {
                        Reservierung_Temp.sReNachname = "Keine Angabe";
                    }
                    if (Reservierung_Temp.sReVorname.Trim() == "")
                    {
                        Reservierung_Temp.sReVorname = "Keine Angabe";
                    }

                    OTA_HotelResNotifRQStorno.StornierungenHotel OTA_HotelResNotifRQ_Temp = new OTA_HotelResNotifRQStorno.StornierungenHotel();
                    // The message date is taken from the booking date, not from the moment of
                    // cancelling, and the cancellation entry below reuses the same value.
                    OTA_HotelResNotifRQ_Temp.sDatum = Reservierung_Temp.Buchungsdatum.ToString("yyyy-MM-ddTHH:mm:ssZZ");
                    OTA_HotelResNotifRQ_Temp.sStatus = "Cancel";
                    // The default token is built from the reservation number, e.g. sResNr "1234"
                    // gives "4-1234-XX".
                    OTA_HotelResNotifRQ_Temp.sToken = "4-" + Reservierung_Temp.sResNr + "-XX";
                    OTA_HotelResNotifRQ_Temp.sVersion = "1.0";
                    OTA_HotelResNotifRQ_Temp.Informationen = new OTA_HotelResNotifRQStorno.Informationen();
                    OTA_HotelResNotifRQ_Temp.Informationen.Quelle = new OTA_HotelResNotifRQStorno.Quelle();
                    OTA_HotelResNotifRQ_Temp.Informationen.Quelle.Id = new OTA_HotelResNotifRQStorno.Id();
                    OTA_HotelResNotifRQ_Temp.Informationen.Quelle.Id.sTyp = "22";
                    OTA_HotelResNotifRQ_Temp.Informationen.Quelle.Id.sId = "CAE";
                    //Stornierung
                    OTA_HotelResNotifRQStorno.Stornierung StornierungHotel_Temp = new OTA_HotelResNotifRQStorno.Stornierung();
                    StornierungHotel_Temp.sDatum = Reservierung_Temp.Buchungsdatum.ToString("yyyy-MM-ddTHH:mm:ssZZ");
                    StornierungHotel_Temp.sReservierungsStatus = "Cancelled";
                    StornierungHotel_Temp.Id = new OTA_HotelResNotifRQStorno.Id();
                    StornierungHotel_Temp.Id.sTyp = "14";
                    // The entry id also carries the suffix, e.g. sResNr "1234" with iResZusatz 2
                    // gives "4-1234-2".
                    StornierungHotel_Temp.Id.sId = "4-" + Reservierung_Temp.sResNr + "-" + Reservierung_Temp.iResZusatz.ToString();

                    // A non-blank external number overrides both the token and the entry id. For
                    // example, sResNrFremd "ABC99" makes both "ABC99", whatever sResNr holds.
                    if (!string.IsNullOrWhiteSpace(Reservierung_Temp.sResNrFremd))
                    {
                        OTA_HotelResNotifRQ_Temp.sToken = Reservierung_Temp.sResNrFremd;
                        StornierungHotel_Temp.Id.sId = Reservierung_Temp.sResNrFremd;
                    }

                    //Zimmer
                    OTA_HotelResNotifRQStorno.ZimmerInformationen.Zimmer ZimmerInformationen_Temp = new OTA_HotelResNotifRQStorno.ZimmerInformationen.Zimmer();
                    ZimmerInformationen_Temp.ZimmerZeitraum.sStart = Reservierung_Temp.Anreise.ToString("yyyy-MM-dd");
                    ZimmerInformationen_Temp.ZimmerZeitraum.sEnde = Reservierung_Temp.Abreise.ToString("yyyy-MM-dd");
                    ZimmerInformationen_Temp.ZimmerHotelInfo.sHotelId = Reservierung_Temp.sHotelId;
                    // The amount is formatted with the current culture and any comma is then
                    // turned into a period. For example, "120,5" becomes "120.5", so the value
                    // reads the same under a German or an English culture.
                    ZimmerInformationen_Temp.Preis.sBetrag = Reservierung_Temp.dPreisNaechte.ToString().Replace(",", ".");
                    // Only these four currencies are mapped to a code. Any other enumWaehrung
                    // value leaves sWaehrung as the Zimmer object initialised it.
                    switch (Reservierung_Temp.enumWaehrung)
                    {
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                            ZimmerInformationen_Temp.Preis.sWaehrung = "EUR";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                            ZimmerInformationen_Temp.Preis.sWaehrung = "USD";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                            ZimmerInformationen_Temp.Preis.sWaehrung = "GBP";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                            ZimmerInformationen_Temp.Preis.sWaehrung = "CHF";
                            break;
                    }
                    //Rate
                    OTA_HotelResNotifRQStorno.ZimmerInformationen.ZimmerRate ZimmerInformationenRate_Temp = new OTA_HotelResNotifRQStorno.ZimmerInformationen.ZimmerRate();
                    ZimmerInformationenRate_Temp.sAnzahl = "1";
                    // The category sent is whatever Get_MappingSystem returns for this hotel, KId
                    // and sKMap under the SITEMINDER and KATEGORIE_ID keys. The room entry cannot
                    // identify its category without that mapping.
                    ZimmerInformationenRate_Temp.sKategorie = Function_Temp.Get_MappingSystem(Reservierung_Temp.sHotelId, Reservierung_Temp.KId, Reservierung_Temp.sKMap, "SITEMINDER", "KATEGORIE_ID", "");
                    ZimmerInformationenRate_Temp.sVerpflegung = "STD";
                    //Gast
                    OTA_HotelResNotifRQStorno.ZimmerInformationen.ZimmerGast ZimmerInformationenGast_Temp = new OTA_HotelResNotifRQStorno.ZimmerInformationen.ZimmerGast();
                    ZimmerInformationenGast_Temp.sCodeAlter = "10";
                    // The head count merges adults and children into one figure, e.g. 2 adults and
                    // 1 child give "3".
                    ZimmerInformationenGast_Temp.sAnzahlGaeste = (Reservierung_Temp.iAnzErw + Reservierung_Temp.iAnzKind).ToString();
                    //Add Temp
                    ZimmerInformationen_Temp.List_ZimmerRate.Add(ZimmerInformationenRate_Temp);
                    // Exactly one room entry is attached, carrying one rate and one guest-count
                    // entry. Its dates and price cover the whole stay, however many rooms were
                    // booked.
                    ZimmerInformationen_Temp.List_ZimmerGast.Add(ZimmerInformationenGast_Temp);
                    StornierungHotel_Temp.List_Zimmer.Add(ZimmerInformationen_Temp);

                    //Gast
                    if (Reservierung_Temp.L_G != null)
                    {
                        for (int y = 0; y < Reservierung_Temp.L_G.Count; y++)
                        {
                            if (Reservierung_Temp.L_G[y].sVorname.Trim() == "")
                            {
                                // As with the billing name, blank guest names are overwritten in
                                // the caller's list, not in a copy made here.
                                Reservierung_Temp.L_G[y].sVorname = "Keine Angabe";
                            }
                            if (Reservierung_Temp.L_G[y].sNachname.Trim() == "")
                            {
                                Reservierung_Temp.L_G[y].sNachname = "Keine Angabe";
                            }
                            //Get_Gast
                            OTA_HotelResNotifRQStorno.GaesteInformationen.Gaeste GaesteInformationen_Temp = new OTA_HotelResNotifRQStorno.GaesteInformationen.Gaeste();
                            GaesteInformationen_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.sTyp = "1";
                            GaesteInformationen_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sNachname = Reservierung_Temp.L_G[y].sNachname;
                            GaesteInformationen_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sVorname = Reservierung_Temp.L_G[y].sVorname;
                            // Frau maps to "Mrs" and Herr to "Mr". Every other salutation value
                            // sends an empty string, so the element is always set.
                            switch (Reservierung_Temp.L_G[y].enumAnrede)
                            {
                                case EnumAnrede.Frau:
                                    GaesteInformationen_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Mrs";
                                    break;
                                case EnumAnrede.Herr:
                                    GaesteInformationen_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Mr";
                                    break;
                                default:
                                    GaesteInformationen_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "";
                                    break;
                            }
                            // Guests are added in list order, one entry per guest, all under the
                            // single cancellation entry.
                            StornierungHotel_Temp.List_Gaeste.Add(GaesteInformationen_Temp);
                        }
                    }

                    //Get_ReservierungBestaetigung
                    StornierungHotel_Temp.Informationen.Preis.sBetrag = Reservierung_Temp.dPreisNaechte.ToString().Replace(",", ".");
                    // This billing profile is filled from the reservation's own name fields, which
                    // were already replaced above if blank.
                    StornierungHotel_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.sTyp = "1";
                    StornierungHotel_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sNachname = Reservierung_Temp.sReNachname;
                    StornierungHotel_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sVorname = Reservierung_Temp.sReVorname;
                    // The billing salutation follows the same mapping as the guests' salutations,
                    // but it is read from enumRechnungAnrede.
                    switch (Reservierung_Temp.enumRechnungAnrede)
                    {
                        case EnumAnrede.Frau:
                            StornierungHotel_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mrs";
                            break;
                        case EnumAnrede.Herr:
                            StornierungHotel_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mr";
                            break;
                        default:
                            StornierungHotel_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "";
                            break;
                    }
                    // This repeats the room currency table so that the summary price carries a
                    // code as well. Unmapped values again leave it unset.
                    switch (Reservierung_Temp.enumWaehrung)
                    {
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                            StornierungHotel_Temp.Informationen.Preis.sWaehrung = "EUR";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                            StornierungHotel_Temp.Informationen.Preis.sWaehrung = "USD";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                            StornierungHotel_Temp.Informationen.Preis.sWaehrung = "GBP";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                            StornierungHotel_Temp.Informationen.Preis.sWaehrung = "CHF";
                            break;
                    }

                    //Add Temp
                    OTA_HotelResNotifRQ_Temp.List_Stornierung.Add(StornierungHotel_Temp);

                    /*****************************************************************/
                    /* Create Xml                                                    */
                    /*****************************************************************/
                    System.Xml.Serialization.XmlSerializerNamespaces XmlNamespace = new System.Xml.Serialization.XmlSerializerNamespaces();
                    // Registering the OTA namespace under an empty prefix makes the serializer
                    // write it as the default xmlns instead of generating a prefix.
                    XmlNamespace.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(OTA_HotelResNotifRQStorno.StornierungenHotel));
                    //Response Xml
                    string sXmlResponse = Function_Temp.Get_ResponseXml(serializer, OTA_HotelResNotifRQ_Temp, XmlNamespace);
                    //Add Xml
                    string Header = "";
                    // The envelope is assembled by string concatenation, so the serialized body is
                    // inserted verbatim. The username and password in the security header are
                    // fixed literals, not values read from the reservation.
                    Header = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
                    Header += "<SOAP-ENV:Envelope xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    Header += "<SOAP-ENV:Header xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    Header += "<wsse:Security soap:mustUnderstand=\"1\" xmlns:wsse=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    Header += "<wsse:UsernameToken>";
                    Header += "<wsse:Username>IxneDex</wsse:Username>";
                    Header += "<wsse:Password Type=\"http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText\">YOUR_SITEMINDER_PASSWORD</wsse:Password>";
                    Header += "</wsse:UsernameToken>";
                    Header += "</wsse:Security>";
                    Header += "</SOAP-ENV:Header>";
                    // After this Body opening, the first 39 characters of the serialized text are
                    // skipped, and the envelope already begins with its own XML declaration. A
                    // serialized string shorter than 39 characters makes Substring throw, and the
                    // list then comes back empty.
                    Header += "<SOAP-ENV:Body xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\">";
                    //Xml
                    Header += sXmlResponse.Substring(39, (sXmlResponse.Length - 39));
                    //Footer
                    Header += "</SOAP-ENV:Body>";
                    // Only Body and Envelope remain open at this point, because the Header was
                    // already closed above.
                    Header += "</SOAP-ENV:Envelope>";
                    //Add
                    L_Xml.Add(Header);

                }
                // This return is reached both for a filled reservation, giving one element, and
                // for a null one, giving none.
                return L_Xml;

            }
            catch (Exception ex)
            {
                // L_Xml is only added to as the very last step, so on this path it is still empty
                // and Send_Stornierung sends nothing.
                Function_Temp.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Function_Temp.Write_EmailFehler(Reservierung_Temp.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return L_Xml;
            }
        }

        #endregion

    }
}
