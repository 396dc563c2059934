/*
 * Builds OTA_HotelRateAmountNotifRQ price messages for one hotel and posts them to a receiving
 * system in two ways. A full push walks stored prices from today to the end of the year after next
 * and merges runs of equal daily prices into date ranges. A change push turns each row of a change
 * table into single-day entries. Both require Check_HotelId and an interface setting with bPreise,
 * add the configured surcharge to adult prices only, and log request and response. Errors are
 * caught, logged and mailed rather than rethrown; only the change push inspects the reply.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using static IxneDex.BusinessLayer.Connect.IxneDex.v1.OTA_HotelRateAmountNotifRQ;

namespace IxneDex.BusinessLayer.Connect.IxneDex.v1
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Holds no fields; each call creates its own helper objects, so nothing carries over between
    /// sends.
    /// </summary>
    public class OTA_HotelRateAmountNotifRQFunctions
    {
        #region Preise
        /// <summary>
        /// Sends the complete price picture for three calendar years: the current year from today,
        /// and the next two from 1 January. sBenutzername and sPasswort go to Send_Request as given
        /// and are empty by default.
        /// </summary>
        public void Send_PreiseKomplett(string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            Functions Functions_Temp = new Functions();
            try
            {
                KategorieFunctions Kategorie_Funktions = new KategorieFunctions();
                KinderpreisstufenFunctions Kinderpreisstufen_Funktions = new KinderpreisstufenFunctions();

                PreiseFunctions Preise_Funktions = new PreiseFunctions();
                DefaultInterfaceFunctions DefaultInterface_Funktions = new DefaultInterfaceFunctions();

                // Both lists are loaded before the hotel check. Categories drive the outer loop
                // and child price levels the inner child loop, so an empty list just yields no
                // entries of that kind.
                List<Kategorie> List_Kategorie = Kategorie_Funktions.Get_Kategorieliste(sHotelId);
                List<Kinderpreisstufen> List_Kinderpreisstufen = Kinderpreisstufen_Funktions.Get_Kinderpreisstufenliste(sHotelId);

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    // Settings are looked up per hotel, the "Connect" area and the target system.
                    // A missing record, or bPreise false, ends the call without sending anything.
                    DefaultInterface DefaultInterface_Temp = DefaultInterface_Funktions.Get_Settings(sHotelId, "Connect", sSystem);
                    if (DefaultInterface_Temp != null && DefaultInterface_Temp.bPreise)
                    {
                        // The timestamp is UTC in round-trip "o" format. This single request
                        // object collects the messages of all years and is sent once at the end.
                        PreiseRQ Tag_Temp = new PreiseRQ()
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = "Production",
                            Version = "1.0"
                        };
                        // HotelCode is the hotel's id in the receiving system, taken from the
                        // settings rather than from sHotelId.
                        Tag_Temp.RateAmountMessages.HotelCode = DefaultInterface_Temp.sHotelIdSystem;

                        // With current year Y the loop runs Y, Y+1 and Y+2. The current year
                        // starts today, so earlier days of that year are not sent.
                        for (int ZeitraumIndex = DateTime.Now.Year; ZeitraumIndex <= DateTime.Now.AddYears(2).Year; ZeitraumIndex++)
                        {
                            DateTime dStart = DateTime.Now;
                            if (ZeitraumIndex != DateTime.Now.Year)
                                dStart = new DateTime(ZeitraumIndex, 1, 1);

                            // Prices are fetched per year. A category with no entry in that year's
                            // list is skipped for that year.
                            Preisliste Preisliste_Temp = Preise_Funktions.Get_Preiseliste(sHotelId, "Connect", ZeitraumIndex);

                            for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                            {
                                Admin.Preise.Preise Preis_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);
                                if (Preis_Temp != null)
                                {
                                    if (Preis_Temp.L_P != null)
                                    {
                                        // Each occupancy from iMin to iMax gets its own series of
                                        // messages, with NumberOfGuests set to that count.
                                        for (int iPersonen = List_Kategorie[iKategorie].iMin; iPersonen <= List_Kategorie[iKategorie].iMax; iPersonen++)
                                        {
                                            Person Person_Belegung_Temp = null;
                                            // Per-person pricing keeps one price table per
                                            // occupancy, matched on iAnz. Any other pricing kind
                                            // keeps a single table marked iAnz == -1, so every
                                            // occupancy is sent the same amounts.
                                            if (Preis_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                            {
                                                Person_Belegung_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == iPersonen);
                                            }
                                            else
                                            {
                                                Person_Belegung_Temp = Preis_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);
                                            }

                                            if (Person_Belegung_Temp != null)
                                            {
                                                if (Person_Belegung_Temp.L_PD != null)
                                                {
                                                    // These two hold the start day and the raw price of
                                                    // the run currently being merged.
                                                    DateTime dStatusBereichStart = dStart;
                                                    double dStatusPreis = 0.0;

                                                    // Walks each day up to 31 December and merges
                                                    // consecutive days of equal price into one message.
                                                    // Example from 1 January: prices 100, 100, then 120
                                                    // to year end. Day 1 seeds the run price 100, and
                                                    // day 2 matches and is skipped. Day 3 differs, so
                                                    // 1–2 January is emitted at 100 and a 120 run starts
                                                    // on day 3. On 31 December, 3 January–31 December is
                                                    // emitted at 120.
                                                    for (DateTime DateTime_Temp = dStart.Date; DateTime_Temp.Date <= new DateTime(ZeitraumIndex, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                    {
                                                        // Days without a stored price are passed over and do
                                                        // not end the current run.
                                                        PreisDatum PreisDatum_Temp = Person_Belegung_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                        if (PreisDatum_Temp != null)
                                                        {
                                                            // The first day seeds the run price, so it matches
                                                            // itself and is skipped unless it is also 31
                                                            // December.
                                                            if (DateTime_Temp.Date == dStart.Date)
                                                            {
                                                                dStatusPreis = PreisDatum_Temp.dPreis;
                                                            }
                                                            // 31 December always falls through, so the last open
                                                            // run is emitted and no range reaches into the next
                                                            // year's pass.
                                                            if (dStatusPreis == PreisDatum_Temp.dPreis && DateTime_Temp.Date != new DateTime(ZeitraumIndex, 12, 31).Date)
                                                                continue;

                                                            // The surcharge applies only when both it and the
                                                            // price are positive, so zero prices stay zero.
                                                            // Betrag adds a fixed amount; otherwise it is a
                                                            // percentage, so 100 with dAufpreis 10 becomes 100 +
                                                            // (100/100) × 10 = 110.
                                                            if (DefaultInterface_Temp.dAufpreis > 0.0 && dStatusPreis > 0.0)
                                                            {
                                                                if (DefaultInterface_Temp.enumPreisart == EnumPreisart.Betrag)
                                                                {
                                                                    dStatusPreis = dStatusPreis + DefaultInterface_Temp.dAufpreis;
                                                                }
                                                                else
                                                                {
                                                                    dStatusPreis = dStatusPreis + ((dStatusPreis / 100) * DefaultInterface_Temp.dAufpreis);
                                                                }
                                                            }

                                                            // End is normally the day before the current day,
                                                            // because the current day opens the next run.
                                                            RateAmountMessage Datum_Temp = new RateAmountMessage();
                                                            Datum_Temp.StatusApplicationControl = new StatusApplicationControl()
                                                            {
                                                                Start = Functions_Temp.Get_XmlDatum(dStatusBereichStart),
                                                                InvTypeCode = List_Kategorie[iKategorie].sMapping,
                                                                End = Functions_Temp.Get_XmlDatum(PreisDatum_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0)).Date)
                                                            };
                                                            Rate Rate_Temp = new Rate();
                                                            // AgeQualifyingCode 10 marks adult occupancy
                                                            // entries. Child entries in this file use 8 with an
                                                            // age band instead.
                                                            BaseByGuestAmt BaseByGuestAmt_Personen = new BaseByGuestAmt()
                                                            {
                                                                NumberOfGuests = iPersonen,
                                                                AmountAfterTax = dStatusPreis,
                                                                AgeQualifyingCode = 10
                                                            };

                                                            // On the year's last day the run is closed including
                                                            // that day, not the day before.
                                                            if (DateTime_Temp.Date == new DateTime(ZeitraumIndex, 12, 31).Date)
                                                            {
                                                                Datum_Temp.StatusApplicationControl.End = Functions_Temp.Get_XmlDatum(PreisDatum_Temp.Datum.Date);
                                                            }

                                                            Rate_Temp.BaseByGuestAmts.Add(BaseByGuestAmt_Personen);
                                                            Datum_Temp.Rates.Add(Rate_Temp);
                                                            Tag_Temp.RateAmountMessages.RateAmountMessage.Add(Datum_Temp);

                                                            dStatusBereichStart = DateTime_Temp;
                                                            // Resetting to the raw price keeps later comparisons
                                                            // free of the surcharge, which was added only to the
                                                            // amount just sent.
                                                            dStatusPreis = PreisDatum_Temp.dPreis;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Child prices are sent per category for each hotel child
                                    // price level found in L_Kps. They use the same run merging
                                    // but no surcharge.
                                    if (Preis_Temp.L_Kps != null)
                                    {
                                        for (int iKinderpreisstufe = 0; iKinderpreisstufe < List_Kinderpreisstufen.Count; iKinderpreisstufe++)
                                        {
                                            // Levels are matched by KId against the hotel's list,
                                            // whose iVon and iBis supply MinAge and MaxAge.
                                            Kinderpreisstufe Kinderpreisstufe_Temp = Preis_Temp.L_Kps.FirstOrDefault(o => o.KId == List_Kinderpreisstufen[iKinderpreisstufe].Id);
                                            if (Kinderpreisstufe_Temp != null)
                                            {
                                                if (Kinderpreisstufe_Temp.L_PD != null)
                                                {
                                                    DateTime dStatusBereichStart = dStart;
                                                    double dStatusPreis = 0.0;

                                                    for (DateTime DateTime_Temp = dStart.Date; DateTime_Temp.Date <= new DateTime(ZeitraumIndex, 12, 31).Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                                    {
                                                        PreisDatum PreisDatum_Temp = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                        if (PreisDatum_Temp != null)
                                                        {
                                                            if (DateTime_Temp.Date == dStart.Date)
                                                            {
                                                                dStatusPreis = PreisDatum_Temp.dPreis;
                                                            }
                                                            if (dStatusPreis == PreisDatum_Temp.dPreis && DateTime_Temp.Date != new DateTime(ZeitraumIndex, 12, 31).Date)
                                                                continue;

                                                            // InvTypeCode comes from the enclosing category,
                                                            // tying the child price to that room type.
                                                            RateAmountMessage Datum_Temp = new RateAmountMessage()
                                                            {
                                                                StatusApplicationControl = new StatusApplicationControl()
                                                                {
                                                                    Start = Functions_Temp.Get_XmlDatum(dStatusBereichStart),
                                                                    InvTypeCode = List_Kategorie[iKategorie].sMapping,
                                                                    End = Functions_Temp.Get_XmlDatum(PreisDatum_Temp.Datum.Subtract(new TimeSpan(1, 0, 0, 0)).Date)
                                                                }
                                                            };
                                                            Rate Rate_Temp = new Rate();
                                                            // NumberOfGuests is not set here, so it is written
                                                            // as 0 beside the age band.
                                                            BaseByGuestAmt BaseByGuestAmt_Personen = new BaseByGuestAmt()
                                                            {
                                                                AmountAfterTax = dStatusPreis,
                                                                AgeQualifyingCode = 8,
                                                                MinAge = List_Kinderpreisstufen[iKinderpreisstufe].iVon,
                                                                MaxAge = List_Kinderpreisstufen[iKinderpreisstufe].iBis
                                                            };

                                                            if (DateTime_Temp.Date == new DateTime(ZeitraumIndex, 12, 31).Date)
                                                            {
                                                                Datum_Temp.StatusApplicationControl.End = Functions_Temp.Get_XmlDatum(PreisDatum_Temp.Datum.Date);
                                                            }

                                                            Rate_Temp.BaseByGuestAmts.Add(BaseByGuestAmt_Personen);
                                                            Datum_Temp.Rates.Add(Rate_Temp);
                                                            Tag_Temp.RateAmountMessages.RateAmountMessage.Add(Datum_Temp);

                                                            dStatusBereichStart = DateTime_Temp;
                                                            dStatusPreis = PreisDatum_Temp.dPreis;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Nothing is sent if no message was built, for example when no category
                        // had prices.
                        if (Tag_Temp.RateAmountMessages.RateAmountMessage.Count > 0)
                        {
                            XmlSerializer Temp_XmlSerializer = new XmlSerializer(typeof(PreiseRQ));
                            string sRequestXml = Functions_Temp.Get_ResponseXml(Temp_XmlSerializer, Tag_Temp, null, "UTF-8");
                            // The reply is only logged here; unlike in Send_PreiseAenderung,
                            // nothing depends on its content.
                            string sResponse = Functions_Temp.Send_Request(sLink, sRequestXml, sBenutzername, sPasswort);

                            // Logging follows the send, so if Send_Request throws, only the error
                            // log and mail record the attempt.
                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_HotelRateAmountNotifRQ", sLink + " Request", sHotelId, sSystem);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", sLink + " Response", sHotelId, sSystem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and mailed with its stack trace and then swallowed, so
                // callers get no sign of failure.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        /// <summary>
        /// Sends only changed prices, one day per entry, from rows with columns KATEGORIE_ID, TAG,
        /// JAHR, WERT_NEU, PERSONENANZAHL and KINDERPREISSTUFE_ID. Each row is an adult price for
        /// one occupancy, a price shared by all occupancies, or a child price level. The table is
        /// handed to Update_AenderungenSchnittstelle only when the reply is accepted.
        /// </summary>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId, string sSystem, string sLink, string sBenutzername = "", string sPasswort = "")
        {
            Functions Functions_Temp = new Functions();
            try
            {
                KategorieFunctions Kategorie_Funktions = new KategorieFunctions();
                KinderpreisstufenFunctions Kinderpreisstufen_Funktions = new KinderpreisstufenFunctions();

                DefaultInterfaceFunctions DefaultInterface_Funktions = new DefaultInterfaceFunctions();

                List<Kategorie> List_Kategorie = Kategorie_Funktions.Get_Kategorieliste(sHotelId);
                List<Kinderpreisstufen> List_Kinderpreisstufen = Kinderpreisstufen_Funktions.Get_Kinderpreisstufenliste(sHotelId);

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    DefaultInterface DefaultInterface_Temp = DefaultInterface_Funktions.Get_Settings(sHotelId, "Connect", sSystem);
                    if (DefaultInterface_Temp != null && DefaultInterface_Temp.bPreise)
                    {
                        PreiseRQ Tag_Temp = new PreiseRQ()
                        {
                            TimeStamp = DateTime.UtcNow.ToString("o"),
                            Target = "Production",
                            Version = "1.0"
                        };
                        Tag_Temp.RateAmountMessages.HotelCode = DefaultInterface_Temp.sHotelIdSystem;

                        // Rows are handled in table order. Each yields zero, one or several
                        // messages, and rows are never merged with each other.
                        for (int i = 0; i < DataTable_Temp.Rows.Count; i++)
                        {
                            // Rows whose category is not in the hotel's list are skipped entirely.
                            Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                                // TAG is the day of the year within JAHR, counted from 1. TAG 1
                                // gives 1 January and TAG 32 gives 1 February.
                                DateTime dTag = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);

                                // WERT_NEU is read as a string and parsed by Get_Decimal before
                                // conversion to double.
                                double dStatusPreis = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString()));

                                int iPersonen = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                                Guid KinderpreisstufeId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KINDERPREISSTUFE_ID"], "GUID");

                                // PERSONENANZAHL chooses the case. A positive count is one
                                // occupancy, and -1 is a price shared by all occupancies. Any
                                // other value is treated as a child price level if
                                // KINDERPREISSTUFE_ID is set; otherwise the row produces nothing.
                                if (iPersonen > 0)
                                {
                                    if (DefaultInterface_Temp.dAufpreis > 0.0 && dStatusPreis > 0.0)
                                    {
                                        if (DefaultInterface_Temp.enumPreisart == EnumPreisart.Betrag)
                                        {
                                            dStatusPreis = dStatusPreis + DefaultInterface_Temp.dAufpreis;
                                        }
                                        else
                                        {
                                            dStatusPreis = dStatusPreis + ((dStatusPreis / 100) * DefaultInterface_Temp.dAufpreis);
                                        }
                                    }

                                    // Start and End are both the changed day, so each message
                                    // covers exactly one date.
                                    RateAmountMessage Datum_Temp = new RateAmountMessage()
                                    {
                                        StatusApplicationControl = new StatusApplicationControl()
                                        {
                                            Start = Functions_Temp.Get_XmlDatum(dTag),
                                            InvTypeCode = Kategorie_Temp.sMapping,
                                            End = Functions_Temp.Get_XmlDatum(dTag)
                                        }
                                    };
                                    Rate Rate_Temp = new Rate();
                                    BaseByGuestAmt BaseByGuestAmt_Personen = new BaseByGuestAmt()
                                    {
                                        NumberOfGuests = iPersonen,
                                        AmountAfterTax = dStatusPreis,
                                        AgeQualifyingCode = 10
                                    };

                                    Rate_Temp.BaseByGuestAmts.Add(BaseByGuestAmt_Personen);
                                    Datum_Temp.Rates.Add(Rate_Temp);
                                    Tag_Temp.RateAmountMessages.RateAmountMessage.Add(Datum_Temp);
                                }
                                else if (iPersonen == -1)
                                {
                                    // The surcharge is added once before the loop, so every
                                    // occupancy gets the same marked-up amount.
                                    if (DefaultInterface_Temp.dAufpreis > 0.0 && dStatusPreis > 0.0)
                                    {
                                        if (DefaultInterface_Temp.enumPreisart == EnumPreisart.Betrag)
                                        {
                                            dStatusPreis = dStatusPreis + DefaultInterface_Temp.dAufpreis;
                                        }
                                        else
                                        {
                                            dStatusPreis = dStatusPreis + ((dStatusPreis / 100) * DefaultInterface_Temp.dAufpreis);
                                        }
                                    }

                                    // Example: with iMin 1 and iMax 3, one row yields three
                                    // messages, for 1, 2 and 3 guests.
                                    for (int iPersonenAlle = Kategorie_Temp.iMin; iPersonenAlle <= Kategorie_Temp.iMax; iPersonenAlle++)
                                    {
                                        RateAmountMessage Datum_Temp = new RateAmountMessage()
                                        {
                                            StatusApplicationControl = new StatusApplicationControl()
                                            {
                                                Start = Functions_Temp.Get_XmlDatum(dTag),
                                                InvTypeCode = Kategorie_Temp.sMapping,
                                                End = Functions_Temp.Get_XmlDatum(dTag)
                                            }
                                        };
                                        Rate Rate_Temp = new Rate();
                                        BaseByGuestAmt BaseByGuestAmt_Personen = new BaseByGuestAmt()
                                        {
                                            NumberOfGuests = iPersonenAlle,
                                            AmountAfterTax = dStatusPreis,
                                            AgeQualifyingCode = 10
                                        };

                                        Rate_Temp.BaseByGuestAmts.Add(BaseByGuestAmt_Personen);
                                        Datum_Temp.Rates.Add(Rate_Temp);
                                        Tag_Temp.RateAmountMessages.RateAmountMessage.Add(Datum_Temp);
                                    }
                                }
                                else if (KinderpreisstufeId != Guid.Empty)
                                {
                                    // An id that is not in the hotel's list yields no message.
                                    // Child prices get no surcharge.
                                    Kinderpreisstufen Kinderpreisstufe_Temp = List_Kinderpreisstufen.FirstOrDefault(o => o.Id == KinderpreisstufeId);
                                    if (Kinderpreisstufe_Temp != null)
                                    {
                                        RateAmountMessage Datum_Temp = new RateAmountMessage()
                                        {
                                            StatusApplicationControl = new StatusApplicationControl()
                                            {
                                                Start = Functions_Temp.Get_XmlDatum(dTag),
                                                InvTypeCode = Kategorie_Temp.sMapping,
                                                End = Functions_Temp.Get_XmlDatum(dTag)
                                            }
                                        };
                                        Rate Rate_Temp = new Rate();
                                        BaseByGuestAmt BaseByGuestAmt_Personen = new BaseByGuestAmt()
                                        {
                                            AmountAfterTax = dStatusPreis,
                                            AgeQualifyingCode = 8,
                                            MinAge = Kinderpreisstufe_Temp.iVon,
                                            MaxAge = Kinderpreisstufe_Temp.iBis
                                        };

                                        Rate_Temp.BaseByGuestAmts.Add(BaseByGuestAmt_Personen);
                                        Datum_Temp.Rates.Add(Rate_Temp);
                                        Tag_Temp.RateAmountMessages.RateAmountMessage.Add(Datum_Temp);
                                    }
                                }
                            }
                        }

                        // If no row produced a message, nothing is sent and
                        // Update_AenderungenSchnittstelle is not called, so those rows stay
                        // unmarked.
                        if (Tag_Temp.RateAmountMessages.RateAmountMessage.Count > 0)
                        {
                            XmlSerializer Temp_XmlSerializer = new XmlSerializer(typeof(PreiseRQ));
                            string sRequestXml = Functions_Temp.Get_ResponseXml(Temp_XmlSerializer, Tag_Temp, null, "UTF-8");
                            string sResponse = Functions_Temp.Send_Request(sLink, sRequestXml, sBenutzername, sPasswort);

                            Functions_Temp.Write_ProtokollWebservice("Connect", sRequestXml, "OTA_HotelRateAmountNotifRQ", sLink + " Request", sHotelId, sSystem);
                            Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRateAmountNotifRQ", sLink + " Response", sHotelId, sSystem);

                            // Any response that is empty, or contains SUCCESS and lacks ERROR, counts
                            // as accepted. Only then are the rows marked as transmitted for this
                            // system. The system key is trimmed and upper-cased.
                            if (sResponse == "" || (sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("ERROR")))
                            {
                                Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, sSystem.Trim().ToUpper());
                            }
                            else
                            {
                                // A rejected reply leaves the rows unmarked and passes the request
                                // and response to the support mail.
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequestXml, sResponse, sSystem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in the full send, failures are logged and mailed. An exception raised before
                // the update leaves the rows unmarked.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
}
