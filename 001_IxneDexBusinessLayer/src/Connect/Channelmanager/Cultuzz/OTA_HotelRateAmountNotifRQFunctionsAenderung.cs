/*
 * Sends only changed values from a change table, with one public method each for prices, minimum
 * stays, arrival days and departure days. Each method turns every unsent row of a category with a
 * resolved room code into a one-day message, and reuses a message when the same room and day
 * already has one. It then sorts the messages and merges neighbours that Check_Daten finds equal
 * and whose dates touch. The envelope, serialization, posting and logging follow
 * Send_DatenKomplett. A successful response marks the table's rows through
 * Update_AenderungenSchnittstelle, any other outcome writes a support mail, and errors are logged
 * and mailed but not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Linq;

using System.Web;

using System.Security.Cryptography;

using System.Xml.Serialization;
using System.Drawing.Imaging;


using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;

using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.Cultuzz
{
    using Allgemein = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
    using Cultuzz = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Cultuzz;
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;

    #region OTA_HotelRateAmountNotifRQFunctions
    public partial class OTA_HotelRateAmountNotifRQFunctions
    {
        #region public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        /// <summary>
        /// Expects a table with the channel flag column and the columns KATEGORIE_ID, JAHR, TAG,
        /// PERSONENANZAHL and WERT_NEU. Each row carries one changed price for one category and
        /// day.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try so the catch block can log and mail with it.
            Functions Functions_Temp = new Functions();
            try
            {
                String sRequest = "";
                String sResponse = "";

                CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();

                List<Kategorie> List_Kategorien_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");

                // Unlike the full send, prices must be enabled on their own here. An enabled
                // minimum stay alone does not lead to a price send.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Cultuzz_Temp.bAktiv == true && Cultuzz_Temp.bPreise == true)
                {
                    // The general settings are only loaded when a send is possible, and here they
                    // only choose the currency.
                    Allgemein Allgemein_Temp = AllgemeinFunctions_Temp.Get_Allgemein(sHotelId);

                    // EUR is the initial value and stays in place for any currency not handled by
                    // the cases below.
                    String sWaehrung = "EUR";
                    switch (Allgemein_Temp.enumWaehrung)
                    {
                        case Allgemein.EnumWaehrung.Euro:
                            sWaehrung = "EUR";
                            break;
                        case Allgemein.EnumWaehrung.Dollar:
                            sWaehrung = "USD";
                            break;
                        case Allgemein.EnumWaehrung.BritischePfund:
                            sWaehrung = "GBP";
                            break;
                        case Allgemein.EnumWaehrung.SchweizerFranken:
                            sWaehrung = "CHF";
                            break;
                    }

                    // The envelope matches the full send: UTC round-trip timestamp and the
                    // connection's hotel id as both requestor id and hotel code.
                    OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
                    {
                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                        sTarget = "Production",
                        sVersion = "1.0",

                        POS = new OTA_HotelRateAmountNotifRQ.POS
                        {
                            Source = new OTA_HotelRateAmountNotifRQ.Source
                            {
                                sAgentSine = "13",
                                sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER",
                                RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID
                                {
                                    sID = Cultuzz_Temp.sHotelIdCultuzz,
                                    sIDContext = "CLTZ",
                                    sType = "10"
                                },
                                BookingChannel = new OTA_HotelRateAmountNotifRQ.BookingChannel
                                {
                                    sType = "4"
                                }
                            }
                        },
                        RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                        {
                            sHotelCode = Cultuzz_Temp.sHotelIdCultuzz
                        }
                    };

                    // Rows are read in table order. That order decides the position of each rate
                    // inside a day's message, which Check_Daten compares position by position.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows whose channel flag is already true are skipped and add nothing to
                        // the request.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["CULTUZZ"]) == false)
                        {
                            // The row's category id is read through Check_NullValues as GUID. A
                            // row whose id matches no category of the hotel is skipped.
                            Kategorie Kategorie_Temp = List_Kategorien_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // Resolves the room code for the category. As in the full send, a
                                // result equal to the category's own mapping value skips the row.
                                String sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // The lookup finds an earlier message with this room code and
                                    // day, or one still without a date, so rows for the same room
                                    // and day add rates to it while each day gets its own message.
                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp.RateAmountMessages.List_RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMapping && (o.StatusApplicationControl.sStart == null || o.StatusApplicationControl.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd")));

                                    // A new message starts with only its room code set. Its dates
                                    // stay null until a row with a person count assigns them.
                                    if (RateAmountMessage_Temp == null || String.IsNullOrWhiteSpace(RateAmountMessage_Temp.StatusApplicationControl.sInvCode) == true)
                                    {
                                        RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                        RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;

                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
                                    }

                                    // PERSONENANZAHL is only tested against zero. It is not
                                    // written into the amount.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    int iBelegung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));

                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    // TAG counts days of the year from 1, so TAG 1 gives 1 January
                                    // and TAG 32 gives 1 February of the row's JAHR.
                                    DateTime DateTime_Wert = DateTime_Temp.AddDays(iTag - 1);

                                    // WERT_NEU is read as a string, turned into a number by
                                    // Get_Decimal, and then converted to double.
                                    double dWert = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                    // Rows with a person count of 0 add no rate and set no dates.
                                    if (iBelegung != 0)
                                    {
                                        // Applies the same surcharge rule as Get_PreisMitAufpreis,
                                        // written inline: 80 with a 10 percent surcharge gives 88,
                                        // and with a fixed 10 gives 90. A price of zero stays
                                        // zero.
                                        if (Cultuzz_Temp.dAufpreis > 0 && dWert > 0)
                                        {
                                            if (Cultuzz_Temp.enumPreisart == EnumPreisart.Betrag)
                                            {
                                                dWert = dWert + Cultuzz_Temp.dAufpreis;
                                            }
                                            else
                                            {
                                                dWert = dWert + ((dWert / 100) * Cultuzz_Temp.dAufpreis);
                                            }
                                        }

                                        // Each row gets its own rate with all weekdays set to
                                        // True. Several rows for one room and day therefore give
                                        // one message with several rates.
                                        OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate
                                        {
                                            sMon = "True",
                                            sTue = "True",
                                            sWeds = "True",
                                            sThur = "True",
                                            sFri = "True",
                                            sSat = "True",
                                            sSun = "True",
                                            List_BaseByGuestAmt = new List<OTA_HotelRateAmountNotifRQ.BaseByGuestAmt>()
                                        };

                                        // The amount is whole cents with two decimal places, so 88
                                        // becomes 8800. It carries only amount, currency and
                                        // decimal places.
                                        OTA_HotelRateAmountNotifRQ.BaseByGuestAmt BaseByGuestAmt_Temp = new OTA_HotelRateAmountNotifRQ.BaseByGuestAmt
                                        {
                                            dAmountAfterTax = Math.Round(dWert * 100),
                                            sCurrencyCode = sWaehrung,
                                            sDecimalPlaces = "2"
                                        };

                                        // Each row sets the start and end date of the message for
                                        // its room and day.
                                        RateAmountMessage_Temp.StatusApplicationControl.sStart = DateTime_Wert.ToString("yyyy-MM-dd");
                                        RateAmountMessage_Temp.StatusApplicationControl.sEnd = DateTime_Wert.ToString("yyyy-MM-dd");
                                        // Rate plan type, room flag and override are the same
                                        // values the full send writes.
                                        RateAmountMessage_Temp.StatusApplicationControl.sRatePlanType = "13";
                                        RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;
                                        RateAmountMessage_Temp.StatusApplicationControl.sIsRoom = "1";
                                        RateAmountMessage_Temp.StatusApplicationControl.sOverride = "1";

                                        Rate_Temp.List_BaseByGuestAmt.Add(BaseByGuestAmt_Temp);
                                        // The rate goes into the message found or created above,
                                        // after the rates of earlier rows for the same room and
                                        // day.
                                        RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
                                    }
                                }
                            }
                        }
                    }

                    // With no messages, nothing is serialized or posted and sResponse stays empty.
                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        // Sorting by room code and then start date puts each room's days next to
                        // each other in date order, because yyyy-MM-dd strings sort the same way
                        // as the dates.
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        // In the merge pass, each message is compared with its right neighbour
                        // again and again until no merge happens at that position.
                        for (int i = 0; i < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; i++)
                        {
                            // Neighbours are only considered when Check_Daten finds the same room
                            // code and equal rates. The dates are checked next.
                            if ((i + 1) < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count && Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[i], Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1]) == true)
                            {

                                if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                {
                                    // If the neighbour ends the day before this message starts,
                                    // this message takes over the neighbour's start and the
                                    // neighbour is removed.
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    // Stepping i back makes the loop compare the widened message
                                    // with its new right neighbour on the next pass.
                                    i--;
                                }
                                else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart).Date)
                                {
                                    // For example, equal prices on days 5, 6 and 7 of one room
                                    // first become days 5 to 6 and, after the repeat, days 5 to 7
                                    // in a single message.
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    i--;
                                }
                            }
                        }

                        // The empty namespace entry keeps XmlSerializer from adding its default
                        // xsi and xsd declarations.
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add(String.Empty, String.Empty);
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        // sRequest keeps the full serialized text for the log and for the support
                        // mail.
                        sRequest = Functions_Temp.Get_ResponseXml(xmlSerializer, Preise_Temp, ns, "UTF-8");

                        // The posted body is the serialized text without its first 39 characters,
                        // while the log keeps the complete text.
                        sResponse = Functions_Temp.Send_Request(
                            "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA",
                            sRequest.Substring(39),
                            "",
                            "",
                            "text/xml",
                            false,
                            null,
                            "POST",
                            "",
                            null,
                            false);

                        // Request and response are logged after the post, before the response is
                        // evaluated.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Request", sHotelId, "Cultuzz");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Response", sHotelId, "Cultuzz");
                    }
                }

                // A response with "SUCCESS" and without "ERROR" counts as accepted and marks every
                // row of the table, including skipped ones, as sent.
                if (String.IsNullOrWhiteSpace(sResponse) == false)
                {
                    if (sResponse.ToUpper().Contains("SUCCESS") == true && sResponse.ToUpper().Contains("ERROR") == false)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "CULTUZZ");
                    }
                    else
                    {
                        // A response that lacks SUCCESS or contains ERROR writes the support mail,
                        // and the rows stay unmarked.
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                    }
                }
                else
                {
                    // An empty response also writes the support mail. This includes runs where
                    // nothing was posted because the connection was off or no row qualified.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                }
            }
            catch (Exception ex)
            {
                // Logs and mails the error but does not rethrow, so the caller returns normally
                // and the rows stay unmarked.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        /// <summary>
        /// Sends changed minimum stays from the table. Each unsent row of a category with a
        /// resolved room code becomes a LengthOfStay rate for its room and day.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try so the catch block can use it.
            Functions Functions_Temp = new Functions();
            try
            {
                String sRequest = "";
                String sResponse = "";

                CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();

                List<Kategorie> List_Kategorien_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");

                // Requires minimum stays to be enabled on the connection. Whether prices are
                // enabled does not matter here.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Cultuzz_Temp.bAktiv == true && Cultuzz_Temp.bMindestaufenthalt == true)
                {
                    OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
                    {
                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                        sTarget = "Production",
                        sVersion = "1.0",

                        POS = new OTA_HotelRateAmountNotifRQ.POS
                        {
                            Source = new OTA_HotelRateAmountNotifRQ.Source
                            {
                                sAgentSine = "13",
                                sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER",
                                RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID
                                {
                                    sID = Cultuzz_Temp.sHotelIdCultuzz,
                                    sIDContext = "CLTZ",
                                    sType = "10"
                                },
                                BookingChannel = new OTA_HotelRateAmountNotifRQ.BookingChannel
                                {
                                    sType = "4"
                                }
                            }
                        },
                        RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                        {
                            sHotelCode = Cultuzz_Temp.sHotelIdCultuzz
                        }
                    };

                    // Rows are processed in table order, so rates for one room and day appear in
                    // that order in their message.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows whose channel flag is already set are left out.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["CULTUZZ"]) == false)
                        {
                            // The category id is read as GUID through Check_NullValues. Unknown
                            // categories are skipped.
                            Kategorie Kategorie_Temp = List_Kategorien_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // Rows whose resolved room code equals the category's own mapping
                                // value are skipped, as in the full send.
                                String sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // Finds an earlier message for this room code and day. There
                                    // is no match on a missing start date here, because every new
                                    // message below gets its dates in the same pass.
                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp.RateAmountMessages.List_RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMapping && o.StatusApplicationControl.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd"));

                                    // A message found with a blank room code is treated as not
                                    // found, and a new one is created.
                                    if (RateAmountMessage_Temp == null || String.IsNullOrWhiteSpace(RateAmountMessage_Temp.StatusApplicationControl.sInvCode) == true)
                                    {
                                        RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                        RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;

                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
                                    }

                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);
                                    // WERT_NEU becomes a decimal through Get_Decimal and then an
                                    // int. Convert.ToInt32 of a decimal rounds halves to even, so
                                    // 2.5 gives 2 and 3.5 gives 4.
                                    int iBelegungMin = Convert.ToInt32(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                    // Only the minimum is set and sMaxLos stays unset. These rates
                                    // therefore match each other in Check_Daten but differ from
                                    // the ones Get_RateMindestaufenthalt builds with 999.
                                    OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate
                                    {
                                        RateDescription = new OTA_HotelRateAmountNotifRQ.RateDescription
                                        {
                                            sName = "LengthOfStay"
                                        },
                                        sMon = "True",
                                        sTue = "True",
                                        sWeds = "True",
                                        sThur = "True",
                                        sFri = "True",
                                        sSat = "True",
                                        sSun = "True",
                                        sMinLos = iBelegungMin.ToString()
                                    };

                                    // TAG counts from 1, so TAG 60 is the 60th day of the row's
                                    // year.
                                    DateTime DateTime_Wert = DateTime_Temp.AddDays(iTag - 1);

                                    // Each row sets the message's dates to its own day, so a
                                    // repeated room and day keeps one message with several rates.
                                    RateAmountMessage_Temp.StatusApplicationControl.sStart = DateTime_Wert.ToString("yyyy-MM-dd");
                                    RateAmountMessage_Temp.StatusApplicationControl.sEnd = DateTime_Wert.ToString("yyyy-MM-dd");
                                    RateAmountMessage_Temp.StatusApplicationControl.sRatePlanType = "13";
                                    RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;
                                    RateAmountMessage_Temp.StatusApplicationControl.sIsRoom = "1";
                                    RateAmountMessage_Temp.StatusApplicationControl.sOverride = "1";


                                    // The minimum stay rate joins the message for this room and
                                    // day.
                                    RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
                                }
                            }
                        }
                    }

                    // With no messages, nothing is posted and sResponse stays empty.
                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        // Sorts by room code and then by start date, so each room's days are
                        // adjacent and ascending.
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        // In the merge pass, a merge steps i back so the widened message is
                        // compared with its next neighbour.
                        for (int i = 0; i < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; i++)
                        {
                            // Only neighbours with the same room code and equal minimum stays are
                            // considered for merging.
                            if ((i + 1) < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count && Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[i], Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1]) == true)
                            {

                                if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                {
                                    // The message takes over the start of a neighbour that ends
                                    // the day before it begins, and the neighbour is removed.
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    i--;
                                }
                                else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart).Date)
                                {
                                    // For example, days 10 and 11 with minimum 3 and day 12 with
                                    // minimum 2 give one message for days 10 to 11 and a separate
                                    // one for day 12.
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    i--;
                                }
                            }
                        }
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add(String.Empty, String.Empty);
                        // The serializer, namespace handling and 39-character cut below follow the
                        // full send exactly.
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        sRequest = Functions_Temp.Get_ResponseXml(xmlSerializer, Preise_Temp, ns, "UTF-8");

                        // The request is posted once for all changed rows of the table.
                        sResponse = Functions_Temp.Send_Request(
                            "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA",
                            sRequest.Substring(39),
                            "",
                            "",
                            "text/xml",
                            false,
                            null,
                            "POST",
                            "",
                            null,
                            false);

                        // Both request and response are logged regardless of the outcome.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Request", sHotelId, "Cultuzz");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Response", sHotelId, "Cultuzz");
                    }
                }

                // Only a non-empty response can mark rows. An empty one falls through to the
                // support mail below.
                if (String.IsNullOrWhiteSpace(sResponse) == false)
                {
                    if (sResponse.ToUpper().Contains("SUCCESS") == true && sResponse.ToUpper().Contains("ERROR") == false)
                    {
                        // Marks the rows of the whole table for the channel in one call.
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "CULTUZZ");
                    }
                    else
                    {
                        // A failed response writes the support mail with request and response
                        // attached, and the rows stay unmarked.
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                    }
                }
                else
                {
                    // An empty response writes the support mail as well, including when no request
                    // was sent at all.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                }
            }
            catch (Exception ex)
            {
                // The error is logged and mailed but not rethrown, so the rows stay unmarked and
                // the caller continues.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        /// <summary>
        /// Sends changed arrival days from the table. Each unsent row becomes an ArrivalDays rate
        /// for its room and day, with all weekdays set to the row's flag.
        /// </summary>
        public void Send_AnreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try so the catch block can use it.
            Functions Functions_Temp = new Functions();
            try
            {
                String sRequest = "";
                String sResponse = "";

                CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();

                List<Kategorie> List_Kategorien_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");

                // Requires arrival days to be enabled on the connection. Prices and minimum stays
                // do not matter here.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Cultuzz_Temp.bAktiv == true && Cultuzz_Temp.bAnreise == true)
                {
                    OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
                    {
                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                        sTarget = "Production",
                        sVersion = "1.0",

                        POS = new OTA_HotelRateAmountNotifRQ.POS
                        {
                            Source = new OTA_HotelRateAmountNotifRQ.Source
                            {
                                sAgentSine = "13",
                                sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER",
                                RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID
                                {
                                    sID = Cultuzz_Temp.sHotelIdCultuzz,
                                    sIDContext = "CLTZ",
                                    sType = "10"
                                },
                                BookingChannel = new OTA_HotelRateAmountNotifRQ.BookingChannel
                                {
                                    sType = "4"
                                }
                            }
                        },
                        RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                        {
                            sHotelCode = Cultuzz_Temp.sHotelIdCultuzz
                        }
                    };

                    // Rows are handled in table order, which fixes the order of rates inside a
                    // day's message.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows already flagged for the channel are skipped.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["CULTUZZ"]) == false)
                        {
                            // A row whose category id matches no category of the hotel is ignored.
                            Kategorie Kategorie_Temp = List_Kategorien_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // Categories whose resolved room code equals their own mapping
                                // value are left out.
                                String sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // Reuses the message for the same room code and day if an
                                    // earlier row created one.
                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp.RateAmountMessages.List_RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMapping && o.StatusApplicationControl.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd"));

                                    // Without a match, a new message with only the room code is
                                    // added. Its dates are set a few steps further down.
                                    if (RateAmountMessage_Temp == null || String.IsNullOrWhiteSpace(RateAmountMessage_Temp.StatusApplicationControl.sInvCode) == true)
                                    {
                                        RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                        RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;

                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
                                    }

                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);

                                    // WERT_NEU goes through Get_Decimal and Convert.ToBoolean, so
                                    // any non-zero value means allowed: 1 gives True and 0 gives
                                    // False.
                                    bool bAktiv = Convert.ToBoolean(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));
                                    String sMonTueWeThFrSaSu = "False";
                                    if (bAktiv == true)
                                    {
                                        sMonTueWeThFrSaSu = "True";
                                    }

                                    // Has the same shape as the ranges Get_RateTage builds for
                                    // ArrivalDays in the full send.
                                    OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate
                                    {
                                        RateDescription = new OTA_HotelRateAmountNotifRQ.RateDescription
                                        {
                                            sName = "ArrivalDays"
                                        },
                                        sMon = sMonTueWeThFrSaSu,
                                        sTue = sMonTueWeThFrSaSu,
                                        sWeds = sMonTueWeThFrSaSu,
                                        sThur = sMonTueWeThFrSaSu,
                                        sFri = sMonTueWeThFrSaSu,
                                        sSat = sMonTueWeThFrSaSu,
                                        sSun = sMonTueWeThFrSaSu
                                    };

                                    // TAG counts from 1, so TAG 1 is 1 January of the row's year.
                                    DateTime DateTime_Wert = DateTime_Temp.AddDays(iTag - 1);

                                    // The message covers exactly this day until the merge pass
                                    // widens it.
                                    RateAmountMessage_Temp.StatusApplicationControl.sStart = DateTime_Wert.ToString("yyyy-MM-dd");
                                    RateAmountMessage_Temp.StatusApplicationControl.sEnd = DateTime_Wert.ToString("yyyy-MM-dd");
                                    RateAmountMessage_Temp.StatusApplicationControl.sRatePlanType = "13";
                                    RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;
                                    RateAmountMessage_Temp.StatusApplicationControl.sIsRoom = "1";
                                    RateAmountMessage_Temp.StatusApplicationControl.sOverride = "1";

                                    // Adds the arrival rate to the day's message.
                                    RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
                                }
                            }
                        }
                    }

                    // Nothing is posted when no row produced a message.
                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        // Sorting by room code and start date lines up each room's days in
                        // ascending order for the merge pass.
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        for (int i = 0; i < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; i++)
                        {
                            // Days of the same room with equal flags are merge candidates. For
                            // example, allowed on days 3 and 4 becomes one message for days 3 to
                            // 4.
                            if ((i + 1) < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count && Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[i], Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1]) == true)
                            {

                                if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                {
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    // Stepping i back makes the loop compare the merged message
                                    // with its new neighbour again.
                                    i--;
                                }
                                else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart).Date)
                                {
                                    // The message absorbs a neighbour that starts the day after it
                                    // ends, and the neighbour is removed.
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    i--;
                                }
                            }
                        }

                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add(String.Empty, String.Empty);
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        // Serializes the merged list with the same helper and encoding as the
                        // other senders.
                        sRequest = Functions_Temp.Get_ResponseXml(xmlSerializer, Preise_Temp, ns, "UTF-8");

                        // Posts without the first 39 characters of the serialized text.
                        sResponse = Functions_Temp.Send_Request(
                            "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA",
                            sRequest.Substring(39),
                            "",
                            "",
                            "text/xml",
                            false,
                            null,
                            "POST",
                            "",
                            null,
                            false);

                        // Request and response are logged before the response is evaluated.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Request", sHotelId, "Cultuzz");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Response", sHotelId, "Cultuzz");
                    }
                }

                if (String.IsNullOrWhiteSpace(sResponse) == false)
                {
                    // Success requires SUCCESS and no ERROR, both checked case-insensitively
                    // through ToUpper.
                    if (sResponse.ToUpper().Contains("SUCCESS") == true && sResponse.ToUpper().Contains("ERROR") == false)
                    {
                        // On success, every row of the table is marked for the channel.
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "CULTUZZ");
                    }
                    else
                    {
                        // Otherwise the support mail is written and the rows stay unmarked.
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                    }
                }
                else
                {
                    // An empty response also writes the support mail.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                }
            }
            catch (Exception ex)
            {
                // Logs and mails the error without rethrowing it.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion

        #region public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        /// <summary>
        /// Sends changed departure days from the table, building the same kind of messages as
        /// Send_AnreisetageAenderung but with DepartureDays rates.
        /// </summary>
        public void Send_AbreisetageAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try so the catch block can use it.
            Functions Functions_Temp = new Functions();
            try
            {
                String sRequest = "";
                String sResponse = "";

                CultuzzFunctions CultuzzFunctions_Temp = new CultuzzFunctions();

                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();

                List<Kategorie> List_Kategorien_Temp = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                Cultuzz Cultuzz_Temp = CultuzzFunctions_Temp.Get_Cultuzz(sHotelId, "Connect");

                // Requires departure days to be enabled on the connection.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Cultuzz_Temp.bAktiv == true && Cultuzz_Temp.bAbreise == true)
                {
                    OTA_HotelRateAmountNotifRQ.Preise Preise_Temp = new OTA_HotelRateAmountNotifRQ.Preise
                    {
                        sTimeStamp = DateTime.UtcNow.ToString("o"),
                        sTarget = "Production",
                        sVersion = "1.0",

                        POS = new OTA_HotelRateAmountNotifRQ.POS
                        {
                            Source = new OTA_HotelRateAmountNotifRQ.Source
                            {
                                sAgentSine = "13",
                                sAgentDutyCode = "AGENT_DUTY_CODE_PLACEHOLDER",
                                RequestorID = new OTA_HotelRateAmountNotifRQ.RequestorID
                                {
                                    sID = Cultuzz_Temp.sHotelIdCultuzz,
                                    sIDContext = "CLTZ",
                                    sType = "10"
                                },
                                BookingChannel = new OTA_HotelRateAmountNotifRQ.BookingChannel
                                {
                                    sType = "4"
                                }
                            }
                        },
                        RateAmountMessages = new OTA_HotelRateAmountNotifRQ.RateAmountMessages
                        {
                            sHotelCode = Cultuzz_Temp.sHotelIdCultuzz
                        }
                    };

                    // Rows are read in table order, so their rates keep that order within a day's
                    // message.
                    for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Rows with the channel flag already set are skipped.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["CULTUZZ"]) == false)
                        {
                            // Rows for categories the hotel does not have are ignored.
                            Kategorie Kategorie_Temp = List_Kategorien_Temp.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                // Rows are skipped when the resolved room code equals the
                                // category's own mapping value.
                                String sMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "CULTUZZ", "KATEGORIE_ID", Cultuzz_Temp.Id.ToString());

                                if (sMapping != Kategorie_Temp.sMapping)
                                {
                                    // Finds a message already built for this room code and day, so
                                    // repeated rows add rates to it.
                                    OTA_HotelRateAmountNotifRQ.RateAmountMessage RateAmountMessage_Temp = Preise_Temp.RateAmountMessages.List_RateAmountMessage.FirstOrDefault(o => o.StatusApplicationControl.sInvCode == sMapping && o.StatusApplicationControl.sStart == new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd"));

                                    // Without a match, a new message with only the room code is
                                    // added. Its dates are set below.
                                    if (RateAmountMessage_Temp == null || String.IsNullOrWhiteSpace(RateAmountMessage_Temp.StatusApplicationControl.sInvCode) == true)
                                    {
                                        RateAmountMessage_Temp = new OTA_HotelRateAmountNotifRQ.RateAmountMessage();
                                        RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;

                                        Preise_Temp.RateAmountMessages.List_RateAmountMessage.Add(RateAmountMessage_Temp);
                                    }

                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1);

                                    // Any non-zero WERT_NEU means departure is allowed: 1 gives
                                    // True and 0 gives False.
                                    bool bAktiv = Convert.ToBoolean(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));
                                    String sMonTueWeThFrSaSu = "False";
                                    if (bAktiv == true)
                                    {
                                        sMonTueWeThFrSaSu = "True";
                                    }

                                    // All seven weekday flags carry the same value, as in
                                    // Get_RateTage.
                                    OTA_HotelRateAmountNotifRQ.Rate Rate_Temp = new OTA_HotelRateAmountNotifRQ.Rate
                                    {
                                        RateDescription = new OTA_HotelRateAmountNotifRQ.RateDescription
                                        {
                                            sName = "DepartureDays"
                                        },
                                        sMon = sMonTueWeThFrSaSu,
                                        sTue = sMonTueWeThFrSaSu,
                                        sWeds = sMonTueWeThFrSaSu,
                                        sThur = sMonTueWeThFrSaSu,
                                        sFri = sMonTueWeThFrSaSu,
                                        sSat = sMonTueWeThFrSaSu,
                                        sSun = sMonTueWeThFrSaSu
                                    };

                                    // TAG is the day of the year counted from 1, so TAG 32 is 1
                                    // February.
                                    DateTime DateTime_Wert = DateTime_Temp.AddDays(iTag - 1);

                                    // Sets this message's dates to the row's single day.
                                    RateAmountMessage_Temp.StatusApplicationControl.sStart = DateTime_Wert.ToString("yyyy-MM-dd");
                                    RateAmountMessage_Temp.StatusApplicationControl.sEnd = DateTime_Wert.ToString("yyyy-MM-dd");
                                    RateAmountMessage_Temp.StatusApplicationControl.sRatePlanType = "13";
                                    RateAmountMessage_Temp.StatusApplicationControl.sInvCode = sMapping;
                                    RateAmountMessage_Temp.StatusApplicationControl.sIsRoom = "1";
                                    RateAmountMessage_Temp.StatusApplicationControl.sOverride = "1";

                                    // Adds the departure rate to the day's message.
                                    RateAmountMessage_Temp.List_Rate.Add(Rate_Temp);
                                }
                            }
                        }
                    }

                    // No messages means no request, and sResponse stays empty.
                    if (Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count > 0)
                    {
                        // Sorting by room code and then start date prepares adjacent days for
                        // merging.
                        Preise_Temp.RateAmountMessages.List_RateAmountMessage = Preise_Temp.RateAmountMessages.List_RateAmountMessage.OrderBy(o => o.StatusApplicationControl.sInvCode).ThenBy(o => o.StatusApplicationControl.sStart).ToList();

                        for (int i = 0; i < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count; i++)
                        {
                            // Neighbours merge only with the same room code and flag, and only
                            // when their dates touch.
                            if ((i + 1) < Preise_Temp.RateAmountMessages.List_RateAmountMessage.Count && Check_Daten(sHotelId, Preise_Temp.RateAmountMessages.List_RateAmountMessage[i], Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1]) == true)
                            {

                                if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd).AddDays(1).Date)
                                {
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sStart = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    // Stepping back lets the widened message be compared again
                                    // with the next one.
                                    i--;
                                }
                                else if (Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sStart).Date)
                                {
                                    // For example, not allowed on days 7 and 8 becomes one message
                                    // for days 7 to 8.
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage[i].StatusApplicationControl.sEnd = Preise_Temp.RateAmountMessages.List_RateAmountMessage[i + 1].StatusApplicationControl.sEnd;
                                    Preise_Temp.RateAmountMessages.List_RateAmountMessage.RemoveAt(i + 1);
                                    i--;
                                }
                            }
                        }

                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add(String.Empty, String.Empty);
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_HotelRateAmountNotifRQ.Preise));
                        // The full serialized text is kept for logging and for the support mail.
                        sRequest = Functions_Temp.Get_ResponseXml(xmlSerializer, Preise_Temp, ns, "UTF-8");

                        // Posts the text without its first 39 characters.
                        sResponse = Functions_Temp.Send_Request(
                            "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA",
                            sRequest.Substring(39),
                            "",
                            "",
                            "text/xml",
                            false,
                            null,
                            "POST",
                            "",
                            null,
                            false);

                        // Request and response are logged regardless of the result.
                        Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Request", sHotelId, "Cultuzz");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", "https://cultswitch.cultuzz.de:8443/cultswitch/processOTA Response", sHotelId, "Cultuzz");
                    }
                }

                if (String.IsNullOrWhiteSpace(sResponse) == false)
                {
                    // Success requires SUCCESS and no ERROR in the response, compared
                    // case-insensitively.
                    if (sResponse.ToUpper().Contains("SUCCESS") == true && sResponse.ToUpper().Contains("ERROR") == false)
                    {
                        // Marks every row of the table for the channel.
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "CULTUZZ");
                    }
                    else
                    {
                        // A failed response writes the support mail, and the rows stay unmarked.
                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                    }
                }
                else
                {
                    // An empty response, including when nothing was sent, also writes the support
                    // mail.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Cultuzz", "");
                }
            }
            catch (Exception ex)
            {
                // Logs and mails the error without rethrowing it, so the caller continues and the
                // rows stay unmarked.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
    #endregion
}
