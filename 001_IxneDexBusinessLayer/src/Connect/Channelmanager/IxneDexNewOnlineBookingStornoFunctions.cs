/*
 * Sends a cancellation for one reservation to a channel-manager partner, following the same steps
 * as the new-booking sender. Send_Stornierung checks the hotel's interface with
 * Check_Schnittstelle, asks Create_Xml for the cancellation messages and posts each one to sLink.
 * It then judges the reply with a per-system text match, marks the reservation as collected on
 * success, and logs both request and reply. Create_Xml fills the Stornierung type with hotel,
 * timestamp, booking number and a Cancellation value. Exceptions in either method are logged and
 * emailed rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using IxneDex.BusinessLayer.Admin;

namespace IxneDex.BusinessLayer.Connect.Channelmanager
{
    public class IxneDexNewOnlineBookingStornoFunctions
    {
        public IxneDexNewOnlineBookingStornoFunctions()
        {
        }

        public void Send_Stornierung(Admin.Verwaltung.Reservierung Reservierung_Temp, string sSystem, string sLink)
        {
            Functions mFunction = new Functions();

            try
            {
                if (mFunction.Check_Schnittstelle(Reservierung_Temp.sHotelId, sSystem.Trim().ToUpper(), "", false))
                {
                    List<string> stemp_XmlRequest = Create_Xml(Reservierung_Temp);

                    for (int iXmlCount = 0; iXmlCount < stemp_XmlRequest.Count; iXmlCount++)
                    {
                        bool success = false;

                        // Unlike the booking sender, no encoding is passed for any system, SPIDER
                        // included.
                        string sResponse = mFunction.Send_Request(sLink, stemp_XmlRequest[iXmlCount], "", "", "text/xml", false, null, "POST", "", null, false, "");

                        // SPIDER, HOTELPARTNER and CULTUZZ need SUCCESS, CHANNELRUSH needs ERROR
                        // to be absent (so an empty reply passes), and CASABLANCA needs DATA
                        // SETTING SUCCEEDED. Any other system, LANLAVIK among them, never counts
                        // as success.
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

                        if (success == true && sSystem.Trim().ToUpper() != "LANLAVIK")
                        {
                            // A successful cancellation sets the same collected flag as a booking,
                            // keyed by internal number plus suffix such as "4711-2", even if the
                            // message used sResNrFremd.
                            mFunction.Set_StatusReservierungAbgeholt(Reservierung_Temp.sResNr.ToString() + "-" + Reservierung_Temp.iResZusatz.ToString(), Reservierung_Temp.sHotelId, true);
                        }

                        // Cancellations are logged under the same interface name as new bookings,
                        // once for every posted message.
                        mFunction.Write_ProtokollWebservice("Connect", stemp_XmlRequest[iXmlCount], "IxneDexNewOnlineBooking", sLink + " Request", Reservierung_Temp.sHotelId, sSystem);
                        mFunction.Write_ProtokollWebservice("Connect", sResponse, "IxneDexNewOnlineBooking", sLink + " Response", Reservierung_Temp.sHotelId, sSystem);
                    }
                }
            }
            catch (Exception ex)
            {
                mFunction.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                mFunction.Write_EmailFehler(Reservierung_Temp.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns one serialized cancellation, or an empty list for a null reservation or any
        /// exception.
        /// </summary>
        private List<string> Create_Xml(Admin.Verwaltung.Reservierung Reservierung_Temp)
        {
            List<string> lResult = new List<string>();
            Functions mFunction = new Functions();

            try
            {
                if (Reservierung_Temp != null)
                {
                    IxneDexNewOnlineBookingStorno.Stornierung Stornierung_Xml = new IxneDexNewOnlineBookingStorno.Stornierung();

                    Stornierung_Xml.sHotelId = Reservierung_Temp.sHotelId;
                    // The timestamp is the reservation's booking date, formatted as in the booking
                    // message, not the moment of cancellation.
                    Stornierung_Xml.sDatum = Reservierung_Temp.Buchungsdatum.ToString("yyyy-MM-dd HH:mm:ss");
                    Stornierung_Xml.sBuchungsnummer = Reservierung_Temp.sResNr + "-" + Reservierung_Temp.iResZusatz.ToString();
                    // Cancellation is set to "1" for every message built here.
                    Stornierung_Xml.sStorno = "1";

                    // A non-blank external number overrides the hyphenated internal one, as in
                    // bookings.
                    if (!String.IsNullOrWhiteSpace(Reservierung_Temp.sResNrFremd))
                    {
                        Stornierung_Xml.sBuchungsnummer = Reservierung_Temp.sResNrFremd;
                    }

                    System.Xml.Serialization.XmlSerializerNamespaces ns_Response = new System.Xml.Serialization.XmlSerializerNamespaces();
                    ns_Response.Add("", "");
                    System.Xml.Serialization.XmlSerializer xml_Response = new System.Xml.Serialization.XmlSerializer(typeof(IxneDexNewOnlineBookingStorno.Stornierung));

                    // As with bookings, the first 39 characters of the serialized text are
                    // dropped; shorter output throws and leaves the list empty.
                    lResult.Add(mFunction.Get_ResponseXml(xml_Response, Stornierung_Xml, null, "UTF-8").Substring(39));
                }
                return lResult;
            }
            catch (Exception ex)
            {
                mFunction.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                mFunction.Write_EmailFehler(Reservierung_Temp.sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return lResult;
            }
        }
    }
}
