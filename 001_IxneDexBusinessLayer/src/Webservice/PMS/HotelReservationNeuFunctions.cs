/*
 * Builds the reply XML string for one stored reservation. Get_Xml loads the hotel's general
 * settings and the room category, then fills a HotelReservationNeu.Reservierung object step by
 * step. Get_Zimmer adds exactly one room to it and uses Get_ZimmerGaeste for the guest counts and
 * Get_ZimmerRaten for the nightly rates. The finished object is serialized through
 * Functions.Get_ResponseXml. Every method logs a failure to the protocol and by email and then
 * rethrows. Get_ZimmerRaten also replaces the price list on the passed reservation with a
 * date-sorted copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Diese Klasse erstellt die Ergebnis-Xml gegenüber dem Webservice.
    /// </summary>
    public class HotelReservationNeuFunctions
    {
        /// <summary>
        /// Konstruktor der Klasse HotelReservationNeuFunctions.
        /// </summary>
        public HotelReservationNeuFunctions()
        {
        }

        /// <summary>
        /// Erstellt die Ergebnis-Xml als String.
        /// </summary>
        /// <param name="Reservierung_Datenbank">Enthält eine Reservierung als Object.</param>
        /// <returns>Gibt die Xml als String zurück.</returns>
        public string Get_Xml(Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem)
        {
            // Created before the try block so the catch block can still use it for logging.
            Functions FClass = new Functions();

            try
            {
                IxneDex.Database.SqlFunctions SFClass = new IxneDex.Database.SqlFunctions();
                HotelReservationNeu.Reservierung Temp = new HotelReservationNeu.Reservierung();
                // The value stays "14" unless the category check below finds an active entry. It
                // is passed on to the room rate, so this check must run before Get_Zimmer is
                // called.
                string sVerpflegung = "14";
                Admin.Konfiguration.KategorieFunctions KFClass = new Admin.Konfiguration.KategorieFunctions();
                Admin.Konfiguration.AllgemeinFunctions AFClass = new Admin.Konfiguration.AllgemeinFunctions();
                Admin.Konfiguration.Allgemein Allgemein_Temp;
                Admin.Konfiguration.Kategorie Kategorie_Datenbank;
                // Only the hotel name from these settings is used, and only when the room is
                // built.
                Allgemein_Temp = AFClass.Get_Allgemein(Reservierung_Datenbank.sHotelId);
                // The category is looked up by KId and hotel id, with an empty string as the
                // second argument.
                Kategorie_Datenbank = KFClass.Get_Kategorie(Reservierung_Datenbank.KId, "", Reservierung_Datenbank.sHotelId);

                // The check is skipped entirely when L_V is null or bHotlineV4Aktiv is set, so
                // "14" is kept in both cases.
                if (Kategorie_Datenbank.L_V != null && Kategorie_Datenbank.bHotlineV4Aktiv == false)
                {
                    for (int i = 0; i < Kategorie_Datenbank.L_V.Count; i++)
                    {
                        // A single active entry is enough to switch to "19". Later matches set the
                        // same value, so the loop needs no break.
                        if (Kategorie_Datenbank.L_V[i].bAktiv == true)
                            sVerpflegung = "19";
                    }
                }

                Temp.sReservierungsStatus = "Reserved";
                // The "o" format writes ISO 8601 round-trip text. Both the created and the edited
                // timestamp come from the booking date.
                Temp.sErstellt = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                Temp.sBearbeitet = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                // The id joins the number and its suffix with a dash; for example, sResNr "12345"
                // and iResZusatz 2 give "12345-2".
                Temp.Id.sID = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz;
                Temp.Id.sTyp = "14";

                // A foreign reservation number that is not blank or whitespace-only replaces the
                // id. The same rule is applied to the reservation number below and to the room
                // rate in Get_Zimmer, so all three must change together.
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    Temp.Id.sID = Reservierung_Datenbank.sResNrFremd;
                }

                // Temp is filled in place. Get_Zimmer appends its one room to Temp.List_Zimmer.
                Get_Zimmer(ref Temp, Reservierung_Datenbank, sSystem, sVerpflegung, Allgemein_Temp.sHotelname);

                // When L_G is null no guest profiles are written; the block below still fills the
                // billing contact.
                if (Reservierung_Datenbank.L_G != null)
                {
                    for (int i = 0; i < Reservierung_Datenbank.L_G.Count; i++)
                    {
                        HotelReservationNeu.GaesteInformationen.GaesteGastProfile GaesteGastProfile_Temp = new HotelReservationNeu.GaesteInformationen.GaesteGastProfile();

                        // Listed guests get empty address, email and phone fields. Only first and
                        // last name come from the data, both passed through Check_Umlaute with the
                        // hotel id.
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.sTyp = "1";
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.GaesteLand.sText = "";
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.GaesteLand.sLaendercode = "";
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sCdataOrt = "";
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sCdataPlz = "";
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteAdresse.sCdataStrasse = "";
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sCdataEmail = "";
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sCdataVorname = FClass.Check_Umlaute(Reservierung_Datenbank.L_G[i].sVorname, Reservierung_Datenbank.sHotelId, "");
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sCdataNachname = FClass.Check_Umlaute(Reservierung_Datenbank.L_G[i].sNachname, Reservierung_Datenbank.sHotelId, "");
                        GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteTelefon.sTelefonnummer = "";

                        // Guest profiles carry the German salutation text, while the billing
                        // contact further down uses "Mr"/"Mrs". Any other salutation leaves both
                        // fields empty.
                        switch (Reservierung_Datenbank.L_G[i].enumAnrede)
                        {
                            case Admin.Verwaltung.EnumAnrede.Herr:
                                GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "Male";
                                GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Herr";
                                break;

                            case Admin.Verwaltung.EnumAnrede.Frau:
                                GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "Female";
                                GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Frau";
                                break;

                            default:
                                GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.sGeschlecht = "";
                                GaesteGastProfile_Temp.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "";
                                break;
                        }

                        Temp.Gaeste.List_GaesteGastProfile.Add(GaesteGastProfile_Temp);
                    }
                }

                // The total is adults plus children; for example, 2 adults and 1 child give "3".
                Temp.Informationen.AllgemeinGaeste.AllgemeinGast.sAnzahl = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString();
                // Country code and country text come from the same enumReLand value through two
                // different lookups. The text is set further down; the order of the two
                // assignments does not matter.
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sCode = FClass.Check_Umlaute(FClass.Get_Land(Reservierung_Datenbank.enumReLand), Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sCdataOrt = FClass.Check_Umlaute(Reservierung_Datenbank.sReOrt, Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sCdataPlz = FClass.Check_Umlaute(Reservierung_Datenbank.sRePlz, Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sCdataStrasse = FClass.Check_Umlaute(Reservierung_Datenbank.sReStrasse, Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sCdataEmail = FClass.Check_Umlaute(Reservierung_Datenbank.sReEmail, Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sCdataNachname = FClass.Check_Umlaute(Reservierung_Datenbank.sReNachname, Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sCdataVorname = FClass.Check_Umlaute(Reservierung_Datenbank.sReVorname, Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinTelefon.sTelefonnummer = FClass.Check_Umlaute(Reservierung_Datenbank.sReTelefon, Reservierung_Datenbank.sHotelId, "");
                Temp.Informationen.AllgemeinZeitraum.sStart = FClass.Get_XmlDatum(Reservierung_Datenbank.Anreise);
                Temp.Informationen.AllgemeinZeitraum.sEnde = FClass.Get_XmlDatum(Reservierung_Datenbank.Abreise);
                // Only whole days of the time span count. For example, arrival at 14:00 and
                // departure at 10:00 three days later give 2 days 20 hours, so the duration is
                // "2".
                Temp.Informationen.AllgemeinZeitraum.sDauer = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString();
                // Replacing the comma makes the amount use a dot even under a culture with a
                // decimal comma; for example, 250,5 becomes "250.5".
                Temp.Informationen.Preis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString().Replace(",", ".");
                Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sText = FClass.Check_Umlaute(FClass.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand), Reservierung_Datenbank.sHotelId, "");

                switch (Reservierung_Datenbank.enumRechnungAnrede)
                {
                    case Admin.Verwaltung.EnumAnrede.Herr:
                        Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mr";
                        Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Male";
                        break;

                    case Admin.Verwaltung.EnumAnrede.Frau:
                        Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Mrs";
                        Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Female";
                        break;

                    default:
                        Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "";
                        Temp.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "";
                        break;
                }

                // There is no default branch, so a currency outside these four leaves sWaehrung
                // unassigned here. The same mapping is repeated in Get_Zimmer and Get_ZimmerRaten.
                switch (Reservierung_Datenbank.enumWaehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        Temp.Informationen.Preis.sWaehrung = "EUR";
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        Temp.Informationen.Preis.sWaehrung = "USD";
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        Temp.Informationen.Preis.sWaehrung = "GBP";
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        Temp.Informationen.Preis.sWaehrung = "CHF";
                        break;
                }

                // The reservation number entry repeats the id logic from above: booking date in
                // "o" format, number-suffix, and the foreign number when present.
                Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sDatum = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz;
                Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sQuelle = "ixnedex";
                Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sTyp = "14";

                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    Temp.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Datenbank.sResNrFremd;
                }

                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // the default xsi and xsd namespace declarations to the root element.
                XmlSerializerNamespaces XSNamespaces = new XmlSerializerNamespaces();
                XSNamespaces.Add(string.Empty, string.Empty);
                XmlSerializer Serializer = new XmlSerializer(typeof(HotelReservationNeu.Reservierung));

                // The first 39 characters of the serialized text are cut off before returning. A
                // result shorter than that makes Substring throw, and the catch below then logs
                // the error.
                return FClass.Get_ResponseXml(Serializer, Temp, XSNamespaces, "UTF-8").Substring(39);
            }
            catch (Exception Error)
            {
                // The error is logged and emailed under this class and method name, and then
                // rethrown with throw; so the stack trace is kept. A failure in a helper is caught
                // and reported at each level it passes through, so one error can be reported up to
                // three times.
                FClass.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                FClass.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Setzt die für die Xml notwendigen Zimmer-Daten.
        /// </summary>
        /// <param name="Reservierung_Temp">Die auszufüllende Reservierung als Object.</param>
        /// <param name="Reservierung_Datenbank">Enthält eine Reservierung als Object.</param>
        /// <returns>Gibt nichts zurück.</returns>
        void Get_Zimmer(ref HotelReservationNeu.Reservierung Reservierung_Temp, Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem, string sVerpflegung, string sHotelname)
        {
            // Held outside the try block so the catch block can log with it.
            Functions FClass = new Functions();

            try
            {
                HotelReservationNeu.ZimmerInformationen.Zimmer Zimmer_Temp = new HotelReservationNeu.ZimmerInformationen.Zimmer();

                // The two helpers fill the guest counts and the nightly rates first. The fields
                // set below do not depend on them.
                Get_ZimmerGaeste(ref Zimmer_Temp, Reservierung_Datenbank);
                Get_ZimmerRaten(ref Zimmer_Temp, Reservierung_Datenbank, sSystem);

                Zimmer_Temp.sStatus = "Reserved";
                Zimmer_Temp.sIndex = "0";
                // A single room entry is always built, with fixed status "Reserved", index "0" and
                // count values of "1".
                Zimmer_Temp.ZimmerGaeste.sProZimmer = "1";
                Zimmer_Temp.ZimmerHotelInfo.sHotelId = Reservierung_Datenbank.sHotelId;
                Zimmer_Temp.ZimmerHotelInfo.sHotelname = sHotelname;
                Zimmer_Temp.ZimmerZeitraum.sStart = FClass.Get_XmlDatum(Reservierung_Datenbank.Anreise);
                Zimmer_Temp.ZimmerZeitraum.sEnde = FClass.Get_XmlDatum(Reservierung_Datenbank.Abreise);
                // Whole days only, as in Get_Xml, so the room duration always matches the stay
                // duration there.
                Zimmer_Temp.ZimmerZeitraum.sDauer = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days.ToString();
                Zimmer_Temp.ZimmerTypen.ZimmerTyp.sAnzahl = "1";
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sAnzahl = "1";
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sReservierungsnummer = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz;
                // Same amount and dot conversion as the total price in Get_Xml; the per-night
                // amounts are written by Get_ZimmerRaten.
                Zimmer_Temp.ZimmerPreis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString().Replace(",", ".");

                // The room code is looked up through the mapping for the system name, trimmed and
                // uppercased, using the "KATEGORIE_ID" key. The category rate below reads this
                // value, so this assignment must stay first.
                Zimmer_Temp.ZimmerTypen.ZimmerTyp.sZimmerCode = FClass.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, sSystem.Trim().ToUpper(), "KATEGORIE_ID", "");
                Zimmer_Temp.ZimmerTypen.ZimmerTyp.ZimmerBeschreibung.sName = FClass.Check_Umlaute(Reservierung_Datenbank.sKBez, Reservierung_Datenbank.sHotelId, "");
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sKategorie = FClass.Check_Umlaute(Zimmer_Temp.ZimmerTypen.ZimmerTyp.sZimmerCode, Reservierung_Datenbank.sHotelId, "");
                Zimmer_Temp.ZimmerRaten.ZimmerRate.sVerpflegung = FClass.Check_Umlaute(sVerpflegung, Reservierung_Datenbank.sHotelId, "");

                // The foreign number replaces the rate's reservation number under the same blank
                // check as in Get_Xml.
                if (!string.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    Zimmer_Temp.ZimmerRaten.ZimmerRate.sReservierungsnummer = Reservierung_Datenbank.sResNrFremd;
                }

                switch (Reservierung_Datenbank.enumWaehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        Zimmer_Temp.ZimmerPreis.sWaehrung = "EUR";
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        Zimmer_Temp.ZimmerPreis.sWaehrung = "USD";
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        Zimmer_Temp.ZimmerPreis.sWaehrung = "GBP";
                        break;

                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        Zimmer_Temp.ZimmerPreis.sWaehrung = "CHF";
                        break;
                }

                // The room is added only after all fields are set. If anything above throws,
                // nothing is added.
                Reservierung_Temp.List_Zimmer.Add(Zimmer_Temp);
            }
            catch (Exception Error)
            {
                FClass.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                FClass.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                // Rethrown after logging, so Get_Xml catches it, logs it again, and passes it on.
                throw;
            }
        }

        /// <summary>
        /// Setzt die für die Xml notwendigen Zimmer-Gäste-Daten.
        /// </summary>
        /// <param name="Zimmer_Temp">Das auszufüllende Zimmer als Object.</param>
        /// <param name="Reservierung_Datenbank">Enthält eine Reservierung als Object.</param>
        /// <returns>Gibt nichts zurück.</returns>
        void Get_ZimmerGaeste(ref HotelReservationNeu.ZimmerInformationen.Zimmer Zimmer_Temp, Admin.Verwaltung.Reservierung Reservierung_Datenbank)
        {
            try
            {
                // Any existing list is replaced, so guest entries never pile up if this is called
                // more than once on a room.
                Zimmer_Temp.ZimmerGaeste.GastAnzahl = new List<HotelReservationNeu.ZimmerInformationen.ZimmerGast>();

                // A zero or negative count adds no entry. With no adults and no children the list
                // stays empty.
                if (Reservierung_Datenbank.iAnzErw > 0)
                {
                    Zimmer_Temp.ZimmerGaeste.GastAnzahl.Add(new HotelReservationNeu.ZimmerInformationen.ZimmerGast
                    {
                        sAnzahlGaeste = Reservierung_Datenbank.iAnzErw.ToString(),
                        sCodeAlter = "10"
                    });
                }

                // Children get a separate entry with code "8", while adults use code "10".
                if (Reservierung_Datenbank.iAnzKind > 0)
                {
                    Zimmer_Temp.ZimmerGaeste.GastAnzahl.Add(new HotelReservationNeu.ZimmerInformationen.ZimmerGast
                    {
                        sAnzahlGaeste = Reservierung_Datenbank.iAnzKind.ToString(),
                        sCodeAlter = "8"
                    });
                }
            }
            catch (Exception Error)
            {
                // No Functions instance exists outside the try block in this method, so one is
                // created only when an error is caught.
                Functions FClass = new Functions();
                FClass.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                FClass.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Setzt die für die Xml notwendigen Zimmer-Raten-Daten.
        /// </summary>
        /// <param name="Zimmer_Temp">Das auszufüllende Zimmer als Object.</param>
        /// <param name="Reservierung_Datenbank">Enthält eine Reservierung als Object.</param>
        /// <returns>Gibt nichts zurück.</returns>
        void Get_ZimmerRaten(ref HotelReservationNeu.ZimmerInformationen.Zimmer Zimmer_Temp, Admin.Verwaltung.Reservierung Reservierung_Datenbank, string sSystem)
        {
            // Held outside the try block so the catch block can log with it.
            Functions FClass = new Functions();

            try
            {
                // With no price list, no nightly rates are written at all, not even zero rates for
                // LANLAVIK.
                if (Reservierung_Datenbank.L_P != null)
                {
                    // The sorted copy is written back to the passed reservation, so the caller
                    // sees the price list in date order. The last entry after sorting is the one
                    // that absorbs the rounding remainder below.
                    Reservierung_Datenbank.L_P = Reservierung_Datenbank.L_P.OrderBy(o => o.Datum).ToList();

                    // Nights of the stay in whole days. The value is only kept when it matches the
                    // number of price entries.
                    int iTemp = Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days;
                    double dPreisGesamt = 0;
                    bool bPlus = false;
                    double dPreisDifferenz = 0;
                    double dPreisProNacht = 0;
                    double dPreisPreisDifferenzZugezahlt = 0;
                    // The difference is spread over the price entries actually present. For
                    // example, a 4-night stay with 3 entries divides by 3.
                    if (iTemp != Reservierung_Datenbank.L_P.Count)
                    {
                        iTemp = Reservierung_Datenbank.L_P.Count;
                    }

                    for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                    {
                        dPreisGesamt = dPreisGesamt + Reservierung_Datenbank.L_P[i].dPreis;
                    }

                    // The stored total for the nights is compared with the sum of the entries.
                    // bPlus records whether each night must be raised or lowered; when the two are
                    // equal, the share stays 0.
                    if (Reservierung_Datenbank.dPreisNaechte > dPreisGesamt)
                    {
                        bPlus = true;
                        dPreisDifferenz = Reservierung_Datenbank.dPreisNaechte - dPreisGesamt;
                        // The share is cut down to whole cents. For example, a difference of 10
                        // over 3 entries gives 3.33 per night.
                        dPreisProNacht = Math.Floor((dPreisDifferenz / iTemp) * 100) / 100;
                    }
                    else if (Reservierung_Datenbank.dPreisNaechte < dPreisGesamt)
                    {
                        dPreisDifferenz = dPreisGesamt - Reservierung_Datenbank.dPreisNaechte;
                        dPreisProNacht = Math.Floor((dPreisDifferenz / iTemp) * 100) / 100;
                    }

                    for (int i = 0; i < Reservierung_Datenbank.L_P.Count; i++)
                    {
                        double dPreis = Reservierung_Datenbank.L_P[i].dPreis;

                        // Entries are adjusted only when the share is above zero. Otherwise each
                        // rate keeps its stored price.
                        if (dPreisProNacht > 0)
                        {
                            // Running total of the shares handed out so far. The last entry uses
                            // it to add or subtract the remainder left by rounding down.
                            dPreisPreisDifferenzZugezahlt = dPreisPreisDifferenzZugezahlt + dPreisProNacht;
                            if (bPlus == true)
                            {
                                dPreis = dPreis + dPreisProNacht;
                                if (i == Reservierung_Datenbank.L_P.Count - 1)
                                {
                                    // The last entry takes what is left. For example, prices 100,
                                    // 100, 100 with a total of 310 become 103.33, 103.33 and 100 +
                                    // 3.33 + (10 − 9.99) = 103.34, which adds up to 310.
                                    dPreis = dPreis + (dPreisDifferenz - dPreisPreisDifferenzZugezahlt);
                                }
                            }
                            else
                            {
                                dPreis = dPreis - dPreisProNacht;
                                if (i == Reservierung_Datenbank.L_P.Count - 1)
                                {
                                    // Mirrors the plus case. For example, the same prices with a
                                    // total of 290 become 96.67, 96.67 and 96.66.
                                    dPreis = dPreis - (dPreisDifferenz - dPreisPreisDifferenzZugezahlt);
                                }
                            }
                        }

                        // One rate per price entry, covering a single day: start and end both use
                        // the entry's date.
                        HotelReservationNeu.ZimmerInformationen.Rate Rate_Temp = new HotelReservationNeu.ZimmerInformationen.Rate();
                        Rate_Temp.sRateTimeUnit = "Day";
                        Rate_Temp.sUnitMultiplier = "1";
                        Rate_Temp.sStart = FClass.Get_XmlDatum(Reservierung_Datenbank.L_P[i].Datum);
                        Rate_Temp.sEnde = FClass.Get_XmlDatum(Reservierung_Datenbank.L_P[i].Datum);

                        // Base and total carry the same adjusted amount, with a dot as the decimal
                        // separator.
                        Rate_Temp.ZimmerPreisBase.sBetrag = dPreis.ToString().Replace(",", ".");
                        Rate_Temp.ZimmerPreisTotal.sBetrag = dPreis.ToString().Replace(",", ".");

                        // Without a default branch, a currency outside these four leaves both
                        // currency fields of the rate unassigned.
                        switch (Reservierung_Datenbank.enumWaehrung)
                        {
                            case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                Rate_Temp.ZimmerPreisBase.sWaehrung = "EUR";
                                Rate_Temp.ZimmerPreisTotal.sWaehrung = "EUR";
                                break;

                            case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                Rate_Temp.ZimmerPreisBase.sWaehrung = "USD";
                                Rate_Temp.ZimmerPreisTotal.sWaehrung = "USD";
                                break;

                            case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                Rate_Temp.ZimmerPreisBase.sWaehrung = "GBP";
                                Rate_Temp.ZimmerPreisTotal.sWaehrung = "GBP";
                                break;

                            case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                Rate_Temp.ZimmerPreisBase.sWaehrung = "CHF";
                                Rate_Temp.ZimmerPreisTotal.sWaehrung = "CHF";
                                break;
                        }

                        Zimmer_Temp.ZimmerRaten.ZimmerRate.List_Rate.Add(Rate_Temp);
                    }

                    // For LANLAVIK only, every night of the stay that has no price entry is filled
                    // in with a rate of 0, so the list of rates covers the whole stay. These rates
                    // are appended after the priced ones, so the list is not in date order.
                    if (sSystem.Trim().ToUpper() == "LANLAVIK")
                    {
                        // When the number of entries equals the number of nights, no zero rates
                        // are added, even if the dates themselves differ.
                        if (Reservierung_Datenbank.L_P.Count != Reservierung_Datenbank.Abreise.Subtract(Reservierung_Datenbank.Anreise).Days)
                        {
                            // Each calendar date from arrival up to the day before departure is
                            // visited. The departure date is excluded because the loop stops at
                            // it.
                            for (DateTime DateTime_Temp = Reservierung_Datenbank.Anreise.Date; DateTime_Temp < Reservierung_Datenbank.Abreise.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                            {
                                // A night counts as priced when any entry has the same calendar
                                // date; the time of day is ignored.
                                Admin.Verwaltung.Preis Preis_Datenbank = Reservierung_Datenbank.L_P.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                // An entry whose date is DateTime.MinValue is treated the same as
                                // a missing one.
                                if (Preis_Datenbank == null || Preis_Datenbank.Datum == DateTime.MinValue)
                                {
                                    HotelReservationNeu.ZimmerInformationen.Rate Rate_Temp = new HotelReservationNeu.ZimmerInformationen.Rate();
                                    Rate_Temp.sRateTimeUnit = "Day";
                                    Rate_Temp.sUnitMultiplier = "1";
                                    Rate_Temp.sStart = FClass.Get_XmlDatum(DateTime_Temp);
                                    Rate_Temp.sEnde = FClass.Get_XmlDatum(DateTime_Temp);

                                    // The zero rates carry no adjustment share. The per-night
                                    // spreading above applies only to the priced entries.
                                    Rate_Temp.ZimmerPreisBase.sBetrag = "0";
                                    Rate_Temp.ZimmerPreisTotal.sBetrag = "0";

                                    switch (Reservierung_Datenbank.enumWaehrung)
                                    {
                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                            Rate_Temp.ZimmerPreisBase.sWaehrung = "EUR";
                                            Rate_Temp.ZimmerPreisTotal.sWaehrung = "EUR";
                                            break;

                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                            Rate_Temp.ZimmerPreisBase.sWaehrung = "USD";
                                            Rate_Temp.ZimmerPreisTotal.sWaehrung = "USD";
                                            break;

                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                            Rate_Temp.ZimmerPreisBase.sWaehrung = "GBP";
                                            Rate_Temp.ZimmerPreisTotal.sWaehrung = "GBP";
                                            break;

                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                            Rate_Temp.ZimmerPreisBase.sWaehrung = "CHF";
                                            Rate_Temp.ZimmerPreisTotal.sWaehrung = "CHF";
                                            break;
                                    }

                                    Zimmer_Temp.ZimmerRaten.ZimmerRate.List_Rate.Add(Rate_Temp);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Error)
            {
                // The error is logged and emailed, then rethrown so Get_Zimmer and Get_Xml report
                // it as well.
                FClass.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                FClass.Write_EmailFehler(Reservierung_Datenbank.sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, Error.Message, Error.StackTrace);
                throw;
            }
        }
    }
}
