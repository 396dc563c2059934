/*
 * Answers a live-rate availability query for a list of hotels with an XML document of total and
 * per-night prices. Get_PreiseHotel checks each id in turn, turns the stay and guest counts into
 * one IBE request of identical rooms, hands it to Get_BuchbareZimmer and reduces the offers to one
 * picked total per requested room, summed across rooms. The nested HotelAvailability classes
 * define the serialized shape: a HotelAvailability root with the request echo, a
 * TotalCostOfBooking element and a DailyRates list. The first hotel that fails validation returns
 * an error document, and the first hotel that yields an offer object ends the loop with its XML.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.IBE.V5;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.Services;
using System.Xml;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.LiveRate
{
    public class HotelAvailability
    {
        public HotelAvailability()
        { }

        /// <summary>
        /// Root of the response; every field is a string, so the request values are echoed exactly
        /// as they arrived.
        /// </summary>
        [System.Serializable]
        [XmlRoot("HotelAvailability")]
        public class PreiseHotelPortal
        {
            [XmlElement("CheckIn")]
            public string sAnreise { get; set; }

            [XmlElement("CheckOut")]
            public string sAbreise { get; set; }

            [XmlElement("NumberOfRooms")]
            public string sAnzahlZimmer { get; set; }

            [XmlElement("NumberOfAdults")]
            public string sAnzahlErwachsene { get; set; }

            [XmlElement("NumberOfChildren")]
            public string sAnzahlKinder { get; set; }

            [XmlElement("HotelID")]
            public string sHotelId { get; set; }

            [XmlElement("Currency")]
            public string sWaehrung { get; set; }

            /// <summary>
            /// Left null until prices are found; XmlSerializer omits a null element, so a response
            /// without prices has no TotalCostOfBooking.
            /// </summary>
            [XmlElement("TotalCostOfBooking")]
            public HotelAvailability.PreisGesamt PreisGesamt { get; set; }

            /// <summary>
            /// Wrapped in a DailyRates element with one DailyRate child per night; like PreisGesamt
            /// it stays null when no prices were found, and the wrapper is then omitted.
            /// </summary>
            [XmlArray("DailyRates")]
            [XmlArrayItem(typeof(HotelAvailability.Preis), ElementName = "DailyRate")]
            public List<HotelAvailability.Preis> List_Preis { get; set; }

            public PreiseHotelPortal()
            { }
        }
        [System.Serializable]
        [XmlRoot("TotalCostOfBooking")]
        public class PreisGesamt
        {
            [XmlAttribute("VAT")]
            public string sSteuer { get; set; }

            [XmlAttribute("RateInclTouristTax")]
            public string sPreisInklKurtaxe { get; set; }

            [XmlAttribute("TouristTax")]
            public string sKurtaxe { get; set; }

            [XmlAttribute("RateExclTouristTax")]
            public string sPreisExklKurtaxe { get; set; }

            public PreisGesamt()
            { }
        }
        [System.Serializable]
        [XmlRoot("DailyRate")]
        public class Preis
        {
            [XmlAttribute("BoardingIncluded")]
            public string sVerpflegungInklusive { get; set; }

            [XmlAttribute("BoardingType")]
            public string sVerpflegung { get; set; }

            [XmlAttribute("RoomRatePerUnit")]
            public string sPreis { get; set; }

            [XmlAttribute("Day")]
            public string sTag { get; set; }

            public Preis()
            { }
        }
    }

    public class HotelAvailabilityFunctions
    {
        public HotelAvailabilityFunctions()
        { }

        /// <summary>
        /// Hotel ids are processed in order, but the method returns as soon as one hotel fails
        /// validation or yields an offer object, so at most one hotel appears in a result. Counts
        /// arrive as strings and are parsed with Convert, so non-numeric text throws
        /// FormatException.
        /// </summary>
        public string Get_PreiseHotel(string[] sHotelIds, string sAnreise, string sAbreise, string sAnzahlErwachsene, string sAnzahlKinder, string sAnzahlZimmer, string sWaehrung)
        {
            string sXml = string.Empty;
            string sHotelId = string.Empty;

            Functions fc = new Functions();
            try
            {
                ErrorFunctions fcError = new ErrorFunctions();
                AllgemeinFunctions fcAllgemein = new AllgemeinFunctions();
                BuchbareZimmerFunctions fcBuchbareZimmer = new BuchbareZimmerFunctions();

                string[] sAnzahlKinderSplit = new string[0];
                // Children come as a comma-separated list, one entry per child; empty, whitespace
                // or "0" means none, so "5,8" yields two entries and "0" yields zero.
                if (!string.IsNullOrWhiteSpace(sAnzahlKinder) && sAnzahlKinder != "0") { sAnzahlKinderSplit = sAnzahlKinder.Split(','); }

                // A null id array skips all work and the method returns the empty string.
                if (sHotelIds != null)
                {
                    for (int i = 0; i < sHotelIds.Length; i++)
                    {
                        string sError = string.Empty;
                        sHotelId = sHotelIds[i];

                        // Fetched before validation; the row access below assumes the table has at
                        // least one row, and an empty table throws IndexOutOfRangeException, which
                        // ends in the catch block.
                        DataTable dtAllgemein = fcAllgemein.Get_AllgemeinDataTable(sHotelIds[i], "ZIMMER_MELDUNG");

                        // Both checks run and their messages are concatenated, so an unknown hotel
                        // without LiveRate permission reports both reasons in one error.
                        if (!fc.Check_HotelId(sHotelIds[i]))
                        {
                            sError += "hotel-id " + sHotelIds[i] + " does not exist, ";
                        }

                        if (!fc.Check_Schnittstelle(sHotelIds[i], "LiveRate", string.Empty, false))
                        {
                            sError += "liverate is not allowed to get data for hotel-id " + sHotelIds[i] + ", ";
                        }

                        if (!string.IsNullOrWhiteSpace(sError))
                        {
                            // An error for one hotel ends the whole call, and any later ids are
                            // not examined.
                            sXml = fcError.Create_Error(sError, sHotelId, "LiveRate");
                            return sXml;
                        }


                        // The request carries the hotel, the stay dates parsed with the current
                        // culture, and the room notification mode read from the settings row
                        // through Check_NullValues with the INT type.
                        IBE.V5.IBE hotel = new IBE.V5.IBE()
                        {
                            List_BuchbareZimmer = new List<BuchbareZimmer>(),
                            sHotelId = sHotelIds[i],
                            enumZimmerMeldung = (Allgemein.EnumZimmer)fc.Check_NullValues(dtAllgemein.Rows[0]["ZIMMER_MELDUNG"], "INT"),
                            Anreise = Convert.ToDateTime(sAnreise),
                            Abreise = Convert.ToDateTime(sAbreise)
                        };
                        // Adds the requested number of rooms, all with the same adult count and
                        // child list; a room count of zero adds none, and Get_BuchbareZimmer then
                        // receives an empty list.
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


                        IBE.V5.IBE hotelAngebot = fcBuchbareZimmer.Get_BuchbareZimmer(hotel, string.Empty, string.Empty, string.Empty, false);

                        // A null result or a result without a room list makes this hotel produce
                        // no XML, and the loop continues with the next id.
                        if (hotelAngebot != null && hotelAngebot.List_BuchbareZimmer != null)
                        {
                            // Number of nights as whole days between the parsed dates, e.g. a
                            // three-night stay gives 3; it sizes both per-night arrays, and a
                            // departure before arrival gives a negative length that throws when
                            // the arrays are allocated.
                            int iNumberOfDays = Convert.ToDateTime(sAbreise).Subtract(Convert.ToDateTime(sAnreise)).Days;
                            double dPreisGesamt = 0;
                            double[] dPreise = new double[iNumberOfDays];

                            // The request echo is set now so it is serialized even when no prices
                            // are found.
                            HotelAvailability.PreiseHotelPortal hotelAvailability = new HotelAvailability.PreiseHotelPortal()
                            {
                                sAnreise = sAnreise,
                                sAbreise = sAbreise,
                                sAnzahlErwachsene = sAnzahlErwachsene,
                                sAnzahlKinder = sAnzahlKinder,
                                sAnzahlZimmer = sAnzahlZimmer
                            };

                            for (int iBZ = 0; iBZ < hotelAngebot.List_BuchbareZimmer.Count; iBZ++)
                            {
                                // Starting value for this room's picked total; any rate below it
                                // replaces it, and it stays at 99999 when the room offers no rate.
                                double dPreisTemp = 99999;
                                double[] dPreiseTemp = new double[iNumberOfDays];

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
                                                        // A rate replaces the current pick when its normal
                                                        // total, or its discounted total if positive, is
                                                        // lower than the current pick.
                                                        if (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreis < dPreisTemp || (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreisRabatt > 0 && hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreisRabatt < dPreisTemp))
                                                        {
                                                            dPreisTemp = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreis;
                                                            // The discounted total wins over the normal total
                                                            // whenever it is positive, e.g. a normal 200 with a
                                                            // discount total of 180 stores 180.
                                                            if (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreisRabatt > 0)
                                                            {
                                                                dPreisTemp = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].dGesamtpreisRabatt;
                                                            }

                                                            // The daily prices of the new pick overwrite the
                                                            // temporary array slot by slot, so the per-night
                                                            // values follow the most recently picked rate.
                                                            if (hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].List_Preise != null)
                                                            {
                                                                for (int iPr = 0; iPr < hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].List_Preise.Count; iPr++)
                                                                {
                                                                    if (dPreiseTemp.Length >= (iPr + 1)) // Sicherstellung wegen Starttag Splitting
                                                                    {
                                                                        dPreiseTemp[iPr] = hotelAngebot.List_BuchbareZimmer[iBZ].List_Zimmer[iZi].List_RatenArrangement[iRA].List_Raten[iTa].List_Preise[iPr].dPreis;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // Adds this room's picked total to the stay total, e.g. two rooms
                                // picked at 180 and 210 give 390.
                                dPreisGesamt = dPreisGesamt + dPreisTemp;

                                // Adds this room's nightly prices into the stay-wide array slot by
                                // slot, e.g. nights of 80 and 90 for each of two rooms give 160
                                // and 180.
                                for (int iPt = 0; iPt < dPreise.Length; iPt++)
                                {
                                    dPreise[iPt] += dPreiseTemp[iPt];
                                }
                            }

                            // Prices are written only when the sum differs from the starting
                            // value; with one requested room and no rate found the sum is 99999,
                            // and the response then carries only the request echo.
                            if (dPreisGesamt != 99999)
                            {
                                hotelAvailability.PreisGesamt = new HotelAvailability.PreisGesamt();
                                hotelAvailability.List_Preis = new List<HotelAvailability.Preis>();

                                // Hotel id and currency are set only on this path, so they are
                                // absent from a response without prices.
                                hotelAvailability.sHotelId = sHotelIds[i];
                                hotelAvailability.sWaehrung = sWaehrung;

                                // Tourist tax is reported as zero, so the totals with and without
                                // it are the same number; double.ToString uses the current
                                // culture, which decides the decimal separator.
                                hotelAvailability.PreisGesamt.sKurtaxe = "0.00";
                                hotelAvailability.PreisGesamt.sPreisExklKurtaxe = dPreisGesamt.ToString();
                                hotelAvailability.PreisGesamt.sPreisInklKurtaxe = dPreisGesamt.ToString();
                                hotelAvailability.PreisGesamt.sSteuer = "included";

                                // Emits one DailyRate per night numbered from 1; boarding is
                                // reported as not included with an empty type.
                                for (int iDa = 0; iDa < dPreise.Length; iDa++)
                                {
                                    hotelAvailability.List_Preis.Add(new HotelAvailability.Preis()
                                    {
                                        sPreis = dPreise[iDa].ToString(),
                                        sTag = (iDa + 1).ToString(),
                                        sVerpflegung = string.Empty,
                                        sVerpflegungInklusive = "no"
                                    });
                                }

                            }

                            XmlSerializerNamespaces xmlNamespace = new XmlSerializerNamespaces();
                            xmlNamespace.Add(string.Empty, string.Empty);
                            // The response string comes from Get_ResponseXml with this serializer,
                            // the filled object and UTF-8 as the encoding name.
                            XmlSerializer xml = new XmlSerializer(typeof(HotelAvailability.PreiseHotelPortal));
                            sXml = fc.Get_ResponseXml(xml, hotelAvailability, null, "UTF-8");
                            return sXml;
                        }
                    }
                }

                // Reached when the id array is null or empty or no hotel produced an offer object,
                // in which case the empty string is returned.
                return sXml;
            }
            catch (Exception ex)
            {
                // The failure is written to the log and sent by email together with the id that
                // was current, then rethrown with throw, which keeps the original stack trace for
                // the caller.
                fc.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                fc.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }

        }

    }
}
