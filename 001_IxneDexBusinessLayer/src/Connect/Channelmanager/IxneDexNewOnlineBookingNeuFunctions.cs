/*
 * Sends one reservation to a channel-manager partner as a new-booking XML message and records the
 * outcome. Send_Buchung first asks Check_Schnittstelle whether the hotel has this interface for
 * the given system. Only then does it call Create_Xml, which maps the stored reservation onto the
 * serializable booking type and returns a list of XML strings. Each string is posted to sLink and
 * the reply is judged by a system-specific text match. A success marks the reservation as
 * collected, and the request and reply are both written to the webservice log. Any exception in
 * either method is logged and emailed instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IxneDex.BusinessLayer.Connect.Channelmanager
{
    public class IxneDexNewOnlineBookingNeuFunctions
    {
        public IxneDexNewOnlineBookingNeuFunctions()
        {
        }

        /// <summary>
        /// sSystem is compared trimmed and upper-cased throughout, so " spider " and "SPIDER"
        /// behave alike; a null sSystem throws at the first Trim and ends in the catch block.
        /// </summary>
        public void Send_Buchung(Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem, string sLink)
        {
            Functions mFunction = new Functions();
            try
            {
                // Only SPIDER gets an explicit encoding (Encoding.Default); every other system
                // passes null to Send_Request.
                System.Text.Encoding utf8 = null;

                if (sSystem.Trim().ToUpper() == "SPIDER")
                {
                    utf8 = System.Text.Encoding.Default;
                }

                if (mFunction.Check_Schnittstelle(Reservierung_Datenbank.sHotelId, sSystem.Trim().ToUpper(), "", false))
                {
                    // Create_Xml returns at most one string; an empty list (null reservation or an
                    // error while building) means nothing is sent or logged.
                    List<string> stemp_XmlRequest = Create_Xml(Reservierung_Datenbank, sSystem.Trim().ToUpper());

                    for (int iXmlCount = 0; iXmlCount < stemp_XmlRequest.Count; iXmlCount++)
                    {
                        bool success = false;

                        string sResponse = mFunction.Send_Request(sLink, stemp_XmlRequest[iXmlCount], "", "", "text/xml", false, null, "POST", "", utf8, false, "");

                        // Replies are matched by substring after ToUpper, so case does not matter.
                        // CHANNELRUSH succeeds unless the word ERROR appears, so an empty reply
                        // counts as success there; a system with no case here never reaches
                        // success.
                        switch (sSystem.Trim().ToUpper())
                        {
                            case "SPIDER":
                            case "HOTELPARTNER":
                            case "CULTUZZ":
                                if (sResponse.ToUpper().Contains("SUCCESS")) success = true;
                                break;
                            case "CHANNELRUSH":
                                if (!sResponse.ToUpper().Contains("ERROR")) success = true;
                                break;
                            case "CASABLANCA":
                                if (sResponse.ToUpper().Contains("DATA SETTING SUCCEEDED")) success = true;
                                break;
                        }


                        // LANLAVIK is excluded from marking even if it is ever added to the success
                        // cases above.
                        if (success == true && sSystem.Trim().ToUpper() != "LANLAVIK")
                        {
                            // The status key is always the internal number plus suffix, e.g.
                            // sResNr 4711 and iResZusatz 2 give "4711-2", even when the XML
                            // carried sResNrFremd instead.
                            mFunction.Set_StatusReservierungAbgeholt(Reservierung_Datenbank.sResNr.ToString() + "-" + Reservierung_Datenbank.iResZusatz.ToString(), Reservierung_Datenbank.sHotelId, true);
                        }

                        // Request and response are logged for every posted message, whether or not
                        // it succeeded.
                        mFunction.Write_ProtokollWebservice("Connect", stemp_XmlRequest[iXmlCount], "IxneDexNewOnlineBooking", sLink + " Request", Reservierung_Datenbank.sHotelId, sSystem);
                        mFunction.Write_ProtokollWebservice("Connect", sResponse, "IxneDexNewOnlineBooking", sLink + " Response", Reservierung_Datenbank.sHotelId, sSystem);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are written to the error log and also emailed; the method then returns
                // normally, so the caller sees no difference from a successful send.
                mFunction.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                mFunction.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns a list with one serialized booking, or an empty list when the reservation is
        /// null or any step throws.
        /// </summary>
        private List<string> Create_Xml(Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem)
        {
            List<string> lResult = new List<string>();
            Functions mFunction = new Functions();

            try
            {
                if (Reservierung_Datenbank != null)
                {
                    // The default booking number joins sResNr and iResZusatz with a hyphen. The
                    // stay length is the whole days between Anreise and Abreise, e.g. arriving the
                    // 1st and leaving the 4th gives "3". Each reservation reports one room, and
                    // guarantee starts as "no".
                    IxneDexNewOnlineBookingNeu.Reservierung Reservierung_Xml = new IxneDexNewOnlineBookingNeu.Reservierung
                    {
                        sHotelId = Reservierung_Datenbank.sHotelId,
                        sDatum = Reservierung_Datenbank.Buchungsdatum.ToString("yyyy-MM-dd HH:mm:ss"),
                        sBuchungsnummer = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString(),
                        sAnkunftstag = mFunction.Get_XmlDatum(Reservierung_Datenbank.Anreise),
                        sAnzahlNaechte = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString(),
                        sAnzahlZimmer = "1",
                        sGarantiert = "no"
                    };

                    // A non-blank external reservation number replaces the internal one in the
                    // message.
                    if (!String.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                    {
                        Reservierung_Xml.sBuchungsnummer = Reservierung_Datenbank.sResNrFremd;
                    }

                    // Any non-null card token, even an empty string, marks the booking as
                    // guaranteed.
                    if (Reservierung_Datenbank.sTokenKK != null)
                    {
                        Reservierung_Xml.sGarantiert = "yes";
                    }

                    Reservierung_Xml.BookingData.sZimmerTyp = mFunction.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, sSystem.Trim().ToUpper(), "KATEGORIE_ID", "");
                    // The per-night price divides the total night price by the night count parsed
                    // back from sAnzahlNaechte, e.g. 300 over 3 nights gives 100. A comma decimal
                    // separator from the current culture is turned into a dot, so 99,5 is sent as
                    // 99.5.
                    Reservierung_Xml.BookingData.sPreis = (Reservierung_Datenbank.dPreisNaechte / Convert.ToInt32(Reservierung_Xml.sAnzahlNaechte)).ToString().Replace(",", ".");
                    // Occupancy and guest count are both adults plus children, e.g. 2 + 1 gives
                    // "3".
                    Reservierung_Xml.BookingData.sBelegung = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString();
                    Reservierung_Xml.BookingData.sAnzahlGaeste = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString();
                    Reservierung_Xml.BookingMadeBy.sAdresse = Reservierung_Datenbank.sReStrasse;
                    Reservierung_Xml.BookingMadeBy.sEmail = Reservierung_Datenbank.sReEmail;
                    Reservierung_Xml.BookingMadeBy.sFirma = Reservierung_Datenbank.sReFirma;
                    Reservierung_Xml.BookingMadeBy.sLand = mFunction.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand);
                    Reservierung_Xml.BookingMadeBy.sNachname = Reservierung_Datenbank.sReNachname;
                    // sName joins the booker's first and last names with one space, in addition to
                    // the separate name fields.
                    Reservierung_Xml.BookingMadeBy.sName = Reservierung_Datenbank.sReVorname + " " + Reservierung_Datenbank.sReNachname;
                    Reservierung_Xml.BookingMadeBy.sOrt = Reservierung_Datenbank.sReOrt;
                    Reservierung_Xml.BookingMadeBy.sPlz = Reservierung_Datenbank.sRePlz;
                    Reservierung_Xml.BookingMadeBy.sTelefon = Reservierung_Datenbank.sReTelefon;
                    Reservierung_Xml.BookingMadeBy.sVorname = Reservierung_Datenbank.sReVorname;

                    // Guest names come only from the first entry of L_G; with no guests the guest
                    // fields stay unset.
                    if (Reservierung_Datenbank.L_G != null && Reservierung_Datenbank.L_G.Count > 0)
                    {
                        Reservierung_Xml.BookingData.sGastname = Reservierung_Datenbank.L_G[0].sVorname + " " + Reservierung_Datenbank.L_G[0].sNachname;
                        // SPIDER alone also receives the guest's first and last name as separate
                        // fields.
                        if (sSystem.Trim().ToUpper() == "SPIDER")
                        {
                            Reservierung_Xml.BookingData.sVorname = Reservierung_Datenbank.L_G[0].sVorname;
                            Reservierung_Xml.BookingData.sNachname = Reservierung_Datenbank.L_G[0].sNachname;
                        }
                    }

                    System.Xml.Serialization.XmlSerializerNamespaces ns_Response = new System.Xml.Serialization.XmlSerializerNamespaces();
                    ns_Response.Add("", "");
                    System.Xml.Serialization.XmlSerializer xml_Response = new System.Xml.Serialization.XmlSerializer(typeof(IxneDexNewOnlineBookingNeu.Reservierung));

                    // The serialized text loses its first 39 characters; a result shorter than
                    // that makes Substring throw, and the catch returns the list empty.
                    lResult.Add(mFunction.Get_ResponseXml(xml_Response, Reservierung_Xml, null, "UTF-8").Substring(39));
                }

                return lResult;
            }
            catch (Exception ex)
            {
                mFunction.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                mFunction.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return lResult;
            }
        }
    }
}
