/*
 * Turns a reservation response XML into stored bookings. The text is deserialized into
 * OTA_ResRetrieveRS.BuchungenRS, and each HotelReservation is mapped to an IBE.V5.IBE booking for
 * the internal hotel looked up from its room-stay hotel code. For each reservation, the code
 * copies guarantee card data, guest profile fields, the foreign reservation number and, for each
 * room stay, the room category, dated prices, guest count and total. The reservation status then
 * picks the action: Reserved inserts the booking if none exists yet; Modify marks earlier bookings
 * with the same foreign number as edited, then inserts the new version; Cancelled deletes them.
 * OTA_ReadRQFunctions.Get_Reservierungen calls Save_Reservierungen with the raw response text.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Hotelpartner
{
    public class OTA_ResRetrieveRSFunctions
    {
        public OTA_ResRetrieveRSFunctions()
        {

        }

        /// <summary>
        /// An empty or whitespace sXml does nothing. Inside the reservation loop, the sHotelId
        /// argument is overwritten for each reservation from its hotel code, so a response can
        /// create bookings for hotels other than the one it was requested for. The caller's value
        /// matters only for error logging before the first reservation.
        /// </summary>
        public void Save_Reservierungen(string sHotelId, string sXml)
        {
            Functions xFunctions = new Functions();

            try
            {
                if (!string.IsNullOrWhiteSpace(sXml))
                {
                    // These helper objects are created only when there is response text to
                    // process.
                    Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelpartnerFunctions xHotelpartnerFunctions = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.HotelpartnerFunctions();
                    IBE.V5.StornierungFunctions xStornierungFunctions = new IBE.V5.StornierungFunctions();
                    IBE.V5.ZusammenfassungFunctions xZusammenfassungFunctions = new IBE.V5.ZusammenfassungFunctions();

                    // The serializer takes the OTA namespace given here as its default, so
                    // response elements must be in that namespace to bind to BuchungenRS.
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(OTA_ResRetrieveRS.BuchungenRS), "http://www.opentravel.org/OTA/2003/05");

                    StringReader stringReader = new StringReader(sXml);
                    // Malformed XML makes Deserialize throw, which reaches the catch block below
                    // and is rethrown to the caller.
                    OTA_ResRetrieveRS.BuchungenRS BuchungenRS = (OTA_ResRetrieveRS.BuchungenRS)xmlSerializer.Deserialize(stringReader);

                    if (BuchungenRS != null && BuchungenRS.List_HotelReservation != null)
                    {
                        for (int i = 0; i < BuchungenRS.List_HotelReservation.Count; i++)
                        {
                            string sHotelIdHotelpartner = "";

                            // sHotelId is reset for each reservation, so an id from the previous
                            // reservation cannot carry over when this one has no usable hotel
                            // code.
                            sHotelId = "";

                            if (BuchungenRS.List_HotelReservation[i].List_RoomStay != null)
                            {
                                // If several room stays carry a hotel code, each one triggers a
                                // new lookup and the last one decides the internal hotel id.
                                for (int j = 0; j < BuchungenRS.List_HotelReservation[i].List_RoomStay.Count; j++)
                                {
                                    if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].AllgemeineInfo != null && BuchungenRS.List_HotelReservation[i].List_RoomStay[j].AllgemeineInfo.sHotelCode != null)
                                    {
                                        sHotelIdHotelpartner = BuchungenRS.List_HotelReservation[i].List_RoomStay[j].AllgemeineInfo.sHotelCode;

                                        sHotelId = xFunctions.Get_HotelIdIxneDex(sHotelIdHotelpartner, "Hotelpartner");
                                    }
                                }
                            }

                            // Reservations whose looked-up id fails Check_HotelId are skipped with
                            // no log entry.
                            if (xFunctions.Check_HotelId(sHotelId))
                            {
                                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Hotelpartner xHotelpartner = xHotelpartnerFunctions.Get_Hotelpartner(sHotelId, "Connect");
                                // Both the active flag and the reservation flag of the partner
                                // settings must be set, otherwise the reservation is ignored.
                                if (xHotelpartner.bAktiv && xHotelpartner.bReservierungen)
                                {
                                    // Salutation and country are not read from the response; they
                                    // stay at KeineAngabe and Deutschland for both booker and
                                    // invoice.
                                    IBE.V5.IBE xIBE = new IBE.V5.IBE()
                                    {
                                        sHotelId = sHotelId,
                                        sQuelle = "Hotelpartner",
                                        enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe,
                                        enumRechnungAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe,
                                        enumBestellerLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
                                        enumRechnungLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
                                        List_BuchbareZimmer = new List<IBE.V5.BuchbareZimmer>()
                                    };

                                    // These are per-reservation accumulators: dGesamtWaehrung sums
                                    // room-stay totals, sWaehrung keeps the last currency code
                                    // seen, sKommentar collects comment and request texts,
                                    // sResNrFremdsystem is the foreign number used to find earlier
                                    // bookings, and sErgebnisStatus picks the final action.
                                    double dGesamtWaehrung = 0;
                                    string sWaehrung = "";
                                    string sKommentar = "";
                                    string sResNrFremdsystem = "";
                                    string sErgebnisStatus = "";

                                    // A missing ResStatus leaves the status empty, which matches
                                    // none of the three actions at the end, so nothing is stored.
                                    if (BuchungenRS.List_HotelReservation[i].sResStatus != null)
                                    {
                                        sErgebnisStatus = BuchungenRS.List_HotelReservation[i].sResStatus;
                                    }

                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo != null)
                                    {
                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee != null && BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted != null)
                                        {
                                            // When several guarantees carry card data, each field
                                            // is taken from the last entry that has it, so the
                                            // fields may come from different entries.
                                            for (int j = 0; j < BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted.Count; j++)
                                            {
                                                if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard != null)
                                                {
                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardNumber != null)
                                                    {
                                                        // Card number, series code, holder name and expiry
                                                        // date are copied into the booking's card fields
                                                        // exactly as given in the response.
                                                        xIBE.sTokenKK = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardNumber;
                                                    }

                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sSeriesCode != null)
                                                    {
                                                        xIBE.sTokenKKCvv = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sSeriesCode;
                                                    }

                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardHolderName != null)
                                                    {
                                                        xIBE.sKKInhaber = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sCardHolderName;
                                                    }

                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sExpireDate != null)
                                                    {
                                                        xIBE.sKKGueltigBis = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.Guarantee.List_GuaranteeAccepted[j].PaymentCard.sExpireDate;
                                                    }
                                                }
                                            }
                                        }

                                        // Comments are appended first, then special requests, each
                                        // text followed by ", ". For example, the texts "Late
                                        // arrival" and "Cot" give "Late arrival, Cot, ".
                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_Comment != null)
                                        {
                                            for (int j = 0; j < BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_Comment.Count; j++)
                                            {
                                                if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_Comment[j].sText != null)
                                                {
                                                    sKommentar += BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_Comment[j].sText + ", ";
                                                }
                                            }
                                        }

                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest != null)
                                        {
                                            for (int j = 0; j < BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest.Count; j++)
                                            {
                                                if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest[j].sText != null)
                                                {
                                                    sKommentar += BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_SpecialRequest[j].sText + ", ";
                                                }
                                            }
                                        }

                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID != null)
                                        {
                                            for (int j = 0; j < BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID.Count; j++)
                                            {
                                                // Only reservation ids whose type equals "40" set
                                                // the foreign reservation number and override
                                                // sQuelle with their source context; when there are
                                                // several, the last one wins.
                                                if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Type != null && BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Type == "40")
                                                {
                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value != null)
                                                    {
                                                        // The value is also kept in sResNrFremdsystem
                                                        // because it is the key for the duplicate check and
                                                        // for finding earlier bookings on Modify or
                                                        // Cancelled.
                                                        xIBE.sFremdsystemReservierungNr = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value;

                                                        sResNrFremdsystem = xIBE.sFremdsystemReservierungNr;
                                                    }

                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_SourceContext != null)
                                                    {
                                                        xIBE.sQuelle = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_SourceContext;
                                                    }
                                                }
                                            }
                                        }

                                        // Guest data comes from the profile list; when there are
                                        // several profiles, each field keeps the last non-null
                                        // value found.
                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo != null)
                                        {
                                            for (int j = 0; j < BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo.Count; j++)
                                            {
                                                if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile != null && BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer != null)
                                                {
                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName != null)
                                                    {
                                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sGivenName != null)
                                                        {
                                                            xIBE.sBestellerVorname = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sGivenName;
                                                        }

                                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sSurname != null)
                                                        {
                                                            xIBE.sBestellerNachname = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.PersonName.sSurname;
                                                        }
                                                    }

                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address != null)
                                                    {
                                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sAddressLine != null)
                                                        {
                                                            xIBE.sBestellerStrasse = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sAddressLine;
                                                        }

                                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCityName != null)
                                                        {
                                                            xIBE.sBestellerOrt = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sCityName;
                                                        }

                                                        if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sPostalCode != null)
                                                        {
                                                            xIBE.sBestellerPlz = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Address.sPostalCode;
                                                        }
                                                    }

                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Telephone != null && BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Telephone.sPhoneNumber != null)
                                                    {
                                                        xIBE.sBestellerTelefon = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.Telephone.sPhoneNumber;
                                                    }

                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.sEmail != null)
                                                    {
                                                        xIBE.sBestellerEmail = BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_ProfileInfo[j].Profile.Customer.sEmail;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Each room stay becomes its own BuchbareZimmer, holding
                                    // exactly one Zimmer, one RatenArrangement and one Raten,
                                    // which are linked together at the end of the iteration.
                                    if (BuchungenRS.List_HotelReservation[i].List_RoomStay != null)
                                    {
                                        for (int j = 0; j < BuchungenRS.List_HotelReservation[i].List_RoomStay.Count; j++)
                                        {
                                            IBE.V5.BuchbareZimmer xBuchbareZimmer = new IBE.V5.BuchbareZimmer()
                                            {
                                                bAktiv = true,
                                                List_Zimmer = new List<IBE.V5.Zimmer>()
                                            };

                                            IBE.V5.Zimmer xZimmer = new IBE.V5.Zimmer()
                                            {
                                                bAktiv = true,
                                                List_RatenArrangement = new List<IBE.V5.RatenArrangement>()
                                            };

                                            IBE.V5.RatenArrangement xRatenArrangement = new IBE.V5.RatenArrangement()
                                            {
                                                bAktiv = true,
                                                List_Raten = new List<IBE.V5.Raten>()
                                            };

                                            IBE.V5.Raten xRaten = new IBE.V5.Raten()
                                            {
                                                bAktiv = true,
                                                List_Preise = new List<IBE.V5.Preis>()
                                            };

                                            // The booking date comes from the first reservation id
                                            // that has a date, whatever its type; the break stops
                                            // at that id, and every room stay gets the same date.
                                            if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo != null && BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID != null)
                                            {
                                                for (int k = 0; k < BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID.Count; k++)
                                                {
                                                    if (BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[k].sResID_Date != null)
                                                    {
                                                        xBuchbareZimmer.DateTime_Buchungsdatum = xFunctions.Get_Datetime(BuchungenRS.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[k].sResID_Date);

                                                        break;
                                                    }
                                                }
                                            }

                                            if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomType != null)
                                            {
                                                // Each room type code is mapped, through the hotel's
                                                // settings keyed by the partner settings Id, to an
                                                // internal category id; when there are several
                                                // codes, the last mapping wins.
                                                for (int k = 0; k < BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomType.Count; k++)
                                                {
                                                    if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomType[k].sRoomTypeCode != null)
                                                    {
                                                        var sCategoryExt = BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomType[k].sRoomTypeCode;

                                                        xZimmer.Id = xFunctions.Get_EinstellungIdZumMapping(sHotelId, sCategoryExt, "HOTELPARTNER", "KATEGORIE_ID", xHotelpartner.Id.ToString(), "");
                                                    }
                                                }
                                            }

                                            if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate != null)
                                            {
                                                for (int k = 0; k < BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate.Count; k++)
                                                {
                                                    // Each room rate with an effective date becomes one
                                                    // price entry for that day; rates without an
                                                    // effective date add no price.
                                                    if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].sEffectiveDate != null)
                                                    {
                                                        IBE.V5.Preis xZimmerpreis = new IBE.V5.Preis()
                                                        {
                                                            Datum = xFunctions.Get_Datetime(BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].sEffectiveDate),
                                                        };

                                                        if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate != null)
                                                        {
                                                            for (int l = 0; l < BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate.Count; l++)
                                                            {
                                                                if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total != null)
                                                                {
                                                                    int iNachkommastellenTotal = 0;

                                                                    if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sDecimalPlaces != null)
                                                                    {
                                                                        // Without DecimalPlaces the scale stays 0, so the
                                                                        // amount is used unscaled.
                                                                        iNachkommastellenTotal = xFunctions.Get_Integer(BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sDecimalPlaces);
                                                                    }

                                                                    if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sAmountAfterTax != null)
                                                                    {
                                                                        // Amounts are scaled down by DecimalPlaces. For
                                                                        // example, if Get_Double yields 12050 for
                                                                        // AmountAfterTax and DecimalPlaces is "2", the price
                                                                        // is 12050 / 10^2 = 120.50. Totals of several Rate
                                                                        // entries under one room rate are summed into the
                                                                        // same price.
                                                                        xZimmerpreis.dPreisNormal = xZimmerpreis.dPreisNormal + (xFunctions.Get_Double(BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_RoomRate[k].List_Rate[l].Total.sAmountAfterTax, false) / Math.Pow(10, iNachkommastellenTotal));
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        xRaten.List_Preise.Add(xZimmerpreis);
                                                    }
                                                }
                                            }
                                                
                                            if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_GuestCount != null)
                                            {
                                                for (int k = 0; k < BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_GuestCount.Count; k++)
                                                {
                                                    // Every GuestCount entry is added to the adult
                                                    // count, since only sCount is read; for example,
                                                    // counts 2 and 1 give 3 adults.
                                                    xBuchbareZimmer.iAnzahlErwachsene = xBuchbareZimmer.iAnzahlErwachsene + xFunctions.Get_Integer(BuchungenRS.List_HotelReservation[i].List_RoomStay[j].List_GuestCount[k].sCount);
                                                }
                                            }

                                            if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].TimeSpan != null)
                                            {
                                                if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart != null)
                                                {
                                                    string sStart = BuchungenRS.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart;
                                                    if (xFunctions.Check_Datum(sStart))
                                                    {
                                                        Convert.ToDateTime(sStart);
                                                    }
                                                }

                                                if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd != null)
                                                {
                                                    string sEnd = BuchungenRS.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd;
                                                    if (xFunctions.Check_Datum(sEnd))
                                                    {
                                                        Convert.ToDateTime(sEnd);
                                                    }
                                                }
                                            }

                                            // The room-stay total is added to the reservation
                                            // total with the same decimal scaling. Its currency
                                            // code overwrites sWaehrung, so the last room stay
                                            // with a code decides the currency.
                                            if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].Total != null)
                                            {
                                                int iNachkommastellenTotal = 0;

                                                if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].Total.sDecimalPlaces != null)
                                                {
                                                    iNachkommastellenTotal = xFunctions.Get_Integer(BuchungenRS.List_HotelReservation[i].List_RoomStay[j].Total.sDecimalPlaces);
                                                }

                                                if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax != null)
                                                {
                                                    dGesamtWaehrung = dGesamtWaehrung + (xFunctions.Get_Double(BuchungenRS.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax, false) / Math.Pow(10, iNachkommastellenTotal));
                                                }

                                                if (BuchungenRS.List_HotelReservation[i].List_RoomStay[j].Total.sCurrencyCode != null)
                                                {
                                                    sWaehrung = BuchungenRS.List_HotelReservation[i].List_RoomStay[j].Total.sCurrencyCode;
                                                }
                                            }

                                            // The chain is linked bottom-up only after all fields
                                            // are filled; every room stay adds one entry to xIBE,
                                            // even one with no rates or room type.
                                            xRatenArrangement.List_Raten.Add(xRaten);
                                            xZimmer.List_RatenArrangement.Add(xRatenArrangement);
                                            xBuchbareZimmer.List_Zimmer.Add(xZimmer);
                                            xIBE.List_BuchbareZimmer.Add(xBuchbareZimmer);
                                        }
                                    }

                                    // The whole response text, covering every reservation in it,
                                    // is stored on each booking built from it.
                                    xIBE.sHotelId = sHotelId;
                                    xIBE.sXml = sXml;

                                    // The code is trimmed and upper-cased first, so " chf " maps
                                    // to SchweizerFranken. Any other code falls back to Euro,
                                    // including the empty string left when no total carried a
                                    // currency.
                                    switch (sWaehrung.Trim().ToUpper())
                                    {
                                        case "EUR":
                                            xIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                            break;

                                        case "GBP":
                                            xIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund;
                                            break;

                                        case "USD":
                                            xIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar;
                                            break;

                                        case "CHF":
                                            xIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken;
                                            break;

                                        default:
                                            xIBE.enumWaehrung = Admin.Konfiguration.Allgemein.EnumWaehrung.Euro;
                                            break;
                                    }

                                    // Status values are compared trimmed and upper-cased; any
                                    // status other than Reserved, Modify or Cancelled leaves the
                                    // reservation unsaved.
                                    if (sErgebnisStatus.Trim().ToUpper() == "RESERVED")
                                    {
                                        // The existence check runs first, so a reservation already
                                        // stored under this foreign number is not inserted again;
                                        // statistics are written only when Insert_Buchung returns
                                        // true.
                                        if (!xFunctions.Check_ReservierungVorhanden(sHotelId, "", sResNrFremdsystem) && xZusammenfassungFunctions.Insert_Buchung(ref xIBE, "", "", false, false, true))
                                        {
                                            xFunctions.Write_StatistikV5(xIBE, "Hotelpartner");
                                        }
                                    }
                                    else if (sErgebnisStatus.Trim().ToUpper() == "MODIFY")
                                    {
                                        string sResNrVorher = "";
                                        string sResCodeVorher = "";

                                        // The lookup is repeated after each edit, so the loop
                                        // walks through earlier bookings with the same foreign
                                        // number; it ends only when the lookup returns an Id of
                                        // Guid.Empty.
                                        IBE.V5.Reservierung xReservierungAlt = xFunctions.Get_ReservierungAltV5(sResNrFremdsystem, sHotelId, "", "", false, "", true);

                                        if (xReservierungAlt.Id != Guid.Empty)
                                        {
                                            while (xReservierungAlt.Id != Guid.Empty)
                                            {
                                                xFunctions.Set_StatusReservierungBearbeitet(xReservierungAlt.Id, sHotelId);
                                                xFunctions.Set_VerfuegbarkeitBuchungBearbeitet(xReservierungAlt);
                                                xFunctions.Write_StatistikBearbeitetV5(xReservierungAlt, "Hotelpartner");

                                                // Only the number and code of the last processed
                                                // booking survive and are passed to Insert_Buchung;
                                                // if no earlier booking was found, both stay empty.
                                                sResNrVorher = xReservierungAlt.sResNr;
                                                sResCodeVorher = xReservierungAlt.sResCode;

                                                xReservierungAlt = xFunctions.Get_ReservierungAltV5(sResNrFremdsystem, sHotelId, "", "", false, "", true);
                                            }
                                        }

                                        // Unlike the Reserved path, no existence check comes
                                        // before this insert, and the call passes an extra seventh
                                        // argument of true.
                                        if (xZusammenfassungFunctions.Insert_Buchung(ref xIBE, sResNrVorher, sResCodeVorher, false, false, true, true))
                                        {
                                            xFunctions.Write_StatistikV5(xIBE, "Hotelpartner");
                                        }
                                    }
                                    else if (sErgebnisStatus.Trim().ToUpper() == "CANCELLED")
                                    {
                                        // Stored bookings with this foreign number are deleted one
                                        // at a time, and the lookup is repeated after each delete
                                        // until it returns Guid.Empty; if none exists, nothing
                                        // happens.
                                        IBE.V5.Reservierung xReservierungAlt = xFunctions.Get_ReservierungAltV5(sResNrFremdsystem, sHotelId, "", "", false, "", true);
                                        if (xReservierungAlt.Id != Guid.Empty)
                                        {
                                            while (xReservierungAlt.Id != Guid.Empty)
                                            {
                                                xStornierungFunctions.Delete_Reservierung(xReservierungAlt, false, "Hotelpartner");

                                                xReservierungAlt = xFunctions.Get_ReservierungAltV5(sResNrFremdsystem, sHotelId, "", "", false, "", true);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // sHotelId here is the id of the reservation being processed, or the caller's
                // value if the failure came before the loop reset it.
                xFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                xFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Rethrowing passes the error on to Get_Reservierungen, whose own catch logs and
                // mails it again under its current hotel id.
                throw;
            }
        }
    }
}
