/*
 * Turns one stored reservation into an OTA HotelResNotifRQ booking notification, wraps it in a
 * SOAP envelope with a WS-Security username token, posts it to the channel manager's web service
 * and records the result. Send_Buchung loads the hotel's channel-manager settings, asks Create_Xml
 * for the request strings, posts each one, marks the reservation as fetched when the reply reports
 * success and writes request and reply to the web-service protocol. Create_Xml fills the
 * serializable request objects and hands the single room to Get_Zimmer. Get_Zimmer has
 * Get_ZimmerRaten produce one rate per night, with amounts adjusted so they add up to the
 * reservation's nights price. The reservation passed in is modified along the way: blank names are
 * filled and the price list is re-sorted. Errors are logged and emailed at every level, but only
 * Send_Buchung and Create_Xml swallow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.siteminder
{
    /// <summary>
    /// Has no fields, and every method creates its own Functions helper, so one instance can serve
    /// any number of reservations one after another.
    /// </summary>
    public class OTA_HotelResNotifRQNeuFunctions
    {
        public OTA_HotelResNotifRQNeuFunctions() { }

        /// <summary>
        /// Entry point for sending one reservation, where sSystem is passed only to the protocol
        /// entries. The method returns nothing, and callers learn about success only through the
        /// fetched status it sets and the protocol it writes.
        /// </summary>
        public void Send_Buchung(Admin.Verwaltung.Reservierung Reservierung_Datenbank, String sSystem)
        {
            BusinessLayer.Functions Functions = new Functions();

            try
            {
                Admin.Schnittstellen.SendendeSysteme.Channelmanager.SiteminderFunctions SiteminderFunctions = new Admin.Schnittstellen.SendendeSysteme.Channelmanager.SiteminderFunctions();
                // The settings are looked up by the reservation's hotel id, and this method only
                // uses the hotel name from them, which ends up in the room's hotel info.
                Admin.Schnittstellen.SendendeSysteme.Channelmanager.Siteminder Siteminder = SiteminderFunctions.Get_Siteminder(Reservierung_Datenbank.sHotelId);

                // The list holds at most one request. It is empty when the reservation is null or
                // building failed, and then the loop below sends nothing and writes no protocol.
                List<String> ListXML = Create_Xml(Reservierung_Datenbank, Siteminder.sHotelname);

                //Senden XML an Connect Partner
                for (Int32 i = 0; i <= ListXML.Count - 1; i++)
                {
                    // Each request is sent as a text/xml POST. The reply string is used directly
                    // below, so whatever Send_Request returns is what gets checked and logged.
                    string sResponse = Functions.Send_Request("https://ws.siteminder.com/siteconnect/services/", ListXML[i], "", "", "text/xml", false, null, "POST");

                    // The check upper-cases the reply and looks for SUCCESS anywhere in it, so any
                    // casing and any position counts. The status key is the plain number and
                    // suffix, e.g. sResNr "1234" with iResZusatz 2 gives "1234-2", without the
                    // "4-" prefix used inside the XML.
                    if (sResponse.ToUpper().Contains("SUCCESS") == true)
                        Functions.Set_StatusReservierungAbgeholt(Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz, Reservierung_Datenbank.sHotelId, true);

                    //Schreiben Protokoll
                    String sProtokollXml = System.Text.RegularExpressions.Regex.Replace(ListXML[i], "(<wsse:Password[^>]*>)[^<]*(</wsse:Password>)", "$1***$2");
                    // The request logged here is the copy in which the regex replaced the text
                    // between the wsse:Password tags with ***, so the credential from Create_Xml
                    // stays out of the protocol. The reply is logged as received, and both entries
                    // are written whether or not the send succeeded.
                    Functions.Write_ProtokollWebservice("Connect", sProtokollXml, "OTA_HotelResNotifRQ", "https://ws.siteminder.com/siteconnect/services/ Request", Reservierung_Datenbank.sHotelId, sSystem);
                    Functions.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelResNotifRQ", "https://ws.siteminder.com/siteconnect/services/ Response", Reservierung_Datenbank.sHotelId, sSystem);
                }
            }
            catch (Exception e1)
            {
                // Any exception, from the settings lookup, the send or the protocol calls, ends
                // here and is logged and emailed but not rethrown. The handler reads sHotelId
                // itself, so with a null reservation the NullReferenceException leaves the method
                // from within the handler.
                Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);
                Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);
            }
        }

        /// <summary>
        /// Builds the complete SOAP request text for one reservation. It returns an empty list for
        /// a null reservation or on any exception, because the only Add happens as the last step of
        /// the try block.
        /// </summary>
        private List<String> Create_Xml(Admin.Verwaltung.Reservierung Reservierung_Datenbank, String sHotelname)
        {
            List<String> List_Xml = new List<String>();
            XmlSerializer XmlSerializer;
            XmlSerializerNamespaces XmlSerializerNamespaces;
            BusinessLayer.Functions Functions = new Functions();

            try
            {
                // A null reservation skips all building and returns the empty list.
                if (Reservierung_Datenbank != null)
                {
                    // Blank contact names are replaced with "Keine Angabe" directly on the
                    // reservation passed in. A null name makes Trim throw, which lands in the
                    // catch and yields an empty list.
                    if (Reservierung_Datenbank.sReNachname.Trim() == "")
                        Reservierung_Datenbank.sReNachname = "Keine Angabe";

                    if (Reservierung_Datenbank.sReVorname.Trim() == "")
                        Reservierung_Datenbank.sReVorname = "Keine Angabe";

                    // The root request object is stamped with the booking date, a commit status
                    // and a token. The token uses the same "4-"+number+"-"+suffix id that appears
                    // again in the reservation id, the reservation number and the room rate.
                    OTA_HotelResNotifRQNeu.ReservierungenHotel ReservierungenHotel = new OTA_HotelResNotifRQNeu.ReservierungenHotel();
                    //Send-Booking
                    ReservierungenHotel.sDatum = Reservierung_Datenbank.Buchungsdatum.ToString("yyyy-MM-ddTHH:mm:ssZZ");
                    ReservierungenHotel.sStatus = "Commit";
                    // The token is built from the internal number, e.g. sResNr "1234" and
                    // iResZusatz 2 give "4-1234-2". Below, it is overwritten when an external
                    // reservation number exists.
                    ReservierungenHotel.sToken = "4-" + Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                    ReservierungenHotel.sVersion = "1.0";
                    //Informationen
                    ReservierungenHotel.Informationen = new OTA_HotelResNotifRQNeu.Informationen();
                    //Quelle
                    ReservierungenHotel.Informationen.Quelle = new OTA_HotelResNotifRQNeu.Quelle();
                    ReservierungenHotel.Informationen.Quelle.Id = new OTA_HotelResNotifRQNeu.Id();
                    ReservierungenHotel.Informationen.Quelle.Id.sTyp = "22";
                    ReservierungenHotel.Informationen.Quelle.Id.sId = "REQUESTOR_ID";
                    ReservierungenHotel.Informationen.Quelle.Channel = new OTA_HotelResNotifRQNeu.Channel();
                    ReservierungenHotel.Informationen.Quelle.Channel.sFirma = "booking-vendor.example";
                    ReservierungenHotel.Informationen.Quelle.Channel.sPrimary = "true";
                    ReservierungenHotel.Informationen.Quelle.Channel.sTyp = "1";

                    //Reservierung
                    OTA_HotelResNotifRQNeu.Reservierung Reservierung_Temp = new OTA_HotelResNotifRQNeu.Reservierung();
                    // The creation time is the booking date, in the same format as the root's
                    // sDatum.
                    Reservierung_Temp.sErstellt = Reservierung_Datenbank.Buchungsdatum.ToString("yyyy-MM-ddTHH:mm:ssZZ");
                    Reservierung_Temp.sReservierungsStatus = "Reserved";
                    Reservierung_Temp.Id = new OTA_HotelResNotifRQNeu.Id();
                    Reservierung_Temp.Id.sTyp = "14";
                    // The same id as the token. Both are switched together to sResNrFremd just
                    // below, so token and reservation id always agree.
                    Reservierung_Temp.Id.sId = "4-" + Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();

                    // A non-blank external reservation number replaces the internal id in the
                    // token and the reservation id. The reservation number and the room rate apply
                    // the same rule separately, after Get_Zimmer has added the room.
                    if (String.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd) == false)
                    {
                        ReservierungenHotel.sToken = Reservierung_Datenbank.sResNrFremd;
                        Reservierung_Temp.Id.sId = Reservierung_Datenbank.sResNrFremd;
                    }

                    //Zimmer
                    Get_Zimmer(ref Reservierung_Temp, Reservierung_Datenbank, sHotelname);

                    //Gaeste
                    if (Reservierung_Datenbank.L_G != null)
                    {
                        // Builds one guest entry per entry in L_G. A null list adds no guests, and
                        // an empty list gives the same result.
                        for (Int32 i = 0; i <= Reservierung_Datenbank.L_G.Count - 1; i++)
                        {
                            // Blank guest names are filled in on the reservation's own guest
                            // objects, as was done for the contact. A null guest name throws and
                            // ends in the empty-list result.
                            if (Reservierung_Datenbank.L_G[i].sVorname.Trim() == "")
                                Reservierung_Datenbank.L_G[i].sVorname = "Keine Angabe";

                            if (Reservierung_Datenbank.L_G[i].sNachname.Trim() == "")
                                Reservierung_Datenbank.L_G[i].sNachname = "Keine Angabe";

                            // The nested profile objects are written to straight after
                            // construction, so this code depends on Gaeste building that chain
                            // itself.
                            OTA_HotelResNotifRQNeu.GaesteInformationen.Gaeste Gaeste = new OTA_HotelResNotifRQNeu.GaesteInformationen.Gaeste();
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.sTyp = "1";

                            //Adresse
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.GaesteLand.sText = Functions.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand);
                            // Country, city, postcode, street, email and phone come from the
                            // booking contact, not the guest. Every guest therefore carries the
                            // same address and contact data and differs only in name and
                            // salutation.
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.GaesteLand.sLaendercode = Functions.Get_Land(Reservierung_Datenbank.enumReLand);
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sOrt = Reservierung_Datenbank.sReOrt;
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sPlz = Reservierung_Datenbank.sRePlz;
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sStrasse = Reservierung_Datenbank.sReStrasse;
                            //E-Mail
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sEmail = Reservierung_Datenbank.sReEmail;
                            //Name
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sVorname = Reservierung_Datenbank.L_G[i].sVorname;
                            // Only the names come from the guest entry itself.
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sNachname = Reservierung_Datenbank.L_G[i].sNachname;
                            //Telefon
                            Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteTelefon.sTelefonnummer = Reservierung_Datenbank.sReTelefon;
                            //Anrede
                            switch (Reservierung_Datenbank.L_G[i].enumAnrede)
                            {
                                // Frau maps to "Mrs" and Herr to "Mr". Any other salutation is
                                // sent as an empty string, not left out.
                                case Admin.Verwaltung.EnumAnrede.Frau:
                                    Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Mrs";
                                    break;
                                case Admin.Verwaltung.EnumAnrede.Herr:
                                    Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Mr";
                                    break;
                                default:
                                    Gaeste.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "";
                                    break;
                            }

                            // Guests are added in the order of L_G.
                            Reservierung_Temp.List_Gaeste.Add(Gaeste);
                        }
                    }

                    //Informationen
                    //Gaeste
                    Reservierung_Temp.Informationen.AllgemeinGaeste.AllgemeinGast.sAnzahl = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString();
                    //AllgemeinGastProfile
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.sTyp = "1";
                    //Adresse
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sText = Functions.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand);
                    // The contact profile repeats the address of the guest entries but comes from
                    // the reservation's contact fields. It is always present, even when L_G is
                    // null.
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sCode = Functions.Get_Land(Reservierung_Datenbank.enumReLand);
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sOrt = Reservierung_Datenbank.sReOrt;
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sPlz = Reservierung_Datenbank.sRePlz;
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sStrasse = Reservierung_Datenbank.sReStrasse;
                    //E-Mail
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sEmail = Reservierung_Datenbank.sReEmail;
                    //Name
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sNachname = Reservierung_Datenbank.sReNachname;
                    // Takes the contact names, which were already replaced with "Keine Angabe"
                    // when blank.
                    Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sVorname = Reservierung_Datenbank.sReVorname;
                    //Reservierungszeitraum
                    Reservierung_Temp.Informationen.AllgemeinZeitraum.sStart = Reservierung_Datenbank.Anreise.ToString("yyyy-MM-dd");
                    // Dates are written without a time of day, so only the calendar dates of
                    // arrival and departure matter here.
                    Reservierung_Temp.Informationen.AllgemeinZeitraum.sEnde = Reservierung_Datenbank.Abreise.ToString("yyyy-MM-dd");
                    // The stay length is the whole number of days between departure and arrival,
                    // e.g. 10th to 13th gives "3". Any leftover hours are dropped because
                    // TimeSpan.Days truncates.
                    Reservierung_Temp.Informationen.AllgemeinZeitraum.sDauer = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString();
                    //Total
                    Reservierung_Temp.Informationen.Preis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString().Replace(",", ".");
                    //Reservierung
                    Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sDatum = Reservierung_Datenbank.Buchungsdatum.ToString("yyyy-MM-ddTHH:mm:ssZZ");
                    // The reservation number repeats the "4-" id form, with the same fixed source
                    // and type values as the reservation id.
                    Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = "4-" + Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                    Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sQuelle = "booking-vendor.example";
                    Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sTyp = "14";

                    // A phone element is only created for a non-blank phone number. Otherwise the
                    // contact info keeps whatever telephone object it already had.
                    if (String.IsNullOrWhiteSpace(Reservierung_Datenbank.sReTelefon) == false)
                    {
                        //Telefonnummer
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinTelefon = new OTA_HotelResNotifRQNeu.AllgemeineInformationen.AllgemeinTelefon();
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinTelefon.sTelefonnummer = Reservierung_Datenbank.sReTelefon;
                    }

                    // The reservation number gets the external number too, so it matches the token
                    // and the reservation id set earlier.
                    if (String.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd) == false)
                        Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Datenbank.sResNrFremd;

                    //Anrede
                    switch (Reservierung_Datenbank.enumRechnungAnrede)
                    {
                        // The contact salutation uses enumRechnungAnrede and the same mapping as
                        // the guests.
                        case Admin.Verwaltung.EnumAnrede.Frau:
                            Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mrs";
                            break;
                        case Admin.Verwaltung.EnumAnrede.Herr:
                            Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mr";
                            break;
                        default:
                            Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "";
                            break;
                    }

                    //Wärhung
                    switch (Reservierung_Datenbank.enumWaehrung)
                    {
                        // Only four currencies are mapped to ISO codes. For any other enumWaehrung
                        // value, sWaehrung is left untouched, and the room total and nightly rates
                        // follow the same rule.
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                            Reservierung_Temp.Informationen.Preis.sWaehrung = "EUR";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                            Reservierung_Temp.Informationen.Preis.sWaehrung = "USD";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                            Reservierung_Temp.Informationen.Preis.sWaehrung = "GBP";
                            break;
                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                            Reservierung_Temp.Informationen.Preis.sWaehrung = "CHF";
                            break;
                    }

                    // Exactly one reservation is put into the request.
                    ReservierungenHotel.List_Reservierung.Add(Reservierung_Temp);

                    //Konvertieren der Klassen zu Xml
                    XmlSerializerNamespaces = new XmlSerializerNamespaces();
                    // Registering the OTA namespace with an empty prefix makes the serializer
                    // write it as the default namespace on the root, not with a generated prefix.
                    XmlSerializerNamespaces.Add(string.Empty, "http://www.opentravel.org/OTA/2003/05");

                    XmlSerializer = new XmlSerializer(typeof(OTA_HotelResNotifRQNeu.ReservierungenHotel));
                    // Get_ResponseXml turns the filled object tree into a UTF-8 XML string, which
                    // is then embedded in the envelope built next.
                    String sXmlRequest = Functions.Get_ResponseXml(XmlSerializer, ReservierungenHotel, XmlSerializerNamespaces, "UTF-8");

                    // The envelope is assembled as text. The header carries a WS-Security
                    // UsernameToken with a plain-text password, and the serialized request goes
                    // into the body.
                    string sRequest = @"<?xml version=""1.0"" encoding=""UTF-8""?>";
                    sRequest += @"<SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"">";
                    sRequest += @"<SOAP-ENV:Header xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"">";
                    sRequest += @"<wsse:Security soap:mustUnderstand=""1"" xmlns:wsse=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"" xmlns:soap=""http://schemas.xmlsoap.org/soap/envelope/"">";
                    sRequest += @"<wsse:UsernameToken>";
                    sRequest += @"<wsse:Username>USERNAME</wsse:Username>";
                    // The password element has to keep this exact wsse:Password form, because the
                    // regex in Send_Buchung matches it to mask the password in the protocol.
                    sRequest += @"<wsse:Password Type=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText"">PASSWORD</wsse:Password>";
                    sRequest += @"</wsse:UsernameToken>";
                    sRequest += @"</wsse:Security>";
                    sRequest += @"</SOAP-ENV:Header>";
                    sRequest += @"<SOAP-ENV:Body xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"">";
                    // The first 39 characters of the serialized text are cut off before it is
                    // placed in the body, so the body starts after that fixed-length prefix.
                    sRequest += sXmlRequest.Substring(39);
                    sRequest += @"</SOAP-ENV:Body>";
                    sRequest += @"</SOAP-ENV:Envelope>";

                    // Adding is the last step, so the list is either complete with one request or
                    // empty.
                    List_Xml.Add(sRequest);
                }

                return List_Xml;
            }
            catch (Exception e1)
            {
                // This also catches exceptions rethrown by Get_Zimmer and Get_ZimmerRaten, which
                // have already logged them, so one failure can be reported up to three times. The
                // list returned here is always empty.
                Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);
                Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);

                return List_Xml;
            }
        }

        /// <summary>
        /// Builds the single room stay for the reservation and appends it to Reservierung_Temp's
        /// room list. It always describes exactly one room of one type with one rate plan, whatever
        /// the guest count.
        /// </summary>
        private void Get_Zimmer(ref OTA_HotelResNotifRQNeu.Reservierung Reservierung_Temp, Admin.Verwaltung.Reservierung Reservierung_Datenbank, String sHotelname)
        {
            BusinessLayer.Functions Functions = new Functions();

            try
            {
                // Nightly rates are filled first by Get_ZimmerRaten, and the remaining room fields
                // are set afterwards.
                OTA_HotelResNotifRQNeu.ZimmerInformationen.Zimmer Zimmer_Temp = new OTA_HotelResNotifRQNeu.ZimmerInformationen.Zimmer();

                //Raten buchen
                Get_ZimmerRaten(ref Zimmer_Temp, Reservierung_Datenbank);

                // Status and index are fixed, which is consistent with the request only ever
                // holding one room.
                Zimmer_Temp.sStatus = "Reserved";
                Zimmer_Temp.sIndex = "0";

                //Typen
                Zimmer_Temp.ZimmerTypen.ZimmerTyp.sAnzahl = "1";

                //Gaeste
                Zimmer_Temp.ZimmerGaeste.GastAnzahl.sAnzahlGaeste = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString();
                // The guest count is adults plus children, e.g. 2 and 1 give "3". It is sent as
                // one count with one fixed age code, so children are not counted separately.
                Zimmer_Temp.ZimmerGaeste.GastAnzahl.sCodeAlter = "10";

                //Raten
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sAnzahl = "1";
                // The rate reservation number starts as the internal "4-" id and is switched to
                // the external number further down when one exists.
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sReservierungsnummer = "4-" + Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();

                //zusaetzliche Informationen
                Zimmer_Temp.ZimmerHotelInfo.sHotelId = Reservierung_Datenbank.sHotelId;
                Zimmer_Temp.ZimmerHotelInfo.sHotelname = sHotelname;

                Zimmer_Temp.ZimmerZeitraum.sStart = Reservierung_Datenbank.Anreise.ToString("yyyy-MM-dd");
                Zimmer_Temp.ZimmerZeitraum.sEnde = Reservierung_Datenbank.Abreise.ToString("yyyy-MM-dd");
                Zimmer_Temp.ZimmerZeitraum.sDauer = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString();
                // The room total is the reservation's nights price, with the culture's decimal
                // comma turned into a dot, e.g. 250,5 becomes "250.5". Get_ZimmerRaten adjusts the
                // nightly rates to add up to this figure.
                Zimmer_Temp.ZimmerPreisTotal.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString().Replace(",", ".");

                //Code
                Zimmer_Temp.ZimmerTypen.ZimmerTyp.sZimmerCode = Functions.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, "SITEMINDER", "KATEGORIE_ID", "");
                Zimmer_Temp.ZimmerTypen.ZimmerTyp.ZimmerBeschreibung.sName = Reservierung_Datenbank.sKBez;
                // The room code comes from the hotel's mapping of the reservation category for
                // this channel. The rate reuses that code so that room type and rate point to the
                // same category, and the meal plan is always "STD".
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sKategorie = Zimmer_Temp.ZimmerTypen.ZimmerTyp.sZimmerCode;
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sVerpflegung = "STD";

                // Same rule as in Create_Xml: a non-blank external number replaces the internal
                // id.
                if (String.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd) == false)
                    Zimmer_Temp.ZimmerRaten.ZimmerRate.sReservierungsnummer = Reservierung_Datenbank.sResNrFremd;

                //Wärhung
                switch (Reservierung_Datenbank.enumWaehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        Zimmer_Temp.ZimmerPreisTotal.sWaehrung = "EUR";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        Zimmer_Temp.ZimmerPreisTotal.sWaehrung = "USD";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        Zimmer_Temp.ZimmerPreisTotal.sWaehrung = "GBP";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        Zimmer_Temp.ZimmerPreisTotal.sWaehrung = "CHF";
                        break;
                }

                // The finished room is only added when all steps above succeed. A failure logs,
                // emails and rethrows, so Create_Xml also ends with an empty list.
                Reservierung_Temp.List_Zimmer.Add(Zimmer_Temp);
            }
            catch (Exception e1)
            {
                // Rethrowing lets Create_Xml abandon the whole request and not send one without a
                // room.
                Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);
                Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Creates one daily rate per entry in the reservation's price list. The amounts are spread
        /// so that their sum equals dPreisNaechte, and zero-price rates are then added for nights
        /// between arrival and departure that have no price entry.
        /// </summary>
        private void Get_ZimmerRaten(ref OTA_HotelResNotifRQNeu.ZimmerInformationen.Zimmer Zimmer_Temp, Admin.Verwaltung.Reservierung Reservierung_Datenbank)
        {
            try
            {
                // With a null price list, no rates are added at all. Otherwise the list is sorted
                // by date and written back to the reservation, so the caller's list order changes
                // too.
                if (Reservierung_Datenbank.L_P != null)
                {
                    //Sortieren Preise
                    Reservierung_Datenbank.L_P = Reservierung_Datenbank.L_P.OrderBy(o => o.Datum).ToList();

                    //Preisausgleich!
                    Int32 iResTage;
                    Double dResPreisBuchung; //Kompletter Preis für die Reservierung (bspw 250 Euro)
                        Boolean bPreisErhoehung; //gibt an ob der Preis erhööht oder verkleinert werden muss 
                        Double dResPreisZusatz; //Preis der an den Nächten zu kommen oder von den Nächten zu nehmen ist
                        Double dResPreisBrutto; //Preis als Ziel der erreicht werden muss

                    //Vorbereiten Attribute
                    iResTage = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
                    // All working values start at zero, so equal prices leave dResPreisZusatz at 0
                    // and no night is adjusted.
                    dResPreisBuchung = 0;
                    bPreisErhoehung = false;
                    dResPreisZusatz = 0;
                    dResPreisBrutto = 0;

                    // The number of price entries decides the divisor, not the span of dates. An
                    // empty list gives 0, and the division below then yields an infinite or NaN
                    // value, but the rate loop does not run for an empty list.
                    if (iResTage != Reservierung_Datenbank.L_P.Count)
                        iResTage = Reservierung_Datenbank.L_P.Count; //Falls Anreise und Abreisetag gebucht wird, dann muss bei 0 Nächten in der Liste L_P 1 gezählt werden.

                    // Adds up the stored nightly prices, e.g. 100, 100 and 100 give 300.
                    for (Int32 i = 0; i <= Reservierung_Datenbank.L_P.Count - 1; i++)
                    {
                        dResPreisBuchung += Reservierung_Datenbank.L_P[i].dPreis;
                    }

                    //Bestimmen welcher Preis als Zielpreis gilt
                    if (Reservierung_Datenbank.dPreisNaechte > dResPreisBuchung)
                    {
                        // Worked case: a target of 350 against a sum of 300 gives a difference of
                        // 50, and 50 / 3 = 16.666 is floored to 16.66 per night. Flooring to whole
                        // cents means a difference smaller than one cent per night gives 0, and
                        // then no night is adjusted at all.
                        bPreisErhoehung = true;
                        dResPreisBrutto = Reservierung_Datenbank.dPreisNaechte - dResPreisBuchung;
                        dResPreisZusatz = Math.Floor((dResPreisBrutto / iResTage) * 100) / 100;
                    }
                    else if (Reservierung_Datenbank.dPreisNaechte < dResPreisBuchung)
                    {
                        // Lowering works the same way with the difference taken the other way
                        // round, e.g. 300 against 250 gives 50 and 16.66 per night, subtracted.
                        dResPreisBrutto = dResPreisBuchung - Reservierung_Datenbank.dPreisNaechte;
                        dResPreisZusatz = Math.Floor((dResPreisBrutto / iResTage) * 100) / 100; //500 / 3 = 166,666667
                    }


                        // Running sum of the per-night amounts applied so far. On the last night
                        // it shows what rounding left over.
                        Double dResPreisDifferenz=0;
                        //Einzelne Nächte buchen
                        for (Int32 i = 0; i <= Reservierung_Datenbank.L_P.Count - 1; i++)
                        {
                            // Each rate starts from the stored price for that date, which follows
                            // the sorted order.
                            Double dResPreis = Reservierung_Datenbank.L_P[i].dPreis;

                            //Gibt es im Nachgang Zu- oder Abschlag auf jeden Preis zu verrechnen
                            if (dResPreisZusatz > 0)
                            {
                                //Berechnen von Differenzen
                                dResPreisDifferenz += dResPreisZusatz;

                                // The increase case adds the floored share to each night.
                                if (bPreisErhoehung == true)
                                {
                                    //Preisausgleich nach oben
                                    dResPreis += dResPreisZusatz;

                                    // On the last night, the remainder left by flooring is added
                                    // too. In the 350 example, 3 × 16.66 = 49.98, so the last
                                    // night gets 16.66 + 0.02 = 116.68 and the nights total 350.
                                    if (i == Reservierung_Datenbank.L_P.Count-1)
                                        dResPreis += (dResPreisBrutto - dResPreisDifferenz);

                                }
                                else
                                {
                                    //Preisausgleich nach unten
                                    dResPreis -= dResPreisZusatz;

                                    // The decrease case mirrors this: the last night also loses
                                    // the remainder, so the nights add up to the lower target.
                                    if (i == Reservierung_Datenbank.L_P.Count-1)
                                        dResPreis -= (dResPreisBrutto - dResPreisDifferenz);
                                }
                            }

                            // Each rate covers a single day, from the price date to the next day,
                            // with base and total set to the same adjusted amount.
                            OTA_HotelResNotifRQNeu.ZimmerInformationen.Rate Rate = new OTA_HotelResNotifRQNeu.ZimmerInformationen.Rate();
                            Rate.sRateTimeUnit = "Day";
                            Rate.sUnitMultiplier = "1";
                            Rate.sStart = Reservierung_Datenbank.L_P[i].Datum.ToString("yyyy-MM-dd");
                            Rate.sEnde = Reservierung_Datenbank.L_P[i].Datum.AddDays(1).ToString("yyyy-MM-dd");
                            Rate.ZimmerPreisBase = new OTA_HotelResNotifRQNeu.ZimmerInformationen.ZimmerPreisBase();
                            // The amount uses the default double formatting with comma replaced by
                            // dot, as for the room total.
                            Rate.ZimmerPreisBase.sBetrag = dResPreis.ToString().Replace(",", ".");
                            Rate.ZimmerPreisTotal = new OTA_HotelResNotifRQNeu.ZimmerInformationen.ZimmerPreisTotal();
                            Rate.ZimmerPreisTotal.sBetrag = dResPreis.ToString().Replace(",", ".");

                            //Wärhung
                            switch (Reservierung_Datenbank.enumWaehrung)
                            {
                                // Base and total get the same currency code, and unmapped
                                // currencies leave both unset.
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                    Rate.ZimmerPreisBase.sWaehrung = "EUR";
                                    Rate.ZimmerPreisTotal.sWaehrung = "EUR";
                                    break;
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                    Rate.ZimmerPreisBase.sWaehrung = "USD";
                                    Rate.ZimmerPreisTotal.sWaehrung = "USD";
                                    break;
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                    Rate.ZimmerPreisBase.sWaehrung = "GBP";
                                    Rate.ZimmerPreisTotal.sWaehrung = "GBP";
                                    break;
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                    Rate.ZimmerPreisBase.sWaehrung = "CHF";
                                    Rate.ZimmerPreisTotal.sWaehrung = "CHF";
                                    break;
                            }

                            // Rates are appended in price-list date order.
                            Zimmer_Temp.ZimmerRaten.ZimmerRate.List_Rate.Add(Rate);
                        }



                    //Falls Anreise und Abreisetag gebucht wird, dann anlegen der Gegentage mit 0 Euro Preisen
                    if (Reservierung_Datenbank.L_P.Count !=
                            Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days)
                    {
                            //Vorbereiten Kopie Anreisedatum
                            DateTime DateTime_Temp = Reservierung_Datenbank.Anreise.Date;

                            // Walks every date from arrival up to, but not including, departure.
                            // For example, arrival on the 10th and departure on the 12th checks
                            // the 10th and the 11th. The block only runs when the number of price
                            // entries differs from the number of nights.
                            while (DateTime_Temp.Date < Reservierung_Datenbank.Abreise.Date)
                            {
                                //Gegen die Preisliste prüfen
                                Admin.Verwaltung.Preis Preis_Temp = Reservierung_Datenbank.L_P.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                // A rate is only added for dates that have no price entry. Dates
                                // that already have a rate, even one adjusted to a different
                                // amount, are left alone, so a list with one entry too many adds
                                // nothing.
                                if (Preis_Temp == null || Preis_Temp.Datum == DateTime.MinValue)
                                {
                                    OTA_HotelResNotifRQNeu.ZimmerInformationen.Rate Rate = new OTA_HotelResNotifRQNeu.ZimmerInformationen.Rate();
                                    Rate.sRateTimeUnit = "Day";
                                    Rate.sUnitMultiplier = "1";
                                    Rate.sStart = DateTime_Temp.ToString("yyyy-MM-dd");
                                    Rate.sEnde = DateTime_Temp.AddDays(1).ToString("yyyy-MM-dd");
                                    Rate.ZimmerPreisTotal = new OTA_HotelResNotifRQNeu.ZimmerInformationen.ZimmerPreisTotal();
                                    // Filled nights are sent with an amount of "0" in both base
                                    // and total, so they do not change the sum that was matched to
                                    // dPreisNaechte.
                                    Rate.ZimmerPreisTotal.sBetrag = "0";
                                    Rate.ZimmerPreisBase = new OTA_HotelResNotifRQNeu.ZimmerInformationen.ZimmerPreisBase();
                                    Rate.ZimmerPreisBase.sBetrag = "0";

                                    //Wärhung
                                    switch (Reservierung_Datenbank.enumWaehrung)
                                    {
                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                            Rate.ZimmerPreisBase.sWaehrung = "EUR";
                                            Rate.ZimmerPreisTotal.sWaehrung = "EUR";
                                            break;
                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                            Rate.ZimmerPreisBase.sWaehrung = "USD";
                                            Rate.ZimmerPreisTotal.sWaehrung = "USD";
                                            break;
                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                            Rate.ZimmerPreisBase.sWaehrung = "GBP";
                                            Rate.ZimmerPreisTotal.sWaehrung = "GBP";
                                            break;
                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                            Rate.ZimmerPreisBase.sWaehrung = "CHF";
                                            Rate.ZimmerPreisTotal.sWaehrung = "CHF";
                                            break;
                                    }


                                    // Zero rates are appended after all priced rates, so the
                                    // finished list is not in date order when gaps were filled.
                                    Zimmer_Temp.ZimmerRaten.ZimmerRate.List_Rate.Add(Rate);
                                }



                                // Moving on by whole days from the date part of arrival keeps the
                                // loop finite, because departure is compared by date too.
                                DateTime_Temp = DateTime_Temp.AddDays(1);
                            }


                    }

                }
            }
            catch (Exception e1)
            {
                // A helper is created only here, since the method body does not need one outside
                // the error path.
                Functions Functions = new Functions();
                Functions.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);
                Functions.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e1.Message, e1.StackTrace);

                // Rethrowing passes the failure to Get_Zimmer, which logs it again and rethrows to
                // Create_Xml.
                throw;
            }
        }
    }
}
