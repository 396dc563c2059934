/*
 * Answers a Trivago availability query with an XML document listing every bookable rate of a hotel
 * rather than one picked price. For each id in turn, Get_PreiseHotel checks existence and TRIVAGO
 * interface permission, reads the partner id and credit-card licence, builds an IBE request of
 * identical rooms and passes it to Get_BuchbareZimmer. Each returned rate becomes one
 * Verfuegbarkeit entry with category name, totals, guarantee and cancellation flags, an offer kind
 * and daily prices with board codes, next to a booking link built from the request. The first
 * failing hotel returns an error document and the first hotel yielding an offer object returns its
 * XML; exceptions are logged, emailed and rethrown.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.IBE.V5;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.Trivago
{
    public class HotelAvailabilityFunctions
    {
        public HotelAvailabilityFunctions()
        { }

        /// <summary>
        /// Same request contract as the LiveRate method: ids in order, and the first validation
        /// error or first offer object ends the call; here every rate reached becomes its own
        /// availability entry instead of contributing to a summed pick.
        /// </summary>
        public string Get_PreiseHotel(string[] sHotelIds, string sAnreise, string sAbreise, string sAnzahlErwachsene, string sAnzahlKinder, string sAnzahlZimmer, string sWaehrung)
        {
            string sXml, sHotelId;
            Functions fc;
            ErrorFunctions fcError;
            AllgemeinFunctions fcAllgemein;
            BuchbareZimmerFunctions fcBuchbareZimmer;
            string[] sAnzahlKinderSplit;

            sXml = string.Empty;
            sHotelId = string.Empty;

            fc = new Functions();
            try
            {
                fcError = new ErrorFunctions();
                fcAllgemein = new AllgemeinFunctions();
                fcBuchbareZimmer = new BuchbareZimmerFunctions();

                sAnzahlKinderSplit = new string[0];
                // Children arrive comma-separated, one entry per child; "0", empty or whitespace
                // means no children.
                if (!string.IsNullOrWhiteSpace(sAnzahlKinder) && sAnzahlKinder != "0") { sAnzahlKinderSplit = sAnzahlKinder.Split(','); }

                if (sHotelIds != null)
                {
                    for (int i = 0; i < sHotelIds.Length; i++)
                    {
                        string sError = string.Empty;
                        sHotelId = sHotelIds[i];

                        // Fetched before validation; the ZIMMER_MELDUNG row read below assumes at
                        // least one row, and an empty table throws IndexOutOfRangeException, which
                        // reaches the catch block.
                        DataTable dtAllgemein = fcAllgemein.Get_AllgemeinDataTable(sHotelId, "ZIMMER_MELDUNG");

                        // Read once per hotel; a rate is marked as guaranteed only when the hotel
                        // holds this licence and the rate itself has bGarantie set.
                        bool bKreditkarte = fc.Check_Lizenz(sHotelId, "KREDITKARTEN");

                        if (!fc.Check_HotelId(sHotelId))
                        {
                            sError += "hotel-id " + sHotelId + " does not exist, ";
                        }

                        // The interface check uses the TRIVAGO key, and any error document is
                        // built under the Trivago name.
                        if (!fc.Check_Schnittstelle(sHotelId, "TRIVAGO", string.Empty, false))
                        {
                            sError += "trivago is not allowed to get data for hotel-id " + sHotelId + ", ";
                        }

                        if (!string.IsNullOrWhiteSpace(sError))
                        {
                            // The first hotel with an error ends the call with an error document
                            // built from the concatenated messages.
                            sXml = fcError.Create_Error(sError, sHotelId, "Trivago");
                            return sXml;
                        }

                        // The hotel's partner id for this interface, read before any rate work; it
                        // is used only as the HotelID parameter of the booking link below.
                        var sPartnerId = fc.Check_SystemIdHotel(sHotelId, "TRIVAGO", "PARTNER_ID");


                        // Built as in the LiveRate method: stay dates parsed with the current
                        // culture and the room notification mode from the settings row.
                        IBE.V5.IBE hotel = new IBE.V5.IBE()
                        {
                            List_BuchbareZimmer = new List<BuchbareZimmer>(),
                            sHotelId = sHotelId,
                            enumZimmerMeldung = (Allgemein.EnumZimmer)fc.Check_NullValues(dtAllgemein.Rows[0]["ZIMMER_MELDUNG"], "INT"),
                            Anreise = Convert.ToDateTime(sAnreise),
                            Abreise = Convert.ToDateTime(sAbreise)
                        };

                        // One identical room per requested room, each with the adult count and the
                        // number of listed children.
                        for (int z = 0; z < Convert.ToInt32(sAnzahlZimmer); z++)
                        {
                            BuchbareZimmer zimmer = new BuchbareZimmer
                            {
                                bAktiv = true,
                                iAnzahlErwachsene = Convert.ToInt32(sAnzahlErwachsene),
                                iAnzahlKinder = sAnzahlKinderSplit.Length
                            };
                            switch (sAnzahlKinderSplit.Length)
                            {
                                default: break;
                                case 1: zimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderSplit[0]); break;
                                case 2: zimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderSplit[1]); break;
                                case 3: zimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderSplit[2]); break;
                                case 4: zimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderSplit[3]); break;
                                case 5: zimmer.iAlterKind5 = Convert.ToInt32(sAnzahlKinderSplit[4]); break;
                                case 6: zimmer.iAlterKind6 = Convert.ToInt32(sAnzahlKinderSplit[5]); break;
                                case 7: zimmer.iAlterKind7 = Convert.ToInt32(sAnzahlKinderSplit[6]); break;
                                case 8: zimmer.iAlterKind8 = Convert.ToInt32(sAnzahlKinderSplit[7]); break;
                                case 9: zimmer.iAlterKind9 = Convert.ToInt32(sAnzahlKinderSplit[8]); break;
                                case 10: zimmer.iAlterKind10 = Convert.ToInt32(sAnzahlKinderSplit[9]); break;
                            }

                            hotel.List_BuchbareZimmer.Add(zimmer);
                        }


                        // Offers for the requested rooms; a null result or null room list skips
                        // this hotel and the loop tries the next id.
                        IBE.V5.IBE hotelAngebot = fcBuchbareZimmer.Get_BuchbareZimmer(hotel, string.Empty, string.Empty, string.Empty, false);

                        if (hotelAngebot != null && hotelAngebot.List_BuchbareZimmer != null)
                        {
                            // Unlike the LiveRate response, hotel id and currency are set up
                            // front, so they are serialized even when no rate is found.
                            HotelAvailability.PreiseHotelPortal hotelAvailability = new HotelAvailability.PreiseHotelPortal();
                            hotelAvailability.sAnreise = sAnreise;
                            hotelAvailability.sAbreise = sAbreise;
                            hotelAvailability.sAnzahlErwachsene = sAnzahlErwachsene;
                            hotelAvailability.sAnzahlKinder = sAnzahlKinder;
                            hotelAvailability.sAnzahlZimmer = sAnzahlZimmer;
                            hotelAvailability.sHotelId = sHotelId;
                            hotelAvailability.sWaehrung = sWaehrung;
                            // Booking link for the partner: dates are formatted as ddMMyy, six
                            // digits without separators, the hotel is identified by the partner
                            // id, the children list is passed as given, and language is fixed to
                            // DE.
                            hotelAvailability.sLink = "https://r.myhotelshop.de/ibe.php?Arrival=" + Convert.ToDateTime(sAnreise).ToString("ddMMyy") + "&Departure=" + Convert.ToDateTime(sAbreise).ToString("ddMMyy") + "&Language=DE&HotelID=" + sPartnerId + "&Adults=" + sAnzahlErwachsene + "&Kids=" + sAnzahlKinder + "&GU=1&Currency=" + sWaehrung;


                            // Walks requested room, room category, rate arrangement and rate; each
                            // rate reached adds exactly one entry to List_Verfuegbarkeit.
                            for (int iBZ = 0; iBZ < hotelAngebot.List_BuchbareZimmer.Count; iBZ++)
                            {
                                if (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer != null)
                                {
                                    for (int iZi = 0; iZi < hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer.Count; iZi++)
                                    {
                                        if (hotel.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement != null)
                                        {
                                            for (int iRA = 0; iRA < hotel.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement.Count; iRA++)
                                            {
                                                if (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten != null)
                                                {
                                                    for (int iTa = 0; iTa < hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten.Count; iTa++)
                                                    {
                                                        // Only the category name is set in the initializer;
                                                        // PreisGesamt, Buchungsbedingung and List_Preis are
                                                        // used directly afterwards, so a new Verfuegbarkeit
                                                        // must already hold them.
                                                        HotelAvailability.Verfuegbarkeit verfuegbarkeit = new HotelAvailability.Verfuegbarkeit()
                                                        {
                                                            sKategorieBezeichnung = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].sBezeichnung
                                                        };

                                                        // Tourist tax is zero and VAT is marked as included,
                                                        // so both totals carry the same amount, formatted
                                                        // with the current culture.
                                                        verfuegbarkeit.PreisGesamt.sKurtaxe = "0.00";
                                                        verfuegbarkeit.PreisGesamt.sPreisExklKurtaxe = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreis.ToString();
                                                        verfuegbarkeit.PreisGesamt.sPreisInklKurtaxe = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreis.ToString();
                                                        verfuegbarkeit.PreisGesamt.sSteuer = "included";

                                                        // Defaults for every entry are no guarantee and free
                                                        // cancellation; only the guarantee can change below.
                                                        verfuegbarkeit.Buchungsbedingung.sGarantie = "no";
                                                        verfuegbarkeit.Buchungsbedingung.sStornoKostenfrei = "yes";

                                                        // A positive discounted total replaces the normal
                                                        // total in both fields, e.g. a normal 240 with a
                                                        // discount of 210 reports 210.
                                                        if (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreisRabatt > 0)
                                                        {
                                                            verfuegbarkeit.PreisGesamt.sPreisExklKurtaxe = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreisRabatt.ToString();
                                                            verfuegbarkeit.PreisGesamt.sPreisInklKurtaxe = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreisRabatt.ToString();
                                                        }

                                                        if (bKreditkarte && hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].bGarantie)
                                                        {
                                                            verfuegbarkeit.Buchungsbedingung.sGarantie = "yes";
                                                        }

                                                        // Maps the offer kind to the partner's text: day and
                                                        // early-booking prices both become rack rate,
                                                        // packages become package, hot deals non ref; any
                                                        // other kind leaves sArt unset.
                                                        switch (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].enumAngebotArt)
                                                        {
                                                            case EnumAngebotArt.Tagespreis: verfuegbarkeit.sArt = "rack rate"; break;
                                                            case EnumAngebotArt.Arrangement: verfuegbarkeit.sArt = "package"; break;
                                                            case EnumAngebotArt.HotDeal: verfuegbarkeit.sArt = "non ref"; break;
                                                            case EnumAngebotArt.Fruehbucher: verfuegbarkeit.sArt = "rack rate"; break;
                                                        }

                                                        // One DailyRate per entry of the rate's price list,
                                                        // numbered from 1 in list order.
                                                        for (int iPr = 0; iPr < hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].List_Preise.Count; iPr++)
                                                        {
                                                            HotelAvailability.Preis preis = new HotelAvailability.Preis
                                                            {
                                                                sPreis = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].List_Preise[iPr].dPreis.ToString(),
                                                                sTag = (iPr + 1).ToString(),
                                                                sVerpflegung = string.Empty,
                                                                sVerpflegungInklusive = "no"
                                                            };
                                                            // Board type configured for this room category; a
                                                            // negative value means none, so the day keeps no and
                                                            // an empty type.
                                                            int iVp = fc.Get_Verpflegung(hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].Id, sHotelId);
                                                            if (iVp >= 0)
                                                            {
                                                                preis.sVerpflegungInklusive = "yes";
                                                                // Known surcharge types map to BB, HB, FB or AI; any
                                                                // other non-negative value keeps yes with an empty
                                                                // board type.
                                                                switch ((Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp)iVp)
                                                                {
                                                                    case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck: preis.sVerpflegung = "BB"; break;
                                                                    case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension: preis.sVerpflegung = "HB"; break;
                                                                    case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Vollpension: preis.sVerpflegung = "FB"; break;
                                                                    case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.AllInclusive: preis.sVerpflegung = "AI"; break;
                                                                }
                                                            }

                                                            verfuegbarkeit.List_Preis.Add(preis);
                                                        }


                                                        hotelAvailability.List_Verfuegbarkeit.Add(verfuegbarkeit);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            XmlSerializerNamespaces xmlNamespace = new XmlSerializerNamespaces();
                            xmlNamespace.Add(string.Empty, string.Empty);
                            // Serialized through Get_ResponseXml with UTF-8 as the encoding name,
                            // as in the LiveRate method.
                            XmlSerializer xml = new XmlSerializer(typeof(HotelAvailability.PreiseHotelPortal));
                            sXml = fc.Get_ResponseXml(xml, hotelAvailability, null, "UTF-8");
                            // Only the first hotel that reaches this point is answered; remaining
                            // ids are not examined.
                            return sXml;
                        }
                    }
                }

                // Empty string when the id array is null or empty or no hotel returned an offer
                // object.
                return sXml;
            }
            catch (Exception ex)
            {
                // Logged and emailed with the id being processed, then rethrown with its original
                // stack trace.
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fc.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

        }

    }
}
