/*
 * Imports the reservations in one channel manager retrieval response into the hotel's booking
 * store. Save_Reservierungen deserializes the OTA XML and turns each hotel reservation into an IBE
 * booking object. It takes orderer data, external ids and comments from the global info, and
 * builds rooms, services, guest counts, guests and nightly prices from the room stays. Functions
 * helper lookups map external codes to internal ids and find bookings already stored under the
 * same external reservation number. Status CO deletes every matching stored reservation; other
 * reservations are inserted as new, or, when a differing modification date marks a change, replace
 * the stored ones after these are marked as processed. Any exception is written to the error log
 * and sent as an error email, which ends the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.IBE.V5;
using Stornierung = IxneDex.BusinessLayer.IBE.V5.StornierungFunctions;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Tomas
{
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    using Reservierung = global::IxneDex.BusinessLayer.IBE.V5.Reservierung;
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
    /// <summary>
    /// Holds no fields, so each call to Save_Reservierungen depends only on its arguments and on
    /// the helper objects it creates itself.
    /// </summary>
    public class OTA_ResRetrieveRSFunctions
    {
        #region Konstruktoren
        #endregion

        #region Methoden

        /// <summary>
        /// Parses sXml and stores each reservation in it for sHotelId; Tomas_Temp supplies the
        /// active flag and the Id that scopes every code mapping lookup. The result shows only in
        /// stored bookings, statistics and error logs, since nothing is returned or rethrown.
        /// </summary>
        public void Save_Reservierungen(String sHotelId, String sXml, global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Tomas Tomas_Temp)
        {
            // Created outside the try block so that the catch block can use the same helper for
            // logging.
            Functions uf = new Functions();

            // One try block wraps the whole reservation loop, so an exception in any reservation
            // also stops the processing of every later reservation in the same XML.
            try
            {

                // Null, empty or whitespace XML does nothing and logs nothing.
                if (!String.IsNullOrWhiteSpace(sXml))
                {
                    Int32 iReservierung;

                    TomasFunctions tf = new TomasFunctions();
                    // Used only for the deletions triggered by status CO.
                    Stornierung sf = new Stornierung();
                    // Performs the actual insert of each finished booking object.
                    ZusammenfassungFunctions zf = new ZusammenfassungFunctions();

                    // The default namespace given here has to match the namespace of the incoming
                    // root element; otherwise Deserialize throws and the run ends in the catch
                    // block.
                    System.Xml.Serialization.XmlSerializer oBuchungenRS = new System.Xml.Serialization.XmlSerializer(typeof(OTA_ResRetrieveRS.BuchungenRS), "http://www.opentravel.org/OTA/2003/05");

                    // Malformed XML also makes Deserialize throw, which is logged by the catch
                    // block.
                    OTA_ResRetrieveRS.BuchungenRS BuchungenRS_Temp = (OTA_ResRetrieveRS.BuchungenRS)oBuchungenRS.Deserialize(new System.IO.StringReader(sXml));

                    // A response without a reservation list is a no-op.
                    if (BuchungenRS_Temp != null && BuchungenRS_Temp.List_HotelReservation != null)
                    {
                        // Reservations are handled in document order, and each builds and saves
                        // its own booking independently of the others.
                        for (iReservierung = 0; iReservierung < BuchungenRS_Temp.List_HotelReservation.Count; iReservierung++)
                        {
                            // The hotel id check runs again for every reservation; if it fails,
                            // the reservation is skipped without any log entry.
                            if (uf.Check_HotelId(sHotelId))
                            {
                                // With inactive settings every reservation is skipped silently; a
                                // null Tomas_Temp throws here and ends in the catch block.
                                if ((Tomas_Temp.bAktiv))
                                {
                                    // A fresh booking object per reservation, so no customer or
                                    // room data carries over from the previous reservation.
                                    IBE.V5.IBE ibe_Temp = new IBE.V5.IBE();
                                    ibe_Temp.sHotelId = sHotelId;
                                    // The same source tag "Tomas" is passed to the deletion and
                                    // statistics calls below.
                                    ibe_Temp.sQuelle = "Tomas";

                                    // Salutations start as none; the profile loop below may
                                    // overwrite the orderer salutation, but the billing salutation
                                    // keeps this default.
                                    ibe_Temp.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                    ibe_Temp.enumRechnungAnrede = EnumAnrede.KeineAngabe;

                                    // Both countries default to Germany; only the orderer country
                                    // can change, through a country code in a profile address.
                                    ibe_Temp.enumBestellerLand = EnumLand.Deutschland;
                                    ibe_Temp.enumRechnungLand = EnumLand.Deutschland;

                                    // Filled with one entry per room stay whose category maps to
                                    // an internal id.
                                    ibe_Temp.List_BuchbareZimmer = new List<BuchbareZimmer>();

                                    // Holds the last modification time only when it differs from
                                    // the booking date and is MinValue otherwise; that sentinel
                                    // later decides between saving a new booking and saving a
                                    // change.
                                    DateTime DateTime_DatumLetzteAenderung = DateTime.MinValue;

                                    // Declared per reservation, so the currency code of the last
                                    // room rate that has one wins across all room stays; an empty
                                    // value later falls back to Euro.
                                    String Waehrung = "";

                                    // Collects the comment texts of the reservation and is copied
                                    // unchanged into every room.
                                    String sSonderwuensche = "";

                                    // The external reservation number; it keys the existence
                                    // check, the cancellation lookup and the modification lookup
                                    // below.
                                    String sFremdsystemReservierungNr = "";

                                    // A missing status stays empty and is treated like every
                                    // status other than CO.
                                    String sResStatus = "";

                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].sResStatus != null)
                                    {
                                        sResStatus = BuchungenRS_Temp.List_HotelReservation[iReservierung].sResStatus;
                                    }

                                    // Without global info the booking gets no external number,
                                    // orderer data or comments, and the lookups below run with an
                                    // empty external number.
                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo != null)
                                    {
                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment != null)
                                        {
                                            for (Int32 iKommentar = 0; iKommentar < BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment.Count; iKommentar++)
                                            {
                                                // Comments whose text is null, empty or whitespace
                                                // are left out.
                                                if (!String.IsNullOrWhiteSpace(BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment[iKommentar].sText))
                                                {
                                                    // Every kept text is followed by ", ", e.g. the
                                                    // texts "Late arrival" and "Cot" give "Late arrival,
                                                    // Cot, ".
                                                    sSonderwuensche = sSonderwuensche + BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_Comment[iKommentar].sText + ", ";
                                                }
                                            }
                                        }

                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID != null)
                                        {
                                            // With several reservation ids, the last non-null
                                            // value and the last non-null source context win; each
                                            // is taken on its own, so the two may come from
                                            // different entries.
                                            for (Int32 iResIds = 0; iResIds < BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID.Count; iResIds++)
                                            {
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iResIds].sResID_Value != null)
                                                {
                                                    // Written to the booking and to the local variable
                                                    // that later keys the lookups.
                                                    ibe_Temp.sFremdsystemReservierungNr = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iResIds].sResID_Value;

                                                    sFremdsystemReservierungNr = ibe_Temp.sFremdsystemReservierungNr;
                                                }

                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iResIds].sResID_SourceContext != null)
                                                {
                                                    ibe_Temp.sQuelleKunde = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_HotelReservationID[iResIds].sResID_SourceContext;
                                                }
                                            }
                                        }

                                        // Profiles overwrite the orderer fields one after another,
                                        // so with several profiles the last one that carries a
                                        // field decides it.
                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo != null)
                                        {
                                            for (Int32 iProfilInfos = 0; iProfilInfos < BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo.Count; iProfilInfos++)
                                            {
                                                // Profiles without a profile or customer element are
                                                // skipped entirely.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer != null)
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName != null)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sNameType != null)
                                                        {
                                                            // Compared after trimming and upper-casing, so
                                                            // "frau" or " Frau " also match; any other non-null
                                                            // name type resets the salutation to none.
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sNameType.Trim().ToUpper() == "FRAU")
                                                            {
                                                                ibe_Temp.enumBestellerAnrede = EnumAnrede.Frau;
                                                            }
                                                            else if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sNameType.Trim().ToUpper() == "HERR")
                                                            {
                                                                ibe_Temp.enumBestellerAnrede = EnumAnrede.Herr;
                                                            }
                                                            else
                                                            {
                                                                ibe_Temp.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                                            }
                                                        }

                                                        // Name parts are copied only when present, so a
                                                        // missing given name or surname keeps the value an
                                                        // earlier profile set.
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sGivenName != null)
                                                        {
                                                            ibe_Temp.sBestellerVorname = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sGivenName;
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sSurname != null)
                                                        {
                                                            ibe_Temp.sBestellerNachname = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sSurname;
                                                        }
                                                    }

                                                    // The orderer email comes from the customer element,
                                                    // next to the person name.
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.sEmail != null)
                                                    {
                                                        ibe_Temp.sBestellerEmail = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.sEmail;
                                                    }

                                                    // Address parts are copied one by one when present;
                                                    // missing ones keep earlier values.
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address != null)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.sAddressLine != null)
                                                        {
                                                            ibe_Temp.sBestellerStrasse = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.sAddressLine;
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.sCityName != null)
                                                        {
                                                            ibe_Temp.sBestellerOrt = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.sCityName;
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.sPostalCode != null)
                                                        {
                                                            ibe_Temp.sBestellerPlz = BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.sPostalCode;
                                                        }

                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.CountryName != null)
                                                        {
                                                            // The country code goes through Get_Land; without a
                                                            // code the Germany default stays.
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.CountryName.sCode != null)
                                                            {
                                                                ibe_Temp.enumBestellerLand = uf.Get_Land(BuchungenRS_Temp.List_HotelReservation[iReservierung].ResGlobalInfo.List_ProfileInfo[iProfilInfos].Profile.Customer.Address.CountryName.sCode);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Status CO, after trimming and upper-casing, is a
                                    // cancellation: no rooms are built and nothing is inserted for
                                    // this reservation.
                                    if (sResStatus.Trim().ToUpper() == "CO")
                                    {
                                        // Looks up a stored reservation by external number and
                                        // hotel; an Id of Guid.Empty is treated as no match.
                                        Reservierung Reservierung_Storno = uf.Get_ReservierungAltV5(sFremdsystemReservierungNr, sHotelId, "", "", false, "", true);

                                        if (Reservierung_Storno.Id != Guid.Empty)
                                        {
                                            // Repeats delete and lookup until no match remains, so
                                            // every stored reservation with this external number
                                            // is removed. The loop ends only once the lookup
                                            // returns an empty Id, so each deletion has to take
                                            // that reservation out of the lookup's results. A
                                            // cancellation for an unknown number changes nothing.
                                            while (Reservierung_Storno.Id != Guid.Empty)
                                            {
                                                // Deletes the matched reservation with source
                                                // "Tomas".
                                                sf.Delete_Reservierung(Reservierung_Storno, false, "Tomas", "");

                                                Reservierung_Storno = uf.Get_ReservierungAltV5(sFremdsystemReservierungNr, sHotelId, "", "", false, "", true);
                                            }
                                        }

                                    }
                                    else
                                    {
                                        //############################################Reservierungsschleife

                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay != null)
                                        {
                                            // Each room stay becomes its own bookable room holding
                                            // exactly one Zimmer, one rate arrangement and one
                                            // rate. They are assembled bottom-up and attached to
                                            // the booking at the end only if the room category
                                            // maps.
                                            for (Int32 iZimmer = 0; iZimmer < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay.Count; iZimmer++)
                                            {
                                                // Every list on the room is created empty, so the
                                                // code below can add to it without null checks.
                                                BuchbareZimmer BuchbareZimmer_Temp = new BuchbareZimmer();
                                                BuchbareZimmer_Temp.bAktiv = true;

                                                BuchbareZimmer_Temp.List_Zimmer = new List<Zimmer>();

                                                BuchbareZimmer_Temp.List_Extraleistungen = new List<Extraleistung>();

                                                BuchbareZimmer_Temp.List_Verpflegungen = new List<Verpflegung>();

                                                BuchbareZimmer_Temp.List_Gaeste = new List<Gast>();

                                                // Every room of the reservation gets the same
                                                // special request text.
                                                BuchbareZimmer_Temp.sSonderwuensche = sSonderwuensche;

                                                // Its Id stays Guid.Empty until a room type code
                                                // maps, and that decides at the end whether the room
                                                // stay is kept.
                                                Zimmer Zimmer_Temp = new Zimmer();
                                                Zimmer_Temp.bAktiv = true;

                                                Zimmer_Temp.List_RatenArrangement = new List<RatenArrangement>();

                                                RatenArrangement RatenArrangement_Temp = new RatenArrangement();
                                                RatenArrangement_Temp.bAktiv = true;

                                                RatenArrangement_Temp.List_Raten = new List<Raten>();

                                                // Collects the total price, the meal share and,
                                                // later, one price per night for this room stay.
                                                Raten Raten_Temp = new Raten();
                                                Raten_Temp.bAktiv = true;

                                                Raten_Temp.List_Preise = new List<Preis>();

                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].sCreateDateTime != null)
                                                {
                                                    // The booking date of the reservation is set on each
                                                    // room.
                                                    BuchbareZimmer_Temp.DateTime_Buchungsdatum = uf.Get_Datetime(BuchungenRS_Temp.List_HotelReservation[iReservierung].sCreateDateTime);
                                                }

                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].sLastModifyDateTime != null)
                                                {
                                                    // The creation and modification stamps belong to the
                                                    // reservation, so each room stay repeats the same
                                                    // comparison.
                                                    DateTime_DatumLetzteAenderung = uf.Get_Datetime(BuchungenRS_Temp.List_HotelReservation[iReservierung].sLastModifyDateTime);

                                                    // A modification time equal to the booking date
                                                    // counts as unchanged; the shared variable is reset
                                                    // to MinValue, so the booking is handled as new
                                                    // rather than as a change. The last room stay
                                                    // processed leaves the final value, and without room
                                                    // stays it stays MinValue.
                                                    if (DateTime_DatumLetzteAenderung != BuchbareZimmer_Temp.DateTime_Buchungsdatum)
                                                    {
                                                        BuchbareZimmer_Temp.DateTime_DatumLetzteAenderung = DateTime_DatumLetzteAenderung;
                                                    }
                                                    else
                                                    {
                                                        DateTime_DatumLetzteAenderung = DateTime.MinValue;
                                                    }
                                                }

                                                // Services are linked by reference: each service RPH
                                                // on the room stay is looked up among the
                                                // reservation's services.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_ServiceRPH != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_Service != null)
                                                {
                                                    for (Int32 iService = 0; iService < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_ServiceRPH.Count; iService++)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_ServiceRPH[iService].sRPH != null)
                                                        {
                                                            // The first service with a matching RPH is used; an
                                                            // RPH that matches no service is skipped.
                                                            OTA_ResRetrieveRS.Service Service_Temp = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_Service.FirstOrDefault(x => x.sServiceRPH == BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_ServiceRPH[iService].sRPH);

                                                            if (Service_Temp != null)
                                                            {
                                                                if (Service_Temp.sServiceInventoryCode != null)
                                                                {
                                                                    // A service code is first mapped as an extra, scoped
                                                                    // to this hotel and this Tomas setting.
                                                                    Guid sZusammenfassungExtraleistungId = uf.Get_IdZumMappingIxneDex(sHotelId, Service_Temp.sServiceInventoryCode, "TOMAS", "EXTRALEISTUNG_ID", "EXTRALEISTUNG", Tomas_Temp.Id.ToString());

                                                                    // If it does not map as an extra, it is tried as a
                                                                    // board surcharge; a code that maps to neither is
                                                                    // dropped without notice.
                                                                    if (sZusammenfassungExtraleistungId == Guid.Empty)
                                                                    {
                                                                        sZusammenfassungExtraleistungId = uf.Get_IdZumMappingIxneDex(sHotelId, Service_Temp.sServiceInventoryCode, "TOMAS", "HPVPZUSCHLAG_ID", "HPVPZUSCHLAEGE", Tomas_Temp.Id.ToString());

                                                                        if (sZusammenfassungExtraleistungId != Guid.Empty)
                                                                        {
                                                                            // A mapped board surcharge becomes a meal entry on
                                                                            // this room, carrying the mapped id.
                                                                            Verpflegung Verpflegung_Temp = new Verpflegung();
                                                                            Verpflegung_Temp.bAktiv = true;

                                                                            Verpflegung_Temp.Id = sZusammenfassungExtraleistungId;

                                                                            // A service without fee details still gets its meal
                                                                            // entry, with a price of zero.
                                                                            if (Service_Temp.ServiceDetails != null && Service_Temp.ServiceDetails.List_Fee != null)
                                                                            {
                                                                                for (Int32 iGebuehren = 0; iGebuehren < Service_Temp.ServiceDetails.List_Fee.Count; iGebuehren++)
                                                                                {
                                                                                    // Fees without an amount are skipped; the others are
                                                                                    // parsed with Get_Double and added up into the meal
                                                                                    // price.
                                                                                    if (Service_Temp.ServiceDetails.List_Fee[iGebuehren].sBetrag != null)
                                                                                    {
                                                                                        Verpflegung_Temp.dPreis = Verpflegung_Temp.dPreis + uf.Get_Double(Service_Temp.ServiceDetails.List_Fee[iGebuehren].sBetrag, true);

                                                                                        Raten_Temp.dPreisanteilVerpflegung = Raten_Temp.dPreisanteilVerpflegung + Verpflegung_Temp.dPreis;
                                                                                    }
                                                                                }
                                                                            }

                                                                            // Added whether or not any fee had an amount.
                                                                            BuchbareZimmer_Temp.List_Verpflegungen.Add(Verpflegung_Temp);
                                                                        }
                                                                    }
                                                                    else
                                                                    {
                                                                        // A mapped extra is added with quantity 1.
                                                                        Extraleistung Extraleistung_Temp = new Extraleistung();
                                                                        Extraleistung_Temp.Id = sZusammenfassungExtraleistungId;

                                                                        Extraleistung_Temp.iMenge = 1;

                                                                        if (Service_Temp.ServiceDetails != null && Service_Temp.ServiceDetails.List_Fee != null)
                                                                        {
                                                                            for (Int32 iGebuehren = 0; iGebuehren < Service_Temp.ServiceDetails.List_Fee.Count; iGebuehren++)
                                                                            {
                                                                                if (Service_Temp.ServiceDetails.List_Fee[iGebuehren].sBetrag != null)
                                                                                {
                                                                                    // The total and the unit price both receive the sum
                                                                                    // of the fee amounts, e.g. fees parsing to 12.5 and
                                                                                    // 7.5 give 20 in each field.
                                                                                    Extraleistung_Temp.dPreis = Extraleistung_Temp.dPreis + uf.Get_Double(Service_Temp.ServiceDetails.List_Fee[iGebuehren].sBetrag, true);

                                                                                    Extraleistung_Temp.dEinzelpreis = Extraleistung_Temp.dEinzelpreis + uf.Get_Double(Service_Temp.ServiceDetails.List_Fee[iGebuehren].sBetrag, true);

                                                                                    Raten_Temp.dPreisanteilVerpflegung = Raten_Temp.dPreisanteilVerpflegung + Extraleistung_Temp.dPreis;
                                                                                }
                                                                            }
                                                                        }

                                                                        // Added even without fee details, in which case both
                                                                        // prices stay zero.
                                                                        BuchbareZimmer_Temp.List_Extraleistungen.Add(Extraleistung_Temp);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                }

                                                // Arrival and departure are stored on the booking,
                                                // not on the room, so each room stay with valid
                                                // dates overwrites them. The nightly split below
                                                // uses whatever dates are set when that room stay is
                                                // reached.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].TimeSpan != null)
                                                {
                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].TimeSpan.sStart != null)
                                                    {
                                                        String sAnreise = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].TimeSpan.sStart;

                                                        // Dates rejected by Check_Datum leave the previous
                                                        // arrival untouched.
                                                        if (uf.Check_Datum(sAnreise))
                                                        {
                                                            ibe_Temp.Anreise = Convert.ToDateTime(sAnreise);
                                                        }
                                                    }

                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].TimeSpan.sEnd != null)
                                                    {
                                                        String sAbreise = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].TimeSpan.sEnd;

                                                        // The same check guards the departure.
                                                        if (uf.Check_Datum(sAbreise))
                                                        {
                                                            ibe_Temp.Abreise = Convert.ToDateTime(sAbreise);
                                                        }
                                                    }
                                                }

                                                // With several room types, the last one that has a
                                                // code decides the category.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType != null)
                                                {
                                                    for (Int32 iKategorien = 0; iKategorien < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType.Count; iKategorien++)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType[iKategorien].sRoomTypeCode != null)
                                                        {
                                                            String sKategorie = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomType[iKategorien].sRoomTypeCode;

                                                            // The category code is mapped within this hotel and
                                                            // Tomas setting; a result of Guid.Empty later causes
                                                            // the whole room stay to be discarded.
                                                            Zimmer_Temp.Id = uf.Get_EinstellungIdZumMapping(sHotelId, sKategorie, "TOMAS", "KATEGORIE_ID", Tomas_Temp.Id.ToString(), "");
                                                        }
                                                    }
                                                }

                                                // The after-tax totals of all room rates on this
                                                // room stay are added up into the total price of its
                                                // one rate.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate != null)
                                                {
                                                    for (Int32 iPreise = 0; iPreise < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate.Count; iPreise++)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iPreise].Total != null)
                                                        {
                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iPreise].Total.sAmountAfterTax != null)
                                                            {
                                                                Raten_Temp.dGesamtpreis = Raten_Temp.dGesamtpreis + uf.Get_Double(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iPreise].Total.sAmountAfterTax, true);
                                                            }

                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iPreise].Total.sCurrencyCode != null)
                                                            {
                                                                // Overwrites the reservation-wide currency, so the
                                                                // last code seen in any room stay decides.
                                                                Waehrung = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].List_RoomRate[iPreise].Total.sCurrencyCode;
                                                            }
                                                        }
                                                    }
                                                }

                                                // Guest count entries with an age count as children,
                                                // entries without an age as adults; counts of the
                                                // same kind are added up per room.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount != null)
                                                {
                                                    for (Int32 iGaeste = 0; iGaeste < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount.Count; iGaeste++)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge != null)
                                                        {
                                                            // The child count grows by the entry's count before
                                                            // the age is stored, and the age goes into the slot
                                                            // numbered by the new total. E.g. an entry with
                                                            // count 1 and age 5 gives iAnzahlKinder 1 and
                                                            // iAlterKind1 5; a next entry with count 2 and age 8
                                                            // raises the count to 3 and sets iAlterKind3 to 8,
                                                            // leaving iAlterKind2 unset.
                                                            BuchbareZimmer_Temp.iAnzahlKinder = BuchbareZimmer_Temp.iAnzahlKinder + uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sCount);

                                                            // Totals of 0 or above 10 match no case, so no age
                                                            // is stored for them.
                                                            switch (BuchbareZimmer_Temp.iAnzahlKinder)
                                                            {
                                                                case 1:
                                                                    BuchbareZimmer_Temp.iAlterKind1 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 2:
                                                                    BuchbareZimmer_Temp.iAlterKind2 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 3:
                                                                    BuchbareZimmer_Temp.iAlterKind3 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 4:
                                                                    BuchbareZimmer_Temp.iAlterKind4 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 5:
                                                                    BuchbareZimmer_Temp.iAlterKind5 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 6:
                                                                    BuchbareZimmer_Temp.iAlterKind6 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 7:
                                                                    BuchbareZimmer_Temp.iAlterKind7 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 8:
                                                                    BuchbareZimmer_Temp.iAlterKind8 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 9:
                                                                    BuchbareZimmer_Temp.iAlterKind9 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;

                                                                case 10:
                                                                    BuchbareZimmer_Temp.iAlterKind10 = uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sAge);
                                                                    break;
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Entries without an age add their count to the
                                                            // adults.
                                                            BuchbareZimmer_Temp.iAnzahlErwachsene = BuchbareZimmer_Temp.iAnzahlErwachsene + uf.Get_Integer(BuchungenRS_Temp.List_HotelReservation[iReservierung].List_RoomStay[iZimmer].GuestCounts.List_GuestCount[iGaeste].sCount);
                                                        }
                                                    }
                                                }

                                                // Guests come from the reservation-level list, so
                                                // every room stay of the reservation receives the
                                                // same complete guest list.
                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest != null)
                                                {
                                                    for (Int32 iGaeste = 0; iGaeste < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest.Count; iGaeste++)
                                                    {
                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo != null)
                                                        {
                                                            for (Int32 iProfilInfos = 0; iProfilInfos < BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo.Count; iProfilInfos++)
                                                            {
                                                                // Each profile that has a customer element becomes
                                                                // one guest; others are skipped.
                                                                if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile != null && BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer != null)
                                                                {
                                                                    Gast Gast_Temp = new Gast();

                                                                    // Guests are numbered from 1 in the order they are
                                                                    // added to this room, e.g. two guests with one
                                                                    // profile each get 1 and 2.
                                                                    Gast_Temp.iNummer = BuchbareZimmer_Temp.List_Gaeste.Count + 1;

                                                                    // The salutation is none unless a name type says
                                                                    // Frau or Herr.
                                                                    Gast_Temp.enumAnrede = EnumAnrede.KeineAngabe;

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName != null)
                                                                    {
                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sNameType != null)
                                                                        {
                                                                            // Same trimmed, upper-cased matching as for the
                                                                            // orderer.
                                                                            if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sNameType.Trim().ToUpper() == "FRAU")
                                                                            {
                                                                                Gast_Temp.enumAnrede = EnumAnrede.Frau;
                                                                            }
                                                                            else if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sNameType.Trim().ToUpper() == "HERR")
                                                                            {
                                                                                Gast_Temp.enumAnrede = EnumAnrede.Herr;
                                                                            }
                                                                            else
                                                                            {
                                                                                Gast_Temp.enumAnrede = EnumAnrede.KeineAngabe;
                                                                            }
                                                                        }

                                                                        // Given name, surname and email are copied only when
                                                                        // present.
                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sGivenName != null)
                                                                        {
                                                                            Gast_Temp.sVorname = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sGivenName;
                                                                        }

                                                                        if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sSurname != null)
                                                                        {
                                                                            Gast_Temp.sNachname = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.PersonName.sSurname;
                                                                        }
                                                                    }

                                                                    if (BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.sEmail != null)
                                                                    {
                                                                        Gast_Temp.sEmail = BuchungenRS_Temp.List_HotelReservation[iReservierung].List_ResGuest[iGaeste].List_ProfileInfo[iProfilInfos].Profile.Customer.sEmail;
                                                                    }

                                                                    // Added even when the customer has no name or email.
                                                                    BuchbareZimmer_Temp.List_Gaeste.Add(Gast_Temp);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Nightly prices are built only for a positive
                                                // total; a zero total leaves the rate without any
                                                // per-day prices.
                                                if (Raten_Temp.dGesamtpreis > 0)
                                                {
                                                    // Average per night from the total and the whole
                                                    // days between arrival and departure, e.g. 300 over
                                                    // 3 days gives 100.
                                                    Double dDurchschnittsPreis = Raten_Temp.dGesamtpreis / (ibe_Temp.Abreise.Subtract(ibe_Temp.Anreise)).Days;
                                                    Double dRestpreis = Raten_Temp.dGesamtpreis;

                                                    // One price per day from arrival up to but not
                                                    // including departure; the loop does not run when
                                                    // departure is not after arrival.
                                                    for (DateTime dDatum = ibe_Temp.Anreise; dDatum < ibe_Temp.Abreise; dDatum = dDatum.AddDays(1))
                                                    {
                                                        // The last night is found by comparing dates only,
                                                        // ignoring time of day.
                                                        if (dDatum.AddDays(1).Date == ibe_Temp.Abreise.Date)
                                                        {
                                                            // The last night takes the remainder instead of the
                                                            // average, so the nightly prices add up to the
                                                            // total. E.g. 300 over 3 nights gives 100, 100 and
                                                            // the remaining 100, and any rounding difference of
                                                            // the division lands on that night.
                                                            dDurchschnittsPreis = dRestpreis;
                                                        }

                                                        Raten_Temp.List_Preise.Add(new Preis { Datum = dDatum, dPreisNormal = dDurchschnittsPreis });

                                                        // The remainder shrinks by each price added, which
                                                        // is what the last night receives.
                                                        dRestpreis = dRestpreis - dDurchschnittsPreis;
                                                    }
                                                }

                                                // A room stay whose category did not map is
                                                // discarded with its prices, services and guests. If
                                                // no room stay maps, the booking is saved with an
                                                // empty room list.
                                                if (Zimmer_Temp.Id != Guid.Empty)
                                                {
                                                    // Links rate, arrangement, room and bookable room
                                                    // into the booking, in that order.
                                                    RatenArrangement_Temp.List_Raten.Add(Raten_Temp);

                                                    Zimmer_Temp.List_RatenArrangement.Add(RatenArrangement_Temp);

                                                    BuchbareZimmer_Temp.List_Zimmer.Add(Zimmer_Temp);

                                                    ibe_Temp.List_BuchbareZimmer.Add(BuchbareZimmer_Temp);
                                                }
                                            }
                                        }

                                        // The hotel id is set again, and the full response XML,
                                        // including any other reservations in it, is stored on
                                        // every booking built from it.
                                        ibe_Temp.sHotelId = sHotelId;
                                        ibe_Temp.sXml = sXml;

                                        // The currency code is trimmed and upper-cased; codes
                                        // other than these four, and an empty one, fall back to
                                        // Euro.
                                        switch (Waehrung.Trim().ToUpper())
                                        {
                                            case "EUR":
                                                ibe_Temp.enumWaehrung = EnumWaehrung.Euro;
                                                break;
                                            case "GBP":
                                                ibe_Temp.enumWaehrung = EnumWaehrung.BritischePfund;
                                                break;
                                            case "USD":
                                                ibe_Temp.enumWaehrung = EnumWaehrung.Dollar;
                                                break;
                                            case "CHF":
                                                ibe_Temp.enumWaehrung = EnumWaehrung.SchweizerFranken;
                                                break;
                                            default:
                                                ibe_Temp.enumWaehrung = EnumWaehrung.Euro;
                                                break;
                                        }

                                        // True only when a room stay supplied a modification time
                                        // that differs from the booking date.
                                        Boolean bAenderung = (DateTime_DatumLetzteAenderung != DateTime.MinValue);

                                        // An unknown external number is inserted as a new booking,
                                        // with bAenderung passed through so that a booking first
                                        // seen in a changed state is flagged as a change.
                                        if (!uf.Check_ReservierungVorhanden(sHotelId, "", sFremdsystemReservierungNr))
                                        {
                                            if (zf.Insert_Buchung(ref ibe_Temp, "", "", false, false, true, bAenderung))
                                            {
                                                // Statistics are written only when the insert
                                                // reports success.
                                                uf.Write_StatistikV5(ibe_Temp, "Tomas");
                                            }
                                        }
                                        else if (bAenderung)
                                        {
                                            // A known external number with a modification date
                                            // replaces its stored versions. A known number without
                                            // one is not saved again, so repeated deliveries of an
                                            // unchanged booking are not duplicated.
                                            String sResNrAlt = "";
                                            String sResCodeAlt = "";

                                            // Same lookup by external number as for cancellations.
                                            Reservierung Reservierung_Temp = uf.Get_ReservierungAltV5(sFremdsystemReservierungNr, sHotelId, "", "", false, "", true);

                                            if (Reservierung_Temp.Id != Guid.Empty)
                                            {
                                                // Reservation number and code of the first stored
                                                // match are carried over, so the new booking is
                                                // inserted under them.
                                                sResNrAlt = Reservierung_Temp.sResNr;
                                                sResCodeAlt = Reservierung_Temp.sResCode;


                                                // Every stored match is marked as processed and
                                                // passed to the availability and statistics helpers
                                                // for processed bookings. The loop ends only once
                                                // the lookup returns an empty Id, so the marking has
                                                // to take each reservation out of the lookup's
                                                // results.
                                                while (Reservierung_Temp.Id != Guid.Empty)
                                                {
                                                    uf.Set_StatusReservierungBearbeitet(Reservierung_Temp.Id, sHotelId);

                                                    uf.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_Temp);

                                                    uf.Write_StatistikBearbeitetV5(Reservierung_Temp, "Tomas");

                                                    // Fetches the next stored match, if any.
                                                    Reservierung_Temp = uf.Get_ReservierungAltV5(sFremdsystemReservierungNr, sHotelId, "", "", false, "", true);
                                                }
                                            }

                                            // Inserted with the old number and code and the change
                                            // flag set; if no stored match was found, both stay
                                            // empty.
                                            if (zf.Insert_Buchung(ref ibe_Temp, sResNrAlt, sResCodeAlt, false, false, true, true))
                                            {
                                                // Statistics only follow a successful insert, as for
                                                // new bookings.
                                                uf.Write_StatistikV5(ibe_Temp, "Tomas");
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
                // Logs the area, class name, method name, message and stack trace for the hotel.
                uf.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // The error is also sent by email; the exception is not rethrown, so the caller
                // cannot tell a failed run from a successful one.
                uf.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        #endregion
    }
}
