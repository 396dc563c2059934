/*
 * Builds the booking engine's calendar of availability and prices for a date window.
 * Get_KalenderDaten first clamps the window and picks, for each requested room, the room
 * categories that fit its occupancy. While doing so it assembles SQL filter fragments for the
 * later price queries. It then walks the window year by year and day by day, recording for each
 * category its availability, arrival and departure locks, minimum and maximum stay, and
 * arrangement validity. Finally it merges all categories into one month-by-day list, keeping the
 * lowest price and the most permissive flags. Selections are read from IBE_Temp, which also
 * receives the calendar start and the month list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Linq;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using IxneDex.Database;
using static IxneDex.BusinessLayer.Admin.Arrangements.ArrangementZulassenFunctions;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt;
using IxneDex.BusinessLayer.Admin.Verfuegbarkeiten;
using IxneDex.BusinessLayer.Admin.Arrangements;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    public partial class BuchbareZimmerFunctions
    {
        /// <summary>
        /// Fills List_Zimmer of each requested room with one Kalender.Zimmer per matching category,
        /// each holding one Kalender.Tag per day of the window. It then rebuilds
        /// IBE_Temp.List_Monate from those days. start and end are parsed as dates. With
        /// bBelegungUebernehmen set, the adult counts are overwritten from the selected category or
        /// arrangement, and rooms with zero persons are matched against all categories.
        /// </summary>
        private void Get_KalenderDaten(List<Kalender.AnfrageZimmer> List_AnfrageZimmer, string start, string end, bool bBelegungUebernehmen = false)
        {
            // Created outside the try block because the catch handler uses it to write the error
            // log.
            Functions cls_Functions = new Functions();
            SqlFunctions cls_SqlFunctions = new SqlFunctions();

            try
            {
                // Convert.ToDateTime parses with the current culture. A string that cannot be
                // parsed throws here and ends the method through the catch block.
                DateTime DateTime_Start = Convert.ToDateTime(start);
                DateTime DateTime_End = Convert.ToDateTime(end);


                // Stored before the clamping below, so it keeps the requested start even when the
                // window is moved.
                IBE_Temp.DateTime_KalenderStart = DateTime_Start;

                // The span is taken before clamping so a moved window keeps its length. For
                // example, a 30-day request stays 30 days long after being moved.
                int iDaysBetween = DateTime_End.Subtract(DateTime_Start).Days;

                // The allowed range runs from today to 31 December of the year two years ahead. If
                // the start is outside it, the window restarts now and keeps its span. For
                // example, a start 10 days in the past with a 30-day span becomes today to today
                // plus 30 days.
                if (DateTime_Start.Date < DateTime.Now.Date || DateTime_Start.Date > new DateTime(DateTime.Now.AddYears(2).Year, 12, 31))
                {
                    // DateTime.Now carries a time of day. The day loops below compare on .Date, so
                    // the time does not shift which days are produced.
                    DateTime_Start = DateTime.Now;
                    DateTime_End = DateTime_Start.AddDays(iDaysBetween);
                }
                // Checked separately because a valid start can still have an end beyond the limit.
                // That also moves the whole window to start today.
                if (DateTime_End.Date < DateTime.Now.Date || DateTime_End.Date > new DateTime(DateTime.Now.AddYears(2).Year, 12, 31))
                {
                    DateTime_Start = DateTime.Now;
                    DateTime_End = DateTime_Start.AddDays(iDaysBetween);
                }

                // With no requested rooms, nothing is built and IBE_Temp.List_Monate is left
                // unchanged.
                if (List_AnfrageZimmer != null && List_AnfrageZimmer.Count > 0)
                {
                    // sProcedureVerfuegbar filters the PREISE query and sProcedureSpeziell filters
                    // the ARRANGEMENT_PREISE query. sKD collects the child price tiers of every
                    // room and later filters the supplement prices.
                    string sProcedureVerfuegbar = "";
                    string sProcedureSpeziell = "";
                    string sKD = "";

                    KategorieFunctions cls_KategorieFunctions = new KategorieFunctions();
                    VerfuegbarkeitenFunctions cls_VerfuegbarkeitenFunctions = new VerfuegbarkeitenFunctions();
                    AbreisetageFunctions cls_AbreisetageFunctions = new AbreisetageFunctions();
                    AnreisetageFunctions cls_AnreisetageFunctions = new AnreisetageFunctions();
                    MindestaufenthaltFunctions cls_MindestaufenthaltFunctions = new MindestaufenthaltFunctions();
                    ArrangementZulassenFunctions cls_ArrangementZulassenFunctions = new ArrangementZulassenFunctions();
                    ArrangementDatenFunctions cls_ArrangementDatenFunctions = new ArrangementDatenFunctions();
                    KontingentDatenFunctions cls_KontingentDatenFunctions = new KontingentDatenFunctions();
                    KinderpreisstufenFunctions cls_KinderpreisstufenFunctions = new KinderpreisstufenFunctions();

                    // Master data for the hotel is loaded once per call and shared by every
                    // requested room and every year.
                    List<Admin.Konfiguration.Kategorie> List_Kategorien = cls_KategorieFunctions.Get_Kategorieliste(IBE_Temp.sHotelId);
                    ArrangementZulassenListe cls_ArrangementZulassenListe = cls_ArrangementZulassenFunctions.Get_ArrangementZulassenListe(IBE_Temp.sHotelId, "IBE");
                    List<ArrangementDaten> List_Arrangements = cls_ArrangementDatenFunctions.Get_Arrangementliste(IBE_Temp.sHotelId);
                    List<KontingentDaten> List_KontingentDaten = cls_KontingentDatenFunctions.Get_KontingentListe(IBE_Temp.sHotelId);
                    List<Kinderpreisstufen> List_Kinderpreisstufen = cls_KinderpreisstufenFunctions.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);

                    // Guid.Parse throws on a value that is not a GUID, which ends the method
                    // through the catch block.
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sKategorieId) && List_Kategorien != null)
                    {
                        // Keeps only the selected category.
                        List_Kategorien = List_Kategorien.Where(x => x.Id == Guid.Parse(IBE_Temp.sKategorieId)).ToList();

                        // With occupancy taken over, every requested room gets the standard adult
                        // count of the selected category.
                        if (bBelegungUebernehmen && List_Kategorien != null && List_Kategorien.Count > 0)
                        {
                            foreach (Kalender.AnfrageZimmer cls_AnfrageZimmer in List_AnfrageZimmer)
                            {
                                cls_AnfrageZimmer.iAnzahlErwachsene = List_Kategorien[0].iStd;
                            }
                        }
                    }
                    // If an arrangement is also selected, its standard count is applied after the
                    // category's and replaces it.
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sArrangementId) && List_Arrangements != null)
                    {
                        // Keeps the selected arrangement only if it is active.
                        List_Arrangements = List_Arrangements.Where(x => x.Id == Guid.Parse(IBE_Temp.sArrangementId) && x.bAktiv == true).ToList();

                        if (bBelegungUebernehmen && List_Arrangements != null && List_Arrangements.Count > 0)
                        {
                            foreach (Kalender.AnfrageZimmer cls_AnfrageZimmer in List_AnfrageZimmer)
                            {
                                cls_AnfrageZimmer.iAnzahlErwachsene = List_Arrangements[0].iStd;
                            }
                        }
                    }
                    else
                    {
                        // Without a selected arrangement, only active arrangements that are not
                        // flagged bOffen are kept.
                        List_Arrangements = List_Arrangements.Where(x => x.bAktiv == true && x.bOffen == false).ToList();
                    }
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sBuchungsCode) && List_KontingentDaten != null)
                    {
                        // The booking code is compared trimmed and upper-cased. Contingents whose
                        // code is null yield null through ?. and never match.
                        List_KontingentDaten = List_KontingentDaten.Where(x => x.sBuchungscode?.Trim().ToUpper() == IBE_Temp.sBuchungsCode.Trim().ToUpper()).ToList();
                    }

                    // Preise
                    foreach (Kalender.AnfrageZimmer cls_AnfrageZimmer in List_AnfrageZimmer)
                    {
                        // kd is this room's child-tier clause, built fresh for each room, whereas
                        // sKD accumulates across all rooms.
                        string kd = "";
                        // Additional children are not part of this total. The category filter
                        // below weighs them separately.
                        int iGesamtPersonen = cls_AnfrageZimmer.iAnzahlErwachsene + cls_AnfrageZimmer.iAnzahlKinder;
                        List<Admin.Konfiguration.Kategorie> List_Kategorie = null;
                        // A room with no persons under occupancy takeover is matched against every
                        // remaining category without any occupancy check.
                        if (bBelegungUebernehmen && iGesamtPersonen == 0)
                        {
                            List_Kategorie = List_Kategorien;
                        }
                        else
                        {
                            // A category fits in three cases. The first is that the persons fit
                            // its min and max and the additional children fit iKinderMax. The
                            // second is that persons plus additional children fit min and max. The
                            // third is that persons plus the additional children beyond iKinderMax
                            // fit. For example, take min 2, max 3, iKinderMax 1, with 2 persons
                            // and 2 additional children. The first case fails (2 > 1) and the
                            // second fails (4 > 3), but the third gives 2 + (2 − 1) = 3 and
                            // passes.
                            List_Kategorie = List_Kategorien.Where(x => (x.iMin <= iGesamtPersonen && x.iMax >= iGesamtPersonen && x.iKinderMax >= cls_AnfrageZimmer.iAnzahlKinderZusaetzlich) ||
                                                                        (iAnzahlKinderZusaetzlich > 0 && x.iMin <= iGesamtPersonen + cls_AnfrageZimmer.iAnzahlKinderZusaetzlich && x.iMax >= iGesamtPersonen + cls_AnfrageZimmer.iAnzahlKinderZusaetzlich) ||
                                                                        (iAnzahlKinderZusaetzlich > 0 && x.iMin <= iGesamtPersonen + (cls_AnfrageZimmer.iAnzahlKinderZusaetzlich - x.iKinderMax) && x.iMax >= iGesamtPersonen + (cls_AnfrageZimmer.iAnzahlKinderZusaetzlich - x.iKinderMax))
                                                                  ).ToList();
                        }

                        // Ages exist for up to ten children. A child beyond the tenth keeps age 0
                        // in this switch.
                        for (int i = 1; i <= cls_AnfrageZimmer.iAnzahlKinder; i++)
                        {
                            int iAlter = 0;
                            switch (i)
                            {
                                case 1: { iAlter = cls_AnfrageZimmer.iAlterKind1; break; }
                                case 2: { iAlter = cls_AnfrageZimmer.iAlterKind2; break; }
                                case 3: { iAlter = cls_AnfrageZimmer.iAlterKind3; break; }
                                case 4: { iAlter = cls_AnfrageZimmer.iAlterKind4; break; }
                                case 5: { iAlter = cls_AnfrageZimmer.iAlterKind5; break; }
                                case 6: { iAlter = cls_AnfrageZimmer.iAlterKind6; break; }
                                case 7: { iAlter = cls_AnfrageZimmer.iAlterKind7; break; }
                                case 8: { iAlter = cls_AnfrageZimmer.iAlterKind8; break; }
                                case 9: { iAlter = cls_AnfrageZimmer.iAlterKind9; break; }
                                case 10: { iAlter = cls_AnfrageZimmer.iAlterKind10; break; }
                            }

                            // The first tier whose iVon to iBis range contains the age wins. A
                            // child without a matching tier adds no clause. Two children in the
                            // same tier repeat an identical OR term.
                            Kinderpreisstufen cls_Kinderpreisstufen = List_Kinderpreisstufen.FirstOrDefault(x => x.iVon <= iAlter && x.iBis >= iAlter);
                            if (cls_Kinderpreisstufen != null)
                            {
                                sKD = sKD + "KINDERPREISSTUFE_ID='" + cls_Kinderpreisstufen.Id + "' or ";
                                kd = kd + "KINDERPREISSTUFE_ID='" + cls_Kinderpreisstufen.Id + "' or ";
                            }
                        }

                        // Drops the trailing " or " (four characters) and wraps the remaining
                        // terms in parentheses.
                        if (!String.IsNullOrWhiteSpace(kd)) { kd = " (" + kd.Substring(0, kd.Length - 4) + ")"; }

                        if (List_Kategorie != null && List_Kategorie.Count > 0)
                        {
                            foreach (Admin.Konfiguration.Kategorie cls_Kategorie in List_Kategorie)
                            {
                                // Each fitting category becomes a room entry whose day list is
                                // filled by the per-year loop below.
                                cls_AnfrageZimmer.List_Zimmer.Add(new Kalender.Zimmer { KategorieId = cls_Kategorie.Id });
                                if (bBelegungUebernehmen && iGesamtPersonen == 0)
                                {
                                    // The zero-person case restricts prices only by category, with
                                    // no person count or price type.
                                    sProcedureVerfuegbar = sProcedureVerfuegbar + "KATEGORIE_ID='" + cls_Kategorie.Id + "' or ";
                                    sProcedureSpeziell = sProcedureSpeziell + "KATEGORIE_ID='" + cls_Kategorie.Id + "' or ";
                                }
                                else
                                {
                                    // Per-person (ProPerson) categories price by adult count. All
                                    // other kinds use the row with PERSONENANZAHL -1. Child tiers
                                    // (PREISTYP 1) are added in both cases.
                                    switch (cls_Kategorie.enumPreisArt)
                                    {
                                        // For a per-person category, base prices (PREISTYP 0) are
                                        // read from the row for the requested number of adults.
                                        case Admin.Konfiguration.Kategorie.EnumPreisArt.ProPerson:
                                            {
                                                if (kd != "")
                                                {
                                                    sProcedureVerfuegbar = sProcedureVerfuegbar + "(KATEGORIE_ID='" + cls_Kategorie.Id + "' and ((PERSONENANZAHL='" + cls_AnfrageZimmer.iAnzahlErwachsene + "' and PREISTYP='0') or (" + kd + " and PREISTYP='1'))) or ";
                                                }
                                                else
                                                {
                                                    sProcedureVerfuegbar = sProcedureVerfuegbar + "(KATEGORIE_ID='" + cls_Kategorie.Id + "' and PERSONENANZAHL='" + cls_AnfrageZimmer.iAnzahlErwachsene + "' and PREISTYP='0') or ";
                                                }
                                                break;
                                            }
                                        // For every other price kind, the base price comes from
                                        // the row with PERSONENANZAHL -1. Child-tier rows are
                                        // OR-ed in when this room has children with a matching
                                        // tier.
                                        default:
                                            {
                                                if (kd != "")
                                                {
                                                    sProcedureVerfuegbar = sProcedureVerfuegbar + "(KATEGORIE_ID='" + cls_Kategorie.Id + "' and ((PERSONENANZAHL='-1' and PREISTYP='0') or (" + kd + " and PREISTYP='1'))) or ";
                                                }
                                                else
                                                {
                                                    sProcedureVerfuegbar = sProcedureVerfuegbar + "(KATEGORIE_ID='" + cls_Kategorie.Id + "' and PERSONENANZAHL='-1' and PREISTYP='0') or ";
                                                }

                                                break;
                                            }
                                    }
                                    // Unlike the room price filter, the arrangement price filter
                                    // always selects by adult count, whatever the category's price
                                    // kind.
                                    if (kd != "")
                                    {
                                        sProcedureSpeziell = sProcedureSpeziell + "(KATEGORIE_ID='" + cls_Kategorie.Id + "' and ((PERSONENANZAHL='" + cls_AnfrageZimmer.iAnzahlErwachsene + "' and PREISTYP='0') or (" + kd + " and PREISTYP='1'))) or ";
                                    }
                                    else
                                    {
                                        sProcedureSpeziell = sProcedureSpeziell + "(KATEGORIE_ID='" + cls_Kategorie.Id + "' and PERSONENANZAHL='" + cls_AnfrageZimmer.iAnzahlErwachsene + "' and PREISTYP='0') or ";
                                    }
                                }
                            }
                        }
                    }

                    // Turns the accumulated terms into an " and (...)" suffix for the WHERE
                    // clause. If no category matched, it stays empty and the price query is not
                    // narrowed by category.
                    if (!String.IsNullOrWhiteSpace(sProcedureVerfuegbar))
                    {
                        sProcedureVerfuegbar = " and (" + sProcedureVerfuegbar.Substring(0, sProcedureVerfuegbar.Length - 4) + ")";
                    }
                    if (!String.IsNullOrWhiteSpace(sProcedureSpeziell))
                    {
                        sProcedureSpeziell = " and (" + sProcedureSpeziell.Substring(0, sProcedureSpeziell.Length - 4) + ")";
                    }

                    // Verfügbarkeiten
                    Admin.Verfuegbarkeiten.Verfuegbarkeiten cls_Verfuegbarkeiten = null;
                    // Declared once, then reset for each category inside the day loop so that a
                    // category without entries does not inherit the previous category's data.
                    AbreisetageKategorie cls_Abreisetage = null;
                    AnreisetageKategorie cls_Anreisetage = null;
                    MindestaufenthaltKategorie cls_Mindestaufenthalt = null;

                    // Availability, lock and stay data are stored per year, so the window is
                    // processed in yearly slices.
                    for (int iJahr = DateTime_Start.Year; iJahr <= DateTime_End.Year; iJahr++)
                    {
                        DateTime DateTime_Temp_Start = DateTime_Start;
                        DateTime DateTime_Temp_End = DateTime_End;
                        // For example, a window from 20 December to 10 January is split into 20–31
                        // December in the first year and 1–10 January in the second.
                        if (iJahr != DateTime_Temp_Start.Year) { DateTime_Temp_Start = new DateTime(iJahr, 1, 1); }
                        if (iJahr != DateTime_Temp_End.Year) { DateTime_Temp_End = new DateTime(iJahr, 12, 31); }

                        // This year's arrangement allowance, if any, supplies the per-day "only
                        // arrangements" flag.
                        Zulassen cls_Zulassen = null;
                        if (cls_ArrangementZulassenListe != null && cls_ArrangementZulassenListe.L_Z != null)
                        {
                            cls_Zulassen = cls_ArrangementZulassenListe.L_Z.FirstOrDefault(x => x.iJahr == iJahr);
                        }

                        // These lists are loaded once per year and searched per category by KId
                        // below.
                        Verfuegbarkeitenliste cls_Verfuegbarkeiten_1 = cls_VerfuegbarkeitenFunctions.Get_Verfuegbarkeitenliste(IBE_Temp.sHotelId, "IBE", iJahr);
                        Abreisetage cls_Abreisetage_1 = cls_AbreisetageFunctions.Get_Abreisetage(iJahr, IBE_Temp.sHotelId, "IBE");
                        Anreisetage cls_Anreisetage_1 = cls_AnreisetageFunctions.Get_Anreisetage(iJahr, IBE_Temp.sHotelId, "IBE");
                        Mindestaufenthalt cls_Mindestaufenthalt_1 = cls_MindestaufenthaltFunctions.Get_Mindestaufenthalt(IBE_Temp.sHotelId, "IBE", iJahr);
                        // Validity is loaded for this year and the next because an arrangement
                        // starting late in the year can run into January. The night loop below
                        // chooses the table by each night's year.
                        DataTable dt_Arrangements = cls_SqlFunctions.Get_DataFromDatabase("select * from Get_ArrangementGueltig('" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "', '" + iJahr.ToString() + "')");
                        DataTable dt_Arrangements2 = cls_SqlFunctions.Get_DataFromDatabase("select * from Get_ArrangementGueltig('" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "', '" + (iJahr + 1).ToString() + "')");
                        // Each contingent row holds one column per day of the year. For example, 1
                        // February has DayOfYear 32, which gives the column TAG032.
                        DataTable dt_Kontingent_Verfuegbarkeit = cls_SqlFunctions.Get_DataFromDatabase("select * from KONTINGENT_VERFUEGBARKEIT where HOTEL_ID='" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "' and JAHR='" + iJahr.ToString() + "'");
                        foreach (Kalender.AnfrageZimmer cls_AnfrageZimmer in List_AnfrageZimmer)
                        {
                            int iGesamtPersonen = cls_AnfrageZimmer.iAnzahlErwachsene + cls_AnfrageZimmer.iAnzahlKinder;
                            List<ArrangementDaten> List_Arrangements_1 = null;
                            if (bBelegungUebernehmen && iGesamtPersonen == 0)
                            {
                                List_Arrangements_1 = List_Arrangements;
                            }
                            else
                            {
                                // Arrangements must accept the room's total persons unless the
                                // room is a zero-person takeover, which keeps them all.
                                List_Arrangements_1 = List_Arrangements.Where(x => x.iMin <= iGesamtPersonen && x.iMax >= iGesamtPersonen).ToList();
                            }
                            // Any children, including additional ones, remove arrangements flagged
                            // bOhneKinder.
                            if (cls_AnfrageZimmer.iAnzahlKinder > 0 || cls_AnfrageZimmer.iAnzahlKinderZusaetzlich > 0) 
                            { 
                                List_Arrangements_1 = List_Arrangements_1.Where(x => x.bOhneKinder == false).ToList(); 
                            }

                            foreach (Kalender.Zimmer kategorie in cls_AnfrageZimmer.List_Zimmer)
                            {
                                // Verfuegbarkeiten
                                cls_Verfuegbarkeiten = null;
                                cls_Abreisetage = null;
                                cls_Anreisetage = null;
                                cls_Mindestaufenthalt = null;
                                if (cls_Verfuegbarkeiten_1 != null && cls_Verfuegbarkeiten_1.L_V != null)
                                {
                                    cls_Verfuegbarkeiten = cls_Verfuegbarkeiten_1.L_V.FirstOrDefault(x => x.KId == kategorie.KategorieId);
                                }
                                if (cls_Abreisetage_1 != null && cls_Abreisetage_1.L_AbK != null)
                                {
                                    cls_Abreisetage = cls_Abreisetage_1.L_AbK.FirstOrDefault(x => x.KId == kategorie.KategorieId);
                                }
                                if (cls_Anreisetage_1 != null && cls_Anreisetage_1.L_AnK != null)
                                {
                                    cls_Anreisetage = cls_Anreisetage_1.L_AnK.FirstOrDefault(x => x.KId == kategorie.KategorieId);
                                }
                                if (cls_Mindestaufenthalt_1 != null && cls_Mindestaufenthalt_1.L_MK != null)
                                {
                                    cls_Mindestaufenthalt = cls_Mindestaufenthalt_1.L_MK.FirstOrDefault(x => x.KId == kategorie.KategorieId);
                                }

                                // Inclusive on both ends, one Kalender.Tag per day of the yearly
                                // slice.
                                for (DateTime DateTime_Temp = DateTime_Temp_Start.Date; DateTime_Temp.Date <= DateTime_Temp_End.Date; DateTime_Temp = DateTime_Temp.AddDays(1))
                                {
                                    int iVerfuegbarkeit_Temp = 0;
                                    int iBelegt = 0;
                                    // Starts bookable for arrangements. Only the arrangement check
                                    // below clears that flag.
                                    Kalender.Tag cls_Tag = new Kalender.Tag { Datum = DateTime_Temp, bArrangementBuchbar = true };

                                    // iBelegt sums the day's allotment over all contingents in the
                                    // list. iVerfuegbarkeit_Temp keeps the count of the last
                                    // contingent that has a row.
                                    foreach (KontingentDaten cls_KontingentDaten_1 in List_KontingentDaten)
                                    {
                                        if (dt_Kontingent_Verfuegbarkeit != null && dt_Kontingent_Verfuegbarkeit.Rows.Count > 0)
                                        {
                                            var rows = dt_Kontingent_Verfuegbarkeit.Select("KONTINGENT_ID='" + cls_KontingentDaten_1.Id + "'");
                                            if (rows != null && rows.Length > 0)
                                            {
                                                // The day's column is read by day-of-year. The
                                                // helper converts a null cell before
                                                // Convert.ToInt32.
                                                int iAnzahl = Convert.ToInt32(cls_Functions.Check_NullValues(rows[0]["TAG" + DateTime_Temp.DayOfYear.ToString().PadLeft(3, '0')], "INT"));
                                                iVerfuegbarkeit_Temp = iAnzahl;
                                                iBelegt += iAnzahl;
                                            }
                                        }
                                    }


                                    // With a booking code and at least one matching contingent,
                                    // the day shows that contingent's allotment. The list was
                                    // filtered to the code above.
                                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sBuchungsCode) && List_KontingentDaten != null && List_KontingentDaten.Count > 0)
                                    {
                                        cls_Tag.iVerfuegbarkeit = iVerfuegbarkeit_Temp;
                                    }
                                    else if (cls_Verfuegbarkeiten != null && cls_Verfuegbarkeiten.L_V != null)
                                    {
                                        // Without a booking code, the free rooms are general
                                        // availability minus the contingent allotments. For
                                        // example, 10 rooms with contingents of 3 and 2 leave 5.
                                        // With a code but no matching contingent, the list is
                                        // empty, iBelegt is 0 and the full availability shows.
                                        Admin.Verfuegbarkeiten.Verfuegbarkeit cls_Verfuegbarkeit = cls_Verfuegbarkeiten.L_V.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                                        if (cls_Verfuegbarkeit != null)
                                        {
                                            cls_Tag.iVerfuegbarkeit = cls_Verfuegbarkeit.iAnz - iBelegt;
                                        }
                                    }

                                    // An entry for the date copies its bAktiv flag into the
                                    // departure lock. Without an entry, the lock keeps its
                                    // default.
                                    if (cls_Abreisetage != null && cls_Abreisetage.L_A != null)
                                    {
                                        Aktiv cls_Aktiv = cls_Abreisetage.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                                        if (cls_Aktiv != null)
                                        {
                                            cls_Tag.bAbreiseGesperrt = cls_Aktiv.bAktiv;
                                        }
                                    }
                                    // Same lookup for arrival locks.
                                    if (cls_Anreisetage != null && cls_Anreisetage.L_A != null)
                                    {
                                        Aktiv cls_Aktiv = cls_Anreisetage.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                                        if (cls_Aktiv != null)
                                        {
                                            cls_Tag.bAnreiseGesperrt = cls_Aktiv.bAktiv;
                                        }
                                    }
                                    // A date-specific minimum stay is copied when one is stored
                                    // for this category.
                                    if (cls_Mindestaufenthalt != null && cls_Mindestaufenthalt.L_MD != null)
                                    {
                                        MindestaufenthaltDatum cls_MindestaufenthaltDatum = cls_Mindestaufenthalt.L_MD.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                                        if (cls_MindestaufenthaltDatum != null)
                                        {
                                            cls_Tag.iMindestaufenthalt = cls_MindestaufenthaltDatum.iAnz;
                                        }
                                    }
                                    // Marks days on which only arrangements may be booked, from
                                    // the yearly allowance list.
                                    if (cls_Zulassen != null && cls_Zulassen.L_A != null)
                                    {
                                        Aktiv cls_Aktiv = cls_Zulassen.L_A.FirstOrDefault(x => x.Datum.Date == DateTime_Temp.Date);
                                        if (cls_Aktiv != null)
                                        {
                                            cls_Tag.bNurArrangements = cls_Aktiv.bAktiv;
                                        }
                                    }

                                    // The arrangement check runs only when an arrangement is
                                    // selected and the day has free rooms.
                                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sArrangementId) && cls_Tag.iVerfuegbarkeit > 0)
                                    {
                                        // bArrangementErstbar says whether a full arrangement stay
                                        // can start on this day. bArrangementBuchbar says whether
                                        // the arrival night itself is valid.
                                        bool bArrangementErstbar = false;
                                        bool bArrangementBuchbar = false;
                                        if (List_Arrangements_1 != null && List_Arrangements_1.Count > 0)
                                        {
                                            foreach (ArrangementDaten cls_ArrangementDaten_Check in List_Arrangements_1)
                                            {
                                                // Reset for each arrangement, so after the loop it
                                                // holds the outcome of the last arrangement checked.
                                                // bArrangementBuchbar stays true once any
                                                // arrangement sets it.
                                                bArrangementErstbar = true;
                                                // Every night of the arrangement's length must be
                                                // valid. For example, a 7-night stay from 28
                                                // December checks four nights in this year's table
                                                // and three in next year's.
                                                for (DateTime DateTime_Temp_2 = DateTime_Temp.Date; DateTime_Temp_2 < DateTime_Temp.Date.AddDays(cls_ArrangementDaten_Check.iAnzNaechte); DateTime_Temp_2 = DateTime_Temp_2.AddDays(1))
                                                {
                                                    bool bArrangementGueltig = false;
                                                    if (DateTime_Temp_2.Year == iJahr)
                                                    {
                                                        bArrangementGueltig = GetArrangementAktiv(DateTime_Temp_2, dt_Arrangements, cls_ArrangementDaten_Check.Id, kategorie.KategorieId, cls_AnfrageZimmer.iAnzahlErwachsene, false);
                                                    }
                                                    else
                                                    {
                                                        bArrangementGueltig = GetArrangementAktiv(DateTime_Temp_2, dt_Arrangements2, cls_ArrangementDaten_Check.Id, kategorie.KategorieId, cls_AnfrageZimmer.iAnzahlErwachsene, false);
                                                    }
                                                    if (!bArrangementGueltig)
                                                    {
                                                        bArrangementErstbar = false;
                                                        break;
                                                    }
                                                    // The arrival night is checked first. If it passed,
                                                    // the arrangement is bookable on this day even if a
                                                    // later night fails.
                                                    if (DateTime_Temp_2.Date == DateTime_Temp.Date)
                                                    {
                                                        bArrangementBuchbar = true;
                                                    }
                                                }
                                                if (bArrangementErstbar)
                                                {
                                                    // A valid arrangement stay sets the day's minimum
                                                    // stay to the arrangement's number of nights,
                                                    // replacing any date-specific minimum.
                                                    cls_Tag.iMindestaufenthalt = cls_ArrangementDaten_Check.iAnzNaechte;

                                                    if (cls_ArrangementDaten_Check.bVerlaengerbar == true)
                                                    {
                                                        // An extendable arrangement allows up to nights plus
                                                        // extension nights. The loop checks the extension
                                                        // nights that follow the base stay.
                                                        cls_Tag.iMaximalaufenthalt = cls_ArrangementDaten_Check.iAnzNaechte + cls_ArrangementDaten_Check.iAnzVerlaengerung;
                                                        for (DateTime DateTime_Temp_3 = DateTime_Temp.Date.AddDays(cls_ArrangementDaten_Check.iAnzNaechte); DateTime_Temp_3 < DateTime_Temp.AddDays(cls_ArrangementDaten_Check.iAnzNaechte + cls_ArrangementDaten_Check.iAnzVerlaengerung); DateTime_Temp_3 = DateTime_Temp_3.AddDays(1))
                                                        {
                                                            bool bArrangementGueltig = false;
                                                            if (DateTime_Temp_3.Year == iJahr)
                                                            {
                                                                bArrangementGueltig = GetArrangementAktiv(DateTime_Temp_3, dt_Arrangements, cls_ArrangementDaten_Check.Id, kategorie.KategorieId, cls_AnfrageZimmer.iAnzahlErwachsene, true);
                                                            }
                                                            else
                                                            {
                                                                bArrangementGueltig = GetArrangementAktiv(DateTime_Temp_3, dt_Arrangements2, cls_ArrangementDaten_Check.Id, kategorie.KategorieId, cls_AnfrageZimmer.iAnzahlErwachsene, true);
                                                            }
                                                            if (!bArrangementGueltig)
                                                            {
                                                                // An invalid extension night sets the maximum to the
                                                                // number of days from arrival to that night. For
                                                                // example, with 3 nights plus 4 extensions, an
                                                                // invalid first extension night gives 3. That is not
                                                                // above the minimum of 3, so arrival is locked.
                                                                cls_Tag.iMaximalaufenthalt = DateTime_Temp_3.Subtract(DateTime_Temp).Days;
                                                                if (cls_Tag.iMaximalaufenthalt <= cls_Tag.iMindestaufenthalt)
                                                                {
                                                                    cls_Tag.bAnreiseGesperrt = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // A stay that cannot be extended has a maximum equal
                                                        // to its minimum.
                                                        cls_Tag.iMaximalaufenthalt = cls_ArrangementDaten_Check.iAnzNaechte;
                                                    }

                                                    // The arrangement's weekday flags decide whether
                                                    // arrival is allowed on this weekday. A weekday that
                                                    // is not allowed locks arrival. Whether the case
                                                    // ends with break or continue, the loop moves on to
                                                    // the next arrangement.
                                                    switch (DateTime_Temp.DayOfWeek)
                                                    {
                                                        case DayOfWeek.Sunday:
                                                            {
                                                                if (cls_ArrangementDaten_Check.bAnSo == false) { cls_Tag.bAnreiseGesperrt = true; } else { break; }
                                                                continue;
                                                            }
                                                        case DayOfWeek.Monday:
                                                            {
                                                                if (cls_ArrangementDaten_Check.bAnMo == false) { cls_Tag.bAnreiseGesperrt = true; } else { break; }
                                                                continue;
                                                            }
                                                        case DayOfWeek.Tuesday:
                                                            {
                                                                if (cls_ArrangementDaten_Check.bAnDi == false) { cls_Tag.bAnreiseGesperrt = true; } else { break; }
                                                                continue;
                                                            }
                                                        case DayOfWeek.Wednesday:
                                                            {
                                                                if (cls_ArrangementDaten_Check.bAnMi == false) { cls_Tag.bAnreiseGesperrt = true; } else { break; }
                                                                continue;
                                                            }
                                                        case DayOfWeek.Thursday:
                                                            {
                                                                if (cls_ArrangementDaten_Check.bAnDo == false) { cls_Tag.bAnreiseGesperrt = true; } else { break; }
                                                                continue;
                                                            }
                                                        case DayOfWeek.Friday:
                                                            {
                                                                if (cls_ArrangementDaten_Check.bAnFr == false) { cls_Tag.bAnreiseGesperrt = true; } else { break; }
                                                                continue;
                                                            }
                                                        case DayOfWeek.Saturday:
                                                            {
                                                                if (cls_ArrangementDaten_Check.bAnSa == false) { cls_Tag.bAnreiseGesperrt = true; }
                                                                break;
                                                            }
                                                    }
                                                }
                                            }
                                        }
                                        // If no arrangement can start here, or the list is empty,
                                        // arrival is locked.
                                        if (bArrangementErstbar == false)
                                        {
                                            cls_Tag.bAnreiseGesperrt = true;
                                        }
                                        // A day where no arrangement's arrival night is valid is
                                        // later hidden from availability in the merge step.
                                        if (bArrangementBuchbar == false)
                                        {
                                            cls_Tag.bArrangementBuchbar = false;
                                        }
                                    }

                                    // Days are appended in date order, year slice after year
                                    // slice, so each category's list covers the whole window.
                                    kategorie.List_Tage.Add(cls_Tag);
                                }
                            }
                        }
                    }

                    // Monateliste erstellen
                    IBE_Temp.List_Monate = new List<Monat>();

                    // Whole months are built, from the first of the start month to the last day of
                    // the end month. Days outside the window have no Kalender.Tag and keep the
                    // defaults below.
                    for (DateTime DateTime_Temp = new DateTime(DateTime_Start.Year, DateTime_Start.Month, 1); DateTime_Temp <= new DateTime(DateTime_End.Year, DateTime_End.Month, DateTime.DaysInMonth(DateTime_End.Year, DateTime_End.Month)); DateTime_Temp = DateTime_Temp.AddMonths(1))
                    {
                        Monat monat = new Monat { List_Tage = new List<Tag>(), iMonat = DateTime_Temp.Month, iJahr = DateTime_Temp.Year };
                        // Day-of-year bounds of the month. For example, March in a leap year runs
                        // from 61 to 91, and 1 January plus 60 days gives 1 March.
                        int iTagVon = new DateTime(DateTime_Temp.Year, DateTime_Temp.Month, 1).DayOfYear;
                        int iTagBis = new DateTime(DateTime_Temp.Year, DateTime_Temp.Month, DateTime.DaysInMonth(DateTime_Temp.Year, DateTime_Temp.Month)).DayOfYear;
                        for (int iTemp = iTagVon; iTemp <= iTagBis; iTemp++)
                        {
                            DateTime DateTime_TempNew = new DateTime(DateTime_Temp.Year, 1, 1).AddDays(iTemp - 1);
                            // Each day starts in the most restrictive state: locked, minimum 99,
                            // maximum 0, unavailable, price 999999. The merge below relaxes it
                            // with the best value any category offers.
                            monat.List_Tage.Add(new Tag { iTag = DateTime_TempNew.Day, bAnreiseGesperrt = true, bAbreiseGesperrt = true, iMindestaufenthalt = 99, iMaximalaufenthalt = 0, bVerfuegbar = false, bVerfuegbarFuerAbreise = false, bNurArrangements = false, dPreis = 999999 });
                        }
                        IBE_Temp.List_Monate.Add(monat);
                    }

                    // Preise
                    DataTable dt_Preise = null;
                    DataTable dt_Arrangements_Pflicht = null;
                    DataTable dt_HPVPZ = null;
                    DataTable dt_HPVPZ_Dates = null;
                    // A selected arrangement takes its prices from ARRANGEMENT_PREISE, narrowed by
                    // the adult-count filter. Otherwise room prices come from PREISE together with
                    // the supplement tables.
                    if (!String.IsNullOrWhiteSpace(IBE_Temp.sArrangementId) && List_Arrangements != null && List_Arrangements.Count > 0)
                    {
                        // JAHR at or after the current year, so prices for past years are never
                        // loaded.
                        dt_Preise = cls_SqlFunctions.Get_DataFromDatabase("select * from ARRANGEMENT_PREISE where ARRANGEMENT_ID='" + cls_Functions.Check_Eingaben(IBE_Temp.sArrangementId) + "' and HOTEL_ID='" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "' and JAHR>='" + DateTime.Now.Year + "' and (PREISTYP='0' or PREISTYP='1')" + sProcedureSpeziell);
                    }
                    else
                    {
                        // Turns the collected child tiers into a filter that keeps base supplement
                        // rows plus rows for the requested children's tiers.
                        if (sKD != "") { sKD = sKD.Substring(0, sKD.Length - 4); sKD = " and (PREISTYP='0' or " + sKD + ")"; }
                        dt_Preise = cls_SqlFunctions.Get_DataFromDatabase("select * from PREISE where HOTEL_ID='" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "' and JAHR>='" + DateTime.Now.Year.ToString() + "' " + sProcedureVerfuegbar);
                        DataTable dt_Arrangements_Pflicht_1 = cls_SqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE where HOTEL_ID='" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "'");
                        dt_HPVPZ = cls_SqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_AKTIV where HOTEL_ID='" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "' and JAHR>='" + DateTime.Now.Year.ToString() + "'");
                        dt_HPVPZ_Dates = cls_SqlFunctions.Get_DataFromDatabase("select * from HPVPZUSCHLAEGE_PREISE where HOTEL_ID='" + cls_Functions.Check_Eingaben(IBE_Temp.sHotelId) + "' and JAHR>='" + DateTime.Now.Year + "'" + sKD);
                        // Only supplements flagged BUCHUNG_PFLICHT are kept. If none match,
                        // dt_Arrangements_Pflicht stays null and no supplement is added to the
                        // prices.
                        if (dt_Arrangements_Pflicht_1 != null)
                        {
                            var rows = dt_Arrangements_Pflicht_1.Select("BUCHUNG_PFLICHT='" + true + "'");
                            if (rows != null && rows.Length > 0)
                            {
                                dt_Arrangements_Pflicht = rows.CopyToDataTable();
                                if (dt_Arrangements_Pflicht == null || dt_Arrangements_Pflicht.Rows.Count == 0)
                                {
                                    dt_Arrangements_Pflicht = dt_Arrangements_Pflicht_1;
                                }
                            }
                        }
                    }

                    // Preise berechnen
                    dynamic objWetter = null;
                    // Weather is fetched at most once per call, and only when not hidden, when the
                    // window starts within five days and when both coordinates are present.
                    if (IBE_Temp.bWetterAusblenden == false && DateTime_Start.Date <= DateTime.Now.AddDays(5).Date && String.IsNullOrWhiteSpace(IBE_Temp.sLatitude) == false && String.IsNullOrWhiteSpace(IBE_Temp.sLongitude) == false)
                    {
                        objWetter = Get_Wetter(IBE_Temp.sLatitude, IBE_Temp.sLongitude, cls_Functions.Check_Eingaben(IBE_Temp.sHotelId));
                    }

                    // Merges every category of every requested room into the shared month-day
                    // entries.
                    foreach (Kalender.AnfrageZimmer cls_AnfrageZimmer in List_AnfrageZimmer)
                    {
                        foreach (Kalender.Zimmer kategorie in cls_AnfrageZimmer.List_Zimmer)
                        {
                            // Remembers whether the category's previous priced day was available.
                            // An unavailable day right after an available one can still serve as a
                            // departure day, so a sold-out day following bookable days becomes
                            // bookable for departure.
                            bool bVerfuegbarFuerAbreise_Temp = false;
                            foreach (Kalender.Tag tag in kategorie.List_Tage)
                            {
                                Monat monat = IBE_Temp.List_Monate.FirstOrDefault(x => x.iMonat == tag.Datum.Month && x.iJahr == tag.Datum.Year);
                                if (monat != null)
                                {
                                    Tag myTag = monat.List_Tage.FirstOrDefault(x => x.iTag == tag.Datum.Day);
                                    if (myTag != null)
                                    {
                                        // 999999 means no base price and 999 means no supplement
                                        // yet. Min_1 sums child room prices, Min_2 holds the
                                        // chosen supplement's adult price and Min_3 its child
                                        // total.
                                        double dPreis = 999999;
                                        double dPreis_NoFix_Min_1 = 0;
                                        double dPreis_NoFix_Min_2 = 999;
                                        double dPreis_NoFix_Min_3 = 0;
                                        // normale Preise
                                        if (dt_Preise != null)
                                        {
                                            // The lowest positive base price among this category's
                                            // rows for the year wins, and positive child-tier
                                            // prices are summed. For example, base rows of 120 and
                                            // 100 give 100, and child rows of 30 and 20 give 50.
                                            var rows = dt_Preise.Select("JAHR='" + tag.Datum.Year + "' and KATEGORIE_ID='" + kategorie.KategorieId + "'");
                                            if (rows != null)
                                            {
                                                for (int i = 0; i < rows.Length; i++)
                                                {
                                                    double dPreis_1 = Convert.ToDouble(rows[i]["TAG" + tag.Datum.DayOfYear.ToString().PadLeft(3, '0')].ToString());
                                                    int iPreisTyp = Convert.ToInt32(rows[i]["PREISTYP"].ToString());
                                                    Guid kId_Temp = (Guid)rows[i]["KINDERPREISSTUFE_ID"];

                                                    if (iPreisTyp == 0)
                                                    {
                                                        if (dPreis_1 > 0 && dPreis_1 < dPreis) { dPreis = dPreis_1; }
                                                    }
                                                    if (iPreisTyp == 1)
                                                    {
                                                        if (dPreis_1 > 0)
                                                        {
                                                            dPreis_NoFix_Min_1 = dPreis_NoFix_Min_1 + dPreis_1;
                                                        }
                                                    }
                                                }
                                            }
                                            // Each mandatory supplement applies either all year
                                            // (DURCHGEHEND_GUELTIG) or, otherwise, on days whose
                                            // flag column is set in HPVPZUSCHLAEGE_AKTIV.
                                            if (dt_Arrangements_Pflicht != null)
                                            {
                                                for (int i = 0; i < dt_Arrangements_Pflicht.Rows.Count; i++)
                                                {
                                                    Guid HPVPZUschlagId = (Guid)cls_Functions.Check_NullValues(dt_Arrangements_Pflicht.Rows[i]["ID"], "GUID");
                                                    bool bAllgemein = Convert.ToBoolean(cls_Functions.Check_NullValues(dt_Arrangements_Pflicht.Rows[i]["DURCHGEHEND_GUELTIG"], "BOOL"));
                                                    if (bAllgemein == false)
                                                    {
                                                        var list = dt_HPVPZ.Select("HPVPZUSCHLAG_ID='" + HPVPZUschlagId + "' and JAHR='" + tag.Datum.Year + "'");
                                                        if (list != null && list.Length > 0)
                                                        {
                                                            bAllgemein = Convert.ToBoolean(cls_Functions.Check_NullValues(list[0]["TAG" + tag.Datum.DayOfYear.ToString().PadLeft(3, '0')], "BOOL"));
                                                        }
                                                    }
                                                    if (bAllgemein && dt_HPVPZ_Dates != null)
                                                    {
                                                        var list = dt_HPVPZ_Dates.Select("HPVPZUSCHLAG_ID='" + HPVPZUschlagId + "' and JAHR='" + tag.Datum.Year + "'");
                                                        if (list != null)
                                                        {
                                                            // For one supplement, the adult price comes from the
                                                            // last base row read and the child prices are summed
                                                            // over its tier rows.
                                                            double dPreis_NoFix_Min_Temp_1 = 0;
                                                            double dPreis_NoFix_Min_Temp_2 = 0;
                                                            for (int i2 = 0; i2 < list.Length; i2++)
                                                            {
                                                                double dPreis_1 = Convert.ToDouble(list[i2]["TAG" + tag.Datum.DayOfYear.ToString().PadLeft(3, '0')].ToString());
                                                                int iPreisTyp_1 = Convert.ToInt32(list[i2]["PREISTYP"].ToString());
                                                                Guid kId_Temp = (Guid)list[i2]["KINDERPREISSTUFE_ID"];
                                                                if (iPreisTyp_1 == 0)
                                                                {
                                                                    dPreis_NoFix_Min_Temp_1 = dPreis_1;
                                                                }
                                                                if (iPreisTyp_1 == 1)
                                                                {
                                                                    dPreis_NoFix_Min_Temp_2 = dPreis_NoFix_Min_Temp_2 + dPreis_1;
                                                                }
                                                            }
                                                            // Keeps the supplement whose adult plus child total
                                                            // is lowest. For example, one at 15 + 10 = 25 loses
                                                            // to one at 20 + 0 = 20. The first candidate is
                                                            // compared against 999 + 0.
                                                            if ((dPreis_NoFix_Min_Temp_1 + dPreis_NoFix_Min_Temp_2) < (dPreis_NoFix_Min_2 + dPreis_NoFix_Min_3))
                                                            {
                                                                dPreis_NoFix_Min_2 = dPreis_NoFix_Min_Temp_1;
                                                                dPreis_NoFix_Min_3 = dPreis_NoFix_Min_Temp_2;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The adult supplement is charged per adult. For
                                            // example, a room at 100 with a supplement of 20 for 2
                                            // adults gives 140.
                                            if (dPreis_NoFix_Min_2 != 999 && dPreis != 999 && dPreis != 999999)
                                            {
                                                dPreis = dPreis + (dPreis_NoFix_Min_2 * cls_AnfrageZimmer.iAnzahlErwachsene);
                                            }

                                            // Child room prices and the child supplement are added
                                            // only when child room prices exist. Continuing the
                                            // example, a child price of 50 and a child supplement
                                            // of 10 give 200.
                                            if (dPreis != 999 && dPreis != 999999 && dPreis_NoFix_Min_1 != 999 && dPreis_NoFix_Min_1 != 0)
                                            {
                                                dPreis = dPreis + dPreis_NoFix_Min_1;
                                                if (dPreis_NoFix_Min_3 != 0) { dPreis = dPreis + dPreis_NoFix_Min_3; }
                                            }
                                        }
                                        // Days without a real price are skipped entirely, which
                                        // also leaves the departure tracking flag unchanged.
                                        if (dPreis > 0 && dPreis != 999 && dPreis != 999999)
                                        {
                                            // The day keeps the lowest price among categories with
                                            // free rooms.
                                            if (dPreis > 0 && dPreis < myTag.dPreis && tag.iVerfuegbarkeit > 0) { myTag.dPreis = dPreis; }

                                            // One available category makes the day available. The
                                            // merged day takes any unlocked state, the smallest
                                            // minimum stay and the largest maximum stay.
                                            if (tag.iVerfuegbarkeit > 0)
                                            {
                                                myTag.bVerfuegbar = true;
                                                if (!tag.bAbreiseGesperrt) { myTag.bAbreiseGesperrt = false; }
                                                if (!tag.bAnreiseGesperrt) { myTag.bAnreiseGesperrt = false; }
                                                if (tag.iMindestaufenthalt < myTag.iMindestaufenthalt) { myTag.iMindestaufenthalt = tag.iMindestaufenthalt; }
                                                if (tag.iMaximalaufenthalt > myTag.iMaximalaufenthalt) { myTag.iMaximalaufenthalt = tag.iMaximalaufenthalt; }
                                                // With a selected arrangement, a day whose arrival
                                                // night is invalid is shown as unavailable despite
                                                // free rooms.
                                                if (!String.IsNullOrWhiteSpace(IBE_Temp.sArrangementId) && List_Arrangements != null && List_Arrangements.Count > 0 && !tag.bArrangementBuchbar)
                                                {
                                                    myTag.bVerfuegbar = false;
                                                }
                                            }
                                            else if (bVerfuegbarFuerAbreise_Temp)
                                            {
                                                myTag.bVerfuegbarFuerAbreise = true;
                                                if (!tag.bAbreiseGesperrt) { myTag.bAbreiseGesperrt = false; }
                                            }

                                            if (myTag.bVerfuegbar)
                                            {
                                                // Weather is attached only to available days within
                                                // the next five days.
                                                if (tag.Datum.Date <= DateTime.Now.AddDays(5).Date && objWetter != null)
                                                {
                                                    string sIcon = "";
                                                    string sTemperatur = "";
                                                    Get_Wetter(ref sIcon, ref sTemperatur, objWetter, tag.Datum.Date);
                                                    if (!String.IsNullOrWhiteSpace(sIcon) && !String.IsNullOrWhiteSpace(sTemperatur))
                                                    {
                                                        myTag.sWetterIcon = sIcon;
                                                        myTag.sTemperatur = sTemperatur;
                                                    }
                                                }
                                                bVerfuegbarFuerAbreise_Temp = true;
                                            }
                                            else {
                                                bVerfuegbarFuerAbreise_Temp = false;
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
                // Errors are logged with the hotel, class and method and are not rethrown. Callers
                // see whatever IBE_Temp held when the failure happened.
                cls_Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }
        }
    }
}
