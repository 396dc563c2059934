/*
 * Receives a Feratel OTA_HotelResModifyNotifRQ message as XML, deserializes it, and for each
 * HotelResModify either deletes the stored reservations matching its external reservation number
 * or rebuilds the booking as an IBE object and saves it through
 * ZusammenfassungFunctions.Insert_Buchung. The hotel is identified from the room stays' hotel
 * codes, which are mapped to an internal id, checked, and written back through the ref parameter.
 * Room stays whose room id maps to a category become bookable rooms, and others may map to extra
 * services that are attached to the first room. The reply is an OTA_HotelResModifyNotifRS XML
 * string from OTA_HotelResModifyNotifRSFunctions: the first error ends processing with an error
 * reply, otherwise a success reply is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Web;
using System.Reflection;

using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;


namespace IxneDex.BusinessLayer.Webservice.Channelmanager.Feratel
{
    using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
    using Extraleistung = global::IxneDex.BusinessLayer.IBE.V5.Extraleistung;
    using Gast = global::IxneDex.BusinessLayer.IBE.V5.Gast;
 using IxneDex = global::IxneDex;
 /// <summary>
 /// Holds no state; every call to Save_Reservierung creates its own helper objects, so one instance
 /// can serve repeated calls.
 /// </summary>
 public class OTA_HotelResModifyNotifRQFunctions
{
    public OTA_HotelResModifyNotifRQFunctions()
    {
    }

    /// <summary>
    /// Returns the reply XML for the whole message. sHotelId is both input and output: it starts as
    /// the caller's hotel id and is replaced whenever a room stay carries a hotel code, so after
    /// the call it holds the id mapped last. Exceptions are logged, emailed and rethrown rather
    /// than turned into an error reply.
    /// </summary>
    public string Save_Reservierung(ref string sHotelId, string sXml)
    {
        // Declared outside the try block so the catch block can use it for error logging.
        var oFunctions = new Functions();

        try
        {
            // Interface name passed to Check_Schnittstelle and used in the permission error text.
            var sSchnittstelle = "Feratel";
            ZusammenfassungFunctions oZusammenfassungFunctions = new ZusammenfassungFunctions();
            StornierungFunctions oStornierungFunctions = new StornierungFunctions();
            FeratelFunctions oFeratelFunctions = new FeratelFunctions();
            OTA_HotelResModifyNotifRSFunctions oOTA_HotelResModifyNotifRSFunctions = new OTA_HotelResModifyNotifRSFunctions();
            // Reply object that Create_Error fills by ref; it stays empty unless an error occurs,
            // and Create_Success serializes it at the end.
            OTA_HotelResModifyNotifRS.Reservierungen Reservierungen_Result = new OTA_HotelResModifyNotifRS.Reservierungen();

            var oXmlSerializer = new XmlSerializer(typeof(OTA_HotelResModifyNotifRQ.Reservierungen));
            // A malformed document or an unexpected root element makes Deserialize throw, which
            // goes to the catch block and is rethrown.
            var oReservierungen = (OTA_HotelResModifyNotifRQ.Reservierungen)oXmlSerializer.Deserialize(new StringReader(sXml));

            // A message without HotelResModify elements skips all work and still gets a success
            // reply.
            if (oReservierungen != null && oReservierungen.List_HotelResModify != null)
            {
                for (int i = 0; i < oReservierungen.List_HotelResModify.Count; i++)
                {
                    var oXmlSerializerIndex = new XmlSerializer(typeof(OTA_HotelResModifyNotifRQ.HotelResModify));
                    // Each HotelResModify is serialized back to XML on its own and stored as the
                    // booking's sXml, so a saved booking keeps only its own part of the message.
                    string sXmlNode = oFunctions.Get_ResponseXml(oXmlSerializerIndex, oReservierungen.List_HotelResModify[i], null, "UTF-8");

                    var List_Extraleistungen = new List<Extraleistung>();

                    // Buyer and invoice salutation and country start as KeineAngabe and
                    // Deutschland; the guest profile below may overwrite the buyer values, while
                    // the invoice values keep these defaults.
                    var oIBE_Temp = new IxneDex.BusinessLayer.IBE.V5.IBE
                    {
                        sQuelle = "Feratel",
                        sXml = sXmlNode,
                        sHotelId = sHotelId,
                        enumBestellerAnrede = EnumAnrede.KeineAngabe,
                        enumRechnungAnrede = EnumAnrede.KeineAngabe,
                        enumBestellerLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
                        enumRechnungLand = IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Deutschland,
                        List_BuchbareZimmer = new List<BuchbareZimmer>()
                    };

                    string sHotelResId = "";
                    string sHinweise = "";
                    // Stays empty when the element has no ResStatus, which sends the element down
                    // the modify path instead of cancellation.
                    string sResStatus = "";
                    string sHotelCode = "";
                    string sMappingEinstellung = "";

                    if(oReservierungen.List_HotelResModify[i].sResStatus != null)
                    {
                        sResStatus = oReservierungen.List_HotelResModify[i].sResStatus;
                    }

                    if (oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID != null)
                    {
                        for (int j = 0; j < oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID.Count; j++)
                        {
                            // IDs of type 40 are ignored; among the others, the last one with a
                            // value becomes the external reservation number and the last one with
                            // a source becomes sQuelleKunde. Example: IDs (40, 'A') then (any
                            // other type, 'B') give sHotelResId 'B'.
                            if(oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID[j].sResID_Type != null && oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID[j].sResID_Type != "40")
                            {
                                if (oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID[j].sResID_Value != null)
                                {
                                    sHotelResId = oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID[j].sResID_Value;
                                }

                                if (oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID[j].sResID_Source != null)
                                {
                                    oIBE_Temp.sQuelleKunde = oReservierungen.List_HotelResModify[i].ResGlobalInfo.List_HotelResModifyID[j].sResID_Source;
                                }
                            }
                        }
                    }

                    if (oReservierungen.List_HotelResModify[i].List_RoomStay != null)
                    {
                        // Every room stay is checked, not just the first: a stay with a hotel code
                        // remaps sHotelId, and a stay without one is checked against the current
                        // id, starting with the value passed in.
                        for (int j = 0; j < oReservierungen.List_HotelResModify[i].List_RoomStay.Count; j++)
                        {
                            if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].BasicPropertyInfo != null && oReservierungen.List_HotelResModify[i].List_RoomStay[j].BasicPropertyInfo.sHotelCode != null)
                            {
                                sHotelCode = oReservierungen.List_HotelResModify[i].List_RoomStay[j].BasicPropertyInfo.sHotelCode;
                                // The internal id returned for the Feratel hotel code overwrites
                                // the ref parameter, so the caller sees it too.
                                sHotelId = oFunctions.Get_HotelIdIxneDex(sHotelCode, "FERATEL");
                            }

                            // The first failing check returns an error reply at once, so later
                            // HotelResModify elements are not processed, while earlier ones stay
                            // saved or cancelled.
                            if (!oFunctions.Check_HotelId(sHotelId))
                            {
                                return oOTA_HotelResModifyNotifRSFunctions.Create_Error(ref Reservierungen_Result, "6", "392", "Cannot find hotelier with code " + sHotelCode, sHotelId);
                            }

                            // A known hotel must also pass Check_Schnittstelle for the Feratel
                            // interface before any data is changed.
                            if (!oFunctions.Check_Schnittstelle(sHotelId, sSchnittstelle, ""))
                            {
                                return oOTA_HotelResModifyNotifRSFunctions.Create_Error(ref Reservierungen_Result, "6", "180", "Hotelier with code " + sHotelCode + " does not allow " + sSchnittstelle + " to alter data", sHotelId);
                            }
                        }
                    }

                    // The Feratel configuration is looked up with the last hotel code seen, which
                    // is empty when no room stay carried one; its Id later scopes every mapping
                    // lookup.
                    IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel oFeratel = oFeratelFunctions.Get_Feratel(sHotelId, "Webservice", sHotelCode);

                    // Without an active configuration that accepts reservations, the element is
                    // skipped silently and the message can still end in a success reply.
                    if (oFeratel != null && oFeratel.bAktiv && oFeratel.bReservierungen)
                    {

                        // The comparison ignores case and surrounding spaces, so ' Cancelled '
                        // also cancels.
                        if (sResStatus.Trim().ToUpper() == "CANCELLED")
                        {
                            // Cancellation deletes every stored reservation found for the external
                            // number: the lookup runs again after each delete until it returns an
                            // empty Id, so the loop ends only once Delete_Reservierung makes the
                            // record no longer found.
                            var Reservierung_Temp = oFunctions.Get_ReservierungAltV5(sHotelResId, sHotelId, "", "", false, "", true);

                            if (Reservierung_Temp.Id != Guid.Empty)
                            {
                                while (Reservierung_Temp.Id != Guid.Empty)
                                {
                                    oStornierungFunctions.Delete_Reservierung(Reservierung_Temp, false, "Feratel");

                                    Reservierung_Temp = oFunctions.Get_ReservierungAltV5(sHotelResId, sHotelId, "", "", false, "", true);
                                }
                            }
                            else
                            {
                                // Cancelling an unknown reservation number is an error that stops
                                // the whole message.
                                return oOTA_HotelResModifyNotifRSFunctions.Create_Error(ref Reservierungen_Result, "1", "3201", "The supplier confirmation number is missing or invalid", sHotelId);
                            }
                            // A cancelled element builds no booking; the loop moves on to the next
                            // HotelResModify.
                            continue;
                        }

                        // Modify path: each room stay becomes a bookable room, an extra service,
                        // or nothing, depending on how its room id maps.
                        if (oReservierungen.List_HotelResModify[i].List_RoomStay != null)
                        {
                            for (int j = 0; j < oReservierungen.List_HotelResModify[i].List_RoomStay.Count; j++)
                            {
                                // Chain BuchbareZimmer, Zimmer, RatenArrangement, Raten, Preis is
                                // built fresh for each room stay and linked together only when the
                                // stay maps to a category.
                                var oBuchbareZimmer_Temp = new BuchbareZimmer
                                {
                                    bAktiv = true,
                                    List_Zimmer = new List<Zimmer>(),
                                    List_Extraleistungen = new List<Extraleistung>(),
                                    List_Verpflegungen = new List<Verpflegung>(),
                                    List_Gaeste = new List<Gast>()
                                };

                                var oZimmer_Temp = new Zimmer
                                {
                                    bAktiv = true,
                                    List_RatenArrangement = new List<RatenArrangement>()
                                };

                                var oRatenArrangement_Temp = new RatenArrangement
                                {
                                    bAktiv = true,
                                    List_Raten = new List<Raten>()
                                };

                                var oRaten_Temp = new Raten
                                {
                                    bAktiv = true,
                                    List_Preise = new List<Preis>()
                                };

                                // sMappingWert stays empty and gMappingId stays Guid.Empty when
                                // the stay has no room id or no extra-service mapping.
                                string sMappingWert = "";
                                var gMappingId = Guid.Empty;

                                // Booking date and last-change date come from the HotelResModify,
                                // so every room built from it gets the same values.
                                if (oReservierungen.List_HotelResModify[i].sCreateDateTime != null)
                                {
                                    oBuchbareZimmer_Temp.DateTime_Buchungsdatum = oFunctions.Get_Datetime(oReservierungen.List_HotelResModify[i].sCreateDateTime);
                                }

                                if (oReservierungen.List_HotelResModify[i].sLastModifyDateTime != null)
                                {
                                    oBuchbareZimmer_Temp.DateTime_DatumLetzteAenderung = oFunctions.Get_Datetime(oReservierungen.List_HotelResModify[i].sLastModifyDateTime);
                                }

                                if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RoomType != null)
                                {
                                    // With several room types the last one with a room id sets
                                    // both sMappingWert and the category id.
                                    for (int k = 0; k < oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RoomType.Count; k++)
                                    {
                                        if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RoomType[k].sRoomId != null)
                                        {
                                            sMappingWert = oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RoomType[k].sRoomId;
                                            // The category id comes from the KATEGORIE_ID mapping
                                            // scoped by the Feratel configuration Id; oFeratel is
                                            // non-null here because of the check above.
                                            oZimmer_Temp.Id = oFunctions.Get_EinstellungIdZumMapping(sHotelId, sMappingWert, "FERATEL", "KATEGORIE_ID", oFeratel.Id.ToString());
                                        }
                                    }
                                }

                                // The room id counts as a category only if Check_Kategorie accepts
                                // the mapped id; otherwise the same room id is tried as an
                                // EXTRALEISTUNG_ID mapping.
                                if (oFunctions.Check_Kategorie(sHotelId, oZimmer_Temp.Id))
                                {
                                    sMappingEinstellung = sMappingWert;
                                }
                                else
                                {
                                    gMappingId = oFunctions.Get_EinstellungIdZumMapping(sHotelId, sMappingWert, "FERATEL", "EXTRALEISTUNG_ID", oFeratel.Id.ToString());
                                }

                                if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].Total != null)
                                {
                                    // The total prefers AmountAfterTax and falls back to
                                    // AmountBeforeTax, both parsed with the invariant culture, so
                                    // '120.50' gives 120.5 whatever the server locale. Without a
                                    // Total the price keeps its default.
                                    if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].Total.sAmountAfterTax != null)
                                    {
                                        oRaten_Temp.dGesamtpreis = Convert.ToDouble(oReservierungen.List_HotelResModify[i].List_RoomStay[j].Total.sAmountAfterTax, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    else if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].Total.sAmountBeforeTax != null)
                                    {
                                        oRaten_Temp.dGesamtpreis = Convert.ToDouble(oReservierungen.List_HotelResModify[i].List_RoomStay[j].Total.sAmountBeforeTax, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                }

                                // A stay becomes a room only when its room id is non-empty and
                                // equals the last value accepted as a category.
                                if (sMappingWert != "" && sMappingWert == sMappingEinstellung)
                                {

                                    if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RatePlan != null)
                                    {
                                        for (int k = 0; k < oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RatePlan.Count; k++)
                                        {
                                            if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RatePlan[k].MealsIncluded != null)
                                            {
                                                if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RatePlan[k].MealsIncluded.sMealPlanCodes != null)
                                                {
                                                    var sMappingPackageCode = oReservierungen.List_HotelResModify[i].List_RoomStay[j].List_RatePlan[k].MealsIncluded.sMealPlanCodes;
                                                    // Meal plan codes map to a board id through
                                                    // HPVPZUSCHLAG_ID; with several rate plans the last
                                                    // mapped code wins.
                                                    oRatenArrangement_Temp.VerpflegungId = oFunctions.Get_EinstellungIdZumMapping(sHotelId, sMappingPackageCode, "FERATEL", "HPVPZUSCHLAG_ID", oFeratel.Id.ToString());
                                                }
                                            }
                                        }
                                    }

                                    if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts != null && oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount != null)
                                    {
                                        for (int k = 0; k < oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount.Count; k++)
                                        {
                                            var iCount = 0;
                                            var iAge = 0;

                                            if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sCount != null)
                                            {
                                                // A missing Count or Age leaves the value at 0, so a
                                                // GuestCount without Count adds nobody.
                                                iCount = oFunctions.Get_Integer(oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sCount);
                                            }
                                            if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAge != null)
                                            {
                                                iAge = oFunctions.Get_Integer(oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAge);
                                            }

                                            // Age qualifying code 10 adds to adults; any other
                                            // code, or none, adds to children.
                                            if(oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAgeQualifyingCode != null && oReservierungen.List_HotelResModify[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAgeQualifyingCode == "10")
                                            {
                                                oBuchbareZimmer_Temp.iAnzahlErwachsene += iCount;
                                            }
                                            else
                                            {
                                                oBuchbareZimmer_Temp.iAnzahlKinder += iCount;

                                                // The age goes into the slot numbered by the running
                                                // child total. Example: counts of 1 at age 4 and
                                                // then 1 at age 9 give iAlterKind1 = 4 and
                                                // iAlterKind2 = 9; totals above 10 store no age.
                                                switch (oBuchbareZimmer_Temp.iAnzahlKinder)
                                                {
                                                    case 1:
                                                        oBuchbareZimmer_Temp.iAlterKind1 = iAge;
                                                        break;
                                                    case 2:
                                                        oBuchbareZimmer_Temp.iAlterKind2 = iAge;
                                                        break;
                                                    case 3:
                                                        oBuchbareZimmer_Temp.iAlterKind3 = iAge;
                                                        break;
                                                    case 4:
                                                        oBuchbareZimmer_Temp.iAlterKind4 = iAge;
                                                        break;
                                                    case 5:
                                                        oBuchbareZimmer_Temp.iAlterKind5 = iAge;
                                                        break;
                                                    case 6:
                                                        oBuchbareZimmer_Temp.iAlterKind6 = iAge;
                                                        break;
                                                    case 7:
                                                        oBuchbareZimmer_Temp.iAlterKind7 = iAge;
                                                        break;
                                                    case 8:
                                                        oBuchbareZimmer_Temp.iAlterKind8 = iAge;
                                                        break;
                                                    case 9:
                                                        oBuchbareZimmer_Temp.iAlterKind9 = iAge;
                                                        break;
                                                    case 10:
                                                        oBuchbareZimmer_Temp.iAlterKind10 = iAge;
                                                        break;
                                                }
                                            }
                                        }
                                    }

                                    if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].TimeSpan != null)
                                    {
                                        if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].TimeSpan.sStart != null)
                                        {
                                            // Arrival and departure are set on the booking, not on
                                            // the room, so with several room stays the last stay's
                                            // dates remain; Convert.ToDateTime uses the current
                                            // culture and throws on text it cannot parse.
                                            oIBE_Temp.Anreise = Convert.ToDateTime(oReservierungen.List_HotelResModify[i].List_RoomStay[j].TimeSpan.sStart);
                                        }
                                        if (oReservierungen.List_HotelResModify[i].List_RoomStay[j].TimeSpan.sEnd != null)
                                        {
                                            oIBE_Temp.Abreise = Convert.ToDateTime(oReservierungen.List_HotelResModify[i].List_RoomStay[j].TimeSpan.sEnd);
                                        }
                                    }

                                    // The whole stay total is stored as a single price, dated on
                                    // the arrival day known at this point.
                                    oRaten_Temp.List_Preise.Add(new Preis { Datum = oIBE_Temp.Anreise, dPreisNormal = oRaten_Temp.dGesamtpreis });

                                    oRatenArrangement_Temp.List_Raten.Add(oRaten_Temp);
                                    oZimmer_Temp.List_RatenArrangement.Add(oRatenArrangement_Temp);
                                    oBuchbareZimmer_Temp.List_Zimmer.Add(oZimmer_Temp);
                                    oIBE_Temp.List_BuchbareZimmer.Add(oBuchbareZimmer_Temp);
                                }
                                else if (gMappingId != Guid.Empty)
                                {
                                    // A stay with no category but a mapped extra service becomes
                                    // one extra service priced per room, quantity 1, with the stay
                                    // total as both total and unit price. A stay that matches
                                    // neither mapping is dropped.
                                    List_Extraleistungen.Add(new Extraleistung
                                    {
                                        dPreis = oRaten_Temp.dGesamtpreis,
                                        dEinzelpreis = oRaten_Temp.dGesamtpreis,
                                        Id = gMappingId,
                                        iMenge = 1,
                                        enumPreisgestaltung = ExtraleistungDaten.EnumPreisgestaltung.ProZimmer
                                    });
                                }
                            }

                            if (oReservierungen.List_HotelResModify[i].List_ResGuest != null)
                            {
                                // Buyer data is read from every ResGuest in order, so fields in
                                // later guests overwrite those from earlier ones.
                                for (int j = 0; j < oReservierungen.List_HotelResModify[i].List_ResGuest.Count; j++)
                                {
                                    if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles != null && oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo != null && oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile != null && oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer != null)
                                    {
                                        if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile != null && oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer != null && oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName != null)
                                        {
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName != null)
                                            {
                                                oIBE_Temp.sBestellerVorname = oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName;
                                            }
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname != null)
                                            {
                                                oIBE_Temp.sBestellerNachname = oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname;
                                            }
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sNamePrefix != null)
                                            {
                                                // Prefix matching is exact and case-sensitive: 'Mr.'
                                                // gives Herr, 'Mrs.' gives Frau, and anything else
                                                // gives KeineAngabe.
                                                if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sNamePrefix == "Mr.")
                                                {
                                                    oIBE_Temp.enumBestellerAnrede = EnumAnrede.Herr;
                                                }
                                                else if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sNamePrefix == "Mrs.")
                                                {
                                                    oIBE_Temp.enumBestellerAnrede = EnumAnrede.Frau;
                                                }
                                                else
                                                {
                                                    oIBE_Temp.enumBestellerAnrede = EnumAnrede.KeineAngabe;
                                                }
                                            }
                                        }
                                        if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone != null)
                                        {
                                            for (int k = 0; k < oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone.Count; k++)
                                            {
                                                if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneNumber != null)
                                                {
                                                    // Numbers with no tech type or with type 1 are
                                                    // taken; among several such numbers the last one
                                                    // wins.
                                                    if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneTechType == null || oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneTechType != null && oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneTechType == "1")
                                                    {
                                                        oIBE_Temp.sBestellerTelefon = oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneNumber;
                                                    }
                                                }
                                            }
                                        }
                                        if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.sEmail != null)
                                        {
                                            oIBE_Temp.sBestellerEmail = oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.sEmail;
                                        }
                                        if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address != null)
                                        {
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine != null)
                                            {
                                                for (int k = 0; k < oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine.Count; k++)
                                                {
                                                    if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine[k] != null)
                                                    {
                                                        // Address lines are appended to sBestellerStrasse
                                                        // with no separator, also across guests, so 'Main
                                                        // St' and '5' give 'Main St5'.
                                                        oIBE_Temp.sBestellerStrasse += oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine[k];
                                                    }
                                                }
                                            }
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCityName != null)
                                            {
                                                oIBE_Temp.sBestellerOrt = oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCityName;
                                            }
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sPostalCode != null)
                                            {
                                                oIBE_Temp.sBestellerPlz = oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sPostalCode;
                                            }
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCountryName != null)
                                            {
                                                // Get_Land turns the country name into an EnumLand
                                                // value that replaces the Deutschland default.
                                                oIBE_Temp.enumBestellerLand = oFunctions.Get_Land(oReservierungen.List_HotelResModify[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCountryName);
                                            }
                                        }
                                    }

                                    if (oReservierungen.List_HotelResModify[i].List_ResGuest[j] != null && oReservierungen.List_HotelResModify[i].List_ResGuest[j].List_Comment != null)
                                    {
                                        for (int k = 0; k < oReservierungen.List_HotelResModify[i].List_ResGuest[j].List_Comment.Count; k++)
                                        {
                                            if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].List_Comment[k].ListItems != null)
                                            {
                                                for (int l = 0; l < oReservierungen.List_HotelResModify[i].List_ResGuest[j].List_Comment[k].ListItems.Count; l++)
                                                {
                                                    if (oReservierungen.List_HotelResModify[i].List_ResGuest[j].List_Comment[k].ListItems[l] != null)
                                                    {
                                                        // Each comment item is followed by ', ', so items
                                                        // 'A' and 'B' give 'A, B, '.
                                                        sHinweise += oReservierungen.List_HotelResModify[i].List_ResGuest[j].List_Comment[k].ListItems[l] + ", ";
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Extra services go only to the first bookable room; if no stay became
                            // a room, they are not saved.
                            if (List_Extraleistungen.Count > 0 && oIBE_Temp.List_BuchbareZimmer.Count > 0)
                            {
                                oIBE_Temp.List_BuchbareZimmer[0].List_Extraleistungen.AddRange(List_Extraleistungen);
                            }

                            // Set after the room loop so the final hotel id, possibly remapped
                            // from a hotel code, is stored.
                            oIBE_Temp.sFremdsystemReservierungNr = sHotelResId;
                            oIBE_Temp.sHotelId = sHotelId;

                            var sResNrAlt = "";
                            var sResCodeAlt = "";
                            // Each stored reservation with this external number is marked as
                            // edited, and its availability and statistics are updated. The lookup
                            // repeats until an empty Id comes back, so these calls must stop the
                            // record from being found again. sResNrAlt and sResCodeAlt keep the
                            // numbers of the last one found and stay empty for a first-time
                            // booking.
                            var Reservierung_TempAlt = oFunctions.Get_ReservierungAltV5(sHotelResId, sHotelId, "", "", false, "", true);

                            if (Reservierung_TempAlt.Id != Guid.Empty)
                            {
                                while (Reservierung_TempAlt.Id != Guid.Empty)
                                {
                                    oFunctions.Set_StatusReservierungBearbeitet(Reservierung_TempAlt.Id, sHotelId);
                                    oFunctions.Set_VerfuegbarkeitBuchungBearbeitet(Reservierung_TempAlt);

                                    oFunctions.Write_StatistikBearbeitetV5(Reservierung_TempAlt, "Feratel");

                                    sResNrAlt = Reservierung_TempAlt.sResNr;
                                    sResCodeAlt = Reservierung_TempAlt.sResCode;

                                    Reservierung_TempAlt = oFunctions.Get_ReservierungAltV5(sHotelResId, sHotelId, "", "", false, "", true);
                                }
                            }

                            // Insert_Buchung takes the booking by ref together with the previous
                            // reservation number and code; on success Write_StatistikV5 records
                            // the new booking, and on failure an error reply ends the whole
                            // message.
                            if (oZusammenfassungFunctions.Insert_Buchung(ref oIBE_Temp, sResNrAlt, sResCodeAlt, false, false, true, true))
                            {
                                oFunctions.Write_StatistikV5(oIBE_Temp, "Feratel");
                            }
                            else
                            {
                                return oOTA_HotelResModifyNotifRSFunctions.Create_Error(ref Reservierungen_Result, "1", "132", "Error while saving the booking", sHotelId);
                            }
                        }
                    }
                }
            }

            // Reached once all elements are processed without error; Reservierungen_Result is
            // still empty, so Create_Success gives it a Success element.
            return oOTA_HotelResModifyNotifRSFunctions.Create_Success(Reservierungen_Result, sHotelId);
        }
        catch (Exception ex)
        {
            // The error is logged and emailed, then rethrown, so the caller gets the exception and
            // no reply XML.
            oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            throw;
        }
    }
}
}
