/*
 * Parses an ImWeb booking list given as an XML string and turns each booking into an IBE object
 * with one bookable-room entry holding one room, then inserts or deletes reservations depending on
 * the booking's status. Save_Reservierungen does all the work. It deserializes once, then for each
 * booking copies dates, guest counts, child ages, price, extra services, notes, booker details and
 * source references, and maps the category id through the hotel's settings. The result goes to
 * ZusammenfassungFunctions or StornierungFunctions. A single Functions instance supplies parsing,
 * lookups and logging, and any exception stops the remaining bookings and is logged and emailed.
 */
using IxneDex.BusinessLayer.IBE.V5;
using System;
using System.Collections.Generic;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Verwaltung;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.ImWeb
{
    using IBE = global::IxneDex.BusinessLayer.IBE.V5.IBE;
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    /// <summary>
    /// Holds no fields, so each call to Save_Reservierungen works only with the helpers it creates
    /// itself.
    /// </summary>
    public class booking_get_rsFunctions
    {
        public booking_get_rsFunctions() { }

        /// <summary>
        /// sXml is both parsed and stored in every built IBE's sXml, so each saved booking carries
        /// the complete response rather than only its own part. sHotelId scopes every lookup,
        /// insert and delete, while sAccountId is used only for the category mapping. Null, empty
        /// or whitespace input does nothing.
        /// </summary>
        public void Save_Reservierungen(string sXml, string sHotelId, string sAccountId)
        {
            // Shared by all bookings in this call and also used by the catch block for logging.
            Functions fFunktionen = new Functions();

            try
            {
                if (!string.IsNullOrWhiteSpace(sXml))
                {
                    // XML deserialisieren
                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(booking_get_rs.ReservierungenRS), "https://zimmer.im-web.de/Schnittstellen/xmlschema");

                    // The namespace passed to the serializer must match the document's root
                    // namespace exactly; otherwise Deserialize throws and control jumps to the
                    // catch below.
                    booking_get_rs.ReservierungenRS rsBooking = (booking_get_rs.ReservierungenRS)xmlSerializer.Deserialize(new System.IO.StringReader(sXml));

                    // A response without a booking list is accepted as having nothing to process.
                    if (rsBooking != null && rsBooking.List_Booking != null)
                    {
                        for (int i = 0; i < rsBooking.List_Booking.Count; i++)
                        {
                            ZusammenfassungFunctions zfFunktionen = new ZusammenfassungFunctions();
                            StornierungFunctions stFunktionen = new StornierungFunctions();
                            

                            // Source defaults to ImWeb and may be overwritten by the reference
                            // loop below. Salutations and countries get fixed defaults because
                            // nothing further down sets them.
                            IBE iIBE = new IBE {
                                sHotelId = sHotelId,
                                sQuelle = "ImWeb",
                                sXml = sXml,
                                enumBestellerAnrede = EnumAnrede.KeineAngabe,
                                enumRechnungAnrede = EnumAnrede.KeineAngabe,
                                enumBestellerLand = EnumLand.Deutschland,
                                enumRechnungLand = EnumLand.Deutschland,
                                List_BuchbareZimmer = new List<BuchbareZimmer>()
                            };

                            //Buchbare Zimmer
                            BuchbareZimmer bzZimmer = new BuchbareZimmer
                            {
                                bAktiv = true,
                                List_Zimmer = new List<Zimmer>(),
                                List_Extraleistungen = new List<Extraleistung>(),
                                List_Verpflegungen = new List<Verpflegung>(),
                                List_Gaeste = new List<Gast>()
                            };

                            // One room per booking; its Id is filled only if the booking has a
                            // category id to map.
                            Zimmer zZimmer = new Zimmer {
                                bAktiv = true
                            };

                            // The empty default lets the Trim/ToUpper comparison at the end run
                            // even when the booking has no status, in which case neither branch
                            // fires.
                            string sStatus = "";

                            if (rsBooking.List_Booking[i].sStatus != null)
                            {
                                sStatus = rsBooking.List_Booking[i].sStatus;
                            }

                            // The foreign reservation number keys both the existence check before
                            // an insert and the lookup before a delete; if it is missing, those
                            // calls get the IBE's unset value.
                            if (rsBooking.List_Booking[i].sNumber != null)
                            {
                                iIBE.sFremdsystemReservierungNr = rsBooking.List_Booking[i].sNumber;
                            }

                            if (rsBooking.List_Booking[i].sLastChange != null)
                            {
                                bzZimmer.DateTime_DatumLetzteAenderung = fFunktionen.Get_Datetime(rsBooking.List_Booking[i].sLastChange);
                            }

                            if (rsBooking.List_Booking[i].sArrivalDay != null)
                            {
                                string sAnreise = rsBooking.List_Booking[i].sArrivalDay;

                                // A date that fails Check_Datum is skipped, leaving Anreise or
                                // Abreise unset instead of failing the booking; Convert.ToDateTime
                                // parses with the current culture.
                                if (fFunktionen.Check_Datum(sAnreise) == true)
                                {
                                    iIBE.Anreise = Convert.ToDateTime(sAnreise);
                                }
                            }

                            if (rsBooking.List_Booking[i].sDepartureDay != null)
                            {
                                string sAbreise = rsBooking.List_Booking[i].sDepartureDay;

                                if (fFunktionen.Check_Datum(sAbreise) == true)
                                {
                                    iIBE.Abreise = Convert.ToDateTime(sAbreise);
                                }
                            }

                            if (rsBooking.List_Booking[i].sAdults != null)
                            {
                                bzZimmer.iAnzahlErwachsene = fFunktionen.Get_Integer(rsBooking.List_Booking[i].sAdults);
                            }

                            //Kinder
                            if (rsBooking.List_Booking[i].List_Child != null)
                            {
                                // Running total of children across all child entries; it selects
                                // the next age slot and finally becomes iAnzahlKinder.
                                int iAnzahl = 0;

                                for (int b = 0; b < rsBooking.List_Booking[i].List_Child.Count; b++)
                                {
                                    int iAlter = 0;
                                    int iKindAnzahl = 0;

                                    if (rsBooking.List_Booking[i].List_Child[b].sAge != null)
                                    {
                                        iAlter = fFunktionen.Get_Integer(rsBooking.List_Booking[i].List_Child[b].sAge);
                                    }

                                    if (rsBooking.List_Booking[i].List_Child[b].sCount != null)
                                    {
                                        iKindAnzahl = fFunktionen.Get_Integer(rsBooking.List_Booking[i].List_Child[b].sCount);
                                    }

                                    // Each entry describes iKindAnzahl children of one age, so
                                    // that age goes into that many consecutive slots. Example:
                                    // entries {age 5, count 2} then {age 8, count 1} give
                                    // iAlterKind1=5, iAlterKind2=5, iAlterKind3=8 and
                                    // iAnzahlKinder=3. A count of zero or less writes nothing.
                                    for (int iAgeCounter = 1; iAgeCounter <= iKindAnzahl; iAgeCounter++)
                                    {
                                        // Only slots 1 to 10 exist; an eleventh or later child
                                        // matches no case and gets no age, but is still counted in
                                        // iAnzahlKinder.
                                        switch (iAnzahl + iAgeCounter)
                                        {
                                            case 1:
                                                bzZimmer.iAlterKind1 = iAlter;
                                                break;
                                            case 2:
                                                bzZimmer.iAlterKind2 = iAlter;
                                                break;
                                            case 3:
                                                bzZimmer.iAlterKind3 = iAlter;
                                                break;
                                            case 4:
                                                bzZimmer.iAlterKind4 = iAlter;
                                                break;
                                            case 5:
                                                bzZimmer.iAlterKind5 = iAlter;
                                                break;
                                            case 6:
                                                bzZimmer.iAlterKind6 = iAlter;
                                                break;
                                            case 7:
                                                bzZimmer.iAlterKind7 = iAlter;
                                                break;
                                            case 8:
                                                bzZimmer.iAlterKind8 = iAlter;
                                                break;
                                            case 9:
                                                bzZimmer.iAlterKind9 = iAlter;
                                                break;
                                            case 10:
                                                bzZimmer.iAlterKind10 = iAlter;
                                                break;
                                        }
                                    }

                                    iAnzahl = iAnzahl + iKindAnzahl;
                                }

                                bzZimmer.iAnzahlKinder = iAnzahl;
                            }

                            if (rsBooking.List_Booking[i].sPrice != null)
                            {
                                // The same price is parsed into both the room entry and the
                                // booking total, since a booking here always has exactly one room
                                // entry.
                                bzZimmer.dGesamtpreis = fFunktionen.Get_Double(rsBooking.List_Booking[i].sPrice, false);
                                iIBE.dGesamtpreis = fFunktionen.Get_Double(rsBooking.List_Booking[i].sPrice, false);
                            }

                            //Additional Service

                            if (rsBooking.List_Booking[i].List_AdditionalService != null)
                            {
                                // The prefix is added only when at least one service exists, so a
                                // booking with notes but no services stores the notes without it.
                                if (rsBooking.List_Booking[i].List_AdditionalService.Count > 0)
                                {
                                    bzZimmer.sSonderwuensche = "Additional Services: ";
                                }

                                for (int b = 0; b < rsBooking.List_Booking[i].List_AdditionalService.Count; b++)
                                {
                                    string sCount = "";
                                    string sPreis = "";
                                    string sName = "";

                                    if (rsBooking.List_Booking[i].List_AdditionalService[b].sCount != null)
                                    {
                                        sCount = rsBooking.List_Booking[i].List_AdditionalService[b].sCount;
                                    }

                                    if (rsBooking.List_Booking[i].List_AdditionalService[b].sName != null)
                                    {
                                        sName = rsBooking.List_Booking[i].List_AdditionalService[b].sName;
                                    }

                                    if (rsBooking.List_Booking[i].List_AdditionalService[b].sPrice != null)
                                    {
                                        sPreis = rsBooking.List_Booking[i].List_AdditionalService[b].sPrice;
                                    }

                                    // Each service appends "count x name price; ", with missing
                                    // parts as empty strings. Example: count 2, name Breakfast,
                                    // price 12.50 gives "Additional Services: 2 x Breakfast 12.50;
                                    // ".
                                    bzZimmer.sSonderwuensche = bzZimmer.sSonderwuensche + sCount + " x " + sName + " " + sPreis + "; ";
                                }
                            }

                            if (rsBooking.List_Booking[i].sNotes != null)
                            {
                                // Notes are appended directly after the last "; " with no further
                                // separator.
                                bzZimmer.sSonderwuensche = bzZimmer.sSonderwuensche + rsBooking.List_Booking[i].sNotes;
                            }

                            //Zimmer
                            if (rsBooking.List_Booking[i].sCategoryId != null)
                            {
                                string sEinstellungswert = rsBooking.List_Booking[i].sCategoryId;

                                // The provider's category id is looked up in the hotel's mapping
                                // settings under IMWEB and KATEGORIE_ID for this account, and the
                                // result becomes the room's Id.
                                zZimmer.Id = fFunktionen.Get_EinstellungIdZumMapping(sHotelId, sEinstellungswert, "IMWEB", "KATEGORIE_ID", sAccountId, "");
                            }

                            //Booker

                            if (rsBooking.List_Booking[i].sCustomerLastName != null)
                            {
                                iIBE.sBestellerNachname = rsBooking.List_Booking[i].sCustomerLastName;
                            }

                            if (rsBooking.List_Booking[i].sCustomerFirstName != null)
                            {
                                iIBE.sBestellerVorname = rsBooking.List_Booking[i].sCustomerFirstName;
                            }

                            if (rsBooking.List_Booking[i].sCustomerCityZip != null)
                            {
                                iIBE.sBestellerPlz = rsBooking.List_Booking[i].sCustomerCityZip;
                            }

                            if (rsBooking.List_Booking[i].sCustomerCityName != null)
                            {
                                iIBE.sBestellerOrt = rsBooking.List_Booking[i].sCustomerCityName;
                            }

                            if (rsBooking.List_Booking[i].sCustomerStreet != null)
                            {
                                iIBE.sBestellerStrasse = rsBooking.List_Booking[i].sCustomerStreet;
                            }

                            if (rsBooking.List_Booking[i].sCustomerPhone != null)
                            {
                                iIBE.sBestellerTelefon = rsBooking.List_Booking[i].sCustomerPhone;
                            }

                            if (rsBooking.List_Booking[i].sCustomerEmail != null)
                            {
                                iIBE.sBestellerEmail = rsBooking.List_Booking[i].sCustomerEmail;
                            }

                            if (rsBooking.List_Booking[i].sCustomerCompany != null)
                            {
                                iIBE.sBestellerFirma = rsBooking.List_Booking[i].sCustomerCompany;
                            }

                            if (rsBooking.List_Booking[i].List_Reference != null)
                            {
                                // Every reference with a system overwrites sQuelle, so the last
                                // one wins. For example, system X with type Y yields "X(Y)". A
                                // reference without a system is ignored even if it has a type.
                                for (int b = 0; b < rsBooking.List_Booking[i].List_Reference.Count; b++)
                                {
                                    if (rsBooking.List_Booking[i].List_Reference[b].sSystem != null)
                                    {
                                        iIBE.sQuelle = rsBooking.List_Booking[i].List_Reference[b].sSystem;

                                        if (rsBooking.List_Booking[i].List_Reference[b].sType != null)
                                        {
                                            iIBE.sQuelle = iIBE.sQuelle + "(" + rsBooking.List_Booking[i].List_Reference[b].sType + ")";
                                        }
                                    }
                                }
                            }

                            // The room and room entry are attached only after all their fields are
                            // filled, leaving the IBE with exactly one entry holding one room.
                            bzZimmer.List_Zimmer.Add(zZimmer);
                            iIBE.List_BuchbareZimmer.Add(bzZimmer);

                            // Status B inserts and status S deletes; any other value, including an
                            // empty status, is ignored. Trim and ToUpper make values such as " b "
                            // match.
                            if (sStatus.Trim().ToUpper() == "B")
                            {
                                // When this check for the hotel and foreign number returns true,
                                // the booking is skipped entirely, including the statistics.
                                if (fFunktionen.Check_ReservierungVorhanden(sHotelId, "", iIBE.sFremdsystemReservierungNr) == false)
                                {
                                    // Insert_Buchung gets the IBE by ref, so the statistics call
                                    // uses whatever the IBE holds after the insert.
                                    bool bReservierungAngelegt = zfFunktionen.Insert_Buchung(ref iIBE, "", "", false, false, true, false);

                                    if (bReservierungAngelegt == true)
                                    {
                                        fFunktionen.Write_StatistikV5(iIBE, "ImWeb");
                                    }
                                }
                            }
                            else if (sStatus.Trim().ToUpper() == "S")
                            {
                                // The lookup is by foreign number and hotel; a result whose Id is
                                // Guid.Empty is treated as no match.
                                Reservierung rAlt = fFunktionen.Get_ReservierungAltV5(iIBE.sFremdsystemReservierungNr, iIBE.sHotelId, "", "", false, "", true);

                                if (rAlt.Id != Guid.Empty)
                                {
                                    // Deletes and re-queries until the lookup returns an empty Id,
                                    // so every stored reservation matching this number is removed,
                                    // not just the first. The loop ends only once
                                    // Delete_Reservierung stops the same record from being
                                    // returned.
                                    while (rAlt.Id != Guid.Empty)
                                    {
                                        stFunktionen.Delete_Reservierung(rAlt, false, "ImWeb", "");
                                        rAlt = fFunktionen.Get_ReservierungAltV5(iIBE.sFremdsystemReservierungNr, sHotelId, "", "", false, "", true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a parse error, ends processing of all remaining
                // bookings; it is written to the error log and emailed, and nothing is rethrown to
                // the caller.
                fFunktionen.Write_ProtokollFehler(sHotelId, "IxneDex.Connect", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fFunktionen.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
