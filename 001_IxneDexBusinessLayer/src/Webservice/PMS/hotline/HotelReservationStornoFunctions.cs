/*
 * Builds the cancellation message for one stored reservation and returns it as XML text. Get_Xml
 * reads the hotel's hotline interface settings to choose V3 or V4, then fills a
 * HotelReservationStorno.Stornierung tree with reservation number, booker address, price and
 * currency. It then adds one cancelled room with its category, board and arrangement codes, and
 * one guest block per stored guest. Category, board and arrangement codes come from the hotel's
 * mapping tables through Get_MappingSystem, and free-text fields pass through Check_Umlaute. Any
 * exception is logged, mailed and rethrown.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme;
using IxneDex.BusinessLayer.Admin.Schnittstellen.SendendeSysteme.Hotelsoftware;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using System;
using System.Data;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS.hotline
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    using KategorieFunctions = global::IxneDex.BusinessLayer.Admin.Konfiguration.KategorieFunctions;
    /// <summary>
    /// Holds no state; each Get_Xml call creates its own Functions helper, so one instance can be
    /// reused for many reservations.
    /// </summary>
    public class HotelReservationStornoFunctions
    {
        public HotelReservationStornoFunctions()
        {
        }



        /// <summary>
        /// Reservierung_Datenbank must carry sHotelId, since it feeds the settings lookup, every
        /// mapping call and the error log; the result is the serialized message minus its first 39
        /// characters.
        /// </summary>
        public string Get_Xml(Reservierung Reservierung_Datenbank)
        {
            Functions hf = new Functions();

            try
            {
                // The hotline interface row for the hotel decides the version; with no row the
                // message is built as V3. Only the VERSION column of the first row is read, and it
                // is cast straight to the enum.
                DataTable dt = hf.Get_DatenAusDatenbank(Reservierung_Datenbank.sHotelId, "SCHNITTSTELLE_HOTLINE", "");
                Hotline.EnumVersion enumSchnittstelleVersion = Hotline.EnumVersion.V3;
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    enumSchnittstelleVersion = (Hotline.EnumVersion)hf.Check_NullValues(dt.Rows[0]["VERSION"], "INT");
                }

                HotelReservationStorno.Stornierung sData = new HotelReservationStorno.Stornierung();

                // Round-trip format "o" keeps the full date, time and kind information of the
                // booking date.
                sData.sBearbeitet = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                sData.sReservierungsStatus = "Cancelled";
                // The ID joins reservation number and suffix, e.g. sResNr "4711" and iResZusatz 2
                // give "4711-2". It is replaced by sResNrFremd further down when that is set.
                sData.Id.sID = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                sData.Id.sTyp = "14";
                sData.Informationen.Reservierungsnummern.Reservierungsnummer.sDatum = Reservierung_Datenbank.Buchungsdatum.ToString("o");
                sData.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                sData.Informationen.Reservierungsnummern.Reservierungsnummer.sNummerIxneDex = Reservierung_Datenbank.sResNr + "-" + Reservierung_Datenbank.iResZusatz.ToString();
                sData.Informationen.Reservierungsnummern.Reservierungsnummer.sQuelle = Reservierung_Datenbank.sQuelle;
                sData.Informationen.Reservierungsnummern.Reservierungsnummer.sTyp = "14";
                // This is the price for the nights only; V4 adds board below. ToString() without a
                // culture formats with the current thread culture, including its decimal
                // separator.
                sData.Informationen.Preis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString();
                // Each booker text field passes through Check_Umlaute with the hotel and "hotline"
                // as context; country name and code come from enumReLand instead.
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sFirma = hf.Check_Umlaute(Reservierung_Datenbank.sReFirma, Reservierung_Datenbank.sHotelId, "hotline");
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sText = hf.Get_LandBezeichnung(Reservierung_Datenbank.enumReLand);
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.AllgemeinLand.sCode = hf.Get_Land(Reservierung_Datenbank.enumReLand);
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sOrt = hf.Check_Umlaute(Reservierung_Datenbank.sReOrt, Reservierung_Datenbank.sHotelId, "hotline");
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sPlz = hf.Check_Umlaute(Reservierung_Datenbank.sRePlz, Reservierung_Datenbank.sHotelId, "hotline");
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinAdresse.sStrasse = hf.Check_Umlaute(Reservierung_Datenbank.sReStrasse, Reservierung_Datenbank.sHotelId, "hotline");
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sEmail = hf.Check_Umlaute(Reservierung_Datenbank.sReEmail, Reservierung_Datenbank.sHotelId, "hotline");
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sNachname = hf.Check_Umlaute(Reservierung_Datenbank.sReNachname, Reservierung_Datenbank.sHotelId, "hotline");
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sVorname = hf.Check_Umlaute(Reservierung_Datenbank.sReVorname, Reservierung_Datenbank.sHotelId, "hotline");
                sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinTelefon.sTelefonnummer = hf.Check_Umlaute(Reservierung_Datenbank.sReTelefon, Reservierung_Datenbank.sHotelId, "hotline");

                // Only Frau and Herr set salutation and gender; any other value leaves both unset
                // on the booker.
                switch (Reservierung_Datenbank.enumRechnungAnrede)
                {
                    case EnumAnrede.Frau:
                        {
                            sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Frau";
                            sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Female";
                            break;
                        }
                    case EnumAnrede.Herr:
                        {
                            sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.AllgemeinName.sAnrede = "Herr";
                            sData.Informationen.AllgemeinGastProfile.AllgemeinGastProfileInfo.AllgemeinGastProfil.AllgemeinGastInfo.sGeschlecht = "Male";
                            break;
                        }
                }

                // DateTime.MinValue is treated as "no option date", so sVormerkung is written only
                // when a real date is stored.
                if (Reservierung_Datenbank.VormerkungDatum != DateTime.MinValue)
                {
                    sData.sVormerkung = Reservierung_Datenbank.VormerkungDatum.ToString("o");
                }

                // In V4 the header price includes board, e.g. 300 for nights plus 60 for board
                // gives "360"; V3 keeps the 300 set above.
                if (enumSchnittstelleVersion == Hotline.EnumVersion.V4)
                {
                    sData.Informationen.Preis.sBetrag = (Reservierung_Datenbank.dPreisNaechte + Reservierung_Datenbank.dPreisVerpf).ToString();
                }

                // A non-blank external reservation number replaces the internal "number-suffix" ID
                // in Id and sNummer, and is also sent as sNummerExtern; sNummerIxneDex keeps the
                // internal form.
                if (!String.IsNullOrWhiteSpace(Reservierung_Datenbank.sResNrFremd))
                {
                    sData.Id.sID = Reservierung_Datenbank.sResNrFremd;
                    sData.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Datenbank.sResNrFremd;
                    sData.Informationen.Reservierungsnummern.Reservierungsnummer.sNummerExtern = Reservierung_Datenbank.sResNrFremd;
                }

                // A currency other than these four leaves sWaehrung unset.
                switch (Reservierung_Datenbank.enumWaehrung)
                {
                    case Allgemein.EnumWaehrung.Euro:
                        {
                            sData.Informationen.Preis.sWaehrung = "EUR";
                            break;
                        }
                    case Allgemein.EnumWaehrung.Dollar:
                        {
                            sData.Informationen.Preis.sWaehrung = "USD";
                            break;
                        }
                    case Allgemein.EnumWaehrung.BritischePfund:
                        {
                            sData.Informationen.Preis.sWaehrung = "GBP";
                            break;
                        }
                    case Allgemein.EnumWaehrung.SchweizerFranken:
                        {
                            sData.Informationen.Preis.sWaehrung = "CHF";
                            break;
                        }
                }

                // The cancellation carries a single room, index "0", spanning arrival to departure
                // under the hotel's own ID.
                HotelReservationStorno.ZimmerInformationen.Zimmer sZimmer = new HotelReservationStorno.ZimmerInformationen.Zimmer();
                sZimmer.sIndex = "0";
                sZimmer.sStatus = "Cancelled";
                sZimmer.ZimmerZeitraum.sStart = hf.Get_XmlDatum(Reservierung_Datenbank.Anreise);
                sZimmer.ZimmerZeitraum.sEnde = hf.Get_XmlDatum(Reservierung_Datenbank.Abreise);

                sZimmer.ZimmerHotelInfo.sHotelId = Reservierung_Datenbank.sHotelId;
                // The room price follows the same V3/V4 rule as the header price.
                sZimmer.Preis.sBetrag = Reservierung_Datenbank.dPreisNaechte.ToString();

                if (enumSchnittstelleVersion == Hotline.EnumVersion.V4)
                {
                    sZimmer.Preis.sBetrag = (Reservierung_Datenbank.dPreisNaechte + Reservierung_Datenbank.dPreisVerpf).ToString();
                }

                // Sets room and header currency together; a currency outside the four listed
                // leaves both without a code.
                switch (Reservierung_Datenbank.enumWaehrung)
                {
                    case Allgemein.EnumWaehrung.Euro:
                        {
                            sZimmer.Preis.sWaehrung = "EUR";
                            sData.Informationen.Preis.sWaehrung = "EUR";
                            break;
                        }
                    case Allgemein.EnumWaehrung.Dollar:
                        {
                            sZimmer.Preis.sWaehrung = "USD";
                            sData.Informationen.Preis.sWaehrung = "USD";
                            break;
                        }
                    case Allgemein.EnumWaehrung.BritischePfund:
                        {
                            sZimmer.Preis.sWaehrung = "GBP";
                            sData.Informationen.Preis.sWaehrung = "GBP";
                            break;
                        }
                    case Allgemein.EnumWaehrung.SchweizerFranken:
                        {
                            sZimmer.Preis.sWaehrung = "CHF";
                            sData.Informationen.Preis.sWaehrung = "CHF";
                            break;
                        }
                }

                HotelReservationStorno.ZimmerInformationen.ZimmerTyp sZimmerTyp = new HotelReservationStorno.ZimmerInformationen.ZimmerTyp();
                // The category code is the hotel's HOTLINE mapping for KId, with sKMap passed
                // along; the same lookup fills sKategorie of the rate.
                sZimmerTyp.sZimmerCode = hf.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, "HOTLINE", "KATEGORIE_ID", "");

                HotelReservationStorno.ZimmerInformationen.ZimmerRate sZimmerRate = new HotelReservationStorno.ZimmerInformationen.ZimmerRate();

                // Board defaults are "14" for the old code and "-1" for the new code when no board
                // entry of the category changes them.
                string sVerpflegungAlt = "14";
                string sVerpflegungNeu = "-1";

                KategorieFunctions hkz = new KategorieFunctions();
                Kategorie Kategorie = hkz.Get_Kategorie(Reservierung_Datenbank.KId, "", Reservierung_Datenbank.sHotelId);

                // Walks the category's board list, and later entries overwrite earlier ones, so
                // the last qualifying entry wins. An active entry, while the category's
                // bHotlineV4Aktiv is false, switches Alt to "19" and Neu to its mapping. An entry
                // whose VId equals the reservation's VId sets Neu to its mapping. Example: [active
                // A, booked B] ends with B's code, while [booked B, active A] ends with A's code
                // and Alt "19".
                if (Kategorie.L_V != null)
                {
                    for (int l = 0; l < Kategorie.L_V.Count; l++)
                    {
                        if ((Kategorie.L_V[l].bAktiv == true) && (Kategorie.bHotlineV4Aktiv == false))
                        {
                            sVerpflegungAlt = "19";
                            sVerpflegungNeu = hf.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Kategorie.L_V[l].VId, Kategorie.L_V[l].sMapping, "HOTLINE", "HPVPZUSCHLAG_ID", "");
                        }
                        if (Kategorie.L_V[l].VId == Reservierung_Datenbank.VId)
                        {
                            sVerpflegungNeu = hf.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Kategorie.L_V[l].VId, Kategorie.L_V[l].sMapping, "HOTLINE", "HPVPZUSCHLAG_ID", "");

                            if ((Kategorie.L_V[l].bAktiv == false) || (Kategorie.bHotlineV4Aktiv == true))
                            {
                                hf.Check_Umlaute(Kategorie.L_V[l].sBez, Reservierung_Datenbank.sHotelId, "hotline");
                            }
                        }
                    }
                }

                // The message has one rate entry, and sAnzahl is fixed at "1".
                sZimmerRate.sAnzahl = "1";
                sZimmerRate.sKategorie = hf.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.KId, Reservierung_Datenbank.sKMap, "HOTLINE", "KATEGORIE_ID", "");
                sZimmerRate.sVerpflegungAlt = sVerpflegungAlt;
                sZimmerRate.sVerpflegungNeu = sVerpflegungNeu;

                // The arrangement number is set only when the reservation has an arrangement; in
                // V4 its mapped rate code also replaces the board code chosen above.
                if (Reservierung_Datenbank.AId != Guid.Empty)
                {
                    string sRateCode = hf.Get_MappingSystem(Reservierung_Datenbank.sHotelId, Reservierung_Datenbank.AId, Reservierung_Datenbank.sAMap, "HOTLINE", "ARRANGEMENT_ID", "");

                    sZimmerRate.sArrangementNummer = sRateCode;

                    if (enumSchnittstelleVersion == Hotline.EnumVersion.V4)
                    {
                        sZimmerRate.sVerpflegungNeu = sRateCode;
                    }
                }

                HotelReservationStorno.ZimmerInformationen.ZimmerGast sZimmerGast = new HotelReservationStorno.ZimmerInformationen.ZimmerGast();
                // The guest count sums adults and children, e.g. 2 + 1 gives "3", under age code
                // "10".
                sZimmerGast.sCodeAlter = "10";
                sZimmerGast.sAnzahlGaeste = (Reservierung_Datenbank.iAnzErw + Reservierung_Datenbank.iAnzKind).ToString();

                // The room's type, rate and guest lists each get exactly one entry before the room
                // is added to the message.
                sZimmer.List_ZimmerTyp.Add(sZimmerTyp);
                sZimmer.List_ZimmerRate.Add(sZimmerRate);
                sZimmer.List_ZimmerGast.Add(sZimmerGast);

                sData.List_Zimmer.Add(sZimmer);

                // Each stored guest becomes its own Gaeste block with one profile of type "1"; a
                // null guest list adds none.
                if (Reservierung_Datenbank.L_G != null)
                {
                    for (int i = 0; i < Reservierung_Datenbank.L_G.Count; i++)
                    {
                        HotelReservationStorno.GaesteInformationen.Gaeste Gaeste = new HotelReservationStorno.GaesteInformationen.Gaeste();

                        HotelReservationStorno.GaesteInformationen.GaesteGastProfile GaesteGastProfile = new HotelReservationStorno.GaesteInformationen.GaesteGastProfile();
                        GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.sTyp = "1";

                        GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sNachname = hf.Check_Umlaute(Reservierung_Datenbank.L_G[i].sNachname, Reservierung_Datenbank.sHotelId, "hotline");
                        GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sVorname = hf.Check_Umlaute(Reservierung_Datenbank.L_G[i].sVorname, Reservierung_Datenbank.sHotelId, "hotline");
                        // The birthday is copied as stored, without Check_Umlaute.
                        GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sGeburtstag = Reservierung_Datenbank.L_G[i].sGeburtstag;
                        // Unlike the booker, a guest with any other salutation gets an empty
                        // sAnrede.
                        switch (Reservierung_Datenbank.L_G[i].enumAnrede)
                        {
                            case EnumAnrede.Frau:
                                {
                                    GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Frau";
                                    break;
                                }
                            case EnumAnrede.Herr:
                                {
                                    GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Herr";
                                    break;
                                }
                            default:
                                {
                                    GaesteGastProfile.GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "";
                                    break;
                                }
                        }

                        Gaeste.List_GaesteGastProfile.Add(GaesteGastProfile);
                        sData.List_Gaeste.Add(Gaeste);
                    }
                }

                // Get_ResponseXml serializes sData with "UTF-8" as the encoding argument.
                // Substring(39) then drops the first 39 characters, so a result shorter than that
                // throws ArgumentOutOfRangeException into the catch below.
                XmlSerializer SerializeObj = new XmlSerializer(typeof(HotelReservationStorno.Stornierung));
                string response = hf.Get_ResponseXml(SerializeObj, sData, null, "UTF-8");

                return response.Substring(39);
            }
            catch (Exception ex)
            {
                // Logs to the protocol and by mail under the reservation's hotel, then "throw;"
                // rethrows with the original stack trace, so callers still see the failure.
                hf.Write_ProtokollFehler(Reservierung_Datenbank.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                hf.Write_EmailFehler(Reservierung_Datenbank.sHotelId, this.GetType().ToString(), MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
    }
}
