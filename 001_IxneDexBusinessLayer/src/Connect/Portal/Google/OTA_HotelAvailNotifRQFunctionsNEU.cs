/*
 * Pushes availability restrictions for one hotel to Google as OTA_HotelAvailNotifRQ XML: minimum
 * and maximum stay, open or closed arrival and departure days, and booking offsets.
 * Send_DatenKomplett walks years, categories and meal plans, and every allowed mix of HotDeal,
 * Fruehbucher, Bonus and Kurzzeit offers, calling Send_Rate once per rate. Send_Rate resolves the
 * rate's mapping code, checks the offers with Check_RateAvailable and Check_RateAvailableDate,
 * merges runs of equal days into messages, and posts them. The three Send_*Aenderung methods post
 * single changed days from a change table. They flag those rows with
 * Update_AenderungenSchnittstelle only when the post did not fail.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

using IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.Database;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;

namespace IxneDex.BusinessLayer.Connect.Portal.Google
{
    using Google = global::IxneDex.BusinessLayer.Admin.Schnittstellen.EmpfangendeSysteme.Portal.Google;

    /// <summary>
    /// Stateless sender: no fields, so every method builds its own helper objects, and calls on one
    /// instance share nothing but their arguments.
    /// </summary>
    public class OTA_HotelAvailNotifRQFunctionsNEU
    {
        /// <summary>
        /// Nothing is set up at construction, so an instance can be created per call without cost.
        /// </summary>
        public OTA_HotelAvailNotifRQFunctionsNEU() { }

        /// <summary>
        /// Full push for one hotel. It loads all lookup data once, fills the Google object's
        /// mapping lists, then calls Send_Rate for each year, category, meal plan and offer mix.
        /// Each Send_Rate call posts its own request. A failure in one call is logged there and
        /// does not stop the loops here. An exception raised in this method itself ends the whole
        /// run, and it is logged and mailed in the catch at the bottom.
        /// </summary>
        public void Send_DatenKomplett(string sHotelId, string sUser)
        {
            // Functions is created outside the try so the catch block can still use it to write
            // the error log and mail.
            Functions Functions_Temp = new Functions();
            SqlFunctions SqlFunctions_Temp = new SqlFunctions();

            try
            {
                MappingFunctions MappingFunctions_Temp;
                List<Mapping> List_Mapping;
                DataTable DataTable_Mappings;
                DataTable DataTable_Kurzzeit;
                DataTable DataTable_Fruehbucher;
                DataTable DataTable_Bonus;
                DataTable DataTable_HotDeal;

                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltFunctions();
                AnreisetageFunctions AnreisetageFunctions_Temp = new AnreisetageFunctions();
                AbreisetageFunctions AbreisetageFunctions_Temp = new AbreisetageFunctions();
                HotDealFunctions HotDealFunctions_Temp = new HotDealFunctions();
                Fruehbucher_LastMinuteFunctions Fruehbucher_LastMinuteFunctions_Temp = new Fruehbucher_LastMinuteFunctions();
                BonusFunctions BonusFunctions_Temp = new BonusFunctions();
                KurzzeitFunctions KurzzeitFunctions_Temp = new KurzzeitFunctions();
                MindestaufenthaltDatenFunctions MindestaufenthaltDatenFunctions_Temp = new MindestaufenthaltDatenFunctions();
                HpVpZuschlagDatenFunctions HpVpZuschlagDatenFunctions_Temp = new HpVpZuschlagDatenFunctions();

                // The Google settings are read before the hotel id is checked. sUser is passed
                // through to Get_Google and to the mapping calls below. The three change methods
                // pass "Connect" instead.
                Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, sUser);
                // Three gates, all of which must pass before anything is loaded or sent: the hotel
                // id must pass Check_HotelId, the Google link must be active, and its Id must not
                // render as an empty string. If any gate fails, the method ends without sending
                // anything.
                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    if (Google_Temp.bAktiv)
                    {
                        if (Google_Temp.Id.ToString() != "")
                        {
                            // Single quotes in the stored hotel id are doubled so that the value
                            // can sit inside the quoted literals of the five queries below. A null
                            // id stays null and is concatenated as an empty value.
                            string strHotelId = Google_Temp.sHotelId == null ? null : Google_Temp.sHotelId.Replace("'", "''");
                            // The whole mapping table for the hotel is loaded once here and handed
                            // to every Send_Rate call. Check_RateAvailable then filters it in
                            // memory with DataTable.Select instead of running a query per rate.
                            DataTable_Mappings = SqlFunctions_Temp.Get_DataFromDatabase("select * from GOOGLE_MAPPINGS where HOTEL_ID='" + strHotelId + "'");
                            // The four day tables (Kurzzeit, Fruehbucher, Bonus, HotDeal) keep
                            // only rows whose JAHR is the current year or later.
                            // Check_RateAvailableDate reads per-day flags from them by offer id
                            // and year, so a year missing here leaves those days unavailable.
                            DataTable_Kurzzeit = SqlFunctions_Temp.Get_DataFromDatabase("select * from KURZZEIT_AKTIV where HOTEL_ID='" + strHotelId + "' and JAHR >= '" + DateTime.Now.Year + "'");
                            DataTable_Fruehbucher = SqlFunctions_Temp.Get_DataFromDatabase("select * from FRUEHBUCHER_LASTMINUTE_AKTIV where HOTEL_ID='" + strHotelId + "' and JAHR >= '" + DateTime.Now.Year + "'");
                            DataTable_Bonus = SqlFunctions_Temp.Get_DataFromDatabase("select * from BONUS_AKTIV where HOTEL_ID='" + strHotelId + "' and JAHR >= '" + DateTime.Now.Year + "'");
                            DataTable_HotDeal = SqlFunctions_Temp.Get_DataFromDatabase("select * from HOTDEAL_AKTIV where HOTEL_ID='" + strHotelId + "' and JAHR >= '" + DateTime.Now.Year + "'");

                            // These are object lists, as opposed to the raw tables above. The
                            // loops use their bAktiv, enumPreisart and the bHotDeal, bFruehbucher
                            // and bTagespreis flags to decide which offer mixes are sent.
                            // MindestaufenthaltDaten supplies the minimum-stay validity mode, and
                            // the HpVpZuschlag list supplies the meal plan ids.
                            List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                            List<Kurzzeit> List_Kurzzeit = KurzzeitFunctions_Temp.Get_KurzzeitListe(Google_Temp.sHotelId);
                            List<Bonus> List_Bonus = BonusFunctions_Temp.Get_BonusListe(Google_Temp.sHotelId);
                            List<Fruehbucher_LastMinute> List_Fruehbucher = Fruehbucher_LastMinuteFunctions_Temp.Get_FruehbucherLastminuteListe(Google_Temp.sHotelId);
                            HotDealListe HotDeal_Temp = HotDealFunctions_Temp.Get_HotDealListe(Google_Temp.sHotelId);
                            MindestaufenthaltDaten MindestaufenthaltDaten_Temp = MindestaufenthaltDatenFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect");
                            List<HpVpZuschlagDaten> List_VerpflegungsArten = HpVpZuschlagDatenFunctions_Temp.Get_HpVpZuschlaege(sHotelId);

                            // Only bonuses without a booking code take part. A bonus whose
                            // sBuchungscode holds any non-blank text is dropped from every mix
                            // below.
                            List_Bonus = List_Bonus.Where(o => string.IsNullOrWhiteSpace(o.sBuchungscode)).ToList();

                            MappingFunctions_Temp = new MappingFunctions();
                            // Mapping entries are read for the hotel, the interface key
                            // GOOGLEHOTELS and this Google link's Id. They are handed to the two
                            // Functions calls below rather than used directly.
                            List_Mapping = MappingFunctions_Temp.Get_MappingListe(Google_Temp.sHotelId, "GOOGLEHOTELS", Google_Temp.Id.ToString());

                            // Both mapping lists on the Google object start empty before the two
                            // mapping calls. L_MHS is what Get_MappingRate searches for rate
                            // codes, and L_K is what Send_MindestaufenthaltAenderung searches by
                            // category.
                            Google_Temp.L_MHS = new List<Mapping>();
                            Google_Temp.L_K = new List<Mapping>();

                            // Each call takes the Google object and returns it, so the result is
                            // assigned back. The second call runs after the first with the
                            // category step done, and its last argument is false.
                            Google_Temp = Functions_Temp.Get_MappingKategorie(Google_Temp, List_Mapping, MappingFunctions_Temp, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS");
                            Google_Temp = Functions_Temp.Get_MappingRatenGoogle(Google_Temp, List_Mapping, MappingFunctions_Temp, Google_Temp.sHotelId, sUser, "GOOGLEHOTELS", false);

                            // Read once per run rather than per rate. The result is always between
                            // 0 and 10 days and becomes the floor for the MinAdvancedBookingOffset
                            // in every message Send_Rate builds.
                            int iVorausbuchungsfrist = Get_Vorausbuchungsfrist(sHotelId);
                            // Covers the current year and the next two. For example, a run in year
                            // Y sends Y, Y+1 and Y+2, each up to 31 December.
                            for (int iJahr = DateTime.Now.Year; iJahr <= DateTime.Now.AddYears(2).Year; iJahr++)
                            {
                                // In the current year the range starts now, so past days are not
                                // sent. Later years start on 1 January. Send_Rate uses only the
                                // date part of this start.
                                DateTime DateTime_Start = DateTime.Now;
                                if (iJahr != DateTime.Now.Year)
                                {
                                    DateTime_Start = new DateTime(iJahr, 1, 1);
                                }

                                // Minimum stays, Anreisetage and Abreisetage are loaded per year.
                                // If any of their category lists is null, the whole year is
                                // skipped for every category and nothing is sent for it.
                                Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect", iJahr);
                                Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(iJahr, sHotelId, "Connect");
                                Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(iJahr, sHotelId, "Connect");
                                if ((Mindestaufenthalt_Temp.L_MK != null) && (Anreisetage_Temp.L_AnK != null) && (Abreisetage_Temp.L_AbK != null))
                                {
                                    // Categories come from Get_Kategorieliste. Each category id
                                    // becomes the InvTypeCode of every message sent for it.
                                    for (int iKategorie = 0; iKategorie < List_Kategorien.Count; iKategorie++)
                                    {
                                        Guid KategorieId = List_Kategorien[iKategorie].Id;
                                        // Any of these three may be null when the year has no
                                        // entry for the category. Send_Rate then skips the
                                        // minimum-stay, arrival or departure lookup, and the
                                        // related values keep their defaults (1 night, not
                                        // blocked).
                                        MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp = Mindestaufenthalt_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId);
                                        AnreisetageKategorie AnreisetageKategorie_Temp = Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId);
                                        AbreisetageKategorie AbreisetageKategorie_Temp = Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId);

                                        // If the meal plan list is null, nothing is sent for the
                                        // category. Otherwise every rate below is sent once per
                                        // meal plan id, because that id is part of both the
                                        // mapping lookup and the mapping table filter.
                                        if (List_VerpflegungsArten != null)
                                        {
                                            for (int iVerpflegung = 0; iVerpflegung < List_VerpflegungsArten.Count; iVerpflegung++)
                                            {
                                                // Base rate: no offer objects and all four offer
                                                // flags false. Send_Rate then treats the rate as
                                                // available, and on each day it may pick an active
                                                // Kurzzeit entry with bTagespreis that covers the
                                                // date.
                                                Send_Rate(sHotelId, Google_Temp,
                                                          MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                          List_Kategorien[iKategorie],
                                                          DateTime_Start,
                                                          new DateTime(iJahr, 12, 31),
                                                          iJahr,
                                                          List_VerpflegungsArten[iVerpflegung].Id,
                                                          null,
                                                          MindestaufenthaltKategorie_Temp,
                                                          AnreisetageKategorie_Temp,
                                                          AbreisetageKategorie_Temp,
                                                          iVorausbuchungsfrist,
                                                          null,
                                                          null,
                                                          null,
                                                          false, false, false, false,
                                                          List_Kurzzeit,
                                                          DataTable_Mappings,
                                                          DataTable_HotDeal,
                                                          DataTable_Fruehbucher,
                                                          DataTable_Bonus,
                                                          DataTable_Kurzzeit);

                                                // HotDeal branch. Every mix that contains a HotDeal
                                                // is built inside this block, with the HotDeal as
                                                // the outermost loop.
                                                if (HotDeal_Temp != null)
                                                {
                                                    if (HotDeal_Temp.List_HotDeal != null)
                                                    {
                                                        for (int iHotDeal = 0; iHotDeal < HotDeal_Temp.List_HotDeal.Count; iHotDeal++)
                                                        {
                                                            // Only active hot deals priced as a fixed amount
                                                            // (Betrag) get their own rates. Other price types
                                                            // are skipped here together with all the mixes
                                                            // nested under them.
                                                            if (HotDeal_Temp.List_HotDeal[iHotDeal].bAktiv && (int)HotDeal_Temp.List_HotDeal[iHotDeal].enumPreisart == (int)HotDeal.EnumPreisart.Betrag)
                                                            {
                                                                // HotDeal on its own. Only the HotDeal flag is true,
                                                                // so Get_MappingRate looks for a mapping with this
                                                                // HotDeal id, the meal plan, and empty Fruehbucher,
                                                                // Bonus and Kurzzeit ids.
                                                                Send_Rate(sHotelId, Google_Temp,
                                                                          MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                          List_Kategorien[iKategorie],
                                                                          DateTime_Start,
                                                                          new DateTime(iJahr, 12, 31),
                                                                          iJahr,
                                                                          List_VerpflegungsArten[iVerpflegung].Id,
                                                                          null,
                                                                          MindestaufenthaltKategorie_Temp,
                                                                          AnreisetageKategorie_Temp,
                                                                          AbreisetageKategorie_Temp,
                                                                          iVorausbuchungsfrist,
                                                                          HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                          null,
                                                                          null,
                                                                          true, false, false, false,
                                                                          List_Kurzzeit,
                                                                          DataTable_Mappings,
                                                                          DataTable_HotDeal,
                                                                          DataTable_Fruehbucher,
                                                                          DataTable_Bonus,
                                                                          DataTable_Kurzzeit);

                                                                if (List_Fruehbucher != null)
                                                                {
                                                                    for (int iFruehbucher = 0; iFruehbucher < List_Fruehbucher.Count; iFruehbucher++)
                                                                    {
                                                                        // A Fruehbucher joins a HotDeal only if it is
                                                                        // active, priced as Betrag, and its own bHotDeal
                                                                        // flag is set.
                                                                        if (List_Fruehbucher[iFruehbucher].bAktiv && (int)List_Fruehbucher[iFruehbucher].enumPreisart == (int)Fruehbucher_LastMinute.EnumPreisart.Betrag && List_Fruehbucher[iFruehbucher].bHotDeal)
                                                                        {
                                                                            // HotDeal plus Fruehbucher. With bFruehbucher true,
                                                                            // Send_Rate also applies the Fruehbucher's minimum
                                                                            // stay, and it selects Kurzzeit entries by
                                                                            // bFruehbucher instead of bHotDeal.
                                                                            Send_Rate(sHotelId, Google_Temp,
                                                                                      MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                      List_Kategorien[iKategorie],
                                                                                      DateTime_Start,
                                                                                      new DateTime(iJahr, 12, 31),
                                                                                      iJahr,
                                                                                      List_VerpflegungsArten[iVerpflegung].Id,
                                                                                      null,
                                                                                      MindestaufenthaltKategorie_Temp,
                                                                                      AnreisetageKategorie_Temp,
                                                                                      AbreisetageKategorie_Temp,
                                                                                      iVorausbuchungsfrist,
                                                                                      HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                                      List_Fruehbucher[iFruehbucher],
                                                                                      null,
                                                                                      true, true, false, false,
                                                                                      List_Kurzzeit,
                                                                                      DataTable_Mappings,
                                                                                      DataTable_HotDeal,
                                                                                      DataTable_Fruehbucher,
                                                                                      DataTable_Bonus,
                                                                                      DataTable_Kurzzeit);

                                                                            if (List_Bonus != null)
                                                                            {
                                                                                for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                                                {
                                                                                    if (List_Bonus[iBonus].bAktiv)
                                                                                    {
                                                                                        // A Bonus takes part when it is active and priced
                                                                                        // either per day (BetragProTag) or as a fixed amount
                                                                                        // (Betrag). Inside a Fruehbucher mix it also needs
                                                                                        // its bFruehbucher flag.
                                                                                        if ((List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag) || ((int)List_Bonus[iBonus].enumPreisart == (int)Bonus.EnumPreisart.Betrag))
                                                                                        {
                                                                                            if (List_Bonus[iBonus].bFruehbucher)
                                                                                            {
                                                                                                // HotDeal, Fruehbucher and Bonus together. The Bonus
                                                                                                // adds its minimum stay and sets the maximum stay in
                                                                                                // Send_Rate.
                                                                                                Send_Rate(sHotelId, Google_Temp,
                                                                                                          MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                                          List_Kategorien[iKategorie],
                                                                                                          DateTime_Start,
                                                                                                          new DateTime(iJahr, 12, 31),
                                                                                                          iJahr,
                                                                                                          List_VerpflegungsArten[iVerpflegung].Id,
                                                                                                          null,
                                                                                                          MindestaufenthaltKategorie_Temp,
                                                                                                          AnreisetageKategorie_Temp,
                                                                                                          AbreisetageKategorie_Temp,
                                                                                                          iVorausbuchungsfrist,
                                                                                                          HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                                                          List_Fruehbucher[iFruehbucher],
                                                                                                          List_Bonus[iBonus],
                                                                                                          true, true, true, false,
                                                                                                          List_Kurzzeit,
                                                                                                          DataTable_Mappings,
                                                                                                          DataTable_HotDeal,
                                                                                                          DataTable_Fruehbucher,
                                                                                                          DataTable_Bonus,
                                                                                                          DataTable_Kurzzeit);

                                                                                                if (List_Kurzzeit != null)
                                                                                                {
                                                                                                    for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                                                    {
                                                                                                        // Inside a Fruehbucher mix a Kurzzeit entry is taken
                                                                                                        // only if it is active and marked bFruehbucher, even
                                                                                                        // though a HotDeal is present.
                                                                                                        if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                                                        {
                                                                                                            // All four offers. The Kurzzeit entry is passed in
                                                                                                            // with bKurzzeit true, so Send_Rate keeps it fixed
                                                                                                            // for every day instead of searching for one per
                                                                                                            // date.
                                                                                                            Send_Rate(sHotelId, Google_Temp,
                                                                                                                      MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                                                      List_Kategorien[iKategorie],
                                                                                                                      DateTime_Start,
                                                                                                                      new DateTime(iJahr, 12, 31),
                                                                                                                      iJahr,
                                                                                                                      List_VerpflegungsArten[iVerpflegung].Id,
                                                                                                                      List_Kurzzeit[iKurzzeit],
                                                                                                                      MindestaufenthaltKategorie_Temp,
                                                                                                                      AnreisetageKategorie_Temp,
                                                                                                                      AbreisetageKategorie_Temp,
                                                                                                                      iVorausbuchungsfrist,
                                                                                                                      HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                                                                      List_Fruehbucher[iFruehbucher],
                                                                                                                      List_Bonus[iBonus],
                                                                                                                      true, true, true, true,
                                                                                                                      List_Kurzzeit,
                                                                                                                      DataTable_Mappings,
                                                                                                                      DataTable_HotDeal,
                                                                                                                      DataTable_Fruehbucher,
                                                                                                                      DataTable_Bonus,
                                                                                                                      DataTable_Kurzzeit);
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }

                                                                            // HotDeal plus Fruehbucher plus Kurzzeit, without a
                                                                            // Bonus. It runs for every eligible Fruehbucher,
                                                                            // whether or not any Bonus qualified above.
                                                                            if (List_Kurzzeit != null)
                                                                            {
                                                                                for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                                {
                                                                                    if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                                    {
                                                                                        Send_Rate(sHotelId, Google_Temp,
                                                                                                  MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                                  List_Kategorien[iKategorie],
                                                                                                  DateTime_Start,
                                                                                                  new DateTime(iJahr, 12, 31),
                                                                                                  iJahr,
                                                                                                  List_VerpflegungsArten[iVerpflegung].Id,
                                                                                                  List_Kurzzeit[iKurzzeit],
                                                                                                  MindestaufenthaltKategorie_Temp,
                                                                                                  AnreisetageKategorie_Temp,
                                                                                                  AbreisetageKategorie_Temp,
                                                                                                  iVorausbuchungsfrist,
                                                                                                  HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                                                  List_Fruehbucher[iFruehbucher],
                                                                                                  null,
                                                                                                  true, true, false, true,
                                                                                                  List_Kurzzeit,
                                                                                                  DataTable_Mappings,
                                                                                                  DataTable_HotDeal,
                                                                                                  DataTable_Fruehbucher,
                                                                                                  DataTable_Bonus,
                                                                                                  DataTable_Kurzzeit);
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                // HotDeal plus Bonus without a Fruehbucher. Here the
                                                                // Bonus must carry bHotDeal rather than
                                                                // bFruehbucher.
                                                                if (List_Bonus != null)
                                                                {
                                                                    for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                                    {
                                                                        if (List_Bonus[iBonus].bAktiv)
                                                                        {
                                                                            if ((List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag) || ((int)List_Bonus[iBonus].enumPreisart == (int)Bonus.EnumPreisart.Betrag))
                                                                            {
                                                                                if (List_Bonus[iBonus].bHotDeal)
                                                                                {
                                                                                    // The Fruehbucher argument is null and its flag
                                                                                    // false, so Get_MappingRate looks for a mapping with
                                                                                    // an empty Fruehbucher id.
                                                                                    Send_Rate(sHotelId, Google_Temp,
                                                                                              MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                              List_Kategorien[iKategorie],
                                                                                              DateTime_Start,
                                                                                              new DateTime(iJahr, 12, 31),
                                                                                              iJahr,
                                                                                              List_VerpflegungsArten[iVerpflegung].Id,
                                                                                              null,
                                                                                              MindestaufenthaltKategorie_Temp,
                                                                                              AnreisetageKategorie_Temp,
                                                                                              AbreisetageKategorie_Temp,
                                                                                              iVorausbuchungsfrist,
                                                                                              HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                                              null,
                                                                                              List_Bonus[iBonus],
                                                                                              true, false, true, false,
                                                                                              List_Kurzzeit,
                                                                                              DataTable_Mappings,
                                                                                              DataTable_HotDeal,
                                                                                              DataTable_Fruehbucher,
                                                                                              DataTable_Bonus,
                                                                                              DataTable_Kurzzeit);

                                                                                    if (List_Kurzzeit != null)
                                                                                    {
                                                                                        for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                                        {
                                                                                            // Without a Fruehbucher in the mix, the Kurzzeit
                                                                                            // entry is chosen by its bHotDeal flag.
                                                                                            if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bHotDeal)
                                                                                            {
                                                                                                // HotDeal, Bonus and Kurzzeit. The Bonus maximum
                                                                                                // stay is set first in Send_Rate, then raised if the
                                                                                                // Kurzzeit night count is larger.
                                                                                                Send_Rate(sHotelId, Google_Temp,
                                                                                                          MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                                          List_Kategorien[iKategorie],
                                                                                                          DateTime_Start,
                                                                                                          new DateTime(iJahr, 12, 31),
                                                                                                          iJahr,
                                                                                                          List_VerpflegungsArten[iVerpflegung].Id,
                                                                                                          List_Kurzzeit[iKurzzeit],
                                                                                                          MindestaufenthaltKategorie_Temp,
                                                                                                          AnreisetageKategorie_Temp,
                                                                                                          AbreisetageKategorie_Temp,
                                                                                                          iVorausbuchungsfrist,
                                                                                                          HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                                                          null,
                                                                                                          List_Bonus[iBonus],
                                                                                                          true, false, true, true,
                                                                                                          List_Kurzzeit,
                                                                                                          DataTable_Mappings,
                                                                                                          DataTable_HotDeal,
                                                                                                          DataTable_Fruehbucher,
                                                                                                          DataTable_Bonus,
                                                                                                          DataTable_Kurzzeit);
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                if (List_Kurzzeit != null)
                                                                {
                                                                    for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                    {
                                                                        // HotDeal plus Kurzzeit alone, with the Kurzzeit
                                                                        // entry chosen by bHotDeal.
                                                                        if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bHotDeal)
                                                                        {
                                                                            Send_Rate(sHotelId, Google_Temp,
                                                                                      MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                      List_Kategorien[iKategorie],
                                                                                      DateTime_Start,
                                                                                      new DateTime(iJahr, 12, 31),
                                                                                      iJahr,
                                                                                      List_VerpflegungsArten[iVerpflegung].Id,
                                                                                      List_Kurzzeit[iKurzzeit],
                                                                                      MindestaufenthaltKategorie_Temp,
                                                                                      AnreisetageKategorie_Temp,
                                                                                      AbreisetageKategorie_Temp,
                                                                                      iVorausbuchungsfrist,
                                                                                      HotDeal_Temp.List_HotDeal[iHotDeal],
                                                                                      null,
                                                                                      null,
                                                                                      true, false, false, true,
                                                                                      List_Kurzzeit,
                                                                                      DataTable_Mappings,
                                                                                      DataTable_HotDeal,
                                                                                      DataTable_Fruehbucher,
                                                                                      DataTable_Bonus,
                                                                                      DataTable_Kurzzeit);
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                // Fruehbucher branch without a HotDeal. It mirrors
                                                // the HotDeal branch one level down: the Fruehbucher
                                                // alone, then with a Bonus, then with a Kurzzeit
                                                // entry.
                                                if (List_Fruehbucher != null)
                                                {
                                                    for (int iFruehbucher = 0; iFruehbucher < List_Fruehbucher.Count; iFruehbucher++)
                                                    {
                                                        // A Fruehbucher gets standalone rates only if it is
                                                        // active, priced as Betrag, and marked bTagespreis.
                                                        // The bHotDeal flag used above plays no part here.
                                                        if (List_Fruehbucher[iFruehbucher].bAktiv && (int)List_Fruehbucher[iFruehbucher].enumPreisart == (int)Fruehbucher_LastMinute.EnumPreisart.Betrag && List_Fruehbucher[iFruehbucher].bTagespreis)
                                                        {
                                                            // Fruehbucher alone. Its minimum stay can raise the
                                                            // per-day minimum in Send_Rate, and that switches
                                                            // the message type to SetMinLOS for that day.
                                                            Send_Rate(sHotelId, Google_Temp,
                                                                      MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                      List_Kategorien[iKategorie],
                                                                      DateTime_Start,
                                                                      new DateTime(iJahr, 12, 31),
                                                                      iJahr,
                                                                      List_VerpflegungsArten[iVerpflegung].Id,
                                                                      null,
                                                                      MindestaufenthaltKategorie_Temp,
                                                                      AnreisetageKategorie_Temp,
                                                                      AbreisetageKategorie_Temp,
                                                                      iVorausbuchungsfrist,
                                                                      null,
                                                                      List_Fruehbucher[iFruehbucher],
                                                                      null,
                                                                      false, true, false, false,
                                                                      List_Kurzzeit,
                                                                      DataTable_Mappings,
                                                                      DataTable_HotDeal,
                                                                      DataTable_Fruehbucher,
                                                                      DataTable_Bonus,
                                                                      DataTable_Kurzzeit);

                                                            if (List_Bonus != null)
                                                            {
                                                                for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                                {
                                                                    if (List_Bonus[iBonus].bAktiv)
                                                                    {
                                                                        if ((List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag) || ((int)List_Bonus[iBonus].enumPreisart == (int)Bonus.EnumPreisart.Betrag))
                                                                        {
                                                                            // In the HotDeal-free Fruehbucher mix, a Bonus still
                                                                            // needs its bFruehbucher flag.
                                                                            if (List_Bonus[iBonus].bFruehbucher)
                                                                            {
                                                                                // Fruehbucher plus Bonus. Both minimum stays are
                                                                                // compared with the category's daily minimum, and
                                                                                // the largest of the three wins.
                                                                                Send_Rate(sHotelId, Google_Temp,
                                                                                          MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                          List_Kategorien[iKategorie],
                                                                                          DateTime_Start,
                                                                                          new DateTime(iJahr, 12, 31),
                                                                                          iJahr,
                                                                                          List_VerpflegungsArten[iVerpflegung].Id,
                                                                                          null,
                                                                                          MindestaufenthaltKategorie_Temp,
                                                                                          AnreisetageKategorie_Temp,
                                                                                          AbreisetageKategorie_Temp,
                                                                                          iVorausbuchungsfrist,
                                                                                          null,
                                                                                          List_Fruehbucher[iFruehbucher],
                                                                                          List_Bonus[iBonus],
                                                                                          false, true, true, false,
                                                                                          List_Kurzzeit,
                                                                                          DataTable_Mappings,
                                                                                          DataTable_HotDeal,
                                                                                          DataTable_Fruehbucher,
                                                                                          DataTable_Bonus,
                                                                                          DataTable_Kurzzeit);

                                                                                if (List_Kurzzeit != null)
                                                                                {
                                                                                    for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                                    {
                                                                                        if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                                        {
                                                                                            // Fruehbucher, Bonus and a Kurzzeit entry marked
                                                                                            // bFruehbucher.
                                                                                            Send_Rate(sHotelId, Google_Temp,
                                                                                                      MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                                      List_Kategorien[iKategorie],
                                                                                                      DateTime_Start,
                                                                                                      new DateTime(iJahr, 12, 31),
                                                                                                      iJahr,
                                                                                                      List_VerpflegungsArten[iVerpflegung].Id,
                                                                                                      List_Kurzzeit[iKurzzeit],
                                                                                                      MindestaufenthaltKategorie_Temp,
                                                                                                      AnreisetageKategorie_Temp,
                                                                                                      AbreisetageKategorie_Temp,
                                                                                                      iVorausbuchungsfrist,
                                                                                                      null,
                                                                                                      List_Fruehbucher[iFruehbucher],
                                                                                                      List_Bonus[iBonus],
                                                                                                      false, true, true, true,
                                                                                                      List_Kurzzeit,
                                                                                                      DataTable_Mappings,
                                                                                                      DataTable_HotDeal,
                                                                                                      DataTable_Fruehbucher,
                                                                                                      DataTable_Bonus,
                                                                                                      DataTable_Kurzzeit);
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            if (List_Kurzzeit != null)
                                                            {
                                                                for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                {
                                                                    if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bFruehbucher)
                                                                    {
                                                                        // Fruehbucher plus Kurzzeit, without a Bonus.
                                                                        Send_Rate(sHotelId, Google_Temp,
                                                                                  MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                  List_Kategorien[iKategorie],
                                                                                  DateTime_Start,
                                                                                  new DateTime(iJahr, 12, 31),
                                                                                  iJahr,
                                                                                  List_VerpflegungsArten[iVerpflegung].Id,
                                                                                  List_Kurzzeit[iKurzzeit],
                                                                                  MindestaufenthaltKategorie_Temp,
                                                                                  AnreisetageKategorie_Temp,
                                                                                  AbreisetageKategorie_Temp,
                                                                                  iVorausbuchungsfrist,
                                                                                  null,
                                                                                  List_Fruehbucher[iFruehbucher],
                                                                                  null,
                                                                                  false, true, false, true,
                                                                                  List_Kurzzeit,
                                                                                  DataTable_Mappings,
                                                                                  DataTable_HotDeal,
                                                                                  DataTable_Fruehbucher,
                                                                                  DataTable_Bonus,
                                                                                  DataTable_Kurzzeit);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                if (List_Bonus != null)
                                                {
                                                    for (int iBonus = 0; iBonus < List_Bonus.Count; iBonus++)
                                                    {
                                                        if (List_Bonus[iBonus].bAktiv)
                                                        {
                                                            if ((List_Bonus[iBonus].enumPreisart == Bonus.EnumPreisart.BetragProTag) || ((int)List_Bonus[iBonus].enumPreisart == (int)Bonus.EnumPreisart.Betrag))
                                                            {
                                                                // Bonus branch without HotDeal or Fruehbucher. Here
                                                                // a Bonus must be marked bTagespreis.
                                                                if (List_Bonus[iBonus].bTagespreis)
                                                                {
                                                                    // Bonus alone. Its iMaxAufenthalt becomes the
                                                                    // SetMaxLOS value on each day in Send_Rate.
                                                                    Send_Rate(sHotelId, Google_Temp,
                                                                              MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                              List_Kategorien[iKategorie],
                                                                              DateTime_Start,
                                                                              new DateTime(iJahr, 12, 31),
                                                                              iJahr,
                                                                              List_VerpflegungsArten[iVerpflegung].Id,
                                                                              null,
                                                                              MindestaufenthaltKategorie_Temp,
                                                                              AnreisetageKategorie_Temp,
                                                                              AbreisetageKategorie_Temp,
                                                                              iVorausbuchungsfrist,
                                                                              null,
                                                                              null,
                                                                              List_Bonus[iBonus],
                                                                              false, false, true, false,
                                                                              List_Kurzzeit,
                                                                              DataTable_Mappings,
                                                                              DataTable_HotDeal,
                                                                              DataTable_Fruehbucher,
                                                                              DataTable_Bonus,
                                                                              DataTable_Kurzzeit);

                                                                    if (List_Kurzzeit != null)
                                                                    {
                                                                        for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                                        {
                                                                            // With neither HotDeal nor Fruehbucher in the mix,
                                                                            // Kurzzeit entries are chosen by bTagespreis.
                                                                            if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bTagespreis)
                                                                            {
                                                                                // Bonus plus Kurzzeit.
                                                                                Send_Rate(sHotelId, Google_Temp,
                                                                                          MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                                          List_Kategorien[iKategorie],
                                                                                          DateTime_Start,
                                                                                          new DateTime(iJahr, 12, 31),
                                                                                          iJahr,
                                                                                          List_VerpflegungsArten[iVerpflegung].Id,
                                                                                          List_Kurzzeit[iKurzzeit],
                                                                                          MindestaufenthaltKategorie_Temp,
                                                                                          AnreisetageKategorie_Temp,
                                                                                          AbreisetageKategorie_Temp,
                                                                                          iVorausbuchungsfrist,
                                                                                          null,
                                                                                          null,
                                                                                          List_Bonus[iBonus],
                                                                                          false, false, true, true,
                                                                                          List_Kurzzeit,
                                                                                          DataTable_Mappings,
                                                                                          DataTable_HotDeal,
                                                                                          DataTable_Fruehbucher,
                                                                                          DataTable_Bonus,
                                                                                          DataTable_Kurzzeit);
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                if (List_Kurzzeit != null)
                                                {
                                                    for (int iKurzzeit = 0; iKurzzeit < List_Kurzzeit.Count; iKurzzeit++)
                                                    {
                                                        // Kurzzeit alone: active entries marked bTagespreis.
                                                        if (List_Kurzzeit[iKurzzeit].bAktiv && List_Kurzzeit[iKurzzeit].bTagespreis)
                                                        {
                                                            // Only the Kurzzeit flag is true. In Send_Rate the
                                                            // check on bHotDeal, bFruehbucher and bBonus, which
                                                            // excludes bKurzzeit, forces the rate to count as
                                                            // available, and each day is then judged only
                                                            // against this entry.
                                                            Send_Rate(sHotelId, Google_Temp,
                                                                      MindestaufenthaltDaten_Temp.enumGueltigkeit,
                                                                      List_Kategorien[iKategorie],
                                                                      DateTime_Start,
                                                                      new DateTime(iJahr, 12, 31),
                                                                      iJahr,
                                                                      List_VerpflegungsArten[iVerpflegung].Id,
                                                                      List_Kurzzeit[iKurzzeit],
                                                                      MindestaufenthaltKategorie_Temp,
                                                                      AnreisetageKategorie_Temp,
                                                                      AbreisetageKategorie_Temp,
                                                                      iVorausbuchungsfrist,
                                                                      null,
                                                                      null,
                                                                      null,
                                                                      false, false, false, true,
                                                                      List_Kurzzeit,
                                                                      DataTable_Mappings,
                                                                      DataTable_HotDeal,
                                                                      DataTable_Fruehbucher,
                                                                      DataTable_Bonus,
                                                                      DataTable_Kurzzeit);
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
            catch (Exception oException)
            {
                // Any exception thrown by this method's own code (loading, mapping, loop setup) is
                // written to the error protocol and mailed, and the rest of the push is abandoned.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }
        }

        /// <summary>
        /// Sends changed Abreisetage (departure days) from a change table. Each usable row becomes
        /// a one-day Departure restriction on the base rate and on each L_MHS mapping. All rows go
        /// out in one request. The table is passed on to Update_AenderungenSchnittstelle unless the
        /// response lacked SUCCESS or an exception occurred.
        /// </summary>
        public void Send_AbreisetagAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                // bFehler stays false when nothing was sent. The rows are then still handed to
                // Update_AenderungenSchnittstelle, for example when every row is in the past or
                // already flagged.
                bool bFehler = false;
                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, "Connect");
                List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                // Common request envelope shared by all senders here: EchoToken is the local time
                // down to ten-thousandths of a second, TimeStamp is ISO-style with the UTC offset,
                // and the hotel code is the caller's sHotelId. Messages are added to
                // AvailStatusMessage below.
                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    },
                };

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    if (Google_Temp.bAktiv)
                    {
                        if (Google_Temp.Id.ToString() != "")
                        {
                            // Every row is handled independently. One row can add several
                            // messages, one for the base rate and one per mapping.
                            for (int iDaten = 0; iDaten < DataTable_Temp.Rows.Count; iDaten++)
                            {
                                // Rows whose GOOGLEHOTELS column is already true are skipped. A
                                // DBNull there makes Convert.ToBoolean throw, which ends the
                                // method in the catch without sending.
                                if (Convert.ToBoolean(DataTable_Temp.Rows[iDaten]["GOOGLEHOTELS"]) == false)
                                {
                                    // Rows whose KATEGORIE_ID matches no configured category are
                                    // ignored.
                                    Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorien.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["KATEGORIE_ID"], "GUID"));
                                    if (Kategorie_Temp != null)
                                    {
                                        string strStatus = "Open";
                                        int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["TAG"], "INT"));
                                        // The date is rebuilt from year and day of year. For
                                        // example TAG 1 is 1 January and TAG 32 is 1 February,
                                        // because 31 days are added to 1 January.
                                        DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                        // WERT_NEU true closes the day for departures. False, or a
                                        // value Get_Boolean does not read as true, leaves it Open,
                                        // so the same path both blocks and unblocks a day.
                                        if (Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["WERT_NEU"], "BOOL").ToString()))
                                        {
                                            strStatus = "Close";
                                        }

                                        // Dates before today are dropped. A change for today is
                                        // still sent.
                                        if (DateTime_Datum.Date >= DateTime.Now.Date)
                                        {
                                            if (Google_Temp.Id.ToString() != "")
                                            {
                                                // The base rate uses the Google link's own Id as
                                                // RatePlanCode. The same one-day restriction is then
                                                // repeated for every L_MHS mapping whose Id is not
                                                // blank.
                                                Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.Id.ToString(), strStatus, "Departure"));
                                            }
                                            for (int iMapping = 0; iMapping < Google_Temp.L_MHS.Count; iMapping++)
                                            {
                                                if (Google_Temp.L_MHS[iMapping].Id.ToString() != "")
                                                {
                                                    Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.L_MHS[iMapping].Id.ToString(), strStatus, "Departure"));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // A request is posted only when at least one message was collected.
                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    // The envelope is serialised with XmlSerializer for the Restriktionen type,
                    // and Get_ResponseXml returns the result as a string.
                    string strXml= Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp);

                    // The request is logged before it is posted and the response after it. If the
                    // post throws, only the request is logged and the catch takes over.
                    Functions_Temp.Write_ProtokollWebservice("Connect", strXml, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google");
                    string strResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", strXml, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", strResponse, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google");

                    // Success is judged only by the text SUCCESS appearing anywhere in the
                    // response, ignoring case. Anything else counts as a failure and keeps the
                    // rows from being flagged.
                    if (strResponse.ToUpper().Contains("SUCCESS") == false)
                    {
                        bFehler = true;
                        // Responses that contain INTERNAL MESSAGE PROCESSING ERROR are still
                        // failures, but they send no support mail. Every other failure mails the
                        // request and response to support.
                        if (strResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, strXml, strResponse, "Google", "");
                        }
                    }
                }
                // Rows are flagged only when no failure was seen. After a failure they stay
                // unflagged, so they can be picked up again by a later call.
                if (bFehler == false)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception oException)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }
        }

        /// <summary>
        /// Builds one single-day restriction: Start and End are the same date, InvTypeCode is the
        /// category id, and RatePlanCode is the given mapping code. The catch only rethrows, so
        /// errors reach the caller's handler.
        /// </summary>
        private OTA_HotelAvailNotifRQ.AvailStatusMessage Add_RestrictionItem(DateTime DateTime_Datum, Guid KategorieId, string sMapping, string sStatus, string sRestriktion)
        {
            try
            {
                return new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                {
                    RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                    {
                        Status = sStatus,
                        Restriction = sRestriktion
                    },
                    StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                    {
                        Start = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                        End = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                        InvTypeCode = KategorieId.ToString(),
                        RatePlanCode = sMapping
                    }
                };
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Same flow as Send_AbreisetagAenderung, but each day is sent as an Arrival restriction,
        /// so WERT_NEU true closes arrivals on that date.
        /// </summary>
        public void Send_AnreisetagAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                bool bFehler = false;
                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, "Connect");
                List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);

                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    },
                };

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    if (Google_Temp.bAktiv)
                    {
                        if (Google_Temp.Id.ToString() != "")
                        {
                            for (int iDaten = 0; iDaten < DataTable_Temp.Rows.Count; iDaten++)
                            {
                                if (Convert.ToBoolean(DataTable_Temp.Rows[iDaten]["GOOGLEHOTELS"]) == false)
                                {
                                    Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorien.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["KATEGORIE_ID"], "GUID"));
                                    if (Kategorie_Temp != null)
                                    {
                                        string strStatus = "Open";
                                        int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["TAG"], "INT"));
                                        DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                        if (Functions_Temp.Get_Boolean(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["WERT_NEU"], "BOOL").ToString()))
                                        {
                                            strStatus = "Close";
                                        }

                                        if (DateTime_Datum.Date >= DateTime.Now.Date)
                                        {
                                            if (Google_Temp.Id.ToString() != "")
                                            {
                                                // Arrival is the only difference from the departure
                                                // method. Row filtering, date rebuilding, mapping
                                                // fan-out and the success handling are the same.
                                                Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.Id.ToString(), strStatus, "Arrival"));
                                            }
                                            for (int iMapping = 0; iMapping < Google_Temp.L_MHS.Count; iMapping++)
                                            {
                                                if (Google_Temp.L_MHS[iMapping].Id.ToString() != "")
                                                {
                                                    Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(Add_RestrictionItem(DateTime_Datum, Kategorie_Temp.Id, Google_Temp.L_MHS[iMapping].Id.ToString(), strStatus, "Arrival"));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    string strXml = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp);

                    Functions_Temp.Write_ProtokollWebservice("Connect", strXml, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google");
                    string strResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", strXml, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", strResponse, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google");

                    if (strResponse.ToUpper().Contains("SUCCESS") == false)
                    {
                        bFehler = true;
                        if (strResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, strXml, strResponse, "Google", "");
                        }
                    }
                }
                // As with departures, an empty batch also counts as no error here, so its rows are
                // handed on.
                if(bFehler == false)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception oException)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }
        }

        /// <summary>
        /// Sends changed minimum stays from a change table. For each row's category, every L_K
        /// mapping gets a one-day LengthOfStay message with the new night count, raised by the
        /// Bonus or Fruehbucher minimum that the mapping refers to. Mappings with no offer ids go
        /// out under the Google link's own Id.
        /// </summary>
        public void Send_MindestaufenthaltAenderung(DataTable DataTable_Temp, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                bool bFehler = false;
                GoogleFunctions GoogleFunctions_Temp = new GoogleFunctions();
                KategorieFunctions KategorieFunctions_Temp = new KategorieFunctions();
                Fruehbucher_LastMinuteFunctions Fruehbucher_LastMinuteFunctions_Temp = new Fruehbucher_LastMinuteFunctions();
                BonusFunctions BonusFunctions_Temp = new BonusFunctions();
                MindestaufenthaltDatenFunctions MindestaufenthaltFunctions_Temp = new MindestaufenthaltDatenFunctions();

                Google Google_Temp = GoogleFunctions_Temp.Get_Google(sHotelId, "Connect");

                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    },
                };

                if (Functions_Temp.Check_HotelId(sHotelId))
                {
                    if (Google_Temp.bAktiv)
                    {
                        if (Google_Temp.Id.ToString() != "")
                        {
                            // SetMinLOS is the default message type. It becomes SetForwardMinStay
                            // when the hotel's minimum-stay validity is Zeitraum, and it is set
                            // back to SetMinLOS below whenever an offer's own minimum wins.
                            string strCodeTyp = "SetMinLOS";
                            List<Admin.Konfiguration.Kategorie> List_Kategorien = KategorieFunctions_Temp.Get_Kategorieliste(sHotelId, false);
                            List<Bonus> List_Bonus = BonusFunctions_Temp.Get_BonusListe(Google_Temp.sHotelId);
                            List<Fruehbucher_LastMinute> List_Fruehbucher = Fruehbucher_LastMinuteFunctions_Temp.Get_FruehbucherLastminuteListe(Google_Temp.sHotelId);

                            MindestaufenthaltDaten Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "Connect");
                            if(Mindestaufenthalt_Temp != null)
                            {
                                if(Mindestaufenthalt_Temp.enumGueltigkeit == Admin.Zusatzoptionen.Mindestaufenthalt.EnumGueltigkeit.Zeitraum)
                                {
                                    strCodeTyp = "SetForwardMinStay";
                                }
                            }

                            // As in the full push, bonuses with a booking code are left out, so a
                            // mapping pointing to such a bonus gets no bonus minimum.
                            List_Bonus = List_Bonus.Where(o => string.IsNullOrWhiteSpace(o.sBuchungscode)).ToList();
                            // Each Fruehbucher in the list is replaced by the object
                            // Get_FruehbucherLastminute returns for its id. iMindestaufenthalt is
                            // then read from these reloaded objects.
                            for (int iFruehbucher = 0; iFruehbucher < List_Fruehbucher.Count; iFruehbucher++)
                            {
                                List_Fruehbucher[iFruehbucher] = Fruehbucher_LastMinuteFunctions_Temp.Get_FruehbucherLastminute(List_Fruehbucher[iFruehbucher].Id, "Connect", sHotelId);
                            }

                            for (int iDaten = 0; iDaten < DataTable_Temp.Rows.Count; iDaten++)
                            {
                                if (Convert.ToBoolean(DataTable_Temp.Rows[iDaten]["GOOGLEHOTELS"]) == false)
                                {
                                    Admin.Konfiguration.Kategorie Kategorie_Temp = List_Kategorien.FirstOrDefault(o => o.Id == (Guid)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["KATEGORIE_ID"], "GUID"));
                                    if (Kategorie_Temp != null)
                                    {
                                        int iTag = Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["TAG"], "INT"));
                                        DateTime DateTime_Datum = new DateTime(Convert.ToInt32(Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["JAHR"], "INT")), 1, 1).AddDays(iTag - 1);
                                        string strWert = Functions_Temp.Check_NullValues(DataTable_Temp.Rows[iDaten]["WERT_NEU"], "STRING").ToString();
                                        // The row must be today or later and WERT_NEU must pass
                                        // Check_Integer. Rows with a non-numeric value are skipped
                                        // without any message.
                                        if (DateTime_Datum.Date >= DateTime.Now.Date && Functions_Temp.Check_Integer(strWert))
                                        {
                                            int iAnzahlTage = Convert.ToInt32(strWert);
                                            // Zero or negative counts are sent as 1 night, the
                                            // same floor Get_Mindestaufenthalt applies in the full
                                            // push.
                                            if(iAnzahlTage <= 0)
                                            {
                                                iAnzahlTage = 1;
                                            }

                                            // List.FindAll never returns null, so the null test
                                            // always passes. A category without L_K mappings just
                                            // gives an empty loop and no messages.
                                            List<Mapping> List_Mapping = Google_Temp.L_K.FindAll(o => o.KId == Kategorie_Temp.Id);
                                            if(List_Mapping != null)
                                            {
                                                for(int iMapping = 0; iMapping < List_Mapping.Count; iMapping++)
                                                {
                                                    // A mapping tied to a Bonus lifts the count to that
                                                    // Bonus's iMinAufenthalt when it is higher. For
                                                    // example, a new value of 2 with a Bonus minimum of
                                                    // 4 sends 4 with SetMinLOS.
                                                    if(List_Mapping[iMapping].BId != Guid.Empty)
                                                    {
                                                        Bonus Bonus_Temp = List_Bonus.FirstOrDefault(o => o.Id == List_Mapping[iMapping].BId);
                                                        if(Bonus_Temp != null)
                                                        {
                                                            if(Bonus_Temp.iMinAufenthalt > iAnzahlTage)
                                                            {
                                                                iAnzahlTage = Bonus_Temp.iMinAufenthalt;
                                                                strCodeTyp = "SetMinLOS";
                                                            }
                                                        }
                                                    }

                                                    // The same raise for a mapping's Fruehbucher. Both
                                                    // checks can apply in turn, so the larger of the two
                                                    // offer minimums and the new value is sent.
                                                    if (List_Mapping[iMapping].FId != Guid.Empty)
                                                    {
                                                        Fruehbucher_LastMinute Fruehbucher_Temp = List_Fruehbucher.FirstOrDefault(o => o.Id == List_Mapping[iMapping].FId);
                                                        if (Fruehbucher_Temp != null)
                                                        {
                                                            if (Fruehbucher_Temp.iMindestaufenthalt > iAnzahlTage)
                                                            {
                                                                iAnzahlTage = Fruehbucher_Temp.iMindestaufenthalt;
                                                                strCodeTyp = "SetMinLOS";
                                                            }
                                                        }
                                                    }

                                                    string strMapping = List_Mapping[iMapping].Id.ToString();
                                                    // A mapping with all five offer ids empty is the
                                                    // plain category rate, so the Google link's Id is
                                                    // sent as RatePlanCode instead of the mapping's own
                                                    // Id. This matches how the arrival and departure
                                                    // methods address the base rate.
                                                    if(List_Mapping[iMapping].VId == Guid.Empty
                                                    && List_Mapping[iMapping].HdId == Guid.Empty
                                                    && List_Mapping[iMapping].FId == Guid.Empty
                                                    && List_Mapping[iMapping].BId == Guid.Empty
                                                    && List_Mapping[iMapping].KzId == Guid.Empty)
                                                    {
                                                        strMapping= Google_Temp.Id.ToString();
                                                    }

                                                    // Blank codes are skipped.
                                                    if (!string.IsNullOrWhiteSpace(strMapping))
                                                    {
                                                        // These messages carry only LengthsOfStay and no
                                                        // RestrictionStatus, so they change stay length
                                                        // without touching the open or closed state.
                                                        Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                                                        {
                                                            StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                                            {
                                                                Start = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                                                                End = DateTime_Datum.Date.ToString("yyyy-MM-dd"),
                                                                InvTypeCode = Kategorie_Temp.Id.ToString(),
                                                                RatePlanCode = strMapping
                                                            },
                                                            LengthsOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>()
                                                            {
                                                                new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                                {
                                                                    // Time is the final night count after the offer
                                                                    // raises, with TimeUnit Day.
                                                                    Time = iAnzahlTage.ToString(),
                                                                    TimeUnit = "Day",
                                                                    MinMaxMessageType = strCodeTyp
                                                                }
                                                            }
                                                        });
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

                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    string strXml = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp);

                    Functions_Temp.Write_ProtokollWebservice("Connect", strXml, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google");
                    string strResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", strXml, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", strResponse, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google");

                    if (strResponse.ToUpper().Contains("SUCCESS") == false)
                    {
                        bFehler = true;
                        if (strResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, strXml, strResponse, "Google", "");
                        }
                    }
                }
                if (bFehler == false)
                {
                    Functions_Temp.Update_AenderungenSchnittstelle(DataTable_Temp, "GOOGLEHOTELS", 0);
                }
            }
            catch (Exception oException)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }
        }

        /// <summary>
        /// Returns the minimum stay stored for the exact date in the category's L_MD list, floored
        /// at 1. A missing list or date gives 1, and so does an exception, which is logged and
        /// mailed first. Send_Rate calls it once per day.
        /// </summary>
        private int Get_Mindestaufenthalt(MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp, DateTime DateTime_Datum, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                if (MindestaufenthaltKategorie_Temp.L_MD != null)
                {
                    MindestaufenthaltDatum MindestaufenthaltDatum_Temp = MindestaufenthaltKategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    if (MindestaufenthaltDatum_Temp != null)
                    {
                        int iAnzTage = MindestaufenthaltDatum_Temp.iAnz;
                        // A stored count of 0 or less becomes 1, so a message never asks for a
                        // minimum stay below one night.
                        if (iAnzTage <= 0)
                        {
                            iAnzTage = 1;
                        }

                        return iAnzTage;
                    }
                }
            }
            catch (Exception oException)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }

            return 1;
        }

        /// <summary>
        /// Returns bAktiv of the Anreisetage entry whose date matches, or false when the list or
        /// the date is missing. Send_Rate treats true as a blocked arrival day and closes the run.
        /// </summary>
        private bool Get_GesperrterAnreisetag(AnreisetageKategorie AnreisetageKategorie_Temp, DateTime DateTime_Datum, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                if (AnreisetageKategorie_Temp.L_A != null)
                {
                    Aktiv Aktiv_Temp = AnreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    if(Aktiv_Temp != null)
                    {
                        return Aktiv_Temp.bAktiv;
                    }
                }
            }
            catch (Exception oException)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Same lookup on the Abreisetage list. True makes Send_Rate close the run with a Departure
        /// restriction, unless an arrival rule already closed it.
        /// </summary>
        private bool Get_GesperrterAbreisetag(AbreisetageKategorie AbreisetageKategorie_Temp, DateTime DateTime_Datum, string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                if (AbreisetageKategorie_Temp.L_A != null)
                {
                    Aktiv Aktiv_Temp = AbreisetageKategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == DateTime_Datum.Date);
                    if (Aktiv_Temp != null)
                    {
                        return Aktiv_Temp.bAktiv;
                    }
                }
            }
            catch (Exception oException)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }

            return false;
        }

        /// <summary>
        /// Turns the hotel's VORAUSBUCHUNGSFRIST setting into days. The VorAnk cases give 1 to 10,
        /// and every AmAnk cases gives 0. With no setting row the default is AmAnk18Uhr, which also
        /// gives 0.
        /// </summary>
        private int Get_Vorausbuchungsfrist(string sHotelId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                AllgemeinFunctions AllgemeinFunctions_Temp = new AllgemeinFunctions();
                DataTable DataTable_Temp = AllgemeinFunctions_Temp.Get_AllgemeinDataTable(sHotelId, "VORAUSBUCHUNGSFRIST");
                Allgemein.EnumVorausbuchungsfrist enumVorausbuchungsfrist = Allgemein.EnumVorausbuchungsfrist.AmAnk18Uhr;
                if (DataTable_Temp != null)
                {
                    if (DataTable_Temp.Rows.Count > 0)
                    {
                        // Only the first row is read, and its INT value is cast straight to the
                        // enum, so a number matching no case falls out of the switch to the final
                        // return of 0.
                        enumVorausbuchungsfrist = (Allgemein.EnumVorausbuchungsfrist)Functions_Temp.Check_NullValues(DataTable_Temp.Rows[0]["VORAUSBUCHUNGSFRIST"], "INT");
                    }
                }

                switch (enumVorausbuchungsfrist)
                {
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk10Tage:
                        {
                            return 10;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk9Tage:
                        {
                            return 9;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk8Tage:
                        {
                            return 8;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk7Tage:
                        {
                            return 7;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk6Tage:
                        {
                            return 6;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk5Tage:
                        {
                            return 5;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk4Tage:
                        {
                            return 4;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk3Tage:
                        {
                            return 3;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk2Tage:
                        {
                            return 2;
                        }
                    case Allgemein.EnumVorausbuchungsfrist.VorAnk1Tage:
                        {
                            return 1;
                        }
                    // All on-arrival-day settings map to 0 days, so their hour plays no part in
                    // the value sent.
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk11Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk12Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk13Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk14Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk15Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk16Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk17Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk18Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk19Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk20Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk21Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk22Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk23Uhr:
                    case Allgemein.EnumVorausbuchungsfrist.AmAnk24Uhr:
                        {
                            return 0;
                        }
                }
            }
            catch (Exception oException)
            {
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }

            // Reached after an exception, which is logged and mailed first, or for an unmatched
            // value, so the result is 0 either way.
            return 0;
        }

        /// <summary>
        /// Finds the L_MHS mapping whose five ids exactly match the given meal plan and offer ids,
        /// with Guid.Empty standing for no offer of that kind, and returns its Id as text. It
        /// returns an empty string when nothing matches or on error. Send_Rate then posts nothing
        /// for that rate.
        /// </summary>
        private string Get_MappingRate(Google Google_Temp, Guid VerpflegungId, Guid HotDealId, Guid FruehbucherId, Guid BonusId, Guid KurzzeitId)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                Mapping Mapping_Temp = Google_Temp.L_MHS.FirstOrDefault(o => o.VId == VerpflegungId
                                                                          && o.HdId == HotDealId
                                                                          && o.FId == FruehbucherId
                                                                          && o.BId == BonusId
                                                                          && o.KzId == KurzzeitId);
                if (Mapping_Temp != null)
                {
                    return Mapping_Temp.Id.ToString();
                }

            }
            catch (Exception oException)
            {
                // Errors here go only to the protocol, with no mail, and the empty result makes
                // the caller skip the rate.
                Functions_Temp.Write_ProtokollFehler(Google_Temp.sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }
            return "";
        }

        /// <summary>
        /// Selects this rate's mapping rows and derives booking offsets from the first row's offer
        /// rules. DataRows is set through ref before any check, so the caller keeps the rows even
        /// when false comes back. iVorAnkunft can only be raised, while the third argument can be
        /// reset to 0 or set to offer day counts. The result is false when no row matches or a
        /// block's conditions fail, and true only after all four blocks pass.
        /// </summary>
        private bool Check_RateAvailable(ref DataRow[] DataRows, ref int iVorAnkunft, ref int iAmAnkunftstag, DataTable DataTable_Mappings, Guid KategorieId, Guid VerpflegungId, Guid? HotDealId = null, Guid? FruehbucherId = null, Guid? BonusId = null, Guid? KurzzeitId = null)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                string strQuery = "";

                // The filter is built clause by clause. An id that is null or Guid.Empty matches
                // rows where the column is null or holds the empty GUID. A real id must match both
                // the offer column and that offer's category column, for example HOTDEAL_ID = 'h'
                // and HOTDEAL_KATEGORIE_ID = 'k'. Every clause ends in "and", so the meal plan
                // clause below closes the expression.
                if (HotDealId == null || HotDealId == Guid.Empty)
                {
                    strQuery += "(HOTDEAL_ID is null or HOTDEAL_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    strQuery += string.Format("HOTDEAL_ID = '{0}' and HOTDEAL_KATEGORIE_ID = '{1}' and ", HotDealId, KategorieId);
                }

                if (FruehbucherId == null || FruehbucherId == Guid.Empty)
                {
                    strQuery += "(FRUEHBUCHER_ID is null or FRUEHBUCHER_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    strQuery += string.Format("FRUEHBUCHER_ID = '{0}' and FRUEHBUCHER_LASTMINUTE_KATEGORIE_ID = '{1}' and ", FruehbucherId, KategorieId);
                }

                if (BonusId == null || BonusId == Guid.Empty)
                {
                    strQuery += "(BONUS_ID is null or BONUS_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    strQuery += string.Format("BONUS_ID = '{0}' and BONUS_KATEGORIE_ID = '{1}' and ", BonusId, KategorieId);
                }

                if (KurzzeitId == null || KurzzeitId == Guid.Empty)
                {
                    strQuery += "(KURZZEIT_ID is null or KURZZEIT_ID = '00000000-0000-0000-0000-000000000000') and ";
                }
                else
                {
                    strQuery += string.Format("KURZZEIT_ID = '{0}' and KURZZEIT_KATEGORIE_ID = '{1}' and ", KurzzeitId, KategorieId);
                }

                // The meal plan condition is always appended. The category is only enforced
                // through the offer category columns, so a rate with no offers selects every row
                // for its meal plan.
                DataRows = DataTable_Mappings.Select(strQuery + string.Format(" HPVPZUSCHLAG_ID = '{0}'", VerpflegungId));
                if (DataRows != null && DataRows.Count() > 0)
                {
                    // Each offer's rule type and day count is read from the first matching row
                    // only. Later rows are ignored, and missing values pass through
                    // Check_NullValues before the cast.
                    HotDeal.EnumGueltigkeit enumGueltigkeitHotDeal = (HotDeal.EnumGueltigkeit)Functions_Temp.Check_NullValues(DataRows[0]["HOTDEAL_GUELTIGKEIT"], "INT");
                    int iHotDealVorAnkunft = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRows[0]["HOTDEAL_GUELTIGKEIT_VOR_ANKUNFT"], "INT"));

                    Fruehbucher_LastMinute.EnumFrist enumFristFruehbucher = (Fruehbucher_LastMinute.EnumFrist)Functions_Temp.Check_NullValues(DataRows[0]["FRUEHBUCHER_LASTMINUTE_FRIST_ART"], "INT");
                    int iFruehbucherFrist = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRows[0]["FRUEHBUCHER_LASTMINUTE_FRIST_TAGE"], "INT"));

                    Bonus.EnumFrist enumFristBonus = (Bonus.EnumFrist)Functions_Temp.Check_NullValues(DataRows[0]["BONUS_VORAUSBUCHUNG_ART"], "INT");
                    int iBonusFrist = Convert.ToInt32(Functions_Temp.Check_NullValues(DataRows[0]["BONUS_VORAUSBUCHUNG_FRIST"], "INT"));

                    // Block one: each given offer must have its before-arrival kind (HotDeal
                    // VorAnkunft, Fruehbucher and Bonus VorAnkunft). iVorAnkunft is then raised to
                    // the largest of their day counts. For example, -1 with a HotDeal of 3 and a
                    // Bonus of 7 ends at 7. A null id passes every condition in this block and the
                    // next three.
                    if(HotDealId == null 
                    || (HotDealId != null && enumGueltigkeitHotDeal == HotDeal.EnumGueltigkeit.VorAnkunft))
                    {
                        if (FruehbucherId == null
                        || (FruehbucherId != null && enumFristFruehbucher == Fruehbucher_LastMinute.EnumFrist.VorAnkunft))
                        {
                            if (BonusId == null
                            || (BonusId != null && enumFristBonus == Bonus.EnumFrist.VorAnkunft))
                            {
                                if (HotDealId != null)
                                {
                                    if (iHotDealVorAnkunft > iVorAnkunft)
                                    {
                                        iVorAnkunft = iHotDealVorAnkunft;
                                    }
                                }
                                if (FruehbucherId != null)
                                {
                                    if (iFruehbucherFrist > iVorAnkunft)
                                    {
                                        iVorAnkunft = iFruehbucherFrist;
                                    }
                                }
                                if (BonusId != null)
                                {
                                    if (iBonusFrist > iVorAnkunft)
                                    {
                                        iVorAnkunft = iBonusFrist;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    // Block two: a HotDeal must be AmAnkunftstag, and a Fruehbucher or Bonus must
                    // be Innerhalb with 0 days. Passing sets the on-arrival offset to 0, and any
                    // mismatch returns false.
                    if (HotDealId == null
                    || (HotDealId != null && enumGueltigkeitHotDeal == HotDeal.EnumGueltigkeit.AmAnkunftstag))
                    {
                        if (FruehbucherId == null
                        || (FruehbucherId != null && enumFristFruehbucher == Fruehbucher_LastMinute.EnumFrist.Innerhalb && iFruehbucherFrist == 0))
                        {
                            if (BonusId == null
                            || (BonusId != null && enumFristBonus == Bonus.EnumFrist.Innerhalb && iBonusFrist == 0))
                            {
                                iAmAnkunftstag = 0;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    // Block three: a HotDeal must be Keine, and a Fruehbucher or Bonus must be
                    // Innerhalb. Starting from the 0 set above, Fruehbucher days of 5 raise the
                    // offset to 5, then Bonus days of 3 lower it to 3, because the Bonus test
                    // keeps the smaller value.
                    if (HotDealId == null
                    || (HotDealId != null && enumGueltigkeitHotDeal == HotDeal.EnumGueltigkeit.Keine))
                    {
                        if (FruehbucherId == null
                        || (FruehbucherId != null && enumFristFruehbucher == Fruehbucher_LastMinute.EnumFrist.Innerhalb))
                        {
                            if (BonusId == null
                            || (BonusId != null && enumFristBonus == Bonus.EnumFrist.Innerhalb))
                            {
                                if (FruehbucherId != null)
                                {
                                    if (iFruehbucherFrist > iAmAnkunftstag)
                                    {
                                        iAmAnkunftstag = iFruehbucherFrist;
                                    }
                                }
                                if (BonusId != null)
                                {
                                    if (iBonusFrist < iAmAnkunftstag)
                                    {
                                        iAmAnkunftstag = iBonusFrist;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }

                    // Block four: a HotDeal must be Keine, and a Fruehbucher or Bonus must be
                    // VorAnkunft. iVorAnkunft is raised to their day counts as in block one.
                    if (HotDealId == null
                    || (HotDealId != null && enumGueltigkeitHotDeal == HotDeal.EnumGueltigkeit.Keine))
                    {
                        if (FruehbucherId == null
                        || (FruehbucherId != null && enumFristFruehbucher == Fruehbucher_LastMinute.EnumFrist.VorAnkunft))
                        {
                            if (BonusId == null
                            || (BonusId != null && enumFristBonus == Bonus.EnumFrist.VorAnkunft))
                            {
                                if (FruehbucherId != null)
                                {
                                    if (iFruehbucherFrist > iVorAnkunft)
                                    {
                                        iVorAnkunft = iFruehbucherFrist;
                                    }
                                }

                                if (BonusId != null)
                                {
                                    if (iBonusFrist > iVorAnkunft)
                                    {
                                        iVorAnkunft = iBonusFrist;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // No mapping row for this mix means the rate is not available. DataRows then
                    // holds the empty result.
                    return false;
                }
            }
            catch (Exception)
            {

            }

            // Reached after all four blocks pass, and also after any exception in the try, since
            // the catch is empty.
            return true;
        }

        /// <summary>
        /// Decides whether one date is bookable for the offers named in the first mapping row. Each
        /// offer counts as valid if its DURCHGEHEND_GUELTIG flag is true, or else if its day flag
        /// for that date is true in the matching day table. The date is available only when all
        /// four are valid. With no rows it returns true, and after an exception it returns whatever
        /// was decided before the throw.
        /// </summary>
        private bool Check_RateAvailableDate(DataRow[] DataRows, DataTable DataTable_Kurzzeit, DataTable DataTable_Fruehbucher, DataTable DataTable_Bonus, DataTable DataTable_HotDeal, DateTime DateTime_Temp)
        {
            Functions Functions_Temp = new Functions();
            bool bTagVerfuegbar = true;
            try
            {
                if (DataRows != null && DataRows.Count() > 0)
                {
                    // Ids and continuous-validity flags all come from the first row. An empty id
                    // skips the day table lookup, so its flag stays as read from the row.
                    Guid HotDealId = (Guid)Functions_Temp.Check_NullValues(DataRows[0]["HOTDEAL_ID"], "GUID");
                    bool bHotDealDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows[0]["HOTDEAL_DURCHGEHEND_GUELTIG"], "BOOL"));
                    Guid FruehbucherId = (Guid)Functions_Temp.Check_NullValues(DataRows[0]["FRUEHBUCHER_ID"], "GUID");
                    bool bFruehbucherDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows[0]["FRUEHBUCHER_LASTMINUTE_DURCHGEHEND_GUELTIG"], "BOOL"));
                    Guid BonusId = (Guid)Functions_Temp.Check_NullValues(DataRows[0]["BONUS_ID"], "GUID");
                    bool bBonusDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows[0]["BONUS_DURCHGEHEND_GUELTIG"], "BOOL"));
                    Guid KurzzeitId = (Guid)Functions_Temp.Check_NullValues(DataRows[0]["KURZZEIT_ID"], "GUID");
                    bool bKurzzeitDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows[0]["KURZZEIT_DURCHGEHEND_GUELTIG"], "BOOL"));

                    // For a non-continuous offer, the year row is looked up by offer id and JAHR,
                    // and the column TAG plus the day of year padded to three digits is read. For
                    // example 5 February is day 36, so TAG036 is read. If the year row is missing,
                    // the flag stays false.
                    if (HotDealId != Guid.Empty && bHotDealDurchgehend == false)
                    {
                        DataRow[] DataRows_Datum = DataTable_HotDeal.Select(string.Format("HOTDEAL_ID = '{0}' and JAHR = '{1}'", HotDealId, DateTime_Temp.Year));
                        if (DataRows_Datum != null && DataRows_Datum.Count() > 0)
                        {
                            bHotDealDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows_Datum[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }

                    if (FruehbucherId != Guid.Empty && bFruehbucherDurchgehend == false)
                    {
                        DataRow[] DataRows_Datum = DataTable_Fruehbucher.Select(string.Format("FRUEHBUCHER_LASTMINUTE_ID = '{0}' and JAHR = '{1}'", FruehbucherId, DateTime_Temp.Year));
                        if (DataRows_Datum != null && DataRows_Datum.Count() > 0)
                        {
                            bFruehbucherDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows_Datum[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }

                    if (BonusId != Guid.Empty && bBonusDurchgehend == false)
                    {
                        DataRow[] DataRows_Datum = DataTable_Bonus.Select(string.Format("BONUS_ID = '{0}' and JAHR = '{1}'", BonusId, DateTime_Temp.Year));
                        if (DataRows_Datum != null && DataRows_Datum.Count() > 0)
                        {
                            bBonusDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows_Datum[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }

                    if (KurzzeitId != Guid.Empty && bKurzzeitDurchgehend == false)
                    {
                        DataRow[] DataRows_Datum = DataTable_Kurzzeit.Select(string.Format("KURZZEIT_ID = '{0}' and JAHR = '{1}'", KurzzeitId, DateTime_Temp.Year));
                        if (DataRows_Datum != null && DataRows_Datum.Count() > 0)
                        {
                            bKurzzeitDurchgehend = Convert.ToBoolean(Functions_Temp.Check_NullValues(DataRows_Datum[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                        }
                    }

                    // Any single false flag makes the whole date unavailable. Send_Rate then
                    // closes that day by setting its on-arrival value to 0.
                    if (bHotDealDurchgehend == false)
                    {
                        bTagVerfuegbar = false;
                    }
                    if (bFruehbucherDurchgehend == false)
                    {
                        bTagVerfuegbar = false;
                    }
                    if (bBonusDurchgehend == false)
                    {
                        bTagVerfuegbar = false;
                    }
                    if (bKurzzeitDurchgehend == false)
                    {
                        bTagVerfuegbar = false;
                    }
                }
            }
            catch (Exception)
            {

            }

            return bTagVerfuegbar;
        }

        /// <summary>
        /// Builds and posts all restrictions for one rate (category, meal plan and offer mix) from
        /// DateTime_Start to DateTime_Ende. Days are checked one by one, and a run of days with
        /// equal minimum stay, maximum stay, closure and blocked-day flags becomes one message. A
        /// message is emitted when a value changes, and a last one on 31 December. Nothing is sent
        /// when no mapping code exists. Failures are logged and mailed, and they do not stop the
        /// caller.
        /// </summary>
        private void Send_Rate(string sHotelId,
                               Google Google_Temp,
                            Admin.Zusatzoptionen.Mindestaufenthalt.EnumGueltigkeit MindestaufenthaltGueltigkeit,
                               Admin.Konfiguration.Kategorie Kategorie_Temp,
                               DateTime DateTime_Start,
                               DateTime DateTime_Ende,
                               int iJahr,
                               Guid VerpflegungId,
                               Kurzzeit Kurzzeit_Temp,
                            MindestaufenthaltKategorie MindestaufenthaltKategorie_Temp,
                            AnreisetageKategorie AnreisetageKategorie_Temp,
                            AbreisetageKategorie AbreisetageKategorie_Temp,
                               int iVorausbuchungsfrist,
                               HotDeal HotDeal_Temp,
                               Fruehbucher_LastMinute FruehbucherLastMinute_Temp,
                               Bonus Bonus_Temp,
                               bool bHotDeal,
                               bool bFruehbucher,
                               bool bBonus,
                               bool bKurzzeit,
                               List<Kurzzeit> List_Kurzzeit,
                               DataTable DataTable_Mappings,
                               DataTable DataTable_HotDeal,
                               DataTable DataTable_Fruehbucher,
                               DataTable DataTable_Bonus,
                               DataTable DataTable_Kurzzeit)
        {
            Functions Functions_Temp = new Functions();
            try
            {
                DataRow[] DataRows = null;
                Guid HotDealId = Guid.Empty;
                Guid FruehbucherId = Guid.Empty;
                Guid BonusId = Guid.Empty;
                Guid KurzzeitId = Guid.Empty;

                // An offer id is filled only when the object is given and its flag is true.
                // Otherwise it stays Guid.Empty, which Get_MappingRate and Check_RateAvailable
                // read as no offer of that kind.
                if (HotDeal_Temp != null & bHotDeal)
                {
                    HotDealId = HotDeal_Temp.Id;
                }
                if (FruehbucherLastMinute_Temp != null & bFruehbucher)
                {
                    FruehbucherId = FruehbucherLastMinute_Temp.Id;
                }
                if (Bonus_Temp != null & bBonus)
                {
                    BonusId = Bonus_Temp.Id;
                }
                if (Kurzzeit_Temp != null & bKurzzeit)
                {
                    KurzzeitId = Kurzzeit_Temp.Id;
                }

                // The rate's code for Google. An empty result leaves the envelope empty, so no
                // request is posted for this rate.
                string strMapping = Get_MappingRate(Google_Temp, VerpflegungId, HotDealId, FruehbucherId, BonusId, KurzzeitId);

                OTA_HotelAvailNotifRQ.Restriktionen Restriktionen_Temp = new OTA_HotelAvailNotifRQ.Restriktionen()
                {
                    EchoToken = DateTime.Now.ToString("yyyyMMddHHmmssffff"),
                    TimeStamp = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    Version = "3.0",
                    Pos = new OTA_HotelAvailNotifRQ.Pos()
                    {
                        Source = new OTA_HotelAvailNotifRQ.Source()
                        {
                            RequestorID = new OTA_HotelAvailNotifRQ.RequestorID()
                            {
                                ID = Common.sSystemNameGoogle
                            }
                        }
                    },
                    AvailStatusMessages = new OTA_HotelAvailNotifRQ.AvailStatusMessages()
                    {
                        HotelCode = sHotelId
                    },
                };

                if (string.IsNullOrWhiteSpace(strMapping) == false)
                {
                    // -1 means no offset yet: iVorAnkunft feeds MinAdvancedBookingOffset and
                    // iAmAnkunftstagFrist feeds MaxAdvancedBookingOffset. iAmAnkunftstag starts at
                    // 99, and 0 is the value that means closed.
                    int iVorAnkunft = -1;
                    int iAmAnkunftstagFrist = -1;
                    int iAmAnkunftstag = 99;
                    bool bTagVerfuegbar = Check_RateAvailable(ref DataRows, ref iVorAnkunft, ref iAmAnkunftstagFrist, DataTable_Mappings, Kategorie_Temp.Id, VerpflegungId, HotDealId, FruehbucherId, BonusId, KurzzeitId);

                    // The hotel-wide Vorausbuchungsfrist is the floor. Since it is 0 to 10,
                    // iVorAnkunft is at least 0 after this step, so MinAdvancedBookingOffset is
                    // present in every message.
                    if (iVorausbuchungsfrist > iVorAnkunft)
                    {
                        iVorAnkunft = iVorausbuchungsfrist;
                    }

                    // Rates without a HotDeal, Fruehbucher or Bonus count as available whatever
                    // Check_RateAvailable returned. This covers the base rate and Kurzzeit-only
                    // rates.
                    if (bHotDeal == false && bFruehbucher == false && bBonus == false)
                    {
                        bTagVerfuegbar = true;
                    }

                    // An unavailable offer mix closes every day of the range, because 0 becomes
                    // the starting on-arrival value for each day in the loop.
                    if (bTagVerfuegbar == false)
                    {
                        iAmAnkunftstag = 0;
                    }

                    // Which Kurzzeit entries the day loop may pick depends on the mix. It starts
                    // with bTagespreis, switches to bHotDeal when a HotDeal is present, and the
                    // Fruehbucher flag overrides both. This matches the flags the caller used when
                    // building Kurzzeit mixes.
                    List<Kurzzeit> List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv && o.bTagespreis);
                    if (bHotDeal)
                    {
                        List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv && o.bHotDeal);
                    }
                    if (bFruehbucher)
                    {
                        List_Kurzzeit_Temp = List_Kurzzeit.FindAll(o => o.bAktiv && o.bFruehbucher);
                    }

                    // The Letzt variables hold the values of the run still open, which began on
                    // DateTime_LetztesDatum. The unsuffixed ones hold the current day's values,
                    // and the two are compared each day to decide when to emit.
                    DateTime DateTime_LetztesDatum = DateTime_Start;
                    int iAnzahlTageLetzt = 1;
                    int iAnzahlTage = 1;
                    int iMaxAufenthaltLetzt = 0;
                    int iMaxAufenthalt = 0;
                    bool bGesperrterAnreisetagLetzt = false;
                    bool bGesperrterAnreisetag = false;
                    bool bGesperrterAbreisetagLetzt = false;
                    bool bGesperrterAbreisetag = false;
                    int iAmAnkunftstagAktuell = iAmAnkunftstag;
                    int iAmAnkunftstagLetzt = iAmAnkunftstag;

                    // Walks every date from the start through DateTime_Ende. The caller always
                    // passes 31 December of iJahr, which is why the year-end emit below closes the
                    // last run.
                    for (DateTime DateTime_Temp = DateTime_Start.Date; DateTime_Temp <= DateTime_Ende.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                    {
                        // Each day starts from the rate-level value: 99, or 0 when the offer mix
                        // is unavailable. A day check below can only lower it to 0.
                        iAmAnkunftstagAktuell = iAmAnkunftstag;

                        iMaxAufenthalt = 0;
                        // The message type is chosen per day: SetForwardMinStay in Zeitraum mode,
                        // otherwise SetMinLOS. Any offer or Kurzzeit minimum that wins below
                        // switches it back to SetMinLOS.
                        string strRatePlanCode = "SetMinLOS";
                        if(MindestaufenthaltGueltigkeit == Admin.Zusatzoptionen.Mindestaufenthalt.EnumGueltigkeit.Zeitraum)
                        {
                            strRatePlanCode = "SetForwardMinStay";
                        }

                        // For rates without their own Kurzzeit, the entry used each day is the
                        // first one that has an active category entry for this category and an
                        // active date entry for this date in iJahr. It is null when none applies,
                        // and this replaces the Kurzzeit_Temp argument.
                        if (bKurzzeit == false)
                        {
                            List_Kurzzeit_Temp = List_Kurzzeit_Temp.FindAll(o => o.L_K != null && o.L_K.FirstOrDefault(p => p.KId == Kategorie_Temp.Id && p.bAktiv) != null);
                            Kurzzeit_Temp = List_Kurzzeit_Temp.FirstOrDefault(o => o.L_Z != null && o.L_Z.FirstOrDefault(p => p.iJahr == iJahr && p.L_A != null && p.L_A.FirstOrDefault(l => l.Datum.Date == DateTime_Temp.Date && l.bAktiv) != null) != null);
                        }

                        // Offer days outside their valid dates close this day, even when the offer
                        // mix as a whole is available.
                        if (Check_RateAvailableDate(DataRows, DataTable_Kurzzeit, DataTable_Fruehbucher, DataTable_Bonus, DataTable_HotDeal, DateTime_Temp) == false)
                        {
                            iAmAnkunftstagAktuell = 0;
                        }

                        // The daily minimum starts from the category's value for the date, and the
                        // Fruehbucher or Bonus minimum replaces it when higher. For example, a
                        // category minimum of 2, a Fruehbucher of 3 and a Bonus of 5 gives 5. The
                        // Bonus also sets the maximum stay. Without a minimum-stay category entry
                        // all of this is skipped, and iAnzahlTage keeps its previous value.
                        if (MindestaufenthaltKategorie_Temp != null)
                        {
                            iAnzahlTage = Get_Mindestaufenthalt(MindestaufenthaltKategorie_Temp, DateTime_Temp, sHotelId);

                            if (bFruehbucher && FruehbucherLastMinute_Temp.iMindestaufenthalt > iAnzahlTage)
                            {
                                iAnzahlTage = FruehbucherLastMinute_Temp.iMindestaufenthalt;
                                strRatePlanCode = "SetMinLOS";
                            }

                            if (bBonus && Bonus_Temp.iMinAufenthalt > iAnzahlTage)
                            {
                                iAnzahlTage = Bonus_Temp.iMinAufenthalt;
                                strRatePlanCode = "SetMinLOS";
                            }

                            if (bBonus)
                            {
                                iMaxAufenthalt = Bonus_Temp.iMaxAufenthalt;
                            }
                        }

                        // Without an arrival or departure category entry the flag keeps its last
                        // value, which stays false when no entry exists at all.
                        if (AnreisetageKategorie_Temp != null)
                        {
                            bGesperrterAnreisetag = Get_GesperrterAnreisetag(AnreisetageKategorie_Temp, DateTime_Temp, sHotelId);
                        }

                        if (AbreisetageKategorie_Temp != null)
                        {
                            bGesperrterAbreisetag = Get_GesperrterAbreisetag(AbreisetageKategorie_Temp, DateTime_Temp, sHotelId);
                        }

                        // A rate tied to a Kurzzeit entry closes any day whose minimum exceeds the
                        // entry's nights, with minimum 0. Otherwise it raises the maximum stay to
                        // the nights. For example, 4 nights with a minimum of 2 give a maximum of
                        // 4, unless a Bonus maximum is already higher.
                        if (bKurzzeit && Kurzzeit_Temp != null)
                        {
                            if (iAnzahlTage > Kurzzeit_Temp.iAnzahlNaechte)
                            {
                                iAmAnkunftstagAktuell = 0;
                                iAnzahlTage = 0;
                            }
                            else if (Kurzzeit_Temp.iAnzahlNaechte > iMaxAufenthalt)
                            {
                                iMaxAufenthalt = Kurzzeit_Temp.iAnzahlNaechte;
                            }
                        }
                        else if (bKurzzeit == false && Kurzzeit_Temp != null)
                        {
                            // For other rates, a Kurzzeit entry covering the date pushes the
                            // minimum to one more than its nights. For example, a 3-night entry
                            // makes the minimum 4 when it was lower.
                            if (Kurzzeit_Temp.iAnzahlNaechte + 1 > iAnzahlTage)
                            {
                                iAnzahlTage = Kurzzeit_Temp.iAnzahlNaechte + 1;
                                strRatePlanCode = "SetMinLOS";
                            }
                        }

                        // On the first day the open run takes the day's values, so no message is
                        // emitted for it and the run starts at DateTime_Start.
                        if (DateTime_Temp.Date == DateTime_Start.Date)
                        {
                            iAnzahlTageLetzt = iAnzahlTage;
                            iMaxAufenthaltLetzt = iMaxAufenthalt;
                            bGesperrterAnreisetagLetzt = bGesperrterAnreisetag;
                            bGesperrterAbreisetagLetzt = bGesperrterAbreisetag;
                            iAmAnkunftstagLetzt = iAmAnkunftstagAktuell;
                        }

                        // A change in any of the five compared values ends the open run. The
                        // message describes that run, from DateTime_LetztesDatum up to the day
                        // before today, with the run's stored values.
                        if (iAnzahlTage != iAnzahlTageLetzt ||
                            iMaxAufenthalt != iMaxAufenthaltLetzt ||
                            iAmAnkunftstagLetzt != iAmAnkunftstagAktuell ||
                            bGesperrterAnreisetagLetzt != bGesperrterAnreisetag ||
                            bGesperrterAbreisetagLetzt != bGesperrterAbreisetag)
                        {
                            string strStatus = "Open";
                            string strRestriktion = "Arrival";
                            // Closure priority is: an unavailable day, then a blocked arrival,
                            // then a blocked departure. Only the last sets the Departure
                            // restriction, so a day blocked for both is sent as a closed Arrival.
                            if (iAmAnkunftstagLetzt == 0)
                            {
                                strStatus = "Close";
                            }
                            else if (bGesperrterAnreisetagLetzt)
                            {
                                strStatus = "Close";
                            }
                            else if (bGesperrterAbreisetagLetzt)
                            {
                                strStatus = "Close";
                                strRestriktion = "Departure";
                            }

                            // One message per run, carrying two stay lengths: the run's minimum
                            // with the day's message type, and the run's maximum as SetMaxLOS,
                            // which is 0 when neither a Bonus nor a Kurzzeit entry set one. For
                            // example, a minimum of 2 over days 1 to 3 and 3 from day 4 gives one
                            // message covering days 1 to 3 with Time 2.
                            OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                            {
                                LengthsOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>()
                                            {
                                                new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                {
                                                    Time = iAnzahlTageLetzt.ToString(),
                                                    TimeUnit = "Day",
                                                    MinMaxMessageType = strRatePlanCode
                                                },
                                                new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                {
                                                    Time = iMaxAufenthaltLetzt.ToString(),
                                                    TimeUnit = "Day",
                                                    MinMaxMessageType = "SetMaxLOS"
                                                }
                                            },
                                RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                {
                                    Status = strStatus,
                                    Restriction = strRestriktion
                                },
                                StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                {
                                    Start = DateTime_LetztesDatum.Date.ToString("yyyy-MM-dd"),
                                    End = DateTime_Temp.Subtract(new TimeSpan(1, 0, 0, 0)).Date.ToString("yyyy-MM-dd"),
                                    InvTypeCode = Kategorie_Temp.Id.ToString(),
                                    RatePlanCode = strMapping
                                }
                            };

                            // Both offsets are attached only when they were set. The advance
                            // offset always is (see above). MaxAdvancedBookingOffset appears only
                            // when Check_RateAvailable passed its second block.
                            if (iVorAnkunft != -1)
                            {
                                AvailStatusMessage_Temp.RestrictionStatus.MinAdvancedBookingOffset = iVorAnkunft.ToString();
                            }

                            if (iAmAnkunftstagFrist != -1)
                            {
                                AvailStatusMessage_Temp.RestrictionStatus.MaxAdvancedBookingOffset = iAmAnkunftstagFrist.ToString();
                            }

                            Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(AvailStatusMessage_Temp);

                            // The new run starts today with today's values, so the next message
                            // begins here.
                            DateTime_LetztesDatum = DateTime_Temp;
                            iAnzahlTageLetzt = iAnzahlTage;
                            iMaxAufenthaltLetzt = iMaxAufenthalt;
                            bGesperrterAnreisetagLetzt = bGesperrterAnreisetag;
                            bGesperrterAbreisetagLetzt = bGesperrterAbreisetag;
                            iAmAnkunftstagLetzt = iAmAnkunftstagAktuell;
                        }

                        // On 31 December the open run is flushed through that day itself. If
                        // values changed on that date, the block above has already sent the run
                        // ending 30 December, so this one covers 31 December alone.
                        if (DateTime_Temp.Date == new DateTime(iJahr, 12, 31).Date)
                        {
                            string strStatus = "Open";
                            string strRestriktion = "Arrival";
                            if (iAmAnkunftstagLetzt == 0)
                            {
                                strStatus = "Close";
                            }
                            else if (bGesperrterAnreisetagLetzt)
                            {
                                strStatus = "Close";
                            }
                            else if (bGesperrterAbreisetagLetzt)
                            {
                                strStatus = "Close";
                                strRestriktion = "Departure";
                            }

                            OTA_HotelAvailNotifRQ.AvailStatusMessage AvailStatusMessage_Temp = new OTA_HotelAvailNotifRQ.AvailStatusMessage()
                            {
                                LengthsOfStay = new List<OTA_HotelAvailNotifRQ.LengthOfStay>()
                                            {
                                                new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                {
                                                    Time = iAnzahlTageLetzt.ToString(),
                                                    TimeUnit = "Day",
                                                    MinMaxMessageType = strRatePlanCode
                                                },
                                                new OTA_HotelAvailNotifRQ.LengthOfStay()
                                                {
                                                    Time = iMaxAufenthaltLetzt.ToString(),
                                                    TimeUnit = "Day",
                                                    MinMaxMessageType = "SetMaxLOS"
                                                }
                                            },
                                RestrictionStatus = new OTA_HotelAvailNotifRQ.RestrictionStatus()
                                {
                                    Status = strStatus,
                                    Restriction = strRestriktion
                                },
                                StatusApplicationControl = new OTA_HotelAvailNotifRQ.StatusApplicationControl()
                                {
                                    Start = DateTime_LetztesDatum.Date.ToString("yyyy-MM-dd"),
                                    End = DateTime_Temp.Date.ToString("yyyy-MM-dd"),
                                    InvTypeCode = Kategorie_Temp.Id.ToString(),
                                    RatePlanCode = strMapping
                                }
                            };

                            if (iVorAnkunft != -1)
                            {
                                AvailStatusMessage_Temp.RestrictionStatus.MinAdvancedBookingOffset = iVorAnkunft.ToString();
                            }

                            if (iAmAnkunftstagFrist != -1)
                            {
                                AvailStatusMessage_Temp.RestrictionStatus.MaxAdvancedBookingOffset = iAmAnkunftstagFrist.ToString();
                            }

                            Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Add(AvailStatusMessage_Temp);
                            DateTime_LetztesDatum = DateTime_Temp;
                            iAnzahlTageLetzt = iAnzahlTage;
                            iMaxAufenthaltLetzt = iMaxAufenthalt;
                            bGesperrterAnreisetagLetzt = bGesperrterAnreisetag;
                            bGesperrterAbreisetagLetzt = bGesperrterAbreisetag;
                            iAmAnkunftstagLetzt = iAmAnkunftstagAktuell;
                        }
                    }
                }

                // Every message for this rate goes into one request. The rate is posted only if at
                // least one message was built, which needs a mapping code and at least one day in
                // range.
                if (Restriktionen_Temp.AvailStatusMessages.AvailStatusMessage.Count > 0)
                {
                    XmlSerializer XmlSerializer_Temp = new XmlSerializer(typeof(OTA_HotelAvailNotifRQ.Restriktionen));
                    string strXml = Functions_Temp.Get_ResponseXml(XmlSerializer_Temp, Restriktionen_Temp);

                    Functions_Temp.Write_ProtokollWebservice("Connect", strXml, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Request", sHotelId, "Google");
                    string strResponse = Functions_Temp.Send_Request("https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif", strXml, "", "", "application/xml", false, null, "POST", "", null, false, "");
                    Functions_Temp.Write_ProtokollWebservice("Connect", strResponse, "OTA_HotelAvailNotifRQ", "https://www.google.com/travel/hotels/uploads/ota/hotel_avail_notif Response", sHotelId, "Google");

                    // Same success rule as the change methods. Here there is no row state to keep,
                    // so a failure only mails support, except for internal processing errors.
                    if(strResponse.ToUpper().Contains("SUCCESS") == false)
                    {
                        if(strResponse.ToUpper().Contains("INTERNAL MESSAGE PROCESSING ERROR") == false)
                        {
                            Functions_Temp.Write_EmailFehlerConnectFuerSupport(sHotelId, strXml, strResponse, "Google", "");
                        }
                    }
                }
            }
            catch (Exception oException)
            {
                // Errors, including a failed post, are logged and mailed here and not thrown. The
                // caller's loop then moves on to the next rate.
                Functions_Temp.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Connect", GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
                Functions_Temp.Write_EmailFehler(sHotelId, GetType().ToString(), MethodBase.GetCurrentMethod().Name, oException.Message, oException.StackTrace);
            }
        }
    }
}
