/*
 * Turns one stored booking into the XML text for the HotelReservation.Neu interface. Get_Xml reads
 * the hotel's interface settings and works out the board codes. It builds the room through
 * Get_Zimmer, which calls Get_ZimmerGaeste for guest counts and Get_ZimmerRaten for daily rates.
 * It then adds extras, an optional board surcharge line, guests, booker and billing addresses,
 * comments and a deposit payment, and serializes the result. The configured version, V3 or V4,
 * decides how board prices, rate codes and payment types are written. No state is kept between
 * calls, and every method logs a failure by protocol and e-mail before rethrowing it.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using static IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware.Hotline;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
using static IxneDex.BusinessLayer.Webservice.PMS.hotline.HotelReservationNeu;
using static IxneDex.BusinessLayer.Webservice.PMS.hotline.HotelReservationNeu.GaesteInformationen;
using static IxneDex.BusinessLayer.Webservice.PMS.hotline.HotelReservationNeu.Zusatzleistungen;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Reservierung = IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
    /// <summary>
    /// Wichtige Funktionen für die Kommunikation mit der HotelReservation.Neu.xml Schnittstelle
    /// </summary>
    public class HotelReservationNeuFunctions
    {
        #region Öffentliche Methoden

        /// <summary>
        /// Wandelt das Objekt Reservierung in ein TextSting um
        /// </summary>
        /// <param name="Reservierung_Datenbank">Datenbank Objekt Reservierung</param>
        /// <param name="sResStatus">Reservierung-Status</param>
        /// <returns>Resevierung als XML-String im HotelRequestNeu Format</returns>
        public string Get_Xml(Reservierung Reservierung_Datenbank, string sResStatus)
        {
            // One Functions helper serves every lookup, mapping, text conversion and log call in
            // this method. It is created before the try block because the catch block needs it as
            // well.
            Functions f = new Functions();
            try
            {
                // Both settings tables are read for the booking's hotel. Either one may be null or
                // have no rows, and then the defaults set just below stay in effect.
                DataTable dtConfig = f.Get_DatenAusDatenbank(Reservierung_Datenbank.sHotelId, "SCHNITTSTELLE_HOTLINE");
                DataTable dtConfigAdyen = f.Get_DatenAusDatenbank(Reservierung_Datenbank.sHotelId, "SCHNITTSTELLE_ADYEN");

                // These are the defaults when no settings row exists: V3 output and no translation
                // of payment-type codes.
                EnumVersion eVersion = EnumVersion.V3;
                bool bAdyenV4 = false;

                // Only the first row counts. Its AKTIV value, converted through Check_NullValues,
                // turns on the payment-type translation further down, which also needs version V4.
                if (dtConfigAdyen != null && dtConfigAdyen.Rows.Count > 0)
                {
                    bAdyenV4 = Convert.ToBoolean(f.Check_NullValues(dtConfigAdyen.Rows[0]["AKTIV"], "BOOL"));
                }

                if (dtConfig != null && dtConfig.Rows.Count > 0)
                {
                    // The VERSION column is cast straight to EnumVersion. V3 or V4 then decides
                    // how board prices, rate codes and payment names are sent.
                    eVersion = (EnumVersion)f.Check_NullValues(dtConfig.Rows[0]["VERSION"], "INT");
                }

                // The outgoing object is filled step by step. Fields that no step sets keep
                // whatever the new object holds.
                HotelReservationNeu.Reservierung Reservierung_Temp = new HotelReservationNeu.Reservierung();

                Reservierung_Temp.sReservierungsStatus = sResStatus;
                // The created and edited timestamps both come from the booking date in round-trip
                // format "o", so the two values are always equal here.
                Reservierung_Temp.sErstellt = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                Reservierung_Temp.sBearbeitet = Reservierung_Datenbank.Buchungsdatum.ToString("o");

                // DateTime.MinValue marks a booking with no provisional-hold date. In that case
                // sVormerkung is not set at all.
                if (Reservierung_Datenbank.VormerkungDatum != DateTime.MinValue)
                {
                    Reservierung_Temp.sVormerkung = Reservierung_Datenbank.VormerkungDatum.ToString("o");
                }

                // The ID joins the booking number and its suffix with a hyphen. For example,
                // sResNr 12345 and iResZusatz 1 give 12345-1, and the fixed type code 14 goes with
                // it.
                Reservierung_Temp.Id.sID = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                Reservierung_Temp.Id.sTyp = "14";

                // A non-blank foreign number replaces this ID entirely, while the type code stays
                // 14.
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    Reservierung_Temp.Id.sID = Reservierung_Datenbank.sResNrFremd;
                }

                // These locals carry the board handling. boZPauschalen and sZPauschalen decide
                // whether a separate board surcharge line is added later, and under which name.
                // sZAPMapping and sZPMapping become the old and new board codes on every daily
                // rate, and they default to 14 and -1 when no board entry changes them.
                Boolean boZPauschalen = false;
                String sZPauschalen = "";
                String sZAPMapping = "14";
                String sZPMapping = "-1";

                // Both helpers are used only for the two loads that follow.
                KategorieFunctions KFunctions = new KategorieFunctions();
                KinderpreisstufenFunctions KKFunctions = new KinderpreisstufenFunctions();

                // Loads the booked category, with its board list L_V, and the hotel's child price
                // stages. Get_ZimmerGaeste needs the stages later to decide which children are
                // counted as adults.
                Kategorie KDaten = KFunctions.Get_Kategorie(Reservierung_Datenbank.KId, "", Reservierung_Datenbank.sHotelId);
                List<Kinderpreisstufen> KindersPreisstufen = KKFunctions.Get_Kinderpreisstufenliste(Reservierung_Datenbank.sHotelId);

                // HPV-Pauschalen

                if (KDaten.L_V != null)
                {
                    // Board entries are checked in list order, and later entries overwrite earlier
                    // results. Every active entry switches the old code to 19 while the category's
                    // hotline V4 flag is off. It also takes the new code from its own mapping,
                    // even when it is not the booked board.
                    for (int i = 0; i < KDaten.L_V.Count; i++)
                    {
                        if (KDaten.L_V[i].bAktiv == true && KDaten.bHotlineV4Aktiv == false)
                        {
                            sZAPMapping = "19";
                            sZPMapping = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, KDaten.L_V[i].VId, KDaten.L_V[i].sMapping, "HOTLINE", "HPVPZUSCHLAG_ID", "");
                        }
                        // For the booked board, the new code comes from its own mapping. A later
                        // active entry in the same loop can still overwrite it.
                        if (KDaten.L_V[i].VId == Reservierung_Datenbank.VId)
                        {
                            sZPMapping = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, KDaten.L_V[i].VId, KDaten.L_V[i].sMapping, "HOTLINE", "HPVPZUSCHLAG_ID", "");
                            // The booked board becomes a separate surcharge line only if it is
                            // inactive or the category's V4 flag is set. Its description, run
                            // through Check_Umlaute, is kept as that line's name.
                            if (KDaten.L_V[i].bAktiv == false || KDaten.bHotlineV4Aktiv == true)
                            {
                                boZPauschalen = true;
                                sZPauschalen = f.Check_Umlaute(KDaten.L_V[i].sBez, Reservierung_Datenbank.sHotelId, "hotline");
                            }
                        }
                    }
                }

                // The room is built before the extras because Get_Zimmer needs the two board codes
                // worked out above. They go in as the old and new board code of each rate.
                Get_Zimmer(ref Reservierung_Temp, Reservierung_Datenbank, sZAPMapping, sZPMapping, sResStatus, eVersion, KindersPreisstufen);

                // When L_E is null, no extras list is created here. The board surcharge step below
                // then creates the list only if it needs it.
                if (Reservierung_Datenbank.L_E != null)
                {
                    Reservierung_Temp.List_Zusatzleistung = new List<Zusatzleistung>();

                    for (int i = 0; i < Reservierung_Datenbank.L_E.Count; i++)
                    {
                        Zusatzleistung ZL_Temp = new Zusatzleistung();

                        // The quantity stays 0 for a price type the switch does not list. In that
                        // case sPreisberechnung is not set either.
                        int iAnzahl = 0;

                        // The quantity depends on the price type, and nights are the whole days
                        // between arrival and departure. Take iAnzahl 2, two adults, one child and
                        // three nights: per person gives 2×3=6, per room 2, per room per night
                        // 2×3=6, and per person per night 2×3×3=18.
                        switch (Reservierung_Datenbank.L_E[i].enumPreisArt)
                        {
                            case ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                ZL_Temp.sPreisberechnung = "per person";
                                iAnzahl = (Reservierung_Datenbank.L_E[i].iAnzahl * (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind));
                                break;
                            case ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                ZL_Temp.sPreisberechnung = "per use";
                                iAnzahl = Reservierung_Datenbank.L_E[i].iAnzahl;
                                break;
                            case ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                ZL_Temp.sPreisberechnung = "per night";
                                iAnzahl = (Reservierung_Datenbank.L_E[i].iAnzahl * (Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise)).Days);
                                break;
                            case ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                ZL_Temp.sPreisberechnung = "per person per night";
                                iAnzahl = ((Reservierung_Datenbank.L_E[i].iAnzahl * (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind)) * (Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise)).Days);
                                break;
                        }

                        ZL_Temp.sAnzahl = iAnzahl.ToString();
                        // The article number is the hotel's mapped code for this extra, looked up
                        // by the extra's ID and its stored map value under the EXTRALEISTUNG_ID
                        // key.
                        ZL_Temp.sArtikelnummer = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.L_E[i].EId, Reservierung_Datenbank.L_E[i].sMap, "HOTLINE", "EXTRALEISTUNG_ID", "");
                        ZL_Temp.sBezeichnung = f.Check_Umlaute(Reservierung_Datenbank.L_E[i].sBez, Reservierung_Datenbank.sHotelId, "hotline");
                        // The unit price is sent, not a total; the receiving side multiplies it by
                        // the quantity. double.ToString formats the value in the current culture.
                        ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sBetrag = Reservierung_Datenbank.L_E[i].dEinzelpreis.ToString();

                        // Only four currencies map to ISO codes. Any other currency leaves
                        // sWaehrung unset. The same mapping is repeated for the board line, the
                        // total, the room and each daily rate.
                        switch (Reservierung_Datenbank.enumWaehrung)
                        {
                            case EnumWaehrung.Euro:
                                ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "EUR";
                                break;
                            case EnumWaehrung.Dollar:
                                ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "USD";
                                break;
                            case EnumWaehrung.BritischePfund:
                                ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "GBP";
                                break;
                            case EnumWaehrung.SchweizerFranken:
                                ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "CHF";
                                break;
                        }

                        // Extras appear in the same order as in L_E.
                        Reservierung_Temp.List_Zusatzleistung.Add(ZL_Temp);
                    }
                }

                // A separate board line is written only for V3. For V4, the board price is added
                // into the total and room price instead.
                if (boZPauschalen == true && eVersion == EnumVersion.V3)
                {
                    Zusatzleistung ZL_Temp = new Zusatzleistung();
                    // The quantity is persons times nights, and the unit price is the whole board
                    // price divided by that quantity. For example, dPreisVerpf 180 with two
                    // persons and three nights gives quantity 6 at 30 each.
                    int iAnzahl = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind) * Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
                    double dbrutto = Reservierung_Datenbank.dPreisVerpf / iAnzahl;
                    ZL_Temp.sAnzahl = iAnzahl.ToString();
                    // The article number comes from the reservation's own board ID and map value,
                    // under the same HPVPZUSCHLAG_ID key used for the board codes.
                    ZL_Temp.sArtikelnummer = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.VId, Reservierung_Datenbank.sVMap, "HOTLINE", "HPVPZUSCHLAG_ID", "");
                    // The name is the booked board's description captured in the board loop.
                    ZL_Temp.sBezeichnung = sZPauschalen;
                    ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sBetrag = dbrutto.ToString();
                    // This line is always billed per person per night, which matches the quantity
                    // computed above.
                    ZL_Temp.sPreisberechnung = "per person per night";

                    switch (Reservierung_Datenbank.enumWaehrung)
                    {
                        case EnumWaehrung.Euro:
                            ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "EUR";
                            break;
                        case EnumWaehrung.Dollar:
                            ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "USD";
                            break;
                        case EnumWaehrung.BritischePfund:
                            ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "GBP";
                            break;
                        case EnumWaehrung.SchweizerFranken:
                            ZL_Temp.ZusatzleistungPreise.ZusatzleistungPreis.sWaehrung = "CHF";
                            break;
                    }

                    // This check is needed because the extras list exists only when L_E was not
                    // null.
                    if (Reservierung_Temp.List_Zusatzleistung == null)
                    {
                        Reservierung_Temp.List_Zusatzleistung = new List<Zusatzleistung>();
                    }

                    Reservierung_Temp.List_Zusatzleistung.Add(ZL_Temp);
                }

                // Each stored guest becomes one guest entry with profile type 1. Address, country
                // and phone are sent empty, and only the name, birthday, e-mail and gender come
                // from the guest.
                if (Reservierung_Datenbank.L_G != null)
                {
                    for (int i = 0; i < Reservierung_Datenbank.L_G.Count; i++)
                    {
                        Gaeste Gaeste_Temp = new Gaeste();

                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.sTyp = "1";

                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sFirma = "";
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.GaesteLand.sText = "";
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.GaesteLand.sLaendercode = "";
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sOrt = "";
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sPlz = "";
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sStrasse = "";
                        // The e-mail is copied as stored, while the name fields and the birthday
                        // go through Check_Umlaute.
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sEmail = Reservierung_Datenbank.L_G[i].sEmail;

                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sVorname = f.Check_Umlaute(Reservierung_Datenbank.L_G[i].sVorname, Reservierung_Datenbank.sHotelId, "hotline");
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sNachname = f.Check_Umlaute(Reservierung_Datenbank.L_G[i].sNachname, Reservierung_Datenbank.sHotelId, "hotline");
                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sGeburtstag = f.Check_Umlaute(Reservierung_Datenbank.L_G[i].sGeburtstag, Reservierung_Datenbank.sHotelId, "hotline");

                        Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteTelefon.sTelefonnummer = "";

                        // Frau maps to Female and Herr maps to Male. Any other salutation sends
                        // both gender and salutation as empty strings.
                        switch (Reservierung_Datenbank.L_G[i].enumAnrede)
                        {
                            case EnumAnrede.Frau:
                                Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "Female";
                                Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Frau";
                                break;
                            case EnumAnrede.Herr:
                                Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "Male";
                                Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Herr";
                                break;
                            default:
                                Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "";
                                Gaeste_Temp.GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "";
                                break;
                        }

                        // Guests are added in the same order as in L_G.
                        Reservierung_Temp.List_Gaeste.Add(Gaeste_Temp);
                    }
                }

                // The stay length is the number of whole days between arrival and departure. For
                // example, arriving on the 1st and leaving on the 4th gives 3.
                Reservierung_Temp.Informationen.AllgemeinZeitraum.sDauer = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString();
                // Start and end dates are formatted by Get_XmlDatum, the same helper the room
                // period uses.
                Reservierung_Temp.Informationen.AllgemeinZeitraum.sEnde = f.Get_XmlDatum(Reservierung_Datenbank.Abreise);
                Reservierung_Temp.Informationen.AllgemeinZeitraum.sStart = f.Get_XmlDatum(Reservierung_Datenbank.Anreise);
                // The total starts as the nights' price alone. For V4 it is replaced further down
                // by nights plus board.
                Reservierung_Temp.Informationen.Preis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString();
                // The guest count is stored adults plus children. It does not follow how
                // Get_ZimmerGaeste moves children into the adult count by age.
                Reservierung_Temp.Informationen.AllgemeinGaeste.AllgemeinGast.sAnzahl = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString();
                // The booker block is filled from the sRe fields. Text fields pass through
                // Check_Umlaute, and the country name and code both come from the same country
                // value enumReLand.
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sFirma = f.Check_Umlaute(Reservierung_Datenbank.sReFirma, Reservierung_Datenbank.sHotelId, "hotline");
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sText = f.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand);
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sCode = f.Get_Land(Reservierung_Datenbank.enumReLand);
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sOrt = f.Check_Umlaute(Reservierung_Datenbank.sReOrt, Reservierung_Datenbank.sHotelId, "hotline");
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sPlz = f.Check_Umlaute(Reservierung_Datenbank.sRePlz, Reservierung_Datenbank.sHotelId, "hotline");
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sStrasse = f.Check_Umlaute(Reservierung_Datenbank.sReStrasse, Reservierung_Datenbank.sHotelId, "hotline");
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sEmail = f.Check_Umlaute(Reservierung_Datenbank.sReEmail, Reservierung_Datenbank.sHotelId, "hotline");

                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sNachname = f.Check_Umlaute(Reservierung_Datenbank.sReNachname, Reservierung_Datenbank.sHotelId, "hotline");
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sVorname = f.Check_Umlaute(Reservierung_Datenbank.sReVorname, Reservierung_Datenbank.sHotelId, "hotline");
                Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinTelefon.sTelefonnummer = f.Check_Umlaute(Reservierung_Datenbank.sReTelefon, Reservierung_Datenbank.sHotelId, "hotline");
                // The number block carries the booking date in round-trip format, the booking
                // source, and the fixed type code 14.
                Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sDatum = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                // The booking's own number is always kept in sNummerIxneDex, even when sNummer is
                // later replaced by the foreign number.
                Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummerIxneDex = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                // sQuelle is copied as stored, without Check_Umlaute.
                Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sQuelle = Reservierung_Datenbank.sQuelle;
                Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sTyp = "14";

                // Only hotels with the IBEV5 licence get the second billing block. It is filled
                // from the sRe2 fields in the same way as the booker block.
                if (f.Check_Lizenz(Reservierung_Datenbank.sHotelId, "IBEV5"))
                {
                    Reservierung_Temp.Informationen.AllgemeinRechnung = new HotelReservationNeu.AllgemeineInformationen.AllgemeinRechnung();
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sFirma = f.Check_Umlaute(Reservierung_Datenbank.sRe2Firma, Reservierung_Datenbank.sHotelId, "hotline");
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sText = f.Get_LandBezeichnung(Reservierung_Datenbank.enumRe2Land);
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sCode = f.Get_Land(Reservierung_Datenbank.enumRe2Land);
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sOrt = f.Check_Umlaute(Reservierung_Datenbank.sRe2Ort, Reservierung_Datenbank.sHotelId, "hotline");
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sPlz = f.Check_Umlaute(Reservierung_Datenbank.sRe2Plz, Reservierung_Datenbank.sHotelId, "hotline");
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sStrasse = f.Check_Umlaute(Reservierung_Datenbank.sRe2Strasse, Reservierung_Datenbank.sHotelId, "hotline");
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sVorname = f.Check_Umlaute(Reservierung_Datenbank.sRe2Vorname, Reservierung_Datenbank.sHotelId, "hotline");
                    Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sNachname = f.Check_Umlaute(Reservierung_Datenbank.sRe2Nachname, Reservierung_Datenbank.sHotelId, "hotline");
                    // The second billing address follows the same salutation rule as the guests:
                    // anything other than Frau or Herr gives empty strings.
                    switch (Reservierung_Datenbank.enumRechnung2Anrede)
                    {
                        case EnumAnrede.Frau:
                            Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Female";
                            Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Frau";
                            break;
                        case EnumAnrede.Herr:
                            Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Male";
                            Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Herr";
                            break;
                        default:
                            Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "";
                            Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "";
                            break;
                    }

                    // When every name and address field, the gender and the salutation are empty
                    // strings, the country text and code are cleared too, so an empty second
                    // address also carries no country. A field that is null rather than "" fails
                    // this comparison, so the country is kept.
                    if(Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sFirma == ""
                        && Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sOrt == ""
                        && Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sPlz == ""
                        && Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sStrasse == ""
                        && Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sVorname == ""
                        && Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sNachname == ""
                        && Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht == ""
                        && Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede == "")
                    {
                        Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sText = "";
                        Reservierung_Temp.Informationen.AllgemeinRechnung.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sCode = "";
                    }
                }

                // For V4, the total becomes nights plus board, for example 300 + 180 = 480. V3
                // keeps the nights' price and sends the board as a surcharge line.
                if (eVersion == EnumVersion.V4)
                {
                    Reservierung_Temp.Informationen.Preis.sBetrag = (Reservierung_Datenbank.dPreisNaechte + Reservierung_Datenbank.dPreisVerpf).ToString();
                }

                // This runs after the numbers were set above, so a foreign reservation number
                // overrides sNummer while the booking number is kept in sNummerIxneDex.
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    // A foreign number is also sent in its own sNummerExtern field.
                    Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Datenbank.sResNrFremd;
                    Reservierung_Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummerExtern = Reservierung_Datenbank.sResNrFremd;
                }

                //Sonderwünsche
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sSonderwuensche))
                {
                    // Comments are built by appending, and each piece ends with "; ". The fixed
                    // order is special wishes, active gifts, active wishes, booking code, then the
                    // hot-deal marker. For example, special wishes "late arrival" plus booking
                    // code ABC give "late arrival; Buchungscode: ABC; ". If sText starts out null,
                    // C# concatenation treats it as empty.
                    Reservierung_Temp.Informationen.Kommentare.Kommentar.sText += f.Check_Umlaute(Reservierung_Datenbank.sSonderwuensche, Reservierung_Datenbank.sHotelId, "hotline") + "; ";
                }

                if (Reservierung_Datenbank.L_Ges != null && Reservierung_Datenbank.L_Ges.Count > 0)
                {
                    for (int i = 0; i < Reservierung_Datenbank.L_Ges.Count; i++)
                    {
                        // Only gifts flagged as active are listed. Each is prefixed with
                        // "Geschenk: " and passed through Check_Umlaute together with the prefix.
                        if (Reservierung_Datenbank.L_Ges[i].bAktiv)
                        {
                            Reservierung_Temp.Informationen.Kommentare.Kommentar.sText += f.Check_Umlaute("Geschenk: " + Reservierung_Datenbank.L_Ges[i].sBez, Reservierung_Datenbank.sHotelId, "hotline") + "; ";
                        }
                    }
                }

                if (Reservierung_Datenbank.L_W != null && Reservierung_Datenbank.L_W.Count > 0)
                {
                    for (int i = 0; i < Reservierung_Datenbank.L_W.Count; i++)
                    {
                        // Only active wishes are listed. Each is prefixed with "Wunsch: " and
                        // converted the same way as the gifts.
                        if (Reservierung_Datenbank.L_W[i].bAktiv)
                        {
                            Reservierung_Temp.Informationen.Kommentare.Kommentar.sText += f.Check_Umlaute("Wunsch: " + Reservierung_Datenbank.L_W[i].sBez, Reservierung_Datenbank.sHotelId, "hotline") + "; ";
                        }
                    }
                }

                //Buchungscode
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sBuchungscode))
                {
                    // The booking code is appended exactly as stored, without Check_Umlaute.
                    Reservierung_Temp.Informationen.Kommentare.Kommentar.sText += "Buchungscode: " + Reservierung_Datenbank.sBuchungscode + "; ";
                }

                // A hot-deal offer type adds a fixed marker text as the last comment piece.
                if (Reservierung_Datenbank.enumAngebotArt == EnumAngebotArt.HotDeal)
                {
                    Reservierung_Temp.Informationen.Kommentare.Kommentar.sText += "Hot-Deal Buchung; ";
                }

                // This sets the booker's salutation and gender after the booker block was filled.
                // Anything other than Frau or Herr gives empty strings.
                switch (Reservierung_Datenbank.enumRechnungAnrede)
                {
                    case EnumAnrede.Frau:
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Frau";
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Female";
                        break;
                    case EnumAnrede.Herr:
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Herr";
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Male";
                        break;
                    default:
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "";
                        Reservierung_Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "";
                        break;
                }

                // This is the currency for the total price, with the same four-way mapping. An
                // unlisted currency leaves it unset.
                switch (Reservierung_Datenbank.enumWaehrung)
                {
                    case EnumWaehrung.Euro:
                        Reservierung_Temp.Informationen.Preis.sWaehrung = "EUR";
                        break;
                    case EnumWaehrung.Dollar:
                        Reservierung_Temp.Informationen.Preis.sWaehrung = "USD";
                        break;
                    case EnumWaehrung.BritischePfund:
                        Reservierung_Temp.Informationen.Preis.sWaehrung = "GBP";
                        break;
                    case EnumWaehrung.SchweizerFranken:
                        Reservierung_Temp.Informationen.Preis.sWaehrung = "CHF";
                        break;
                }

                // A deposit block is written only when a payment type is present and at least one
                // of the two amount strings parses above 0 through Get_Double. Blank amount
                // strings are checked before any parsing.
                if (string.IsNullOrWhiteSpace(Reservierung_Datenbank.sKKTyp) == false)
                {
                    if (string.IsNullOrWhiteSpace(Reservierung_Datenbank.sKKBetrag) == false || string.IsNullOrWhiteSpace(Reservierung_Datenbank.sKKBetragZimmer) == false)
                    {
                        if (f.Get_Double(Reservierung_Datenbank.sKKBetrag, false) > 0 || f.Get_Double(Reservierung_Datenbank.sKKBetragZimmer, false) > 0)
                        {
                            // The deposit block is created on demand, so it stays absent whenever
                            // no deposit applies.
                            if(Reservierung_Temp.Informationen.DepositPayments == null)
                            {
                                Reservierung_Temp.Informationen.DepositPayments = new HotelReservationNeu.AllgemeineInformationen.DepositPayments();
                            }

                            // CodeType starts as the stored payment-type text and is both the card
                            // type and the key for the mapping lookup below.
                            var CodeType = Reservierung_Datenbank.sKKTyp;

                            // Payment-type codes are translated to display names only when the
                            // bAdyenV4 flag is on and the version is V4. Otherwise sKKTyp is
                            // passed on unchanged. The match ignores case, and some codes share
                            // one name, for example ALIPAY and ALIPAY_HK.
                            if (bAdyenV4 && eVersion == EnumVersion.V4)
                            {
                                switch(CodeType.ToUpper())
                                {
                                    case "MC":
                                        CodeType = "Mastercard";
                                        break;
                                    case "VISA":
                                        CodeType = "VISA";
                                        break;
                                    case "AMEX":
                                        CodeType = "American Express";
                                        break;
                                    case "DISCOVER":
                                        CodeType = "Discover";
                                        break;
                                    case "DINERS":
                                        CodeType = "Diners Club";
                                        break;
                                    case "PAYPAL":
                                        CodeType = "PayPal";
                                        break;
                                    case "IDEAL":
                                        CodeType = "iDEAL";
                                        break;
                                    case "DIRECTEBANKING":
                                        CodeType = "Sofort";
                                        break;
                                    case "PAYSAFECARD":
                                        CodeType = "PaySafeCard";
                                        break;
                                    case "MOLPAY_POINTS":
                                        CodeType = "MOLPoints";
                                        break;
                                    case "TWINT":
                                        CodeType = "TWINT";
                                        break;
                                    case "GIROPAY":
                                        CodeType = "Giropay";
                                        break;
                                    case "EPS":
                                        CodeType = "EPS";
                                        break;
                                    case "SAMSUNGPAY":
                                        CodeType = "Samsung Pay";
                                        break;
                                    case "ALIPAY":
                                    case "ALIPAY_HK":
                                        CodeType = "Alipay";
                                        break;
                                    case "WECHATPAYQR":
                                    case "WECHATPAYWEB":
                                    case "WECHATPAYSDK":
                                        CodeType = "WeChat Pay";
                                        break;
                                    case "GOOGLEPAY":
                                        CodeType = "Google Pay";
                                        break;
                                    case "APPLEPAY":
                                        CodeType = "Apple Pay";
                                        break;
                                    case "AMAZONPAY":
                                        CodeType = "Amazon Pay";
                                        break;
                                    case "JCB":
                                        CodeType = "JCB";
                                        break;
                                    case "MAESTRO":
                                        CodeType = "Maestro";
                                        break;
                                    case "CUP":
                                        CodeType = "China Union Pay";
                                        break;
                                    case "RATEPAY":
                                    case "RATEPAY_DIRECTDEBIT":
                                        CodeType = "RatePay";
                                        break;
                                    case "KLARNA":
                                    case "KLARNA_B2B":
                                        CodeType = "Klarna Pay Later";
                                        break;
                                    case "KLARNA_PAYNOW":
                                        CodeType = "Klarna Pay Now";
                                        break;
                                    case "KLARNA_ACCOUNT":
                                        CodeType = "Klarna Pay Over Time";
                                        break;
                                    case "SEPADIRECTDEBIT":
                                        CodeType = "SEPA Direct Debit";
                                        break;
                                    case "VCC":
                                        CodeType = "VCC";
                                        break;
                                    // Any code not listed becomes Sonstige, so an unknown code
                                    // such as XYZ is sent as Sonstige.
                                    default:
                                        CodeType = "Sonstige";
                                        break;
                                }
                            }

                            // The hotel's payment mapping is looked up by the payment-type text
                            // under the ZAHLUNG_ID key, passing an empty ID.
                            string sCardCode = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Guid.Empty, CodeType, "HOTLINE", "ZAHLUNG_ID", "");

                            // If the lookup returns the type text unchanged, the mapping for
                            // Sonstige is tried instead. If that also comes back as Sonstige, the
                            // type text itself is used. For example, type Sonstige with no mapping
                            // yields Sonstige, then Sonstige again, so the card code is Sonstige.
                            if (CodeType == sCardCode)
                            {
                                sCardCode = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Guid.Empty, "Sonstige", "HOTLINE", "ZAHLUNG_ID", "");

                                if (sCardCode == "Sonstige")
                                {
                                    sCardCode = CodeType;
                                }
                            }

                            // The card type carries the type text, translated or not, and the card
                            // code carries the mapped value.
                            Reservierung_Temp.Informationen.DepositPayments.GuaranteePayment.AcceptedPayments.AcceptedPayment.PaymentCard.sCardType = CodeType;
                            Reservierung_Temp.Informationen.DepositPayments.GuaranteePayment.AcceptedPayments.AcceptedPayment.PaymentCard.sCardCode = sCardCode;

                            // The room amount wins over sKKBetrag when it parses above 0. For
                            // example, sKKBetragZimmer 0 and sKKBetrag 50 send 50. The raw amount
                            // string is sent, not the parsed number.
                            if(string.IsNullOrWhiteSpace(Reservierung_Datenbank.sKKBetragZimmer) == false && f.Get_Double(Reservierung_Datenbank.sKKBetragZimmer, false) > 0)
                            {
                                Reservierung_Temp.Informationen.DepositPayments.GuaranteePayment.AmountPercent.sAmount = Reservierung_Datenbank.sKKBetragZimmer;
                            }
                            else if(string.IsNullOrWhiteSpace(Reservierung_Datenbank.sKKBetrag) == false && f.Get_Double(Reservierung_Datenbank.sKKBetrag, false) > 0)
                            {
                                Reservierung_Temp.Informationen.DepositPayments.GuaranteePayment.AmountPercent.sAmount = Reservierung_Datenbank.sKKBetrag;
                            }

                            // The deposit currency is sent as stored, and only when it is not
                            // blank. It does not depend on the booking currency mapping above.
                            if (string.IsNullOrWhiteSpace(Reservierung_Datenbank.sKKWaehrung) == false)
                            {
                                Reservierung_Temp.Informationen.DepositPayments.GuaranteePayment.AmountPercent.sCurrency = Reservierung_Datenbank.sKKWaehrung;
                            }
                        }
                    }
                }

                XmlSerializerNamespaces xmlNameSpace = new XmlSerializerNamespaces();
                xmlNameSpace.Add(string.Empty, string.Empty);
                // The serializer is built for the outgoing reservation type, and its element names
                // come from that type's XML attributes.
                XmlSerializer ser = new XmlSerializer(typeof(HotelReservationNeu.Reservierung));
                // Get_ResponseXml serializes the filled object with this serializer. The first 39
                // characters of its result are cut off before the text is returned.
                return f.Get_ResponseXml(ser, Reservierung_Temp).Substring(39);
            }
            catch (Exception ex)
            {
                //Fehlerprotokoll
                f.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // Failures are logged to the protocol and sent by e-mail with the hotel ID, class
                // name and method name. Then throw; passes the original exception and stack trace
                // on to the caller.
                f.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Private Methoden

        /// <summary>
        /// Füllt im Object Reservierung (<see cref="Reservierung"/>) die Zimmerdaten frei.
        /// </summary>
        /// <param name="Reservierung_Temp">Objekt Reservierung bereitstellung xml.</param>
        /// <param name="Reservierung_Datenbank">Datenbank Objekt Reservierung.</param>
        /// <param name="sVerpflegungAlt">Preiscode<see cref="PreisParameter.VId"/></param>
        /// <param name="sResStatus">Zimmer-Status</param>
        private void Get_Zimmer(ref HotelReservationNeu.Reservierung Reservierung_Temp, Reservierung Reservierung_Datenbank, string sVerpflegungAlt, string sVerpflegungNeu, string sResStatus, EnumVersion enumVersion, List<Kinderpreisstufen> List_Kinderpreisstufen)
        {
            // Exactly one room entry is built per reservation. Guests and rates are filled by the
            // two helper methods first, and the remaining room fields after that.
            Functions f = new Functions();
            ZimmerInformationen.Zimmer Zimmer_Temp;

            try
            {
                    Zimmer_Temp = new ZimmerInformationen.Zimmer();

                    // The single room always has index 0 and carries the same status as the whole
                    // reservation.
                    Zimmer_Temp.sIndex = "0";
                    Zimmer_Temp.sStatus = sResStatus;

                    // Get_ZimmerGaeste and Get_ZimmerRaten each replace only their own list on the
                    // room. sProZimmer is set after both calls, and neither helper touches it.
                    Get_ZimmerGaeste(ref Zimmer_Temp, Reservierung_Datenbank, List_Kinderpreisstufen);
                    Get_ZimmerRaten(ref Zimmer_Temp, Reservierung_Datenbank, sVerpflegungAlt, sVerpflegungNeu, enumVersion);

                    Zimmer_Temp.ZimmerGaeste.sProZimmer = "1";

                    //Hotel-Informationen hinzufügen
                    Zimmer_Temp.ZimmerHotelInfo.sHotelId = Reservierung_Datenbank.sHotelId;
                    // The hotel-name field receives the hotel ID passed through Check_Umlaute.
                    Zimmer_Temp.ZimmerHotelInfo.sHotelname = f.Check_Umlaute(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.sHotelId, "hotline");
                    //Zimmer-Zeitraum
                    Zimmer_Temp.ZimmerZeitraum.sStart = f.Get_XmlDatum(Reservierung_Datenbank.Anreise);
                    Zimmer_Temp.ZimmerZeitraum.sEnde = f.Get_XmlDatum(Reservierung_Datenbank.Abreise);
                    // The room's stay length is whole days, the same value as in the general block
                    // of Get_Xml.
                    Zimmer_Temp.ZimmerZeitraum.sDauer = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString();
                    //Zimmer-Anzahl
                    Zimmer_Temp.ZimmerTypen.ZimmerTyp.sAnzahl = "1";
                    //Zimmer-Betrag
                    Zimmer_Temp.ZimmerPreis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString();
                    //Kategorie-ID
                    Zimmer_Temp.ZimmerTypen.ZimmerTyp.sZimmerCode = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, "HOTLINE", "KATEGORIE_ID", "");
                    //Kategorie-Bezeichnung
                    Zimmer_Temp.ZimmerTypen.ZimmerTyp.ZimmerBeschreibung.sName = f.Check_Umlaute(Reservierung_Datenbank.sKBez, Reservierung_Datenbank.sHotelId, "hotline");

                    // For V4, the room price is overwritten with nights plus board, matching the
                    // total set in Get_Xml. V3 keeps the nights' price only.
                    if(enumVersion == EnumVersion.V4)
                    {
                    Zimmer_Temp.ZimmerPreis.sBetrag = (Reservierung_Datenbank.dPreisNaechte + Reservierung_Datenbank.dPreisVerpf).ToString();
                }

                    // Same four-currency mapping as elsewhere; any other currency leaves the room
                    // price without a currency.
                    switch (Reservierung_Datenbank.enumWaehrung)
                    {
                        case EnumWaehrung.Euro:
                            Zimmer_Temp.ZimmerPreis.sWaehrung = "EUR";
                            break;
                        case EnumWaehrung.Dollar:
                            Zimmer_Temp.ZimmerPreis.sWaehrung = "USD";
                            break;
                        case EnumWaehrung.BritischePfund:
                            Zimmer_Temp.ZimmerPreis.sWaehrung = "GBP";
                            break;
                        case EnumWaehrung.SchweizerFranken:
                            Zimmer_Temp.ZimmerPreis.sWaehrung = "CHF";
                            break;
                    }

                    // Reservierung_Temp is passed by ref, but this method only adds the room to
                    // its list and never replaces the reference.
                    Reservierung_Temp.List_Zimmer.Add(Zimmer_Temp);
            }
            catch (Exception ex)
            {
                //Fehlerprotokoll
                f.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // This is logged and rethrown the same way as in Get_Xml, so a room failure
                // reaches the log twice: once here and once in Get_Xml's catch block.
                f.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        ///  Füllt im Object Reservierung (<see cref="Reservierung"/>) die ZimmerGast-Daten frei.
        /// </summary>
        /// <param name="Zimmer_Temp">Objekt Zimmer temporär.</param>
        /// <param name="Reservierung_Datenbank">Datenbank Objekt Reservierung.</param>
        /// <param name="List_Kinderpreisstufen">Kinderpreisstufen</param>
        private void Get_ZimmerGaeste(ref ZimmerInformationen.Zimmer Zimmer_Temp, Reservierung Reservierung_Datenbank, List<Kinderpreisstufen> List_Kinderpreisstufen)
        {
            try
            {
                // The guest-count list is replaced on each call, so earlier entries on this room
                // are discarded.
                Zimmer_Temp.ZimmerGaeste.GastAnzahl = new List<ZimmerInformationen.ZimmerGast>();

                // This local copy of the adult count rises by one for each child whose age matches
                // no valid price stage. The stored booking keeps its own count.
                int iAnzErw = Reservierung_Datenbank.iAnzErw;

                if (Reservierung_Datenbank.iAnzKind > 0)
                {
                        // Children are numbered from 1. Ages exist only for the first ten, from
                        // iAltK1 to iAltK10, and any child beyond ten keeps age 0.
                        for (int i = 1; i <= Reservierung_Datenbank.iAnzKind; i++)
                        {
                            int iAlter = 0;
                            bool bKindFound = true;

                            switch (i)
                            {
                            case 1:
                                iAlter = Reservierung_Datenbank.iAltK1;
                                break;
                            case 2:
                                iAlter = Reservierung_Datenbank.iAltK2;
                                break;
                            case 3:
                                iAlter = Reservierung_Datenbank.iAltK3;
                                break;
                            case 4:
                                iAlter = Reservierung_Datenbank.iAltK4;
                                break;
                            case 5:
                                iAlter = Reservierung_Datenbank.iAltK5;
                                break;
                            case 6:
                                iAlter = Reservierung_Datenbank.iAltK6;
                                break;
                            case 7:
                                iAlter = Reservierung_Datenbank.iAltK7;
                                break;
                            case 8:
                                iAlter = Reservierung_Datenbank.iAltK8;
                                break;
                            case 9:
                                iAlter = Reservierung_Datenbank.iAltK9;
                                break;
                            case 10:
                                iAlter = Reservierung_Datenbank.iAltK10;
                                break;
                            }

                            // With a stage list, a child stays a child only if the first stage
                            // with iVon ≤ age ≤ iBis exists and has a non-empty Id. Otherwise the
                            // child is counted as an adult. With a null list, every child stays a
                            // child.
                            if (List_Kinderpreisstufen != null)
                            {
                                Kinderpreisstufen Kinderpreisstufe = List_Kinderpreisstufen.FirstOrDefault(x => x.iVon <= iAlter && x.iBis >= iAlter);

                                if (Kinderpreisstufe == null || Kinderpreisstufe.Id == Guid.Empty)
                                {
                                    bKindFound = false;
                                    iAnzErw++;
                                }
                            }

                            if (bKindFound)
                            {
                                // Children of the same age share one entry with age code 8, and
                                // that entry's count goes up by one. A new age adds a new entry
                                // with count 1.
                                ZimmerInformationen.ZimmerGast ZimmerGast_Temp = Zimmer_Temp.ZimmerGaeste.GastAnzahl.FirstOrDefault(x=>x.sCodeAlter == "8" && x.sAlter ==  iAlter.ToString());

                                if (ZimmerGast_Temp != null)
                                {
                                    ZimmerGast_Temp.sAnzahlGaeste = (Convert.ToInt32(ZimmerGast_Temp.sAnzahlGaeste)+1).ToString();
                                }
                                else
                                {
                                    ZimmerGast_Temp = new ZimmerInformationen.ZimmerGast();
                                    ZimmerGast_Temp.sAnzahlGaeste = "1";
                                    ZimmerGast_Temp.sCodeAlter = "8";
                                    ZimmerGast_Temp.sAlter = iAlter.ToString();
                                    Zimmer_Temp.ZimmerGaeste.GastAnzahl.Add(ZimmerGast_Temp);
                                }
                            }
                        }
                }

                // The adult entry with code 10 comes after all child entries and is left out when
                // the count is 0. Example: two adults and children aged 4, 4 and 15, with stages
                // 0–5 and 6–12, give one code-8 entry for age 4 with count 2, then a code-10 entry
                // with count 3.
                if (iAnzErw > 0)
                {
                    Zimmer_Temp.ZimmerGaeste.GastAnzahl.Add(new ZimmerInformationen.ZimmerGast() { sAnzahlGaeste = iAnzErw.ToString(), sCodeAlter = "10" } );
                }
            }
            catch (Exception ex)
            {
                //Fehlerprotokoll
                Functions f = new Functions();
                // The Functions helper is created only inside the catch block, because the try
                // block needs no lookups.
                f.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                f.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Füllt im Object Reservierung (<see cref="Reservierung"/>) die Raten-Daten frei.
        /// </summary>
        /// <param name="Zimmer_Temp">Objekt Zimmer temporär.</param>
        /// <param name="Reservierung_Datenbank">Datenbank Objekt Reservierung.</param>
        /// <param name="sVerpflegungAlt">Preiscode<see cref="PreisParameter.VId"/></param>
        private void Get_ZimmerRaten(ref ZimmerInformationen.Zimmer Zimmer_Temp, Reservierung Reservierung_Datenbank, string sVerpflegungAlt, string sVerpflegungNeu, EnumVersion enumVersion)
        {
            Functions f = new Functions();
            try
            {
                // The rate list is always replaced. It stays empty when L_P is null or has no
                // entries.
                Zimmer_Temp.List_ZimmerRate = new List<ZimmerInformationen.ZimmerRate>();

                if (Reservierung_Datenbank.L_P != null)
                {
                    // The daily prices are sorted by date, and the sorted list is written back
                    // into the booking object, so the caller's L_P is reordered as well.
                    Reservierung_Datenbank.L_P = Reservierung_Datenbank.L_P.OrderBy(o => o.Datum).ToList();

                    // The day count is the stay length, but it is replaced by the number of daily
                    // prices when the two differ. The per-day share is then spread over the
                    // entries actually present.
                    int iDays = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
                    double dGesDayPrice = 0;
                    bool boRest = false;
                    double dDayDiff = 0;
                    double dDayAdd = 0;
                    double dSum = 0;

                    if (iDays != Reservierung_Datenbank.L_P.Count)
                    {
                        iDays = Reservierung_Datenbank.L_P.Count;
                    }

                    for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                    {
                        // dGesDayPrice is the sum of all daily prices, and the next step compares
                        // it with the total nights' price.
                        dGesDayPrice += Reservierung_Datenbank.L_P[i].dPreis;
                    }

                    // When the nights' price is higher, the gap is added across the days; when it
                    // is lower, the gap is subtracted. Each day's share is rounded down to whole
                    // cents, so a gap of 10 over 3 days gives 3.33.
                    if (Reservierung_Datenbank.dPreisNaechte > dGesDayPrice)
                    {
                        boRest = true;
                        dDayDiff = Reservierung_Datenbank.dPreisNaechte - dGesDayPrice;
                        dDayAdd = Math.Floor((dDayDiff / iDays) * 100) / 100;
                    }
                    else if (Reservierung_Datenbank.dPreisNaechte < dGesDayPrice)
                    {
                        dDayDiff = dGesDayPrice - Reservierung_Datenbank.dPreisNaechte;
                        dDayAdd = Math.Floor((dDayDiff / iDays) * 100) / 100;
                    }

                    for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                    {
                        double dPrice = Reservierung_Datenbank.L_P[i].dPreis;

                        // Each day gets the rounded share, and the last day also takes what
                        // rounding left over, so the rates add up to dPreisNaechte. For example,
                        // dPreisNaechte 100 with three days at 30 gives 33.33, 33.33 and 33.34,
                        // and with three days at 40 it gives 33.34, 33.34 and 33.32. If the share
                        // rounds down to 0, no day is changed.
                        if (dDayAdd > 0)
                        {
                            dSum += dDayAdd;
                            if (boRest)
                            {
                                dPrice += dDayAdd;
                                if (i == Reservierung_Datenbank.L_P.Count - 1)
                                {
                                    // dSum already includes this day's share, so dDayDiff - dSum
                                    // is the rest left by rounding, for example 10 - 9.99 = 0.01.
                                    dPrice += dDayDiff - dSum;
                                }
                            }
                            else
                            {
                                dPrice -= dDayAdd;
                                if (i == Reservierung_Datenbank.L_P.Count - 1)
                                {
                                    // This mirrors the addition case: the rounding rest is taken
                                    // off the last day, for example 20 - 19.98 = 0.02.
                                    dPrice -= dDayDiff - dSum;
                                }
                            }
                        }

                        ZimmerInformationen.ZimmerRate Rate_Temp = new ZimmerInformationen.ZimmerRate();
                        // Each rate covers a single day: start and end are both the price date in
                        // yyyy-MM-dd.
                        Rate_Temp.sDatumStart = Reservierung_Datenbank.L_P[i].Datum.ToString("yyyy-MM-dd");
                        Rate_Temp.sDatumEnde = Reservierung_Datenbank.L_P[i].Datum.ToString("yyyy-MM-dd");
                        // The board codes from Get_Xml go onto every rate unchanged, unless V4
                        // replaces the new code below. The rates are balanced against
                        // dPreisNaechte only, even though the V4 room price also includes board.
                        Rate_Temp.sVerpflegungAlt = sVerpflegungAlt;
                        Rate_Temp.sVerpflegungNeu = sVerpflegungNeu;
                        // This is the adjusted daily price, formatted in the current culture.
                        Rate_Temp.Raten.Rate.ZimmerPreis.sBetrag = dPrice.ToString();

                        if (Reservierung_Datenbank.AId != Guid.Empty)
                        {
                            // An arrangement ID, when set, is mapped to the hotel's code under
                            // ARRANGEMENT_ID and stored as the rate's arrangement number. The
                            // lookup runs once per day and gives the same result each time.
                            string sMap = f.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.AId, Reservierung_Datenbank.sAMap, "HOTLINE", "ARRANGEMENT_ID", "");

                            Rate_Temp.sArrangementNummer = sMap;

                            if (enumVersion == EnumVersion.V4)
                            {
                                // In V4, the arrangement code also takes the place of the new
                                // board code on this rate.
                                Rate_Temp.sVerpflegungNeu = sMap;
                            }
                        }

                        // Each daily rate gets the same currency mapping as the room. An unlisted
                        // currency leaves it without one.
                        switch (Reservierung_Datenbank.enumWaehrung)
                        {
                            case EnumWaehrung.Euro:
                                Rate_Temp.Raten.Rate.ZimmerPreis.sWaehrung = "EUR";
                                break;
                            case EnumWaehrung.Dollar:
                                Rate_Temp.Raten.Rate.ZimmerPreis.sWaehrung = "USD";
                                break;
                            case EnumWaehrung.BritischePfund:
                                Rate_Temp.Raten.Rate.ZimmerPreis.sWaehrung = "GBP";
                                break;
                            case EnumWaehrung.SchweizerFranken:
                                Rate_Temp.Raten.Rate.ZimmerPreis.sWaehrung = "CHF";
                                break;
                        }

                        // Rates are added in date order because the daily price list was sorted
                        // first.
                        Zimmer_Temp.List_ZimmerRate.Add(Rate_Temp);
                    }
                }
            }
            catch (Exception ex)
            {
                //Fehlerprotokoll

                f.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                f.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion
    }
}
