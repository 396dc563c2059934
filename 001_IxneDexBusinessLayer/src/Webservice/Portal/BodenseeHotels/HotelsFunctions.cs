/*
 * Builds the cheapest available prices for one or more hotels as an XML response for the
 * Bodensee-Hotels portal. For each hotel id, Get_PreiseHotel validates the hotel and builds a
 * booking request with one entry per requested room. It asks IBE.V5.BuchbareZimmerFunctions for
 * bookable rooms and sums the lowest total rate found for each room into one hotel price. Each
 * hotel's price, stay length and booking query string go into a PreiseHotelPortal holder, which is
 * serialized to UTF-8 XML at the end. The first hotel that fails validation ends the call with an
 * error id instead; exceptions are logged, emailed and rethrown.
 */
using System;
using System.Data;
using System.Xml.Serialization;

namespace IxneDex.BusinessLayer.Webservice.Portal.BodenseeHotels
{
    /// <summary>
    /// Summary description for HotelsFunctions
    /// </summary>
    public class HotelsFunctions
    {
        public HotelsFunctions()
        {
        }

        /// <summary>
        /// Liefert Preise für ein Hotel
        /// </summary>
        public string Get_PreiseHotel(string[] sHotelIds, string sAnreise, string sAbreise, string sAnzahlErwachsene, string sAnzahlKinder, string sAnzahlZimmer, string sWaehrung)
        {
            // sHotelId sits outside the try so the catch block can report the hotel being
            // processed when an exception occurred.
            string sHotelId = "";
            Functions oFunctions = new Functions();

            try
            {
                ErrorFunctions oError = new ErrorFunctions();
                Admin.Konfiguration.AllgemeinFunctions oAllgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
                IBE.V5.BuchbareZimmerFunctions oBuchbareZimmerFunctions = new IBE.V5.BuchbareZimmerFunctions();

                // Child ages arrive as one comma-separated string, e.g. "5,8" gives two children
                // aged 5 and 8; a blank string would split into one empty entry, so it is replaced
                // by an empty array meaning no children.
                string[] sAnzahlKinderArray = sAnzahlKinder.Split(',');
                if (sAnzahlKinder.Trim() == "")
                {
                    sAnzahlKinderArray = new string[0];
                }

                // A null id array returns an empty string rather than an empty XML document.
                if (sHotelIds != null)
                {
                    // setzen XML-Wrapping
                    Hotels.PreiseHotelPortal oHotelPreiseHolder = new Hotels.PreiseHotelPortal();

                    for (int i = 0; i < sHotelIds.Length; i++)
                    {
                        string sErrorMessage = "";

                        sHotelId = sHotelIds[i];

                        // The hotel's ZIMMER_MELDUNG setting is read before validation; its first
                        // row later sets the request's room-reporting enum.
                        DataTable oDataTable = oAllgemeinFunctions.Get_AllgemeinDataTable(sHotelIds[i], "ZIMMER_MELDUNG");

                        // prüfen Hotel-Id
                        if (!oFunctions.Check_HotelId(sHotelIds[i]))
                            sErrorMessage = sErrorMessage + "hotel-id " + sHotelIds[i] + " does not exist, ";

                        // prüfen Hotel-Portal
                        if (oFunctions.Check_Hotelportal("BODENSEEHOTELS", sHotelIds[i]))
                            sErrorMessage = sErrorMessage + "bodensee-hotels is not allowed to get data for hotel-id " + sHotelIds[i] + ", ";

                        // Both checks append to one message, so a hotel failing both reports both;
                        // a message is added when Check_HotelId is false and when
                        // Check_Hotelportal returns true. Any message ends the whole call at this
                        // hotel: the error is stored via Create_Error and only its id is returned,
                        // so results already built for earlier hotels are dropped.
                        if (!string.IsNullOrWhiteSpace(sErrorMessage))
                        {
                            string sErrorId = oError.Create_Error(sErrorMessage, sHotelId, "Bodensee-Hotels");
                            return sErrorId;
                        }

                        // A fresh request with an empty room list is built for every hotel.
                        IBE.V5.IBE oIBE = new IBE.V5.IBE();

                        oIBE.List_BuchbareZimmer = new System.Collections.Generic.List<IBE.V5.BuchbareZimmer>();
                        oIBE.sHotelId = sHotelIds[i];
                        // The first row's ZIMMER_MELDUNG value goes through Check_NullValues as an
                        // integer and is cast to EnumZimmer; arrival and departure are parsed with
                        // Convert.ToDateTime, which uses the current culture.
                        oIBE.enumZimmerMeldung = (Admin.Konfiguration.Allgemein.EnumZimmer)oFunctions.Check_NullValues(oDataTable.Rows[0]["ZIMMER_MELDUNG"], "INT");
                        oIBE.Anreise = Convert.ToDateTime(sAnreise);
                        oIBE.Abreise = Convert.ToDateTime(sAbreise);

                        // One BuchbareZimmer is added per requested room, each with the same adult
                        // count and the same child ages; sAnzahlZimmer is parsed again on every
                        // loop test.
                        for (int k = 0; k < Convert.ToInt32(sAnzahlZimmer); k++)
                        {
                            IBE.V5.BuchbareZimmer oNewBuchbareZimmer = new IBE.V5.BuchbareZimmer();
                            oNewBuchbareZimmer.bAktiv = true;
                            oNewBuchbareZimmer.iAnzahlErwachsene = Convert.ToInt32(sAnzahlErwachsene);
                            oNewBuchbareZimmer.iAnzahlKinder = sAnzahlKinderArray.Length;

                            // The switch fills the first n age fields for n children from 1 to 10;
                            // with no children nothing is set, and with more than 10 the count is
                            // still stored but no ages are, as there is no default case.
                            switch (sAnzahlKinderArray.Length)
                            {
                                case 1:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    break;
                                case 2:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    break;
                                case 3:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    break;
                                case 4:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    oNewBuchbareZimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderArray[3]);
                                    break;
                                case 5:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    oNewBuchbareZimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderArray[3]);
                                    oNewBuchbareZimmer.iAlterKind5 = Convert.ToInt32(sAnzahlKinderArray[4]);
                                    break;
                                case 6:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    oNewBuchbareZimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderArray[3]);
                                    oNewBuchbareZimmer.iAlterKind5 = Convert.ToInt32(sAnzahlKinderArray[4]);
                                    oNewBuchbareZimmer.iAlterKind6 = Convert.ToInt32(sAnzahlKinderArray[5]);
                                    break;
                                case 7:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    oNewBuchbareZimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderArray[3]);
                                    oNewBuchbareZimmer.iAlterKind5 = Convert.ToInt32(sAnzahlKinderArray[4]);
                                    oNewBuchbareZimmer.iAlterKind6 = Convert.ToInt32(sAnzahlKinderArray[5]);
                                    oNewBuchbareZimmer.iAlterKind7 = Convert.ToInt32(sAnzahlKinderArray[6]);
                                    break;
                                case 8:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    oNewBuchbareZimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderArray[3]);
                                    oNewBuchbareZimmer.iAlterKind5 = Convert.ToInt32(sAnzahlKinderArray[4]);
                                    oNewBuchbareZimmer.iAlterKind6 = Convert.ToInt32(sAnzahlKinderArray[5]);
                                    oNewBuchbareZimmer.iAlterKind7 = Convert.ToInt32(sAnzahlKinderArray[6]);
                                    oNewBuchbareZimmer.iAlterKind8 = Convert.ToInt32(sAnzahlKinderArray[7]);
                                    break;
                                case 9:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    oNewBuchbareZimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderArray[3]);
                                    oNewBuchbareZimmer.iAlterKind5 = Convert.ToInt32(sAnzahlKinderArray[4]);
                                    oNewBuchbareZimmer.iAlterKind6 = Convert.ToInt32(sAnzahlKinderArray[5]);
                                    oNewBuchbareZimmer.iAlterKind7 = Convert.ToInt32(sAnzahlKinderArray[6]);
                                    oNewBuchbareZimmer.iAlterKind8 = Convert.ToInt32(sAnzahlKinderArray[7]);
                                    oNewBuchbareZimmer.iAlterKind9 = Convert.ToInt32(sAnzahlKinderArray[8]);
                                    break;
                                case 10:
                                    oNewBuchbareZimmer.iAlterKind1 = Convert.ToInt32(sAnzahlKinderArray[0]);
                                    oNewBuchbareZimmer.iAlterKind2 = Convert.ToInt32(sAnzahlKinderArray[1]);
                                    oNewBuchbareZimmer.iAlterKind3 = Convert.ToInt32(sAnzahlKinderArray[2]);
                                    oNewBuchbareZimmer.iAlterKind4 = Convert.ToInt32(sAnzahlKinderArray[3]);
                                    oNewBuchbareZimmer.iAlterKind5 = Convert.ToInt32(sAnzahlKinderArray[4]);
                                    oNewBuchbareZimmer.iAlterKind6 = Convert.ToInt32(sAnzahlKinderArray[5]);
                                    oNewBuchbareZimmer.iAlterKind7 = Convert.ToInt32(sAnzahlKinderArray[6]);
                                    oNewBuchbareZimmer.iAlterKind8 = Convert.ToInt32(sAnzahlKinderArray[7]);
                                    oNewBuchbareZimmer.iAlterKind9 = Convert.ToInt32(sAnzahlKinderArray[8]);
                                    oNewBuchbareZimmer.iAlterKind10 = Convert.ToInt32(sAnzahlKinderArray[9]);
                                    break;
                            }

                            oIBE.List_BuchbareZimmer.Add(oNewBuchbareZimmer);
                        }

                        // Get_BuchbareZimmer returns a second IBE object and prices are read from
                        // it; if it or its room list is null, the hotel is left out of the
                        // response without an error.
                        IBE.V5.IBE oIBE2 = oBuchbareZimmerFunctions.Get_BuchbareZimmer(oIBE, "", "", "", false);
                        if (oIBE2 != null && oIBE2.List_BuchbareZimmer != null)
                        {
                            double dPreisHotel = 0;
                            // The price entry is created only once a result came back, so a hotel
                            // without one gets no entry at all.
                            Hotels.Hotel oHotelPreise = new Hotels.Hotel();
                            oHotelPreise.sHotelId = sHotelIds[i];

                            // For each requested room, the lowest dGesamtpreis over all its rooms,
                            // rate arrangements and rates is taken, and these minima are summed:
                            // rooms whose cheapest rates are 120 and 95 give a hotel price of 215.
                            for (int l = 0; l < oIBE2.List_BuchbareZimmer.Count; l++)
                            {
                                // 99999 is the starting minimum, so a room for which no lower rate
                                // is found adds 99999 to the hotel total.
                                double dPreisZimmer = 99999;
                                if (oIBE2.List_BuchbareZimmer[l].List_Zimmer != null)
                                {
                                    for (int m = 0; m < oIBE2.List_BuchbareZimmer[l].List_Zimmer.Count; m++)
                                    {
                                        if (oIBE.List_BuchbareZimmer[l].List_Zimmer[m].List_RatenArrangement != null)
                                        {
                                            for (int n = 0; n < oIBE.List_BuchbareZimmer[l].List_Zimmer[m].List_RatenArrangement.Count; n++)
                                            {
                                                if (oIBE2.List_BuchbareZimmer[l].List_Zimmer[m].List_RatenArrangement[n].List_Raten != null)
                                                {
                                                    for (int o = 0; o < oIBE2.List_BuchbareZimmer[l].List_Zimmer[m].List_RatenArrangement[n].List_Raten.Count; o++)
                                                    {
                                                        if (oIBE2.List_BuchbareZimmer[l].List_Zimmer[m].List_RatenArrangement[n].List_Raten[o].dGesamtpreis < dPreisZimmer)
                                                        {
                                                            dPreisZimmer = oIBE2.List_BuchbareZimmer[l].List_Zimmer[m].List_RatenArrangement[n].List_Raten[o].dGesamtpreis;
                                                        }

                                                        // The offer kind is overwritten for every rate
                                                        // visited, so the value left is that of the last
                                                        // rate seen, which need not be the rate that set the
                                                        // price. Daily, hot-deal and early-booking rates map
                                                        // to "Rack-Rate Booking" and arrangements to
                                                        // "Arrangement"; any other kind leaves the value
                                                        // unchanged.
                                                        switch (oIBE2.List_BuchbareZimmer[l].List_Zimmer[m].List_RatenArrangement[n].List_Raten[o].enumAngebotArt)
                                                        {
                                                            case EnumAngebotArt.Tagespreis:
                                                                oHotelPreise.Angebot.sAngebotArt = "Rack-Rate Booking";
                                                                break;
                                                            case EnumAngebotArt.Arrangement:
                                                                oHotelPreise.Angebot.sAngebotArt = "Arrangement";
                                                                break;
                                                            case EnumAngebotArt.HotDeal:
                                                                oHotelPreise.Angebot.sAngebotArt = "Rack-Rate Booking";
                                                                break;
                                                            case EnumAngebotArt.Fruehbucher:
                                                                oHotelPreise.Angebot.sAngebotArt = "Rack-Rate Booking";
                                                                break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                dPreisHotel = dPreisHotel + dPreisZimmer;
                            }

                            // The gemeinsameunterbringung flag in the query is "j" for a single
                            // room and "n" when more than one room is requested.
                            string sZimmermeldung = "j";
                            if (Convert.ToInt32(sAnzahlZimmer) > 1)
                                sZimmermeldung = "n";

                            // The summed price goes into both the hotel and its offer as
                            // double.ToString text in the current culture; offer number and type
                            // are fixed to "0".
                            oHotelPreise.sPreis = dPreisHotel.ToString();
                            oHotelPreise.Angebot.sAngebotnummer = "0";
                            // The stay length is the whole-day difference between departure and
                            // arrival, so a three-night stay gives "3"; it is reused as the
                            // query's tage parameter.
                            oHotelPreise.Angebot.sAnzahlTage = Convert.ToDateTime(sAbreise).Subtract(Convert.ToDateTime(sAnreise)).Days.ToString();
                            oHotelPreise.Angebot.sAnzahlZimmer = sAnzahlZimmer;
                            oHotelPreise.Angebot.sPreis = dPreisHotel.ToString();
                            // The query carries the hotel id, the arrival formatted dd/MM/yyyy,
                            // the stay length, the room flag and the adult count, with spr fixed
                            // to d and kinderneuberechnen to j; child ages are not included.
                            oHotelPreise.Angebot.sQuery = "&hotelid=" + sHotelIds[i] + "&spr=d&ArrivalDate=" + Convert.ToDateTime(sAnreise).ToString("dd/MM/yyyy") + "&tage=" + oHotelPreise.Angebot.sAnzahlTage + "&gemeinsameunterbringung=" + sZimmermeldung
                            + "&kinderneuberechnen=j&anzahlerw=" + sAnzahlErwachsene;
                            oHotelPreise.Angebot.sTyp = "0";
                            oHotelPreise.Angebot.sWaehrung = sWaehrung;
                            // Only hotels that passed validation and got a result are added, in
                            // the order of sHotelIds.
                            oHotelPreiseHolder.List_Hotel.Add(oHotelPreise);
                        }
                    }

                    System.Xml.Serialization.XmlSerializerNamespaces oNamespaces = new XmlSerializerNamespaces();
                    oNamespaces.Add(string.Empty, string.Empty);

                    System.Xml.Serialization.XmlSerializer oSerializer = new System.Xml.Serialization.XmlSerializer(typeof(Hotels.PreiseHotelPortal));
                    // Get_ResponseXml serializes the holder with all priced hotels as UTF-8; if no
                    // hotel was priced, the holder's list is still serialized, just empty.
                    return oFunctions.Get_ResponseXml(oSerializer, oHotelPreiseHolder, null, "UTF-8");
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Invalid numbers or dates in the parameters, or an empty ZIMMER_MELDUNG table,
                // surface here as exceptions, which are logged and emailed with the current hotel
                // id and then rethrown.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

    }
}
