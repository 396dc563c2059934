/*
 * Replaces a hotel's room categories with ones built from newline-separated configuration text and
 * returns a status string. Update_Kategorie first deletes every existing category of the hotel
 * through the admin KategorieFunctions. It then parses the text in one of two formats. "V3" reads
 * pipe-separated rows with pax flags and a type code. The other format reads numbered
 * '&'-separated setting lines with keys suffixed by the category number. Each created category is
 * inserted immediately, and its new Guid is written into the caller's Kategorie_Ids array at the
 * position of its source line.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using System;
using System.Linq;

namespace IxneDex.BusinessLayer.Webservice.Konfiguration
{
    using Kategorie = global::IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie;
    /// <summary>
    /// Stateless webservice-side wrapper; each call creates its own Functions helper and admin
    /// KategorieFunctions instance.
    /// </summary>
    public class KategorieFunctions
    {
        public KategorieFunctions() { }

        /// <summary>
        /// Kategorie_Ids is replaced, not filled: its length is the number of lines (V3) or the
        /// highest used category number (other format), and slots for skipped lines stay
        /// Guid.Empty. When sKategorieKonfig is blank, nothing is deleted, Kategorie_Ids keeps the
        /// caller's array and the success text is returned. Any exception is logged, mailed and
        /// turned into the error text instead of being rethrown.
        /// </summary>
        public string Update_Kategorie(ref Guid[] Kategorie_Ids, string sHotelId, string sVersion, string sKategorieKonfig, string sKategorieBeschreibung, string sHotDeal)
        {
            Functions oFunctions = new Functions();
            try
            {
                // A blank configuration skips the whole update, so existing categories survive an
                // empty call.
                if (!string.IsNullOrWhiteSpace(sKategorieKonfig))
                {
                    // Lines are split on '\n' only, so a "\r\n" source leaves a trailing '\r' on
                    // each line.
                    string[] sZeile = sKategorieKonfig.Split(Convert.ToChar("\n"));
                    string[] sZeile2 = new string[0];
                    // Descriptions are optional; with none, sZeile2 stays empty and every
                    // description length check below fails, leaving texts at their defaults.
                    if (!string.IsNullOrWhiteSpace(sKategorieBeschreibung))
                    {
                        sZeile2 = sKategorieBeschreibung.Split(Convert.ToChar("\n"));
                    }
                    Admin.Konfiguration.KategorieFunctions oFunctionsKategorie = new Admin.Konfiguration.KategorieFunctions();
                    // All existing categories of the hotel are removed before any insert, in both
                    // formats. A failure later in the loop therefore returns the error text with
                    // these deletions and any inserts made so far already applied.
                    foreach (Admin.Konfiguration.Kategorie oItem in oFunctionsKategorie.Get_Kategorieliste(sHotelId, false, ""))
                    {
                        oFunctionsKategorie.Delete_Kategorie(oItem, "", "Update");
                    }
                    // Any sVersion other than exactly "V3" (case-sensitive) takes the
                    // settings-line format below.
                    if (sVersion == "V3")
                    {
                        // One slot per line, so Kategorie_Ids[i] always refers to line i of
                        // sKategorieKonfig, including skipped lines.
                        Kategorie_Ids = new Guid[sZeile.Length];
                        for (int i = 0; i < sZeile.Length; i++)
                        {
                            if (oFunctions.Get_Daten(sZeile, i) != "")
                            {
                                // A V3 row is pipe-separated: column 1 holds the status and type
                                // code, columns 2 to 5 the pax flags, 6 and 7 the name additions,
                                // and 8 the replace flag.
                                string[] sZeile3 = oFunctions.Get_Daten(sZeile, i).Split(Convert.ToChar("|"));
                                var vGuid = Guid.Empty;
                                // Rows marked DELETED create no category and keep Guid.Empty in
                                // their slot.
                                if (oFunctions.Get_DatenTeil(sZeile3, 1, 0, 7).Trim().ToUpper() != "DELETED")
                                {
                                    bool bHotDeal = false;
                                    // Column 6 is checked case-insensitively for "HOT DEAL". Such
                                    // rows are skipped like deleted ones, and sHotDeal is not
                                    // consulted.
                                    if (oFunctions.Get_Daten(sZeile3, 6).Trim().ToUpper().Contains("HOT DEAL"))
                                    {
                                        bHotDeal = true;
                                    }
                                    if (!bHotDeal)
                                    {
                                        // Every field is reset explicitly so that the flags,
                                        // counts and texts not set by the row start from a known
                                        // value.
                                        Kategorie oKategorie = new Kategorie();
                                        vGuid = Guid.NewGuid();
                                        oKategorie.Id = vGuid;
                                        oKategorie.sHotelId = sHotelId;
                                        {
                                            oKategorie.bAllergikerbettwaesche = false;
                                            oKategorie.bBadewanne = false;
                                            oKategorie.bBalkon = false;
                                            oKategorie.bDoppelbett = false;
                                            oKategorie.bDusche = false;
                                            oKategorie.bEinzelbett = false;
                                            oKategorie.bFernseher = false;
                                            oKategorie.bInternet = false;
                                            oKategorie.bKaffeemaschine = false;
                                            oKategorie.bKingSizeBett = false;
                                            oKategorie.bKlimaanlage = false;
                                            oKategorie.bKueche = false;
                                            oKategorie.bKuehlschrank = false;
                                            oKategorie.bMikrowelle = false;
                                            oKategorie.bMinibar = false;
                                            oKategorie.bNichtraucherzimmer = false;
                                            oKategorie.bRaucherzimmer = false;
                                            oKategorie.bSafe = false;
                                            oKategorie.bSitzbereich = false;
                                            oKategorie.bSpuelmaschine = false;
                                            oKategorie.bTerrasse = false;
                                            oKategorie.bWaschmaschine = false;
                                            oKategorie.bWasserkocher = false;
                                            oKategorie.bWhirlpool = false;
                                            oKategorie.bBarrierefrei = false;
                                            oKategorie.bFoehn = false;
                                            oKategorie.bSauna = false;

                                            oKategorie.enumPreisArt = Kategorie.EnumPreisArt.ProPerson;
                                            oKategorie.iAnzZimmer = 0;
                                            oKategorie.iMax = 0;
                                            oKategorie.iMin = 0;
                                            oKategorie.iStd = 0;
                                            // Sorting follows the line index, so categories keep
                                            // the order of the source text.
                                            oKategorie.iSortierung = i;

                                            oKategorie.sBesDe = ""; oKategorie.sBesEn = ""; oKategorie.sBesFr = ""; oKategorie.sBesIt = ""; oKategorie.sBesNl = ""; oKategorie.sBesPl = ""; oKategorie.sBesEs = "";
                                            oKategorie.sBezDe = ""; oKategorie.sBezEn = ""; oKategorie.sBezFr = ""; oKategorie.sBezIt = ""; oKategorie.sBezNl = ""; oKategorie.sBezPl = ""; oKategorie.sBezEs = "";
                                        }
                                        // Columns 2 to 5 flag whether 1 to 4 persons are allowed.
                                        // iMin ends at the lowest flagged count and iMax at the
                                        // highest. For example, flags only in columns 3 and 4 give
                                        // iMin 2 and iMax 3. With no flag set, both stay 0.
                                        if (oFunctions.Get_DatenTeil(sZeile3, 2, -1, -1).ToUpper() == "J")
                                        {
                                            oKategorie.iMax = 1;
                                            oKategorie.iMin = 1;
                                        }
                                        // Later flags only raise iMax; iMin is set here only if no
                                        // smaller count was flagged before.
                                        if (oFunctions.Get_DatenTeil(sZeile3, 3, -1, -1).ToUpper() == "J")
                                        {
                                            oKategorie.iMax = 2;
                                            if (oKategorie.iMin == 0) oKategorie.iMin = 2;
                                        }
                                        if (oFunctions.Get_DatenTeil(sZeile3, 4, -1, -1).ToUpper() == "J")
                                        {
                                            oKategorie.iMax = 3;
                                            if (oKategorie.iMin == 0) oKategorie.iMin = 3;
                                        }
                                        if (oFunctions.Get_DatenTeil(sZeile3, 5, -1, -1).ToUpper() == "J")
                                        {
                                            oKategorie.iMax = 4;
                                            if (oKategorie.iMin == 0) oKategorie.iMin = 4;
                                        }
                                        // The standard occupancy is taken as the maximum allowed
                                        // persons.
                                        oKategorie.iStd = oKategorie.iMax;

                                        switch (oFunctions.Get_DatenTeil(sZeile3, 1, -3, -1).ToUpper())
                                        {
                                            case "1BZ":
                                                oKategorie.sBezDe = "Einzelzimmer";
                                                oKategorie.sBezEn = "Single room";
                                                oKategorie.sMapping = (100 + i + 1).ToString();
                                                break;
                                            case "2BZ":
                                                oKategorie.sBezDe = "Doppelzimmer";
                                                oKategorie.sBezEn = "Double room";
                                                oKategorie.sMapping = (200 + i + 1).ToString();
                                                break;
                                            case "3BZ":
                                                oKategorie.sBezDe = "Dreibettzimmer";
                                                oKategorie.sBezEn = "Triple room";
                                                oKategorie.sMapping = (300 + i + 1).ToString();
                                                break;
                                            case "4BZ":
                                                oKategorie.sBezDe = "Vierbettzimmer";
                                                oKategorie.sBezEn = "Four bedded room";
                                                oKategorie.sMapping = (400 + i + 1).ToString();
                                                break;
                                            case "5JS":
                                                oKategorie.sBezDe = "Junior-Suite";
                                                oKategorie.sBezEn = "Junior-Suite";
                                                // Junior suites and suites share the 200 base with
                                                // double rooms.
                                                oKategorie.sMapping = (200 + i + 1).ToString();
                                                break;
                                            case "6SU":
                                                oKategorie.sBezDe = "Suite";
                                                oKategorie.sBezEn = "Suite";
                                                oKategorie.sMapping = (200 + i + 1).ToString();
                                                break;
                                        }

                                        string sZusatzLokal = "";
                                        string sZusatzIntl = "";
                                        // Columns 6 and 7 carry the prefixes "ZUSATZ_LOKAL=" and
                                        // "ZUSATZ_INTL=". A column equal to the bare prefix (any
                                        // case) means no addition; otherwise the text after the
                                        // prefix length is taken.
                                        if (oFunctions.Get_Daten(sZeile3, 6).ToUpper() != "ZUSATZ_LOKAL=") { sZusatzLokal = oFunctions.Get_DatenTeil(sZeile3, 6, "ZUSATZ_LOKAL=".Length, -1); }
                                        if (oFunctions.Get_Daten(sZeile3, 7).ToUpper() != "ZUSATZ_INTL=") { sZusatzIntl = oFunctions.Get_DatenTeil(sZeile3, 7, "ZUSATZ_INTL=".Length, -1); }
                                        // If either addition exists, both names are adjusted
                                        // together, so an empty partner addition still replaces or
                                        // suffixes its name.
                                        if (!string.IsNullOrWhiteSpace(sZusatzLokal) || !string.IsNullOrWhiteSpace(sZusatzIntl))
                                        {
                                            // Column 8 "J" replaces the type name with the
                                            // addition. Otherwise the addition is appended after a
                                            // space, e.g. "Doppelzimmer" plus "Meerblick" becomes
                                            // "Doppelzimmer Meerblick".
                                            if (oFunctions.Get_DatenTeil(sZeile3, 8, -1, -1).ToUpper() == "J")
                                            {
                                                oKategorie.sBezDe = sZusatzLokal;
                                                oKategorie.sBezEn = sZusatzIntl;
                                            }
                                            else
                                            {
                                                oKategorie.sBezDe = oKategorie.sBezDe + " " + sZusatzLokal;
                                                oKategorie.sBezEn = oKategorie.sBezEn + " " + sZusatzIntl;
                                            }
                                        }

                                        if (sZeile2.Length != 0 && (sZeile2.Length / 12) >= i + 1)
                                        {
                                            // Only the first 7 lines of a block are read. Each
                                            // line is pipe-separated and the text sits in field 2.
                                            string[] sDaten = oFunctions.Get_Daten(sZeile2, i * 12).Split(Convert.ToChar("|"));
                                            string[] sDaten2 = oFunctions.Get_Daten(sZeile2, (i * 12) + 1).Split(Convert.ToChar("|"));
                                            string[] sDaten3 = oFunctions.Get_Daten(sZeile2, (i * 12) + 2).Split(Convert.ToChar("|"));
                                            string[] sDaten4 = oFunctions.Get_Daten(sZeile2, (i * 12) + 3).Split(Convert.ToChar("|"));
                                            string[] sDaten5 = oFunctions.Get_Daten(sZeile2, (i * 12) + 4).Split(Convert.ToChar("|"));
                                            string[] sDaten6 = oFunctions.Get_Daten(sZeile2, (i * 12) + 5).Split(Convert.ToChar("|"));
                                            string[] sDaten7 = oFunctions.Get_Daten(sZeile2, (i * 12) + 6).Split(Convert.ToChar("|"));

                                            // Block offsets map to languages as 0 German, 1
                                            // English, 2 Spanish, 3 Italian, 4 Danish, 5 French
                                            // and 6 Dutch.
                                            oKategorie.sBesDe = oFunctions.Get_Daten(sDaten, 2);
                                            oKategorie.sBesEn = oFunctions.Get_Daten(sDaten2, 2);
                                            oKategorie.sBesFr = oFunctions.Get_Daten(sDaten6, 2);
                                            oKategorie.sBesIt = oFunctions.Get_Daten(sDaten4, 2);
                                            oKategorie.sBesNl = oFunctions.Get_Daten(sDaten7, 2);
                                            oKategorie.sBesEs = oFunctions.Get_Daten(sDaten3, 2);
                                            oKategorie.sBesDk = oFunctions.Get_Daten(sDaten5, 2);
                                        }
                                        // Each category is stored as soon as it is built, with the
                                        // same "Update" argument used for the deletions above.
                                        oFunctionsKategorie.Insert_Kategorie(oKategorie, "Update", false);
                                    }
                                }
                                // Slot i receives the new Guid, or Guid.Empty for deleted and hot
                                // deal rows; empty lines keep the array default, which is also
                                // Guid.Empty.
                                Kategorie_Ids[i] = vGuid;
                            }
                        }
                    }
                    else
                    {
                        int nKatAnzahl = 0;
                        for (int i = 101; i <= 200; i++)
                        {
                            if (oFunctions.Get_Daten(sZeile, i) != "")
                            {
                                string[] sEinstellung = oFunctions.Get_Daten(sZeile, i).Split(Convert.ToChar("&"));
                                if (sEinstellung.Length > 1) nKatAnzahl = i - 100;
                            }
                        }
                        // The array is indexed by category number minus one, so gap categories
                        // keep Guid.Empty.
                        Kategorie_Ids = new Guid[nKatAnzahl];
                        // The scan stops at the last used category, so lines after it are not read
                        // again.
                        for (int i = 101; i <= nKatAnzahl + 100; i++)
                        {
                            if (oFunctions.Get_Daten(sZeile, i) != "")
                            {
                                string[] sEinstellung = oFunctions.Get_Daten(sZeile, i).Split(Convert.ToChar("&"));
                                string[] sTexte = new string[0];
                                // Description line i-101 belongs to category i-100 and is split on
                                // ';' into per-language fields.
                                if (sZeile2.Length != 0) sTexte = oFunctions.Get_Daten(sZeile2, i - 101).Split(Convert.ToChar(";"));
                                var vGuid = Guid.Empty;
                                if (sEinstellung.Length > 1)
                                {
                                    // The category is fetched with an empty Id for the hotel and
                                    // used as the template. Its meal list L_V, if present, is what
                                    // the meal step below activates.
                                    Kategorie oKategorie = oFunctionsKategorie.Get_Kategorie(Guid.Empty, "", sHotelId);
                                    vGuid = Guid.NewGuid();
                                    oKategorie.Id = vGuid;
                                    oKategorie.sHotelId = sHotelId;
                                    {
                                        oKategorie.bAllergikerbettwaesche = false;
                                        oKategorie.bBadewanne = false;
                                        oKategorie.bBalkon = false;
                                        oKategorie.bDoppelbett = false;
                                        oKategorie.bDusche = false;
                                        oKategorie.bEinzelbett = false;
                                        oKategorie.bFernseher = false;
                                        oKategorie.bInternet = false;
                                        oKategorie.bKaffeemaschine = false;
                                        oKategorie.bKingSizeBett = false;
                                        oKategorie.bKlimaanlage = false;
                                        oKategorie.bKueche = false;
                                        oKategorie.bKuehlschrank = false;
                                        oKategorie.bMikrowelle = false;
                                        oKategorie.bMinibar = false;
                                        oKategorie.bNichtraucherzimmer = false;
                                        oKategorie.bRaucherzimmer = false;
                                        oKategorie.bSafe = false;
                                        oKategorie.bSitzbereich = false;
                                        oKategorie.bSpuelmaschine = false;
                                        oKategorie.bTerrasse = false;
                                        oKategorie.bWaschmaschine = false;
                                        oKategorie.bWasserkocher = false;
                                        oKategorie.bWhirlpool = false;
                                        oKategorie.bBarrierefrei = false;
                                        oKategorie.bFoehn = false;
                                        oKategorie.bSauna = false;

                                        oKategorie.enumPreisArt = Kategorie.EnumPreisArt.ProPerson;
                                        oKategorie.iAnzZimmer = 0;
                                        oKategorie.iMax = 0;
                                        oKategorie.iMin = 1;
                                        oKategorie.iStd = oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "min_pax" + (i - 100).ToString()));
                                        oKategorie.iSortierung = i;

                                        oKategorie.sBesDe = ""; oKategorie.sBesEn = ""; oKategorie.sBesFr = ""; oKategorie.sBesIt = ""; oKategorie.sBesNl = ""; oKategorie.sBesPl = ""; oKategorie.sBesEs = ""; oKategorie.sBesDk = "";
                                        oKategorie.sBezDe = ""; oKategorie.sBezEn = ""; oKategorie.sBezFr = ""; oKategorie.sBezIt = ""; oKategorie.sBezNl = ""; oKategorie.sBezPl = ""; oKategorie.sBezEs = ""; oKategorie.sBezDk = "";

                                        oKategorie.sMapping = (i - 100).ToString();
                                    }

                                    // iMin stays 1 unless min_pax is given. When it is, min_pax is
                                    // used, but single use still forces 1.
                                    if (oFunctions.Get_EinstellungWert(sEinstellung, "min_pax" + (i - 100).ToString()) != "")
                                    {
                                        oKategorie.iMin = oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "min_pax" + (i - 100).ToString()));
                                        if (oFunctions.Get_Daten(sZeile, i + 100) != "")
                                        {
                                            oKategorie.iMin = 1;
                                        }
                                        else
                                        {
                                            string[] sEinstellung2 = oFunctions.Get_Daten(sZeile, 100).Split(Convert.ToChar("&"));
                                            for (int j = 0; j < oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung2, "max_saison")); j++)
                                            {
                                                // Keys look like "preis_single_use3-0" for category
                                                // 3, season 0. Any non-empty value makes one person
                                                // enough, and the loop stops there.
                                                if (oFunctions.Get_EinstellungWert(sEinstellung, "preis_single_use" + (i - 100).ToString() + "-" + j.ToString()) != "")
                                                {
                                                    oKategorie.iMin = 1;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    // Without max_pax, iMax remains 0.
                                    if (oFunctions.Get_EinstellungWert(sEinstellung, "max_pax" + (i - 100).ToString()) != "") { oKategorie.iMax = oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "max_pax" + (i - 100).ToString())); }
                                    // The pricing mode defaults to per person; only "PPZ"
                                    // (trimmed, any case) switches it to per room.
                                    if (oFunctions.Get_EinstellungWert(sEinstellung, "zimmerpreis_art" + (i - 100).ToString()).Trim().ToUpper() == "PPZ") { oKategorie.enumPreisArt = Kategorie.EnumPreisArt.ProZimmer; }

                                    // Texts are used only when the line has at least 26 fields.
                                    // Languages sit in groups of five: 0 German, 5 English, 10
                                    // Spanish, 15 Italian, 20 French, 25 Dutch and 35 Danish.
                                    if (sTexte.Length != 0 && sTexte.Length >= 26)
                                    {
                                        oKategorie.sBezDe = oFunctions.Get_Daten(sTexte, 0);
                                        oKategorie.sBezEn = oFunctions.Get_Daten(sTexte, 5);
                                        oKategorie.sBezFr = oFunctions.Get_Daten(sTexte, 20);
                                        oKategorie.sBezIt = oFunctions.Get_Daten(sTexte, 15);
                                        oKategorie.sBezNl = oFunctions.Get_Daten(sTexte, 25);
                                        oKategorie.sBezEs = oFunctions.Get_Daten(sTexte, 10);
                                        oKategorie.sBezDk = oFunctions.Get_Daten(sTexte, 35);

                                        // Descriptions sit one field after each language's name.
                                        oKategorie.sBesDe = oFunctions.Get_Daten(sTexte, 1);
                                        oKategorie.sBesEn = oFunctions.Get_Daten(sTexte, 6);
                                        oKategorie.sBesFr = oFunctions.Get_Daten(sTexte, 21);
                                        oKategorie.sBesIt = oFunctions.Get_Daten(sTexte, 16);
                                        oKategorie.sBesNl = oFunctions.Get_Daten(sTexte, 26);
                                        oKategorie.sBesEs = oFunctions.Get_Daten(sTexte, 11);
                                        oKategorie.sBesDk = oFunctions.Get_Daten(sTexte, 36);
                                    }

                                    // Meal levels are cumulative thresholds on the verpflegung
                                    // number. For example, 5 activates Vollpension,
                                    // Dreiviertelpension, Halbpension and Frühstück but not All
                                    // Inclusive, and 1 or less activates none.
                                    if (oFunctions.Get_EinstellungWert(sEinstellung, "verpflegung" + (i - 100).ToString()) != "" && oKategorie.L_V != null)
                                    {
                                        // Meal entries are matched by their exact German name; a
                                        // name not present in L_V is skipped.
                                        if (oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "verpflegung" + (i - 100).ToString()).Trim()) >= 7)
                                        {
                                            var oItem = oKategorie.L_V.FirstOrDefault(o => o.sBez == "All Inclusive");
                                            if (oItem != null) oItem.bAktiv = true;
                                        }
                                        if (oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "verpflegung" + (i - 100).ToString()).Trim()) >= 5)
                                        {
                                            var oItem = oKategorie.L_V.FirstOrDefault(o => o.sBez == "Vollpension");
                                            if (oItem != null) oItem.bAktiv = true;
                                        }
                                        if (oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "verpflegung" + (i - 100).ToString()).Trim()) >= 4)
                                        {
                                            var oItem = oKategorie.L_V.FirstOrDefault(o => o.sBez == "Dreiviertelpension");
                                            if (oItem != null) oItem.bAktiv = true;
                                        }
                                        if (oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "verpflegung" + (i - 100).ToString()).Trim()) >= 3)
                                        {
                                            var oItem = oKategorie.L_V.FirstOrDefault(o => o.sBez == "Halbpension");
                                            if (oItem != null) oItem.bAktiv = true;
                                        }
                                        if (oFunctions.Get_Integer(oFunctions.Get_EinstellungWert(sEinstellung, "verpflegung" + (i - 100).ToString()).Trim()) >= 2)
                                        {
                                            var oItem = oKategorie.L_V.FirstOrDefault(o => o.sBez == "Frühstück");
                                            if (oItem != null) oItem.bAktiv = true;
                                        }
                                    }

                                    // As in the V3 path, each category is stored right after it is
                                    // built.
                                    oFunctionsKategorie.Insert_Kategorie(oKategorie, "Update", false);
                                }
                                // Slot category-number minus one gets the new Guid; lines without
                                // settings leave Guid.Empty.
                                Kategorie_Ids[i - 101] = vGuid;
                            }
                        }
                    }
                }
                // The success text is returned also when the configuration was blank and nothing
                // changed.
                return "Update_Kategorie erfolgreich";
            }
            catch (Exception ex)
            {
                // The error is both logged and mailed for the hotel, and the caller only receives
                // the generic error text.
                oFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/Webservice", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                oFunctions.Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return "Fehler bei Update_Kategorie, bitte Daten überprüfen!";
            }

        }

    }
}
