/*
 * Sends a new booking to an external survey service when the hotel has that portal enabled.
 * Send_Buchung checks the hotel, gets the message texts from Create_Xml and posts each one,
 * logging both the request and the response. Create_Xml maps the reservation onto the
 * IxneDexNewOnlineBooking types and serializes it, producing at most one message. Send_Buchung
 * logs, emails and rethrows its errors. Create_Xml logs and emails its own errors but then returns
 * its list, so a failed build results in nothing being sent rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Sonstige.QualitelisSurvey
{
    public class IxneDexNewOnlineBookingFunctions
    {
        public void Send_Buchung(Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem)
        {
            var oFunction = new Functions();
            try
            {
                // The check uses a fixed portal code; hotels without it skip the send entirely,
                // and nothing is logged.
                if (oFunction.Check_Hotelportal("TIPTOP", Reservierung_Datenbank.sHotelId))
                {
                    var L_Xml = Create_Xml(Reservierung_Datenbank);
                    // The list holds zero or one entry, and when it is empty the loop posts
                    // nothing.
                    for (int i = 0; i < L_Xml.Count; i++)
                    {
                        var sReturn2 = oFunction.Send_Request("http://www.qualitelis-survey.com/api/ixnedex/postnewclientdata", L_Xml[i], "", "", "text/xml", false, null, "POST", "", null, false, "");
                        // The request is logged only after the send, so if Send_Request throws,
                        // neither log entry is written and the catch block records the error
                        // instead.
                        oFunction.Write_ProtokollWebservice("Connect", L_Xml[i], "IxneDexNewOnlineBooking", "http://www.qualitelis-survey.com/api/ixnedex/postnewclientdata Request", Reservierung_Datenbank.sHotelId, sSystem);
                        oFunction.Write_ProtokollWebservice("Connect", sReturn2, "IxneDexNewOnlineBooking", "http://www.qualitelis-survey.com/api/ixnedex/postnewclientdata Response", Reservierung_Datenbank.sHotelId, sSystem);
                    }
                }
            }
            catch (Exception ex)
            {
                oFunction.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunction.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Rethrowing lets the caller see the failure after it has been logged and mailed.
                throw;
            }
        }



        private List<string> Create_Xml(Admin.Verwaltung.Reservierung Reservierung_Datenbank)
        {
            var List_Xml = new List<string>();
            var oFunction = new Functions();
            try
            {
                // A null reservation yields an empty list instead of an error.
                if (Reservierung_Datenbank != null)
                {
                    // The booking number joins sResNr and iResZusatz with a hyphen, so "4711" and
                    // 2 give "4711-2". Nights are the whole days of Abreise minus Anreise:
                    // arriving at 14:00 on the 10th and leaving at 10:00 on the 13th gives 2 days
                    // 20 hours, written as "2". The timestamp uses the round-trip "o" format.
                    var oBuchung = new IxneDexNewOnlineBooking.Reservierung
                    {
                        sHotelId = Reservierung_Datenbank.sHotelId,
                        sDatum = Reservierung_Datenbank.Buchungsdatum.ToString("o"),
                        sBuchungsnummer = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString(),
                        sAnkunftstag = oFunction.Get_XmlDatum(Reservierung_Datenbank.Anreise),
                        sAnzahlNaechte = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString(),
                        sAnzahlZimmer = "1",
                        BookingData = new IxneDexNewOnlineBooking.BookingData
                        {
                            sZimmerTyp = Reservierung_Datenbank.sKMap,
                            sBelegung = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString()
                        },
                        BookingMadeBy = new IxneDexNewOnlineBooking.BookingMadeBy
                        {
                            sAdresse = Reservierung_Datenbank.sReStrasse,
                            sEmail = Reservierung_Datenbank.sReEmail,
                            sLand = oFunction.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand),
                            sNachname = Reservierung_Datenbank.sReNachname,
                            sOrt = Reservierung_Datenbank.sReOrt,
                            sPlz = Reservierung_Datenbank.sRePlz,
                            sVorname = Reservierung_Datenbank.sReVorname
                        }
                    };
                    // A non-blank sResNrFremd replaces the combined number built above.
                    if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                    {
                        oBuchung.sBuchungsnummer = Reservierung_Datenbank.sResNrFremd;
                    }
                    // Any salutation other than Frau or Herr gives an empty string rather than
                    // null, so the Gender element is still written.
                    if (Reservierung_Datenbank.enumRechnungAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                    {
                        oBuchung.BookingMadeBy.sGeschlecht = "F";
                    }
                    else if (Reservierung_Datenbank.enumRechnungAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                    {
                        oBuchung.BookingMadeBy.sGeschlecht = "M";
                    }
                    else
                    {
                        oBuchung.BookingMadeBy.sGeschlecht = "";
                    }

                    // Guest names come only from the first L_G entry, and the guest gender follows
                    // the same billing salutation as the booker's; without guests these fields
                    // stay null and are left out.
                    if (Reservierung_Datenbank.L_G != null && Reservierung_Datenbank.L_G.Count > 0)
                    {
                        oBuchung.BookingData.sVorname = Reservierung_Datenbank.L_G[0].sVorname;
                        oBuchung.BookingData.sNachname = Reservierung_Datenbank.L_G[0].sNachname;
                        if (Reservierung_Datenbank.enumRechnungAnrede == Admin.Verwaltung.EnumAnrede.Frau)
                        {
                            oBuchung.BookingData.sGeschlecht = "F";
                        }
                        else if (Reservierung_Datenbank.enumRechnungAnrede == Admin.Verwaltung.EnumAnrede.Herr)
                        {
                            oBuchung.BookingData.sGeschlecht = "M";
                        }
                        else
                        {
                            oBuchung.BookingData.sGeschlecht = "";
                        }
                    }

                    var oType7 = new XmlSerializer(typeof(IxneDexNewOnlineBooking.Reservierung));
                    // The first 39 characters of the serialized text are cut off before it is
                    // stored; a shorter text would make Substring throw, and the catch would then
                    // return the list still empty.
                    List_Xml.Add(oFunction.Get_ResponseXml(oType7, oBuchung).Substring(39));
                }
                
                return List_Xml;
            }
            catch (Exception ex)
            {
                oFunction.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunction.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Returning the list instead of rethrowing means a failed build reaches
                // Send_Buchung as an empty list.
                return List_Xml;
            }
        }
    }
}
