/*
 * Builds the package (arrangement) offers for one requested room of an IBE booking request and
 * appends them, priced, to that room's offer list. Get_Arrangements loads the packages available
 * for the stay and one price list for all of them, then drops packages that exclude children, are
 * not active in the Angebotmanager settings, or do not fit the number of nights. For each
 * remaining package it walks the room categories and keeps those that are active for the package,
 * pass the arrival and departure day checks, have rooms free on every night and fit the head
 * count. For each kept category it builds a ZimmerAngebote with booking conditions, cancellation
 * terms, extras, sort order and images. A second pass over the same categories then fills in the
 * total and the daily prices of the offers just created, and any exception is logged with the
 * hotel id and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Reflection;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public partial class AngeboteFunctions
    {

        /// <summary>
        /// Nothing is returned; every result is appended to
        /// IBE_Temp.List_Zimmer[iIndex].List_Angebote, so iIndex must address an existing room
        /// entry. That entry supplies the child ages, the offer numbering and the dates used for
        /// booking conditions and cancellation terms. DateTime_Anreise and DateTime_Abreise drive
        /// the night count, the availability scan and the pricing. If Angebotmanager_Temp is null,
        /// every package fails the activation check and no offer is added.
        /// </summary>
        private void Get_Arrangements(ref IBE IBE_Temp, int iIndex, List<IxneDex.BusinessLayer.IBE.V5.ZimmerDatenbank> ListZimmer_Temp, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kategorie> List_Kategorie, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen, DateTime DateTime_Anreise, DateTime DateTime_Abreise, int iAnzahlPersonenGesamt, int iAnzahlErwachsene, int iAnzahlKinder, int iAnzahlKinderZusaetzlich, string sPfadBilder, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, int iTageAnreise, List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Stornofrist> List_Stornofrist, IxneDex.BusinessLayer.Admin.Angebotmanager.Angebotmanager Angebotmanager_Temp)
        {
            // Created outside the try block so that the catch block can use it to write the error
            // log.
            Functions Functions_Temp = new Functions();

            try
            {

                // The ArrangementFunctions instance serves both the package list and the price
                // list.
                IxneDex.BusinessLayer.IBE.V5.Konfiguration.ArrangementFunctions ArrangementFunctions_Temp = new BusinessLayer.IBE.V5.Konfiguration.ArrangementFunctions();
                // The package list may come back null or empty; the price list below is still
                // requested with it before that is checked.
                List<IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten> List_ArrangementDaten = ArrangementFunctions_Temp.Get_ArrangementlisteVerfuegbarkeit(IBE_Temp.sHotelId, IBE_Temp.sSprache, "", DateTime_Anreise, DateTime_Abreise, sPfadBilder, iAnzahlPersonenGesamt, iTageAnreise);

                // Provides the per-category arrival day and departure day checks used in the first
                // pass.
                IxneDex.BusinessLayer.IBE.V5.BuchbareZimmerFunctions BuchbareZimmerrFunctions_Temp = new BusinessLayer.IBE.V5.BuchbareZimmerFunctions();

                // The price list is loaded once for all packages before filtering. L_PA is then
                // searched by the arrangement Id for each package.
                IxneDex.BusinessLayer.Admin.Arrangements.Preisliste Preisliste_Temp = ArrangementFunctions_Temp.Get_PreiselisteVerfuegbarkeit(List_ArrangementDaten, IBE_Temp.sHotelId, DateTime_Anreise, DateTime_Abreise, Allgemein_Temp, List_Kinderpreisstufen, List_Kategorie);
                // A null or empty package list adds nothing, and the method returns normally.
                if (List_ArrangementDaten != null && List_ArrangementDaten.Count > 0)
                {
                    // Each package is filtered, offered per category in the first pass, and then
                    // priced in the second pass before the next package starts.
                    for (int i = 0; i < List_ArrangementDaten.Count; i++)
                    {
                        IxneDex.BusinessLayer.Admin.Angebotmanager.AngebotmanagerArrangement AngebotmanagerArrangement_Temp = null;
                        bool bAnzeigen = false;
                        int iTageVorAnreise = 0;

                        // This uses the iAnzahlKinder parameter, not the child count of the room
                        // entry. Children counted only in iAnzahlKinderZusaetzlich do not exclude
                        // a bOhneKinder package.
                        if (iAnzahlKinder > 0 && List_ArrangementDaten[i].bOhneKinder)
                        {
                            //Wenn Kinder anwesend sind, dann keine Arrangements ohne Kinder anzeigen
                            continue;
                        }

                        if (Angebotmanager_Temp != null && Angebotmanager_Temp.List_Arrangements != null)
                        {
                            // Matches the package to its Angebotmanager entry by Id. If the Id
                            // appears twice, FirstOrDefault takes the first entry.
                            AngebotmanagerArrangement_Temp = Angebotmanager_Temp.List_Arrangements.FirstOrDefault(x => x.Id == List_ArrangementDaten[i].Id);
                        }

                        // A package is offered only when the Angebotmanager has an entry for it
                        // with a non-empty Id and bAktiv set. A null manager or a null
                        // List_Arrangements also ends here, because the lookup stays null.
                        if (AngebotmanagerArrangement_Temp == null || AngebotmanagerArrangement_Temp.Id == Guid.Empty || !AngebotmanagerArrangement_Temp.bAktiv)
                        {
                            //Wenn das Arrangement im Angebotmanager nicht aktiv ist
                            continue;
                        }

                        // Computed for every package, but it depends only on the two stay dates.
                        System.TimeSpan span = DateTime_Abreise.Subtract(DateTime_Anreise);
                        // TimeSpan.Days truncates partial days. An arrival at 15:00 and a
                        // departure three calendar days later at 10:00 is 2 days and 19 hours,
                        // which gives 2 nights.
                        int iNaechte = span.Days;

                        // Example: iAnzNaechte 3, iAnzVerlaengerung 4, bVerlaengerbar true. A stay
                        // of 5 nights passes, and a stay of 8 nights is skipped because 8 > 7.
                        // Without bVerlaengerbar, only exactly 3 nights passes. For an extendable
                        // package only the upper bound is tested, so a stay of fewer nights than
                        // iAnzNaechte also passes.
                        if (iNaechte != List_ArrangementDaten[i].iAnzNaechte)
                        {
                            //Wenn die gewählte Anzahl der Nächte nicht mit der Anzahl der Arrangementnächte übereinstimmt
                            //wenn verlängerbar
                            if (!List_ArrangementDaten[i].bVerlaengerbar || iNaechte > List_ArrangementDaten[i].iAnzNaechte + List_ArrangementDaten[i].iAnzVerlaengerung)
                            {
                                continue;
                            }
                        }


                        // Looks up this package's entry in the shared price list by its Id. A
                        // package without an entry gets no offers and no pricing at all.
                        IxneDex.BusinessLayer.Admin.Arrangements.Preise Preise_ListPreise = Preisliste_Temp.L_PA.FirstOrDefault(x => x.ArrId == List_ArrangementDaten[i].Id);
                        if (Preise_ListPreise != null)
                        {

                            // First pass: creates an unpriced offer for every category that passes
                            // all checks.
                            if (ListZimmer_Temp != null)
                            {
                                for (int iKategorie=0; iKategorie < ListZimmer_Temp.Count; iKategorie++)
                                {
                                    // After the activation check above,
                                    // AngebotmanagerArrangement_Temp is already non-null here. In
                                    // practice this guards a null List_Kategorien, which skips
                                    // every category.
                                    if (AngebotmanagerArrangement_Temp == null || AngebotmanagerArrangement_Temp.List_Kategorien == null)
                                    {
                                        continue;
                                    }
                                    // Looks up the category's settings within this package's
                                    // Angebotmanager entry by category Id.
                                    IxneDex.BusinessLayer.Admin.Angebotmanager.AngebotmanagerArrangementKategorie AngebotmanagerArrangementKategorie_Temp = AngebotmanagerArrangement_Temp.List_Kategorien.FirstOrDefault(x => x.KategorieId == ListZimmer_Temp[iKategorie].Id);
                                    // The category must be explicitly listed and active for this
                                    // package. A category with no entry is skipped just like an
                                    // inactive one.
                                    if (AngebotmanagerArrangementKategorie_Temp == null || !AngebotmanagerArrangementKategorie_Temp.bAktiv)
                                    {
                                        //Wenn die Kategorie zu dem Arrangement nicht aktiviert ist
                                        continue;
                                    }
                                        // Both day checks use the actual stay dates and the
                                        // category Id. Only when both return true does the
                                        // category go on to the availability scan.
                                        if (BuchbareZimmerrFunctions_Temp.Check_Anreisetage(ListZimmer_Temp[iKategorie].Id, IBE_Temp.sHotelId, DateTime_Anreise))
                                        {
                                            if (BuchbareZimmerrFunctions_Temp.Check_Abreisetage(ListZimmer_Temp[iKategorie].Id, IBE_Temp.sHotelId, DateTime_Abreise))
                                            {
                                                    // Both values start optimistic. 9999 is a start
                                                    // value that any real free count replaces. It also
                                                    // lets the code detect below that no night had
                                                    // availability data.
                                                    bool bVerfuegbar = true;
                                                    int iVerfuegbarkeit = 9999;
                                                    // Stays null when the Angebotmanager has no
                                                    // category-level settings for this room category.
                                                    IxneDex.BusinessLayer.Admin.Angebotmanager.AngebotmanagerKategorie AngebotmanagerKategorie_Temp = null;
                                                    if (Angebotmanager_Temp != null && Angebotmanager_Temp.List_Kategorien != null)
                                                    {
                                                        // The category-level settings supply the number of
                                                        // rooms subtracted from availability and a sort
                                                        // order that overrides the package's sort order.
                                                        AngebotmanagerKategorie_Temp = Angebotmanager_Temp.List_Kategorien.FirstOrDefault(x => x.Id == ListZimmer_Temp[iKategorie].Id);
                                                    }

                                                    // Runs one step per night, from the arrival date
                                                    // inclusive to the departure date exclusive, with
                                                    // the time of day dropped. A 3-night stay checks 3
                                                    // dates.
                                                    for (DateTime DateTime_Datum = DateTime_Anreise.Date; DateTime_Datum < DateTime_Abreise.Date; DateTime_Datum = DateTime_Datum.AddDays(1))
                                                    {
                                                        // The match is exact DateTime equality, so ListDatum
                                                        // entries must sit at midnight to be found.
                                                        IxneDex.BusinessLayer.IBE.V5.Datum Datum_Temp = ListZimmer_Temp[iKategorie].ListDatum.FirstOrDefault(x => x.DateTime_Datum == DateTime_Datum);
                                                        // A night with no ListDatum entry is skipped. It
                                                        // does not count as sold out.
                                                        if (Datum_Temp != null)
                                                        {
                                                            // A single night with zero or negative free rooms
                                                            // makes the category unavailable, and the scan
                                                            // stops.
                                                            if (Datum_Temp.iVerfuegbarkeit <= 0)
                                                            {
                                                                bVerfuegbar = false;
                                                                iVerfuegbarkeit = 0;
                                                                break;
                                                            }
                                                            else
                                                            {
                                                                // Otherwise the scan keeps the smallest free count.
                                                                // Nights with 4, 2 and 6 free rooms give 2.
                                                                if (Datum_Temp.iVerfuegbarkeit < iVerfuegbarkeit)
                                                                {
                                                                    iVerfuegbarkeit = Datum_Temp.iVerfuegbarkeit;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (AngebotmanagerKategorie_Temp != null && AngebotmanagerKategorie_Temp.Id != Guid.Empty)
                                                    {
                                                        // Example: a minimum of 5 free rooms with a manager
                                                        // value of 2 leaves 3 to offer. A minimum of 2 with
                                                        // a manager value of 2 leaves 0, and the category is
                                                        // dropped below.
                                                        iVerfuegbarkeit = iVerfuegbarkeit - AngebotmanagerKategorie_Temp.iVerfuegbarkeit;
                                                    }

                                                    // A value still at 9999 means no night matched
                                                    // ListDatum. That case, and any result at or below
                                                    // zero, marks the category unavailable and stores 0.
                                                    if (iVerfuegbarkeit == 9999 || iVerfuegbarkeit <= 0)
                                                    {
                                                        iVerfuegbarkeit = 0;
                                                        bVerfuegbar = false;
                                                    }



                                                    // The head count must lie within the category's
                                                    // minimum and maximum occupancy, inclusive. With a
                                                    // minimum of 1 and a maximum of 3, stays for 1 to 3
                                                    // guests are accepted.
                                                    if (bVerfuegbar && iAnzahlPersonenGesamt >= ListZimmer_Temp[iKategorie].iBelegungMin && iAnzahlPersonenGesamt <= ListZimmer_Temp[iKategorie].iBelegungMax)
                                                    {

                                                        // The category also needs prices in this package's
                                                        // price entry; otherwise no offer is built for it.
                                                        IxneDex.BusinessLayer.Admin.Arrangements.ArrangementKategorie ArrangementKategorie_Temp = Preise_ListPreise.L_K.FirstOrDefault(x => x.KId == ListZimmer_Temp[iKategorie].Id);
                                                        if (ArrangementKategorie_Temp != null)
                                                        {
                                                            // bAdd is handed to Create_Buchungsbedingungen. It
                                                            // becomes true only when payment is mandatory and at
                                                            // least one of the four card payment flags is set.
                                                            bool bAdd = false;

                                                            //Wenn Zahlung notwendig ist, dann Arrangement nur anzeigen, wenn Kreditkarte dafür aktiviert ist
                                                            if (IBE_Temp.bZahlungPflicht)
                                                            {
                                                                if (IBE_Temp.bSixAktiv || IBE_Temp.bConcardisAktiv || IBE_Temp.bHobexAktiv || IBE_Temp.bAdyenAktiv)
                                                                {
                                                                    bAdd = true;
                                                                }
                                                            }

                                                            // These locals take their values from the instance
                                                            // fields filled by the call below.
                                                            bool bGarantieErforderlich = false;
                                                            string sBuchungsgarantie = "";
                                                            string sVorauszahlung = "";
                                                            // The booking conditions are built from the dates of
                                                            // the requested room entry at iIndex, not from the
                                                            // method's arrival and departure parameters. The
                                                            // results are read from this instance afterwards.
                                                            Create_Buchungsbedingungen(ListZimmer_Temp[iKategorie].Id, IBE_Temp.List_Zimmer[iIndex].DateTime_Anreise.Date, IBE_Temp.List_Zimmer[iIndex].DateTime_Abreise.Date, IBE_Temp.sHotelId, IBE_Temp.dAnzahlung, Allgemein_Temp.enumBuchungsart, Allgemein_Temp.enumGarantie, Allgemein_Temp.enumWaehrung, Allgemein_Temp.enumAnzahlungArt, IBE_Temp.sSprache, bAdd);
                                                            // These reads must stay directly after
                                                            // Create_Buchungsbedingungen. Another call to it in
                                                            // between would overwrite the fields, and the offer
                                                            // would carry that call's conditions.
                                                            bGarantieErforderlich = this.bGarantieErforderlich;
                                                            sBuchungsgarantie = this.sBuchungsgarantie;
                                                            sVorauszahlung = this.sVorauszahlung;

                                                            // The offer number is the room's current offer count
                                                            // plus one. Numbers therefore run 1, 2, 3 across
                                                            // everything already in the list, including offers
                                                            // from other packages. dGesamtpreis starts at zero
                                                            // and is filled only by the pricing pass. The meal
                                                            // plan fields stay empty for package offers. The
                                                            // package name and description come from sBezDe and
                                                            // sBesDe, whatever sSprache holds.
                                                            ZimmerAngebote ZimmerAngebote_Temp = new ZimmerAngebote()
                                                            {
                                                                iAngebotNummer = IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count + 1,
                                                                ArrangementId = List_ArrangementDaten[i].Id,
                                                                DateTime_Abreise = DateTime_Abreise,
                                                                DateTime_Anreise = DateTime_Anreise,
                                                                dGesamtpreis = 0.00,
                                                                enumAngebotArt = EnumAngebotArt.Arrangement,
                                                                bAngebotHotDeal = List_ArrangementDaten[i].bHotDeal,
                                                                iBelegungErwachsene = iAnzahlErwachsene,
                                                                iBelegungGesamt = iAnzahlPersonenGesamt,
                                                                iBelegungKinder = iAnzahlKinder,
                                                                iBelegungKinderZusaetzlich = iAnzahlKinderZusaetzlich,
                                                                iAlterKind1 = IBE_Temp.List_Zimmer[iIndex].iAlterKind1,
                                                                iAlterKind2 = IBE_Temp.List_Zimmer[iIndex].iAlterKind2,
                                                                iAlterKind3 = IBE_Temp.List_Zimmer[iIndex].iAlterKind3,
                                                                iAlterKind4 = IBE_Temp.List_Zimmer[iIndex].iAlterKind4,
                                                                iAlterKind5 = IBE_Temp.List_Zimmer[iIndex].iAlterKind5,
                                                                iAlterKind6 = IBE_Temp.List_Zimmer[iIndex].iAlterKind6,
                                                                iAlterKind7 = IBE_Temp.List_Zimmer[iIndex].iAlterKind7,
                                                                iAlterKind8 = IBE_Temp.List_Zimmer[iIndex].iAlterKind8,
                                                                iAlterKind9 = IBE_Temp.List_Zimmer[iIndex].iAlterKind9,
                                                                iAlterKind10 = IBE_Temp.List_Zimmer[iIndex].iAlterKind10,
                                                                iBelegungMin = ListZimmer_Temp[iKategorie].iBelegungMin,
                                                                iBelegungStd = ListZimmer_Temp[iKategorie].iBelegungStd,
                                                                iBelegungMax = ListZimmer_Temp[iKategorie].iBelegungMax,
                                                                KategorieId = ListZimmer_Temp[iKategorie].Id,
                                                                sArrangementBeschreibung = List_ArrangementDaten[i].sBesDe,
                                                                sArrangementBezeichnung = List_ArrangementDaten[i].sBezDe,
                                                                sKategorieBeschreibung = ListZimmer_Temp[iKategorie].sBeschreibung,
                                                                sKategorieBezeichnung = ListZimmer_Temp[iKategorie].sBezeichnung,
                                                                sVerpflegungBezeichnung = "",
                                                                VerpflegungId = Guid.Empty,
                                                                iVerfuegbarkeit = iVerfuegbarkeit,
                                                                bAllergikerbettwaesche = ListZimmer_Temp[iKategorie].bAllergikerbettwaesche,
                                                                bBadewanne = ListZimmer_Temp[iKategorie].bBadewanne,
                                                                bBalkon = ListZimmer_Temp[iKategorie].bBalkon,
                                                                bDoppelbett = ListZimmer_Temp[iKategorie].bDoppelbett,
                                                                bDusche = ListZimmer_Temp[iKategorie].bDusche,
                                                                bEinzelbett = ListZimmer_Temp[iKategorie].bEinzelbett,
                                                                bFernseher = ListZimmer_Temp[iKategorie].bFernseher,
                                                                bInternet = ListZimmer_Temp[iKategorie].bInternet,
                                                                bKaffeemaschine = ListZimmer_Temp[iKategorie].bKaffeemaschine,
                                                                bKingSizeBett = ListZimmer_Temp[iKategorie].bKingSizeBett,
                                                                bKlimaanlage = ListZimmer_Temp[iKategorie].bKlimaanlage,
                                                                bKueche = ListZimmer_Temp[iKategorie].bKueche,
                                                                bKuehlschrank = ListZimmer_Temp[iKategorie].bKuehlschrank,
                                                                bMikrowelle = ListZimmer_Temp[iKategorie].bMikrowelle,
                                                                bMinibar = ListZimmer_Temp[iKategorie].bMinibar,
                                                                bNichtraucherzimmer = ListZimmer_Temp[iKategorie].bNichtraucherzimmer,
                                                                bRaucherzimmer = ListZimmer_Temp[iKategorie].bRaucherzimmer,
                                                                bSafe = ListZimmer_Temp[iKategorie].bSafe,
                                                                bSitzbereich = ListZimmer_Temp[iKategorie].bSitzbereich,
                                                                bSpuelmaschine = ListZimmer_Temp[iKategorie].bSpuelmaschine,
                                                                bTerrasse = ListZimmer_Temp[iKategorie].bTerrasse,
                                                                bWaschmaschine = ListZimmer_Temp[iKategorie].bWaschmaschine,
                                                                bWasserkocher = ListZimmer_Temp[iKategorie].bWasserkocher,
                                                                bWhirlpool = ListZimmer_Temp[iKategorie].bWhirlpool,
                                                                bBarrierefrei = ListZimmer_Temp[iKategorie].bBarrierefrei,
                                                                bFoehn = ListZimmer_Temp[iKategorie].bFoehn,
                                                                bSauna = ListZimmer_Temp[iKategorie].bSauna,
                                                                bGarantie = bGarantieErforderlich,
                                                                sBuchungsgarantie = sBuchungsgarantie,
                                                                sVorauszahlung = sVorauszahlung,
                                                                sMeldung = ListZimmer_Temp[iKategorie].sMeldung,
                                                            };

                                                            // Fills the offer's cancellation terms through ref.
                                                            // The room entry's arrival date is passed as the
                                                            // string from DateTime.ToString, so its format
                                                            // follows the current culture.
                                                            Get_Stornofrist(ref ZimmerAngebote_Temp, EnumAngebotArt.Arrangement, IBE_Temp.List_Zimmer[iIndex].DateTime_Anreise.Date.ToString(), ListZimmer_Temp[iKategorie].Id, IBE_Temp.sHotelId , iTageAnreise, List_Stornofrist, IBE_Temp.sSprache);

                                                            // The deposit amount is copied only when the booking
                                                            // conditions produced a prepayment text; a
                                                            // whitespace-only text counts as none.
                                                            if (!string.IsNullOrWhiteSpace(ZimmerAngebote_Temp.sVorauszahlung))
                                                            {
                                                                ZimmerAngebote_Temp.dAnzahlung = IBE_Temp.dAnzahlung;
                                                            }

                                                            // Adds extras to the offer through ref. The child
                                                            // count passed is regular plus additional children,
                                                            // together with all ten child ages of the room
                                                            // entry.
                                                            Get_Extraleistungen(ref ZimmerAngebote_Temp, IBE_Temp.sHotelId, IBE_Temp.sSprache, sPfadBilder, List_Kinderpreisstufen, Allgemein_Temp.enumWaehrung, iAnzahlKinder + iAnzahlKinderZusaetzlich, IBE_Temp.List_Zimmer[iIndex].iAlterKind1, IBE_Temp.List_Zimmer[iIndex].iAlterKind2, IBE_Temp.List_Zimmer[iIndex].iAlterKind3, IBE_Temp.List_Zimmer[iIndex].iAlterKind4, IBE_Temp.List_Zimmer[iIndex].iAlterKind5, IBE_Temp.List_Zimmer[iIndex].iAlterKind6, IBE_Temp.List_Zimmer[iIndex].iAlterKind7, IBE_Temp.List_Zimmer[iIndex].iAlterKind8, IBE_Temp.List_Zimmer[iIndex].iAlterKind9, IBE_Temp.List_Zimmer[iIndex].iAlterKind10, ListZimmer_Temp[iKategorie].bHotlineV4Aktiv);


                                                            //Sortierung zuweisen
                                                            if (AngebotmanagerArrangement_Temp != null && AngebotmanagerArrangement_Temp.Id != Guid.Empty)
                                                            {
                                                                // The package's sort order is set first.
                                                                ZimmerAngebote_Temp.iSortierung = AngebotmanagerArrangement_Temp.iSortierung;
                                                            }
                                                            if (AngebotmanagerKategorie_Temp!=null && AngebotmanagerKategorie_Temp.Id != Guid.Empty)
                                                            {
                                                                // When the category has its own Angebotmanager
                                                                // settings, that sort order replaces the package's,
                                                                // so the category setting wins.
                                                                ZimmerAngebote_Temp.iSortierung = AngebotmanagerKategorie_Temp.iSortierung;
                                                            }



                                                            //Bilder zuweisen
                                                            if (Directory.Exists(sPfadBilder + @"\Images\" + IBE_Temp.sHotelId + @"\" + ZimmerAngebote_Temp.KategorieId.ToString()))
                                                            {
                                                                // Category images come from a folder named by the
                                                                // category Id under the hotel's folder in
                                                                // sPfadBilder.
                                                                DirectoryInfo DirectoryInfo_Temp = new DirectoryInfo(sPfadBilder + @"\Images\" + IBE_Temp.sHotelId + @"\" + ZimmerAngebote_Temp.KategorieId.ToString());
                                                                // Only files directly in the folder are taken, not
                                                                // subfolders.
                                                                foreach (FileInfo FileInfo_Temp in DirectoryInfo_Temp.GetFiles())
                                                                {
                                                                    // Each file becomes a public URL with the same
                                                                    // hotel, Id and file name path.
                                                                    ZimmerAngebote_Temp.List_Bilder.Add("https://ibe.hotelbooking.example/Images/" + IBE_Temp.sHotelId + "/" + ZimmerAngebote_Temp.KategorieId.ToString() + "/" + FileInfo_Temp.Name);
                                                                }
                                                            }

                                                            if (Directory.Exists(sPfadBilder + @"\Images\" + IBE_Temp.sHotelId + @"\" + ZimmerAngebote_Temp.ArrangementId.ToString()))
                                                            {
                                                                // Package images come from a folder named by the
                                                                // package Id and are appended after the category
                                                                // images.
                                                                DirectoryInfo DirectoryInfo_Temp = new DirectoryInfo(sPfadBilder + @"\Images\" + IBE_Temp.sHotelId + @"\" + ZimmerAngebote_Temp.ArrangementId.ToString());
                                                                foreach (FileInfo FileInfo_Temp in DirectoryInfo_Temp.GetFiles())
                                                                {
                                                                    ZimmerAngebote_Temp.List_Bilder.Add("https://ibe.hotelbooking.example/Images/" + IBE_Temp.sHotelId + "/" + ZimmerAngebote_Temp.ArrangementId.ToString() + "/" + FileInfo_Temp.Name);
                                                                }
                                                            }

                                                            if (ZimmerAngebote_Temp.List_Bilder != null)
                                                            {
                                                                // Each URL contains its folder Id, so the default
                                                                // string sort groups images by Id and then orders
                                                                // them by file name. Category images come first or
                                                                // last depending on how the two Ids compare.
                                                                ZimmerAngebote_Temp.List_Bilder.Sort();
                                                            }

                                                            // The list is created on demand before the first
                                                            // Add.
                                                            if (IBE_Temp.List_Zimmer[iIndex].List_Angebote == null)
                                                            {
                                                                IBE_Temp.List_Zimmer[iIndex].List_Angebote = new List<ZimmerAngebote>();
                                                            }
                                                            // The offer is added unpriced; its total and daily
                                                            // prices are set by the second pass below.
                                                            IBE_Temp.List_Zimmer[iIndex].List_Angebote.Add(ZimmerAngebote_Temp);
                                                        }
                                                    }
                                            }
                                        }
                                }
                            }


                            // Second pass: prices the offers that the first pass created for this
                            // package. It runs once per package, still inside the package loop.
                            if (ListZimmer_Temp != null)
                            {
                                // If the room's list is empty, no category passed for any package
                                // so far, and there is nothing to price.
                                if (IBE_Temp.List_Zimmer[iIndex].List_Angebote != null && IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count > 0)
                                {
                                    for (int iKategorie = 0; iKategorie < ListZimmer_Temp.Count; iKategorie++)
                                    {
                                        // Finds the offer by category Id and package Id. If the
                                        // list holds more than one such offer, only the first is
                                        // priced.
                                        ZimmerAngebote ZimmerAngebote_Temp = IBE_Temp.List_Zimmer[iIndex].List_Angebote.FirstOrDefault(x => x.KategorieId == ListZimmer_Temp[iKategorie].Id && x.ArrangementId == List_ArrangementDaten[i].Id);
                                        if (ZimmerAngebote_Temp != null)
                                        {
                                            // Repeats the first pass's head count test; any offer
                                            // found here already passed it.
                                            if (iAnzahlPersonenGesamt >= ListZimmer_Temp[iKategorie].iBelegungMin && iAnzahlPersonenGesamt <= ListZimmer_Temp[iKategorie].iBelegungMax)
                                            {
                                                // Repeats the first pass's lookup of the category's
                                                // prices in this package's price entry.
                                                IxneDex.BusinessLayer.Admin.Arrangements.ArrangementKategorie ArrangementKategorie_Temp = Preise_ListPreise.L_K.FirstOrDefault(x => x.KId == ListZimmer_Temp[iKategorie].Id);
                                                if (ArrangementKategorie_Temp != null)
                                                {
                                                    #region Normal
                                                    // The price row is chosen by the category's standard
                                                    // occupancy (iBelegungStd), not by the actual head
                                                    // count. A category without such a row keeps a zero
                                                    // total and gets no daily prices.
                                                    IxneDex.BusinessLayer.Admin.Arrangements.Person Person_Temp = ArrangementKategorie_Temp.L_P.FirstOrDefault(e => e.iAnz == (ListZimmer_Temp[iKategorie].iBelegungStd));

                                                    if (Person_Temp != null)
                                                    {
                                                        // The package price and the arrival-date child
                                                        // surcharges are summed in dPreis.
                                                        double dPreis = 0.00;
                                                        // A single Tagespreis dated at arrival carries the
                                                        // whole package price.
                                                        Tagespreis Tagespreis_Temp = new Tagespreis();

                                                        Tagespreis_Temp.DateTime_Datum = DateTime_Anreise;
                                                        // The lookup uses the exact arrival DateTime
                                                        // parameter, not its Date. A missing entry leaves
                                                        // dPreis at 0, and a zero daily price is still
                                                        // added.
                                                        IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum PreisDatum_Temp = Person_Temp.L_PD.FirstOrDefault(x => x.Datum == DateTime_Anreise);
                                                        if (PreisDatum_Temp != null)
                                                        {
                                                            // A price of 0.00 or 999.00 sets the total to zero.
                                                            if (PreisDatum_Temp.dPreis == 0.00 || PreisDatum_Temp.dPreis == 999.00)
                                                            {
                                                                ZimmerAngebote_Temp.dGesamtpreis = 0.00;
                                                                // This continue moves on to the next category. The
                                                                // offer stays in the list with a zero total and no
                                                                // daily prices.
                                                                continue;
                                                            }
                                                            else
                                                            {
                                                                dPreis = dPreis + PreisDatum_Temp.dPreis;
                                                                // Adds one surcharge per child of the room entry, up
                                                                // to its iAnzahlKinder. The switch reads the
                                                                // matching age field; above ten children, the age
                                                                // stays 0.
                                                                for (int iKind = 1; iKind <= IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder; iKind++)
                                                                {
                                                                    int iAlter = 0;
                                                                    switch (iKind)
                                                                    {
                                                                        case 1:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind1;
                                                                            break;
                                                                        case 2:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind2;
                                                                            break;
                                                                        case 3:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind3;
                                                                            break;
                                                                        case 4:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind4;
                                                                            break;
                                                                        case 5:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind5;
                                                                            break;
                                                                        case 6:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind6;
                                                                            break;
                                                                        case 7:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind7;
                                                                            break;
                                                                        case 8:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind8;
                                                                            break;
                                                                        case 9:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind9;
                                                                            break;
                                                                        case 10:
                                                                            iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind10;
                                                                            break;
                                                                    }

                                                                    // Takes the first tier whose inclusive age range
                                                                    // holds the age. With tiers 0–5 and 6–11, a
                                                                    // 6-year-old falls in the second tier. A child with
                                                                    // no matching tier, or with no price on the arrival
                                                                    // date, adds nothing.
                                                                    IxneDex.BusinessLayer.Admin.Arrangements.Kinderpreisstufe Kinderpreisstufe_Temp = ArrangementKategorie_Temp.L_Kps.FirstOrDefault(x => x.iVon <= iAlter && x.iBis >= iAlter);
                                                                    if (Kinderpreisstufe_Temp != null)
                                                                    {
                                                                        IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum PreisDatum_Temp2 = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(x => x.Datum == DateTime_Anreise);
                                                                        if (PreisDatum_Temp2 != null)
                                                                        {
                                                                            // Example: an adult package price of 400 plus a
                                                                            // 7-year-old's tier price of 120 gives a dPreis of
                                                                            // 520.
                                                                            dPreis = dPreis + PreisDatum_Temp2.dPreis;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }

                                                        // dGesamtpreis is zero from construction, so after
                                                        // this line it equals the package price including
                                                        // the child surcharges.
                                                        ZimmerAngebote_Temp.dGesamtpreis = ZimmerAngebote_Temp.dGesamtpreis + dPreis;

                                                        Tagespreis_Temp.dPreis = dPreis;
                                                        // For packages, the logis price is the same as the
                                                        // daily price.
                                                        Tagespreis_Temp.dPreisLogis = dPreis;
                                                        ZimmerAngebote_Temp.List_Tagespreise.Add(Tagespreis_Temp);

                                                        // Extension nights are priced only when the stay has
                                                        // more nights than the package's base; the allowed
                                                        // maximum was already checked during filtering.
                                                        if (iNaechte > List_ArrangementDaten[i].iAnzNaechte)
                                                        {
                                                            //Wenn Verlängerungsnächte gebucht sind, dann Preise hinzuaddieren.
                                                            //Verlängerungsnächte
                                                            IxneDex.BusinessLayer.Admin.Arrangements.Person Person_TempV = ArrangementKategorie_Temp.L_PV.FirstOrDefault(e => e.iAnz == (ListZimmer_Temp[iKategorie].iBelegungStd));

                                                            // Extension nights run from the arrival date plus
                                                            // the base nights up to the departure date,
                                                            // exclusive. Base 3 with a 5-night stay gives two
                                                            // nights, each with its own Tagespreis. At 90 per
                                                            // night, the total goes from 520 to 700 across three
                                                            // daily entries.
                                                            for (DateTime DateTime_Datum = ZimmerAngebote_Temp.DateTime_Anreise.AddDays(List_ArrangementDaten[i].iAnzNaechte).Date; DateTime_Datum < ZimmerAngebote_Temp.DateTime_Abreise.Date; DateTime_Datum = DateTime_Datum.AddDays(1))
                                                            {
                                                                // dPreis is reset for each night, because each
                                                                // extension night gets its own Tagespreis.
                                                                dPreis = 0.00;
                                                                Tagespreis Tagespreis_Temp2 = new Tagespreis();

                                                                Tagespreis_Temp2.DateTime_Datum = DateTime_Datum;
                                                                // The extension price comes from the L_PV row for
                                                                // the standard occupancy, matched by the night's
                                                                // exact date.
                                                                IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum PreisDatum_Temp2 = Person_TempV.L_PD.FirstOrDefault(x => x.Datum == DateTime_Datum);
                                                                if (PreisDatum_Temp2 != null)
                                                                {
                                                                    // A night priced 0.00 sets the total to zero and
                                                                    // adds no daily price for that night. The loop then
                                                                    // goes on, and any later extension nights add onto
                                                                    // that zero total.
                                                                    if (PreisDatum_Temp2.dPreis == 0.00)
                                                                    {
                                                                        ZimmerAngebote_Temp.dGesamtpreis = 0.00;
                                                                        continue;
                                                                    }
                                                                    else
                                                                    {
                                                                        dPreis = dPreis + PreisDatum_Temp2.dPreis;
                                                                        // The children of the room entry are walked again,
                                                                        // this time with the extension tiers and the night's
                                                                        // date.
                                                                        for (int iKind = 1; iKind <= IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder; iKind++)
                                                                        {
                                                                            int iAlter = 0;
                                                                            switch (iKind)
                                                                            {
                                                                                case 1:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind1;
                                                                                    break;
                                                                                case 2:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind2;
                                                                                    break;
                                                                                case 3:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind3;
                                                                                    break;
                                                                                case 4:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind4;
                                                                                    break;
                                                                                case 5:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind5;
                                                                                    break;
                                                                                case 6:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind6;
                                                                                    break;
                                                                                case 7:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind7;
                                                                                    break;
                                                                                case 8:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind8;
                                                                                    break;
                                                                                case 9:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind9;
                                                                                    break;
                                                                                case 10:
                                                                                    iAlter = IBE_Temp.List_Zimmer[iIndex].iAlterKind10;
                                                                                    break;
                                                                            }

                                                                            // Extension child surcharges use the L_KpsV tiers,
                                                                            // with the same inclusive age match as the package
                                                                            // tiers.
                                                                            IxneDex.BusinessLayer.Admin.Arrangements.Kinderpreisstufe Kinderpreisstufe_Temp = ArrangementKategorie_Temp.L_KpsV.FirstOrDefault(x => x.iVon <= iAlter && x.iBis >= iAlter);
                                                                            if (Kinderpreisstufe_Temp != null)
                                                                            {
                                                                                IxneDex.BusinessLayer.Admin.Arrangements.PreisDatum PreisDatum_Temp3 = Kinderpreisstufe_Temp.L_PD.FirstOrDefault(x => x.Datum == DateTime_Datum);
                                                                                if (PreisDatum_Temp3 != null)
                                                                                {
                                                                                    dPreis = dPreis + PreisDatum_Temp3.dPreis;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                // Adds the night's adult price and child surcharges
                                                                // to the running total.
                                                                ZimmerAngebote_Temp.dGesamtpreis = ZimmerAngebote_Temp.dGesamtpreis + dPreis;

                                                                Tagespreis_Temp2.dPreis = dPreis;
                                                                Tagespreis_Temp2.dPreisLogis = dPreis;
                                                                // One Tagespreis is added per extension night
                                                                // priced; a zero-priced night adds none.
                                                                ZimmerAngebote_Temp.List_Tagespreise.Add(Tagespreis_Temp2);
                                                            }
                                                        }
                                                    }
                                                    #endregion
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
                // Logs the hotel id, a fixed namespace string, the runtime type, the method name,
                // and the exception message and stack trace.
                Functions_Temp.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw keeps the original stack trace for the caller. Offers added before
                // the failure stay in the room's list.
                throw;
            }

        }
    }
}
