/*
 * Builds the XML text for a cancelled hotel reservation. Get_Xml copies an
 * Admin.Verwaltung.Reservierung into a new HotelReservationStorno.Stornierung tree: the
 * reservation identifiers, one room stay, one guest entry per listed guest and the global price.
 * It then serializes the tree through Functions.Get_ResponseXml. Room and rate codes come from
 * Functions.Get_MappingSystem, and the rate plan code depends on the category loaded through
 * KategorieFunctions. Any exception is logged and mailed through the same Functions instance, then
 * rethrown.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.PMS
{
    public class HotelReservationStornoFunctions
    {
        public HotelReservationStornoFunctions() { }

        #region "Stornierung"

        /// <summary>
        /// sSystem must not be null: it is trimmed and upper-cased for the room type mapping, and a
        /// NullReferenceException there would go through the catch block.
        /// </summary>
        public string Get_Xml(Admin.Verwaltung.Reservierung Reservierung_Temp, string sSystem)
        {
            var path = new Functions();

            try
            {
                Database.SqlFunctions sqlFunctions = new Database.SqlFunctions();

                // ResStatus is fixed to "Cancelled", and LastModifyDateTime takes the booking date
                // in round-trip "o" format rather than the time of cancellation.
                HotelReservationStorno.Stornierung Stornierung = new HotelReservationStorno.Stornierung() { sBearbeitet = Reservierung_Temp.Buchungsdatum.ToString("o"), sReservierungsStatus = "Cancelled" };
                // Joins reservation number and suffix with a hyphen, e.g. sResNr "4711" and
                // iResZusatz 2 give "4711-2"; a non-blank sResNrFremd replaces it below.
                Stornierung.Id.sID = Reservierung_Temp.sResNr + "-" + Reservierung_Temp.iResZusatz.ToString();
                Stornierung.Id.sTyp = "15";

                // ToString uses the current culture, so "249,5" under a comma-decimal culture
                // becomes "249.5"; the room total uses the same conversion.
                Stornierung.Informationen.Preis.sBetrag = Reservierung_Temp.dPreisNaechte.ToString().Replace(",", ".");

                if (!String.IsNullOrWhiteSpace(Reservierung_Temp.sResNrFremd))
                {
                    Stornierung.Id.sID = Reservierung_Temp.sResNrFremd;
                }

                // The HotelReservationID mirrors UniqueId: the same composed number, replaced by
                // sResNrFremd under the same condition.
                Stornierung.Informationen.Reservierungsnummern.Reservierungsnummer.sDatum = Reservierung_Temp.Buchungsdatum.ToString("o");
                Stornierung.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Temp.sResNr + "-" + Reservierung_Temp.iResZusatz.ToString();
                Stornierung.Informationen.Reservierungsnummern.Reservierungsnummer.sQuelle = Reservierung_Temp.sQuelle;
                Stornierung.Informationen.Reservierungsnummern.Reservierungsnummer.sTyp = "14";

                if (!String.IsNullOrWhiteSpace(Reservierung_Temp.sResNrFremd))
                {
                    Stornierung.Informationen.Reservierungsnummern.Reservierungsnummer.sNummer = Reservierung_Temp.sResNrFremd;
                }


                HotelReservationStorno.ZimmerInformationen.Zimmer Zimmer = new HotelReservationStorno.ZimmerInformationen.Zimmer() { sIndex = "0", sStatus = "Cancelled" };
                Zimmer.ZimmerZeitraum.sStart = path.Get_XmlDatum(Reservierung_Temp.Anreise);
                Zimmer.ZimmerZeitraum.sEnde = path.Get_XmlDatum(Reservierung_Temp.Abreise);
                Zimmer.ZimmerHotelInfo.sHotelId = Reservierung_Temp.sHotelId;

                Zimmer.Preis.sBetrag = Reservierung_Temp.dPreisNaechte.ToString().Replace(",", ".");

                // Only these four currencies get a code; any other value leaves both CurrencyCode
                // attributes null, and XmlSerializer then omits them.
                switch (Reservierung_Temp.enumWaehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        Zimmer.Preis.sWaehrung = "EUR";
                        Stornierung.Informationen.Preis.sWaehrung = "EUR";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        Zimmer.Preis.sWaehrung = "USD";
                        Stornierung.Informationen.Preis.sWaehrung = "USD";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        Zimmer.Preis.sWaehrung = "GBP";
                        Stornierung.Informationen.Preis.sWaehrung = "GBP";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        Zimmer.Preis.sWaehrung = "CHF";
                        Stornierung.Informationen.Preis.sWaehrung = "CHF";
                        break;
                }

                HotelReservationStorno.ZimmerInformationen.ZimmerTyp ZimmerTyp = new HotelReservationStorno.ZimmerInformationen.ZimmerTyp() { sZimmerCode = path.Get_MappingSystem(Reservierung_Temp.sHotelId, Reservierung_Temp.KId, Reservierung_Temp.sKMap, sSystem.Trim().ToUpper(), "KATEGORIE_ID", "") };

                HotelReservationStorno.ZimmerInformationen.ZimmerRate ZimmerRate = new HotelReservationStorno.ZimmerInformationen.ZimmerRate();

                // The rate plan code stays "14" unless the category has a non-null L_V list,
                // bHotlineV4Aktiv is false and at least one L_V entry has bAktiv set, in which
                // case it becomes "19".
                string sQuelle = "14";
                Admin.Konfiguration.KategorieFunctions kF = new Admin.Konfiguration.KategorieFunctions();
                Admin.Konfiguration.Kategorie Kategorie_Temp = kF.Get_Kategorie(Reservierung_Temp.KId, "", Reservierung_Temp.sHotelId);

                if (Kategorie_Temp.L_V != null)
                {
                    if (!Kategorie_Temp.bHotlineV4Aktiv)
                    {
                        for (int k = 0; k < Kategorie_Temp.L_V.Count; k++)
                        {
                            if (Kategorie_Temp.L_V[k].bAktiv)
                            {
                                sQuelle = "19";
                            }
                        }
                    }
                }

                // This RoomTypeCode is always mapped for the fixed system "HOTLINE", whatever
                // sSystem is, unlike the RoomType code above.
                ZimmerRate.sKategorie = path.Get_MappingSystem(Reservierung_Temp.sHotelId, Reservierung_Temp.KId, Reservierung_Temp.sKMap, "HOTLINE", "KATEGORIE_ID", "");
                ZimmerRate.sVerpflegung = path.Check_Umlaute(sQuelle, Reservierung_Temp.sHotelId, "");
                ZimmerRate.sAnzahl = "1";

                // Adults and children are summed into one GuestCount, e.g. 2 adults and 1 child
                // give Count "3".
                HotelReservationStorno.ZimmerInformationen.ZimmerGast ZimmerGast = new HotelReservationStorno.ZimmerInformationen.ZimmerGast() { sCodeAlter = "10", sAnzahlGaeste = (Reservierung_Temp.iAnzErw + Reservierung_Temp.iAnzKind).ToString() };

                Zimmer.List_ZimmerTyp.Add(ZimmerTyp);
                Zimmer.List_ZimmerRate.Add(ZimmerRate);
                Zimmer.List_ZimmerGast.Add(ZimmerGast);

                Stornierung.List_Zimmer.Add(Zimmer);


                // With L_G null no guest is added, and ResGuests is still written empty because
                // the Stornierung constructor created the list.
                if (Reservierung_Temp.L_G != null)
                {
                    for (int i = 0; i < Reservierung_Temp.L_G.Count; i++)
                    {
                        // Each guest gets its own ResGuest wrapper holding a single ProfileInfo,
                        // so three guests produce three ResGuest elements.
                        HotelReservationStorno.GaesteInformationen.Gaeste Gaest = new HotelReservationStorno.GaesteInformationen.Gaeste();
                        HotelReservationStorno.GaesteInformationen.GaesteGastProfileInfo GaesteGastProfileInfo = new HotelReservationStorno.GaesteInformationen.GaesteGastProfileInfo();
                        GaesteGastProfileInfo.GaesteGastProfil.sTyp = "1";
                        GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sNachname = path.Check_Umlaute(Reservierung_Temp.L_G[i].sNachname, Reservierung_Temp.sHotelId, "");
                        GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sVorname = path.Check_Umlaute(Reservierung_Temp.L_G[i].sVorname, Reservierung_Temp.sHotelId, "");

                        // Salutations other than Frau and Herr become an empty string rather than
                        // null, so NamePrefix is still written, only empty.
                        switch (Reservierung_Temp.L_G[i].enumAnrede)
                        {
                            case Admin.Verwaltung.EnumAnrede.Frau:
                                GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Frau";
                                break;
                            case Admin.Verwaltung.EnumAnrede.Herr:
                                GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "Herr";
                                break;
                            default:
                                GaesteGastProfileInfo.GaesteGastProfil.GaesteGastInfo.GaesteName.sAnrede = "";
                                break;
                        }


                        Gaest.List_GaesteGastProfileInfo.Add(GaesteGastProfileInfo);
                        Stornierung.List_Gaeste.Add(Gaest);
                    }
                }

                Stornierung.Informationen.Preis.sBetrag = Reservierung_Temp.dPreisNaechte.ToString().Replace(",", ".");

                switch (Reservierung_Temp.enumWaehrung)
                {
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        Stornierung.Informationen.Preis.sWaehrung = "EUR";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        Stornierung.Informationen.Preis.sWaehrung = "USD";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        Stornierung.Informationen.Preis.sWaehrung = "GBP";
                        break;
                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        Stornierung.Informationen.Preis.sWaehrung = "CHF";
                        break;
                }

                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);

                var serializer = new XmlSerializer(typeof(HotelReservationStorno.Stornierung));
                // Substring(39) drops the first 39 characters of the serialized text; a shorter
                // result would throw ArgumentOutOfRangeException and go through the catch block.
                return path.Get_ResponseXml(serializer, Stornierung, null, "UTF-8").Substring(39);
            }
            catch (Exception ex)
            {
                // The error is logged and mailed under the reservation's hotel id, then throw
                // rethrows it with its original stack trace.
                path.Write_ProtokollFehler(Reservierung_Temp.sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                path.Write_EmailFehler(Reservierung_Temp.sHotelId, this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        #endregion
    }
}
