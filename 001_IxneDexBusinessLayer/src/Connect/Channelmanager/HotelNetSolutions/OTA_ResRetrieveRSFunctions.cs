/*
 * Reads an OTA reservation-retrieval XML message and turns each reservation in it into an
 * IBE.V5.IBE booking for a hotel that is mapped and active. Depending on the reservation's
 * ResStatus, the booking is inserted, replaces earlier bookings, or the stored bookings are
 * deleted. Functions supplies hotel lookup, value parsing, mapping, statistics, HTTP and logging.
 * HotelNetSolutionsFunctions supplies the per-hotel connection settings, ZusammenfassungFunctions
 * inserts bookings and StornierungFunctions deletes them. Reservations handled without failure are
 * collected into an OTA_HotelResNotifRS acknowledgement, which OTA_HotelResNotifRSFunctions builds
 * and which is then posted to a fixed endpoint and logged. Any exception stops the whole message,
 * is logged and emailed, and is rethrown.
 */
using System;
using Functions = IxneDex.BusinessLayer.Functions;
using Reflection = System.Reflection;
using StringReader = System.IO.StringReader;
using XmlSerializer = System.Xml.Serialization.XmlSerializer;
using OTA_ResRetrieveRS = IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions.OTA_ResRetrieveRS;
using OTA_HotelResNotifRS = IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions.OTA_HotelResNotifRS;
using StornierungFunctions = IxneDex.BusinessLayer.IBE.V5.StornierungFunctions;
using ZusammenfassungFunctions = IxneDex.BusinessLayer.IBE.V5.ZusammenfassungFunctions;
using HotelNetSolutionsFunctions = IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutionsFunctions;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.HotelNetSolutions
{
    /// <summary>
    /// Holds no fields. Every collaborator is created inside the single call, so instances can be
    /// reused freely.
    /// </summary>
    public class OTA_ResRetrieveRSFunctions
    {
        public OTA_ResRetrieveRSFunctions()
        {

        }

        /// <summary>
        /// The incoming sHotelId matters only if the failure comes before the first reservation,
        /// such as malformed XML, because the catch block then logs it. Each reservation clears the
        /// value and resolves its own id from the hotel code in its room stays.
        /// </summary>
        public void Save_Reservierungen(string sHotelId, string sXml)
        {
            // Created outside the try block so the catch block can use it for error logging and
            // email.
            var oFunctions = new Functions();
            try
            {
                // Null, empty or whitespace-only input returns at once, with no parsing, no reply
                // and no log entry.
                if (!string.IsNullOrWhiteSpace(sXml))
                {
                    var oHotelNetSolutionsFunctions = new HotelNetSolutionsFunctions();
                    var oStornierungFunctions = new StornierungFunctions();
                    var oZusammenfassungFunctions = new ZusammenfassungFunctions();
                    var oHotelResNotifRSFunctions = new OTA_HotelResNotifRSFunctions();

                    // The default namespace argument makes the serializer match elements in the
                    // OTA namespace. Malformed XML or a different root element makes Deserialize
                    // throw InvalidOperationException, which ends up in the catch block.
                    XmlSerializer cXmlSerializer = new XmlSerializer(typeof(OTA_ResRetrieveRS.BuchungenRS), "http://www.opentravel.org/OTA/2003/05");
                    OTA_ResRetrieveRS.BuchungenRS oBuchungen = (OTA_ResRetrieveRS.BuchungenRS)cXmlSerializer.Deserialize(new StringReader(sXml));

                    // Collects one acknowledgement entry per reservation that passes the hotel
                    // checks and reports no failure. If it stays empty, no reply is sent at all.
                    OTA_HotelResNotifRS.AntwortReservierungen oAntwortReservierungen = new OTA_HotelResNotifRS.AntwortReservierungen();
                    if (oBuchungen != null && oBuchungen.List_HotelReservation != null)
                    {
                        for (int i = 0; i < oBuchungen.List_HotelReservation.Count; i++)
                        {
                            // These values are reset for every reservation so that nothing carries
                            // over from the previous one. bSuccess starts as true, so a
                            // reservation is acknowledged unless an insert or delete below reports
                            // failure.
                            var sHotelCode = "";
                            sHotelId = "";
                            var bSuccess = true;
                            var oHotelReservierung = new OTA_HotelResNotifRS.HotelReservation();

                            if (oBuchungen.List_HotelReservation[i].List_RoomStay != null)
                            {
                                for (int j = 0; j < oBuchungen.List_HotelReservation[i].List_RoomStay.Count; j++)
                                {
                                    // The hotel comes from the room stays' hotel codes. If several
                                    // stays carry a code, the last one wins. A stay without a code
                                    // leaves any earlier result in place.
                                    if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].AllgemeineInfo != null && oBuchungen.List_HotelReservation[i].List_RoomStay[j].AllgemeineInfo.sHotelCode != null)
                                    {
                                        sHotelCode = oBuchungen.List_HotelReservation[i].List_RoomStay[j].AllgemeineInfo.sHotelCode;
                                        sHotelId = oFunctions.Get_HotelIdIxneDex(sHotelCode, "HotelNetSolutions", false);
                                    }
                                }
                            }

                            // When no stay carried a hotel code, sHotelId is still empty here.
                            // Whenever Check_HotelId rejects the id, the reservation is skipped
                            // and is not acknowledged.
                            if (oFunctions.Check_HotelId(sHotelId))
                            {
                                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelNetSolutions oHotelNetSolutions = oHotelNetSolutionsFunctions.Get_HotelNetSolutions(sHotelId, "Connect");
                                // Reservations are imported only when the connection is active and
                                // reservation import is switched on. Otherwise the reservation is
                                // skipped silently and is not acknowledged.
                                if (oHotelNetSolutions.bAktiv && oHotelNetSolutions.bReservierungen)
                                {
                                    // The message does not fill salutation or country, so both the
                                    // orderer and the invoice get no salutation and Deutschland as
                                    // country. sQuelle is a default that a type-40 reservation id
                                    // with a SourceContext replaces below.
                                    var oBuchung = new IBE.V5.IBE
                                    {
                                        sHotelId = sHotelId,
                                        sQuelle = "HotelNetSolutions",
                                        enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe,
                                        enumRechnungAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe,
                                        enumBestellerLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
                                        enumRechnungLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
                                        List_BuchbareZimmer = new System.Collections.Generic.List<IBE.V5.BuchbareZimmer>()
                                    };

                                    DateTime? dAnreise = DateTime.MinValue;
                                    DateTime? dAbreise = DateTime.MinValue;
                                    var dGesamtpreis = 0.0d;
                                    var sCurrencyCode = "";
                                    var sKommentar = "";
                                    var sResId = "";
                                    // A missing ResStatus leaves this empty, so none of the status
                                    // branches further down matches.
                                    var sResStatus = "";

                                    if (oBuchungen.List_HotelReservation[i].sResStatus != null)
                                    {
                                        sResStatus = oBuchungen.List_HotelReservation[i].sResStatus;
                                    }

                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo != null)
                                    {
                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee != null && oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted != null)
                                        {
                                            for (int j = 0; j < oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted.Count; j++)
                                            {
                                                // Every accepted guarantee that has a payment card
                                                // copies its non-null fields. With several cards, a
                                                // later card overwrites only the fields it carries,
                                                // so the booking can end up with fields from
                                                // different cards.
                                                if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard != null)
                                                {
                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardNumber != null)
                                                    {
                                                        oBuchung.sTokenKK = oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardNumber;
                                                    }

                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sSeriesCode != null)
                                                    {
                                                        oBuchung.sTokenKKCvv = oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sSeriesCode;
                                                    }

                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardHolderName != null)
                                                    {
                                                        oBuchung.sKKInhaber = oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardHolderName;
                                                    }

                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sExpireDate != null)
                                                    {
                                                        oBuchung.sKKGueltigBis = oBuchungen.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sExpireDate;
                                                    }
                                                }
                                            }
                                        }

                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_Comment != null)
                                        {
                                            for (int j = 0; j < oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_Comment.Count; j++)
                                            {
                                                if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_Comment[j].sText != null)
                                                {
                                                    // Comments and then special requests are appended in
                                                    // message order, each followed by ", ". For example,
                                                    // "Late arrival" and "Quiet room" give "Late
                                                    // arrival, Quiet room, ".
                                                    sKommentar = sKommentar + oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_Comment[j].sText + ", ";
                                                }
                                            }
                                        }

                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest != null)
                                        {
                                            for (int j = 0; j < oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest.Count; j++)
                                            {
                                                if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest[j].sText != null)
                                                {
                                                    sKommentar = sKommentar + oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest[j].sText + ", ";
                                                }
                                            }
                                        }

                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID != null)
                                        {
                                            for (int j = 0; j < oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID.Count; j++)
                                            {
                                                // Only id entries of type "40" supply the external
                                                // reservation number and the source. The last such
                                                // entry with a value wins. sResId then keys every
                                                // lookup, insert and delete below. If no such entry
                                                // exists, sResId stays empty.
                                                if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Type != null && oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Type == "40")
                                                {
                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value != null)
                                                    {
                                                        oBuchung.sFremdsystemReservierungNr = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value;
                                                        sResId = oBuchung.sFremdsystemReservierungNr;
                                                    }

                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_SourceContext != null)
                                                    {
                                                        oBuchung.sQuelle = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_SourceContext;
                                                    }
                                                }
                                            }
                                        }

                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo != null)
                                        {
                                            for (int j = 0; j < oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo.Count; j++)
                                            {
                                                // Profile fields are copied only when non-null, so
                                                // with several profiles a later one overrides an
                                                // earlier one field by field.
                                                if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile != null && oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer != null)
                                                {
                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName != null)
                                                    {
                                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sGivenName != null)
                                                        {
                                                            oBuchung.sBestellerVorname = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sGivenName;
                                                        }

                                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sSurname != null)
                                                        {
                                                            oBuchung.sBestellerNachname = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sSurname;
                                                        }
                                                    }

                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address != null)
                                                    {
                                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sAddressLine != null)
                                                        {
                                                            oBuchung.sBestellerStrasse = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sAddressLine;
                                                        }

                                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCityName != null)
                                                        {
                                                            oBuchung.sBestellerOrt = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCityName;
                                                        }

                                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sPostalCode != null)
                                                        {
                                                            oBuchung.sBestellerPlz = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sPostalCode;
                                                        }
                                                    }

                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Telephone != null)
                                                    {
                                                        if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Telephone.sPhoneNumber != null)
                                                        {
                                                            oBuchung.sBestellerTelefon = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Telephone.sPhoneNumber;
                                                        }
                                                    }

                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.sEmail != null)
                                                    {
                                                        oBuchung.sBestellerEmail = oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.sEmail;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (oBuchungen.List_HotelReservation[i].List_RoomStay != null)
                                    {
                                        // Each RoomStay becomes one BuchbareZimmer, holding one
                                        // Zimmer, which holds one RatenArrangement, which holds
                                        // one Raten. These four objects are chained together at
                                        // the end of the iteration.
                                        for (int j = 0; j < oBuchungen.List_HotelReservation[i].List_RoomStay.Count; j++)
                                        {
                                            var oBuchbaresZimmer = new IBE.V5.BuchbareZimmer
                                            {
                                                bAktiv = true,
                                                List_Zimmer = new System.Collections.Generic.List<IBE.V5.Zimmer>()
                                            };

                                            var oBuchbaresZimmerZimmer = new IBE.V5.Zimmer
                                            {
                                                bAktiv = true,
                                                List_RatenArrangement = new System.Collections.Generic.List<IBE.V5.RatenArrangement>()
                                            };

                                            var oBuchbaresZimmerZimmerRatenArrangement = new IBE.V5.RatenArrangement
                                            {
                                                bAktiv = true,
                                                List_Raten = new System.Collections.Generic.List<IBE.V5.Raten>()
                                            };

                                            var oBuchbaresZimmerZimmerRatenArrangementRaten = new IBE.V5.Raten
                                            {
                                                bAktiv = true,
                                                List_Preise = new System.Collections.Generic.List<IBE.V5.Preis>()
                                            };

                                            // The booking date comes from the first id entry that
                                            // carries a ResID_Date, whatever its type. The break
                                            // stops the search at that entry. The same value is
                                            // set again for every room stay.
                                            if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID != null)
                                            {
                                                for (int k = 0; k < oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID.Count; k++)
                                                {
                                                    if (oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[k].sResID_Date != null)
                                                    {
                                                        oBuchbaresZimmer.DateTime_Buchungsdatum = oFunctions.Get_Datetime(oBuchungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[k].sResID_Date);
                                                        break;
                                                    }
                                                }
                                            }

                                            if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType != null)
                                            {
                                                for (int k = 0; k < oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType.Count; k++)
                                                {
                                                    if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType[k].sRoomTypeCode != null)
                                                    {
                                                        var sRoomCode = oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType[k].sRoomTypeCode;

                                                        // The room type code is mapped to a category id
                                                        // through the settings mapping for this hotel and
                                                        // connection Id. If a stay lists several room types,
                                                        // the last one with a code wins.
                                                        oBuchbaresZimmerZimmer.Id = oFunctions.Get_EinstellungIdZumMapping(sHotelId, sRoomCode, "HOTELNETSOLUTIONS", "KATEGORIE_ID", oHotelNetSolutions.Id.ToString(), "");
                                                    }
                                                }
                                            }

                                            if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate != null)
                                            {
                                                for (int k = 0; k < oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate.Count; k++)
                                                {
                                                    // A Preis is created only for a RoomRate that has an
                                                    // EffectiveDate. Rates without a date are skipped
                                                    // together with their amounts.
                                                    if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].sEffectiveDate != null)
                                                    {
                                                        var oPreis = new IBE.V5.Preis
                                                        {
                                                            Datum = oFunctions.Get_Datetime(oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].sEffectiveDate)
                                                        };

                                                        if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate != null)
                                                        {
                                                            for (int l = 0; l < oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate.Count; l++)
                                                            {
                                                                if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total != null)
                                                                {
                                                                    var iNachkommastellen = 0;

                                                                    if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sDecimalPlaces != null)
                                                                    {
                                                                        iNachkommastellen = oFunctions.Get_Integer(oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sDecimalPlaces);
                                                                    }

                                                                    if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sAmountAfterTax != null)
                                                                    {
                                                                        // The amount is an integer-style string scaled by
                                                                        // the decimal places. For example, AmountAfterTax
                                                                        // "12550" with DecimalPlaces "2" gives 12550 / 10^2
                                                                        // = 125.50. A missing DecimalPlaces keeps the factor
                                                                        // at 10^0 = 1. Several Rate totals under one
                                                                        // RoomRate add up into the same day's price.
                                                                        oPreis.dPreisNormal = oPreis.dPreisNormal + ( oFunctions.Get_Double(oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sAmountAfterTax, false) / Math.Pow(10, iNachkommastellen));
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        oBuchbaresZimmerZimmerRatenArrangementRaten.List_Preise.Add(oPreis);
                                                    }
                                                }
                                            }

                                            if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_GuestCount != null)
                                            {
                                                for (int k = 0; k < oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_GuestCount.Count; k++)
                                                {
                                                    // No field of a GuestCount entry other than sCount
                                                    // is read, so every counted guest is added to the
                                                    // adults. For example, counts "2" and "1" give 3.
                                                    oBuchbaresZimmer.iAnzahlErwachsene = oBuchbaresZimmer.iAnzahlErwachsene + oFunctions.Get_Integer(oBuchungen.List_HotelReservation[i].List_RoomStay[j].List_GuestCount[k].sCount);
                                                }
                                            }

                                            if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan != null)
                                            {
                                                if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart != null)
                                                {
                                                    var sAnreise = oBuchungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart;

                                                    // A date string is converted only when Check_Datum
                                                    // accepts it. Otherwise the value from an earlier
                                                    // stay, or DateTime.MinValue, remains. With several
                                                    // stays, the last valid dates win.
                                                    if (oFunctions.Check_Datum(sAnreise))
                                                    {
                                                        dAnreise = Convert.ToDateTime(sAnreise);
                                                    }
                                                }

                                                if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd != null)
                                                {
                                                    var sAbreise = oBuchungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd;

                                                    if (oFunctions.Check_Datum(sAbreise))
                                                    {
                                                        dAbreise = Convert.ToDateTime(sAbreise);
                                                    }
                                                }
                                            }

                                            if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].Total != null)
                                            {
                                                var iNachkommastellen = 0;

                                                if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].Total.sDecimalPlaces != null)
                                                {
                                                    iNachkommastellen = oFunctions.Get_Integer(oBuchungen.List_HotelReservation[i].List_RoomStay[j].Total.sDecimalPlaces);
                                                }

                                                if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax != null)
                                                {
                                                    // The stay totals use the same decimal-place scaling
                                                    // and add up across all stays. The currency code
                                                    // comes from the last stay that supplies one.
                                                    dGesamtpreis = dGesamtpreis + (oFunctions.Get_Double(oBuchungen.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax, false) / Math.Pow(10, iNachkommastellen));
                                                }

                                                if (oBuchungen.List_HotelReservation[i].List_RoomStay[j].Total.sCurrencyCode != null)
                                                {
                                                    sCurrencyCode = oBuchungen.List_HotelReservation[i].List_RoomStay[j].Total.sCurrencyCode;
                                                }
                                            }

                                            // The chain is linked from the innermost object
                                            // outward, and the finished room is appended to the
                                            // booking. A stay with no rates or room types still
                                            // adds an empty-priced room.
                                            oBuchbaresZimmerZimmerRatenArrangement.List_Raten.Add(oBuchbaresZimmerZimmerRatenArrangementRaten);
                                            oBuchbaresZimmerZimmer.List_RatenArrangement.Add(oBuchbaresZimmerZimmerRatenArrangement);
                                            oBuchbaresZimmer.List_Zimmer.Add(oBuchbaresZimmerZimmer);
                                            oBuchung.List_BuchbareZimmer.Add(oBuchbaresZimmer);
                                        }
                                    }

                                    oBuchung.sHotelId = sHotelId;
                                    // Every booking built from this message stores the full XML of
                                    // the whole message, not only the part for its own
                                    // reservation.
                                    oBuchung.sXml = sXml;

                                    // The currency comparison ignores case and surrounding spaces.
                                    // Any other code, including an empty one, maps to Euro.
                                    switch (sCurrencyCode.Trim().ToUpper())
                                    {
                                        case "EUR":
                                            oBuchung.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                            break;
                                        case "GBP":
                                            oBuchung.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund;
                                            break;
                                        case "USD":
                                            oBuchung.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar;
                                            break;
                                        case "CHF":
                                            oBuchung.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken;
                                            break;
                                        default:
                                            oBuchung.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                            break;
                                    }

                                    // Status comparisons ignore case and surrounding spaces. Any
                                    // status other than the three handled here leaves bSuccess
                                    // true, so such a reservation is acknowledged without any
                                    // change to stored bookings.
                                    if (sResStatus.Trim().ToUpper() == "RESERVED")
                                    {
                                        // If a booking with this external number already exists,
                                        // nothing is inserted and bSuccess stays true. A repeated
                                        // delivery of the same reservation is therefore
                                        // acknowledged again without creating a duplicate.
                                        if (!oFunctions.Check_ReservierungVorhanden(sHotelId, "", sResId))
                                        {
                                            // Statistics are written only after a successful
                                            // insert. A failed insert sets bSuccess to false, so
                                            // this reservation is left out of the acknowledgement.
                                            if (oZusammenfassungFunctions.Insert_Buchung(ref oBuchung, "", "", false, false, true, false))
                                            {
                                                oFunctions.Write_StatistikV5(oBuchung, "HotelNetSolutions");
                                            }
                                            else
                                            {
                                                bSuccess = false;
                                            }
                                        }
                                    }
                                    else if (sResStatus.Trim().ToUpper() == "MODIFY")
                                    {
                                        var sResNr = "";
                                        var sResCode = "";
                                        // Every stored booking with this external number is marked
                                        // as processed through the status, availability and
                                        // statistics calls. The loop ends only when the lookup
                                        // returns an empty Id, so it relies on the marking taking
                                        // each found booking out of the next lookup. The ResNr and
                                        // ResCode of the last booking found are kept so the
                                        // replacement booking reuses them. When no earlier booking
                                        // exists, both stay empty and the modification is inserted
                                        // as a new booking.
                                        var oReservierung = oFunctions.Get_ReservierungAltV5(sResId, sHotelId, "", "", false, "", true);

                                        if (oReservierung.Id != Guid.Empty)
                                        {
                                            while (oReservierung.Id != Guid.Empty)
                                            {
                                                oFunctions.Set_StatusReservierungBearbeitet(oReservierung.Id, sHotelId);
                                                oFunctions.Set_VerfuegbarkeitBuchungBearbeitet(oReservierung);
                                                oFunctions.Write_StatistikBearbeitetV5(oReservierung, "HotelNetSolutions");
                                                sResNr = oReservierung.sResNr;
                                                sResCode = oReservierung.sResCode;

                                                oReservierung = oFunctions.Get_ReservierungAltV5(sResId, sHotelId, "", "", false, "", true);
                                            }
                                        }

                                        // The replacement booking is inserted whether or not any
                                        // earlier booking was found. As with a new reservation,
                                        // only a failed insert keeps it out of the
                                        // acknowledgement.
                                        if (oZusammenfassungFunctions.Insert_Buchung(ref oBuchung, sResNr, sResCode, false, false, true, true))
                                        {
                                            oFunctions.Write_StatistikV5(oBuchung, "HotelNetSolutions");
                                        }
                                        else
                                        {
                                            bSuccess = false;
                                        }
                                    }
                                    else if (sResStatus.Trim().ToUpper() == "CANCELLED")
                                    {
                                        // Deletes every stored booking with this external number.
                                        // The loop ends when no booking is left or a deletion
                                        // fails. Only the result of the last
                                        // deletion decides bSuccess, and a cancellation with no
                                        // matching booking counts as success.
                                        var oReservierung = oFunctions.Get_ReservierungAltV5(sResId, sHotelId, "", "", false, "", true);

                                        if (oReservierung.Id != Guid.Empty)
                                        {
                                            while (oReservierung.Id != Guid.Empty)
                                            {
                                                bSuccess = oStornierungFunctions.Delete_Reservierung(oReservierung, false, "HotelNetSolutions", "");
                                                if (!bSuccess)
                                                {
                                                    break;
                                                }
                                                oReservierung = oFunctions.Get_ReservierungAltV5(sResId, sHotelId, "", "", false, "", true);
                                            }
                                        }
                                    }

                                    if (bSuccess)
                                    {
                                        // Acknowledges the same external number as both type 40
                                        // and type 10. The entries go into a HotelReservation
                                        // object that is added to oAntwortReservierungen for the
                                        // reply.
                                        oHotelReservierung.ResGlobalInfo.HotelReservationIDs.Add(new OTA_HotelResNotifRS.HotelReservationID { sResID_Value = oBuchung.sFremdsystemReservierungNr, sResID_Type = "40" });
                                        oHotelReservierung.ResGlobalInfo.HotelReservationIDs.Add(new OTA_HotelResNotifRS.HotelReservationID { sResID_Value = oBuchung.sFremdsystemReservierungNr, sResID_Type = "10" });
                                        oAntwortReservierungen.HotelReservations.Add(oHotelReservierung);
                                    }
                                }
                            }
                        }
                    }

                    // A reply is sent only when at least one reservation was acknowledged.
                    if (oAntwortReservierungen.HotelReservations.Count > 0)
                    {
                        // sHotelId here holds whatever the last reservation in the loop resolved,
                        // which can be empty if that reservation had no hotel code. All
                        // acknowledged reservations go out in one reply under that id.
                        var sRequest = oHotelResNotifRSFunctions.Create_Success(oAntwortReservierungen, sHotelId) + "\r\n";
                        // The acknowledgement is posted as text/xml. The response text is not
                        // parsed; it is only logged.
                        var sResponse = oFunctions.Send_Request("http://yieldagent.ch/relay/hotline/shared/ota/2009A/OTA_HotelResNotif.php", sRequest, "", "", "text/xml", false, null, "POST", "", null, false, "") + "\r\n";

                        // Request and response are written to the webservice log under the same
                        // labels, so their order in the log is the only thing that tells them
                        // apart.
                        oFunctions.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelResNotifRS", "OTA_HotelResNotifRS Request", sHotelId, "HotelNetSolutions", null, null);
                        oFunctions.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelResNotifRS", "OTA_HotelResNotifRS Request", sHotelId, "HotelNetSolutions", null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Bookings already changed for earlier reservations in the message stay changed.
                // No acknowledgement is sent for any of them, because the reply step is never
                // reached. The plain throw passes the exception on with its original stack trace.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
