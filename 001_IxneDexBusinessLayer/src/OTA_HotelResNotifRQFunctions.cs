/*
 * Turns an OTA_HotelResNotifRQ message from the Feratel channel manager into stored bookings. The
 * XML is deserialized and each HotelReservation is checked against the hotel and its interface
 * settings. Its room stays are mapped to rooms or to extra services, guest and reservation-number
 * data are collected, and the booking is inserted unless Check_ReservierungVorhanden reports its
 * number as present. OTA_HotelResNotifRSFunctions builds the reply: one Error element for the
 * first failed check or insert, otherwise a Success element. The hotel id passed by ref is
 * overwritten from room-stay hotel codes and carries over to later reservations. Exceptions are
 * logged, mailed and rethrown rather than turned into an OTA error.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;

namespace IxneDex.BusinessLayer
{
    namespace Webservice.Channelmanager.Feratel
    {
        using Preis = global::IxneDex.BusinessLayer.IBE.V5.Preis;
        /// <summary>
        /// Diese Klasse enthält alle Functions rund um das OTA_HotelResNotifRQ_Feratel
        /// </summary>
        public class OTA_HotelResNotifRQFunctions
        {
            /// <summary>
            /// The class has no fields; each call to Save_Reservierung creates its own helper
            /// objects.
            /// </summary>
            public OTA_HotelResNotifRQFunctions() { }


            #region Save_Reservierung(ref string sHotelId, string sXml)
            /// <summary>
            /// Speicher die Reservierungen ab
            /// </summary>
            /// <param name="sHotelId"></param>
            /// <param name="sXml"></param>
            /// <returns></returns>
            public string Save_Reservierung(ref string sHotelId, string sXml)
            {
                // Created outside the try so the catch block can still use it for logging; the
                // same instance serves every lookup, mapping, conversion and check call in the
                // method.
                Functions Functions = new Functions();

                // Every exception from parsing, lookups, conversions or saving ends in the catch
                // below, which logs it and rethrows it, so callers receive the exception instead
                // of an OTA Errors reply.
                try
                {

                    // Interface name used both for the Check_Schnittstelle lookup and inside the
                    // text of the permission error.
                    String sName = "Feratel";

                    // ZData performs the final insert of each accepted booking.
                    ZusammenfassungFunctions ZData = new ZusammenfassungFunctions();
                    StornierungFunctions STools = new StornierungFunctions();

                    // FFunctions loads the hotel's Feratel settings, whose bAktiv and
                    // bReservierungen flags gate the import and whose Id is passed to every
                    // code-mapping lookup below.
                    FeratelFunctions FFunctions = new FeratelFunctions();
                    // Füge Xml-Response hinzu
                    OTA_HotelResNotifRSFunctions ORS = new OTA_HotelResNotifRSFunctions();
                    // Response accumulator handed by ref to Create_Error and at the end to
                    // Create_Success; because every error path returns immediately, it holds at
                    // most one Error when it is serialized here.
                    OTA_HotelResNotifRS.Reservierungen Reservierungen_Temp = new OTA_HotelResNotifRS.Reservierungen();

                    // Lese den XML-Text
                    XmlSerializer serializer = new XmlSerializer(typeof(OTA_HotelResNotifRQ.Reservierungen));

                    OTA_HotelResNotifRQ.Reservierungen Reservierungen;
                    // Deserializes the whole request in one step; malformed XML or a root element
                    // that does not match OTA_HotelResNotifRQ.Reservierungen makes XmlSerializer
                    // throw, which lands in the catch.
                    Reservierungen = (OTA_HotelResNotifRQ.Reservierungen)serializer.Deserialize(new System.IO.StringReader(sXml));

                    // An empty request, or one without HotelReservation entries, skips straight to
                    // the Success reply.
                    if (Reservierungen != null)
                    {
                        if (Reservierungen.List_HotelReservation != null)
                        {
                            // Each HotelReservation becomes at most one booking; reservations
                            // handled before a later one fails have already been inserted, because
                            // an error returns from inside this loop without undoing earlier work.
                            for (int i = 0; i < Reservierungen.List_HotelReservation.Count; i++)
                            {
                                // Re-serializes only the current reservation, as UTF-8 with no
                                // extra namespaces, so IBETemp.sXml stores this booking's XML
                                // rather than the whole request.
                                XmlSerializer XmlLog = new XmlSerializer(typeof(OTA_HotelResNotifRQ.HotelReservation));
                                string sXmlLog = Functions.Get_ResponseXml(XmlLog, Reservierungen.List_HotelReservation[i], null, "UTF-8");


                                // Extra services found among the room stays are collected here and
                                // later attached to the first booked room.
                                List<Extraleistung> List_Extraleistungen = new List<Extraleistung>();
                                // IBETemp gathers everything for one booking and is the object
                                // Insert_Buchung finally receives.
                                IBE.V5.IBE IBETemp = new IBE.V5.IBE();
                                IBETemp.sQuelle = "Feratel";
                                IBETemp.sXml = sXmlLog;

                                // Starts from the current value of the ref parameter, which an
                                // earlier reservation may already have replaced; it is assigned
                                // again just before the insert.
                                IBETemp.sHotelId = sHotelId;

                                // Die Daten zum Besteller
                                IBETemp.enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                // These salutation and country defaults stay in place only when no
                                // guest profile supplies a prefix or country.
                                IBETemp.enumRechnungAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                IBETemp.enumBestellerLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland;
                                IBETemp.enumRechnungLand = Admin.Konfiguration.Allgemein.EnumLand.Deutschland;

                                // Prüfungsdaten entspricht Buchungsanfrage
                                IBETemp.List_BuchbareZimmer = new List<BuchbareZimmer>();

                                // Filled from the last qualifying HotelReservationID; it becomes
                                // the foreign reservation number and is the key of the duplicate
                                // check before insert.
                                string sReservierungsNr = "";
                                // Collects the guest comment items of this reservation, each
                                // followed by ", ".
                                string sGastwunsch = "";
                                // Holds the hotel code of the last room stay that carried one; it
                                // is used in the error texts and in the Get_Feratel lookup.
                                string sChannelmanagerId = "";
                                // Remembers the room code last confirmed as a category within this
                                // reservation; a stay is booked as a room only when its own code
                                // equals this value.
                                string sTempKategorie = "";



                                // First pass over the room stays only validates: each stay's hotel
                                // code is resolved to an internal hotel id, and the hotel and its
                                // Feratel permission are checked before any booking data is built.
                                if (Reservierungen.List_HotelReservation[i].List_RoomStay != null)
                                {
                                    for (int j = 0; j < Reservierungen.List_HotelReservation[i].List_RoomStay.Count; j++)
                                    {
                                        // Prüfe, ob der Hotelier die Schnittstelle verwendet. Ist dies nicht der Fall wurden Reservierungen übermittelt die garnichts mit ihm zu tun haben
                                        if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].BasicPropertyInfo != null)
                                        {
                                            // A stay without a hotel code keeps the id from the
                                            // previous stay, the previous reservation or the
                                            // caller, and that id is what gets checked.
                                            if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].BasicPropertyInfo.sHotelCode != null)
                                            {
                                                // Resolved in the "FERATEL" scope; the result is
                                                // written to the ref parameter, so after the call
                                                // the caller sees the last resolved id.
                                                sChannelmanagerId = Reservierungen.List_HotelReservation[i].List_RoomStay[j].BasicPropertyInfo.sHotelCode;

                                                // Ermittle die Hotelid anhand des Codes
                                                sHotelId = Functions.Get_HotelIdIxneDex(sChannelmanagerId, "FERATEL", false);
                                            }
                                        }

                                        // Prüfe, ob der Hotelier vorhanden ist
                                        if (!Functions.Check_HotelId(sHotelId))
                                        {
                                            // Returns at once: the reply carries this single
                                            // Error, and no later room stay or reservation of the
                                            // request is processed.
                                            return ORS.Create_Error(ref Reservierungen_Temp, "6", "392", "Cannot find hotelier with code " + sChannelmanagerId, sHotelId);
                                        }

                                        // Prüfe, ob der Hotelier die Schnittstelle anbindet
                                        if (!Functions.Check_Schnittstelle(sHotelId, sName, "", false))
                                        {
                                            // Same early return when the hotel exists but
                                            // Check_Schnittstelle does not confirm the Feratel
                                            // interface for it.
                                            return ORS.Create_Error(ref Reservierungen_Temp, "6", "180", "Hotelier with code " + sChannelmanagerId + " does not allow " + sName + " to alter data", sHotelId);
                                        }
                                    }
                                }


                                // Loads the Feratel settings of the resolved hotel for the channel
                                // manager id; when nothing comes back, this reservation is skipped
                                // without any Error and the loop continues with the next one.
                                Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Feratel FeratelTemp = FFunctions.Get_Feratel(sHotelId, "Webservice", sChannelmanagerId);
                                // Prüfe, ob der Hotelier vorhanden ist
                                if (FeratelTemp != null)
                                {
                                    // Both flags must be true; a false in either also skips the
                                    // reservation silently, so the reply can still say Success
                                    // although nothing was saved.
                                    if (FeratelTemp.bAktiv == true && FeratelTemp.bReservierungen == true)
                                    {
                                        // Second pass builds one booked room per stay whose code
                                        // is a category, or one extra service when the stay's code
                                        // maps to an extra instead.
                                        if (Reservierungen.List_HotelReservation[i].List_RoomStay != null)
                                        {
                                            for (int j = 0; j < Reservierungen.List_HotelReservation[i].List_RoomStay.Count; j++)
                                            {
                                                // A fresh object chain per stay: BuchbareZimmer
                                                // holds Zimmer, which holds RatenArrangement, which
                                                // holds Raten with its Preis list; the links between
                                                // them are only made once the stay turns out to be a
                                                // room.
                                                BuchbareZimmer BuchbareZimmerTemp = new BuchbareZimmer();
                                                BuchbareZimmerTemp.bAktiv = true;
                                                BuchbareZimmerTemp.List_Zimmer = new List<Zimmer>();
                                                BuchbareZimmerTemp.List_Extraleistungen = new List<Extraleistung>();
                                                BuchbareZimmerTemp.List_Verpflegungen = new List<Verpflegung>();
                                                BuchbareZimmerTemp.List_Gaeste = new List<Gast>();

                                                Zimmer ZimmerTemp = new Zimmer();
                                                ZimmerTemp.bAktiv = true;
                                                ZimmerTemp.List_RatenArrangement = new List<RatenArrangement>();

                                                RatenArrangement RatenArrangementTemp = new RatenArrangement();
                                                RatenArrangementTemp.bAktiv = true;
                                                RatenArrangementTemp.List_Raten = new List<Raten>();

                                                Raten RatenTemp = new Raten();
                                                RatenTemp.bAktiv = true;
                                                RatenTemp.List_Preise = new List<Preis>();


                                                // Stays empty when no room type carries an id; the
                                                // room branch below requires a non-empty code.
                                                string sCategoryCode = "";
                                                // Guid.Empty stands for no extra-service mapping;
                                                // the extra branch below only runs when this
                                                // changed.
                                                Guid guidExtraleistung = Guid.Empty;

                                                // Buchungsdatum und Datum der letzten Änderung
                                                if (Reservierungen.List_HotelReservation[i].sCreateDateTime != null)
                                                {
                                                    // Both timestamps come from the reservation level,
                                                    // so every room of the booking gets the same booking
                                                    // and change dates.
                                                    BuchbareZimmerTemp.DateTime_Buchungsdatum = Functions.Get_Datetime(Reservierungen.List_HotelReservation[i].sCreateDateTime);
                                                }

                                                if (Reservierungen.List_HotelReservation[i].sLastModifyDateTime != null)
                                                {
                                                    BuchbareZimmerTemp.DateTime_DatumLetzteAenderung = Functions.Get_Datetime(Reservierungen.List_HotelReservation[i].sLastModifyDateTime);
                                                }

                                                if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType != null)
                                                {
                                                    // When several room types carry an id, the last one
                                                    // decides both the category code and the mapped room
                                                    // id.
                                                    for (int k = 0; k < Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType.Count; k++)
                                                    {
                                                        if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType[k].sRoomId != null)
                                                        {
                                                            sCategoryCode = Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RoomType[k].sRoomId;
                                                            // Maps the external room code to an internal id for
                                                            // this hotel, restricted to the mapping entries of
                                                            // these Feratel settings.
                                                            ZimmerTemp.Id = Functions.Get_EinstellungIdZumMapping(sHotelId, sCategoryCode, "FERATEL", "KATEGORIE_ID", FeratelTemp.Id.ToString(), "");
                                                        }
                                                    }
                                                }

                                                // An id that Check_Kategorie accepts marks the code
                                                // as a real room category; otherwise the same code
                                                // is looked up as an extra service.
                                                if (Functions.Check_Kategorie(sHotelId, ZimmerTemp.Id))
                                                {
                                                    sTempKategorie = sCategoryCode;
                                                }
                                                else
                                                {
                                                    // Second mapping type for the same external code,
                                                    // used only when the code does not name a category.
                                                    guidExtraleistung = Functions.Get_EinstellungIdZumMapping(sHotelId, sCategoryCode, "FERATEL", "EXTRALEISTUNG_ID", FeratelTemp.Id.ToString(), "");
                                                }



                                                // Berechne den Gesamtpreis
                                                if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].Total != null)
                                                {
                                                    // The after-tax amount wins and the before-tax
                                                    // amount is used only when the after-tax one is
                                                    // missing; invariant culture makes "120.50" parse as
                                                    // 120.5 on any server, and unparsable text throws
                                                    // into the catch.
                                                    if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax != null)
                                                    {
                                                        RatenTemp.dGesamtpreis = System.Convert.ToDouble(Reservierungen.List_HotelReservation[i].List_RoomStay[j].Total.sAmountAfterTax, CultureInfo.InvariantCulture);
                                                    }
                                                    else if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].Total.sAmountBeforeTax != null)
                                                    {
                                                        RatenTemp.dGesamtpreis = System.Convert.ToDouble(Reservierungen.List_HotelReservation[i].List_RoomStay[j].Total.sAmountBeforeTax, CultureInfo.InvariantCulture);
                                                    }
                                                }




                                                // ---------------------------------------
                                                // Auf Kategorie prüfen
                                                // ---------------------------------------
                                                if (sCategoryCode != "" && sCategoryCode == sTempKategorie)
                                                {
                                                    // ---------------------------------------
                                                    // Verpflegung
                                                    // ---------------------------------------
                                                    if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RatePlan != null)
                                                    {
                                                        // Every rate plan with a meal plan code overwrites
                                                        // the board mapping, so with several rate plans the
                                                        // last one counts.
                                                        for (int k = 0; k < Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RatePlan.Count; k++)
                                                        {
                                                            if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RatePlan[k].MealsIncluded != null)
                                                            {
                                                                if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RatePlan[k].MealsIncluded.sMealPlanCodes != null)
                                                                {
                                                                    string sMealPlanCodes = Reservierungen.List_HotelReservation[i].List_RoomStay[j].List_RatePlan[k].MealsIncluded.sMealPlanCodes;
                                                                    // The board type is stored on the rate arrangement
                                                                    // as the mapped id of the meal plan code.
                                                                    RatenArrangementTemp.VerpflegungId = Functions.Get_EinstellungIdZumMapping(sHotelId, sMealPlanCodes, "FERATEL", "HPVPZUSCHLAG_ID", FeratelTemp.Id.ToString(), "");
                                                                }
                                                            }
                                                        }
                                                    }


                                                    // ---------------------------------------
                                                    // Gästezahl
                                                    // ---------------------------------------
                                                    if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts != null)
                                                    {

                                                        if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount != null)
                                                        {
                                                            // Guest counts are summed per room: entries with the
                                                            // adult code add to adults, and all others,
                                                            // including entries without any code, add to
                                                            // children.
                                                            for (int k = 0; k < Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount.Count; k++)
                                                            {
                                                                // Anzahl
                                                                int sAnzahl = 0;
                                                                if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sCount != null)
                                                                {
                                                                    // Count and age default to 0 when their attribute is
                                                                    // absent, so an entry without a count adds nobody to
                                                                    // the totals.
                                                                    sAnzahl = Functions.Get_Integer(Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sCount);
                                                                }

                                                                // Alter
                                                                int sAlter = 0;
                                                                if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAge != null)
                                                                {
                                                                    sAlter = Functions.Get_Integer(Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAge);
                                                                }

                                                                // Qualifying Code
                                                                // 10 = Erwachsen                                                                
                                                                if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAgeQualifyingCode != null && Reservierungen.List_HotelReservation[i].List_RoomStay[j].GuestCounts.List_GuestCount[k].sAgeQualifyingCode == "10")
                                                                {
                                                                    // Adult entries simply add up, e.g. counts 2 and 1
                                                                    // give three adults.
                                                                    BuchbareZimmerTemp.iAnzahlErwachsene = BuchbareZimmerTemp.iAnzahlErwachsene + sAnzahl;
                                                                }
                                                                else
                                                                {
                                                                    BuchbareZimmerTemp.iAnzahlKinder = BuchbareZimmerTemp.iAnzahlKinder + sAnzahl;

                                                                    // The age goes into the slot matching the child
                                                                    // total after this entry was added. Example: a first
                                                                    // child entry with count 1 and age 7 gives total 1
                                                                    // and sets iAlterKind1 to 7; a following entry with
                                                                    // count 2 and age 4 gives total 3, so only
                                                                    // iAlterKind3 becomes 4. Totals above 10 match no
                                                                    // case and the age is not recorded.
                                                                    switch (BuchbareZimmerTemp.iAnzahlKinder)
                                                                    {
                                                                        case 1:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind1 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 2:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind2 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 3:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind3 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 4:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind4 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 5:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind5 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 6:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind6 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 7:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind7 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 8:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind8 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 9:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind9 = sAlter;
                                                                                break;
                                                                            }
                                                                        case 10:
                                                                            {
                                                                                BuchbareZimmerTemp.iAlterKind10 = sAlter;
                                                                                break;
                                                                            }

                                                                    }
                                                                }

                                                            }
                                                        }
                                                    }

                                                    // Anreise- /Abreisedatum
                                                    if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan != null)
                                                    {
                                                        if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart != null)
                                                        {
                                                            // Convert.ToDateTime parses with the current
                                                            // culture; IBETemp holds a single arrival and
                                                            // departure, so with several room stays the dates of
                                                            // the last stay with a time span win.
                                                            IBETemp.Anreise = Convert.ToDateTime(Reservierungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sStart);
                                                        }

                                                        if (Reservierungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd != null)
                                                        {
                                                            IBETemp.Abreise = Convert.ToDateTime(Reservierungen.List_HotelReservation[i].List_RoomStay[j].TimeSpan.sEnd);
                                                        }
                                                    }

                                                    // The whole stay total becomes one price entry dated
                                                    // on the arrival; if this stay had no start date,
                                                    // the arrival left by an earlier stay, or the
                                                    // default value, is used.
                                                    RatenTemp.List_Preise.Add(new Preis { Datum = IBETemp.Anreise, dPreisNormal = RatenTemp.dGesamtpreis });



                                                    // The chain is linked bottom-up here, and only
                                                    // inside the category branch does the room reach the
                                                    // booking.
                                                    RatenArrangementTemp.List_Raten.Add(RatenTemp);
                                                    ZimmerTemp.List_RatenArrangement.Add(RatenArrangementTemp);
                                                    BuchbareZimmerTemp.List_Zimmer.Add(ZimmerTemp);
                                                    IBETemp.List_BuchbareZimmer.Add(BuchbareZimmerTemp);
                                                }
                                                // ---------------------------------------
                                                // Prüfe auf Extraleistung
                                                // ---------------------------------------
                                                else if (guidExtraleistung != Guid.Empty)
                                                {
                                                    // A stay whose code maps to an extra service becomes
                                                    // one unit priced per room at the stay total, e.g. a
                                                    // total of 30 gives dPreis and dEinzelpreis of 30
                                                    // with iMenge 1.
                                                    List_Extraleistungen.Add(new Extraleistung()
                                                    {
                                                        dPreis = RatenTemp.dGesamtpreis,
                                                        dEinzelpreis = RatenTemp.dGesamtpreis,
                                                        Id = guidExtraleistung,
                                                        iMenge = 1,
                                                        enumPreisgestaltung = Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer,
                                                    });
                                                }

                                            }


                                            // ---------------------------------------
                                            // Prüfe auf weitere Gäste
                                            // ---------------------------------------
                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest != null)
                                            {
                                                // Guest data are read from every ResGuest in order,
                                                // so a field supplied by several guests ends up with
                                                // the last guest's value.
                                                for (int j = 0; j < Reservierungen.List_HotelReservation[i].List_ResGuest.Count; j++)
                                                {
                                                    // EMail, Nachname, Vorname
                                                    if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles != null && Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo != null)
                                                    {
                                                        // Name and salutation are read only when the whole
                                                        // Profile, Customer and PersonName path exists.
                                                        if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile != null && Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer != null && Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName != null)
                                                        {
                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName != null)
                                                            {
                                                                IBETemp.sBestellerVorname = Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sGivenName;
                                                            }
                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname != null)
                                                            {
                                                                IBETemp.sBestellerNachname = Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sSurname;
                                                            }
                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sNamePrefix != null)
                                                            {
                                                                // Exact comparison: only "Mr." and "Mrs." map to
                                                                // Herr and Frau; any other prefix, such as "Mr"
                                                                // without a dot, sets the salutation back to
                                                                // KeineAngabe.
                                                                if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sNamePrefix == "Mr.")
                                                                {
                                                                    IBETemp.enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.Herr;
                                                                }
                                                                else if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.PersonName.sNamePrefix == "Mrs.")
                                                                {
                                                                    IBETemp.enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.Frau;
                                                                }
                                                                else
                                                                {
                                                                    IBETemp.enumBestellerAnrede = Admin.Verwaltung.EnumAnrede.KeineAngabe;
                                                                }
                                                            }

                                                        }


                                                        // Phone numbers are scanned in order; a number whose
                                                        // tech type is missing or "1" replaces the previous
                                                        // one, and numbers of other types are ignored.
                                                        if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone != null)
                                                        {
                                                            for (int k = 0; k < Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone.Count; k++)
                                                            {
                                                                if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneNumber != null)
                                                                {
                                                                    // Telefonnummer; 1 = Festnetz, 3 = Fax, 5 = Mobiltelefon
                                                                    if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneTechType == null || (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneTechType != null && Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneTechType == "1"))
                                                                    {
                                                                        IBETemp.sBestellerTelefon = Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.List_Telephone[k].sPhoneNumber;
                                                                    }
                                                                }
                                                            }
                                                        }


                                                        // EMail
                                                        if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.sEmail != null)
                                                        {
                                                            // A later guest with an email replaces the earlier
                                                            // one.
                                                            IBETemp.sBestellerEmail = Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.sEmail;
                                                        }


                                                        // Adressdaten
                                                        if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address != null)
                                                        {
                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine != null)
                                                            {
                                                                for (int k = 0; k < Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine.Count; k++)
                                                                {
                                                                    if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine[k] != null)
                                                                    {
                                                                        // Address lines are appended with no separator, so
                                                                        // lines "Hauptstr." and "5" become "Hauptstr.5";
                                                                        // lines from several guests also accumulate in the
                                                                        // same field.
                                                                        IBETemp.sBestellerStrasse = IBETemp.sBestellerStrasse + Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.List_AddressLine[k];
                                                                    }
                                                                }
                                                            }

                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCityName != null)
                                                            {
                                                                IBETemp.sBestellerOrt = Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCityName;
                                                            }
                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sPostalCode != null)
                                                            {
                                                                IBETemp.sBestellerPlz = Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sPostalCode;
                                                            }
                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCountryName != null)
                                                            {
                                                                // Get_Land turns the country name into the country
                                                                // enum, replacing the Deutschland default.
                                                                IBETemp.enumBestellerLand = Functions.Get_Land(Reservierungen.List_HotelReservation[i].List_ResGuest[j].Profiles.ProfileInfo.Profile.Customer.Address.sCountryName);
                                                            }
                                                        }



                                                    }


                                                    // List_Comment
                                                    if (Reservierungen.List_HotelReservation[i].List_ResGuest[j] != null && Reservierungen.List_HotelReservation[i].List_ResGuest[j].List_Comment != null)
                                                    {
                                                        for (int k = 0; k < Reservierungen.List_HotelReservation[i].List_ResGuest[j].List_Comment.Count; k++)
                                                        {
                                                            if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].List_Comment[k].ListItems != null)
                                                            {
                                                                for (int l = 0; l < Reservierungen.List_HotelReservation[i].List_ResGuest[j].List_Comment[k].ListItems.Count; l++)
                                                                {
                                                                    if (Reservierungen.List_HotelReservation[i].List_ResGuest[j].List_Comment[k].ListItems[l] != null)
                                                                    {
                                                                        // Items from all comments and guests are joined,
                                                                        // each with a trailing separator, so items "A" and
                                                                        // "B" give "A, B, ".
                                                                        sGastwunsch = sGastwunsch + Reservierungen.List_HotelReservation[i].List_ResGuest[j].List_Comment[k].ListItems[l] + ", ";
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }


                                                // Besonderheiten
                                                if (Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID != null)
                                                {
                                                    // Only entries with a type other than "40" are used,
                                                    // and entries without a type are skipped as well;
                                                    // when several qualify, the last one sets both the
                                                    // reservation number and the customer source.
                                                    for (int j = 0; j < Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID.Count; j++)
                                                    {
                                                        // Buchungsnr: 14
                                                        // Reservierungsnr.: 40
                                                        if (Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Type != null && Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Type != "40")
                                                        {
                                                            // Die Reservierungsnummer
                                                            if (Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value != null)
                                                            {
                                                                sReservierungsNr = Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Value;
                                                            }

                                                            if (Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Source != null)
                                                            {
                                                                IBETemp.sQuelleKunde = Reservierungen.List_HotelReservation[i].ResGlobalInfo.List_HotelReservationID[j].sResID_Source;
                                                            }
                                                        }
                                                    }
                                                }





                                            }



                                            // ---------------------------------------
                                            // Extraleistungen werden auf das erste Zimmer gelegt
                                            // ---------------------------------------
                                            if (List_Extraleistungen.Count > 0 && IBETemp.List_BuchbareZimmer.Count > 0)
                                            {
                                                // Extras need a room to hang on; when the
                                                // reservation produced no room, the collected extras
                                                // are not stored.
                                                IBETemp.List_BuchbareZimmer[0].List_Extraleistungen.AddRange(List_Extraleistungen);
                                            }








                                            // The number found among the reservation ids is stored
                                            // as the external system's reservation number of the
                                            // booking.
                                            IBETemp.sFremdsystemReservierungNr = sReservierungsNr;


                                            // Set again so the booking carries the id resolved
                                            // during validation, which may differ from the value
                                            // assigned when IBETemp was created.
                                            IBETemp.sHotelId = sHotelId;

                                            // Insert nur dann, wenn die Reservierungsnr nicht existiert
                                            if (!Functions.Check_ReservierungVorhanden(sHotelId, "", sReservierungsNr))
                                            {
                                                // A reservation number already reported as present
                                                // skips the insert, and the request is still
                                                // answered with Success; Insert_Buchung receives
                                                // IBETemp by ref and its boolean result decides
                                                // between statistics and an error.
                                                if (ZData.Insert_Buchung(ref IBETemp, "", "", false, false, true, false) == true)
                                                {
                                                    // Statistics are written only after a successful
                                                    // insert, under the fixed source name.
                                                    Functions.Write_StatistikV5(IBETemp, "Feratel");
                                                }
                                                else
                                                {
                                                    // A failed insert stops the whole request with an
                                                    // Error reply; reservations inserted earlier in the
                                                    // loop remain stored.
                                                    return ORS.Create_Error(ref Reservierungen_Temp, "1", "132", "Error while saving the booking", sHotelId);
                                                }
                                            }


                                        }


                                    }
                                }

                            }
                        }


                    }
                    // OTA soll ein Success senden
                    return ORS.Create_Success(Reservierungen_Temp, sHotelId);
                }
                catch (Exception ex)
                {
                    // Writes the protocol entry and the error email with the hotel id as it stands
                    // at the failure, then rethrows so the caller's own handling still runs.
                    Functions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    Functions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                    throw;
                }
            }
            #endregion
        
        }
    }
}
