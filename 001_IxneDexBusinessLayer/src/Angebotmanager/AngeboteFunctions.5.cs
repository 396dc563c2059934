/*
 * Builds day-rate room offers for one requested room, picked by iIndex in IBE_Temp.List_Zimmer.
 * For each candidate category that allows the requested arrival and departure days, the code finds
 * the lowest availability over the stay's nights and subtracts the quantity held in the matching
 * offer-manager category. If rooms remain, it creates a ZimmerAngebote with booking conditions,
 * cancellation terms, extras, meal plan and image links. A second pass then prices every offer in
 * that room's list night by night from the category's date entries and drops offers whose total
 * stays zero. Get_Verpflegung turns the chosen meal-surcharge id into a display label and a
 * numeric surcharge type.
 */
using IxneDex.BusinessLayer.IBE;
using IxneDex.BusinessLayer.IBE.V4;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;

namespace IxneDex.BusinessLayer.Angebotmanager
{
    public partial class AngeboteFunctions
    {
        /// <summary>
        /// Appends offers to IBE_Temp.List_Zimmer[iIndex].List_Angebote and prices them in place,
        /// so iIndex must be a valid index into IBE_Temp.List_Zimmer. DateTime_Anreise and
        /// DateTime_Abreise drive the availability check and the offer dates. Booking conditions
        /// and cancellation use the requested room's own dates instead. Any exception is logged and
        /// then rethrown to the caller.
        /// </summary>
        private void Get_VerfuegbareZimmer(ref IBE IBE_Temp, int iIndex, List<IxneDex.BusinessLayer.IBE.V5.ZimmerDatenbank> ListZimmer_Temp, DateTime DateTime_Anreise, DateTime DateTime_Abreise, int iAnzahlPersonenGesamt, int iAnzahlErwachsene, int iAnzahlKinder, int iAnzahlKinderZusaetzlich, string sPfadBilder, List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen, IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp, int iTageAnreise, List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.Stornofrist> List_Stornofrist, IxneDex.BusinessLayer.Admin.Angebotmanager.Angebotmanager Angebotmanager_Temp)
        {
            // Created before the try block so the catch handler can use it to write the error log.
            Functions FunctionsProtokoll = new Functions();
            try
            {
                IxneDex.BusinessLayer.IBE.V5.Konfiguration.VerpflegungFunctions VerpflegungFunctions = new IxneDex.BusinessLayer.IBE.V5.Konfiguration.VerpflegungFunctions();

                // Default low-availability texts. The "#+#" marker in the plural text is replaced
                // with the remaining room count further down.
                string sTextZimmerMinimal = "There is only 1 room left in this category!";
                string sTextZimmerMaximal = "There are only #+# rooms left in this category!";
                // Any language code that contains "DE" in any letter case, such as "de" or
                // "de-AT", switches both texts to German.
                if (IBE_Temp.sSprache.ToUpper().Contains("DE"))
                {
                    sTextZimmerMinimal = "Es ist nur noch 1 Zimmer dieser Kategorie verfügbar!";
                    sTextZimmerMaximal = "Es sind nur noch #+# Zimmer dieser Kategorie verfügbar!";
                }
                // Created once and reused for the arrival-day and departure-day checks of every
                // category in the loop.
                IxneDex.BusinessLayer.IBE.V5.BuchbareZimmerFunctions BuchbareZimmerFunctions = new IxneDex.BusinessLayer.IBE.V5.BuchbareZimmerFunctions();
                if (ListZimmer_Temp != null)
                {
                    for (int iAlleZimmer = 0; iAlleZimmer < ListZimmer_Temp.Count; iAlleZimmer++)
                    {
                        bool bBuchbar = true;
                        
                        // A category is only looked at further if both the arrival date and the
                        // departure date pass their checks. A category that fails either check
                        // gets no offer and raises no message.
                        if (BuchbareZimmerFunctions.Check_Anreisetage(ListZimmer_Temp[iAlleZimmer].Id, IBE_Temp.sHotelId, DateTime_Anreise) &&
                            BuchbareZimmerFunctions.Check_Abreisetage(ListZimmer_Temp[iAlleZimmer].Id, IBE_Temp.sHotelId, DateTime_Abreise))
                        {
                            string sMeldung = "";
                            // Starts at 9999 so that the first real night value always replaces
                            // it. If it is still 9999 at the check further down, no stay night had
                            // a date entry and the category is treated as not bookable.
                            int iVerfuegbarkeit = 9999;

                            int iAnzahlZimmerMeldung = 0;
                            // The threshold for the "only N rooms left" message is taken from the
                            // enum, from eins=1 up to fuenf=5, only while bZimmerMeldung is false.
                            // In every other case it stays 0. Since a bookable offer always has at
                            // least 1 room, a threshold of 0 means it never shows the message.
                            if (Allgemein_Temp.bZimmerMeldung == false)
                            {
                                switch (IBE_Temp.enumZimmerMeldung)
                                {
                                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.eins:
                                        iAnzahlZimmerMeldung = 1;
                                        break;
                                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.zwei:
                                        iAnzahlZimmerMeldung = 2;
                                        break;
                                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.drei:
                                        iAnzahlZimmerMeldung = 3;
                                        break;
                                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.vier:
                                        iAnzahlZimmerMeldung = 4;
                                        break;
                                    case IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer.fuenf:
                                        iAnzahlZimmerMeldung = 5;
                                        break;
                                }
                            }
                            // Walks the nights from arrival up to but not including departure. For
                            // example, arrival on the 10th and departure on the 13th check the
                            // nights of the 10th, 11th and 12th. A night with no date entry is
                            // skipped and does not affect the minimum.
                            for (DateTime DateTime_Datum = DateTime_Anreise.Date; DateTime_Datum < DateTime_Abreise.Date; DateTime_Datum = DateTime_Datum.AddDays(1.0))
                            {
                                IxneDex.BusinessLayer.IBE.V5.Datum Datum_Temp = ListZimmer_Temp[iAlleZimmer].ListDatum.FirstOrDefault(o => o.DateTime_Datum.Date == DateTime_Datum.Date);
                                if (Datum_Temp != null)
                                {
                                    // A single sold-out night makes the whole stay unbookable. The
                                    // loop stops here because no later night can change that
                                    // result.
                                    if (Datum_Temp.iVerfuegbarkeit <= 0)
                                    {
                                        bBuchbar = false;
                                        iVerfuegbarkeit = 0;
                                        break;
                                    }
                                    // Keeps the tightest night. For example, nights with 5, 3 and
                                    // 4 free rooms give 3.
                                    if (Datum_Temp.iVerfuegbarkeit < iVerfuegbarkeit)
                                        iVerfuegbarkeit = Datum_Temp.iVerfuegbarkeit;
                                }
                            }

                            //Buchungen berücksichtigen
                            if (Angebotmanager_Temp != null)
                            {
                                if (Angebotmanager_Temp.List_Kategorien != null)
                                {
                                    // The offer-manager entry for this category is found by
                                    // KategorieId. Its iVerfuegbarkeit is subtracted only when the
                                    // entry has a non-empty Id. For example, 3 free rooms minus 1
                                    // held gives 2.
                                    IxneDex.BusinessLayer.Admin.Angebotmanager.AngebotmanagerKategorie AngebotmanagerKategorie_Temp = Angebotmanager_Temp.List_Kategorien.FirstOrDefault(o => o.KategorieId == ListZimmer_Temp[iAlleZimmer].Id);
                                    if (AngebotmanagerKategorie_Temp != null)
                                    {
                                        if (AngebotmanagerKategorie_Temp.Id != Guid.Empty)
                                            iVerfuegbarkeit = iVerfuegbarkeit - AngebotmanagerKategorie_Temp.iVerfuegbarkeit;
                                    }
                                }
                            }

                            // Values left at 9999, or at zero or below after the subtraction, mark
                            // the category as not bookable and set its availability to 0.
                            if (((iVerfuegbarkeit == 9999) || (iVerfuegbarkeit <= 0)))
                            {
                                iVerfuegbarkeit = 0;
                                bBuchbar = false;
                            }

                            // With a threshold of 3, availability 2 gives the plural text "only 2
                            // rooms", and availability 1 gives the singular text. Availability 4
                            // gives no message.
                            if (iVerfuegbarkeit <= iAnzahlZimmerMeldung)
                            {
                                if (iVerfuegbarkeit <= 1)
                                    sMeldung = sTextZimmerMinimal;
                                else
                                    sMeldung = sTextZimmerMaximal.Replace("#+#", iVerfuegbarkeit.ToString());
                            }

                            // Only bookable categories get an offer. Everything below, including
                            // the meal-plan lookup, runs once per bookable category.
                            if (bBuchbar)
                            {
                                // Loads the meal surcharges for this category over the stay. The
                                // same list is used both to choose the offer's meal id and to
                                // resolve its label in Get_Verpflegung.
                                List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_Verpflegung = VerpflegungFunctions.Get_HpVpZuschlaege(ListZimmer_Temp[iAlleZimmer].Id, -1, DateTime_Anreise, DateTime_Abreise, IBE_Temp.sHotelId, IBE_Temp.sSprache, true);
                                bool bZahlungErforderlich = false;
                                // Payment counts as required only when payment is mandatory and at
                                // least one of the four payment-provider flags is active. If no
                                // provider is active, the flag stays false even when payment is
                                // mandatory.
                                if (IBE_Temp.bZahlungPflicht)
                                {
                                    if (IBE_Temp.bSixAktiv || IBE_Temp.bConcardisAktiv || IBE_Temp.bHobexAktiv || IBE_Temp.bAdyenAktiv)
                                        bZahlungErforderlich = true;
                                }
                                // Receives the requested room's dates, cut to whole days, and the
                                // configured booking, guarantee, currency and deposit settings.
                                // The offer initializer below copies the shared instance fields
                                // bGarantieErforderlich, sBuchungsgarantie and sVorauszahlung, so
                                // this call has to stay in front of it.
                                Create_Buchungsbedingungen(ListZimmer_Temp[iAlleZimmer].Id, IBE_Temp.List_Zimmer[iIndex].DateTime_Anreise.Date, IBE_Temp.List_Zimmer[iIndex].DateTime_Abreise.Date, IBE_Temp.sHotelId, IBE_Temp.dAnzahlung, Allgemein_Temp.enumBuchungsart, Allgemein_Temp.enumGarantie, Allgemein_Temp.enumWaehrung, Allgemein_Temp.enumAnzahlungArt, IBE_Temp.sSprache, bZahlungErforderlich);

                                // The offer number is the room's current offer count plus one,
                                // giving 1, 2, 3 in the order offers are added. Offers removed in
                                // the pricing pass below are not renumbered. The price starts at
                                // 0.0 and the meal id starts empty; both are filled in later
                                // steps.
                                ZimmerAngebote ZimmerAngebote_Temp = new ZimmerAngebote
                                {
                                    iAngebotNummer = IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count + 1,
                                    KategorieId = ListZimmer_Temp[iAlleZimmer].Id,
                                    ArrangementId = Guid.Empty,
                                    sArrangementBeschreibung = "",
                                    sArrangementBezeichnung = "",
                                    sKategorieBeschreibung = ListZimmer_Temp[iAlleZimmer].sBeschreibung,
                                    sKategorieBezeichnung = ListZimmer_Temp[iAlleZimmer].sBezeichnung,
                                    DateTime_Abreise = DateTime_Abreise,
                                    DateTime_Anreise = DateTime_Anreise,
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
                                    iBelegungMin = ListZimmer_Temp[iAlleZimmer].iBelegungMin,
                                    iBelegungStd = ListZimmer_Temp[iAlleZimmer].iBelegungStd,
                                    iBelegungMax = ListZimmer_Temp[iAlleZimmer].iBelegungMax,
                                    dGesamtpreis = 0.0,
                                    sVerpflegungBezeichnung = "",
                                    VerpflegungId = Guid.Empty,
                                    enumAngebotArt = EnumAngebotArt.Tagespreis,
                                    iVerfuegbarkeit = iVerfuegbarkeit,
                                    bAllergikerbettwaesche = ListZimmer_Temp[iAlleZimmer].bAllergikerbettwaesche,
                                    bBadewanne = ListZimmer_Temp[iAlleZimmer].bBadewanne,
                                    bBalkon = ListZimmer_Temp[iAlleZimmer].bBalkon,
                                    bDoppelbett = ListZimmer_Temp[iAlleZimmer].bDoppelbett,
                                    bDusche = ListZimmer_Temp[iAlleZimmer].bDusche,
                                    bEinzelbett = ListZimmer_Temp[iAlleZimmer].bEinzelbett,
                                    bFernseher = ListZimmer_Temp[iAlleZimmer].bFernseher,
                                    bInternet = ListZimmer_Temp[iAlleZimmer].bInternet,
                                    bKaffeemaschine = ListZimmer_Temp[iAlleZimmer].bKaffeemaschine,
                                    bKingSizeBett = ListZimmer_Temp[iAlleZimmer].bKingSizeBett,
                                    bKlimaanlage = ListZimmer_Temp[iAlleZimmer].bKlimaanlage,
                                    bKueche = ListZimmer_Temp[iAlleZimmer].bKueche,
                                    bKuehlschrank = ListZimmer_Temp[iAlleZimmer].bKuehlschrank,
                                    bMikrowelle = ListZimmer_Temp[iAlleZimmer].bMikrowelle,
                                    bMinibar = ListZimmer_Temp[iAlleZimmer].bMinibar,
                                    bNichtraucherzimmer = ListZimmer_Temp[iAlleZimmer].bNichtraucherzimmer,
                                    bRaucherzimmer = ListZimmer_Temp[iAlleZimmer].bRaucherzimmer,
                                    bSafe = ListZimmer_Temp[iAlleZimmer].bSafe,
                                    bSitzbereich = ListZimmer_Temp[iAlleZimmer].bSitzbereich,
                                    bSpuelmaschine = ListZimmer_Temp[iAlleZimmer].bSpuelmaschine,
                                    bTerrasse = ListZimmer_Temp[iAlleZimmer].bTerrasse,
                                    bWaschmaschine = ListZimmer_Temp[iAlleZimmer].bWaschmaschine,
                                    bWasserkocher = ListZimmer_Temp[iAlleZimmer].bWasserkocher,
                                    bWhirlpool = ListZimmer_Temp[iAlleZimmer].bWhirlpool,
                                    bBarrierefrei = ListZimmer_Temp[iAlleZimmer].bBarrierefrei,
                                    bFoehn = ListZimmer_Temp[iAlleZimmer].bFoehn,
                                    bSauna = ListZimmer_Temp[iAlleZimmer].bSauna,
                                    bGarantie = this.bGarantieErforderlich,
                                    sBuchungsgarantie = this.sBuchungsgarantie,
                                    sVorauszahlung = this.sVorauszahlung,
                                    sMeldung = sMeldung
                                };
                                // Passes the arrival date as a string produced by
                                // DateTime.ToString, so its format follows the current culture.
                                Get_Stornofrist(ref ZimmerAngebote_Temp, EnumAngebotArt.Tagespreis, IBE_Temp.List_Zimmer[iIndex].DateTime_Anreise.Date.ToString(), ListZimmer_Temp[iAlleZimmer].Id, IBE_Temp.sHotelId, iTageAnreise, List_Stornofrist, IBE_Temp.sSprache);


                                // The deposit amount is copied only when the offer carries a
                                // non-blank prepayment text.
                                if (!string.IsNullOrWhiteSpace(ZimmerAngebote_Temp.sVorauszahlung))
                                {
                                    ZimmerAngebote_Temp.dAnzahlung = IBE_Temp.dAnzahlung;
                                }

                                if (Angebotmanager_Temp != null)
                                {
                                    if (Angebotmanager_Temp.List_Kategorien != null)
                                    {
                                        IxneDex.BusinessLayer.Admin.Angebotmanager.AngebotmanagerKategorie AngebotmanagerKategorie_Temp = Angebotmanager_Temp.List_Kategorien.FirstOrDefault(o => o.KategorieId == ZimmerAngebote_Temp.KategorieId);
                                        if (AngebotmanagerKategorie_Temp != null)
                                        {
                                            if (AngebotmanagerKategorie_Temp.Id != Guid.Empty)
                                            {
                                                // The sort order is copied from the offer-manager
                                                // entry. The semicolon-separated meal ids are then
                                                // tried in order, and the first one found in
                                                // List_Verpflegung becomes the offer's meal.
                                                ZimmerAngebote_Temp.iSortierung = AngebotmanagerKategorie_Temp.iSortierung;
                                                string[] sVerpflegungDienstId = AngebotmanagerKategorie_Temp.VerpflegungId.Split(';');
                                                if (List_Verpflegung != null)
                                                {
                                                    foreach (string VerpflegungAngebot_Temp in sVerpflegungDienstId)
                                                    {
                                                        // Blank entries are skipped, such as the empty piece
                                                        // after a trailing ";". For example, "A;;B" tries A
                                                        // and then B.
                                                        if (!string.IsNullOrWhiteSpace(VerpflegungAngebot_Temp))
                                                        {
                                                            // Guid.Parse throws on a non-blank entry that is not
                                                            // a valid Guid. That exception ends up in the outer
                                                            // catch, which logs it and rethrows.
                                                            IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten HpVpZuschlagDaten_Temp = List_Verpflegung.FirstOrDefault(o => o.Id == Guid.Parse(VerpflegungAngebot_Temp));
                                                            if (HpVpZuschlagDaten_Temp != null)
                                                            {
                                                                ZimmerAngebote_Temp.VerpflegungId = HpVpZuschlagDaten_Temp.Id;
                                                                break;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The child count passed here is regular plus additional children.
                                // All ten child ages of the requested room are passed along with
                                // it.
                                Get_Extraleistungen(ref ZimmerAngebote_Temp, IBE_Temp.sHotelId, IBE_Temp.sSprache, sPfadBilder, List_Kinderpreisstufen, Allgemein_Temp.enumWaehrung, iAnzahlKinder + iAnzahlKinderZusaetzlich, IBE_Temp.List_Zimmer[iIndex].iAlterKind1, IBE_Temp.List_Zimmer[iIndex].iAlterKind2, IBE_Temp.List_Zimmer[iIndex].iAlterKind3, IBE_Temp.List_Zimmer[iIndex].iAlterKind4, IBE_Temp.List_Zimmer[iIndex].iAlterKind5, IBE_Temp.List_Zimmer[iIndex].iAlterKind6, IBE_Temp.List_Zimmer[iIndex].iAlterKind7, IBE_Temp.List_Zimmer[iIndex].iAlterKind8, IBE_Temp.List_Zimmer[iIndex].iAlterKind9, IBE_Temp.List_Zimmer[iIndex].iAlterKind10, ListZimmer_Temp[iAlleZimmer].bHotlineV4Aktiv);

                                // Must run after the meal id has been chosen above, because it
                                // resolves the label and type from Zimmer_Temp.VerpflegungId.
                                Get_Verpflegung(ref ZimmerAngebote_Temp, List_Verpflegung);

                                // Images are read from a folder named after the hotel id and
                                // category id under sPfadBilder. If the folder does not exist, the
                                // offer is added with whatever List_Bilder already holds.
                                if (System.IO.Directory.Exists(sPfadBilder + @"\Images\" + IBE_Temp.sHotelId + @"\" + ZimmerAngebote_Temp.KategorieId.ToString()))
                                {
                                    System.IO.DirectoryInfo DirectoryInfo_Temp = new System.IO.DirectoryInfo(sPfadBilder + @"\Images\" + IBE_Temp.sHotelId + @"\" + ZimmerAngebote_Temp.KategorieId.ToString());
                                    foreach (System.IO.FileInfo FileInfo_Temp in DirectoryInfo_Temp.GetFiles())
                                    {
                                        // Each file becomes a web address built from the same
                                        // hotel id, category id and file name.
                                        ZimmerAngebote_Temp.List_Bilder.Add(@"https://ibe.booking-host.example/Images/" + IBE_Temp.sHotelId + @"/" + ZimmerAngebote_Temp.KategorieId.ToString() + @"/" + FileInfo_Temp.Name);
                                    }
                                    // All addresses share the same prefix, so sorting the strings
                                    // orders the images by file name.
                                    ZimmerAngebote_Temp.List_Bilder.Sort();
                                }
                                IBE_Temp.List_Zimmer[iIndex].List_Angebote.Add(ZimmerAngebote_Temp);
                            }
                        }
                    }
                }

                // The pricing pass covers every offer in this room's list, not only the ones added
                // above. An offer whose category is not in ListZimmer_Temp gets no nightly prices
                // here.
                if (IBE_Temp.List_Zimmer[iIndex].List_Angebote != null)
                {
                    for (int iAnzahlAngebote = 0; iAnzahlAngebote < IBE_Temp.List_Zimmer[iIndex].List_Angebote.Count; iAnzahlAngebote++)
                    {
                        // Uses the same rule as the availability loop: one price per night from
                        // arrival up to but not including departure.
                        for (DateTime DateTime_Datum = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAnzahlAngebote].DateTime_Anreise.Date; DateTime_Datum < IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAnzahlAngebote].DateTime_Abreise.Date; DateTime_Datum = DateTime_Datum.AddDays(1.0))
                        {
                            double dPreis = 0.0;
                            Guid Guid_Temp = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAnzahlAngebote].KategorieId;
                            // The category is looked up again by the offer's KategorieId to reach
                            // its dated prices and its price type.
                            IxneDex.BusinessLayer.IBE.V5.ZimmerDatenbank ZimmerDatenbank_Temp = ListZimmer_Temp.FirstOrDefault(o => o.Id == Guid_Temp);
                            if (ZimmerDatenbank_Temp != null)
                            {
                                Tagespreis Tagespreis_Temp = new Tagespreis
                                {
                                    DateTime_Datum = DateTime_Datum
                                };
                                IxneDex.BusinessLayer.IBE.V5.Datum Datum_Temp = ZimmerDatenbank_Temp.ListDatum.FirstOrDefault(o => o.DateTime_Datum.Date == DateTime_Datum.Date);
                                if (Datum_Temp != null)
                                {
                                    int iBelegung = IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAnzahlAngebote].iBelegungErwachsene;
                                    IxneDex.BusinessLayer.IBE.V5.PreisPerson PreisPerson_Temp = null;

                                    // Per-person categories use the price entry whose person count
                                    // equals the adult count. For example, 2 adults select
                                    // iPersonenzahl == 2. Any other price type uses the entry with
                                    // person count -1.
                                    if (ZimmerDatenbank_Temp.enumPreisArt == IxneDex.BusinessLayer.IBE.V5.EnumPreisArt.ProPerson)
                                    {
                                        PreisPerson_Temp = Datum_Temp.ListPreisPerson.FirstOrDefault(o => o.iPersonenzahl == iBelegung);
                                    }
                                    else
                                    {
                                        PreisPerson_Temp = Datum_Temp.ListPreisPerson.FirstOrDefault(o => o.iPersonenzahl == -1);
                                    }

                                    if (PreisPerson_Temp != null)
                                    {
                                        //Preis ist 0
                                        if (PreisPerson_Temp.dPreis == 0.0)
                                        {
                                            // A stored adult price of 0.0 is not used as it
                                            // stands; 999.99 is added for the night instead.
                                            dPreis += 999.99;
                                        }
                                        else
                                        {
                                            dPreis += PreisPerson_Temp.dPreis;
                                        }
                                    }
                                    else
                                    {
                                        // If no adult price entry matches, 999.99 is added for the
                                        // night as well.
                                        dPreis += 999.99;
                                    }

                                    // The loop runs over the requested room's iAnzahlKinder and
                                    // reads the age of each child by position. A position above 10
                                    // leaves the age at 0.
                                    for (int iAnzahlKind = 1; iAnzahlKind <= IBE_Temp.List_Zimmer[iIndex].iAnzahlKinder; iAnzahlKind++)
                                    {
                                        int iAlter = 0;
                                        switch (iAnzahlKind)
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

                                        // The first child price band whose range includes the age
                                        // wins. For example, 2 adults at 180 plus one child aged 7
                                        // in a 6–11 band at 30 give 210 for the night. A child
                                        // with no matching band adds nothing.
                                        IxneDex.BusinessLayer.IBE.V5.PreisKind PreisKind_Temp = Datum_Temp.ListPreisKind.FirstOrDefault(o => o.iAlterVon <= iAlter && o.iAlterBis >= iAlter);
                                        if (PreisKind_Temp != null)
                                        {
                                            dPreis += PreisKind_Temp.dPreis;
                                        }
                                    }
                                }

                                // Only nights with a non-zero price add to the total and get a
                                // Tagespreis entry. A night with no date entry stays at 0 and is
                                // left out. The room-only price is set to the same value as the
                                // night price.
                                if (dPreis != 0.0)
                                {
                                    IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAnzahlAngebote].dGesamtpreis += dPreis;
                                    Tagespreis_Temp.dPreis = dPreis;
                                    Tagespreis_Temp.dPreisLogis = dPreis;
                                    IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAnzahlAngebote].List_Tagespreise.Add(Tagespreis_Temp);
                                }
                            }
                        }
                        // An offer whose total is still zero after all its nights is removed. The
                        // index is decremented so the element that moves into this slot is not
                        // skipped. For example, removing index 2 of 5 moves the next offer into
                        // index 2, and the loop's increment brings it back there.
                        if (IBE_Temp.List_Zimmer[iIndex].List_Angebote[iAnzahlAngebote].dGesamtpreis == 0.0)
                        {
                            IBE_Temp.List_Zimmer[iIndex].List_Angebote.RemoveAt(iAnzahlAngebote);
                            iAnzahlAngebote--;
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Logs the hotel id, a fixed namespace string, the runtime type, the method name,
                // and the exception's message and stack trace.
                FunctionsProtokoll.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), System.Reflection.MethodInfo.GetCurrentMethod().Name, ex.Message, ex.StackTrace);

                // Rethrows with throw; so the caller gets the original exception and its stack
                // trace.
                throw;
            }
        }

        /// <summary>
        /// Sets sVerpflegungBezeichnung and iZuschlagTyp on the offer from the meal surcharge whose
        /// Id matches the offer's VerpflegungId. Only one entry is looked up, so at most one of the
        /// four flags below becomes true.
        /// </summary>
        private void Get_Verpflegung(ref ZimmerAngebote Zimmer_Temp, List<IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten> List_Verpflegung)
        {
            try
            {
                // Copied into a local so the lookup lambda compares against a fixed value rather
                // than a ref parameter, which a lambda cannot capture.
                Guid VerpflegungId = Zimmer_Temp.VerpflegungId;
                bool bFruehstueckAngebot = false;
                bool bHalbpensionAngebot = false;
                bool bVollpensionAngebot = false;
                bool bAllInclusiveAngebot = false;
                string sFruehstueckAngebot = "";
                string sHalbpensionAngebot = "";
                string sVollpensionAngebot = "";
                string sAllInclusiveAngebot = "";
                if (List_Verpflegung != null)
                {
                    // An empty meal id, or a null list, skips the lookup. The type code then ends
                    // up as -1 and the label stays as it was.
                    if (Zimmer_Temp.VerpflegungId != Guid.Empty)
                    {
                        IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Verpflegung_Temp = List_Verpflegung.FirstOrDefault(o => o.Id == VerpflegungId);
                        if (Verpflegung_Temp != null)
                        {
                            if (Verpflegung_Temp.Id != Guid.Empty)
                            {
                                // The label always comes from sBezDe, whatever the request's
                                // language. A surcharge type outside these four cases sets no
                                // flag.
                                switch (Verpflegung_Temp.enumZuschlagTyp)
                                {
                                    case IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck:
                                        bFruehstueckAngebot = true;
                                        sFruehstueckAngebot = Verpflegung_Temp.sBezDe;
                                        break;
                                    case IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension:
                                        bHalbpensionAngebot = true;
                                        sHalbpensionAngebot = Verpflegung_Temp.sBezDe;
                                        break;
                                    case IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Vollpension:
                                        bVollpensionAngebot = true;
                                        sVollpensionAngebot = Verpflegung_Temp.sBezDe;
                                        break;
                                    case IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.AllInclusive:
                                        bAllInclusiveAngebot = true;
                                        sAllInclusiveAngebot = Verpflegung_Temp.sBezDe;
                                        break;
                                }
                            }
                        }
                    }
                }

                // The checks run in the order all-inclusive, full board, half board, breakfast,
                // and the first flag that is set decides both the label and the type code.
                if (bAllInclusiveAngebot)
                {
                    Zimmer_Temp.sVerpflegungBezeichnung = sAllInclusiveAngebot;
                    Zimmer_Temp.iZuschlagTyp = (int)IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.AllInclusive;
                }
                else if (bVollpensionAngebot)
                {
                    Zimmer_Temp.sVerpflegungBezeichnung = sVollpensionAngebot;
                    Zimmer_Temp.iZuschlagTyp = (int)IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Vollpension;
                }
                else if (bHalbpensionAngebot)
                {
                    Zimmer_Temp.sVerpflegungBezeichnung = sHalbpensionAngebot;
                    Zimmer_Temp.iZuschlagTyp = (int)IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension;
                }
                else if (bFruehstueckAngebot)
                {
                    Zimmer_Temp.sVerpflegungBezeichnung = sFruehstueckAngebot;
                    Zimmer_Temp.iZuschlagTyp = (int)IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck;
                }
                else
                {
                    // -1 means no meal plan was resolved: there was no list, the id was empty or
                    // unmatched, or the type was not one of the four. The label is left unchanged
                    // in this case.
                    Zimmer_Temp.iZuschlagTyp = -1;
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged. Unlike Get_VerfuegbareZimmer, this method writes no log
                // entry, and its caller's catch block logs the exception.
                throw;
            }
        }
    }
}
