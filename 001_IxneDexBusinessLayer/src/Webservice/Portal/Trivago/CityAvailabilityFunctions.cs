/*
 * Builds a Trivago availability response in XML for a list of hotels and one stay. For each hotel
 * id it checks that the hotel exists and may be served to Trivago. It then builds a booking
 * request with one entry per requested room and passes it to
 * BuchbareZimmerFunctions.Get_BuchbareZimmer. From the first room entry it picks the cheapest
 * rate, which becomes one hotel element with a deep link, booking terms, a total price and one
 * daily price per night; hotels with no priced rate are left out. All hotels go into one
 * PreiseHotelPortal object that is serialized once at the end, and any exception is logged, mailed
 * and rethrown.
 */
using System;
using System.Data;

using XmlSerializer = System.Xml.Serialization.XmlSerializer;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

using IxneDex.BusinessLayer.Webservice.Portal;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.IBE.V5;

using Admin = IxneDex.BusinessLayer.Admin;

namespace IxneDex.BusinessLayer.Webservice.Portal.Trivago
{
    using Allgemein = global::IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
    using HpVpZuschlag = global::IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
    /// <summary>
    /// Has no fields: every call creates its own helper objects, so one instance can serve repeated
    /// calls.
    /// </summary>
    public class CityAvailabilityFunctions
    {
        public CityAvailabilityFunctions() { }

        /// <summary>
        /// Returns one of three things: the serialized XML for all hotels in sHotelIds, an empty
        /// string when sHotelIds is null, or the error document from ErrorFunctions.Create_Error
        /// for the first hotel that fails validation. sAnzahlKinder is read as a comma-separated
        /// list of child ages, not as a count. sAnreise and sAbreise must parse with
        /// Convert.ToDateTime, and sAnzahlZimmer and sAnzahlErwachsene with Convert.ToInt32, or the
        /// exception reaches the catch block.
        /// </summary>
        public string Get_PreiseHotel(string[] sHotelIds, string sAnreise, string sAbreise, 
                                      string sAnzahlErwachsene, string sAnzahlKinder, string sAnzahlZimmer, string sWaehrung)
        {
            // Holds the hotel id being processed so the catch block can log which hotel failed; it
            // stays empty if the failure happens before the loop.
            string sItemCheck = "";

            Functions bc = new Functions();

            try
            {
                ErrorFunctions ef = new ErrorFunctions();
                Admin.Konfiguration.AllgemeinFunctions aF = new Admin.Konfiguration.AllgemeinFunctions();
                BuchbareZimmerFunctions bzf = new BuchbareZimmerFunctions();

                string[] sAlterKinder = new string[0];
                // Null, blank or "0" mean no children; otherwise "5,9" yields two ages and so two
                // children per room.
                if (!string.IsNullOrWhiteSpace(sAnzahlKinder) && sAnzahlKinder != "0")
                {
                    sAlterKinder = sAnzahlKinder.Split(',');
                }

                // A null id list skips all work and returns an empty string; an empty array still
                // produces a document with no hotel entries.
                if (sHotelIds != null)
                {
                    // The request values are echoed back once for the whole response, with
                    // sAnzahlKinder sent as the raw age list.
                    CityAvailability.PreiseHotelPortal lPreiseHotelPortal = new CityAvailability.PreiseHotelPortal() 
                    {
                        sAnreise = sAnreise, sAbreise = sAbreise, 
                        sAnzahlErwachsene = sAnzahlErwachsene, sAnzahlKinder = sAnzahlKinder, sAnzahlZimmer = sAnzahlZimmer 
                    };

                    for (int i = 0; i < sHotelIds.Length; i++)
                    {
                        string sErrorMessage = "";

                        sItemCheck = sHotelIds[i];

                        // The settings table must have at least one row, since Rows[0] is read
                        // below for the room message mode.
                        DataTable dtAllgemEinstellungen = aF.Get_AllgemeinDataTable(sItemCheck, "ZIMMER_MELDUNG");

                        // Used only to decide whether the cheapest rate may be marked as needing a
                        // guarantee.
                        bool bAktive_Kreditkartenproduktionsart = bc.Check_Lizenz(sItemCheck, "KREDITKARTEN");

                        // Both checks append to one message, so a hotel failing both reports both
                        // reasons.
                        if (!bc.Check_HotelId(sItemCheck)) { sErrorMessage += "hotel-id " + sItemCheck + " does not exist, "; }
                        if (!bc.Check_Schnittstelle(sItemCheck, "TRIVAGO", "", false)) { sErrorMessage += "trivago is not allowed to get data for hotel-id " + sItemCheck + ", "; }

                        if (!string.IsNullOrWhiteSpace(sErrorMessage))
                        {
                            // Returning here ends the whole call: hotels already processed are
                            // dropped and later ids are not checked.
                            return ef.Create_Error(sErrorMessage, sItemCheck, "Trivago");
                        }

                        // Trivago's partner id for this hotel, used only in the deep link.
                        string sSystemIdPartner = bc.Check_SystemIdHotel(sItemCheck, "TRIVAGO", "PARTNER_ID");

                        // The request starts with an empty room list that the loop below fills;
                        // the dates are parsed again for every hotel.
                        IBE.V5.IBE ibe = new IBE.V5.IBE()
                        {
                            List_BuchbareZimmer = new List<BuchbareZimmer>(),
                            sHotelId = sItemCheck,
                            enumZimmerMeldung = (Allgemein.EnumZimmer)bc.Check_NullValues(dtAllgemEinstellungen.Rows[0]["ZIMMER_MELDUNG"], "INT"),
                            Anreise = Convert.ToDateTime(sAnreise),
                            Abreise = Convert.ToDateTime(sAbreise)
                        };

                        // Each requested room gets the same occupancy: 2 rooms with 2 adults and
                        // ages "5,9" add two entries, each with 2 adults and 2 children.
                        for (int iZimmer = 0; iZimmer < Convert.ToInt32(sAnzahlZimmer); iZimmer++)
                        {
                            BuchbareZimmer bz = new BuchbareZimmer()
                            {
                                bAktiv = true,
                                iAnzahlErwachsene = Convert.ToInt32(sAnzahlErwachsene),
                                iAnzahlKinder = sAlterKinder.Length
                            };

                            switch (sAlterKinder.Length)
                            {
                                case 1:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[0])) bz.iAlterKind1 = Convert.ToInt32(sAlterKinder[0]); 
                                    break;
                                case 2:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[1])) bz.iAlterKind2 = Convert.ToInt32(sAlterKinder[1]); 
                                    break;
                                case 3:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[2])) bz.iAlterKind3 = Convert.ToInt32(sAlterKinder[2]); 
                                    break;
                                case 4:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[3])) bz.iAlterKind4 = Convert.ToInt32(sAlterKinder[3]); 
                                    break;
                                case 5:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[4])) bz.iAlterKind5 = Convert.ToInt32(sAlterKinder[4]); 
                                    break;
                                case 6:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[5])) bz.iAlterKind6 = Convert.ToInt32(sAlterKinder[5]); 
                                    break;
                                case 7:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[6])) bz.iAlterKind7 = Convert.ToInt32(sAlterKinder[6]); 
                                    break;
                                case 8:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[7])) bz.iAlterKind8 = Convert.ToInt32(sAlterKinder[7]); 
                                    break;
                                case 9:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[8])) bz.iAlterKind9 = Convert.ToInt32(sAlterKinder[8]); 
                                    break;
                                case 10:
                                    if (!string.IsNullOrWhiteSpace(sAlterKinder[9])) bz.iAlterKind10 = Convert.ToInt32(sAlterKinder[9]); 
                                    break;
                                default:
                                    break;
                            }

                            ibe.List_BuchbareZimmer.Add(bz);
                        }

                        // The result must be non-null and the request must still hold at least one
                        // room entry, or this hotel is skipped.
                        IBE.V5.IBE ibeReturn = bzf.Get_BuchbareZimmer(ibe, "", "", "", false);

                        if (ibeReturn != null && ibe.List_BuchbareZimmer != null && ibe.List_BuchbareZimmer.Count > 0)
                        {
                            // 99999 is a sentinel above any expected price. A rate is chosen only
                            // if it costs less; if none does, the sentinel stays and the hotel is
                            // omitted. The -1 indexes mark that no rate has been chosen yet.
                            double dPreisGesamtZimmer = 99999;
                            int iZimmerCount = -1;
                            int iPreisZimmerCount = -1;
                            int iPreisZimmerRatenArrangementCount = -1;

                            // Only the first room entry is searched; all entries were built above
                            // with identical occupancy.
                            if (ibe.List_BuchbareZimmer[0].List_Zimmer != null)
                            {
                                for (int jz = 0; jz < ibe.List_BuchbareZimmer[0].List_Zimmer.Count; jz++)
                                {
                                    if (ibe.List_BuchbareZimmer[0].List_Zimmer[jz].List_RatenArrangement != null)
                                    {
                                        for (int ra = 0; ra < ibe.List_BuchbareZimmer[0].List_Zimmer[jz].List_RatenArrangement.Count; ra++)
                                        {
                                            if (ibeReturn.List_BuchbareZimmer[0].List_Zimmer[jz].List_RatenArrangement[ra].List_Raten != null)
                                            {
                                                for (int p = 0; p < ibeReturn.List_BuchbareZimmer[0].List_Zimmer[jz].List_RatenArrangement[ra].List_Raten.Count; p++)
                                                {
                                                    // The discounted total replaces the normal total
                                                    // whenever it is positive: a rate of 150 with a
                                                    // discounted total of 110 competes as 110 and beats
                                                    // a plain rate of 120.
                                                    double dPreis = ibe.List_BuchbareZimmer[0].List_Zimmer[jz].List_RatenArrangement[ra].List_Raten[p].dGesamtpreis;
                                                    if (ibe.List_BuchbareZimmer[0].List_Zimmer[jz].List_RatenArrangement[ra].List_Raten[p].dGesamtpreisRabatt > 0)
                                                    {
                                                        dPreis = ibe.List_BuchbareZimmer[0].List_Zimmer[jz].List_RatenArrangement[ra].List_Raten[p].dGesamtpreisRabatt;
                                                    }

                                                    // Strict less-than keeps the first rate found when
                                                    // two cost the same.
                                                    if (dPreis < dPreisGesamtZimmer)
                                                    {
                                                        dPreisGesamtZimmer = dPreis;
                                                        iZimmerCount = jz;
                                                        iPreisZimmerCount = p;
                                                        iPreisZimmerRatenArrangementCount = ra;
                                                    }
                                                } 
                                            }
                                        } 
                                    }
                                } 
                            }

                            // Only a found rate produces a hotel element.
                            if (dPreisGesamtZimmer != 99999 && iZimmerCount != -1 && iPreisZimmerCount != -1)
                            {
                                // One slot per night: arrival on the 10th and departure on the
                                // 13th give Days = 3. Equal dates give an empty array, and a
                                // departure before arrival gives a negative length, which throws.
                                double[] dPreisMonat = new double[(Convert.ToDateTime(sAbreise).Subtract(Convert.ToDateTime(sAnreise))).Days];

                                // The deep link carries both dates as ddMMyy, the partner id
                                // rather than the internal hotel id, the adult count, the raw
                                // child-age list and the currency.
                                CityAvailability.Hotel lHotel = new CityAvailability.Hotel()
                                {
                                    sHotelId = sItemCheck,
                                    sWaehrung = sWaehrung,
                                    sLink = "https://r.myhotelshop.de/ibe.php?Arrival=" + Convert.ToDateTime(sAnreise).ToString("ddMMyy") +
                                    "&Departure=" + Convert.ToDateTime(sAbreise).ToString("ddMMyy") + "&Language=DE&HotelID=" +
                                    sSystemIdPartner + "&Adults=" + sAnzahlErwachsene + "&Kids=" + sAnzahlKinder +
                                    "&GU=1&Currency=" + sWaehrung
                                };

                                // The defaults are no guarantee and free cancellation; below, only
                                // the hotel license and the chosen rate change them.
                                lHotel.Buchungsbedingung.sGarantie = "no";
                                lHotel.Buchungsbedingung.sStornoKostenfrei = "yes";
                                if (bAktive_Kreditkartenproduktionsart && ibeReturn.List_BuchbareZimmer[0].List_Zimmer[iZimmerCount].List_RatenArrangement[iPreisZimmerRatenArrangementCount].List_Raten[iPreisZimmerCount].bGarantie)
                                {
                                    lHotel.Buchungsbedingung.sGarantie = "yes";
                                }

                                // Maps the hotel's deadline for non-guaranteed bookings to a fixed
                                // text. Any other value leaves sStornofrist null, and
                                // XmlSerializer then writes no attribute for it.
                                switch (ibeReturn.enumFristNGarBuchung)
                                {
                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis10:
                                        lHotel.Buchungsbedingung.sStornofrist = "10:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis11:
                                        lHotel.Buchungsbedingung.sStornofrist = "11:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis12:
                                        lHotel.Buchungsbedingung.sStornofrist = "12:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis13:
                                        lHotel.Buchungsbedingung.sStornofrist = "13:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis14:
                                        lHotel.Buchungsbedingung.sStornofrist = "14:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis15:
                                        lHotel.Buchungsbedingung.sStornofrist = "15:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis16:
                                        lHotel.Buchungsbedingung.sStornofrist = "16:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis17:
                                        lHotel.Buchungsbedingung.sStornofrist = "17:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis18:
                                        lHotel.Buchungsbedingung.sStornofrist = "18:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis19:
                                        lHotel.Buchungsbedingung.sStornofrist = "19:00H on arrival day";
                                        break;

                                    case Allgemein.EnumFristNichtGarantierteBuchung.Bis20:
                                        lHotel.Buchungsbedingung.sStornofrist = "20:00H on arrival day";
                                        break;

                                    default:
                                        break;
                                }
                                // Any cancellation deadline text on the chosen rate means
                                // cancellation is not free.
                                if (!string.IsNullOrWhiteSpace(ibeReturn.List_BuchbareZimmer[0].List_Zimmer[iZimmerCount].List_RatenArrangement[iPreisZimmerRatenArrangementCount].List_Raten[iPreisZimmerCount].sStornofrist))
                                {
                                    lHotel.Buchungsbedingung.sStornoKostenfrei = "no";
                                }

                                if (ibeReturn.List_BuchbareZimmer[0].List_Zimmer[iZimmerCount].List_RatenArrangement[iPreisZimmerRatenArrangementCount].List_Raten[iPreisZimmerCount].List_Preise != null)
                                {
                                    // Per-day prices beyond the night count are ignored, and
                                    // nights without a price entry stay 0: 3 nights with 2 entries
                                    // give the two prices and then 0.
                                    for (int z = 0; z < ibeReturn.List_BuchbareZimmer[0].List_Zimmer[iZimmerCount].List_RatenArrangement[iPreisZimmerRatenArrangementCount].List_Raten[iPreisZimmerCount].List_Preise.Count; z++)
                                    {
                                        if (dPreisMonat.Length >= (z + 1))
                                        {
                                            dPreisMonat[z] = ibeReturn.List_BuchbareZimmer[0].List_Zimmer[iZimmerCount].List_RatenArrangement[iPreisZimmerRatenArrangementCount].List_Raten[iPreisZimmerCount].List_Preise[z].dPreis;
                                        }
                                    }
                                }

                                // Tourist tax is always reported as zero, so both totals carry the
                                // same chosen price. double.ToString uses the current culture,
                                // which decides the decimal separator.
                                lHotel.PreisGesamt.sKurtaxe = "0.00";
                                lHotel.PreisGesamt.sPreisExklKurtaxe = dPreisGesamtZimmer.ToString();
                                lHotel.PreisGesamt.sPreisInklKurtaxe = dPreisGesamtZimmer.ToString();
                                lHotel.PreisGesamt.sSteuer = "included";

                                // Emits one daily rate per night, numbered from 1.
                                for (int z = 0; z < dPreisMonat.Length; z++)
                                {
                                    CityAvailability.Preis lPreis = new CityAvailability.Preis()
                                    {
                                        sPreis = dPreisMonat[z].ToString(),
                                        sTag = (z + 1).ToString(),
                                        sVerpflegung = "NO",
                                        sVerpflegungInklusive = "no"
                                    };

                                    // The arguments do not change between nights, so every night
                                    // gets the same result. A negative value means no board and
                                    // keeps "NO" and "no".
                                    int iHpVpArt = bc.Get_Verpflegung(ibeReturn.List_BuchbareZimmer[0].List_Zimmer[iZimmerCount].Id, sItemCheck);
                                    if (iHpVpArt >= 0)
                                    {
                                        lPreis.sVerpflegungInklusive = "yes";

                                        // Enum values other than the four listed mark board as
                                        // included but keep the type "NO".
                                        switch ((HpVpZuschlag.EnumZuschlagTyp)iHpVpArt)
                                        {
                                            case HpVpZuschlag.EnumZuschlagTyp.Fruehstueck:
                                                lPreis.sVerpflegung = "BB"; 
                                                break;

                                            case HpVpZuschlag.EnumZuschlagTyp.Halbpension:
                                                lPreis.sVerpflegung = "HB"; 
                                                break;

                                            case HpVpZuschlag.EnumZuschlagTyp.Vollpension:
                                                lPreis.sVerpflegung = "FB"; 
                                                break;

                                            case HpVpZuschlag.EnumZuschlagTyp.AllInclusive:
                                                lPreis.sVerpflegung = "AI"; 
                                                break;

                                            default:
                                                break;
                                        }
                                    }
                                    lHotel.List_Preis.Add(lPreis);
                                }

                                lPreiseHotelPortal.List_Hotel.Add(lHotel);
                            }
                        }
                    }

                    // Mapping the empty prefix to the empty namespace stops the serializer from
                    // adding its default xsi and xsd declarations to the root.
                    XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
                    xsn.Add(string.Empty, string.Empty);

                    XmlSerializer xs = new XmlSerializer(typeof(CityAvailability.PreiseHotelPortal));

                    // Serialization happens once, after all hotels, so an error document returned
                    // above is never mixed with partial hotel XML.
                    return bc.Get_ResponseXml(xs, lPreiseHotelPortal, null, "UTF-8");
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e)
            {
                // Both reports use the last hotel id reached; the bare throw then rethrows the
                // original exception with its stack trace.
                bc.Write_ProtokollFehler(sItemCheck, "IxneDex.BusinessLayer/Webservice", GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                bc.Write_EmailFehler(sItemCheck, GetType().ToString(), MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);

                throw;
            }
        }
    }
}
