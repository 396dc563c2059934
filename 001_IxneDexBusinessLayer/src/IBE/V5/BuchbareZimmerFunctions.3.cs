/*
 * Computes the bookable room offers of an IBE session. Get_BuchbareZimmer loads the hotel
 * settings, child price stages, cancellation rules, candidate categories, quotas, company prices
 * and hot deals into instance fields. It then handles each unit that has no room list yet:
 * Get_AnzahlPersonen counts its guests, categories are filtered by occupancy, arrival and
 * departure days and free rooms, and day-rate, meal, hot deal and arrangement rates are built
 * before Get_Rabatte applies discounts. The private helpers read those fields instead of
 * parameters, so they only give correct results after Get_BuchbareZimmer has set them for the
 * current session and unit.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public partial class BuchbareZimmerFunctions
    {
        #region Buchbare Zimmer

        /// <summary>
        /// Baut für den Aufenthalt IBE_Uebergabe.Anreise bis Abreise die buchbaren Zimmer auf: für
        /// jede aktive Wohneinheit in List_BuchbareZimmer, deren List_Zimmer null ist, die
        /// Kategorien, die zur Belegung passen, frei sind und die Anreise-, Abreise- und
        /// Mindestaufenthaltsregeln erfüllen, jede mit ihren Ratenarrangements (Übernachtung,
        /// Übernachtung mit Verpflegung, Arrangements), Raten und Tagespreisen. Einheiten mit einer
        /// List_Zimmer bleiben, wie sie sind. IBE_Uebergabe wird selbst gefüllt und zurückgegeben.
        /// </summary>
        /// <param name="IBE_Uebergabe">die aktuelle Session</param>
        /// <param name="sPfad">der Pfad der Bilder</param>
        /// <param name="sKategorieId">nur diese Kategorie (leer: alle)</param>
        /// <param name="sArrangementId">nur dieses Arrangement (leer: alle)</param>
        /// <param name="bNoArrangement">keine Arrangements anbieten</param>
        public IBE Get_BuchbareZimmer(IBE IBE_Uebergabe, string sPfad, string sKategorieId, string sArrangementId, bool bNoArrangement)
        {
            // Created before the try so the catch block can log through it.
            Functions fDb = new Functions();
            try
            {
                // All work goes through the field IBE_Temp, which the private helpers also read.
                // The caller's object is filled in place and the same reference is returned.
                IBE_Temp = IBE_Uebergabe;
                if (IBE_Temp == null || IBE_Temp.List_BuchbareZimmer == null)
                {
                    return IBE_Temp;
                }

                sPfadBilder = sPfad ?? "";
                // Only non-empty arguments are stored on the session, so an empty argument keeps a
                // category or arrangement filter set by an earlier call; bNoArrangement can only
                // be switched on here, never off.
                if (!String.IsNullOrWhiteSpace(sKategorieId)) { IBE_Temp.sKategorieId = sKategorieId; }
                if (!String.IsNullOrWhiteSpace(sArrangementId)) { IBE_Temp.sArrangementId = sArrangementId; }
                if (bNoArrangement) { IBE_Temp.bNoArrangement = true; }
                // Defaults the language before Check_Sprache. Later text choices only test whether
                // the upper-cased language contains "DE": such languages get German texts, all
                // others English.
                if (String.IsNullOrWhiteSpace(IBE_Temp.sSprache)) { IBE_Temp.sSprache = "de-DE"; }
                fDb.Check_Sprache(IBE_Temp.sSprache);

                DateTime DateTime_Anreise = IBE_Temp.Anreise.Date;
                DateTime DateTime_Abreise = IBE_Temp.Abreise.Date;
                // Nights are counted on dates only: arrival on the 10th at 15:00 and departure on
                // the 13th at 10:00 give 3. Zero or negative counts return the session with no
                // rooms computed and without Get_Belegung.
                iTage = DateTime_Abreise.Subtract(DateTime_Anreise).Days;
                IBE_Temp.iAnzahlNaechte = iTage;
                if (iTage <= 0)
                {
                    return IBE_Temp;
                }

                #region Startwerte festlegen

                // These settings stay in fields; Create_Zimmer, Create_Buchungsbedingungen,
                // Create_RatenArrangement and Get_Stornofrist read them later.
                Allgemein_Temp = new Admin.Konfiguration.AllgemeinFunctions().Get_Allgemein(IBE_Temp.sHotelId);
                enumBuchungsart = Allgemein_Temp.enumBuchungsart;
                enumBuchungsgarantie = Allgemein_Temp.enumGarantie;
                enumAnzahlungArt = Allgemein_Temp.enumAnzahlungArt;

                // Tage von heute (Zeit des Hotels) bis zur Anreise, für Stornofristen und
                // Vorausbuchungsfristen.
                iTageAnreise = DateTime_Anreise.Subtract(fDb.Get_ZeitHotel(Allgemein_Temp.enumZeitzone, IBE_Temp.sHotelId, "").Date).Days;

                // Loaded once per call; Get_AnzahlPersonen reloads them only when this list is
                // empty.
                List_Kinderpreisstufen = Get_Kinderpreisstufen(IBE_Temp.sHotelId);
                ListStornofrist = new Konfiguration.StornofristFunctions().Get_StornofristListeVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, DateTime_Anreise);

                // ListMoeglicheZimmer is the shared candidate list. The quota and minimum-stay
                // steps below can change it through ref before any unit is handled, so every unit
                // works from the same reduced list.
                ListMoeglicheZimmer = new Konfiguration.KategorieFunctions().Get_ZimmerDatenbankliste(IBE_Temp.sHotelId, IBE_Temp.sSprache, DateTime_Anreise, DateTime_Abreise, List_Kinderpreisstufen, IBE_Temp.sKategorieId);

                // Kontingente: mit Buchungscode zählt nur das Kontingent des Codes, sonst die
                // allgemeine Verfügbarkeit ohne die Kontingentzimmer.
                Konfiguration.KontingentFunctions KontingentFunctions_Temp = new Konfiguration.KontingentFunctions();
                // KontingentId stays Guid.Empty when the booking code names no quota, and
                // bBuchungsCodeVorhanden follows from that; a valid company code can still set it
                // to true below.
                IBE_Temp.KontingentId = KontingentFunctions_Temp.Get_KontingentId(IBE_Temp.sHotelId, IBE_Temp.sBuchungsCode);
                IBE_Temp.bBuchungsCodeVorhanden = IBE_Temp.KontingentId != Guid.Empty;
                // Takes the candidate list by ref, so its per-day availability already reflects
                // the quota rule before any filter below reads it.
                KontingentFunctions_Temp.Check_VerfuegbarkeitenKontingent(ref ListMoeglicheZimmer, IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise, IBE_Temp.sBuchungsCode);

                // Firmenpreise gelten für den Firmencode, den der Gast mitbringt; Hot Deals für den
                // Aufenthalt werden eigene Raten.
                Konfiguration.FirmenFunctions FirmenFunctions_Temp = new Konfiguration.FirmenFunctions();
                // Company prices are read only for a non-empty code that Check_Firmencode accepts;
                // otherwise the empty list keeps Get_Rabatte from applying any company price.
                List_Firmen = !String.IsNullOrWhiteSpace(IBE_Temp.sBuchungsCode) && FirmenFunctions_Temp.Check_Firmencode(IBE_Temp) ? FirmenFunctions_Temp.Get_FirmenListeVerfuegbarkeit(IBE_Temp) : new List<Admin.Rabatte.Firmen>();
                IBE_Temp.bBuchungsCodeVorhanden = IBE_Temp.bBuchungsCodeVorhanden || List_Firmen.Count > 0;
                // Read later by Get_RatenTagespreis, which builds one extra rate per hot deal that
                // covers a category.
                List_HotDeal = new Konfiguration.HotDealFunctions().Get_HotDealListeVerfuegbarkeit(IBE_Temp);

                // Kategorien, deren Mindestaufenthalt länger als der Aufenthalt ist, fallen weg.
                Check_Mindestaufenthalt(ref ListMoeglicheZimmer, IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise, null, iTage);

                // Ist "nur Arrangements" für den Zeitraum eingeschaltet, gibt es keine Tagespreise.
                bool bTagespreise = !fDb.Check_Aktiv("ARRANGEMENT_ZULASSEN", "HOTEL_ID", IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise);

                // Online payment is demanded only when both session flags are set; the result goes
                // into the prepayment text of every rate through Create_Buchungsbedingungen.
                bool bZahlungErforderlich = IBE_Temp.bZahlungPflicht && IBE_Temp.bAdyenAktiv;

                #endregion

                // The index i is passed on because the helpers read the unit back from
                // IBE_Temp.List_BuchbareZimmer, and the availability count looks at the units
                // before i.
                for (int i = 0; i < IBE_Temp.List_BuchbareZimmer.Count; i++)
                {
                    BuchbareZimmer BuchbareZimmer_Temp = IBE_Temp.List_BuchbareZimmer[i];
                    // Nur Einheiten ohne Zimmerliste werden neu berechnet (List_Zimmer == null).
                    if (BuchbareZimmer_Temp == null || BuchbareZimmer_Temp.bAktiv == false || BuchbareZimmer_Temp.List_Zimmer != null)
                    {
                        continue;
                    }

                    // Must run before anything else for this unit: it sets the adult, child,
                    // extra-child and total counts that the occupancy filter, Create_Zimmer and
                    // every price helper read.
                    Get_AnzahlPersonen(i);
                    // A non-null list marks the unit as computed, so a later call skips it. Units
                    // after this one see it in the availability count below.
                    BuchbareZimmer_Temp.List_Zimmer = new List<Zimmer>();

                    List<Admin.Arrangements.ArrangementDaten> List_Arrangements = null;
                    Admin.Arrangements.Preisliste Preisliste_Arrangements = null;
                    if (!IBE_Temp.bNoArrangement)
                    {
                        Konfiguration.ArrangementFunctions ArrangementFunctions_Temp = new Konfiguration.ArrangementFunctions();
                        // Loaded per unit because the list depends on this unit's total persons
                        // and on the days until arrival.
                        List_Arrangements = ArrangementFunctions_Temp.Get_ArrangementlisteVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, IBE_Temp.sArrangementId, DateTime_Anreise, DateTime_Abreise, sPfadBilder, iAnzahlPersonenGesamt, iTageAnreise);
                        if (List_Arrangements != null && (iAnzahlKinder > 0 || iAnzahlKinderZusaetzlich > 0))
                        {
                            // Kinder schließen Arrangements ohne Kinder aus.
                            List_Arrangements = List_Arrangements.Where(o => o.bOhneKinder == false).ToList();
                        }
                        if (List_Arrangements != null && List_Arrangements.Count > 0)
                        {
                            // The arrangement price list expects admin categories, so only id,
                            // occupancy limits, child limit and name are copied over.
                            List<Admin.Konfiguration.Kategorie> List_Kategorie = ListMoeglicheZimmer.Select(o => new Admin.Konfiguration.Kategorie { Id = o.Id, iMin = o.iBelegungMin, iStd = o.iBelegungStd, iMax = o.iBelegungMax, iKinderMax = o.iKinderMax, sBezDe = o.sBezeichnung }).ToList();
                            // Preisliste_Arrangements stays null when no arrangement remains, and
                            // that skips Get_RatenArrangement for every category of this unit.
                            Preisliste_Arrangements = ArrangementFunctions_Temp.Get_PreiselisteVerfuegbarkeit(List_Arrangements, IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise, Allgemein_Temp, List_Kinderpreisstufen, List_Kategorie);
                        }
                    }

                    // Example for the occupancy filter below: 2 adults and 1 ordinary child give a
                    // total of 3, so a category with iBelegungMin 1 and iBelegungMax 2 is skipped.
                    // An extra child from a stage with bZusZurMaxBelegung is left out of the total
                    // and is only checked against iKinderMax.
                    foreach (ZimmerDatenbank ZimmerDatenbank_Temp in ListMoeglicheZimmer)
                    {
                        // Belegung: Personen zwischen Minimal- und Maximalbelegung, zusätzliche
                        // Kinder bis zur Kinderhöchstzahl.
                        if (ZimmerDatenbank_Temp.bAktiv == false || iAnzahlPersonenGesamt < ZimmerDatenbank_Temp.iBelegungMin || iAnzahlPersonenGesamt > ZimmerDatenbank_Temp.iBelegungMax || iAnzahlKinderZusaetzlich > ZimmerDatenbank_Temp.iKinderMax)
                        {
                            continue;
                        }
                        // A category is also skipped when its arrival date or departure date is
                        // blocked; both checks load the year's settings for each category.
                        if (!Check_Anreisetage(ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, DateTime_Anreise) || !Check_Abreisetage(ZimmerDatenbank_Temp.Id, IBE_Temp.sHotelId, DateTime_Abreise))
                        {
                            continue;
                        }

                        // Kleinste Verfügbarkeit über alle Nächte; eine Nacht ohne Zimmer sperrt die
                        // Kategorie.
                        int iVerfuegbarkeit = 9999;
                        // A night missing from ListDatum counts as 0 rooms. Example: nights with
                        // 3, 1 and 2 free rooms give a minimum of 1.
                        for (DateTime DateTime_Datum = DateTime_Anreise; DateTime_Datum < DateTime_Abreise; DateTime_Datum = DateTime_Datum.AddDays(1))
                        {
                            Datum Datum_Temp = ZimmerDatenbank_Temp.ListDatum.FirstOrDefault(o => o.DateTime_Datum.Date == DateTime_Datum);
                            int iVerfuegbarkeitTag = Datum_Temp != null ? Datum_Temp.iVerfuegbarkeit : 0;
                            if (iVerfuegbarkeitTag < iVerfuegbarkeit) { iVerfuegbarkeit = iVerfuegbarkeitTag; }
                        }
                        // Zimmer, die frühere Einheiten dieser Anfrage schon belegen könnten, zählen mit.
                        for (int j = 0; j < i; j++)
                        {
                            // Each earlier active unit of this request that already lists this
                            // category with an active rate takes one room. Example: a minimum of 2
                            // with one such unit leaves 1; a minimum of 1 drops to 0 and the
                            // category is skipped.
                            if (IBE_Temp.List_BuchbareZimmer[j] != null && IBE_Temp.List_BuchbareZimmer[j].bAktiv && IBE_Temp.List_BuchbareZimmer[j].List_Zimmer != null &&
                                IBE_Temp.List_BuchbareZimmer[j].List_Zimmer.Any(o => o.Id == ZimmerDatenbank_Temp.Id && o.List_RatenArrangement != null && o.List_RatenArrangement.Any(r => r.bAktiv)))
                            {
                                iVerfuegbarkeit--;
                            }
                        }
                        // 9999 is the start value of the minimum; a minimum still at 9999 is
                        // handled like no availability.
                        if (iVerfuegbarkeit <= 0 || iVerfuegbarkeit == 9999)
                        {
                            continue;
                        }

                        // The category starts with an empty rate list and is only kept when at
                        // least one rate is added below.
                        Zimmer Zimmer_Temp = Create_Zimmer(ZimmerDatenbank_Temp, iVerfuegbarkeit);

                        // Übernachtung (Tagespreis), ohne und mit den wählbaren Verpflegungen
                        if (bTagespreise && String.IsNullOrWhiteSpace(IBE_Temp.sArrangementId))
                        {
                            // Day rates are built only when the hotel allows them for the stay and
                            // the session has no arrangement filter.
                            Get_RatenTagespreis(ref Zimmer_Temp, ZimmerDatenbank_Temp, i, DateTime_Anreise, DateTime_Abreise, bZahlungErforderlich);
                        }

                        // Arrangements
                        if (List_Arrangements != null && Preisliste_Arrangements != null)
                        {
                            // Needs both the arrangement list and its price list; either is null
                            // when bNoArrangement is set or no arrangement fits.
                            Get_RatenArrangement(ref Zimmer_Temp, ZimmerDatenbank_Temp, List_Arrangements, Preisliste_Arrangements, i, DateTime_Anreise, DateTime_Abreise, bZahlungErforderlich);
                        }

                        // Firmenpreis, Frühbucher/Last Minute, Kurzzeitaufpreis und Bonus je Rate
                        Get_Rabatte(Zimmer_Temp, DateTime_Anreise, DateTime_Abreise);

                        // Rates are ordered by iSortierung: 0 for the plain stay, the meal's
                        // iSortierung + 1 for meal rates, 500 plus the hot deal's value, 1000 plus
                        // the arrangement's value. Equal values go by dPreisAb, which Get_Rabatte
                        // has already set to the discounted total.
                        if (Zimmer_Temp.List_RatenArrangement.Count > 0)
                        {
                            Zimmer_Temp.List_RatenArrangement = Zimmer_Temp.List_RatenArrangement.OrderBy(o => o.iSortierung).ThenBy(o => o.dPreisAb).ToList();
                            BuchbareZimmer_Temp.List_Zimmer.Add(Zimmer_Temp);
                        }
                    }

                    // Die günstigste Kategorie steht vorn.
                    BuchbareZimmer_Temp.List_Zimmer = BuchbareZimmer_Temp.List_Zimmer.OrderBy(o => o.List_RatenArrangement.Min(r => r.dPreisAb)).ToList();
                }

                // Totals are recalculated over every active unit, including those skipped above
                // because they already had rooms.
                Get_Belegung(IBE_Temp);
            }
            catch (Exception esql)
            {
                // Errors are logged and not rethrown: the caller gets the session as far as it was
                // filled, with units already computed keeping their lists and Get_Belegung not
                // run.
                fDb.Write_ProtokollFehler(IBE_Temp != null ? IBE_Temp.sHotelId : "", "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, esql.Message, esql.StackTrace);
            }

            return IBE_Temp;
        }

        /// <summary>
        /// Zählt die Gäste der aktiven Wohneinheiten: iGesamtErwachsene und iGesamtKinder. Die
        /// Route Belegung ruft dies auf; IBE_Uebergabe wird gefüllt und zurückgegeben.
        /// </summary>
        public IBE Get_Belegung(IBE IBE_Uebergabe)
        {
            if (IBE_Uebergabe != null)
            {
                // Reset before summing, so repeated calls don't double count. Example: units with
                // 2+1 and 2+0 guests, the second inactive, give 2 adults and 1 child.
                IBE_Uebergabe.iGesamtErwachsene = 0;
                IBE_Uebergabe.iGesamtKinder = 0;
                if (IBE_Uebergabe.List_BuchbareZimmer != null)
                {
                    foreach (BuchbareZimmer BuchbareZimmer_Temp in IBE_Uebergabe.List_BuchbareZimmer.Where(o => o != null && o.bAktiv))
                    {
                        IBE_Uebergabe.iGesamtErwachsene += BuchbareZimmer_Temp.iAnzahlErwachsene;
                        IBE_Uebergabe.iGesamtKinder += BuchbareZimmer_Temp.iAnzahlKinder;
                    }
                }
            }
            return IBE_Uebergabe;
        }

        /// <summary>
        /// Legt die Kategorie für die Anzeige an: Texte, Ausstattung, Bilder, Verfügbarkeit und
        /// der Hinweis auf wenige freie Zimmer.
        /// </summary>
        private Zimmer Create_Zimmer(ZimmerDatenbank ZimmerDatenbank_Temp, int iVerfuegbarkeit)
        {
            string sMeldung = "";
            // With bZimmerMeldung set the threshold is 0, and since only categories with at least
            // one room get here, no notice is made. Otherwise the numeric value of the session's
            // enumZimmerMeldung is the threshold. Example: threshold 3 and 2 rooms give the plural
            // text with 2 filled in.
            int iAnzahlZimmerMeldung = Allgemein_Temp.bZimmerMeldung ? 0 : (int)IBE_Temp.enumZimmerMeldung;
            if (iVerfuegbarkeit <= iAnzahlZimmerMeldung)
            {
                bool bDeutsch = IBE_Temp.sSprache.ToUpper().Contains("DE");
                if (iVerfuegbarkeit <= 1)
                    sMeldung = bDeutsch ? "Es ist nur noch 1 Zimmer dieser Kategorie verfügbar!" : "There is only 1 room left in this category!";
                else
                    sMeldung = (bDeutsch ? "Es sind nur noch #+# Zimmer dieser Kategorie verfügbar!" : "There are only #+# rooms left in this category!").Replace("#+#", iVerfuegbarkeit.ToString());
            }

            // Created inactive with an empty rate list. The rate helpers fill
            // List_RatenArrangement, and images come from Get_BilderListe under the shared image
            // path.
            return new Zimmer
            {
                bAktiv = false,
                Id = ZimmerDatenbank_Temp.Id,
                sBezeichnung = ZimmerDatenbank_Temp.sBezeichnung,
                sBeschreibung = ZimmerDatenbank_Temp.sBeschreibung,
                sMapping = ZimmerDatenbank_Temp.sMapping,
                enumPreisArt = ZimmerDatenbank_Temp.enumPreisArt,
                iBelegungGesamt = iAnzahlPersonenGesamt,
                iBelegungErwachsene = iAnzahlErwachsene,
                iBelegungKinder = iAnzahlKinder,
                iMin = ZimmerDatenbank_Temp.iBelegungMin,
                iStd = ZimmerDatenbank_Temp.iBelegungStd,
                iMax = ZimmerDatenbank_Temp.iBelegungMax,
                iVerfuegbarkeit = iVerfuegbarkeit,
                sMeldung = sMeldung,
                bEinzelbett = ZimmerDatenbank_Temp.bEinzelbett,
                bDoppelbett = ZimmerDatenbank_Temp.bDoppelbett,
                bKingSizeBett = ZimmerDatenbank_Temp.bKingSizeBett,
                bAllergikerbettwaesche = ZimmerDatenbank_Temp.bAllergikerbettwaesche,
                bDusche = ZimmerDatenbank_Temp.bDusche,
                bBadewanne = ZimmerDatenbank_Temp.bBadewanne,
                bWhirlpool = ZimmerDatenbank_Temp.bWhirlpool,
                bBalkon = ZimmerDatenbank_Temp.bBalkon,
                bTerrasse = ZimmerDatenbank_Temp.bTerrasse,
                bRaucherzimmer = ZimmerDatenbank_Temp.bRaucherzimmer,
                bNichtraucherzimmer = ZimmerDatenbank_Temp.bNichtraucherzimmer,
                bSitzbereich = ZimmerDatenbank_Temp.bSitzbereich,
                bTv = ZimmerDatenbank_Temp.bFernseher,
                bInternet = ZimmerDatenbank_Temp.bInternet,
                bKlimaanlage = ZimmerDatenbank_Temp.bKlimaanlage,
                bSafe = ZimmerDatenbank_Temp.bSafe,
                bMinibar = ZimmerDatenbank_Temp.bMinibar,
                bKaffeemaschine = ZimmerDatenbank_Temp.bKaffeemaschine,
                bWasserkocher = ZimmerDatenbank_Temp.bWasserkocher,
                bKueche = ZimmerDatenbank_Temp.bKueche,
                bKuehlschrank = ZimmerDatenbank_Temp.bKuehlschrank,
                bWaschmaschine = ZimmerDatenbank_Temp.bWaschmaschine,
                bSpuelmaschine = ZimmerDatenbank_Temp.bSpuelmaschine,
                bMikrowelle = ZimmerDatenbank_Temp.bMikrowelle,
                bBarrierefrei = ZimmerDatenbank_Temp.bBarrierefrei,
                bFoehn = ZimmerDatenbank_Temp.bFoehn,
                bSauna = ZimmerDatenbank_Temp.bSauna,
                sPfadBilder = sPfadBilder,
                List_Bilder = new Functions().Get_BilderListe(ZimmerDatenbank_Temp.Id, sPfadBilder, IBE_Temp.sHotelId).Select(o => new Bild { sPfad = o.sPfad }).ToList(),
                List_RatenArrangement = new List<RatenArrangement>()
            };
        }

        /// <summary>
        /// Tagespreis-Raten einer Kategorie: Übernachtung (mit den Pflichtverpflegungen) und je eine
        /// Rate mit jeder wählbaren Verpflegung. Der Preis einer Nacht ist bei Preis pro Person die
        /// Zeile mit der Erwachsenenzahl, sonst die Zimmerzeile (-1), plus die Kinderpreise nach
        /// Alter; Verpflegung kostet je Erwachsenem den Tagespreis plus die Kinderpreise.
        /// </summary>
        private void Get_RatenTagespreis(ref Zimmer Zimmer_Temp, ZimmerDatenbank ZimmerDatenbank_Temp, int iIndex, DateTime DateTime_Anreise, DateTime DateTime_Abreise, bool bZahlungErforderlich)
        {
            // The unit is read only for its child ages; the guest counts come from the fields set
            // by Get_AnzahlPersonen.
            BuchbareZimmer BuchbareZimmer_Temp = IBE_Temp.List_BuchbareZimmer[iIndex];
            bool bDeutsch = IBE_Temp.sSprache.ToUpper().Contains("DE");

            List<Preis> List_Preise = new List<Preis>();
            for (DateTime DateTime_Datum = DateTime_Anreise; DateTime_Datum < DateTime_Abreise; DateTime_Datum = DateTime_Datum.AddDays(1))
            {
                Datum Datum_Temp = ZimmerDatenbank_Temp.ListDatum.FirstOrDefault(o => o.DateTime_Datum.Date == DateTime_Datum);
                // A night without a date record ends the method before any rate is added, so the
                // category gets no plain stay, hot deal or meal rate.
                if (Datum_Temp == null) { return; }

                // Per-person pricing picks the row for the adult count, which includes children
                // without a price stage; other pricing uses the room row -1. Example: 2 adults at
                // 100 plus a child in a matching stage at 20 give 120 for the night.
                PreisPerson PreisPerson_Temp = ZimmerDatenbank_Temp.enumPreisArt == EnumPreisArt.ProPerson
                    ? Datum_Temp.ListPreisPerson.FirstOrDefault(o => o.iPersonenzahl == iAnzahlErwachsene)
                    : Datum_Temp.ListPreisPerson.FirstOrDefault(o => o.iPersonenzahl == -1);
                // Ohne Preis für eine Nacht ist die Kategorie nicht zum Tagespreis buchbar.
                if (PreisPerson_Temp == null || PreisPerson_Temp.dPreis <= 0) { return; }

                double dPreisKind = 0;
                foreach (int iAlter in Get_AlterKinder(BuchbareZimmer_Temp))
                {
                    // A child whose age falls in no stage adds nothing here.
                    PreisKind PreisKind_Temp = Datum_Temp.ListPreisKind.FirstOrDefault(o => o.iAlterVon <= iAlter && o.iAlterBis >= iAlter);
                    if (PreisKind_Temp != null) { dPreisKind += PreisKind_Temp.dPreis; }
                }

                List_Preise.Add(new Preis
                {
                    Datum = DateTime_Datum,
                    dPreisErwachsene = PreisPerson_Temp.dPreis,
                    dPreisKind = dPreisKind,
                    dPreisNormal = PreisPerson_Temp.dPreis + dPreisKind,
                    dPreis = PreisPerson_Temp.dPreis + dPreisKind
                });
            }

            // Verpflegungen der Kategorie mit ihren Preisen
            Konfiguration.VerpflegungFunctions VerpflegungFunctions_Temp = new Konfiguration.VerpflegungFunctions();
            // -1 asks for every meal type of the category for the stay.
            List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_Verpflegung = VerpflegungFunctions_Temp.Get_HpVpZuschlaege(ZimmerDatenbank_Temp.Id, -1, DateTime_Anreise, DateTime_Abreise, IBE_Temp.sHotelId, IBE_Temp.sSprache, ZimmerDatenbank_Temp.bHotlineV4Aktiv);
            Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung = null;
            if (List_Verpflegung != null && List_Verpflegung.Count > 0)
            {
                Preisliste_Verpflegung = VerpflegungFunctions_Temp.Get_Preiseliste(List_Verpflegung, DateTime_Anreise, DateTime_Abreise, IBE_Temp.sHotelId, Allgemein_Temp.enumWaehrung, List_Kinderpreisstufen);
            }
            else
            {
                // An empty list lets the loops below run without null checks;
                // Preisliste_Verpflegung then stays null.
                List_Verpflegung = new List<Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten>();
            }

            // Pflichtverpflegungen gehören zum Übernachtungspreis.
            foreach (Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Pflicht in List_Verpflegung.Where(o => o.bBuchungPflicht))
            {
                // Mandatory meals go into the base nightly prices before any copy is taken, so the
                // plain stay, hot deal and optional meal rates all include them.
                Add_PreisVerpflegung(List_Preise, Preisliste_Verpflegung, Verpflegung_Pflicht.Id, BuchbareZimmer_Temp);
            }

            string sUebernachtung = bDeutsch ? "Übernachtung" : "Overnight stay";
            Zimmer_Temp.List_RatenArrangement.Add(Create_RatenArrangement(ZimmerDatenbank_Temp.Id, sUebernachtung, Guid.Empty, Guid.Empty, "", -1, 0, 0, EnumAngebotArt.Tagespreis, List_Preise, DateTime_Anreise, DateTime_Abreise, bZahlungErforderlich));

            // Hot Deals der Kategorie: je eine eigene Rate zum Übernachtungspreis, um den Nachlass
            // des Hot Deals (Betrag oder Prozent vom Gesamtpreis) gesenkt
            foreach (Admin.Rabatte.HotDeal HotDeal_Temp in List_HotDeal.Where(o => o.L_K.Any(k => k.KId == ZimmerDatenbank_Temp.Id && k.bAktiv)))
            {
                // The hot deal's entry for this category holds its discount value; a missing or
                // zero entry gives no hot deal rate.
                BusinessLayer.Preis Preis_HotDeal = HotDeal_Temp.L_P.FirstOrDefault(o => o.KId == ZimmerDatenbank_Temp.Id);
                if (Preis_HotDeal == null || Preis_HotDeal.dPreis == 0) { continue; }
                // Each hot deal gets its own copy of the nightly prices, so lowering its first
                // night leaves the plain stay rate untouched.
                RatenArrangement RatenArrangement_HotDeal = Create_RatenArrangement(ZimmerDatenbank_Temp.Id, HotDeal_Temp.sBezDe, Guid.Empty, Guid.Empty, "", -1, 500 + HotDeal_Temp.iSortierung, 0, EnumAngebotArt.HotDeal, Copy_Preise(List_Preise), DateTime_Anreise, DateTime_Abreise, bZahlungErforderlich);
                Raten Raten_HotDeal = RatenArrangement_HotDeal.List_Raten[0];
                Raten_HotDeal.bAngebotHotDeal = true;
                Raten_HotDeal.enumGarantie = HotDeal_Temp.enumGarantie;
                // The amount type uses the value as it is; any other type treats it as a
                // percentage of the rate total. Example: 10 percent of 360 gives 36, so
                // dGesamtpreisRabatt is 324 and a first night of 120 becomes 84.
                double dRabatt = HotDeal_Temp.enumPreisart == EnumPreisart.Betrag ? Preis_HotDeal.dPreis : Math.Round((Preis_HotDeal.dPreis / 100) * Raten_HotDeal.dGesamtpreis, 2);
                Raten_HotDeal.dGesamtpreisRabatt = Math.Round(Raten_HotDeal.dGesamtpreis - dRabatt, 2);
                Raten_HotDeal.sRabatt = HotDeal_Temp.sBezDe;
                // Der Nachlass steht wie im Angebotmanager ganz auf der ersten Nacht.
                Raten_HotDeal.List_Preise[0].dPreis = Math.Round(Raten_HotDeal.List_Preise[0].dPreis - dRabatt, 2);
                Zimmer_Temp.List_RatenArrangement.Add(RatenArrangement_HotDeal);
            }

            // Wählbare Verpflegungen: je eine eigene Rate
            foreach (Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Temp in List_Verpflegung.Where(o => !o.bBuchungPflicht).OrderBy(o => o.iSortierung))
            {
                // A copy is needed because Add_PreisVerpflegung changes prices in place and can
                // stop part-way; a meal that fails leaves the base list unchanged and adds no
                // rate.
                List<Preis> List_PreiseVerpflegung = Copy_Preise(List_Preise);
                if (Add_PreisVerpflegung(List_PreiseVerpflegung, Preisliste_Verpflegung, Verpflegung_Temp.Id, BuchbareZimmer_Temp))
                {
                    // The rate name is the plain stay text followed by the meal name; the meal id,
                    // name and type are kept on the rate.
                    Zimmer_Temp.List_RatenArrangement.Add(Create_RatenArrangement(ZimmerDatenbank_Temp.Id, sUebernachtung + " " + Verpflegung_Temp.sBezDe, Guid.Empty, Verpflegung_Temp.Id, Verpflegung_Temp.sBezDe, (int)Verpflegung_Temp.enumZuschlagTyp, Verpflegung_Temp.iSortierung + 1, 0, EnumAngebotArt.Tagespreis, List_PreiseVerpflegung, DateTime_Anreise, DateTime_Abreise, bZahlungErforderlich));
                }
            }
        }

        /// <summary>
        /// Addiert die Verpflegung VerpflegungId zu jedem Tagespreis: Tagespreis mal Erwachsene plus
        /// der Preis der Altersstufe jedes Kindes. False, wenn eine Nacht keinen Preis hat.
        /// </summary>
        private bool Add_PreisVerpflegung(List<Preis> List_Preise, Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Verpflegung, Guid VerpflegungId, BuchbareZimmer BuchbareZimmer_Temp)
        {
            // Without a price list or an entry for this meal the method returns false and changes
            // nothing.
            Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Temp = Preisliste_Verpflegung != null && Preisliste_Verpflegung.L_P != null ? Preisliste_Verpflegung.L_P.FirstOrDefault(o => o.VId == VerpflegungId) : null;
            if (Preise_Temp == null || Preise_Temp.L_PD == null)
            {
                return false;
            }
            foreach (Preis Preis_Temp in List_Preise)
            {
                Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Temp = Preise_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == Preis_Temp.Datum.Date);
                // A missing or non-positive price on any night returns false, but nights already
                // handled keep their added amounts, which is why optional meals are passed a copy.
                if (PreisDatum_Temp == null || PreisDatum_Temp.dPreis <= 0)
                {
                    return false;
                }
                // Example: 15 per adult with 2 adults plus a child whose stage costs 8 that day
                // adds 38 to the night. A child with no stage or no date price adds nothing.
                double dPreisVerpflegung = PreisDatum_Temp.dPreis * iAnzahlErwachsene;
                foreach (int iAlter in Get_AlterKinder(BuchbareZimmer_Temp))
                {
                    Admin.Zusatzoptionen.HpVpZuschlag.Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps != null ? Preise_Temp.L_Kps.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter) : null;
                    if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.L_PD != null)
                    {
                        Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatumKind = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == Preis_Temp.Datum.Date);
                        if (PreisDatumKind != null) { dPreisVerpflegung += PreisDatumKind.dPreis; }
                    }
                }
                // The meal share is kept separately so Create_RatenArrangement can total it and
                // Get_Rabatte can keep meals on top of a company price and pass on the lodging
                // share.
                Preis_Temp.dPreisVerpflegung += dPreisVerpflegung;
                Preis_Temp.dPreisNormal += dPreisVerpflegung;
                Preis_Temp.dPreis += dPreisVerpflegung;
            }
            return true;
        }

        /// <summary>
        /// Arrangement-Raten einer Kategorie. Der Arrangementpreis steht am Anreisetag in der Zeile
        /// der Erwachsenenzahl (PREISTYP 0, Kinder nach Altersstufe PREISTYP 1); Nächte über die
        /// Arrangementnächte hinaus kosten je Nacht die Verlängerungspreise (PREISTYP 2 und 3).
        /// </summary>
        private void Get_RatenArrangement(ref Zimmer Zimmer_Temp, ZimmerDatenbank ZimmerDatenbank_Temp, List<Admin.Arrangements.ArrangementDaten> List_Arrangements, Admin.Arrangements.Preisliste Preisliste_Arrangements, int iIndex, DateTime DateTime_Anreise, DateTime DateTime_Abreise, bool bZahlungErforderlich)
        {
            BuchbareZimmer BuchbareZimmer_Temp = IBE_Temp.List_BuchbareZimmer[iIndex];
            List<int> List_Alter = Get_AlterKinder(BuchbareZimmer_Temp);

            foreach (Admin.Arrangements.ArrangementDaten Arrangement_Temp in List_Arrangements)
            {
                // The stay must last at least the arrangement's nights and, when extendable, at
                // most iAnzVerlaengerung more. Example: 3 nights extendable by 2 accepts stays of
                // 3 to 5 nights; not extendable accepts only 3.
                if (iTage < Arrangement_Temp.iAnzNaechte || iTage > Arrangement_Temp.iAnzNaechte + (Arrangement_Temp.bVerlaengerbar ? Arrangement_Temp.iAnzVerlaengerung : 0))
                {
                    continue;
                }
                Admin.Arrangements.Preise Preise_Temp = Preisliste_Arrangements.L_PA != null ? Preisliste_Arrangements.L_PA.FirstOrDefault(o => o.ArrId == Arrangement_Temp.Id) : null;
                Admin.Arrangements.ArrangementKategorie ArrangementKategorie_Temp = Preise_Temp != null && Preise_Temp.L_K != null ? Preise_Temp.L_K.FirstOrDefault(o => o.KId == ZimmerDatenbank_Temp.Id) : null;
                // No price data for this arrangement and category means no rate for it.
                if (ArrangementKategorie_Temp == null)
                {
                    continue;
                }

                List<Preis> List_Preise = new List<Preis>();
                bool bPreisVorhanden = true;
                // Example with 3 arrangement nights and a 5-night stay: night 0 takes the
                // arrangement price on the arrival date, nights 1 and 2 are skipped, nights 3 and
                // 4 take extension prices on their own dates, so List_Preise holds 3 entries.
                for (int iNacht = 0; iNacht < iTage && bPreisVorhanden; iNacht++)
                {
                    bool bVerlaengerung = iNacht >= Arrangement_Temp.iAnzNaechte;
                    // Die Arrangementnächte stehen zusammen als ein Preis am Anreisetag.
                    if (iNacht > 0 && !bVerlaengerung)
                    {
                        continue;
                    }
                    DateTime DateTime_Datum = DateTime_Anreise.AddDays(iNacht);
                    // L_PV holds extension prices and L_P the arrangement price, each with a row
                    // per adult count. A missing row, a missing date or a price of 0 or less drops
                    // the whole arrangement.
                    Admin.Arrangements.Person Person_Temp = (bVerlaengerung ? ArrangementKategorie_Temp.L_PV : ArrangementKategorie_Temp.L_P)?.FirstOrDefault(o => o.iAnz == iAnzahlErwachsene);
                    Admin.Arrangements.PreisDatum PreisDatum_Temp = Person_Temp != null && Person_Temp.L_PD != null ? Person_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum) : null;
                    if (PreisDatum_Temp == null || PreisDatum_Temp.dPreis <= 0)
                    {
                        bPreisVorhanden = false;
                        break;
                    }
                    double dPreisKind = 0;
                    foreach (int iAlter in List_Alter)
                    {
                        Admin.Arrangements.Kinderpreisstufe Kinderpreisstufe_Temp = (bVerlaengerung ? ArrangementKategorie_Temp.L_KpsV : ArrangementKategorie_Temp.L_Kps)?.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);
                        Admin.Arrangements.PreisDatum PreisDatumKind = Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.L_PD != null ? Kinderpreisstufe_Temp.L_PD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum) : null;
                        if (PreisDatumKind != null) { dPreisKind += PreisDatumKind.dPreis; }
                    }
                    List_Preise.Add(new Preis
                    {
                        Datum = DateTime_Datum,
                        dPreisErwachsene = PreisDatum_Temp.dPreis,
                        dPreisKind = dPreisKind,
                        dPreisNormal = PreisDatum_Temp.dPreis + dPreisKind,
                        dPreis = PreisDatum_Temp.dPreis + dPreisKind
                    });
                }
                // Only arrangements priced for every needed night become rates.
                if (!bPreisVorhanden || List_Preise.Count == 0)
                {
                    continue;
                }

                // The sort value is 1000 plus the arrangement's own value, and the stay minus the
                // arrangement nights gives the extension nights, e.g. 5 − 3 = 2.
                RatenArrangement RatenArrangement_Temp = Create_RatenArrangement(ZimmerDatenbank_Temp.Id, Arrangement_Temp.sBezDe, Arrangement_Temp.Id, Guid.Empty, "", -1, 1000 + Arrangement_Temp.iSortierung, iTage - Arrangement_Temp.iAnzNaechte, EnumAngebotArt.Arrangement, List_Preise, DateTime_Anreise, DateTime_Abreise, bZahlungErforderlich);
                // Create_RatenArrangement leaves the description empty; arrangements set theirs
                // here.
                RatenArrangement_Temp.List_Raten[0].sBeschreibung = Arrangement_Temp.sBesDe;
                Zimmer_Temp.List_RatenArrangement.Add(RatenArrangement_Temp);
            }
        }

        /// <summary>
        /// Ein Ratenarrangement mit einer Rate: Summe der Tagespreise, Buchungsbedingungen und
        /// Stornofrist der Angebotsart.
        /// </summary>
        private RatenArrangement Create_RatenArrangement(Guid KategorieId, string sBezeichnung, Guid ArrangementId, Guid VerpflegungId, string sVerpflegung, int iZuschlagTyp, int iSortierung, int iAnzahlVerlaengerung, EnumAngebotArt enumAngebotArt, List<Preis> List_Preise, DateTime DateTime_Anreise, DateTime DateTime_Abreise, bool bZahlungErforderlich)
        {
            // Must run first: it sets bGarantieErforderlich, sBuchungsgarantie and sVorauszahlung,
            // which the initializer below copies into the rate.
            Create_Buchungsbedingungen(KategorieId, DateTime_Anreise, DateTime_Abreise, bZahlungErforderlich);

            // The rate starts inactive; booked and paid nights both equal the stay. The total is
            // the rounded sum of nightly dPreis and the meal share the rounded sum of
            // dPreisVerpflegung. enumPreisArt comes from the candidate category, or the enum
            // default when the id isn't found.
            Raten Raten_Temp = new Raten
            {
                bAktiv = false,
                sBezeichnung = sBezeichnung,
                sBezeichnungZusatz = "",
                sBeschreibung = "",
                enumAngebotArt = enumAngebotArt,
                enumPreisArt = ListMoeglicheZimmer.Where(o => o.Id == KategorieId).Select(o => o.enumPreisArt).FirstOrDefault(),
                iAnzahlBuchen = iTage,
                iAnzahlBezahlen = iTage,
                dGesamtpreis = Math.Round(List_Preise.Sum(o => o.dPreis), 2),
                dGesamtpreisRabatt = 0,
                dPreisanteilVerpflegung = Math.Round(List_Preise.Sum(o => o.dPreisVerpflegung), 2),
                bGarantie = bGarantieErforderlich,
                sBuchungsgarantie = sBuchungsgarantie,
                sVorauszahlung = sVorauszahlung,
                dAnzahlung = Allgemein_Temp.dAnzahlungHoehe,
                sBuchungsCodes = IBE_Temp.sBuchungsCode,
                sRabatt = "",
                List_Preise = List_Preise
            };
            // Runs after the initializer because it picks the cancellation rule by the rate's
            // enumAngebotArt.
            Get_Stornofrist(ref Raten_Temp, KategorieId, DateTime_Anreise);

            // dPreisAb starts at the undiscounted total; Get_Rabatte replaces it once discounts
            // are known.
            return new RatenArrangement
            {
                bAktiv = false,
                sBezeichnung = sBezeichnung,
                ArrangementId = ArrangementId,
                VerpflegungId = VerpflegungId,
                sVerpflegung = sVerpflegung,
                iZuschlagTyp = iZuschlagTyp,
                iSortierung = iSortierung,
                iAnzahlVerlaengerung = iAnzahlVerlaengerung,
                dPreisAb = Raten_Temp.dGesamtpreis,
                List_Raten = new List<Raten> { Raten_Temp }
            };
        }

        /// <summary>
        /// Eine Kopie der Tagespreise, für eine weitere Rate zu denselben Nächten.
        /// </summary>
        private List<Preis> Copy_Preise(List<Preis> List_Preise)
        {
            // New Preis objects with the same values, so changes to one rate's nights leave other
            // rates alone; fields not listed, such as dPreisAufpreis, start at their defaults.
            return List_Preise.Select(o => new Preis { Datum = o.Datum, dPreis = o.dPreis, dPreisNormal = o.dPreisNormal, dPreisErwachsene = o.dPreisErwachsene, dPreisKind = o.dPreisKind, dPreisVerpflegung = o.dPreisVerpflegung }).ToList();
        }

        /// <summary>
        /// Die Rabatte und Aufpreise je Rate der Kategorie: zuerst der Firmenpreis (Preis je Nacht
        /// für die Belegung, plus Verpflegung) auf die Tagespreis-Raten, dann wie im Angebotmanager
        /// (AngeboteFunctions.Get_Angebote) Frühbucher/Last Minute, der Kurzzeitaufpreis und der
        /// Bonus, wenn Check_Bonuscode einen Bonus findet. Dazu geht jede Rate als Angebot mit
        /// ihren Tagespreisen in die Funktionen des Angebotmanagers; zurück kommen Gesamtpreis,
        /// dGesamtpreisRabatt, sRabatt und je Nacht der Preis mit Rabatt- und Aufpreisanteil.
        /// </summary>
        private void Get_Rabatte(Zimmer Zimmer_Temp, DateTime DateTime_Anreise, DateTime DateTime_Abreise)
        {
            // Flattened in the order of List_RatenArrangement. The offers built below keep this
            // order, and results are copied back by the same index.
            List<Raten> List_Raten = Zimmer_Temp.List_RatenArrangement.SelectMany(o => o.List_Raten).ToList();

            // Firmenpreis: bei "Firmenpreis und günstiger" nur, wenn er unter dem Preis der Rate liegt
            Admin.Rabatte.Firmen Firmen_Temp = List_Firmen.FirstOrDefault(o => o.L_K.Any(k => k.KId == Zimmer_Temp.Id && k.bAktiv));
            // Picked by the unit's total persons: 1 to 4 map to the one- to four-person prices,
            // while 0 or more than 4 give 0, which applies no company price.
            double dFirmenpreis = Firmen_Temp == null ? 0 : new[] { 0, Firmen_Temp.dPreis1Person, Firmen_Temp.dPreis2Personen, Firmen_Temp.dPreis3Personen, Firmen_Temp.dPreis4Personen }.ElementAtOrDefault(iAnzahlPersonenGesamt);
            // Only day-rate rates get a company price; hot deals and arrangements keep theirs.
            foreach (Raten Raten_Temp in List_Raten.Where(o => dFirmenpreis > 0 && o.enumAngebotArt == EnumAngebotArt.Tagespreis))
            {
                // Example: a company price of 90 plus 10 meal per night over 3 nights gives 300.
                // With Beides and a normal total of 330 it applies; with a normal total of 280 it
                // is skipped.
                double dGesamtpreisFirma = Math.Round(Raten_Temp.List_Preise.Sum(o => dFirmenpreis + o.dPreisVerpflegung), 2);
                if (Firmen_Temp.enumBuchungsauswahl == Admin.Rabatte.Firmen.EnumBuchungsauswahl.Beides && dGesamtpreisFirma >= Raten_Temp.dGesamtpreis)
                {
                    continue;
                }
                foreach (Preis Preis_Temp in Raten_Temp.List_Preise)
                {
                    // Each night becomes the company price plus its meal share; the company total
                    // goes into dGesamtpreisRabatt and the company name into sRabatt.
                    Preis_Temp.dPreis = Math.Round(dFirmenpreis + Preis_Temp.dPreisVerpflegung, 2);
                }
                Raten_Temp.dGesamtpreisRabatt = dGesamtpreisFirma;
                Raten_Temp.sRabatt = Firmen_Temp.sFirma;
            }

            // All rates go in as offers of a single room, which is why index 0 is passed to each
            // offer-manager function.
            BusinessLayer.Angebotmanager.IBE Angebotmanager_Temp = new BusinessLayer.Angebotmanager.IBE { sHotelId = IBE_Temp.sHotelId, sSprache = IBE_Temp.sSprache };
            Angebotmanager_Temp.List_Zimmer.Add(new BusinessLayer.Angebotmanager.Zimmer { DateTime_Anreise = DateTime_Anreise, DateTime_Abreise = DateTime_Abreise });
            // The existing discount total and name are passed along, so a company price already
            // applied is visible; the lodging share per night is dPreis minus the meal share.
            Angebotmanager_Temp.List_Zimmer[0].List_Angebote = List_Raten.Select(o => new BusinessLayer.Angebotmanager.ZimmerAngebote
            {
                DateTime_Anreise = DateTime_Anreise,
                DateTime_Abreise = DateTime_Abreise,
                KategorieId = Zimmer_Temp.Id,
                enumAngebotArt = o.enumAngebotArt,
                iBelegungErwachsene = iAnzahlErwachsene,
                dGesamtpreis = o.dGesamtpreis,
                dGesamtpreisRabatt = o.dGesamtpreisRabatt,
                sRabatt = o.sRabatt,
                List_Tagespreise = o.List_Preise.Select(p => new BusinessLayer.Angebotmanager.Tagespreis { DateTime_Datum = p.Datum, dPreis = p.dPreis, dPreisLogis = p.dPreis - p.dPreisVerpflegung, dPreisAufpreis = p.dPreisAufpreis }).ToList()
            }).ToList();

            BusinessLayer.Angebotmanager.AngeboteFunctions AngeboteFunctions_Temp = new BusinessLayer.Angebotmanager.AngeboteFunctions();
            // Early-booking and last-minute rules get the days until arrival in hotel time; the
            // short-stay surcharge only needs the dates.
            AngeboteFunctions_Temp.Get_FruehbucherLastminute(ref Angebotmanager_Temp, 0, DateTime_Anreise, DateTime_Abreise, iTageAnreise);
            AngeboteFunctions_Temp.Get_Kurzzeit(ref Angebotmanager_Temp, 0, DateTime_Anreise, DateTime_Abreise);
            // The bonus is applied only when Check_Bonuscode, called with an empty code, finds one
            // for the dates.
            if (new Konfiguration.BonusFunctions().Check_Bonuscode(IBE_Temp.sHotelId, "", DateTime_Anreise, DateTime_Abreise))
            {
                AngeboteFunctions_Temp.Get_Bonus(ref Angebotmanager_Temp, 0, DateTime_Anreise, DateTime_Abreise, iTageAnreise);
            }

            // Results are copied back by index, including enumAngebotArt, which the offer-manager
            // functions may change.
            for (int i = 0; i < List_Raten.Count; i++)
            {
                BusinessLayer.Angebotmanager.ZimmerAngebote Angebot_Temp = Angebotmanager_Temp.List_Zimmer[0].List_Angebote[i];
                List_Raten[i].enumAngebotArt = Angebot_Temp.enumAngebotArt;
                List_Raten[i].dGesamtpreis = Math.Round(Angebot_Temp.dGesamtpreis, 2);
                List_Raten[i].dGesamtpreisRabatt = Math.Round(Angebot_Temp.dGesamtpreisRabatt, 2);
                List_Raten[i].sRabatt = Angebot_Temp.sRabatt;
                for (int j = 0; j < List_Raten[i].List_Preise.Count; j++)
                {
                    // Tagespreis = Normalpreis - Rabatt + Aufpreis (wie BuchbareExtraleistungFunctions sie liest)
                    Preis Preis_Temp = List_Raten[i].List_Preise[j];
                    Preis_Temp.dPreisAufpreis = Math.Round(Angebot_Temp.List_Tagespreise[j].dPreisAufpreis, 2);
                    Preis_Temp.dPreis = Math.Round(Angebot_Temp.List_Tagespreise[j].dPreis, 2);
                    // Example: normal 120, surcharge 0 and a returned price of 108 give
                    // dPreisRabatt 12 and the rate's discount name; a night with no discount gets
                    // an empty name.
                    Preis_Temp.dPreisRabatt = Math.Round(Preis_Temp.dPreisNormal + Preis_Temp.dPreisAufpreis - Preis_Temp.dPreis, 2);
                    Preis_Temp.sNameRabatt = Preis_Temp.dPreisRabatt != 0 ? List_Raten[i].sRabatt : "";
                }
            }

            foreach (RatenArrangement RatenArrangement_Temp in Zimmer_Temp.List_RatenArrangement)
            {
                // dPreisAb is the discounted total when one exists, otherwise the plain total;
                // Get_BuchbareZimmer orders rates and categories by it.
                RatenArrangement_Temp.dPreisAb = RatenArrangement_Temp.List_Raten[0].dGesamtpreisRabatt > 0 ? RatenArrangement_Temp.List_Raten[0].dGesamtpreisRabatt : RatenArrangement_Temp.List_Raten[0].dGesamtpreis;
            }
        }

        /// <summary>
        /// Setzt bGarantieErforderlich, sBuchungsgarantie und sVorauszahlung aus Buchungsart und
        /// Garantieart des Hotels (wie im Angebotmanager).
        /// </summary>
        private void Create_Buchungsbedingungen(Guid KategorieId, DateTime DateTime_Anreise, DateTime DateTime_Abreise, bool bZahlungPflicht)
        {
            bool bDeutsch = IBE_Temp.sSprache.ToUpper().Contains("DE");
            // The three fields are reset on every call because each rate reads them right after.
            sBuchungsgarantie = "";
            // The parameter receives bZahlungErforderlich; when set, the prepayment text starts
            // with the online payment sentence.
            sVorauszahlung = bZahlungPflicht ? (bDeutsch ? "Diese Reservierung muss direkt online bezahlt werden" : "This reservation has to be paid directly online") : "";
            bGarantieErforderlich = false;

            // A guarantee is required when the hotel books guaranteed in general, or when
            // Check_Buchungsgarantie reports it for this category and these dates.
            if (enumBuchungsart == Admin.Konfiguration.Allgemein.EnumBuchungsart.Garantiert || new Functions().Check_Buchungsgarantie(IBE_Temp.sHotelId, KategorieId, DateTime_Anreise, DateTime_Abreise))
            {
                bGarantieErforderlich = true;
                if (enumBuchungsgarantie == Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.Anzahlung)
                {
                    if (!String.IsNullOrWhiteSpace(sVorauszahlung)) { sVorauszahlung += " "; }
                    sVorauszahlung += bDeutsch ? "Anzahlung erforderlich" : "Deposit required";
                    if (Allgemein_Temp.dAnzahlungHoehe > 0)
                    {
                        // Example: a percentage of 30 gives " (30 %)"; an amount of 50 gives " (50
                        // € )" with the session's currency symbol, or € when none is set.
                        sVorauszahlung += enumAnzahlungArt == Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent
                            ? " (" + Allgemein_Temp.dAnzahlungHoehe.ToString() + " %)"
                            : " (" + Allgemein_Temp.dAnzahlungHoehe.ToString() + " " + (String.IsNullOrWhiteSpace(IBE_Temp.sWaehrungSymbol) ? "€" : IBE_Temp.sWaehrungSymbol) + " )";
                    }
                }
                else
                {
                    // The credit card type asks for a card; any other guarantee type asks for a
                    // card or a deposit.
                    sBuchungsgarantie = enumBuchungsgarantie == Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.Kreditkarte
                        ? (bDeutsch ? "Kreditkarte erforderlich" : "Credit card required")
                        : (bDeutsch ? "Kreditkarte oder Anzahlung erforderlich" : "Credit card or deposit required");
                }
            }
            else if (enumBuchungsart != Admin.Konfiguration.Allgemein.EnumBuchungsart.KeineAngabe)
            {
                // Without a guarantee, any booking type other than KeineAngabe shows "no guarantee
                // required"; KeineAngabe leaves the text empty.
                sBuchungsgarantie = bDeutsch ? "keine Garantie erforderlich" : "No warranty required";
            }
        }

        /// <summary>
        /// Schreibt den Stornotext und die letzte kostenfreie Stornozeit in die Rate: die erste
        /// Stornoregel der Angebotsart, die die Kategorie enthält (wie im Angebotmanager). Ohne
        /// Regel gilt 23:59:59 am Anreisetag.
        /// </summary>
        private void Get_Stornofrist(ref Raten Raten_Temp, Guid KategorieId, DateTime DateTime_Anreise)
        {
            bool bDeutsch = IBE_Temp.sSprache.ToUpper().Contains("DE");
            string sUhr = bDeutsch ? " Uhr" : " h";
            string StornofristFreePo = bDeutsch ? "kostenfrei stornierbar bis" : "can be cancelled free on charge up to";
            string StornofristPo = bDeutsch ? "bei Stornierung bis #+# werden #*#% des Gesamtpreises berechnet" : "for cancellations up to #+#, #*#% of the total price will be charged";
            string StornofristPo2 = bDeutsch ? "bei späterer Stornierung werden #*#% des Gesamtpreises berechnet" : "in case of later cancellation, #*#% of the total price will be charged";
            string StornofristPo3 = bDeutsch ? "bei einer Stornierung werden #+#% des Gesamtpreises berechnet" : "in case of cancellation, #+#% of the total price will be charged";

            string sStornofrist_Temp = "";
            // The deadline used when no rule applies; the text stays empty then.
            DateTime Stornofrist_Temp = new DateTime(DateTime_Anreise.Year, DateTime_Anreise.Month, DateTime_Anreise.Day, 23, 59, 59);

            EnumAngebotArt enumAngebotArt = Raten_Temp.enumAngebotArt;
            if (ListStornofrist != null)
            {
                // The first rule whose flag matches the rate's offer type, with every type other
                // than arrangement and hot deal counted as a day rate, and that holds this
                // category as active is used; list order decides among several.
                Admin.Zusatzoptionen.Stornofrist Stornofrist_Regel = ListStornofrist.FirstOrDefault(o =>
                    (enumAngebotArt == EnumAngebotArt.Arrangement ? o.bArrangement : enumAngebotArt == EnumAngebotArt.HotDeal ? o.bHotDeal : o.bTagespreis) &&
                    o.L_K != null && o.L_K.Any(k => k.KId == KategorieId && k.bAktiv));
                if (Stornofrist_Regel != null)
                {
                    // Bis10 bis Bis20 geben die Uhrzeit; ohne Uhrzeit endet die Frist um 23:59 am Vortag.
                    int iUhrzeit = 0;
                    string sUhrzeit = "";
                    // The hour comes from the enum name: a name of Bis followed by a number, e.g.
                    // Bis18, gives 18; any other name leaves 0, meaning no hour.
                    if (Stornofrist_Regel.enumFristUhrzeit.ToString().StartsWith("Bis") && int.TryParse(Stornofrist_Regel.enumFristUhrzeit.ToString().Substring(3), out iUhrzeit))
                    {
                        sUhrzeit = iUhrzeit.ToString() + ":00" + sUhr;
                    }

                    if (Stornofrist_Regel.iStornofrist1Tage > 0 || Stornofrist_Regel.iStornofrist2Tage > 0 || Stornofrist_Regel.iStornofrist3Tage > 0)
                    {
                        if (Stornofrist_Regel.iStornofrist1Tage > 0)
                        {
                            // Example: arrival on the 20th, 7 days and hour 18 give a deadline of
                            // the 13th at 18:00; without an hour one more day is taken, giving the
                            // 12th at 23:59:59.
                            DateTime DateTime_Frist = DateTime_Anreise.AddDays(-(Stornofrist_Regel.iStornofrist1Tage + (iUhrzeit > 0 ? 0 : 1)));
                            Stornofrist_Temp = iUhrzeit > 0 ? DateTime_Frist.Date.AddHours(iUhrzeit) : DateTime_Frist.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                            // The deadline is set either way, but the free-cancellation text
                            // appears only when its day count is below the days until arrival.
                            if (Stornofrist_Regel.iStornofrist1Tage < iTageAnreise)
                            {
                                sStornofrist_Temp = StornofristFreePo + " " + DateTime_Frist.ToString("dd.MM.yyyy") + " " + (iUhrzeit > 0 ? sUhrzeit : "23:59" + sUhr) + ", ";
                            }
                        }
                        // Stages 2 and 3 add text only when their days still lie ahead and their
                        // percentage is above 0; they don't move the deadline.
                        if (Stornofrist_Regel.iStornofrist2Tage > 0 && Stornofrist_Regel.iStornofrist2Tage <= iTageAnreise && Stornofrist_Regel.dStornofrist2Prozent > 0)
                        {
                            DateTime DateTime_Frist = DateTime_Anreise.AddDays(-(Stornofrist_Regel.iStornofrist2Tage + (iUhrzeit > 0 ? 0 : 1)));
                            sStornofrist_Temp += StornofristPo.Replace("#+#", DateTime_Frist.ToString("dd.MM.yyyy") + " " + sUhrzeit).Replace("#*#", Stornofrist_Regel.dStornofrist2Prozent.ToString("#,00")) + ", ";
                        }
                        if (Stornofrist_Regel.iStornofrist3Tage > 0 && Stornofrist_Regel.iStornofrist3Tage <= iTageAnreise && Stornofrist_Regel.dStornofrist3Prozent > 0)
                        {
                            DateTime DateTime_Frist = DateTime_Anreise.AddDays(-(Stornofrist_Regel.iStornofrist3Tage + (iUhrzeit > 0 ? 0 : 1)));
                            sStornofrist_Temp += StornofristPo.Replace("#+#", DateTime_Frist.ToString("dd.MM.yyyy") + " " + sUhrzeit).Replace("#*#", Stornofrist_Regel.dStornofrist3Prozent.ToString("#,00")) + ", ";
                        }
                        if (Stornofrist_Regel.dStornofrist4Prozent > 0)
                        {
                            // With no text yet the fee applies to any cancellation, otherwise to
                            // cancellations after the earlier stages.
                            sStornofrist_Temp += (sStornofrist_Temp == "" ? StornofristPo3.Replace("#+#", Stornofrist_Regel.dStornofrist4Prozent.ToString()) : StornofristPo2.Replace("#*#", Stornofrist_Regel.dStornofrist4Prozent.ToString())) + ", ";
                        }
                    }
                    else
                    {
                        // A rule without day stages allows free cancellation until the arrival day
                        // at its hour; with no hour the deadline is 00:00 on the arrival day and
                        // the text shows the date alone.
                        sStornofrist_Temp = StornofristFreePo + " " + DateTime_Anreise.ToString("dd.MM.yyyy") + " " + sUhrzeit + ", ";
                        Stornofrist_Temp = DateTime_Anreise.Date.AddHours(iUhrzeit);
                        if (Stornofrist_Regel.dStornofrist4Prozent > 0)
                        {
                            sStornofrist_Temp += StornofristPo2.Replace("#*#", Stornofrist_Regel.dStornofrist4Prozent.ToString()) + ", ";
                        }
                    }
                }
            }

            if (sStornofrist_Temp.Length > 0)
            {
                // Every part ends with ", "; the last two characters are removed.
                sStornofrist_Temp = sStornofrist_Temp.Substring(0, sStornofrist_Temp.Length - 2);
            }
            Raten_Temp.sStornofrist = sStornofrist_Temp;
            Raten_Temp.Stornofrist = Stornofrist_Temp;
        }

        /// <summary>
        /// Die Alter der Kinder einer Wohneinheit, höchstens zehn.
        /// </summary>
        private List<int> Get_AlterKinder(BuchbareZimmer BuchbareZimmer_Temp)
        {
            int[] iAlter = { BuchbareZimmer_Temp.iAlterKind1, BuchbareZimmer_Temp.iAlterKind2, BuchbareZimmer_Temp.iAlterKind3, BuchbareZimmer_Temp.iAlterKind4, BuchbareZimmer_Temp.iAlterKind5,
                             BuchbareZimmer_Temp.iAlterKind6, BuchbareZimmer_Temp.iAlterKind7, BuchbareZimmer_Temp.iAlterKind8, BuchbareZimmer_Temp.iAlterKind9, BuchbareZimmer_Temp.iAlterKind10 };
            // The count is clamped to 0 to 10: 3 children give the first three ages, -1 gives
            // none, 12 gives ten.
            return iAlter.Take(Math.Min(Math.Max(BuchbareZimmer_Temp.iAnzahlKinder, 0), 10)).ToList();
        }

        #endregion

        #region Belegung und Regeln

        /// <summary>
        /// Setzt iAnzahlErwachsene, iAnzahlKinder, iAnzahlKinderZusaetzlich und
        /// iAnzahlPersonenGesamt aus der Wohneinheit iIndex: Kinder einer Altersstufe mit
        /// bZusZurMaxBelegung zählen als zusätzliche Kinder, Kinder ohne Altersstufe als
        /// Erwachsene (wie Angebotmanager.Get_AnzahlPersonen).
        /// </summary>
        private void Get_AnzahlPersonen(int iIndex)
        {
            BuchbareZimmer BuchbareZimmer_Temp = IBE_Temp.List_BuchbareZimmer[iIndex];
            // Reloads the stages when the list is empty, so the counts also work when
            // Get_BuchbareZimmer hasn't loaded them.
            if (List_Kinderpreisstufen == null || List_Kinderpreisstufen.Count == 0)
            {
                List_Kinderpreisstufen = Get_Kinderpreisstufen(IBE_Temp.sHotelId);
            }

            iAnzahlErwachsene = BuchbareZimmer_Temp.iAnzahlErwachsene;
            iAnzahlKinder = BuchbareZimmer_Temp.iAnzahlKinder;
            iAnzahlKinderZusaetzlich = 0;

            foreach (int iAlter in Get_AlterKinder(BuchbareZimmer_Temp))
            {
                // Example: 2 adults and children aged 15 and 4, with one stage for 0–12: 15 has no
                // stage, giving 3 adults, 1 child and a total of 4. If that stage had
                // bZusZurMaxBelegung, the 4-year-old would become an extra child and the total 3.
                Admin.Konfiguration.Kinderpreisstufen Kinderpreisstufen_Temp = List_Kinderpreisstufen.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);
                if (Kinderpreisstufen_Temp == null)
                {
                    iAnzahlErwachsene++;
                    iAnzahlKinder--;
                }
                else if (Kinderpreisstufen_Temp.bZusZurMaxBelegung)
                {
                    iAnzahlKinderZusaetzlich++;
                    iAnzahlKinder--;
                }
            }

            // Extra children are not part of the total; the occupancy filter checks them only
            // against iKinderMax.
            iAnzahlPersonenGesamt = iAnzahlErwachsene + iAnzahlKinder;
        }

        /// <summary>
        /// Gibt die Kinderpreisstufen des Hotels zurück.
        /// </summary>
        public List<Admin.Konfiguration.Kinderpreisstufen> Get_Kinderpreisstufen(string sHotelId)
        {
            List<Admin.Konfiguration.Kinderpreisstufen> List_Temp = new Admin.Konfiguration.KinderpreisstufenFunctions().Get_Kinderpreisstufenliste(sHotelId);
            // Never returns null, so callers can search the list without a check.
            return List_Temp ?? new List<Admin.Konfiguration.Kinderpreisstufen>();
        }

        /// <summary>
        /// True, wenn die Anreise am Tag Anreise für die Kategorie nicht gesperrt ist.
        /// </summary>
        public bool Check_Anreisetage(Guid KategorieId, string sHotelId, DateTime Anreise)
        {
            // Loads the IBE arrival-day settings of the arrival year on each call. Arrival is
            // blocked only by an entry for this category and date with bAktiv true, so missing
            // year data, category or date allows it.
            Admin.Zusatzoptionen.Anreisetage Anreisetage_Temp = new Admin.Zusatzoptionen.AnreisetageFunctions().Get_Anreisetage(Anreise.Year, sHotelId, "IBE");
            Admin.Zusatzoptionen.AnreisetageKategorie Kategorie_Temp = Anreisetage_Temp != null && Anreisetage_Temp.L_AnK != null ? Anreisetage_Temp.L_AnK.FirstOrDefault(o => o.KId == KategorieId) : null;
            Aktiv Aktiv_Temp = Kategorie_Temp != null && Kategorie_Temp.L_A != null ? Kategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == Anreise.Date) : null;
            return Aktiv_Temp == null || Aktiv_Temp.bAktiv == false;
        }

        /// <summary>
        /// True, wenn die Abreise am Tag Abreise für die Kategorie nicht gesperrt ist.
        /// </summary>
        public bool Check_Abreisetage(Guid KategorieId, string sHotelId, DateTime Abreise)
        {
            // Same rule as Check_Anreisetage, applied to the departure date and the departure
            // year.
            Admin.Zusatzoptionen.Abreisetage Abreisetage_Temp = new Admin.Zusatzoptionen.AbreisetageFunctions().Get_Abreisetage(Abreise.Year, sHotelId, "IBE");
            Admin.Zusatzoptionen.AbreisetageKategorie Kategorie_Temp = Abreisetage_Temp != null && Abreisetage_Temp.L_AbK != null ? Abreisetage_Temp.L_AbK.FirstOrDefault(o => o.KId == KategorieId) : null;
            Aktiv Aktiv_Temp = Kategorie_Temp != null && Kategorie_Temp.L_A != null ? Kategorie_Temp.L_A.FirstOrDefault(o => o.Datum.Date == Abreise.Date) : null;
            return Aktiv_Temp == null || Aktiv_Temp.bAktiv == false;
        }

        /// <summary>
        /// Entfernt die Kategorien, deren Mindestaufenthalt länger als iAnzahlNaechte ist: je nach
        /// Gültigkeit der Wert des Anreisetags oder der höchste Wert der Nächte des Aufenthalts.
        /// False, wenn keine Kategorie bleibt.
        /// </summary>
        public bool Check_Mindestaufenthalt(ref List<ZimmerDatenbank> List_Zimmer, string sHotelId, DateTime Anreise, DateTime Abreise, Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDaten MindestaufenthaltDaten_Temp, int iAnzahlNaechte)
        {
            if (List_Zimmer == null)
            {
                return false;
            }
            if (MindestaufenthaltDaten_Temp == null)
            {
                // When no setting is passed, as from Get_BuchbareZimmer, the hotel's IBE setting
                // is loaded.
                MindestaufenthaltDaten_Temp = new Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDatenFunctions().Get_Mindestaufenthalt(sHotelId, "IBE");
            }
            bool bNurAnreisetag = MindestaufenthaltDaten_Temp != null && MindestaufenthaltDaten_Temp.enumGueltigkeit == Admin.Zusatzoptionen.Mindestaufenthalt.EnumGueltigkeit.Anreisetag;

            Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions();
            Dictionary<int, Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt> Dictionary_Jahre = new Dictionary<int, Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt>();
            // Arrival-day validity checks only the arrival date; otherwise every night from
            // arrival to the day before departure.
            DateTime DateTime_Ende = bNurAnreisetag ? Anreise.Date : Abreise.Date.AddDays(-1);

            for (int i = 0; i < List_Zimmer.Count; i++)
            {
                int iMindestaufenthalt = 0;
                for (DateTime DateTime_Datum = Anreise.Date; DateTime_Datum <= DateTime_Ende; DateTime_Datum = DateTime_Datum.AddDays(1))
                {
                    if (!Dictionary_Jahre.ContainsKey(DateTime_Datum.Year))
                    {
                        // Each year's data is loaded once per call, so a stay over the turn of the
                        // year reads both years.
                        Dictionary_Jahre[DateTime_Datum.Year] = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(sHotelId, "IBE", DateTime_Datum.Year);
                    }
                    Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt Jahr_Temp = Dictionary_Jahre[DateTime_Datum.Year];
                    Guid KategorieId = List_Zimmer[i].Id;
                    Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltKategorie Kategorie_Temp = Jahr_Temp != null && Jahr_Temp.L_MK != null ? Jahr_Temp.L_MK.FirstOrDefault(o => o.KId == KategorieId) : null;
                    Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltDatum Datum_Temp = Kategorie_Temp != null && Kategorie_Temp.L_MD != null ? Kategorie_Temp.L_MD.FirstOrDefault(o => o.Datum.Date == DateTime_Datum) : null;
                    // The highest value wins. Example: a 3-night stay with nightly minimums 2, 4
                    // and 2 gives 4 and removes the category; with arrival-day validity only 2
                    // counts and it stays.
                    if (Datum_Temp != null && Datum_Temp.iAnz > iMindestaufenthalt)
                    {
                        iMindestaufenthalt = Datum_Temp.iAnz;
                    }
                }
                if (iMindestaufenthalt > iAnzahlNaechte)
                {
                    // Stepping i back after RemoveAt keeps the next category from being skipped.
                    List_Zimmer.RemoveAt(i);
                    i--;
                }
            }

            return List_Zimmer.Count > 0;
        }

        /// <summary>
        /// True, wenn das Arrangement in der Kategorie am Datum gilt. dt_Arrangements sind die
        /// Zeilen von Get_ArrangementGueltig(Hotel, Jahr): ARRANGEMENT_ID, KATEGORIE_ID,
        /// PERSONENANZAHL, PREISTYP (0 Arrangement, 2 Verlängerung) und TAG001..TAG366 (ein Preis
        /// über 0 bzw. true heißt gültig). Spalten, die fehlen, filtern nicht.
        /// </summary>
        private bool GetArrangementAktiv(DateTime Datum, DataTable dt_Arrangements, Guid ArrangementId, Guid KategorieId, int iAnzahlErwachsene, bool bVerlaengerung)
        {
            // The day column is named by the day of the year with three digits: 5 February is day
            // 36, so the column is TAG036.
            string sTag = "TAG" + Datum.DayOfYear.ToString().PadLeft(3, '0');
            // False without a table, without the day column or without ARRANGEMENT_ID.
            if (dt_Arrangements == null || !dt_Arrangements.Columns.Contains(sTag) || !dt_Arrangements.Columns.Contains("ARRANGEMENT_ID"))
            {
                return false;
            }
            foreach (DataRow DataRow_Temp in dt_Arrangements.Rows)
            {
                // Rows for another arrangement or with an empty id are skipped.
                if (DataRow_Temp["ARRANGEMENT_ID"] == DBNull.Value || new Guid(DataRow_Temp["ARRANGEMENT_ID"].ToString()) != ArrangementId) { continue; }
                // The category, person and price-type filters apply only when the column exists
                // and the row's value isn't DBNull.
                if (dt_Arrangements.Columns.Contains("KATEGORIE_ID") && DataRow_Temp["KATEGORIE_ID"] != DBNull.Value && new Guid(DataRow_Temp["KATEGORIE_ID"].ToString()) != KategorieId) { continue; }
                if (dt_Arrangements.Columns.Contains("PERSONENANZAHL") && DataRow_Temp["PERSONENANZAHL"] != DBNull.Value && Convert.ToInt32(DataRow_Temp["PERSONENANZAHL"]) != iAnzahlErwachsene) { continue; }
                // Extension nights need PREISTYP 2, all other nights 0; other types never match.
                if (dt_Arrangements.Columns.Contains("PREISTYP") && DataRow_Temp["PREISTYP"] != DBNull.Value && Convert.ToInt32(DataRow_Temp["PREISTYP"]) != (bVerlaengerung ? 2 : 0)) { continue; }

                object oWert = DataRow_Temp[sTag];
                // The first matching row with a true flag or a number above 0 decides; DBNull
                // counts as not valid.
                if (oWert is bool && (bool)oWert) { return true; }
                if (!(oWert is bool) && oWert != DBNull.Value && Convert.ToDouble(oWert) > 0) { return true; }
            }
            return false;
        }

        #endregion

        #region Wetter

        /// <summary>
        /// Holt die Wettervorhersage für die Koordinaten des Hotels. Die Adresse des Dienstes steht
        /// in der Einstellung "WetterUrl" mit den Platzhaltern {lat} und {lon} und liefert JSON mit
        /// daily.time, daily.temperature_2m_max und daily.weathercode. Ohne Einstellung oder bei
        /// einem Fehler gibt es kein Wetter (null).
        /// </summary>
        private dynamic Get_Wetter(string sLatitude, string sLongitude, string sHotelId)
        {
            try
            {
                // Without the setting no request is made.
                string sUrl = ConfigurationManager.AppSettings["WetterUrl"];
                if (String.IsNullOrWhiteSpace(sUrl))
                {
                    return null;
                }
                using (WebClient WebClient_Temp = new WebClient())
                {
                    // The coordinates are escaped before filling the placeholders; the whole reply
                    // is parsed as one JSON object, and a failed download or parse is logged and
                    // returns null.
                    return JObject.Parse(WebClient_Temp.DownloadString(sUrl.Replace("{lat}", Uri.EscapeDataString(sLatitude)).Replace("{lon}", Uri.EscapeDataString(sLongitude))));
                }
            }
            catch (Exception ex)
            {
                new Functions().Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Liest aus der Vorhersage objWetter Symbol und Höchsttemperatur des Tags Datum.
        /// </summary>
        private void Get_Wetter(ref string sIcon, ref string sTemperatur, dynamic objWetter, DateTime Datum)
        {
            // Anything that isn't a JObject, including null, leaves both refs unchanged.
            JObject JObject_Wetter = objWetter as JObject;
            JToken JToken_Daily = JObject_Wetter != null ? JObject_Wetter["daily"] : null;
            if (JToken_Daily == null || JToken_Daily["time"] == null)
            {
                return;
            }
            List<string> List_Tage = JToken_Daily["time"].Select(o => o.ToString()).ToList();
            // The day is found by its yyyy-MM-dd text in daily.time, and the same index is then
            // read from the temperature and code arrays.
            int iIndex = List_Tage.IndexOf(Datum.ToString("yyyy-MM-dd"));
            if (iIndex < 0)
            {
                return;
            }
            JToken JToken_Temperatur = JToken_Daily["temperature_2m_max"] != null ? JToken_Daily["temperature_2m_max"].ElementAtOrDefault(iIndex) : null;
            JToken JToken_Icon = JToken_Daily["weathercode"] != null ? JToken_Daily["weathercode"].ElementAtOrDefault(iIndex) : null;
            if (JToken_Temperatur != null && JToken_Icon != null)
            {
                // Math.Round rounds halves to even: 21.6 gives "22 °C" and 22.5 also gives "22
                // °C". The icon is the weather code as text; both refs change only when both
                // values exist.
                sTemperatur = Math.Round(JToken_Temperatur.Value<double>()).ToString() + " °C";
                sIcon = JToken_Icon.ToString();
            }
        }

        #endregion
    }
}
