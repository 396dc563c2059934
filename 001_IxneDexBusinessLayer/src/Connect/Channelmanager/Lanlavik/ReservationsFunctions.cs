/*
 * Imports reservation messages from the Lanlavik channel. Get_Reservierungen deserializes an XML
 * answer into Reservations.ReservierungenAntwort and turns each reservation into an IBE.V5.IBE
 * booking object holding one BuchbareZimmer per room. It then creates, replaces or cancels the
 * stored booking according to the reservation's status. Category, rate, arrangement and add-on
 * codes become internal Guids through hotel-scoped mapping lookups on Functions, and for mapped
 * rates the meal prices from HpVpZuschlagPreiseFunctions are split out of the per-day room prices.
 * After each reservation a commit status is built with CommitRequestFunctions, posted back over
 * HTTP and logged, while answers containing an error go to a support email.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Web.UI;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.IBE.V5;


namespace IxneDex.BusinessLayer.Connect.Channelmanager.Lanlavik
{
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
    using Preise = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preise;
    /// <summary>
    /// Holds no state of its own; every helper object is created inside Get_Reservierungen, so
    /// separate calls share nothing through an instance of this class.
    /// </summary>
    public class ReservationsFunctions
    {
        public ReservationsFunctions()
        { }

        #region Get_Reservierungen..
        /// <summary>
        /// Processes one answer for one hotel: sHotelId is the internal key used for storage and
        /// every mapping lookup, and sHotelIdLanlavik selects the access record and becomes the
        /// property id in each commit status. Reservations are handled one after another, each
        /// stored and acknowledged before the next starts. An exception in any reservation leaves
        /// the loop through the catch block, so later reservations in the same answer are neither
        /// stored nor acknowledged.
        /// </summary>
        public void Get_Reservierungen(string sXml, string sHotelId, string sHotelIdLanlavik)
        {
            // Shared helper for the whole run: it performs the code-to-Guid mappings, the
            // existence and old-reservation lookups, statistics, the HTTP request and all logging
            // and error emails.
            var f = new Functions();
            try
            {
                // Used only in the CANCEL branch, where its Delete_Reservierung removes each
                // stored reservation that matches the external number.
                var cIBE = new IBE.V5.StornierungFunctions();
                // Used only at the end of each reservation, to turn the filled
                // ReservierungenStatus into the text that is posted back.
                var cCommitRequest = new CommitRequestFunctions();
                // Its only use is Get_Lanlavik below, which supplies the hotel access record for
                // this run.
                var cLanlavik = new Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Dirs21Functions();


                // Provides the meal price lists that the price split after the guest data
                // subtracts from the per-day room prices.
                var clsHPVP = new HpVpZuschlagPreiseFunctions();

                // The access record is needed twice per reservation: its sHotelIdLanlavik becomes
                // the property id in the commit status, and its Id, as a string, is passed to
                // every mapping lookup so codes resolve only within this access.
                var cHotelZugang = cLanlavik.Get_Lanlavik(sHotelId, "Connect", sHotelIdLanlavik);

                // One serializer for the whole answer; each reservation is later re-serialized
                // with its own serializer for storage.
                var cSerializerAntwort = new XmlSerializer(typeof(Reservations.ReservierungenAntwort));

                // The check is case-insensitive because the whole text is upper-cased first, so
                // any occurrence of the word, even inside guest data, sends the answer to the else
                // branch and nothing is imported or acknowledged.
                if (!sXml.ToUpper().Contains("ERROR"))
                {
                    // The first 38 characters are skipped before deserializing; an answer shorter
                    // than that makes Substring throw, which ends in the catch block.
                    var cReservierungenAntwort =
                        (Reservations.ReservierungenAntwort) cSerializerAntwort.Deserialize(new StringReader(sXml.Substring(38)));

                    // Both null checks let an answer without reservations pass silently, with no
                    // commit sent.
                    if (cReservierungenAntwort != null)
                    {
                        if (cReservierungenAntwort.List_Reservation != null)
                        {
                            // Each pass builds, stores and acknowledges exactly one reservation;
                            // nothing from one pass is reused in the next except the helpers
                            // created above.
                            for (int ir = 0; ir < cReservierungenAntwort.List_Reservation.Count; ir++)
                            {
                                // The status is stamped with the local time when processing
                                // starts, in the sortable yyyy-MM-ddTHH:mm:ss format without a
                                // zone.
                                var cResStatus = new CommitRequest.ReservierungenStatus();
                                cResStatus.sDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                // Get_Long turns the access record's text id into the numeric
                                // property id the status needs.
                                cResStatus.lPropertyId = f.Get_Long(cHotelZugang.sHotelIdLanlavik);


                                // bResOk starts true and only a failed insert or delete clears it,
                                // so reservations that are skipped, duplicated or carry an unknown
                                // status are still reported with the success value.
                                bool bResOk = true;
                                // bKKVCC and bPraepayment together decide below which amount is
                                // stored as the card amount.
                                bool bKKVCC = false;
                                bool bPraepayment = false;
                                // An empty action matches none of NEW, MODIFY or CANCEL at the
                                // end, so such a reservation is acknowledged without being stored.
                                string sAktion = "";
                                string sRes = "";


                                // Stays MinValue unless a room is processed and the reservation
                                // carries a modification time; the MODIFY branch compares it with
                                // the stored booking's last change.
                                var dBuchungsdatum = DateTime.MinValue;



                                if (cReservierungenAntwort.List_Reservation[ir].sStatus != null)
                                {
                                    sAktion = cReservierungenAntwort.List_Reservation[ir].sStatus;
                                }


                                //Buchungsnummer
                                if (cReservierungenAntwort.List_Reservation[ir].Number != null)
                                {
                                    // Only numbers of type CRS count; when several are present the
                                    // last one wins, and with none sRes stays empty.
                                    for (int irn = 0; irn < cReservierungenAntwort.List_Reservation[ir].Number.Count; irn++)
                                    {
                                        if (cReservierungenAntwort.List_Reservation[ir].Number[irn].sType != null && cReservierungenAntwort.List_Reservation[ir].Number[irn].sType.ToUpper() == "CRS" && cReservierungenAntwort.List_Reservation[ir].Number[irn].sValue != null)
                                        {
                                            // sRes is the external reservation number: it is
                                            // stored on the booking, used to find earlier
                                            // versions, and returned in the commit status.
                                            sRes = cReservierungenAntwort.List_Reservation[ir].Number[irn].sValue;
                                        }
                                    }
                                }


                                //XML-Daten serialisieren
                                var cSerialXML = new XmlSerializer(typeof (Reservations.Reservation));
                                // The reservation is written back to UTF-8 XML on its own, so the
                                // stored booking keeps just its source data rather than the whole
                                // answer.
                                var sXmlEntity = f.Get_ResponseXml(cSerialXML, cReservierungenAntwort.List_Reservation[ir], null, "UTF-8");

                                //IBE-Objekt
                                var o = new IBE.V5.ZusammenfassungFunctions();
                                // The salutations and countries start as KeineAngabe and
                                // Deutschland and keep those values unless the orderer profile
                                // further down supplies gender or a country code.
                                var io = new IBE.V5.IBE
                                             {
                                                 List_BuchbareZimmer = new List<BuchbareZimmer>(),
                                                 sFremdsystemReservierungNr = sRes,
                                                 sQuelle = "Lanlavik",
                                                 sXml = sXmlEntity,
                                                 sHotelId = sHotelId,
                                                 enumBestellerAnrede = EnumAnrede.KeineAngabe,
                                                 enumRechnungAnrede = EnumAnrede.KeineAngabe,
                                                 enumBestellerLand = EnumLand.Deutschland,
                                                 enumRechnungLand = EnumLand.Deutschland
                                             };

                                // Filled from the last room rate that names a currency; an empty
                                // value leads to Euro in the switch near the end.
                                var sWaehrung = "";


                                //Kanal
                                if (cReservierungenAntwort.List_Reservation[ir].Channel != null && cReservierungenAntwort.List_Reservation[ir].Channel.sCode != null)
                                {
                                    // The channel code is kept as the customer source, separately
                                    // from the fixed source Lanlavik.
                                    io.sQuelleKunde = cReservierungenAntwort.List_Reservation[ir].Channel.sCode;
                                }


                                //Kreditkarte
                                if (cReservierungenAntwort.List_Reservation[ir].CreditCard != null && cReservierungenAntwort.List_Reservation[ir].CreditCard.Original != null)
                                {
                                    // Each card field is copied only when present, so missing
                                    // parts leave the booking's defaults untouched.
                                    if (cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sExpiry != null)
                                    {
                                        io.sKKGueltigBis = cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sExpiry;
                                    }
                                    if (cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sHolder != null)
                                    {
                                        io.sKKInhaber = cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sHolder;
                                    }
                                    if (cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sNumber != null)
                                    {
                                        // The card number goes into the token field and the CVC
                                        // into the token CVV field, exactly as received.
                                        io.sTokenKK = cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sNumber;
                                    }
                                    if (cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sType != null)
                                    {
                                        io.sKKTyp = cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sType;
                                    }
                                    if (cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sCVC != null)
                                    {
                                        io.sTokenKKCvv = cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.sCVC;
                                    }
                                    // The VCC flag matters only in combination with prepayment,
                                    // when the card amount is set per room below.
                                    bKKVCC = cReservierungenAntwort.List_Reservation[ir].CreditCard.Original.bVCC;
                                }


                                //Anzahlung
                                if (cReservierungenAntwort.List_Reservation[ir].Payment != null && cReservierungenAntwort.List_Reservation[ir].Payment.PrePayment != null)
                                {
                                    // Prepayment counts as present as soon as the element exists,
                                    // even when it has no amount.
                                    bPraepayment = true;
                                    if (cReservierungenAntwort.List_Reservation[ir].Payment.PrePayment.dAmount != null)
                                    {
                                        // The amount is stored in cents as text: 123.45 times 100
                                        // is 12345, rounded to the nearest whole number by
                                        // Convert.ToInt32.
                                        io.sKKBetrag = Convert.ToInt32(cReservierungenAntwort.List_Reservation[ir].Payment.PrePayment.dAmount*100).ToString();
                                    }
                                    // The prepayment type is used only when the card did not
                                    // already give a type, so the card type takes priority.
                                    if (cReservierungenAntwort.List_Reservation[ir].Payment.PrePayment.sTyp != null && String.IsNullOrWhiteSpace(io.sKKTyp))
                                    {
                                        io.sKKTyp = cReservierungenAntwort.List_Reservation[ir].Payment.PrePayment.sTyp;
                                    }
                                    if (cReservierungenAntwort.List_Reservation[ir].Payment.PrePayment.sReference != null)
                                    {
                                        // The payment reference becomes the card transaction id.
                                        io.sKKTransactionId = cReservierungenAntwort.List_Reservation[ir].Payment.PrePayment.sReference;
                                    }
                                }


                                //Zimmerbuchungen
                                if (cReservierungenAntwort.List_Reservation[ir].List_Room != null)
                                {
                                    // Every room becomes one BuchbareZimmer holding exactly one
                                    // Zimmer, one RatenArrangement and one Raten, and all four are
                                    // linked together only at the end of this pass.
                                    for (int iz = 0; iz < cReservierungenAntwort.List_Reservation[ir].List_Room.Count; iz++)
                                    {
                                        // DateTime.Now is the booking date only when the
                                        // reservation carries neither a creation nor a
                                        // modification time.
                                        var oBuchbaresZimmer = new BuchbareZimmer
                                                                   {
                                                                       bAktiv = true,
                                                                       DateTime_Buchungsdatum = DateTime.Now,
                                                                       List_Zimmer = new List<Zimmer>(),
                                                                       List_Extraleistungen = new List<Extraleistung>(),
                                                                       List_Verpflegungen = new List<Verpflegung>(),
                                                                       List_Gaeste = new List<Gast>()
                                                                   };
                                        // The Zimmer Id stays at its default when the room has no
                                        // id; the mapping below fills it otherwise.
                                        var oZimmer = new Zimmer
                                                          {
                                                              bAktiv = true,
                                                              List_RatenArrangement = new List<RatenArrangement>()
                                                          };

                                        var oRatenArrangement = new RatenArrangement
                                                                    {
                                                                        bAktiv = true,
                                                                        List_Raten = new List<Raten>()
                                                                    };

                                        var oRaten = new Raten
                                                         {
                                                             bAktiv = true,
                                                             List_Preise = new List<Preis>()
                                                         };

                                        // Remains Guid.Empty when the room has no rate or its code
                                        // has no mapping, which also switches off the meal price
                                        // split further down.
                                        var gRateId = Guid.Empty;

                                        // These three values are per room: bIsPackage chooses the
                                        // mapping type, dGesamtbretrag is the room's rate total
                                        // and dVPPreise collects the meal share taken out of it.
                                        bool bIsPackage = false;
                                        double dGesamtbretrag = 0;
                                        double dVPPreise = 0;


                                        //Zimmer
                                        if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].sId != null)
                                        {
                                            var sKatId = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].sId;
                                            // The external category id is mapped to an internal
                                            // Guid for this hotel and access.
                                            oZimmer.Id = f.Get_EinstellungIdZumMapping(sHotelId, sKatId, "LANLAVIK", "KATEGORIE_ID", cHotelZugang.Id.ToString(), "");
                                        }


                                        //DateTime_Buchungsdatum
                                        if (cReservierungenAntwort.List_Reservation[ir].DateTime_Modified != DateTime.MinValue)
                                        {
                                            // The modification time sets both the booking date and
                                            // the last-change date, and is also kept in
                                            // dBuchungsdatum for the MODIFY comparison.
                                            oBuchbaresZimmer.DateTime_Buchungsdatum = cReservierungenAntwort.List_Reservation[ir].DateTime_Modified;
                                            oBuchbaresZimmer.DateTime_DatumLetzteAenderung = cReservierungenAntwort.List_Reservation[ir].DateTime_Modified;
                                            dBuchungsdatum = cReservierungenAntwort.List_Reservation[ir].DateTime_Modified;
                                        }
                                        if (cReservierungenAntwort.List_Reservation[ir].DateTime_Created != DateTime.MinValue)
                                        {
                                            // Runs after the modification block, so when both
                                            // times are set the booking date is the creation time
                                            // while the last-change date keeps the modification
                                            // time.
                                            oBuchbaresZimmer.DateTime_Buchungsdatum = cReservierungenAntwort.List_Reservation[ir].DateTime_Created;
                                        }



                                        //Anreise / Abreise
                                        if (cReservierungenAntwort.List_Reservation[ir].Arrival != null)
                                        {
                                            // Arrival and departure belong to the reservation, so
                                            // every room assigns the same values to io; they must
                                            // be set before the add-on and price steps of the same
                                            // room, which use them.
                                            io.Anreise = cReservierungenAntwort.List_Reservation[ir].Arrival.DateTime_Date;
                                        }
                                        if (cReservierungenAntwort.List_Reservation[ir].Depature != null)
                                        {
                                            io.Abreise = cReservierungenAntwort.List_Reservation[ir].Depature.DateTime_Date;
                                        }


                                        //Personen / Kinder
                                        if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy != null)
                                        {
                                            if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy.List_Adult != null)
                                            {
                                                // Adults are counted from the list entries; the
                                                // count later multiplies the per-person meal prices.
                                                oBuchbaresZimmer.iAnzahlErwachsene = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy.List_Adult.Count;
                                            }

                                            //Kinder
                                            if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy.List_Child != null)
                                            {
                                                // The child count includes every child, even beyond
                                                // the ten age fields that the switch below can fill.
                                                oBuchbaresZimmer.iAnzahlKinder = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy.List_Child.Count;
                                                for (int ik = 0; ik < cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy.List_Child.Count; ik++)
                                                {
                                                    var dGeburtsdatum = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy.List_Child[ik].DateTime_DateOfBirth;
                                                    // Age is the year difference reduced by one when the
                                                    // birthday has not yet come this year: born in
                                                    // August with today in June and a year difference of
                                                    // 9 gives 8.
                                                    int iJahre = DateTime.Now.Year - dGeburtsdatum.Year;
                                                    if (dGeburtsdatum.Month > DateTime.Now.Month || (dGeburtsdatum.Month == DateTime.Now.Month && dGeburtsdatum.Day > DateTime.Now.Day))
                                                    {
                                                        iJahre--;
                                                    }
                                                    // A birth date left at DateTime.MinValue has year 1
                                                    // and yields an age above 1000; in that case the age
                                                    // given in the message is used instead.
                                                    if (iJahre > 1000)
                                                    {
                                                        iJahre = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Occupancy.List_Child[ik].iAge;
                                                    }

                                                    // Child positions are one-based: the first child
                                                    // fills iAlterKind1, and an eleventh or later child
                                                    // has no field and its age is dropped.
                                                    switch (ik + 1)
                                                    {
                                                        case 1:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind1 = iJahre;
                                                            break;
                                                        }
                                                        case 2:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind2 = iJahre;
                                                            break;
                                                        }
                                                        case 3:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind3 = iJahre;
                                                            break;
                                                        }
                                                        case 4:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind4 = iJahre;
                                                            break;
                                                        }
                                                        case 5:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind5 = iJahre;
                                                            break;
                                                        }
                                                        case 6:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind6 = iJahre;
                                                            break;
                                                        }
                                                        case 7:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind7 = iJahre;
                                                            break;
                                                        }
                                                        case 8:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind8 = iJahre;
                                                            break;
                                                        }
                                                        case 9:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind9 = iJahre;
                                                            break;
                                                        }
                                                        case 10:
                                                        {
                                                            oBuchbaresZimmer.iAlterKind10 = iJahre;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        //Raten
                                        if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate != null)
                                        {
                                            // The numeric rate id is turned into text because the
                                            // mapping lookups take string codes.
                                            string sRateId = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.lId.ToString();

                                            if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.bIsPackage)
                                            {
                                                // The flag can only become true here, and it is
                                                // reset for every room.
                                                bIsPackage = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.bIsPackage;
                                            }

                                            if (bIsPackage)
                                            {
                                                // A package rate maps through the arrangement table
                                                // and sets the arrangement id, which also keeps this
                                                // room out of the meal price split.
                                                gRateId = f.Get_EinstellungIdZumMapping(sHotelId, sRateId, "LANLAVIK", "ARRANGEMENT_ID", cHotelZugang.Id.ToString(), "");
                                                oRatenArrangement.ArrangementId = gRateId;
                                            }
                                            else
                                            {
                                                // A normal rate maps through the rate-category
                                                // table; the arrangement id stays unset.
                                                gRateId = f.Get_EinstellungIdZumMapping(sHotelId, sRateId, "LANLAVIK", "RATE_KATEGORIE_ID", cHotelZugang.Id.ToString(), "");
                                            }

                                            // The rate total is the room's full price, from which
                                            // the meal share is taken away after the price split.
                                            dGesamtbretrag = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.dTotalAmount;


                                            if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.List_PerDay != null)
                                            {
                                                // One Preis per day in the message; the date is cut
                                                // to its Date part so that the price split can match
                                                // days by date alone.
                                                for (int id = 0; id < cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.List_PerDay.Count; id++)
                                                {
                                                    double dPreisNormal = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.List_PerDay[id].dAmount;
                                                    oRaten.List_Preise.Add(new Preis
                                                                               {
                                                                                   dPreisNormal = dPreisNormal,
                                                                                   Datum = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.List_PerDay[id].DateTime_Date.Date
                                                                               });
                                                }
                                            }

                                            if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.sCurrency != null)
                                            {
                                                // A later room overwrites the currency of an earlier
                                                // one, so the last non-null value decides for the
                                                // whole booking.
                                                sWaehrung = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].Rate.sCurrency;
                                            }

                                        }

                                        //Extraleistungen
                                        if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn != null)
                                        {
                                            // Room add-ons are mapped first as meal supplements
                                            // and, when that fails, as extra services; an add-on
                                            // with neither mapping is dropped.
                                            for (int ieZ = 0; ieZ < cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn.Count; ieZ++)
                                            {
                                                string sExtraLeistungId = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn[ieZ].lId.ToString();
                                                // A hit in the supplement mapping makes the add-on a
                                                // Verpflegung in the else branch below.
                                                Guid gExtraLeistungId = f.Get_IdZumMappingIxneDex(sHotelId, sExtraLeistungId, "LANLAVIK", "HPVPZUSCHLAG_ID", "HPVPZUSCHLAEGE", cHotelZugang.Id.ToString());

                                                //Extraleistung
                                                if (gExtraLeistungId == Guid.Empty)
                                                {
                                                    // Only reached when no supplement mapping exists; an
                                                    // empty result here skips the add-on entirely.
                                                    gExtraLeistungId = f.Get_EinstellungIdZumMapping(sHotelId,
                                                                                                     sExtraLeistungId,
                                                                                                     "LANLAVIK",
                                                                                                     "EXTRALEISTUNG_ID",
                                                                                                     cHotelZugang.Id.ToString(), "");
                                                    if (gExtraLeistungId != Guid.Empty)
                                                    {
                                                        // Unit price and total start equal; only a per-day
                                                        // category multiplies the total by the night count.
                                                        double dEinzelpreis = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn[ieZ].dTotalAmount;
                                                        double dGesamtpreis = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn[ieZ].dTotalAmount;
                                                        // The night count is the whole days between arrival
                                                        // and departure, for example 3 for a stay of three
                                                        // nights.
                                                        int iTageZahl = io.Abreise.Subtract(io.Anreise).Days;

                                                        // For room add-ons the pricing type stays ProZimmer
                                                        // in every case, whereas the reservation-level
                                                        // add-ons below switch to ProZimmerProTag for
                                                        // per-day categories.
                                                        ExtraleistungDaten.EnumPreisgestaltung enumPreisgestaltung = ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;

                                                        // sPricingCategory must be non-null here; a null
                                                        // value throws and ends the run through the catch
                                                        // block. Unknown categories keep total equal to unit
                                                        // price.
                                                        switch (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn[ieZ].sPricingCategory.ToUpper())
                                                        {
                                                            case "PERDAY":
                                                                // PERDAY and PERDAYANDPIECE are handled the same
                                                                // way: an amount of 10 over 3 nights gives a total
                                                                // of 30.
                                                                dGesamtpreis = dEinzelpreis * iTageZahl;
                                                                break;
                                                            case "PERDAYANDPIECE":
                                                                dGesamtpreis = dEinzelpreis * iTageZahl;
                                                                break;
                                                        }

                                                        // The message's count goes into iMenge but is not
                                                        // multiplied into the price for extra services.
                                                        oBuchbaresZimmer.List_Extraleistungen.Add(new Extraleistung
                                                                                                      {
                                                                                                          Id = gExtraLeistungId,
                                                                                                          iMenge = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn[ieZ].iCount,
                                                                                                          dPreis = dGesamtpreis,
                                                                                                          dEinzelpreis = dEinzelpreis,
                                                                                                          enumPreisgestaltung = enumPreisgestaltung
                                                                                                      });
                                                    }
                                                }
                                                else //Verpflegung
                                                {
                                                    // For meal supplements the price is the add-on total
                                                    // multiplied by its count, for example 20 times 2
                                                    // gives 40.
                                                    oBuchbaresZimmer.List_Verpflegungen.Add(
                                                        new Verpflegung
                                                            {
                                                                bAktiv = true,
                                                                Id = gExtraLeistungId,
                                                                dPreis = cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn[ieZ].dTotalAmount *
                                                                         cReservierungenAntwort.List_Reservation[ir].List_Room[iz].List_AddOn[ieZ].iCount
                                                            });
                                                }
                                            }
                                        }


                                        //Sonderwünsche
                                        if (cReservierungenAntwort.List_Reservation[ir].List_Comment != null)
                                        {
                                            // Reservation comments are appended to every room of
                                            // the reservation, each followed by ", ", so the text
                                            // keeps a trailing separator.
                                            for (int ic = 0; ic < cReservierungenAntwort.List_Reservation[ir].List_Comment.Count; ic++)
                                            {
                                                if (cReservierungenAntwort.List_Reservation[ir].List_Comment[ic].sComment != null)
                                                {
                                                    oBuchbaresZimmer.sSonderwuensche += cReservierungenAntwort.List_Reservation[ir].List_Comment[ic].sComment + ", ";
                                                }
                                            }
                                        }
                                        if (cReservierungenAntwort.List_Reservation[ir].List_Message != null)
                                        {
                                            for (int icc = 0; icc < cReservierungenAntwort.List_Reservation[ir].List_Message.Count; icc++)
                                            {
                                                if (cReservierungenAntwort.List_Reservation[ir].List_Message[icc].sNotes != null)
                                                {
                                                    // Message notes are appended after the comments, in
                                                    // the same format.
                                                    oBuchbaresZimmer.sSonderwuensche += cReservierungenAntwort.List_Reservation[ir].List_Message[icc].sNotes + ", ";
                                                }
                                            }
                                        }


                                        //Raumwünsche
                                        if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].RoomRequests != null)
                                        {
                                            // Room requests are appended last and belong only to
                                            // this room.
                                            for (int irw = 0; irw < cReservierungenAntwort.List_Reservation[ir].List_Room[iz].RoomRequests.Count; irw++)
                                            {
                                                if (cReservierungenAntwort.List_Reservation[ir].List_Room[iz].RoomRequests[irw].sRemarks != null)
                                                {
                                                    oBuchbaresZimmer.sSonderwuensche += cReservierungenAntwort.List_Reservation[ir].List_Room[iz].RoomRequests[irw].sRemarks + ", ";
                                                }
                                            }
                                        }

                                        // Reservation-level add-ons are processed only for the
                                        // first room, so they are attached once and not repeated
                                        // on every room.
                                        if (cReservierungenAntwort.List_Reservation[ir].List_AddOn != null && iz == 0)
                                        {
                                            for (int ieZ = 0; ieZ < cReservierungenAntwort.List_Reservation[ir].List_AddOn.Count; ieZ++)
                                            {
                                                string sExtraLeistungId = cReservierungenAntwort.List_Reservation[ir].List_AddOn[ieZ].lId.ToString();
                                                // Same two-step mapping as for room add-ons:
                                                // supplement first, then extra service, otherwise
                                                // dropped.
                                                Guid gExtraLeistungId = f.Get_IdZumMappingIxneDex(sHotelId, sExtraLeistungId, "LANLAVIK", "HPVPZUSCHLAG_ID", "HPVPZUSCHLAEGE", cHotelZugang.Id.ToString());

                                                //Extraleistung
                                                if (gExtraLeistungId == Guid.Empty)
                                                {
                                                    gExtraLeistungId = f.Get_EinstellungIdZumMapping(sHotelId,
                                                                                                     sExtraLeistungId,
                                                                                                     "LANLAVIK",
                                                                                                     "EXTRALEISTUNG_ID",
                                                                                                     cHotelZugang.Id.ToString(), "");
                                                    if (gExtraLeistungId != Guid.Empty)
                                                    {
                                                        double dEinzelpreis = cReservierungenAntwort.List_Reservation[ir].List_AddOn[ieZ].dTotalAmount;
                                                        double dGesamtpreis = cReservierungenAntwort.List_Reservation[ir].List_AddOn[ieZ].dTotalAmount;
                                                        // Uses the same night count as room add-ons, based
                                                        // on the reservation's arrival and departure.
                                                        int iTageZahl = io.Abreise.Subtract(io.Anreise).Days;

                                                        ExtraleistungDaten.EnumPreisgestaltung enumPreisgestaltung = ExtraleistungDaten.EnumPreisgestaltung.ProZimmer;

                                                        // As above, a null category throws; only the two
                                                        // per-day categories change total and pricing type.
                                                        switch (cReservierungenAntwort.List_Reservation[ir].List_AddOn[ieZ].sPricingCategory.ToUpper())
                                                        {
                                                            case "PERDAY":
                                                                dGesamtpreis = dEinzelpreis * iTageZahl;
                                                                // Per-day add-ons at this level are stored as priced
                                                                // per room and day.
                                                                enumPreisgestaltung = ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag;
                                                                break;
                                                            case "PERDAYANDPIECE":
                                                                dGesamtpreis = dEinzelpreis * iTageZahl;
                                                                enumPreisgestaltung = ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag;
                                                                break;
                                                        }

                                                        oBuchbaresZimmer.List_Extraleistungen.Add(new Extraleistung
                                                                                                      {
                                                                                                          Id = gExtraLeistungId,
                                                                                                          iMenge = cReservierungenAntwort.List_Reservation[ir].List_AddOn[ieZ].iCount,
                                                                                                          dPreis = dGesamtpreis,
                                                                                                          dEinzelpreis = dEinzelpreis,
                                                                                                          enumPreisgestaltung = enumPreisgestaltung
                                                                                                      });
                                                    }
                                                }
                                                else //Verpflegung
                                                {
                                                    // Same price rule as room-level meal supplements:
                                                    // total times count.
                                                    oBuchbaresZimmer.List_Verpflegungen.Add(
                                                        new Verpflegung
                                                        {
                                                            bAktiv = true,
                                                            Id = gExtraLeistungId,
                                                            dPreis = cReservierungenAntwort.List_Reservation[ir].List_AddOn[ieZ].dTotalAmount *
                                                                     cReservierungenAntwort.List_Reservation[ir].List_AddOn[ieZ].iCount
                                                        });
                                                }
                                            }
                                        }

                                        //Personendaten
                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo != null)
                                        {
                                            // Only GUEST profiles whose room GUID matches this
                                            // room's GUID become guests of this room; profiles
                                            // without a GUID are not assigned to any room.
                                            for (int ip = 0; ip < cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo.Count; ip++)
                                            {
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].sType != null && cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].sType.Trim().ToUpper() == "GUEST")
                                                {
                                                    if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].sRoomGuid != null
                                                        && cReservierungenAntwort.List_Reservation[ir].List_Room[iz].sRoomGUID != null
                                                        && cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].sRoomGuid == cReservierungenAntwort.List_Reservation[ir].List_Room[iz].sRoomGUID) //Zuordnung
                                                    {
                                                        // Guests are numbered from 1 in the order their
                                                        // profiles appear.
                                                        var oGast = new Gast
                                                                        {
                                                                            iNummer = oBuchbaresZimmer.List_Gaeste.Count + 1
                                                                        };

                                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal != null)
                                                        {
                                                            if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGivenname != null)
                                                            {
                                                                oGast.sVorname = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGivenname;
                                                            }
                                                            if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sLastname != null)
                                                            {
                                                                oGast.sNachname = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sLastname;
                                                            }
                                                            if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGender != null)
                                                            {
                                                                // Gender is compared after trimming and
                                                                // upper-casing, so female, FEMALE and Female all
                                                                // give Frau; any other value gives KeineAngabe.
                                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGender.Trim().ToUpper() == "FEMALE")
                                                                {
                                                                    oGast.enumAnrede = EnumAnrede.Frau;
                                                                }
                                                                else if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGender.Trim().ToUpper() == "MALE")
                                                                {
                                                                    oGast.enumAnrede = EnumAnrede.Herr;
                                                                }
                                                                else
                                                                {
                                                                    oGast.enumAnrede = EnumAnrede.KeineAngabe;
                                                                }
                                                            }
                                                        }

                                                        // A matching profile without personal data is still
                                                        // added as a numbered guest with empty name fields.
                                                        oBuchbaresZimmer.List_Gaeste.Add(oGast);
                                                    }
                                                }
                                            }
                                        }



                                        //Preisberechnung
                                        if (gRateId != Guid.Empty && !bIsPackage && oBuchbaresZimmer.List_Verpflegungen.Count == 0)
                                        {
                                            // Reached only for a mapped, non-package rate when no
                                            // add-on already produced a Verpflegung. Prices are
                                            // requested from arrival up to the day before
                                            // departure, which is the last night of the stay.
                                            var aPreisliste = clsHPVP.Get_Preise(sHotelId, "Connect",
                                                                                    io.Anreise,
                                                                                    io.Abreise.Subtract(
                                                                                        new TimeSpan(1, 0, 0, 0)),
                                                                                    gRateId);
                                            if (aPreisliste != null)
                                            {
                                                if (aPreisliste.L_P != null)
                                                {
                                                    // Only the price entry whose VId equals the mapped
                                                    // rate is used; without it nothing is split and
                                                    // dVPPreise stays 0.
                                                    Preise Preise_Temp =
                                                        aPreisliste.L_P.FirstOrDefault(
                                                            oPreise => (oPreise.VId == gRateId));
                                                    if (Preise_Temp != null)
                                                    {
                                                        if (Preise_Temp.L_PD != null)
                                                        {
                                                            // For each day the meal price is multiplied by the
                                                            // adults and taken out of that day's room price: 15
                                                            // for 2 adults over 3 nights gives dVPPreise 90, and
                                                            // each matched day loses 30.
                                                            for (int iTag = 0; iTag < Preise_Temp.L_PD.Count; iTag++)
                                                            {
                                                                dVPPreise = dVPPreise + (Preise_Temp.L_PD[iTag].dPreis * oBuchbaresZimmer.iAnzahlErwachsene);
                                                                // Days without a per-day room price still add to
                                                                // dVPPreise but have no price to reduce.
                                                                Preis oPreis = oRaten.List_Preise.FirstOrDefault(oTag => ((oTag.Datum.Date == Preise_Temp.L_PD[iTag].Datum.Date) ));
                                                                if (oPreis != null)
                                                                {
                                                                    oPreis.dPreisNormal -= (Preise_Temp.L_PD[iTag].dPreis * oBuchbaresZimmer.iAnzahlErwachsene);
                                                                }
                                                            }
                                                        }
                                                        // The summed meal share becomes one Verpflegung
                                                        // carrying the rate Guid as its id, even when it is
                                                        // 0 because the price list had no days.
                                                        oBuchbaresZimmer.List_Verpflegungen.Add(new Verpflegung
                                                                                                    {
                                                                                                        bAktiv = true,
                                                                                                        dPreis = dVPPreise,
                                                                                                        Id = gRateId
                                                                                                    });
                                                    }
                                                }
                                            }
                                        }

                                        // The rate and the room keep the total minus the meal
                                        // share, while the booking total below adds the full
                                        // amount, meals included.
                                        oRaten.dGesamtpreis = dGesamtbretrag - dVPPreise;
                                        oBuchbaresZimmer.dGesamtpreis = dGesamtbretrag - dVPPreise;
                                        // Each room adds its rate total, so this ends up as the
                                        // sum over all rooms.
                                        io.dGesamtpreis += dGesamtbretrag;


                                        //KKBetrag aus Sicherheitsgründen
                                        if ((!bPraepayment) && (bKKVCC))
                                        {
                                            // With a VCC and no prepayment, the booking card
                                            // amount is rebuilt after every room from the running
                                            // total, so after the last room it covers all rooms,
                                            // for example rooms of 200 and 150 give 35000.
                                            io.sKKBetrag = Convert.ToInt32(io.dGesamtpreis*100).ToString();
                                        }

                                        if (bPraepayment || bKKVCC)
                                        {
                                            // Each room stores the prepaid amount when prepayment
                                            // exists, otherwise its own full rate total in cents.
                                            oBuchbaresZimmer.sKKBetrag = bPraepayment ? io.sKKBetrag : Convert.ToInt32(dGesamtbretrag*100).ToString();
                                        }

                                        // The chain is linked only now, after all lists are
                                        // filled; the booking lists rooms in message order.
                                        oRatenArrangement.List_Raten.Add(oRaten);
                                        oZimmer.List_RatenArrangement.Add(oRatenArrangement);
                                        oBuchbaresZimmer.List_Zimmer.Add(oZimmer);
                                        io.List_BuchbareZimmer.Add(oBuchbaresZimmer);
                                    }
                                }


                                //Gastdaten
                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo != null)
                                {
                                    // ORDERER profiles fill the booker fields; with several
                                    // orderers, later ones overwrite earlier values.
                                    for (int ip = 0; ip < cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo.Count; ip++)
                                    {
                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].sType != null && cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].sType.Trim().ToUpper() == "ORDERER")
                                        {
                                            //Adresse
                                            if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address != null)
                                            {
                                                for (int ipa = 0; ipa < cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address.Count; ipa++)
                                                {
                                                    // Only BILLING addresses are used; other address
                                                    // types are ignored.
                                                    if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sType != null && cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sType.Trim().ToUpper() == "BILLING")
                                                    {
                                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sAddressLine1 != null)
                                                        {
                                                            // Address lines are joined with "; " and the last
                                                            // two characters are cut off: Main St and Apt 4
                                                            // become "Main St; Apt 4".
                                                            io.sBestellerStrasse = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sAddressLine1 + "; ";
                                                        }
                                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sAddressLine2 != null)
                                                        {
                                                            io.sBestellerStrasse += cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sAddressLine2 + "; ";
                                                        }
                                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sAddressLine3 != null)
                                                        {
                                                            io.sBestellerStrasse += cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sAddressLine3 + "; ";
                                                        }
                                                        if (io.sBestellerStrasse != null && io.sBestellerStrasse.Length > 0)
                                                        {
                                                            io.sBestellerStrasse = io.sBestellerStrasse.Substring(0,io.sBestellerStrasse.Length - 2);
                                                        }

                                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sCity != null)
                                                        {
                                                            io.sBestellerOrt = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sCity;
                                                        }
                                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sPostalCode != null)
                                                        {
                                                            io.sBestellerPlz = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].sPostalCode;
                                                        }
                                                        if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].Country != null && cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].Country.sIsoCode != null)
                                                        {
                                                            // The ISO code is turned into the country enum,
                                                            // replacing the Deutschland default.
                                                            io.enumBestellerLand = f.Get_Land(cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].List_Address[ipa].Country.sIsoCode);
                                                        }
                                                    }
                                                }
                                            }

                                            //Kommunikation
                                            if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication != null)
                                            {
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sEmail != null)
                                                {
                                                    // Email, fax and phone are copied only when present
                                                    // and otherwise keep earlier values.
                                                    io.sBestellerEmail = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sEmail;
                                                }
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sFax != null)
                                                {
                                                    io.sBestellerFax = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sFax;
                                                }
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sPhone != null)
                                                {
                                                    io.sBestellerTelefon = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sPhone;
                                                }
                                                // A mobile number is appended after the phone with
                                                // ", " as separator, or stands alone when no phone
                                                // was set.
                                                if (!String.IsNullOrWhiteSpace(cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sMobile))
                                                {
                                                    if (!String.IsNullOrWhiteSpace(io.sBestellerTelefon))
                                                    { io.sBestellerTelefon += ", "; }
                                                    io.sBestellerTelefon += cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Communication.sMobile;
                                                }
                                            }

                                            //Firma
                                            if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Company != null)
                                            {
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Company.sName != null)
                                                {
                                                    // The company name is stored as the booker's
                                                    // company.
                                                    io.sBestellerFirma = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Company.sName;
                                                }
                                            }

                                            //Persönliches
                                            if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal != null)
                                            {
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGender != null)
                                                {
                                                    // Same gender mapping as for guests, applied to the
                                                    // booker's salutation.
                                                    if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGender.Trim().ToUpper() == "FEMALE")
                                                    {
                                                        io.enumBestellerAnrede = EnumAnrede.Frau;
                                                    }
                                                    else if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGender.Trim().ToUpper() == "MALE")
                                                    {
                                                        io.enumBestellerAnrede = EnumAnrede.Herr;
                                                    }
                                                    else
                                                    {
                                                        io.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                                    }
                                                }
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGivenname != null)
                                                {
                                                    io.sBestellerVorname = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sGivenname;
                                                }
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sMiddlename != null)
                                                {
                                                    // The middle name is appended with a leading space,
                                                    // so without a given name the first name begins with
                                                    // that space.
                                                    io.sBestellerVorname += " " + cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sMiddlename;
                                                }
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sLastname != null)
                                                {
                                                    io.sBestellerNachname = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sLastname;
                                                }
                                                if (cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sTitle != null)
                                                {
                                                    // The title is copied as given, without mapping.
                                                    io.sBestellerTitel = cReservierungenAntwort.List_Reservation[ir].List_ProfileInfo[ip].Personal.sTitle;
                                                }
                                            }
                                        }
                                    }
                                }


                                io.sHotelId = sHotelId;

                                // Only EUR, GBP, USD and CHF are recognized, case-insensitively
                                // after trimming; any other or missing code becomes Euro.
                                switch (sWaehrung.Trim().ToUpper())
                                {
                                    case "EUR":
                                        io.enumWaehrung = EnumWaehrung.Euro;
                                        break;
                                    case "GBP":
                                        io.enumWaehrung = EnumWaehrung.BritischePfund;
                                        break;
                                    case "USD":
                                        io.enumWaehrung = EnumWaehrung.Dollar;
                                        break;
                                    case "CHF":
                                        io.enumWaehrung = EnumWaehrung.SchweizerFranken;
                                        break;
                                    default:
                                        io.enumWaehrung = EnumWaehrung.Euro;
                                        break;
                                }

                                

                                // The action is compared case-insensitively after trimming;
                                // statuses other than NEW, MODIFY and CANCEL store nothing.
                                if (sAktion.Trim().ToUpper() == "NEW")
                                {
                                    // A reservation whose external number already exists is
                                    // skipped without error and still acknowledged as successful,
                                    // so a repeated NEW does not create a second booking.
                                    if (!f.Check_ReservierungVorhanden(sHotelId, "", sRes))
                                    {
                                        // Insert_Buchung takes io by reference; statistics are
                                        // written only when it reports success.
                                        if (o.Insert_Buchung(ref io, "", "", false, false, true))
                                        {
                                            f.Write_StatistikV5(io, "Lanlavik");
                                        }
                                        else
                                        {
                                            // A failed insert changes only the status sent back;
                                            // the loop continues with the next reservation.
                                            bResOk = false;
                                        }
                                    }
                                }
                                else if (sAktion.Trim().ToUpper() == "MODIFY")
                                {
                                    // These collect the internal number and code of the last
                                    // replaced booking so that the new version can be linked to
                                    // it.
                                    var sMutterResNr = "";
                                    var sVaterResCode = "";
                                    var sFremdsystemReservierungNr = io.sFremdsystemReservierungNr;

                                    // Looks up a stored booking by the external number; an Id of
                                    // Guid.Empty means none is left.
                                    var oResA = f.Get_ReservierungAltV5(sFremdsystemReservierungNr, sHotelId, "", "", false, "", true);
                                    // When the stored last-change time equals the incoming
                                    // modification time, this version is treated as already
                                    // imported and nothing changes, while the status still reports
                                    // success.
                                    if (oResA.DatumLetzteAenderung != dBuchungsdatum)
                                    {
                                        if (oResA.Id != Guid.Empty)
                                        {
                                            // Every stored version is marked as processed, its
                                            // availability and statistics are updated, and the
                                            // lookup is repeated; the loop ends only when the
                                            // lookup returns an empty Id, so it relies on the
                                            // status change removing that booking from the
                                            // results.
                                            while (oResA.Id != Guid.Empty)
                                            {
                                                f.Set_StatusReservierungBearbeitet(oResA.Id, sHotelId);

                                                //zu selektierende Raten
                                                f.Set_VerfuegbarkeitBuchungBearbeitet(oResA);

                                                f.Write_StatistikBearbeitetV5(oResA, "Lanlavik");

                                                // Overwritten on each pass, so the new booking is
                                                // linked to the last booking found before the loop
                                                // ended.
                                                sMutterResNr = oResA.sResNr;
                                                sVaterResCode = oResA.sResCode;
                                                oResA = f.Get_ReservierungAltV5(sFremdsystemReservierungNr, sHotelId, "", "", false, "", true);
                                            }
                                        }


                                        // When no earlier booking exists the numbers stay empty
                                        // and the booking is inserted without a link.
                                        if (o.Insert_Buchung(ref io, sMutterResNr, sVaterResCode, false, false, true, true))
                                        {
                                            f.Write_StatistikV5(io, "Lanlavik");
                                        }
                                        else
                                        {
                                            bResOk = false;
                                        }
                                    }
                                }
                                else if (sAktion.Trim().ToUpper() == "CANCEL")
                                {
                                    var sResFremdId = io.sFremdsystemReservierungNr;

                                    // Every stored booking with this external number is deleted in
                                    // turn, repeating the lookup after each delete.
                                    var oResA = f.Get_ReservierungAltV5(sResFremdId, sHotelId, "", "", false, "", true);
                                    if (oResA.Id != Guid.Empty)
                                    {
                                        // The loop stops at the first failed delete, which leaves
                                        // bResOk false for the status.
                                        while (oResA.Id != Guid.Empty && bResOk)
                                        {
                                            bResOk = cIBE.Delete_Reservierung(oResA, false, "Lanlavik", "");
                                            oResA = f.Get_ReservierungAltV5(sResFremdId, sHotelId, "", "", false, "", true);
                                        }
                                    }
                                }

                                // The external number goes back in the status, empty when the
                                // message carried no CRS number.
                                cResStatus.Reservations.Numbers.sValue = sRes;

                                if (bResOk)
                                {
                                    // 1 is sent when bResOk is still true, otherwise 4.
                                    cResStatus.Reservations.sStatus = "1";
                                }
                                else
                                {
                                    cResStatus.Reservations.sStatus = "4";
                                }

                                //Benachrichtigungantwort schreiben
                                var stringResponse = cCommitRequest.Send_Antwort(cResStatus, sHotelId);


                                //Benachrichtigung-Request durch API senden
                                var cReqCol = new System.Collections.Specialized.NameValueCollection();
                                // The provider name and password come from Common and travel as
                                // request parameters with the POST.
                                cReqCol.Add("provider_name", Common.sSystemDirs21Benutzername);
                                cReqCol.Add("provider_password", Common.sSystemDirs21Passwort);
                                // The status text is posted as text/xml; this happens once per
                                // reservation, whatever the action did.
                                var sReqRes = f.Send_Request("https://v3.pms.lanlavik.de/api/default/commit", stringResponse, "", "", "text/xml", false, cReqCol, "POST");

                                // Both the sent status and the received answer are written to the
                                // webservice log under this hotel.
                                f.Write_ProtokollWebservice("Connect", stringResponse, "CommitRequest", "https://v3.pms.lanlavik.de/api/default/commit Request", sHotelId, "Lanlavik");
                                f.Write_ProtokollWebservice("Connect", sReqRes, "CommitRequest", "https://v3.pms.lanlavik.de/api/default/commit Response", sHotelId, "Lanlavik");
                            }
                        }
                    }
                }
                else
                {
                    // An answer containing an error is forwarded to support; no reservation is
                    // read and no commit is sent.
                    f.Write_EmailFehlerConnectFuerSupport(sHotelId, sXml, "", "Lanlavik");
                }
            }
            catch (Exception ex)
            {
                // The error is logged and emailed with the class and method name, then rethrown,
                // so the caller also sees the failure.
                f.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                f.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion


    }
}
