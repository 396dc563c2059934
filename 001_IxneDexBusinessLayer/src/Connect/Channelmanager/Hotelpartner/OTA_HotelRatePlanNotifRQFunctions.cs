/*
 * Pushes a hotel's room prices to a channel interface as OTA_HotelRatePlanNotifRQ XML posted over
 * HTTP, either as a full export or as a batch of recorded changes. Send_DatenKomplett walks every
 * mapped category for three calendar years and asks Get_Preis for one day's guest amounts at a
 * time. It folds consecutive days with equal amounts into one Rate, with Check_Daten as the
 * equality test. Send_PreiseAenderung instead builds one Rate per changed day from a DataTable,
 * groups them under rate plans keyed by the rate mapping, then sorts and merges neighbouring days
 * through Check_Daten before a single post. Both serialize with XmlSerializer, log request and
 * response, and judge the response by its SUCCESS and ERROR text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager;

namespace IxneDex.BusinessLayer.Connect.Channelmanager.Hotelpartner
{
    using IxneDex = global::IxneDex;
    /// <summary>
    /// Has no fields; the only state passed between methods is the Rate objects that
    /// Send_DatenKomplett, Get_Preis and Check_Daten share by reference during one call.
    /// </summary>
    public class OTA_HotelRatePlanNotifRQFunctions
    {
        #region Methode - OTA_HotelRatePlanNotifRQFunctions
        //***********************************************************************************************************************************************************
        /// <summary>
        /// Konstruktor für diese Klasse.
        /// </summary>
        //***********************************************************************************************************************************************************
        public OTA_HotelRatePlanNotifRQFunctions()
        {

        }
        #endregion

        #region Methode - Send_DatenKomplett()
        //***********************************************************************************************************************************************************
        /// <summary>
        /// Methode, um alle Preise komplett and die Connect-Schnittstelle zu schicken.
        /// </summary>
        /// <param name="sHotelId">Eindeutige Id des Hotels in Guid-Form mit 32 Hex Ziffern</param>
        //***********************************************************************************************************************************************************
        public void Send_DatenKomplett(string sHotelId)
        {
            // Created before the try so the catch block can still use it to log and mail an
            // exception, which is then rethrown to the caller.
            Functions Functions_Temp = new Functions();
            try
            {
                // Both hold only the last request and response; each year's post overwrites them.
                string sRequest = "";
                string sResponse = "";
                // Helper objects are created per call and are not shared with the other methods of
                // this class.
                HotelpartnerFunctions HotelpartnerFunctions_Temp = new HotelpartnerFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();
                //Allgemeine Daten holen
                var m_Hotelpartner = HotelpartnerFunctions_Temp.Get_Hotelpartner(sHotelId, "Connect");
                // The currency and the child price tier list are loaded once, together with the
                // partner record read above, and reused for every category, year and day below.
                var m_Waehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                var m_Kinderpreisstufeliste = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);
                //Prüfen, ob Hotel-ID, Konfiguration aktiv und Senden von Preisen gewünscht ist
                if (Functions_Temp.Check_HotelId(sHotelId) && m_Hotelpartner.bAktiv && m_Hotelpartner.bPreise)
                {
                    //Kategorieliste holen mit allen Kategorien (nicht bGelöscht -> auch alte Buchungen werden so noch angezeigt)
                    var m_Kategorieliste = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                    // One request is built and posted per mapped category and per year, so a hotel
                    // with three mapped categories causes nine posts.
                    for (int iKategorie = 0; iKategorie < m_Kategorieliste.Count; iKategorie++)
                    {
                        //Mapping holen
                        string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, m_Kategorieliste[iKategorie].Id, m_Kategorieliste[iKategorie].sMapping, "HOTELPARTNER", "KATEGORIE_ID", m_Hotelpartner.Id.ToString());
                        // Two lookups for the same category: KATEGORIE_ID gives the code used as
                        // InvCode and RATE_KATEGORIE_ID gives the rate plan code. The category's
                        // own sMapping is passed as the third argument, and the check below sends
                        // the category only when neither result equals it.
                        string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, m_Kategorieliste[iKategorie].Id, m_Kategorieliste[iKategorie].sMapping, "HOTELPARTNER", "RATE_KATEGORIE_ID", m_Hotelpartner.Id.ToString());
                        //Prüfen, ob Mapping vorhanden
                        //Nur senden, wenn das Mapping-Feld versorgt ist
                        if (sMapping != m_Kategorieliste[iKategorie].sMapping && sMappingRate != m_Kategorieliste[iKategorie].sMapping)
                        {
                            //Für das aktuelle und die 2 folgenden Jahre die Preise übermitteln
                            for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                            {
                                //Hauptobjekt erstellen
                                OTA_HotelRatePlanNotifRQ.Preise Preise_Temp = new OTA_HotelRatePlanNotifRQ.Preise();
                                // The year loop runs up to the year two years from now, inclusive,
                                // so with current year Y the years Y, Y+1 and Y+2 are sent, each
                                // in its own envelope stamped with the current UTC time in
                                // round-trip ("o") format.
                                Preise_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                                // Target, version and requestor id are the same constants in both
                                // send methods; only the message password comes from the partner
                                // record.
                                Preise_Temp.sTarget = "Production";
                                Preise_Temp.sVersion = "1.0";
                                Preise_Temp.POS = new OTA_HotelRatePlanNotifRQ.POS();
                                Preise_Temp.POS.Source = new OTA_HotelRatePlanNotifRQ.Source();
                                Preise_Temp.POS.Source.RequestorID = new OTA_HotelRatePlanNotifRQ.RequestorID();
                                //Connect interne Zuordnung zwischen Channel-Manager & CBS
                                Preise_Temp.POS.Source.RequestorID.sID = "Hotline";
                                //Passwort der WSDL
                                Preise_Temp.POS.Source.RequestorID.sMessagePassword = m_Hotelpartner.sMessagePasswort;
                                Preise_Temp.RatePlans = new OTA_HotelRatePlanNotifRQ.RatePlans();
                                // The hotel code sent is the internal hotel id string itself, not
                                // a mapped value.
                                Preise_Temp.RatePlans.sHotelCode = sHotelId;
                                //Für jede Kategorie die Preise holen
                                OTA_HotelRatePlanNotifRQ.RatePlan RatePlan_Temp = new OTA_HotelRatePlanNotifRQ.RatePlan();
                                // RatePlanCode carries the rate mapping, while the SellableProduct
                                // and every Rate carry the room mapping.
                                RatePlan_Temp.sRatePlanCode = sMappingRate;

                                OTA_HotelRatePlanNotifRQ.SellableProduct SellableProduct_Temp = new OTA_HotelRatePlanNotifRQ.SellableProduct();
                                SellableProduct_Temp.sInvCode = sMapping;
                                SellableProduct_Temp.sInvType = "Room";
                                //Dummy
                                OTA_HotelRatePlanNotifRQ.Rate Rate_Alt = new OTA_HotelRatePlanNotifRQ.Rate();
                                //Prüfen, ob es das erste Jahr ist, dann muss heute der Startwert sein. Alle anderen Jahre fangen mit 01.01. an
                                DateTime DateTime_Temp = DateTime.Now;
                                // The current year starts at today's date, so past days are not
                                // sent; later years start on January 1, and every year ends on
                                // December 31.
                                if (iJahr != DateTime.Now.Year)
                                {
                                    DateTime_Temp = new DateTime(iJahr, 1, 1);
                                }
                                //Preisliste holen
                                var m_Preisliste = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, "Connect", iJahr);
                                // The year's price list is fetched once per category and year and
                                // searched per day inside Get_Preis. Each step of this loop
                                // creates a one-day Rate (start equals end) that Get_Preis fills
                                // with that day's guest amounts.
                                for (DateTime dDate = DateTime_Temp.Date; dDate <= (new DateTime(iJahr, 12, 31)).Date; dDate = dDate.AddDays(1))
                                {
                                    // A new Rate object per day matters: the object stored as the
                                    // open run must not be overwritten by the next day's values.
                                    OTA_HotelRatePlanNotifRQ.Rate Rate_Temp = new OTA_HotelRatePlanNotifRQ.Rate();
                                    Rate_Temp.sStart = dDate.ToString("yyyy-MM-dd");
                                    Rate_Temp.sEnd = dDate.ToString("yyyy-MM-dd");
                                    Rate_Temp.sInvCode = sMapping;
                                    //Preise holen
                                    Get_Preis(ref Rate_Temp, m_Preisliste, m_Kinderpreisstufeliste, m_Kategorieliste[iKategorie].Id, dDate, m_Kategorieliste[iKategorie].iMin, m_Kategorieliste[iKategorie].iMax, sHotelId, m_Waehrung, m_Hotelpartner);
                                    //Erster Tag
                                    if (dDate == DateTime_Temp.Date)
                                    {
                                        // The first day opens the run. Rate_Alt is the open run
                                        // that later equal days extend, and it reaches the list
                                        // only when a different day closes it or the year ends.
                                        Rate_Alt = Rate_Temp;
                                    }
                                    //Letzter Tag
                                    else if (dDate == new DateTime(iJahr, 12, 31))
                                    {
                                        // On December 31 the open run is closed: an equal last day
                                        // only extends the run's end, while a different one is
                                        // appended as its own one-day Rate after the run.
                                        if (Check_Daten(sHotelId, Rate_Alt, Rate_Temp))
                                        {
                                            Rate_Alt.sEnd = dDate.ToString("yyyy-MM-dd");
                                            // Both branches add the open run, so the final range
                                            // of the year reaches the list.
                                            RatePlan_Temp.List_Rate.Add(Rate_Alt);
                                        }
                                        else
                                        {
                                            RatePlan_Temp.List_Rate.Add(Rate_Alt);
                                            RatePlan_Temp.List_Rate.Add(Rate_Temp);
                                        }
                                    }
                                    else
                                    {
                                        // Middle days either stretch the open run to this date or,
                                        // when any guest amount differs, append the run and make
                                        // this day the new open run. Example: amounts of 100 on
                                        // days 1 to 3 and 120 on day 4 give one Rate for days 1 to
                                        // 3 once day 4 arrives, and day 4 starts the next run.
                                        if (Check_Daten(sHotelId, Rate_Alt, Rate_Temp))
                                        {
                                            Rate_Alt.sEnd = dDate.ToString("yyyy-MM-dd");
                                        }
                                        else
                                        {
                                            RatePlan_Temp.List_Rate.Add(Rate_Alt);
                                            // Rate_Alt now refers to the same object as Rate_Temp,
                                            // so later sEnd changes write into the object that is
                                            // added when this run closes.
                                            Rate_Alt = Rate_Temp;
                                        }
                                    }
                                }
                                // In this path each request holds exactly one RatePlan with one
                                // SellableProduct.
                                RatePlan_Temp.List_SellableProduct.Add(SellableProduct_Temp);
                                Preise_Temp.RatePlans.List_RatePlan.Add(RatePlan_Temp);

                                //Daten serialisieren
                                XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                                // Mapping an empty prefix to an empty namespace stops
                                // XmlSerializer from writing its default xsi and xsd namespace
                                // declarations on the root element.
                                XmlSerializerNamespaces_Temp.Add(string.Empty, string.Empty);

                                // A new serializer is constructed for each year's request.
                                XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.Preise));
                                // The request text comes from Get_ResponseXml, which receives the
                                // serializer, the object, the namespace settings and UTF-8 as the
                                // encoding argument.
                                sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                                // The request is posted as text/xml with POST after the first 39
                                // characters of the serialized string are cut off. The string must
                                // be at least that long or Substring throws, while the protocol
                                // entries below log the uncut string.
                                sResponse = Functions_Temp.Send_Request("https://yieldagent.ch/relay/hotline/shared/ota/2009A", sRequest.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false);
                                // Request and response are both written to the webservice protocol
                                // after the post returns, each tagged with the message name.
                                Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelRatePlanNotifRQ", "https://yieldagent.ch/relay/hotline/shared/ota/2009A Request", sHotelId, "Hotelpartner");
                                Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRatePlanNotifRQ", "https://yieldagent.ch/relay/hotline/shared/ota/2009A Response", sHotelId, "Hotelpartner");
                                //Fehlermail schicken
                                if (!String.IsNullOrWhiteSpace(sResponse))
                                {
                                    // The tests ignore case through ToUpper. A non-blank response
                                    // triggers a support mail when it lacks SUCCESS or contains
                                    // ERROR anywhere, so a text with both words counts as failure.
                                    // A blank response sends no mail.
                                    if (!sResponse.ToUpper().Contains("SUCCESS") || sResponse.ToUpper().Contains("ERROR"))
                                    {
                                        // The support mail carries the full request and response
                                        // text, and the loop goes on with the next year either
                                        // way.
                                        Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Hotelpartner", "");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole export, including the remaining years and
                // categories. It is logged, mailed and rethrown by throw; with its original stack
                // trace.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Methode - Check_Daten()
        //***********************************************************************************************************************************************************
        /// <summary>
        /// Prüfung, ob die Preise geupdated werden sollen
        /// </summary>
        /// <param name="sHotelId">Eindeutige Id des Hotels in Guid-Form mit 32 Hex Ziffern</param>
        /// <param name="Rate_Alt">Alter Preis</param>
        /// <param name="Rate_Neu">Neuer Preis</param>
        /// <returns>Ergebnis True/False</returns>
        //***********************************************************************************************************************************************************
        private bool Check_Daten(string sHotelId, OTA_HotelRatePlanNotifRQ.Rate Rate_Alt, OTA_HotelRatePlanNotifRQ.Rate Rate_Neu)
        {
            // Decides whether two one-day Rates may share one date range and returns false on the
            // first difference. The comparison goes by index, so the same amounts in a different
            // order count as different. When either list is null nothing is compared and the
            // result is true.
            Functions Functions_Temp = new Functions();
            try
            {
                if (Rate_Alt.List_BaseByGuestAmt != null && Rate_Neu.List_BaseByGuestAmt != null)
                {
                    // Different row counts always split the run, for example when one occupancy
                    // has no price on one of the two days.
                    if (Rate_Alt.List_BaseByGuestAmt.Count != Rate_Neu.List_BaseByGuestAmt.Count)
                    {
                        return false;
                    }
                    //Schleife über die alte Preismenge
                    for (int iAnzahl = 0; iAnzahl < Rate_Alt.List_BaseByGuestAmt.Count; iAnzahl++)
                    {
                        //Wenn keine Überschreitung
                        if (Rate_Neu.List_BaseByGuestAmt.Count > iAnzahl)
                        {
                            // Amounts are doubles compared for exact equality; they hold the price
                            // times 100 as built by Get_Preis or Send_PreiseAenderung.
                            if (Rate_Alt.List_BaseByGuestAmt[iAnzahl].dAmountAfterTax != Rate_Neu.List_BaseByGuestAmt[iAnzahl].dAmountAfterTax)
                            {
                                return false;
                            }
                            else if (Rate_Alt.List_BaseByGuestAmt[iAnzahl].iDecimalPlaces != Rate_Neu.List_BaseByGuestAmt[iAnzahl].iDecimalPlaces)
                            {
                                return false;
                            }
                            else if (Rate_Alt.List_BaseByGuestAmt[iAnzahl].sAgeQualifyingCode != Rate_Neu.List_BaseByGuestAmt[iAnzahl].sAgeQualifyingCode)
                            {
                                return false;
                            }
                            else if (Rate_Alt.List_BaseByGuestAmt[iAnzahl].sCurrencyCode != Rate_Neu.List_BaseByGuestAmt[iAnzahl].sCurrencyCode)
                            {
                                return false;
                            }
                            else if (Rate_Alt.List_BaseByGuestAmt[iAnzahl].sNumberOfGuests != Rate_Neu.List_BaseByGuestAmt[iAnzahl].sNumberOfGuests)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                // Reached when every pair matched or when one of the lists is null.
                return true;
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // An exception here is logged but not mailed or rethrown; returning false keeps
                // the two Rates apart.
                return false;
            }
        }
        #endregion

        #region Methode - Get_Preis()
        //***********************************************************************************************************************************************************
        /// <summary>
        /// Methode, um den Preis für einen Tag aus der Preisliste herauszusuchen.
        /// </summary>
        /// <param name="Rate_Temp">OTA_HotelRatePlanNotifRQ.Rate-Objekt</param>
        /// <param name="Preisliste_Temp">Preisliste-Objekt</param>
        /// <param name="List_Kinderpreisstufen">Kinderpreisstufen-Liste</param>
        /// <param name="KategorieId">Eindeutige Id der Kategorie in Guid-Form mit 32 Hex Ziffern</param>
        /// <param name="DateTime_Temp">Datum</param>
        /// <param name="iBelegungMin">Min.-Belegung der Kategorie</param>
        /// <param name="iBelegungMax">Max.-Belegung der Kategorie</param>
        /// <param name="sHotelId">Eindeutige Id des Hotels in Guid-Form mit 32 Hex Ziffern</param>
        /// <param name="enumWaehrung">Währung des Hotels</param>
        /// <param name="Hotelpartner_Temp">Hotelpartner-Objekt</param>
        //***********************************************************************************************************************************************************
        private void Get_Preis(ref OTA_HotelRatePlanNotifRQ.Rate Rate_Temp, Preisliste Preisliste_Temp, List<Kinderpreisstufen> List_Kinderpreisstufen, Guid KategorieId, DateTime DateTime_Temp, int iBelegungMin, int iBelegungMax, string sHotelId, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung, Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Hotelpartner Hotelpartner_Temp)
        {
            // Appends the guest amounts for one category and one day to Rate_Temp's list. Each
            // missing level (no price list, no entry for the category, no element for an
            // occupancy, no value for the date) silently skips that part, so a day without prices
            // yields a Rate with no rows. Rows come in a fixed order: occupancy rows first, then
            // child rows in tier-list order, which keeps Check_Daten's index comparison consistent
            // from day to day.
            try
            {
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        // Only the first price entry whose KId matches the category is used.
                        var m_Preis = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                        // Without a price entry for the category no rows are added at all, child
                        // rows included.
                        if (m_Preis != null)
                        {
                            //Preise holen
                            if (m_Preis.L_P != null)
                            {
                                // Per-person pricing stores one price element per occupancy in
                                // iAnz; any other price kind stores a single element under iAnz
                                // -1, handled in the else branch.
                                if (m_Preis.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                {
                                    // Occupancies run from iBelegungMin to iBelegungMax inclusive.
                                    // With min 1 and max 3, up to three rows are added, one per
                                    // occupancy that has a price for the date. When min is greater
                                    // than max nothing is added here.
                                    for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                    {
                                        //Prüfen, ob die Belegung in den Preisen ist
                                        var m_Preiselement = m_Preis.L_P.FirstOrDefault(o => o.iAnz == iBelegung);
                                        if (m_Preiselement != null)
                                        {
                                            //Preis holen
                                            if (m_Preiselement.L_PD != null)
                                            {
                                                // Dates are compared by calendar day, ignoring time,
                                                // and the first match wins.
                                                var m_Preiswert = m_Preiselement.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                if (m_Preiswert != null)
                                                {
                                                    //Preis holen
                                                    double dPreis = m_Preiswert.dPreis;
                                                    //Prüfen, ob es einen Aufpreis gibt
                                                    if (Hotelpartner_Temp.dAufpreis > 0.00 && dPreis > 0.00)
                                                    {
                                                        //Aufpreis auf den Nettobetrag
                                                        if (Hotelpartner_Temp.enumPreisart == Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Open_Hospitality.EnumPreisart.Betrag)
                                                        {
                                                            // The surcharge applies only when both the partner
                                                            // surcharge and the day price are above zero, so a
                                                            // zero price stays zero. With Betrag it is added as
                                                            // a fixed amount: a price of 80 with surcharge 5
                                                            // gives 85.
                                                            dPreis = dPreis + Hotelpartner_Temp.dAufpreis;
                                                        }
                                                        //Aufpreis auf den Nettobetrag in Prozent
                                                        else
                                                        {
                                                            // Any other kind treats the surcharge as a
                                                            // percentage of the price: 80 with 10 gives 80 + 0.8
                                                            // × 10 = 88.
                                                            dPreis = dPreis + ((dPreis / 100) * Hotelpartner_Temp.dAufpreis);
                                                        }
                                                    }
                                                    // The amount is sent as a count of hundredths with
                                                    // DecimalPlaces 2, so 88.00 becomes 8800. The guest
                                                    // count is the occupancy, and the age code is fixed
                                                    // at 10 for these rows.
                                                    var m_Zeile = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt { dAmountAfterTax = (dPreis * 100), sNumberOfGuests = iBelegung.ToString(), iDecimalPlaces = 2, sAgeQualifyingCode = "10" };
                                                    // Only the four listed currencies set a code; any
                                                    // other enum value leaves sCurrencyCode unassigned.
                                                    switch (enumWaehrung)
                                                    {
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                            m_Zeile.sCurrencyCode = "EUR";
                                                            break;
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                            m_Zeile.sCurrencyCode = "USD";
                                                            break;
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                            m_Zeile.sCurrencyCode = "GBP";
                                                            break;
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                            m_Zeile.sCurrencyCode = "CHF";
                                                            break;
                                                    }
                                                    Rate_Temp.List_BaseByGuestAmt.Add(m_Zeile);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // For other price kinds one amount is used for every
                                    // occupancy, looked up under the iAnz -1 element.
                                    var m_Preiselement = m_Preis.L_P.FirstOrDefault(o => o.iAnz == -1);
                                    if (m_Preiselement != null)
                                    {
                                        //Preis holen
                                        if (m_Preiselement.L_PD != null)
                                        {
                                            // Same calendar-day match as in the per-person branch.
                                            var m_Preiswert = m_Preiselement.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (m_Preiswert != null)
                                            {
                                                //Preis holen
                                                double dPreis = m_Preiswert.dPreis;
                                                //Prüfen, ob es einen Aufpreis gibt
                                                if (Hotelpartner_Temp.dAufpreis > 0.00 && dPreis > 0.00)
                                                {
                                                    //Aufpreis auf den Nettobetrag
                                                    if (Hotelpartner_Temp.enumPreisart == Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Open_Hospitality.EnumPreisart.Betrag)
                                                    {
                                                        dPreis = dPreis + Hotelpartner_Temp.dAufpreis;
                                                    }
                                                    //Aufpreis auf den Nettobetrag in Prozent
                                                    else
                                                    {
                                                        dPreis = dPreis + ((dPreis / 100) * Hotelpartner_Temp.dAufpreis);
                                                    }
                                                }
                                                //Minimalbelegung bis Maximalbelegung
                                                for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                                {
                                                    // The same amount is added once per occupancy from
                                                    // minimum to maximum, with no guest count and no age
                                                    // code. With min 1 and max 2 the day gets two
                                                    // identical rows.
                                                    var m_Zeile = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt { dAmountAfterTax = (dPreis * 100), iDecimalPlaces = 2 };
                                                    switch (enumWaehrung)
                                                    {
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                            m_Zeile.sCurrencyCode = "EUR";
                                                            break;
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                            m_Zeile.sCurrencyCode = "USD";
                                                            break;
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                            m_Zeile.sCurrencyCode = "GBP";
                                                            break;
                                                        case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                            m_Zeile.sCurrencyCode = "CHF";
                                                            break;
                                                    }
                                                    Rate_Temp.List_BaseByGuestAmt.Add(m_Zeile);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            //Kinderpreisstufen holen
                            if (m_Preis.L_Kps != null)
                            {
                                //Kinderpreisstufen durchlaufen - sortiert nach Reihenfolge
                                for (int iKinderpreisstufe = 0; iKinderpreisstufe < List_Kinderpreisstufen.Count; iKinderpreisstufe++)
                                {
                                    //Prüfen, ob die Kinderpreisstufe vorhanden ist
                                    Admin.Preise.Kinderpreisstufe m_Preiselement = m_Preis.L_Kps.FirstOrDefault(o => o.KId == List_Kinderpreisstufen[iKinderpreisstufe].Id);
                                    // Child rows are driven by the hotel's tier list, so a tier is
                                    // sent only when the category's L_Kps has an element with that
                                    // tier's id and a value for the date. This block runs whenever
                                    // the category has a price entry, even if its L_P was null,
                                    // and it reads List_Kinderpreisstufen.Count, so that list must
                                    // not be null.
                                    if (m_Preiselement != null)
                                    {
                                        //Preis holen
                                        if (m_Preiselement.L_PD != null)
                                        {
                                            var m_Preiswert = m_Preiselement.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                            if (m_Preiswert != null)
                                            {
                                                //Preis holen
                                                double dPreis = m_Preiswert.dPreis;
                                                //Prüfen, ob es einen Aufpreis gibt
                                                if (Hotelpartner_Temp.dAufpreis > 0.00 && dPreis > 0.00)
                                                {
                                                    //Aufpreis auf den Nettobetrag
                                                    if (Hotelpartner_Temp.enumPreisart == Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Open_Hospitality.EnumPreisart.Betrag)
                                                    {
                                                        // Child prices get the same surcharge rule as
                                                        // occupancy prices, including no surcharge on a zero
                                                        // price.
                                                        dPreis = dPreis + Hotelpartner_Temp.dAufpreis;
                                                    }
                                                    //Aufpreis auf den Nettobetrag in Prozent
                                                    else
                                                    {
                                                        dPreis = dPreis + ((dPreis / 100) * Hotelpartner_Temp.dAufpreis);
                                                    }
                                                }
                                                //Kinderpreisstufenobjekt erstellen
                                                var m_Zeile = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt { dAmountAfterTax = (dPreis * 100), sNumberOfGuests = "1", iDecimalPlaces = 2 };
                                                //Alterscode
                                                if (List_Kinderpreisstufen[iKinderpreisstufe].bZusZurMaxBelegung)
                                                {
                                                    // Each child row counts one guest. A tier flagged
                                                    // bZusZurMaxBelegung gets code 14 whatever its age
                                                    // bound.
                                                    m_Zeile.sAgeQualifyingCode = "14";
                                                }
                                                else
                                                {
                                                    // Otherwise the code follows the tier's upper age
                                                    // iBis in ascending bands: up to 2 gives 3, up to 10
                                                    // gives 18, up to 12 gives 4, up to 17 gives 5, up
                                                    // to 21 gives 6, and anything above gives 9.
                                                    // Example: iBis 11 fails the first two tests and
                                                    // gets 4.
                                                    if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 2)
                                                    {
                                                        m_Zeile.sAgeQualifyingCode = "3";
                                                    }
                                                    else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 10)
                                                    {
                                                        m_Zeile.sAgeQualifyingCode = "18";
                                                    }
                                                    else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 12)
                                                    {
                                                        m_Zeile.sAgeQualifyingCode = "4";
                                                    }
                                                    else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 17)
                                                    {
                                                        m_Zeile.sAgeQualifyingCode = "5";
                                                    }
                                                    else if (List_Kinderpreisstufen[iKinderpreisstufe].iBis <= 21)
                                                    {
                                                        m_Zeile.sAgeQualifyingCode = "6";
                                                    }
                                                    else
                                                    {
                                                        m_Zeile.sAgeQualifyingCode = "9";
                                                    }
                                                }
                                                switch (enumWaehrung)
                                                {
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                        m_Zeile.sCurrencyCode = "EUR";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                        m_Zeile.sCurrencyCode = "USD";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                        m_Zeile.sCurrencyCode = "GBP";
                                                        break;
                                                    case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                        m_Zeile.sCurrencyCode = "CHF";
                                                        break;
                                                }
                                                Rate_Temp.List_BaseByGuestAmt.Add(m_Zeile);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The helper is created only inside the catch. The exception is logged, mailed and
                // rethrown, so during the full export the caller's catch logs and mails it a
                // second time.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }
        #endregion

        #region Methode - Send_PreiseAenderung()
        //***********************************************************************************************************************************************************
        /// <summary>
        /// Methode, um die geänderten Preise and Connect zu senden.
        /// </summary>
        /// <param name="sHotelId">Eindeutige Id des Hotels in Guid-Form mit 32 Hex Ziffern</param>
        /// <param name="DataTable_Temp">DataTable mit den geänderten Preisen</param>
        //***********************************************************************************************************************************************************
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            // Created before the try so the catch can use it. This method's catch logs and mails
            // but does not rethrow, so callers see no exception.
            Functions Functions_Temp = new Functions();
            try
            {
                // sResponse stays empty when nothing is posted, and the check after the send
                // treats an empty response like success.
                string sRequest = "";
                string sResponse = "";
                HotelpartnerFunctions HotelpartnerFunctions_Temp = new HotelpartnerFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions_Temp = new KinderpreisstufenFunctions();
                //Alle Kategorien holen
                var m_Kategorieliste = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                //Währung holen
                var m_Waehrung = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                //Hotelpartner holen
                var m_Hotelpartner = HotelpartnerFunctions_Temp.Get_Hotelpartner(sHotelId, "Connect");
                //Kinderpreisstufenliste holen
                var m_Kinderpreisstufeliste = KinderpreisstufenFunctions_Temp.Get_Kinderpreisstufenliste(sHotelId);
                //Prüfen, ob Hotel-ID, Konfiguration aktiv und Senden von Preisen gewünscht ist
                if (Functions_Temp.Check_HotelId(sHotelId) && m_Hotelpartner.bAktiv && m_Hotelpartner.bPreise)
                {
                    //Hauptobjekt erstellen
                    OTA_HotelRatePlanNotifRQ.Preise Preise_Temp = new OTA_HotelRatePlanNotifRQ.Preise();
                    // Unlike the full export, one envelope collects all categories and days, and
                    // it is posted at most once.
                    Preise_Temp.sTimeStamp = DateTime.UtcNow.ToString("o");
                    Preise_Temp.sTarget = "Production";
                    Preise_Temp.sVersion = "1.0";
                    Preise_Temp.POS = new OTA_HotelRatePlanNotifRQ.POS();
                    Preise_Temp.POS.Source = new OTA_HotelRatePlanNotifRQ.Source();
                    Preise_Temp.POS.Source.RequestorID = new OTA_HotelRatePlanNotifRQ.RequestorID();
                    //Connect interne Zuordnung zwischen Channel-Manager & CBS
                    Preise_Temp.POS.Source.RequestorID.sID = "Hotline";
                    //Passwort der WSDL
                    Preise_Temp.POS.Source.RequestorID.sMessagePassword = m_Hotelpartner.sMessagePasswort;
                    Preise_Temp.RatePlans = new OTA_HotelRatePlanNotifRQ.RatePlans();
                    Preise_Temp.RatePlans.sHotelCode = sHotelId;
                    //Preise durchlaufen
                    for (int iAnzahlDatensaetze = 0; iAnzahlDatensaetze < DataTable_Temp.Rows.Count; iAnzahlDatensaetze++)
                    {
                        //Hotelpartner nicht von diesem Datensatz gesendet?
                        //Dann geht das Update raus
                        if (!Convert.ToBoolean(DataTable_Temp.Rows[iAnzahlDatensaetze]["HOTELPARTNER"]))
                        {
                            //Hat dieses Hotel diese Kategorie? 
                            var m_Kategorie = m_Kategorieliste.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["KATEGORIE_ID"], "GUID"));
                            // Rows whose HOTELPARTNER column is true are skipped. Rows whose
                            // KATEGORIE_ID matches no category of this hotel are dropped without
                            // notice.
                            if (m_Kategorie != null)
                            {
                                //Mapping holen
                                string sMapping = Functions_Temp.Get_MappingSystem(sHotelId, m_Kategorie.Id, m_Kategorie.sMapping, "HOTELPARTNER", "KATEGORIE_ID", m_Hotelpartner.Id.ToString());
                                string sMappingRate = Functions_Temp.Get_MappingSystem(sHotelId, m_Kategorie.Id, m_Kategorie.sMapping, "HOTELPARTNER", "RATE_KATEGORIE_ID", m_Hotelpartner.Id.ToString());
                                //Prüfen, ob Mapping vorhanden
                                //Nur senden, wenn das Mapping-Feld versorgt ist
                                if (sMapping != m_Kategorie.sMapping && sMappingRate != m_Kategorie.sMapping)
                                {
                                    // Rate plans are reused by rate mapping, so categories that
                                    // share a rate code end up under one RatePlan, each with its
                                    // own SellableProduct and Rates.
                                    var m_RatePlan = Preise_Temp.RatePlans.List_RatePlan.FirstOrDefault(o=>o.sRatePlanCode == sMappingRate);
                                    // A found plan with a blank code is treated as missing, and a
                                    // new plan is added.
                                    if (m_RatePlan == null || String.IsNullOrWhiteSpace(m_RatePlan.sRatePlanCode))
                                    {
                                        m_RatePlan = new OTA_HotelRatePlanNotifRQ.RatePlan();
                                        m_RatePlan.sRatePlanCode = sMappingRate;
                                        // New plans go into the request at once, so the lookup
                                        // above finds them for later rows.
                                        Preise_Temp.RatePlans.List_RatePlan.Add(m_RatePlan);
                                    }
                                    //Datum des Datensatzes für die Zuordnung zur Rate
                                    string sDatum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["JAHR"], "INT")), 1, 1).AddDays(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["TAG"], "INT")) - 1).ToString("yyyy-MM-dd");
                                    // Rates are keyed by room mapping and start date, so several
                                    // rows for the same category and day (different occupancies or
                                    // child tiers) add their amounts to one Rate. sDatum is day
                                    // TAG of year JAHR: TAG 1 is January 1 and TAG 32 is February
                                    // 1.
                                    var m_Rate = m_RatePlan.List_Rate.FirstOrDefault(o => o.sInvCode == sMapping && o.sStart == sDatum);
                                    // Each plan keeps one SellableProduct per room mapping,
                                    // created on first use below.
                                    var m_SellableProduct = m_RatePlan.List_SellableProduct.FirstOrDefault(o=>o.sInvCode == sMapping);
                                    if (m_Rate == null || String.IsNullOrWhiteSpace(m_Rate.sInvCode))
                                    {
                                        m_Rate = new OTA_HotelRatePlanNotifRQ.Rate();
                                        m_Rate.sInvCode = sMapping;
                                        // Like plans, new Rates are stored at once so later rows
                                        // for the same day find them.
                                        m_RatePlan.List_Rate.Add(m_Rate);
                                    }
                                    if (m_SellableProduct == null || String.IsNullOrWhiteSpace(m_SellableProduct.sInvCode))
                                    {
                                        m_SellableProduct = new OTA_HotelRatePlanNotifRQ.SellableProduct();
                                        m_SellableProduct.sInvCode = sMapping;
                                        m_SellableProduct.sInvType = "Room";
                                        // InvType is Room, as in the full export.
                                        m_RatePlan.List_SellableProduct.Add(m_SellableProduct);
                                    }
                                    // TAG and JAHR are read again to build the same date as
                                    // sDatum, this time as a DateTime.
                                    int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["TAG"], "INT"));
                                    // An empty Guid in KINDERPREISSTUFE_ID marks an occupancy or
                                    // room price; any other id names a child tier.
                                    Guid KinderpreisstufenId = (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["KINDERPREISSTUFE_ID"], "GUID");
                                    int iZeileBelegung = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["PERSONENANZAHL"], "INT"));
                                    //Datum
                                    DateTime DateTime_Temp = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["JAHR"], "INT")), 1, 1);
                                    // AddDays(iTag - 1) counts from January 1, so TAG is 1-based;
                                    // TAG 0 would give December 31 of the previous year.
                                    DateTime_Temp = DateTime_Temp.AddDays(iTag - 1);
                                    //Betrag
                                    double dBetrag = Convert.ToDouble(Functions_Temp.Get_Decimal(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iAnzahlDatensaetze]["WERT_NEU"], "STRING").ToString()));
                                    //Prüfen, ob es einen Aufpreis gibt
                                    if (m_Hotelpartner.dAufpreis > 0.00 && dBetrag > 0.00)
                                    {
                                        //Aufpreis auf den Nettobetrag
                                        if (m_Hotelpartner.enumPreisart == Admin.Schnittstellen.EmpfangendeSysteme.Channelmanager.Open_Hospitality.EnumPreisart.Betrag)
                                        {
                                            // WERT_NEU is read as text, turned into a decimal by
                                            // Get_Decimal and then into a double. The surcharge
                                            // rule matches Get_Preis, with no surcharge on a zero
                                            // amount.
                                            dBetrag = dBetrag + m_Hotelpartner.dAufpreis;
                                        }
                                        //Aufpreis auf den Nettobetrag in Prozent
                                        else
                                        {
                                            dBetrag = dBetrag + ((dBetrag / 100) * m_Hotelpartner.dAufpreis);
                                        }
                                    }
                                    //Objekt füllen
                                    m_Rate.sStart = DateTime_Temp.ToString("yyyy-MM-dd");
                                    // Start and end are the same day here; ranges form only in the
                                    // merge step after this loop.
                                    m_Rate.sEnd = DateTime_Temp.ToString("yyyy-MM-dd");
                                    //Normaler Preis
                                    if (KinderpreisstufenId == Guid.Empty)
                                    {
                                        // Scaled by 100 with two decimal places, as in Get_Preis.
                                        var m_Zeile = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt { dAmountAfterTax = (dBetrag * 100), iDecimalPlaces = 2 };
                                        // Guest count and age code 10 are set only for a positive
                                        // PERSONENANZAHL. Otherwise the row has neither, like the
                                        // rows for non-per-person prices in the full export.
                                        if (iZeileBelegung > 0)
                                        {
                                            m_Zeile.sNumberOfGuests = iZeileBelegung.ToString();
                                            m_Zeile.sAgeQualifyingCode = "10";
                                        }
                                        switch (m_Waehrung)
                                        {
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                m_Zeile.sCurrencyCode = "EUR";
                                                break;
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                m_Zeile.sCurrencyCode = "USD";
                                                break;
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                m_Zeile.sCurrencyCode = "GBP";
                                                break;
                                            case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                m_Zeile.sCurrencyCode = "CHF";
                                                break;
                                        }
                                        m_Rate.List_BaseByGuestAmt.Add(m_Zeile);
                                    }
                                    //Kinderpreis
                                    else
                                    {
                                        // When the tier id is not in the hotel's tier list no row
                                        // is added, although the Rate and SellableProduct created
                                        // above stay in the request.
                                        var m_Kinderpreisstufe = m_Kinderpreisstufeliste.FirstOrDefault(o => o.Id == KinderpreisstufenId);
                                        if (m_Kinderpreisstufe != null)
                                        {
                                            var m_Zeile = new OTA_HotelRatePlanNotifRQ.BaseByGuestAmt { dAmountAfterTax = (dBetrag * 100), sNumberOfGuests = "1", iDecimalPlaces = 2 };
                                            //Alterscode
                                            if (m_Kinderpreisstufe.bZusZurMaxBelegung)
                                            {
                                                // Same age code rule as in Get_Preis: the
                                                // bZusZurMaxBelegung flag first, then the bands by
                                                // iBis.
                                                m_Zeile.sAgeQualifyingCode = "14";
                                            }
                                            else
                                            {
                                                if (m_Kinderpreisstufe.iBis <= 2)
                                                {
                                                    m_Zeile.sAgeQualifyingCode = "3";
                                                }
                                                else if (m_Kinderpreisstufe.iBis <= 10)
                                                {
                                                    m_Zeile.sAgeQualifyingCode = "18";
                                                }
                                                else if (m_Kinderpreisstufe.iBis <= 12)
                                                {
                                                    m_Zeile.sAgeQualifyingCode = "4";
                                                }
                                                else if (m_Kinderpreisstufe.iBis <= 17)
                                                {
                                                    m_Zeile.sAgeQualifyingCode = "5";
                                                }
                                                else if (m_Kinderpreisstufe.iBis <= 21)
                                                {
                                                    m_Zeile.sAgeQualifyingCode = "6";
                                                }
                                                else
                                                {
                                                    m_Zeile.sAgeQualifyingCode = "9";
                                                }
                                            }
                                            switch (m_Waehrung)
                                            {
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                                    m_Zeile.sCurrencyCode = "EUR";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                                    m_Zeile.sCurrencyCode = "USD";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                                    m_Zeile.sCurrencyCode = "GBP";
                                                    break;
                                                case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                                    m_Zeile.sCurrencyCode = "CHF";
                                                    break;
                                            }
                                            m_Rate.List_BaseByGuestAmt.Add(m_Zeile);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Nothing is posted when no row produced a rate plan, and sResponse then stays
                    // empty.
                    if (Preise_Temp.RatePlans.List_RatePlan.Count > 0)
                    {
                        // Each rate plan is sorted and merged on its own; Rates never move between
                        // plans.
                        for (int iAnzahlDatensaetze = 0; iAnzahlDatensaetze < Preise_Temp.RatePlans.List_RatePlan.Count; iAnzahlDatensaetze++)
                        {
                            if (Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate != null)
                            {
                                // Sorting by InvCode, then sStart puts each room's days next to
                                // each other in date order; the yyyy-MM-dd format makes string
                                // order match calendar order.
                                Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate = Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate.OrderBy(o => o.sInvCode).ThenBy(o => o.sStart).ToList();
                                //Prüfen, ob es Datensätze gibt, die zusammengehören
                                for (int iAnzahlDatensaetze2 = 0; iAnzahlDatensaetze2 < Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate.Count; iAnzahlDatensaetze2++)
                                {
                                    // Two neighbours merge only when they share InvCode and
                                    // Check_Daten finds equal rows in the same order. That depends
                                    // on the DataTable rows for both days arriving in the same
                                    // order.
                                    if (iAnzahlDatensaetze2 + 1 < Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate.Count && Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2].sInvCode == Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2 + 1].sInvCode && Check_Daten(sHotelId, Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2], Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2 + 1]))
                                    {
                                        // If the next Rate ends the day before this one starts,
                                        // this one takes over its start. If the next starts the
                                        // day after this one ends, this one takes over its end.
                                        if (Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2].sStart).Date == Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2 + 1].sEnd).AddDays(1).Date)
                                        {
                                            Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2].sStart = Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2 + 1].sStart;
                                        }
                                        else if (Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2].sEnd).AddDays(1).Date == Functions_Temp.Get_Datetime(Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2 + 1].sStart).Date)
                                        {
                                            Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2].sEnd = Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate[iAnzahlDatensaetze2 + 1].sEnd;
                                        }
                                        else
                                        {
                                            // When the pair is not adjacent in dates, continue
                                            // leaves both as they are and moves on to the next
                                            // index.
                                            continue;
                                        }
                                        // The absorbed neighbour is removed and the index stepped
                                        // back, so the loop's increment revisits the same Rate
                                        // against its new neighbour. Example: equal one-day Rates
                                        // for days 5, 6 and 7 first become 5 to 6, then 5 to 7,
                                        // leaving one Rate.
                                        Preise_Temp.RatePlans.List_RatePlan[iAnzahlDatensaetze].List_Rate.RemoveAt(iAnzahlDatensaetze2 + 1);
                                        //Merker, dass sich die Anzahl an Elementen im Array geändert hat
                                        iAnzahlDatensaetze2 = iAnzahlDatensaetze2 - 1;
                                    }
                                }
                            }
                        }
                        //Daten serialisieren
                        XmlSerializerNamespaces XmlSerializerNamespaces_Temp = new XmlSerializerNamespaces();
                        XmlSerializerNamespaces_Temp.Add(string.Empty, string.Empty);

                        XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelRatePlanNotifRQ.Preise));
                        // Serialization mirrors the full export, but this single request covers
                        // all changed categories and days.
                        sRequest = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Preise_Temp, XmlSerializerNamespaces_Temp, "UTF-8");
                        // Same endpoint and the same cut of the first 39 characters as in the full
                        // export.
                        sResponse = Functions_Temp.Send_Request("https://yieldagent.ch/relay/hotline/shared/ota/2009A", sRequest.Substring(39), "", "", "text/xml", false, null, "POST", "", null, false);
                        Functions_Temp.Write_ProtokollWebservice("Connect", sRequest, "OTA_HotelRatePlanNotifRQ", "https://yieldagent.ch/relay/hotline/shared/ota/2009A Request", sHotelId, "Hotelpartner");
                        Functions_Temp.Write_ProtokollWebservice("Connect", sResponse, "OTA_HotelRatePlanNotifRQ", "https://yieldagent.ch/relay/hotline/shared/ota/2009A Response", sHotelId, "Hotelpartner");
                    }
                }
                //Datensätze löschen wenn nötig
                if (sResponse == "" || (sResponse.ToUpper().Contains("SUCCESS") && !sResponse.ToUpper().Contains("ERROR")))
                {
                    // Runs also when nothing was posted, because sResponse is then empty: when the
                    // partner is inactive, price sending is off, the hotel id check fails or no
                    // rate plan was built. Otherwise it runs only when the response contains
                    // SUCCESS and no ERROR, ignoring case. The table goes to
                    // Update_AenderungenSchnittstelle together with the column name HOTELPARTNER.
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "HOTELPARTNER");
                }
                //Bei Fehler dem Hotel die Fehlermail schicken
                else
                {
                    // Any other response keeps the rows out of that update and sends request and
                    // response in a support mail.
                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, sRequest, sResponse, "Hotelpartner", "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including any thrown by the update or mail calls above, are logged
                // and mailed here and not rethrown.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
        #endregion
    }
}
