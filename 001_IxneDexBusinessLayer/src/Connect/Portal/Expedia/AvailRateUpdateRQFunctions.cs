/*
 * Builds AvailRateUpdateRQ request objects from the hotel's stored price lists, per-date counts,
 * Kontingent allotments, HpVpZuschlag prices and arrival, departure and minimum-stay calendars,
 * then serializes them to UTF-8 XML and posts them to the portal's AR endpoint. Send_DatenKomplett
 * pushes a full calendar for each category and rate plan, with one request per calendar year. The
 * four public *Aenderung methods push only changed DataTable rows. They collect updates through
 * ref-passed private helpers into one request, which is posted whenever it holds 1000 or more
 * updates. Every posted request is logged with the password masked by Get_XmlOhnePasswort, and
 * rows read up to a batch answered with an error are left out of Update_AenderungenSchnittstelle.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using static IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein;
using IxneDex.BusinessLayer.Admin.Preise;
using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System.Linq;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;

namespace IxneDex.BusinessLayer.Connect.Portal.Expedia
{
    using Expedia = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Expedia;

    /// <summary>
    /// Has no fields. Every method creates its own Functions and data-access helpers, so instances
    /// share no state and calls on one instance do not affect each other. The only mutable data
    /// that travels between methods is the request object and the filtered Kontingent list that a
    /// public method hands to its private helpers.
    /// </summary>
    public class AvailRateUpdateRQFunctions
    {
        /// <summary>
        /// Dient dazu das gesamte Datenmaterial der Preise, Verfügbarkeiten, Mindestaufenthalt, Anreisetage, Abreisetage zu übergeben.
        /// </summary>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Created before the try so that the catch block can still log and email the error
            // when any loader below throws.
            Functions Functions_Temp = new Functions();

            try
            {
                // The helper objects are created on each call. Nothing is cached between runs, so
                // every run reads the current stored data.
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                ExpediaFunctions ExpediaFunctions_Temp = new ExpediaFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions KontingentDatenFunctions_Temp = new Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();

                // The settings loaded here decide everything below. bAktiv and the five switches
                // gate what is built, and List_Verfuegbarkeiten supplies a per-category count held
                // back from every availability that is sent. Id scopes the mapping lookups, and
                // sHotelIdExpedia becomes the hotel id of every request.
                Expedia Expedia_Temp = ExpediaFunctions_Temp.Get_Expedia(sHotelId, sUser);
                // The currency is read once and passed down to every private call, where it sets
                // Rate.sWaehrung on each day's update.
                EnumWaehrung EnumWaehrung_Temp = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                // This list is filtered in place by the loop below and then handed to every
                // private Send_DatenKomplett call. The active-and-unexpired filtering therefore
                // runs once per run, and every rate plan sees the same Kontingente.
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                // Each HpVpZuschlag entry yields one extra rate plan per mapped category, sent in
                // addition to the base plan.
                List<HpVpZuschlagDaten> List_Verpflegung = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                // Removes inactive and expired entries while walking the list by index. After
                // RemoveAt, the index steps back so that the element which slid into the freed
                // slot is examined next. For [A inactive, B active, C expired]: A is removed at 0
                // and the index goes to -1, then 0, so B is checked and kept; C is then removed at
                // 1, leaving [B].
                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    if (List_Kontingente[iKontingent].bAktiv)
                    {
                        // Only entries whose sVerfallsdatum falls strictly before today are
                        // dropped, so an entry expiring today still counts. Convert.ToDateTime
                        // returns DateTime.MinValue for a null string, which drops that entry. An
                        // unparsable string throws instead, and the catch below then ends the
                        // whole run.
                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }
                
                // The hotel id check and bAktiv are tested only after the settings, currency,
                // Kontingente and HpVpZuschlag lists have been loaded, so those reads happen even
                // for a hotel that ends up not being sent.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Expedia_Temp.bAktiv == true)
                {
                    // At least one switch must be on. Which parts each day's update carries is
                    // decided again, switch by switch, inside the private overload.
                    if (Expedia_Temp.bAbreise == true || Expedia_Temp.bAnreise == true ||
                        Expedia_Temp.bMindestaufenthalt == true || Expedia_Temp.bPreise == true ||
                        Expedia_Temp.bVerfuegbarkeiten == true)
                    {
                        // Every category of the hotel is visited. Unmapped ones are dropped by the
                        // mapping check below, not by this query.
                        List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");

                        for (int iKategorie = 0; iKategorie < List_Kategorie.Count; iKategorie++)
                        {
                            // Reset for each category, so a count found for one category is never
                            // carried into the next. A category without an entry in
                            // List_Verfuegbarkeiten holds back nothing.
                            int iZurueckgehalteneVerfuegbarkeit = 0;

                            if (Expedia_Temp.List_Verfuegbarkeiten != null)
                            {
                                // FirstOrDefault takes the first entry whose KId matches. If
                                // several entries exist for one category, only the first entry's
                                // iVerfuegbarkeit is used.
                                Verfuegbarkeit Verfuegbarkeit_Temp = Expedia_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == List_Kategorie[iKategorie].Id);

                                if (Verfuegbarkeit_Temp != null)
                                {
                                    // This count is later subtracted from every day's stored count
                                    // for the category in Get_Verfuegbarkeit.
                                    iZurueckgehalteneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                }
                            }

                            // The category's own sMapping is passed as the third argument and
                            // compared below. A category is sent only when the returned value
                            // differs from it, and the returned value then becomes Kategorie.sId
                            // of every update built for that category.
                            string sMappingKategorie = Functions_Temp.Get_MappingSystem(sHotelId, List_Kategorie[iKategorie].Id,
                                        List_Kategorie[iKategorie].sMapping, "EXPEDIA", "KATEGORIE_ID", Expedia_Temp.Id.ToString());

                            if (sMappingKategorie != List_Kategorie[iKategorie].sMapping)
                            {
                                // The base rate plan is sent first, with Guid.Empty and an empty
                                // mapping suffix. One more rate plan follows for each HpVpZuschlag
                                // entry. With two HpVpZuschlag entries, a mapped category leads to
                                // three private calls, and each of those can post up to three
                                // yearly requests.
                                Send_DatenKomplett(sHotelId, sUser, List_Kategorie[iKategorie], Guid.Empty, "", Expedia_Temp,
                                    List_Kontingente, sMappingKategorie, EnumWaehrung_Temp, iZurueckgehalteneVerfuegbarkeit);

                                // Each HpVpZuschlag rate plan gets the full calendar again, using
                                // its own mapping suffix and its own surcharge prices.
                                for (int iVerpflegung = 0; iVerpflegung < List_Verpflegung.Count; iVerpflegung++)
                                {
                                    Send_DatenKomplett(sHotelId, sUser, List_Kategorie[iKategorie], List_Verpflegung[iVerpflegung].Id,
                                        List_Verpflegung[iVerpflegung].sMapping, Expedia_Temp, List_Kontingente, sMappingKategorie,
                                        EnumWaehrung_Temp, iZurueckgehalteneVerfuegbarkeit);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and emailed but not rethrown, so the caller sees a normal
                // return either way. An exception here stops the remaining categories of this run.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds and posts the full calendar for one category and one rate plan: either the base
        /// plan (VerpflegungId Guid.Empty) or one HpVpZuschlag plan. It sends one request per
        /// calendar year, from the current year through the year two years ahead. Each day becomes
        /// one Update, and which parts it carries follows the switches on Expedia_Temp.
        /// </summary>
        private void Send_DatenKomplett(string sHotelId, string sUser, Admin.Konfiguration.Kategorie Kategorie_Temp, Guid VerpflegungId,
            string sVerpflegungMapping, Expedia Expedia_Temp, List<KontingentDaten> List_Kontingente, string sMappingKategorie,
            EnumWaehrung enumWaehrung, int iZurueckgehalteneVerfuegbarkeit)
        {
            // Created before the try so the catch can log failures of any step, including those
            // rethrown by the Get_ helpers.
            Functions Functions_Temp = new Functions();

            try
            {
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions();
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new HpVpZuschlagPreiseFunctions();

                // Looks up the rate plan mapping for this category and HpVpZuschlag entry. The
                // fifth argument embeds the category Id in its text, unlike the plain
                // "KATEGORIE_ID" used for the category lookup. The concatenation of the category's
                // sMapping and the HpVpZuschlag sMapping is passed in as the value compared
                // against below.
                string sMappingRatenplan = Functions_Temp.Get_MappingSystem(sHotelId, VerpflegungId,
                                Kategorie_Temp.sMapping + sVerpflegungMapping, "EXPEDIA", "RATE_KATEGORIE_ID='" + Kategorie_Temp.Id.ToString() + "' and HPVPZUSCHLAG_ID",
                                Expedia_Temp.Id.ToString());

                // When the lookup returns exactly the concatenated value that was passed in,
                // nothing is built or sent for this rate plan.
                if (sMappingRatenplan != (Kategorie_Temp.sMapping + sVerpflegungMapping))
                {
                    // Runs three passes: the current year Y, then Y+1 and Y+2, because the bound
                    // is the year of today plus two years.
                    int iJahr = DateTime.Now.Year;
                    while (iJahr <= DateTime.Now.AddYears(2).Year)
                    {
                        // A fresh request, carrying the credentials from Common and the portal
                        // hotel id, is created for each year. Each year's days are therefore
                        // posted as a separate request, and a failure in a later year does not
                        // undo a year that was already sent.
                        AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                        PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                        {
                            sBenutzer = Common.sSystemExpediaBenutzername,
                            sPasswort = Common.sSystemExpediaPasswort
                        };
                        PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                        // The current year starts at today, so past days are never sent; later
                        // years start on January 1.
                        DateTime DateTime_Temp = DateTime.Now;

                        if (iJahr != DateTime.Now.Year)
                        {
                            DateTime_Temp = new DateTime(iJahr, 1, 1);
                        }

                        // All data for one year is loaded once and then searched day by day by
                        // date. The helpers that read these objects check for null at every level
                        // and add nothing for a part whose data is missing.
                        Admin.Preise.Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahr);
                        Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, sUser, iJahr);
                        Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, sUser);
                        Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahr, sHotelId, sUser);
                        List<KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit = new List<KontingentVerfuegbarkeitListe>();
                        // The HpVpZuschlag price list is loaded even for the base plan. Get_Preis
                        // requires it to be non-null before it sends any price at all.
                        Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, sUser, iJahr);

                        // Loads the Kontingent availability for every month of the year for each
                        // Kontingent, giving one list per Kontingent and month; two Kontingente
                        // give 24 lists. Get_Verfuegbarkeit later matches these by Kontingent Id
                        // and month only. That is sound here because the collection is rebuilt for
                        // each year.
                        for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                        {
                            for (int i = 1; i <= 12; i++)
                            {
                                List_KontingentVerfuegbarkeit.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId,
                                    sUser, List_Kontingente[iKontingent].Id, iJahr, i));
                            }
                        }

                        // Walks one day at a time up to December 31 of the pass year.
                        DateTime dTemp = DateTime_Temp.Date;
                        while (dTemp.Date <= new DateTime(iJahr, 12, 31).Date)
                        {
                            // Days more than 500 days after today end the pass. In the third pass
                            // the first day is January 1 of Y+2, which lies within 500 days only
                            // late in year Y. Otherwise the loop breaks at once, List_Update stays
                            // empty and no request is posted for that year.
                            if (dTemp.Date > DateTime.Now.AddDays(500).Date)
                            {
                                break;
                            }

                            // One Update is built per day and holds every enabled part for that
                            // category and rate plan.
                            AvailRateUpdateRQ.Update Update_Temp = new AvailRateUpdateRQ.Update();
                            // Each Update covers a single day: start and end are the same date in
                            // yyyy-MM-dd form.
                            Update_Temp.Zeitraum = new AvailRateUpdateRQ.Zeitraum()
                            {
                                sStart = dTemp.ToString("yyyy-MM-dd"),
                                sEnde = dTemp.ToString("yyyy-MM-dd")
                            };
                            // Kategorie.sId is the mapped category id. Both Kategorie and
                            // RatenPlan are sent with sStatus "false".
                            Update_Temp.Kategorie = new AvailRateUpdateRQ.Kategorie()
                            {
                                sId = sMappingKategorie,
                                sStatus = "false"
                            };

                            // RatenPlan is created only when a rate-level switch is on. Get_Preis,
                            // Get_Anreisetage, Get_Abreisetage and Get_Mindestaufenthalt write
                            // into it without a null check. That holds because each of them is
                            // called only under one of these same switches.
                            if (Expedia_Temp.bPreise == true ||
                                Expedia_Temp.bMindestaufenthalt == true ||
                                Expedia_Temp.bAnreise == true ||
                                Expedia_Temp.bAbreise == true)
                            {
                                // The rate plan id is the mapped value from the lookup above, so
                                // the base plan and each HpVpZuschlag plan land on their own
                                // remote rate plan.
                                Update_Temp.Kategorie.RatenPlan = new AvailRateUpdateRQ.RatenPlan()
                                {
                                    sId = sMappingRatenplan,
                                    sStatus = "false"
                                };

                                // Sets the currency from the hotel setting. An EnumWaehrung value
                                // other than the four listed leaves sWaehrung unset.
                                switch (enumWaehrung)
                                {
                                    case EnumWaehrung.Euro:
                                        Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "EUR";
                                        break;
                                    case EnumWaehrung.Dollar:
                                        Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "USD";
                                        break;
                                    case EnumWaehrung.BritischePfund:
                                        Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "GBP";
                                        break;
                                    case EnumWaehrung.SchweizerFranken:
                                        Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "CHF";
                                        break;
                                }
                            }

                            // Availability is filled before prices, and the order matters. When
                            // Get_Preis finds a stored price of exactly 0, it overwrites sAnzahl
                            // with "0". Running it second lets that override win over the computed
                            // count.
                            if (Expedia_Temp.bVerfuegbarkeiten == true)
                            {
                                // Created empty before the lookup. If the price list has no count
                                // for this day, the element stays without sAnzahl.
                                Update_Temp.Kategorie.Verfuegbarkeit = new AvailRateUpdateRQ.Verfuegbarkeit();

                                // Passes the filtered Kontingente and this year's month lists, so
                                // allotments of Kontingente still valid on dTemp are subtracted.
                                Get_Verfuegbarkeit(ref Update_Temp, Preisliste_Temp, Kategorie_Temp.Id, dTemp, sHotelId,
                                    iZurueckgehalteneVerfuegbarkeit, List_Kontingente, List_KontingentVerfuegbarkeit);
                            }

                            // Tagespreise sends one daily price and passes the category's iStd as
                            // both occupancy bounds. Any other setting sends prices per occupancy
                            // from iMin to iMax. Only the list for the chosen mode is created, and
                            // Get_Preis adds to exactly that list.
                            if (Expedia_Temp.bPreise == true)
                            {
                                if (Expedia_Temp.enumPreisart == global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Expedia.EnumPreisartExpedia.Tagespreise)
                                {
                                    Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProTag = new List<AvailRateUpdateRQ.PreisProTag>();

                                    Get_Preis(ref Update_Temp, Preisliste_Temp, Kategorie_Temp.Id, dTemp, Kategorie_Temp.iStd, Kategorie_Temp.iStd, sHotelId, true, Expedia_Temp, Preisliste_Verpflegung,
                                        VerpflegungId);
                                }
                                else
                                {
                                    Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProBelegung = new List<AvailRateUpdateRQ.PreisProBelegung>();

                                    Get_Preis(ref Update_Temp, Preisliste_Temp, Kategorie_Temp.Id, dTemp, Kategorie_Temp.iMin, Kategorie_Temp.iMax, sHotelId, false, Expedia_Temp, Preisliste_Verpflegung,
                                        VerpflegungId);
                                }
                            }

                            // The arrival, departure and minimum-stay values all land in the same
                            // RatenPlan.Restriktionen object, which is created by whichever of the
                            // three helpers runs first for the day.
                            if (Expedia_Temp.bAnreise == true)
                            {
                                Get_Anreisetage(ref Update_Temp, Anreisetage_Temp, Kategorie_Temp.Id, dTemp, sHotelId);
                            }

                            if (Expedia_Temp.bAbreise == true)
                            {
                                Get_Abreisetage(ref Update_Temp, Abreisetage_Temp, Kategorie_Temp.Id, dTemp, sHotelId);
                            }

                            if (Expedia_Temp.bMindestaufenthalt == true)
                            {
                                // Besides the minimum stay, this also writes a fixed maximum stay
                                // whenever the day has a minimum-stay entry.
                                Get_Mindestaufenthalt(ref Update_Temp, Mindestaufenthalt_Temp, Kategorie_Temp.Id, dTemp, sHotelId);
                            }

                            // The Update is added even when no helper found data for the day. It
                            // may then carry only the category id, the dates and sStatus.
                            PreiseVerfuegbarkeiten_Temp.List_Update.Add(Update_Temp);

                            // Moves to the next day. The per-year data stays loaded until the pass
                            // ends.
                            dTemp = dTemp.AddDays(1);
                        }

                        // Empty only when the 500-day break fired on the first day of the pass.
                        if (PreiseVerfuegbarkeiten_Temp.List_Update.Count > 0)
                        {
                            // The request namespace is registered with an empty prefix and is also
                            // given to the XmlSerializer as the default namespace, so elements are
                            // written unprefixed in that namespace.
                            XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                            Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                            System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten), "http://www.expediaconnect.com/EQC/AR/2011/06");
                            // Get_ResponseXml turns the request into a UTF-8 XML string. This
                            // string is both posted and, after masking, logged.
                            string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                            // The masked copy is logged before posting and the raw response after
                            // it, both under the AvailRateUpdateRQ name.
                            Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                            // The first 39 characters of the serialized string are cut off before
                            // posting, while the logged copy keeps the full text. A string shorter
                            // than 39 characters would make Substring throw, which ends this rate
                            // plan in the catch below.
                            string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                            Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                            // An empty or whitespace-only response sends no support mail.
                            if (string.IsNullOrWhiteSpace(sReceive) == false)
                            {
                                // The mail goes out when the upper-cased response lacks SUCCESS or
                                // contains ERROR. The change methods below use a narrower test
                                // that requires both.
                                if (sReceive.ToUpper().Contains("SUCCESS") == false || sReceive.ToUpper().Contains("ERROR") == true)
                                {
                                    Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                                }
                            }
                        }

                        // Advances to the next year. The price, restriction and Kontingent data
                        // above are reloaded for it.
                        iJahr++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Not rethrown. The public Send_DatenKomplett continues with the next HpVpZuschlag
                // entry or category, so one failing rate plan loses only its own remaining years.
                // Exceptions rethrown by the Get_ helpers reach this point after those helpers
                // already logged them, so such errors are logged and emailed twice.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Sets Verfuegbarkeit.sAnzahl for one category and day. The value is the stored count from
        /// the price list, minus the count held back for the category, minus each unexpired
        /// Kontingent's allotment for that day, and never below 0. If the price list has no entry
        /// for the category or the date, sAnzahl is left as the caller created it.
        /// </summary>
        private void Get_Verfuegbarkeit(ref AvailRateUpdateRQ.Update Update_Temp, Admin.Preise.Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp, string sHotelId, 
            int iZurueckgehalteneVerfuegbarkeit, List<Admin.Zusatzoptionen.Kontingent.KontingentDaten> List_Kontingente,
            List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeit)
        {
            try
            {
                // Each level of the price list is checked for null before it is searched, so
                // missing data skips the update instead of throwing.
                if (Preisliste_Temp != null)
                {
                    if (Preisliste_Temp.L_P != null)
                    {
                        Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                        if (Preise_Temp != null)
                        {
                            if (Preise_Temp.L_V != null)
                            {
                                // The date entry is matched by calendar day only; the time part of
                                // either value is ignored.
                                Admin.Preise.Verfuegbarkeit Verfuegbarkeit_Temp = Preise_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (Verfuegbarkeit_Temp != null)
                                {
                                    // Worked example: iAnz 10 with 2 held back gives 8, and
                                    // Kontingente with 3 and 4 for this day leave 1. With
                                    // allotments of 3 and 6 the result is -1, which the clamp
                                    // below turns into 0.
                                    int iPreisAnzahl = Verfuegbarkeit_Temp.iAnz - iZurueckgehalteneVerfuegbarkeit;

                                    for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                                    {
                                        // Expiry is measured against the day being built, not
                                        // against today. A Kontingent expiring mid-month still
                                        // reduces the days up to and including its sVerfallsdatum.
                                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime_Temp.Date) continue;

                                        // Matches by Kontingent Id and month only.
                                        // List_KontingentVerfuegbarkeit holds a single year, so
                                        // the month alone identifies the list.
                                        Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeit.FirstOrDefault(
                                            o => o.Id == List_Kontingente[iKontingent].Id &&
                                            o.iMonat == DateTime_Temp.Month);

                                        if (KontingentVerfuegbarkeitListe_Temp != null)
                                        {
                                            if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                                            {
                                                // Within the Kontingent's month list, the category
                                                // is found by KId and then the day by date. Any
                                                // missing level means this Kontingent reduces
                                                // nothing for the day.
                                                Admin.Zusatzoptionen.Kontingent.Kategorie Kategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == KategorieId);

                                                if (Kategorie_Temp != null)
                                                {
                                                    if (Kategorie_Temp.L_V != null)
                                                    {
                                                        Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit Verfuegbarkeit_Kontingent_Temp = Kategorie_Temp.L_V.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                        if (Verfuegbarkeit_Kontingent_Temp != null)
                                                        {
                                                            iPreisAnzahl = iPreisAnzahl - Verfuegbarkeit_Kontingent_Temp.iAnz;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // A negative count is never sent.
                                    if (iPreisAnzahl < 0)
                                    {
                                        iPreisAnzahl = 0;
                                    }

                                    Update_Temp.Kategorie.Verfuegbarkeit.sAnzahl = iPreisAnzahl.ToString();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and emails, then rethrows so that the private Send_DatenKomplett abandons
                // the rest of this rate plan.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Appends price entries to the Rate list that the caller created for the chosen mode
        /// (bPreisProTag). ProPerson prices add one entry per occupancy from iBelegungMin to
        /// iBelegungMax, each using that occupancy's stored price. Other price kinds read the
        /// single entry with iAnz -1 and repeat it. A HpVpZuschlag plan adds its surcharge for the
        /// day, and the Aufpreis from the settings is applied last. Nothing is added when a needed
        /// list or date entry is missing.
        /// </summary>
        private void Get_Preis(ref AvailRateUpdateRQ.Update Update_Temp, Admin.Preise.Preisliste Preisliste_Temp, Guid KategorieId, DateTime DateTime_Temp,
            int iBelegungMin, int iBelegungMax, string sHotelId, bool bPreisProTag, Expedia Expedia_Temp, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung,
            Guid VerpflegungId)
        {
            try
            {
                // Both price lists and their L_P lists must exist, even for the base plan
                // (VerpflegungId Guid.Empty). If the HpVpZuschlag price list is null, no price at
                // all is sent.
                if (Preisliste_Temp != null && Preisliste_Verpflegung != null)
                {
                    if (Preisliste_Temp.L_P != null && Preisliste_Verpflegung.L_P != null)
                    {
                        Admin.Preise.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.KId == KategorieId);
                        // The surcharge entry is looked up by VId. For the base plan its result is
                        // never read.
                        Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Verpflegung_Temp = Preisliste_Verpflegung.L_P.FirstOrDefault(o => o.VId == VerpflegungId);

                        if (Preise_Temp != null)
                        {
                            // Proceeds for the base plan, or for a HpVpZuschlag plan only when its
                            // surcharge entry exists. A plan without surcharge prices gets no rate
                            // for the day.
                            if ((VerpflegungId == Guid.Empty) ||
                                (Preise_Verpflegung_Temp != null && VerpflegungId != Guid.Empty))
                            {
                                if (Preise_Temp.L_P != null)
                                {
                                    // ProPerson stores a price per occupancy. Every other price
                                    // kind stores one price under a Person entry with iAnz -1 and
                                    // is handled in the else branch.
                                    if (Preise_Temp.enumPreisArt == global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson)
                                    {
                                        // In Tagespreise mode both bounds are iStd, so this loop
                                        // runs once. Otherwise, occupancies without a Person entry
                                        // or without a date entry are skipped, which leaves gaps
                                        // in the list.
                                        for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                        {
                                            Admin.Preise.Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == iBelegung);

                                            if (Person_Temp != null)
                                            {
                                                if (Person_Temp.L_PD != null)
                                                {
                                                    // For a HpVpZuschlag plan, the surcharge entry must
                                                    // also have a date list before any occupancy is
                                                    // priced.
                                                    if ((VerpflegungId == Guid.Empty) ||
                                                        (Preise_Verpflegung_Temp.L_PD != null && VerpflegungId != Guid.Empty))
                                                    {
                                                        Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                        Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatumVerpflegung_Temp = null;

                                                        // The surcharge date is looked up only for a
                                                        // HpVpZuschlag plan, where the check above
                                                        // guarantees that L_PD is not null.
                                                        if (VerpflegungId != Guid.Empty)
                                                        {
                                                            PreisDatumVerpflegung_Temp = Preise_Verpflegung_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                        }

                                                        if (PreisDatum_Temp != null)
                                                        {
                                                            // Both the room price and, for a HpVpZuschlag plan,
                                                            // the surcharge must exist for this date, or the
                                                            // occupancy is skipped.
                                                            if ((VerpflegungId == Guid.Empty) ||
                                                                (PreisDatumVerpflegung_Temp != null && VerpflegungId != Guid.Empty))
                                                            {
                                                                double dPreis = PreisDatum_Temp.dPreis;

                                                                double dPreisVerpflegung = 0;
                                                                if (VerpflegungId != Guid.Empty)
                                                                {
                                                                    // In the per-person branch the surcharge is
                                                                    // multiplied by the occupancy: 15 per person at
                                                                    // occupancy 2 adds 30.
                                                                    dPreisVerpflegung = PreisDatumVerpflegung_Temp.dPreis * iBelegung;
                                                                }

                                                                // A stored price of 0 or less becomes 999 before the
                                                                // surcharge is added, so 0 with a surcharge of 30
                                                                // gives 1029 at this point. For exactly 0, the sent
                                                                // value is later overwritten with "999". A negative
                                                                // stored price is sent as 999 plus surcharge and
                                                                // markup.
                                                                if (dPreis <= 0)
                                                                {
                                                                    dPreis = 999;
                                                                }

                                                                dPreis = dPreis + dPreisVerpflegung;

                                                                // Markup is applied only when dAufpreis is positive.
                                                                // Betrag adds it as an amount, and any other
                                                                // EnumPreisart treats it as a percentage. Example:
                                                                // 80 plus a surcharge of 30 is 110. With dAufpreis
                                                                // 10 as Betrag the result is 120; as a percentage it
                                                                // is 110 + 11 = 121.
                                                                if (Expedia_Temp.dAufpreis > 0 && dPreis > 0)
                                                                {
                                                                    if (Expedia_Temp.enumPreisartAufpreis == EnumPreisart.Betrag)
                                                                    {
                                                                        dPreis = dPreis + Expedia_Temp.dAufpreis;
                                                                    }
                                                                    else
                                                                    {
                                                                        dPreis = dPreis + ((dPreis / 100) * Expedia_Temp.dAufpreis);
                                                                    }
                                                                }

                                                                if (bPreisProTag == true)
                                                                {
                                                                    AvailRateUpdateRQ.PreisProTag PreisProTag_Temp = new AvailRateUpdateRQ.PreisProTag();
                                                                    // Formats with the "F" specifier in the current
                                                                    // culture and swaps a comma for a dot, so a
                                                                    // German-culture "121,00" is sent as "121.00".
                                                                    PreisProTag_Temp.sPreis = dPreis.ToString("F").Replace(",", ".");
                                                                    Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProTag.Add(PreisProTag_Temp);

                                                                    // The test uses the stored price, not dPreis. A
                                                                    // stored 0 overrides the sent price with "999" and
                                                                    // forces the day's count to "0".
                                                                    if (PreisDatum_Temp.dPreis == 0)
                                                                    {
                                                                        PreisProTag_Temp.sPreis = "999";

                                                                        // Created here when availability sending is off, so
                                                                        // a stored zero price always goes out together with
                                                                        // a count of "0".
                                                                        if (Update_Temp.Kategorie.Verfuegbarkeit == null)
                                                                        {
                                                                            Update_Temp.Kategorie.Verfuegbarkeit = new AvailRateUpdateRQ.Verfuegbarkeit();
                                                                        }

                                                                        Update_Temp.Kategorie.Verfuegbarkeit.sAnzahl = "0";
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    // One entry per occupancy, tagged with sBelegung so
                                                                    // that each price is tied to its head count.
                                                                    AvailRateUpdateRQ.PreisProBelegung PreisProBelegung_Temp = new AvailRateUpdateRQ.PreisProBelegung();
                                                                    PreisProBelegung_Temp.sPreis = dPreis.ToString("F").Replace(",", ".");
                                                                    PreisProBelegung_Temp.sBelegung = iBelegung.ToString();
                                                                    Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProBelegung.Add(PreisProBelegung_Temp);

                                                                    // Same zero-price handling as the daily-price path:
                                                                    // the price becomes "999" and the count "0".
                                                                    if (PreisDatum_Temp.dPreis == 0)
                                                                    {
                                                                        PreisProBelegung_Temp.sPreis = "999";

                                                                        if (Update_Temp.Kategorie.Verfuegbarkeit == null)
                                                                        {
                                                                            Update_Temp.Kategorie.Verfuegbarkeit = new AvailRateUpdateRQ.Verfuegbarkeit();
                                                                        }

                                                                        Update_Temp.Kategorie.Verfuegbarkeit.sAnzahl = "0";
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Non-ProPerson prices are stored once under iAnz -1 and
                                        // apply to every occupancy.
                                        Admin.Preise.Person Person_Temp = Preise_Temp.L_P.FirstOrDefault(o => o.iAnz == -1);

                                        if (Person_Temp != null)
                                        {
                                            if (Person_Temp.L_PD != null)
                                            {
                                                Admin.Preise.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatumVerpflegung_Temp = null;
                                                // As in the per-person branch, the surcharge date is
                                                // read only for a HpVpZuschlag plan. Here L_PD is
                                                // not checked for null first.
                                                if (VerpflegungId != Guid.Empty)
                                                {
                                                    PreisDatumVerpflegung_Temp = Preise_Verpflegung_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);
                                                }

                                                if (PreisDatum_Temp != null)
                                                {
                                                    // The room price and, for a HpVpZuschlag plan, the
                                                    // surcharge must both exist for the date.
                                                    if ((VerpflegungId == Guid.Empty) ||
                                                        (PreisDatumVerpflegung_Temp != null && VerpflegungId != Guid.Empty))
                                                    {
                                                        double dPreis = PreisDatum_Temp.dPreis;

                                                        double dPreisVerpflegung = 0;
                                                        if (VerpflegungId != Guid.Empty)
                                                        {
                                                            // Unlike the per-person branch, the surcharge is
                                                            // added once and is not multiplied by occupancy.
                                                            dPreisVerpflegung = PreisDatumVerpflegung_Temp.dPreis;
                                                        }

                                                        // Same floor as above: a stored price of 0 or less
                                                        // becomes 999 before the surcharge and markup.
                                                        if (dPreis <= 0)
                                                        {
                                                            dPreis = 999;
                                                        }

                                                        dPreis = dPreis + dPreisVerpflegung;

                                                        if (Expedia_Temp.dAufpreis > 0 && dPreis > 0)
                                                        {
                                                            if (Expedia_Temp.enumPreisartAufpreis == EnumPreisart.Betrag)
                                                            {
                                                                dPreis = dPreis + Expedia_Temp.dAufpreis;
                                                            }
                                                            else
                                                            {
                                                                dPreis = dPreis + ((dPreis / 100) * Expedia_Temp.dAufpreis);
                                                            }
                                                        }

                                                        // Tagespreise mode sends the flat price once,
                                                        // without an occupancy.
                                                        if (bPreisProTag == true)
                                                        {
                                                            AvailRateUpdateRQ.PreisProTag PreisProTag_Temp = new AvailRateUpdateRQ.PreisProTag();
                                                            PreisProTag_Temp.sPreis = dPreis.ToString("F").Replace(",", ".");
                                                            Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProTag.Add(PreisProTag_Temp);

                                                            if (PreisDatum_Temp.dPreis == 0)
                                                            {
                                                                PreisProTag_Temp.sPreis = "999";

                                                                if (Update_Temp.Kategorie.Verfuegbarkeit == null)
                                                                {
                                                                    Update_Temp.Kategorie.Verfuegbarkeit = new AvailRateUpdateRQ.Verfuegbarkeit();
                                                                }

                                                                Update_Temp.Kategorie.Verfuegbarkeit.sAnzahl = "0";
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // The same price is repeated for each occupancy:
                                                            // iMin 1 and iMax 3 give three entries with
                                                            // identical sPreis and sBelegung 1, 2 and 3.
                                                            for (int iBelegung = iBelegungMin; iBelegung <= iBelegungMax; iBelegung++)
                                                            {
                                                                AvailRateUpdateRQ.PreisProBelegung PreisProBelegung_Temp = new AvailRateUpdateRQ.PreisProBelegung();
                                                                PreisProBelegung_Temp.sPreis = dPreis.ToString("F").Replace(",", ".");
                                                                PreisProBelegung_Temp.sBelegung = iBelegung.ToString();
                                                                Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProBelegung.Add(PreisProBelegung_Temp);

                                                                if (PreisDatum_Temp.dPreis == 0)
                                                                {
                                                                    PreisProBelegung_Temp.sPreis = "999";

                                                                    if (Update_Temp.Kategorie.Verfuegbarkeit == null)
                                                                    {
                                                                        Update_Temp.Kategorie.Verfuegbarkeit = new AvailRateUpdateRQ.Verfuegbarkeit();
                                                                    }

                                                                    Update_Temp.Kategorie.Verfuegbarkeit.sAnzahl = "0";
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
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and emails, then rethrows to the caller (the private Send_DatenKomplett or
                // Send_PreiseAenderung), which logs it again.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Copies the arrival flag for one category and day from Anreisetage into
        /// RatenPlan.Restriktionen.sAnreise. Days without an entry leave it unset. RatenPlan must
        /// already exist, which the caller guarantees through the bAnreise switch.
        /// </summary>
        private void Get_Anreisetage(ref AvailRateUpdateRQ.Update Update_Temp, Anreisetage Anreisetage_Temp, Guid KategorieId, DateTime DateTime_Temp,
            string sHotelId)
        {
            try
            {
                if (Anreisetage_Temp != null)
                {
                    if (Anreisetage_Temp.L_AnK != null)
                    {
                        // The category entry is found by KId and the day by date. A missing level
                        // writes nothing.
                        AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                        if (AnreisetageKategorie_Temp != null)
                        {
                            if (AnreisetageKategorie_Temp.L_A != null)
                            {
                                Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (Aktiv_Temp != null)
                                {
                                    // Created only if missing, because Get_Abreisetage and
                                    // Get_Mindestaufenthalt write into the same object for the
                                    // same day.
                                    if (Update_Temp.Kategorie.RatenPlan.Restriktionen == null)
                                    {
                                        Update_Temp.Kategorie.RatenPlan.Restriktionen = new AvailRateUpdateRQ.Restriktionen();
                                    }

                                    // bool.ToString gives "True" or "False"; lowercasing sends
                                    // "true" or "false".
                                    Update_Temp.Kategorie.RatenPlan.Restriktionen.sAnreise = Aktiv_Temp.bAktiv.ToString().ToLower();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrown after logging, so the whole rate plan in the private Send_DatenKomplett
                // stops.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Mirrors Get_Anreisetage for departure: it reads L_AbK and writes sAbreise into the
        /// shared Restriktionen.
        /// </summary>
        private void Get_Abreisetage(ref AvailRateUpdateRQ.Update Update_Temp, Abreisetage Abreisetage_Temp, Guid KategorieId, DateTime DateTime_Temp,
            string sHotelId)
        {
            try
            {
                if (Abreisetage_Temp != null)
                {
                    if (Abreisetage_Temp.L_AbK != null)
                    {
                        AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);
                        if (AbreisetageKategorie_Temp != null)
                        {
                            if (AbreisetageKategorie_Temp.L_A != null)
                            {
                                Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (Aktiv_Temp != null)
                                {
                                    // Reuses the object if Get_Anreisetage already created it for
                                    // this day, so both flags travel together.
                                    if (Update_Temp.Kategorie.RatenPlan.Restriktionen == null)
                                    {
                                        Update_Temp.Kategorie.RatenPlan.Restriktionen = new AvailRateUpdateRQ.Restriktionen();
                                    }

                                    Update_Temp.Kategorie.RatenPlan.Restriktionen.sAbreise = Aktiv_Temp.bAktiv.ToString().ToLower();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Writes the minimum stay for one category and day, plus a fixed maximum stay, into the
        /// shared Restriktionen. Days without a MindestaufenthaltDatum entry leave both unset.
        /// </summary>
        private void Get_Mindestaufenthalt(ref AvailRateUpdateRQ.Update Update_Temp, Mindestaufenthalt Mindestaufenthalt_Temp, Guid KategorieId, DateTime DateTime_Temp,
            string sHotelId)
        {
            try
            {
                if (Mindestaufenthalt_Temp != null)
                {
                    if (Mindestaufenthalt_Temp.L_MK != null)
                    {
                        MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);
                        if (MindestaufenthaltKategorie_Temp != null)
                        {
                            if (MindestaufenthaltKategorie_Temp.L_MD != null)
                            {
                                MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Temp.Date);

                                if (MindestaufenthaltDatum_Temp != null)
                                {
                                    if (Update_Temp.Kategorie.RatenPlan.Restriktionen == null)
                                    {
                                        Update_Temp.Kategorie.RatenPlan.Restriktionen = new AvailRateUpdateRQ.Restriktionen();
                                    }

                                    // Values of 1 or less, including 0 and negatives, are sent as
                                    // "1"; a value of 3 is sent as "3".
                                    if (MindestaufenthaltDatum_Temp.iAnz > 1)
                                    {
                                        Update_Temp.Kategorie.RatenPlan.Restriktionen.sMindestaufenthalt = MindestaufenthaltDatum_Temp.iAnz.ToString();
                                    }
                                    else
                                    {
                                        Update_Temp.Kategorie.RatenPlan.Restriktionen.sMindestaufenthalt = "1";
                                    }

                                    // Every day with a minimum-stay entry also carries
                                    // sMaxaufenthalt "28". The change method
                                    // Send_MindestaufenthaltAenderung does not set it.
                                    Update_Temp.Kategorie.RatenPlan.Restriktionen.sMaxaufenthalt = "28";
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged and rethrown, like the other Get_ helpers.
                Functions Functions_Temp = new Functions();
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                throw;
            }
        }

        /// <summary>
        /// Wird bei urspünglich veränderten Schnittstellen-/Zusatzoptionsdaten aufgerufen
        /// Überträgt die geänderten Verfügbarkeiten
        /// </summary>
        /// <param name="DataTable_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Send_VerfuegbarkeitenAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            int i = 0;
            // Created before the try so the catch can log any failure, including a bad row value.
            Functions Functions_Temp = new Functions();
            try
            {
                // List_SchnittstelleAenderung_Temp holds the NUMMER of every row read.
                // List_SchnittstelleFehlerUpload_Temp holds the same numbers and is never cleared.
                // List_SchnittstelleFehler_Temp collects the numbers to withhold when a batch
                // comes back with an error.
                List<int> List_SchnittstelleAenderung_Temp = new List<int>();
                List<int> List_SchnittstelleFehler_Temp = new List<int>();
                List<int> List_SchnittstelleFehlerUpload_Temp = new List<int>();

                ExpediaFunctions ExpediaFunctions_Temp = new ExpediaFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions KontingentDatenFunctions_Temp = new Admin.Zusatzoptionen.Kontingent.KontingentDatenFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();

                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                // The same settings drive this method. Here only bAktiv, bVerfuegbarkeiten,
                // List_Verfuegbarkeiten, Id and sHotelIdExpedia are read.
                Expedia Expedia_Temp = ExpediaFunctions_Temp.Get_Expedia(sHotelId, sUser);
                Admin.Preise.Preisliste Preisliste_Temp = new Admin.Preise.Preisliste();
                EnumWaehrung EnumWaehrung_Temp = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                // Kontingente are loaded and filtered exactly as in Send_DatenKomplett. The
                // private helper subtracts their allotments for each row.
                List<KontingentDaten> List_Kontingente = KontingentDatenFunctions_Temp.Get_KontingentListe(sHotelId);
                List<HpVpZuschlagDaten> List_Verpflegung = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                // Drops inactive entries and entries expired before today, stepping the index back
                // after each removal so that no element is skipped.
                for (int iKontingent = 0; iKontingent < List_Kontingente.Count; iKontingent++)
                {
                    if (List_Kontingente[iKontingent].bAktiv)
                    {
                        if (Convert.ToDateTime(List_Kontingente[iKontingent].sVerfallsdatum).Date < DateTime.Now.Date)
                        {
                            List_Kontingente.RemoveAt(iKontingent);
                            iKontingent--;
                        }
                    }
                    else
                    {
                        List_Kontingente.RemoveAt(iKontingent);
                        iKontingent--;
                    }
                }

                // One request collects the updates from all rows. It is posted and replaced when
                // it reaches 1000 updates, and once more after the loop.
                AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                {
                    sBenutzer = Common.sSystemExpediaBenutzername,
                    sPasswort = Common.sSystemExpediaPasswort
                };
                PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                // When this check fails, no row is read, both lists stay empty, and the
                // row-marking call below runs with 0.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Expedia_Temp.bAktiv == true && Expedia_Temp.bVerfuegbarkeiten == true)
                {
                    int iJahr = 0;

                    for (i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Every row's NUMMER is recorded before any skip. Rows already flagged in
                        // EXPEDIA, rows outside the date window, and rows with an unknown or
                        // unmapped category therefore still count as transferred.
                        List_SchnittstelleAenderung_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                        List_SchnittstelleFehlerUpload_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                        // Rows whose EXPEDIA column is already true are not sent again.
                        // Convert.ToBoolean throws on a DBNull value, which ends the run in the
                        // catch.
                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["EXPEDIA"]) == false)
                        {
                            int iJahrDB = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));
                            int iTagDB = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                            // TAG is the day of the year counted from 1: TAG 1 is January 1 of
                            // JAHR, and TAG 32 is February 1.
                            DateTime dTemp = new DateTime(iJahrDB, 1, 1).AddDays(iTagDB - 1);

                            // Only days from today through today plus 500 days are sent. Past days
                            // are skipped here, which the price, minimum-stay and
                            // arrival/departure change methods do not do.
                            if (dTemp.Date > DateTime.Now.AddDays(500).Date) continue;
                            if (dTemp.Date < DateTime.Now.Date) continue;

                            if (iJahr != iJahrDB)
                            {
                                Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahrDB);
                                iJahr = iJahrDB;
                            }

                            // KATEGORIE_ID is converted by Check_NullValues and cast to Guid. A
                            // row whose category is not among the hotel's categories is skipped.
                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                int iZurueckgehalteneVerfuegbarkeit = 0;

                                if (Expedia_Temp.List_Verfuegbarkeiten != null)
                                {
                                    // The same held-back count as in the full send, taken from the
                                    // first List_Verfuegbarkeiten entry for the category.
                                    Verfuegbarkeit Verfuegbarkeit_Temp = Expedia_Temp.List_Verfuegbarkeiten.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                    if (Verfuegbarkeit_Temp != null)
                                    {
                                        iZurueckgehalteneVerfuegbarkeit = Verfuegbarkeit_Temp.iVerfuegbarkeit;
                                    }
                                }

                                // WERT_NEU is read as a string and parsed by Get_Integer, then
                                // reduced by the held-back count. WERT_NEU 8 with 2 held back
                                // gives 6; the helper then subtracts Kontingent allotments and
                                // clamps at 0.
                                int iVerfuegbarkeit = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());

                                iVerfuegbarkeit = iVerfuegbarkeit - iZurueckgehalteneVerfuegbarkeit;

                                string sVerfuegbarkeitMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "EXPEDIA",
                                    "KATEGORIE_ID", Expedia_Temp.Id.ToString());

                                // Unmapped categories are skipped, using the same mapping test as
                                // in Send_DatenKomplett.
                                if (sVerfuegbarkeitMapping != Kategorie_Temp.sMapping)
                                {
                                    // The helper is called for the base plan and for each
                                    // HpVpZuschlag entry. Each call that passes its rate plan
                                    // mapping adds an Update with the same category id, date and
                                    // count, because the Update carries no rate plan.
                                    Send_VerfuegbarkeitenAenderung(ref PreiseVerfuegbarkeiten_Temp, sHotelId, sUser, Kategorie_Temp, Guid.Empty, "", 
                                        iVerfuegbarkeit, List_Kontingente, dTemp, sVerfuegbarkeitMapping, Expedia_Temp);

                                    for (int y = 0; y < List_Verpflegung.Count; y++)
                                    {
                                        Send_VerfuegbarkeitenAenderung(ref PreiseVerfuegbarkeiten_Temp, sHotelId, sUser, Kategorie_Temp, 
                                            List_Verpflegung[y].Id, List_Verpflegung[y].sMapping, iVerfuegbarkeit, List_Kontingente, dTemp, 
                                            sVerfuegbarkeitMapping, Expedia_Temp);
                                    }

                                    // Checked once per row, after all of that row's rate plans are
                                    // added, so a batch can exceed 1000. For example, 999 updates
                                    // plus a row adding 3 gives 1002 sent at once.
                                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count >= 1000)
                                    {
                                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                                        "http://www.expediaconnect.com/EQC/AR/2011/06");
                                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                                        // The masked request is logged before posting and the raw
                                        // response after it, using the same first-39-characters
                                        // cut as the full send.
                                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                                        // The shared request is replaced right after posting and
                                        // before the response is examined, so later rows start a
                                        // new batch whatever the outcome.
                                        PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                                        PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                                        {
                                            sBenutzer = Common.sSystemExpediaBenutzername,
                                            sPasswort = Common.sSystemExpediaPasswort
                                        };
                                        PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                                        // An empty response is treated as success, so no numbers
                                        // are withheld for it.
                                        if (sReceive != "")
                                        {
                                            // A batch counts as failed only if the upper-cased
                                            // response lacks SUCCESS and contains ERROR. Because
                                            // List_SchnittstelleFehlerUpload_Temp is never
                                            // cleared, a failure adds the numbers of every row
                                            // read so far, including rows from earlier batches, to
                                            // the withheld list.
                                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                                            {
                                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Posts the remainder that never reached 1000, with the same logging and
                    // failure test.
                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count > 0)
                    {
                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                            "http://www.expediaconnect.com/EQC/AR/2011/06");
                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                        if (sReceive != "")
                        {
                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                            {
                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                            }
                        }
                    }
                }

                // List.Remove deletes only the first occurrence per call, so each withheld number
                // removes one matching entry. Example: rows 5, 6 and 7 with a failed batch after
                // row 6 withhold 5 and 6, leaving only 7 to be marked.
                if (List_SchnittstelleFehler_Temp.Count > 0)
                {
                    for (int iFehler = 0; iFehler < List_SchnittstelleFehler_Temp.Count; iFehler++)
                    {
                        List_SchnittstelleAenderung_Temp.Remove(List_SchnittstelleFehler_Temp[iFehler]);
                    }
                }

                // When no row remains and none failed, Update_AenderungenSchnittstelle is called with 0. Otherwise
                // it is called once per transferred row number.
                if (List_SchnittstelleAenderung_Temp.Count == 0 && List_SchnittstelleFehler_Temp.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", 0);
                }
                else
                {
                    for (int iAenderung = 0; iAenderung < List_SchnittstelleAenderung_Temp.Count; iAenderung++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", List_SchnittstelleAenderung_Temp[iAenderung]);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the availability Update for one row and one rate plan and appends it to the
        /// caller's request through the ref parameter. The rate plan mapping only decides whether
        /// the Update is added; the Update itself carries no RatenPlan.
        /// </summary>
        private void Send_VerfuegbarkeitenAenderung(ref AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp, string sHotelId, string sUser, 
            Admin.Konfiguration.Kategorie Kategorie_Temp, Guid VerpflegungId, string sVerpflegungMapping, int iVerfuegbarkeit, List<KontingentDaten> List_Kontingente,
            DateTime DateTime_Datum, string sMapping, Expedia Expedia_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions KontingentVerfuegbarkeitFunctions_Temp = new Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitFunctions();
                List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe> List_KontingentVerfuegbarkeitListe = new List<Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe>();

                // The same rate plan lookup as in the full send. The result is used only for the
                // comparison below.
                string sMappingRatenplan = Functions_Temp.Get_MappingSystem(sHotelId, VerpflegungId,
                                            Kategorie_Temp.sMapping + sVerpflegungMapping, "EXPEDIA", "RATE_KATEGORIE_ID='" + Kategorie_Temp.Id.ToString() + "' and HPVPZUSCHLAG_ID",
                                            Expedia_Temp.Id.ToString());
                if (sMappingRatenplan != (Kategorie_Temp.sMapping + sVerpflegungMapping))
                {
                    // The month list for the row's year and month is fetched for each Kontingent
                    // on every call that passes the mapping check. A row with two HpVpZuschlag
                    // entries therefore fetches each list three times.
                    for (int i = 0; i < List_Kontingente.Count; i++)
                    {
                        List_KontingentVerfuegbarkeitListe.Add(KontingentVerfuegbarkeitFunctions_Temp.Get_KontingentVerfuegbarkeitListe(sHotelId,
                            sUser, List_Kontingente[i].Id, DateTime_Datum.Year, DateTime_Datum.Month));

                        // The fetch above runs before the expiry test, so expired Kontingente are
                        // still loaded but do not reduce the count. Expiry is measured against the
                        // row's date.
                        if (Convert.ToDateTime(List_Kontingente[i].sVerfallsdatum).Date < DateTime_Datum.Date) continue;

                        // The local list holds only lists for this date's month, so the match
                        // finds the list just fetched for this Kontingent.
                        Admin.Zusatzoptionen.Kontingent.KontingentVerfuegbarkeitListe KontingentVerfuegbarkeitListe_Temp = List_KontingentVerfuegbarkeitListe.FirstOrDefault(o => o.Id == List_Kontingente[i].Id && o.iMonat == DateTime_Datum.Month);
                        if (KontingentVerfuegbarkeitListe_Temp != null)
                        {
                            if (KontingentVerfuegbarkeitListe_Temp.L_K != null)
                            {
                                Admin.Zusatzoptionen.Kontingent.Kategorie KontingentKategorie_Temp = KontingentVerfuegbarkeitListe_Temp.L_K.FirstOrDefault(o => o.KId == Kategorie_Temp.Id);

                                if (KontingentKategorie_Temp != null)
                                {
                                    if (KontingentKategorie_Temp.L_V != null)
                                    {
                                        Admin.Zusatzoptionen.Kontingent.Verfuegbarkeit KontingentKategorieVerfuegbarkeit_Temp = KontingentKategorie_Temp.L_V.FirstOrDefault(
                                            o => o.Datum.Date == DateTime_Datum.Date);

                                        if (KontingentKategorieVerfuegbarkeit_Temp != null)
                                        {
                                            // Each unexpired Kontingent with an allotment for the
                                            // category and day lowers the count; example: 6 minus
                                            // allotments 2 and 5 gives -1.
                                            iVerfuegbarkeit = iVerfuegbarkeit - KontingentKategorieVerfuegbarkeit_Temp.iAnz;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // A negative result, such as the -1 above, is sent as 0.
                    if (iVerfuegbarkeit < 0)
                    {
                        iVerfuegbarkeit = 0;
                    }

                    // The Update carries only the category id, the count and the one-day range. It
                    // has no rate plan, currency or sStatus.
                    AvailRateUpdateRQ.Update Update_Temp = new AvailRateUpdateRQ.Update()
                    {
                        Kategorie = new AvailRateUpdateRQ.Kategorie()
                        {
                            sId = sMapping,
                            Verfuegbarkeit = new AvailRateUpdateRQ.Verfuegbarkeit() { sAnzahl = iVerfuegbarkeit.ToString() },
                        },
                        Zeitraum = new AvailRateUpdateRQ.Zeitraum()
                        {
                            sStart = DateTime_Datum.ToString("yyyy-MM-dd"),
                            sEnde = DateTime_Datum.ToString("yyyy-MM-dd")
                        }
                    };
                    PreiseVerfuegbarkeiten_Temp.List_Update.Add(Update_Temp);
                }
            }
            catch (Exception ex)
            {
                // Not rethrown. The row's Update for this rate plan is missing from the batch,
                // while the row's NUMMER is still marked as transferred unless its batch fails.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Wird bei urspünglich veränderten Schnittstellen-/Zusatzoptionsdaten aufgerufen
        /// Überträgt die geänderten Preise
        /// </summary>
        /// <param name="DataTable_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Send_PreiseAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            int i = 0;
            // Created before the try so the catch can log failures from any row.
            Functions Functions_Temp = new Functions();
            try
            {
                // The same three row-number lists as in Send_VerfuegbarkeitenAenderung, used in
                // the same way.
                List<int> List_SchnittstelleAenderung_Temp = new List<int>();
                List<int> List_SchnittstelleFehler_Temp = new List<int>();
                List<int> List_SchnittstelleFehlerUpload_Temp = new List<int>();

                ExpediaFunctions ExpediaFunctions_Temp = new ExpediaFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                PreiseFunctions PreiseFunctions_Temp = new PreiseFunctions();
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();
                HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new HpVpZuschlagPreiseFunctions();

                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                Expedia Expedia_Temp = ExpediaFunctions_Temp.Get_Expedia(sHotelId, sUser);
                Admin.Preise.Preisliste Preisliste_Temp = new Admin.Preise.Preisliste();
                EnumWaehrung EnumWaehrung_Temp = AllgemeinFunctions_Temp.Get_Waehrung(sHotelId);
                List<HpVpZuschlagDaten> List_Verpflegung = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);
                // Starts empty and is replaced by the loaded list for each new year, together with
                // Preisliste_Temp.
                Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung = new Admin.Zusatzoptionen.HpVpZuschlag.Preisliste();

                AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                {
                    sBenutzer = Common.sSystemExpediaBenutzername,
                    sPasswort = Common.sSystemExpediaPasswort
                };
                PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                // The gate uses bPreise. As in the other change methods, a failed gate leads to
                // the row-marking call with 0.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Expedia_Temp.bAktiv == true && Expedia_Temp.bPreise == true)
                {
                    int iJahr = 0;

                    for (i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Recorded before any skip, so rows with PERSONENANZAHL 0 or beyond the
                        // 500-day window still count as transferred.
                        List_SchnittstelleAenderung_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                        List_SchnittstelleFehlerUpload_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["EXPEDIA"]) == false)
                        {
                            int iJahrDB = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));
                            int iTagDB = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                            // Rows with PERSONENANZAHL 0 are skipped. A value of -1 makes the
                            // helper send every occupancy from iMin to iMax; any other value sends
                            // a single occupancy.
                            int iPersonenanzahl = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["PERSONENANZAHL"], "INT"));
                            if (iPersonenanzahl == 0) continue;

                            DateTime dTemp = new DateTime(iJahrDB, 1, 1).AddDays(iTagDB - 1);
                            // Only the upper bound is checked, so rows for past days are sent too.
                            if (dTemp.Date > DateTime.Now.AddDays(500).Date) continue;

                            // Both price lists are reloaded when the row's year differs from the
                            // last one. Rows from alternating years reload them each time.
                            if (iJahr != iJahrDB)
                            {
                                Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(sHotelId, sUser, iJahrDB);
                                Preisliste_Verpflegung = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(sHotelId, sUser, iJahrDB);
                                iJahr = iJahrDB;
                            }

                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sPreiseMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "EXPEDIA",
                                    "KATEGORIE_ID", Expedia_Temp.Id.ToString());

                                if (sPreiseMapping != Kategorie_Temp.sMapping)
                                {
                                    // Prices go out for the base plan and every HpVpZuschlag plan.
                                    // The helper may itself post the batch when it reaches 1000,
                                    // replacing PreiseVerfuegbarkeiten_Temp through the ref
                                    // parameter.
                                    Send_PreiseAenderung(ref PreiseVerfuegbarkeiten_Temp, sHotelId, sUser, Kategorie_Temp, Guid.Empty, "", 
                                        dTemp, sPreiseMapping, Expedia_Temp, EnumWaehrung_Temp, iPersonenanzahl, Preisliste_Temp, Preisliste_Verpflegung);

                                    for (int iVerpflegung = 0; iVerpflegung < List_Verpflegung.Count; iVerpflegung++)
                                    {
                                        Send_PreiseAenderung(ref PreiseVerfuegbarkeiten_Temp, sHotelId, sUser, Kategorie_Temp,
                                            List_Verpflegung[iVerpflegung].Id, List_Verpflegung[iVerpflegung].sMapping,
                                            dTemp, sPreiseMapping, Expedia_Temp, EnumWaehrung_Temp, iPersonenanzahl, Preisliste_Temp, Preisliste_Verpflegung);
                                    }

                                    // A flush at the caller level after each row. Because the
                                    // helper can flush too, the batch may already have been
                                    // replaced by the time this test runs.
                                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count >= 1000)
                                    {
                                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                                        "http://www.expediaconnect.com/EQC/AR/2011/06");
                                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                                        PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                                        PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                                        {
                                            sBenutzer = Common.sSystemExpediaBenutzername,
                                            sPasswort = Common.sSystemExpediaPasswort
                                        };
                                        PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                                        if (sReceive != "")
                                        {
                                            // The same narrow failure test as in the other change
                                            // methods: no SUCCESS and an ERROR mark.
                                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                                            {
                                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count > 0)
                    {
                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                        "http://www.expediaconnect.com/EQC/AR/2011/06");
                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                        // Here the request is posted before the request log entry is written; the
                        // response is logged right after.
                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                        if (sReceive != "")
                        {
                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                            {
                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                            }
                        }
                    }
                }

                // The same withholding of failed row numbers as in Send_VerfuegbarkeitenAenderung.
                if (List_SchnittstelleFehler_Temp.Count > 0)
                {
                    for (int iFehler = 0; iFehler < List_SchnittstelleFehler_Temp.Count; iFehler++)
                    {
                        List_SchnittstelleAenderung_Temp.Remove(List_SchnittstelleFehler_Temp[iFehler]);
                    }
                }

                if (List_SchnittstelleAenderung_Temp.Count == 0 && List_SchnittstelleFehler_Temp.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", 0);
                }
                else
                {
                    for (int iAenderung = 0; iAenderung < List_SchnittstelleAenderung_Temp.Count; iAenderung++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", List_SchnittstelleAenderung_Temp[iAenderung]);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Builds the price Update for one row and one rate plan and adds it only when Get_Preis
        /// produced at least one price. It posts the batch itself once the batch holds 1000 or more
        /// updates. It returns false when that post is answered with an error or when an exception
        /// occurs, and true otherwise, including when the mapping check skips the rate plan.
        /// </summary>
        private bool Send_PreiseAenderung(ref AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp, string sHotelId, string sUser, Admin.Konfiguration.Kategorie Kategorie_Temp, Guid VerpflegungId,
            string sVerpflegungMapping, DateTime DateTime_Datum, string sMapping, Expedia Expedia_Temp, EnumWaehrung enumWaehrung, int iBelegung,
            Admin.Preise.Preisliste Preisliste_Temp, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string sMappingRatenplan = Functions_Temp.Get_MappingSystem(sHotelId, VerpflegungId, Kategorie_Temp.sMapping + sVerpflegungMapping, "EXPEDIA", "RATE_KATEGORIE_ID='" + Kategorie_Temp.Id.ToString() + "' and HPVPZUSCHLAG_ID",
                    Expedia_Temp.Id.ToString());

                if (sMappingRatenplan != (Kategorie_Temp.sMapping + sVerpflegungMapping))
                {
                    // The Update carries a RatenPlan with the mapped rate plan id but no
                    // Verfuegbarkeit. A stored price of 0 makes Get_Preis add one with the count
                    // "0".
                    AvailRateUpdateRQ.Update Update_Temp = new AvailRateUpdateRQ.Update()
                    {
                        Kategorie = new AvailRateUpdateRQ.Kategorie()
                        {
                            sId = sMapping,
                            RatenPlan = new AvailRateUpdateRQ.RatenPlan()
                            {
                                 sId = sMappingRatenplan
                            }
                        },
                        Zeitraum = new AvailRateUpdateRQ.Zeitraum()
                        {
                            sStart = DateTime_Datum.ToString("yyyy-MM-dd"),
                            sEnde = DateTime_Datum.ToString("yyyy-MM-dd")
                        }
                    };

                    // The same currency mapping as in the full send; other values leave sWaehrung
                    // unset.
                    switch (enumWaehrung)
                    {
                        case EnumWaehrung.Euro:
                            Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "EUR";
                            break;
                        case EnumWaehrung.Dollar:
                            Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "USD";
                            break;
                        case EnumWaehrung.BritischePfund:
                            Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "GBP";
                            break;
                        case EnumWaehrung.SchweizerFranken:
                            Update_Temp.Kategorie.RatenPlan.Rate.sWaehrung = "CHF";
                            break;
                    }
                    
                    // In Tagespreise mode the row's PERSONENANZAHL is ignored and iStd is used as
                    // the only occupancy.
                    if (Expedia_Temp.enumPreisart == global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Expedia.EnumPreisartExpedia.Tagespreise)
                    {
                        Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProTag = new List<AvailRateUpdateRQ.PreisProTag>();

                        Get_Preis(ref Update_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, Kategorie_Temp.iStd, Kategorie_Temp.iStd, sHotelId, true, Expedia_Temp,
                            Preisliste_Verpflegung, VerpflegungId);

                        // Days without a price for this rate plan add nothing, so no empty rate is
                        // sent.
                        if (Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProTag.Count > 0)
                        {
                            PreiseVerfuegbarkeiten_Temp.List_Update.Add(Update_Temp);
                        }
                    }
                    else
                    {
                        // A specific PERSONENANZAHL sends just that occupancy. A value of -1
                        // expands to the category's iMin..iMax; for example, 1..3 gives three
                        // entries when all prices exist.
                        int iBelegungMin = iBelegung;
                        int iBelegungMax = iBelegung;
                        if (iBelegung == -1)
                        {
                            iBelegungMin = Kategorie_Temp.iMin;
                            iBelegungMax = Kategorie_Temp.iMax;
                        }

                        Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProBelegung = new List<AvailRateUpdateRQ.PreisProBelegung>();

                        Get_Preis(ref Update_Temp, Preisliste_Temp, Kategorie_Temp.Id, DateTime_Datum, iBelegungMin, iBelegungMax, sHotelId, false, Expedia_Temp,
                            Preisliste_Verpflegung, VerpflegungId);

                        // Same rule for occupancy prices: only an Update with at least one
                        // PreisProBelegung entry joins the batch.
                        if (Update_Temp.Kategorie.RatenPlan.Rate.List_PreisProBelegung.Count > 0)
                        {
                            PreiseVerfuegbarkeiten_Temp.List_Update.Add(Update_Temp);
                        }
                    }

                    // This flush assigns a new request to the ref parameter, so the public caller
                    // continues filling the new object.
                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count >= 1000)
                    {
                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                            "http://www.expediaconnect.com/EQC/AR/2011/06");
                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                        // Posts before logging the request, as in the final send of the public
                        // Send_PreiseAenderung.
                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                        PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                        PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                        {
                            sBenutzer = Common.sSystemExpediaBenutzername,
                            sPasswort = Common.sSystemExpediaPasswort
                        };
                        PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                        if (sReceive != "")
                        {
                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                            {
                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");

                                // Returned after the support mail; the batch has already been
                                // replaced by a fresh request.
                                return false;
                            }
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from Get_Preis, already logged there, are logged again here and the
                // method returns false. The batch keeps whatever was added before.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Wird bei urspünglich veränderten Schnittstellen-/Zusatzoptionsdaten aufgerufen
        /// Überträgt die geänderten Mindestaufenthalt
        /// </summary>
        /// <param name="DataTable_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId, string sUser)
        {
            int i = 0;
            // Created before the try so the catch can log failures from any row.
            Functions Functions_Temp = new Functions();
            try
            {
                List<int> List_SchnittstelleAenderung_Temp = new List<int>();
                List<int> List_SchnittstelleFehler_Temp = new List<int>();
                List<int> List_SchnittstelleFehlerUpload_Temp = new List<int>();

                ExpediaFunctions ExpediaFunctions_Temp = new ExpediaFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();

                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                Expedia Expedia_Temp = ExpediaFunctions_Temp.Get_Expedia(sHotelId, sUser);
                List<HpVpZuschlagDaten> List_Verpflegung = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                {
                    sBenutzer = Common.sSystemExpediaBenutzername,
                    sPasswort = Common.sSystemExpediaPasswort
                };
                PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                // The gate uses bMindestaufenthalt. No Kontingent, price or currency data is
                // needed for this kind of change.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Expedia_Temp.bAktiv == true && Expedia_Temp.bMindestaufenthalt == true)
                {
                    for (i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Recorded before any skip, like the other change methods, so skipped rows
                        // still count as transferred.
                        List_SchnittstelleAenderung_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                        List_SchnittstelleFehlerUpload_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["EXPEDIA"]) == false)
                        {
                            int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));

                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                            // TAG counts from 1 within JAHR, so TAG 60 is the 60th day of that
                            // year.
                            DateTime dTemp = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);

                            // WERT_NEU is parsed with Get_Integer and raised to at least 1, so 0
                            // and negatives are sent as 1, as in the full send.
                            int iAnzahl = Functions_Temp.Get_Integer(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "STRING").ToString());

                            if (iAnzahl < 1)
                            {
                                iAnzahl = 1;
                            }

                            // Only days beyond today plus 500 days are skipped; past days are
                            // still sent.
                            if (dTemp.Date > DateTime.Now.AddDays(500).Date) continue;

                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sMinimumstayMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "EXPEDIA",
                                    "KATEGORIE_ID", Expedia_Temp.Id.ToString());

                                if (sMinimumstayMapping != Kategorie_Temp.sMapping)
                                {
                                    // One restriction Update per rate plan: the base plan and each
                                    // HpVpZuschlag plan each get the same minimum stay.
                                    Send_MindestaufenthaltAenderung(ref PreiseVerfuegbarkeiten_Temp, sHotelId, Kategorie_Temp, Guid.Empty, "", dTemp, iAnzahl, 
                                        sMinimumstayMapping, Expedia_Temp);

                                    for (int y = 0; y < List_Verpflegung.Count; y++)
                                    {
                                        Send_MindestaufenthaltAenderung(ref PreiseVerfuegbarkeiten_Temp, sHotelId, Kategorie_Temp, 
                                            List_Verpflegung[y].Id, List_Verpflegung[y].sMapping, dTemp, iAnzahl, sMinimumstayMapping, Expedia_Temp);
                                    }

                                    // The same flush rule as in the other change methods: checked
                                    // per row, at 1000 or more updates.
                                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count >= 1000)
                                    {
                                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                                        "http://www.expediaconnect.com/EQC/AR/2011/06");
                                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                                        PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                                        PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                                        {
                                            sBenutzer = Common.sSystemExpediaBenutzername,
                                            sPasswort = Common.sSystemExpediaPasswort
                                        };
                                        PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                                        if (sReceive != "")
                                        {
                                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                                            {
                                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count > 0)
                    {
                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                        "http://www.expediaconnect.com/EQC/AR/2011/06");
                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                        if (sReceive != "")
                        {
                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                            {
                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                            }
                        }
                    }
                }

                // Failed batches withhold every row number read up to that point; the rest are
                // marked below.
                if (List_SchnittstelleFehler_Temp.Count > 0)
                {
                    for (int iFehler = 0; iFehler < List_SchnittstelleFehler_Temp.Count; iFehler++)
                    {
                        List_SchnittstelleAenderung_Temp.Remove(List_SchnittstelleFehler_Temp[iFehler]);
                    }
                }

                if (List_SchnittstelleAenderung_Temp.Count == 0 && List_SchnittstelleFehler_Temp.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", 0);
                }
                else
                {
                    for (int iAenderung = 0; iAenderung < List_SchnittstelleAenderung_Temp.Count; iAenderung++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", List_SchnittstelleAenderung_Temp[iAenderung]);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends an Update carrying only sMindestaufenthalt for one rate plan and day. No
        /// sMaxaufenthalt is set here, unlike in Get_Mindestaufenthalt.
        /// </summary>
        private void Send_MindestaufenthaltAenderung(ref AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp, string sHotelId, Admin.Konfiguration.Kategorie Kategorie_Temp, Guid VerpflegungId, string sVerpflegungMapping,
            DateTime DateTime_Datum, int iMindestaufenthalt, string sMapping, Expedia Expedia_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string sMappingRatenplan = Functions_Temp.Get_MappingSystem(sHotelId, VerpflegungId,
                                            Kategorie_Temp.sMapping + sVerpflegungMapping, "EXPEDIA", 
                                            "RATE_KATEGORIE_ID='" + Kategorie_Temp.Id.ToString() + "' and HPVPZUSCHLAG_ID", Expedia_Temp.Id.ToString());

                if (sMappingRatenplan != (Kategorie_Temp.sMapping + sVerpflegungMapping))
                {
                    AvailRateUpdateRQ.Update Update_Temp = new AvailRateUpdateRQ.Update()
                    {
                        Kategorie = new AvailRateUpdateRQ.Kategorie()
                        {
                            sId = sMapping,
                            RatenPlan = new AvailRateUpdateRQ.RatenPlan()
                            {
                                sId = sMappingRatenplan,
                                Restriktionen = new AvailRateUpdateRQ.Restriktionen() { sMindestaufenthalt = iMindestaufenthalt.ToString() }
                            }
                        },
                        Zeitraum = new AvailRateUpdateRQ.Zeitraum()
                        {
                            sStart = DateTime_Datum.ToString("yyyy-MM-dd"),
                            sEnde = DateTime_Datum.ToString("yyyy-MM-dd")
                        }
                    };

                    PreiseVerfuegbarkeiten_Temp.List_Update.Add(Update_Temp);
                }
            }
            catch (Exception ex)
            {
                // Not rethrown, so a failed rate plan loses only its own Update.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Wird bei urspünglich veränderten Schnittstellen-/Zusatzoptionsdaten aufgerufen
        /// Überträgt die geänderten Anreise-/Abreisetage
        /// </summary>
        /// <param name="DataTable_Temp"></param>
        /// <param name="sHotelId"></param>
        /// <param name="sUser"></param>
        /// <param name="bAnreise"></param>
        public void Send_AnAbreisetageAenderung(DataTable DataTable_Temp, string sHotelId, string sUser, bool bAnreise)
        {
            int i = 0;
            // Created before the try so the catch can log failures from any row.
            Functions Functions_Temp = new Functions();
            try
            {
                List<int> List_SchnittstelleAenderung_Temp = new List<int>();
                List<int> List_SchnittstelleFehler_Temp = new List<int>();
                List<int> List_SchnittstelleFehlerUpload_Temp = new List<int>();

                ExpediaFunctions ExpediaFunctions_Temp = new ExpediaFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();

                List<Admin.Konfiguration.Kategorie> List_Kategorie = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false, "");
                Expedia Expedia_Temp = ExpediaFunctions_Temp.Get_Expedia(sHotelId, sUser);
                List<HpVpZuschlagDaten> List_Verpflegung = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                {
                    sBenutzer = Common.sSystemExpediaBenutzername,
                    sPasswort = Common.sSystemExpediaPasswort
                };
                PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                // bAnreise picks the gating switch: bAnreise for arrival changes, bAbreise for
                // departure changes. The same table layout serves both.
                if (Functions_Temp.Check_HotelId(sHotelId) == true && Expedia_Temp.bAktiv == true && (bAnreise == true ? Expedia_Temp.bAnreise : Expedia_Temp.bAbreise) == true)
                {
                    for (i = 0; i < DataTable_Temp.Rows.Count; i++)
                    {
                        // Recorded before any skip, so rows beyond the date window or with
                        // unmapped categories still count as transferred.
                        List_SchnittstelleAenderung_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));
                        List_SchnittstelleFehlerUpload_Temp.Add(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["NUMMER"], "INT")));

                        if (Convert.ToBoolean(DataTable_Temp.Rows[i]["EXPEDIA"]) == false)
                        {
                            int iJahr = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["JAHR"], "INT"));

                            int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["TAG"], "INT"));
                            DateTime dTemp = new DateTime(iJahr, 1, 1).AddDays(iTag - 1);

                            // WERT_NEU is read through Check_NullValues with "BOOL" and converted
                            // by Get_Boolean. The result is sent as lowercase text.
                            bool bWert = Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["WERT_NEU"], "BOOL").ToString());

                            // Past days are still sent; only days beyond today plus 500 days are
                            // skipped.
                            if (dTemp.Date > DateTime.Now.AddDays(500).Date) continue;

                            Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorie.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[i]["KATEGORIE_ID"], "GUID"));
                            if (Kategorie_Temp != null)
                            {
                                string sArrivalDeparturedaysMapping = Functions_Temp.Get_MappingSystem(sHotelId, Kategorie_Temp.Id, Kategorie_Temp.sMapping, "EXPEDIA",
                                    "KATEGORIE_ID", Expedia_Temp.Id.ToString());

                                if (sArrivalDeparturedaysMapping != Kategorie_Temp.sMapping)
                                {
                                    // The base plan and every HpVpZuschlag plan receive the same
                                    // flag for the day.
                                    Send_AnAbreisetageAenderung(ref PreiseVerfuegbarkeiten_Temp, bAnreise, sHotelId, Kategorie_Temp, Guid.Empty, "", dTemp, bWert, 
                                        sArrivalDeparturedaysMapping, Expedia_Temp);

                                    for (int y = 0; y < List_Verpflegung.Count; y++)
                                    {
                                        Send_AnAbreisetageAenderung(ref PreiseVerfuegbarkeiten_Temp, bAnreise, sHotelId, Kategorie_Temp, 
                                            List_Verpflegung[y].Id, List_Verpflegung[y].sMapping, dTemp, bWert, sArrivalDeparturedaysMapping, Expedia_Temp);
                                    }

                                    // The same flush rule as in the other change methods, with the
                                    // same failure handling.
                                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count >= 1000)
                                    {
                                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                                        "http://www.expediaconnect.com/EQC/AR/2011/06");
                                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                                        PreiseVerfuegbarkeiten_Temp = new AvailRateUpdateRQ.PreiseVerfuegbarkeiten();
                                        PreiseVerfuegbarkeiten_Temp.Authentifizierung = new AvailRateUpdateRQ.Authentifizierung()
                                        {
                                            sBenutzer = Common.sSystemExpediaBenutzername,
                                            sPasswort = Common.sSystemExpediaPasswort
                                        };
                                        PreiseVerfuegbarkeiten_Temp.Hotel = new AvailRateUpdateRQ.Hotel() { sId = Expedia_Temp.sHotelIdExpedia };

                                        if (sReceive != "")
                                        {
                                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                                            {
                                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (PreiseVerfuegbarkeiten_Temp.List_Update.Count > 0)
                    {
                        XmlSerializerNamespaces Namespaces_Temp = new XmlSerializerNamespaces();
                        Namespaces_Temp.Add(string.Empty, "http://www.expediaconnect.com/EQC/AR/2011/06");

                        System.Xml.Serialization.XmlSerializer xmlSerializer_Temp = new XmlSerializer(typeof(AvailRateUpdateRQ.PreiseVerfuegbarkeiten),
                        "http://www.expediaconnect.com/EQC/AR/2011/06");
                        string sXmlExpedia = Functions_Temp.Get_ResponseXml(xmlSerializer_Temp, PreiseVerfuegbarkeiten_Temp, Namespaces_Temp, "UTF-8");

                        Functions_Temp.Write_ProtokollWebservice(sUser, Get_XmlOhnePasswort(sXmlExpedia), "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Request", sHotelId, "Expedia");
                        string sReceive = Functions_Temp.Send_Request("https://services.expediapartnercentral.com/eqc/ar", sXmlExpedia.Substring(39), "", "", "text/xml");
                        Functions_Temp.Write_ProtokollWebservice(sUser, sReceive, "AvailRateUpdateRQ", "https://services.expediapartnercentral.com/eqc/ar Response", sHotelId, "Expedia");

                        if (sReceive != "")
                        {
                            if (sReceive.ToUpper().Contains("SUCCESS") == false && sReceive.ToUpper().Contains("ERROR") == true)
                            {
                                List_SchnittstelleFehler_Temp.AddRange(List_SchnittstelleFehlerUpload_Temp);

                                Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, Get_XmlOhnePasswort(sXmlExpedia), sReceive, "Expedia", "");
                            }
                        }
                    }
                }

                if (List_SchnittstelleFehler_Temp.Count > 0)
                {
                    for (int iFehler = 0; iFehler < List_SchnittstelleFehler_Temp.Count; iFehler++)
                    {
                        List_SchnittstelleAenderung_Temp.Remove(List_SchnittstelleFehler_Temp[iFehler]);
                    }
                }

                if (List_SchnittstelleAenderung_Temp.Count == 0 && List_SchnittstelleFehler_Temp.Count == 0)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", 0);
                }
                else
                {
                    for (int iAenderung = 0; iAenderung < List_SchnittstelleAenderung_Temp.Count; iAenderung++)
                    {
                        Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "EXPEDIA", List_SchnittstelleAenderung_Temp[iAenderung]);
                    }
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Appends an Update whose Restriktionen carries only the arrival flag or only the
        /// departure flag, depending on bAnreise, for one rate plan and day.
        /// </summary>
        private void Send_AnAbreisetageAenderung(ref AvailRateUpdateRQ.PreiseVerfuegbarkeiten PreiseVerfuegbarkeiten_Temp, bool bAnreise, string sHotelId, Admin.Konfiguration.Kategorie Kategorie_Temp, Guid VerpflegungId, string sVerpflegungMapping, DateTime DateTime_Datum, bool bAktiv, string sMapping, 
            Expedia Expedia_Temp)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string sMappingRatenplan = Functions_Temp.Get_MappingSystem(sHotelId, VerpflegungId,
                                            Kategorie_Temp.sMapping + sVerpflegungMapping, "EXPEDIA", "RATE_KATEGORIE_ID='" + Kategorie_Temp.Id.ToString() + "' and HPVPZUSCHLAG_ID",
                                            Expedia_Temp.Id.ToString());

                if (sMappingRatenplan != (Kategorie_Temp.sMapping + sVerpflegungMapping))
                {
                    // Restriktionen is created empty here, so exactly one of sAnreise or sAbreise
                    // is filled below.
                    AvailRateUpdateRQ.Update Update_Temp = new AvailRateUpdateRQ.Update()
                    {
                        Kategorie = new AvailRateUpdateRQ.Kategorie()
                        {
                            sId = sMapping,
                            RatenPlan = new AvailRateUpdateRQ.RatenPlan()
                            {
                                sId = sMappingRatenplan,
                                Restriktionen = new AvailRateUpdateRQ.Restriktionen()
                            }
                        },
                        Zeitraum = new AvailRateUpdateRQ.Zeitraum()
                        {
                            sStart = DateTime_Datum.ToString("yyyy-MM-dd"),
                            sEnde = DateTime_Datum.ToString("yyyy-MM-dd")
                        }
                    };

                    if (bAnreise == true)
                    {
                        // Lowercased so the value reads "true" or "false".
                        Update_Temp.Kategorie.RatenPlan.Restriktionen.sAnreise = bAktiv.ToString().ToLower();
                    }
                    else
                    {
                        Update_Temp.Kategorie.RatenPlan.Restriktionen.sAbreise = bAktiv.ToString().ToLower();
                    }

                    PreiseVerfuegbarkeiten_Temp.List_Update.Add(Update_Temp);
                }
            }
            catch (Exception ex)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), 
                    MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }

        /// <summary>
        /// Entfernt das Zugangspasswort aus dem Xml für Protokoll und Fehler-Email
        /// </summary>
        /// <param name="sXml"></param>
        /// <returns></returns>
        private string Get_XmlOhnePasswort(string sXml)
        {
            // Returns the input unchanged when it is null or empty, or when no password is
            // configured. String.Replace throws on an empty search string, so this check must come
            // first.
            if (string.IsNullOrEmpty(sXml) || string.IsNullOrEmpty(Common.sSystemExpediaPasswort))
            {
                return sXml;
            }

            // Replaces every occurrence of the configured password with six asterisks, so any
            // other text in the XML equal to the password is masked as well. The result goes only
            // to the request log and to support mails; the posted XML is unchanged.
            return sXml.Replace(Common.sSystemExpediaPasswort, "******");
        }
    }
}
