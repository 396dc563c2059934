/*
 * Fills in the booking details of room offers. Get_Extraleistungen loads meal supplements and
 * bookable extras for one offer, prices them from its occupancy and length of stay, and appends
 * them to the offer. Get_Stornofrist turns the first matching cancellation rule into a readable
 * text and a deadline on the offer. Create_Buchungsbedingungen writes guarantee and prepayment
 * texts into instance members rather than returning them, so callers read those members after the
 * call. Check_Verfuegbarkeiten checks every selected offer of a booking request against stored
 * availability, split by calendar year. The three private methods log and rethrow errors, while
 * the availability check logs and returns false.
 */
namespace IxneDex.BusinessLayer.Angebotmanager
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BusinessLayer.Admin.Konfiguration;
    using BusinessLayer.Admin.Zusatzoptionen;
    using BusinessLayer.Admin.Zusatzoptionen.Extraleistungen;
    using BusinessLayer.Admin.Arrangements;
    using BusinessLayer.IBE.V5.Konfiguration;
    using BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag;
    using BusinessLayer.IBE.V5;
    using System.IO;

    using System.Data.SqlClient;

    public partial class AngeboteFunctions
    {
        #region Create Lists
        /// <summary>
        /// Adds to the offer passed by ref: at most one meal supplement, whose price is also added
        /// to dGesamtpreis, and every available extra, whose price is not added to the total here.
        /// The ten child-age parameters are read by position, so the first iAnzahlKinder of them
        /// must hold the ages of the children in order. The meal section runs only for offers
        /// without an arrangement. The extras section runs for all offers, but an arrangement may
        /// narrow which extras are kept.
        /// </summary>
        private void Get_Extraleistungen(
            ref ZimmerAngebote Angebot_Temp,
            string sHotelId,
            string sSprache,
            string sPfadBilder,
            List<BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_Kinderpreisstufen,
            BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung,
            int iAnzahlKinder,
            int iAlterKind1,
            int iAlterKind2,
            int iAlterKind3,
            int iAlterKind4,
            int iAlterKind5,
            int iAlterKind6,
            int iAlterKind7,
            int iAlterKind8,
            int iAlterKind9,
            int iAlterKind10,
            bool bHotlineV4Aktiv)
        {
            // Created outside the try so that the catch block can still use it to write the error
            // log.
            Functions FunctionsIBE = new Functions();

            try
            {
                // This is the meal plan already chosen on the offer. Only the supplement with this
                // Id is priced below, so a plan missing from the loaded list adds nothing.
                Guid guidVerpflegungId = Angebot_Temp.VerpflegungId;
                ExtraleistungFunctions clsExtraleistung = new ExtraleistungFunctions();
                VerpflegungFunctions clsVerpflegung = new VerpflegungFunctions();
                ArrangementFunctions clsArrangements = new ArrangementFunctions();

                // The lookups use only the date parts of arrival and departure, so the time of day
                // on the offer never shifts the range.
                List<ExtraleistungDaten> ListExtraleistung_Temp = clsExtraleistung.Get_ExtraleistungenVerfuegbarkeit(sHotelId, sSprache, Angebot_Temp.DateTime_Anreise.Date, Angebot_Temp.DateTime_Abreise.Date, Angebot_Temp.KategorieId, false);
                // The -1 argument is passed as given. Any filtering it causes happens inside
                // Get_HpVpZuschlaege.
                List<HpVpZuschlagDaten> ListHpVp_Temp = clsVerpflegung.Get_HpVpZuschlaege(Angebot_Temp.KategorieId, -1, Angebot_Temp.DateTime_Anreise.Date, Angebot_Temp.DateTime_Abreise.Date, sHotelId, sSprache, bHotlineV4Aktiv);
                // The price list is built from the same supplement list and dates. Its L_P entries
                // are matched back to a supplement by VId further down.
                BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Temp = clsVerpflegung.Get_Preiseliste(ListHpVp_Temp, Angebot_Temp.DateTime_Anreise.Date, Angebot_Temp.DateTime_Abreise.Date, sHotelId, enumWaehrung, List_Kinderpreisstufen);
                List<Extraleistungen> listArrangementExtraleistungen = null;

                // The arrangement's own extras are loaded only for arrangement offers. For a plain
                // offer the list stays null, and the extras filter below is skipped.
                if (Angebot_Temp.ArrangementId != Guid.Empty)
                {
                    listArrangementExtraleistungen = clsArrangements.Get_Extraleistungen(sHotelId, Angebot_Temp.ArrangementId, Angebot_Temp.DateTime_Anreise.Date, Angebot_Temp.DateTime_Abreise.Date);
                }

                // Number of nights, from the whole-day difference of the two dates: arrival on day
                // 1 and departure on day 5 give 4. The per-day extra prices are multiplied by this
                // value.
                int iAnzahlTage = Angebot_Temp.DateTime_Abreise.Date.Subtract(Angebot_Temp.DateTime_Anreise.Date).Days;

                //create the HpVp
                if (ListHpVp_Temp != null)
                {
                    // Arrangement offers get no meal supplement from this method, even when a
                    // supplement with a matching Id exists.
                    if (Angebot_Temp.ArrangementId == Guid.Empty)
                    {
                        // FirstOrDefault takes the first supplement with the offer's meal Id, so a
                        // duplicate Id in the list is ignored.
                        HpVpZuschlagDaten HpVpZuschlagDaten_Temp = ListHpVp_Temp.FirstOrDefault(o => o.Id == guidVerpflegungId);
                        // An entry whose Id is Guid.Empty is treated the same as no match, so no
                        // meal line and no price are added for it.
                        if (HpVpZuschlagDaten_Temp != null && HpVpZuschlagDaten_Temp.Id != Guid.Empty)
                        {
                            Verpflegung Verpflegung_Temp = new Verpflegung();
                            Verpflegung_Temp.Id = HpVpZuschlagDaten_Temp.Id;
                            Verpflegung_Temp.sBezeichnung = FunctionsIBE.Check_Eingaben(HpVpZuschlagDaten_Temp.sBezDe, false);
                            // A supplement starts as not selected. The check below selects it only
                            // when booking it is mandatory.
                            Verpflegung_Temp.bAktiv = false;
                            Verpflegung_Temp.bBuchungPflicht = HpVpZuschlagDaten_Temp.bBuchungPflicht;
                            Verpflegung_Temp.enumZuschlagTyp = HpVpZuschlagDaten_Temp.enumZuschlagTyp;

                            if (Verpflegung_Temp.bBuchungPflicht)
                            {
                                Verpflegung_Temp.bAktiv = true;
                            }

                            // If the price list has no entry for this supplement, dPreis stays at
                            // its default and the supplement is still added, both to the list and
                            // to the total.
                            BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preise Preise_Temp = Preisliste_Temp.L_P.FirstOrDefault(o => o.VId == Verpflegung_Temp.Id);
                            if (Preise_Temp != null)
                            {
                                if (Preise_Temp.L_PD != null)
                                {
                                    // Every entry in L_PD is multiplied by the adult count and
                                    // summed. With three entries of 20 and two adults, the adult
                                    // part is 3 × 20 × 2 = 120.
                                    for (int iListPersonenpreise = 0; iListPersonenpreise < Preise_Temp.L_PD.Count; iListPersonenpreise++)
                                    {
                                        Verpflegung_Temp.dPreis += Preise_Temp.L_PD[iListPersonenpreise].dPreis * Angebot_Temp.iBelegungErwachsene;
                                    }
                                }

                                // Children are priced one by one, from the child's age and not
                                // from the adult rate. This loop runs only when a price entry
                                // exists.
                                for (int iKinder = 1; iKinder <= iAnzahlKinder; iKinder++)
                                {
                                    int iAlter = 0;

                                    // Maps the child's position to its age parameter. For a
                                    // position above ten no case matches, and the age stays 0.
                                    switch (iKinder)
                                    {
                                        case 1:
                                            iAlter = iAlterKind1;
                                            break;
                                        case 2:
                                            iAlter = iAlterKind2;
                                            break;
                                        case 3:
                                            iAlter = iAlterKind3;
                                            break;
                                        case 4:
                                            iAlter = iAlterKind4;
                                            break;
                                        case 5:
                                            iAlter = iAlterKind5;
                                            break;
                                        case 6:
                                            iAlter = iAlterKind6;
                                            break;
                                        case 7:
                                            iAlter = iAlterKind7;
                                            break;
                                        case 8:
                                            iAlter = iAlterKind8;
                                            break;
                                        case 9:
                                            iAlter = iAlterKind9;
                                            break;
                                        case 10:
                                            iAlter = iAlterKind10;
                                            break;
                                    }

                                    // The first age band whose inclusive range iVon..iBis contains
                                    // the age is used. A child aged 8 falls into a band from 6 to
                                    // 12 but not into one from 13 to 17.
                                    Admin.Zusatzoptionen.HpVpZuschlag.Kinderpreisstufe Kinderpreisstufe_Temp = Preise_Temp.L_Kps.FirstOrDefault(o => o.iVon <= iAlter && o.iBis >= iAlter);
                                    // A child with no matching band, or a band without prices,
                                    // adds nothing. With a matching band of three entries of 10,
                                    // the earlier 120 becomes 150.
                                    if (Kinderpreisstufe_Temp != null && Kinderpreisstufe_Temp.L_PD != null)
                                    {
                                        for (int iListPersonenpreise = 0; iListPersonenpreise < Kinderpreisstufe_Temp.L_PD.Count; iListPersonenpreise++)
                                        {
                                            Verpflegung_Temp.dPreis += Kinderpreisstufe_Temp.L_PD[iListPersonenpreise].dPreis;
                                        }
                                    }
                                }
                            }

                            // Only the meal supplement changes the offer's total here. The extras
                            // below keep their price on their own line.
                            Angebot_Temp.dGesamtpreis += Verpflegung_Temp.dPreis;

                            Angebot_Temp.List_Verpflegungen.Add(Verpflegung_Temp);
                        }
                    }
                }

                //create the Extraleistung
                if (ListExtraleistung_Temp != null)
                {
                    // Each loaded extra is turned into an Extraleistung for the offer, in the
                    // order the availability lookup returned them.
                    for (int iListExtraleistung = 0; iListExtraleistung < ListExtraleistung_Temp.Count; iListExtraleistung++)
                    {
                        // An extra with a maximum quantity of zero or less is skipped completely
                        // and does not appear on the offer.
                        if (ListExtraleistung_Temp[iListExtraleistung].iMaxAnzahl > 0)
                        {
                            Extraleistung Extraleistung_Temp = new Extraleistung();

                            Extraleistung_Temp.Id = ListExtraleistung_Temp[iListExtraleistung].Id;
                            Extraleistung_Temp.sBezeichnung = FunctionsIBE.Check_Eingaben(ListExtraleistung_Temp[iListExtraleistung].sBezDe, false);
                            Extraleistung_Temp.sBeschreibung = FunctionsIBE.Check_Eingaben(ListExtraleistung_Temp[iListExtraleistung].sBesDe, false);
                            // Starts at zero so that the guest has to choose it. Only mandatory
                            // extras are set to 1 below.
                            Extraleistung_Temp.iMenge = 0;
                            Extraleistung_Temp.iMengeMax = ListExtraleistung_Temp[iListExtraleistung].iMaxAnzahl;
                            Extraleistung_Temp.enumPreisgestaltung = ListExtraleistung_Temp[iListExtraleistung].enumPreisgestaltung;
                            Extraleistung_Temp.bBuchungPflicht = ListExtraleistung_Temp[iListExtraleistung].bBuchungPflicht;
                            
                            // Stays true for plain offers. It becomes false only when an
                            // arrangement's list of extras was loaded and does not contain this
                            // extra's Id.
                            bool bLeistungValid = true;

                            //arrangement extraleistungen
                            if ((Angebot_Temp.ArrangementId != Guid.Empty) && (listArrangementExtraleistungen != null) && listArrangementExtraleistungen.FindIndex(o => o.EId == ListExtraleistung_Temp[iListExtraleistung].Id) == -1)
                            {
                                // When the arrangement's list could not be loaded (null), no extra
                                // is dropped on this ground.
                                bLeistungValid = false;
                            }

                            if (bLeistungValid)
                            {
                                // A mandatory extra is booked once by default, and iMengeMax still
                                // limits how many the guest may add.
                                if (Extraleistung_Temp.bBuchungPflicht)
                                {
                                    Extraleistung_Temp.iMenge = 1;
                                }
                                // Example with a unit price of 15, two adults, one child and 4
                                // nights: ProPerson gives 45, ProZimmer 15, ProZimmerProTag 60 and
                                // ProPersonProTag 180. Any other pricing value leaves dPreis at
                                // its default.
                                switch (ListExtraleistung_Temp[iListExtraleistung].enumPreisgestaltung)
                                {
                                    case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPerson:
                                        // Children count as full persons here, whatever their age,
                                        // unlike the meal supplement above.
                                        Extraleistung_Temp.dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis * (Angebot_Temp.iBelegungErwachsene + iAnzahlKinder);
                                        break;
                                    case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmer:
                                        Extraleistung_Temp.dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis;
                                        break;
                                    case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProZimmerProTag:
                                        Extraleistung_Temp.dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis * iAnzahlTage;
                                        break;
                                    case Admin.Zusatzoptionen.Extraleistungen.ExtraleistungDaten.EnumPreisgestaltung.ProPersonProTag:
                                        Extraleistung_Temp.dPreis = ListExtraleistung_Temp[iListExtraleistung].dPreis * (Angebot_Temp.iBelegungErwachsene + iAnzahlKinder) * iAnzahlTage;
                                        break;
                                }
                                // The unit price is kept next to the computed total, so the total
                                // can be derived again when the quantity changes.
                                Extraleistung_Temp.dEinzelpreis = ListExtraleistung_Temp[iListExtraleistung].dPreis;
                                // Pictures are read from a folder named after the hotel and the
                                // extra's Id under the base path. The path is joined with
                                // backslashes, so it assumes Windows-style separators.
                                if (Directory.Exists(@sPfadBilder + @"\Images\" + sHotelId + @"\" + ListExtraleistung_Temp[iListExtraleistung].Id))
                                {
                                    DirectoryInfo dinfo = new DirectoryInfo(@sPfadBilder + @"\Images\" + sHotelId + @"\" + ListExtraleistung_Temp[iListExtraleistung].Id);
                                    foreach (FileInfo FIPic_Temp in dinfo.GetFiles())
                                    {
                                        // Only the file name is taken from disk. The public
                                        // address is built from the same hotel and extra Ids, so
                                        // the folder layout and the published picture path must
                                        // match.
                                        Extraleistung_Temp.List_Bilder.Add("https://ibe.hotelbooking.example/Images/" + sHotelId + "/" + ListExtraleistung_Temp[iListExtraleistung].Id + "/" + FIPic_Temp.Name);
                                    }
                                }
                                // Sorting with the default string comparer puts the pictures in
                                // name order, whatever order GetFiles returned them in. An empty
                                // list stays empty.
                                Extraleistung_Temp.List_Bilder.Sort();

                                // Only extras that passed the arrangement check reach the offer.
                                // Rejected ones are dropped without any log entry.
                                Angebot_Temp.List_Extraleistungen.Add(Extraleistung_Temp);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The hotel Id, class name and method name are logged together with the message
                // and stack trace, so the failing offer can be traced.
                FunctionsIBE.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                // A bare throw rethrows the original exception with its stack trace intact, so the
                // caller still sees the failure.
                throw;
            }
        }
        #endregion

        #region Create Additional Functions

        /// <summary>
        /// Sets three instance members: sVorauszahlung (prepayment text), sBuchungsgarantie
        /// (guarantee text) and bGarantieErforderlich. Every branch assigns both the guarantee text
        /// and the flag, so none of them keeps a value from an earlier offer. The method returns
        /// nothing, so callers must read these members right after the call and before the next
        /// offer overwrites them.
        /// </summary>
        private void Create_Buchungsbedingungen(
            Guid KategorieId,
            DateTime Anreise,
            DateTime Abreise,
            string sHotelId,
            double dAnzahlung,
            BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart enumBuchungsart,
            BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsgarantie enumBuchungsgarantie,
            BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung enumWaehrung,
            BusinessLayer.Admin.Konfiguration.Allgemein.EnumAnzahlungArt enumAnzahlungArt,
            string sSprache,
            bool bZahlungPflicht)
        {
            // Created outside the try so that the catch block can log with it.
            Functions clsFunctions = new Functions();

            try
            {
                string sCurrency = "";
                // Reset at the start of each call, so the texts below are appended to an empty
                // string and not to the previous offer's text.
                sVorauszahlung = "";
                string sAnzahlung = "Deposit required";
                string sKreditkarte = "Credit card required";
                string sKreditkarteOderAnzahlung = "Credit card or deposit required";
                string sKeineGarantie = "No warranty required";
                string sZahlungPflicht = "This reservation has to be paid directly online";

                // Any language code that contains DE after upper-casing selects German. A null
                // sSprache throws here and goes to the catch block.
                if (sSprache.ToUpper().Contains("DE"))
                {
                    sAnzahlung = "Anzahlung erforderlich";
                    sKreditkarte = "Kreditkarte erforderlich";
                    sKreditkarteOderAnzahlung = "Kreditkarte oder Anzahlung erforderlich";
                    sKeineGarantie = "keine Garantie erforderlich";
                    sZahlungPflicht = "Diese Reservierung muss direkt online bezahlt werden";
                }

                // The mandatory online payment text comes first. A deposit text added below is
                // separated from it by a space.
                if (bZahlungPflicht)
                {
                    sVorauszahlung = sZahlungPflicht;
                }

                // A booking type of Garantiert alone is enough. Check_Buchungsgarantie is called
                // only for other booking types, because || stops at the first true operand.
                if (enumBuchungsart == BusinessLayer.Admin.Konfiguration.Allgemein.EnumBuchungsart.Garantiert || clsFunctions.Check_Buchungsgarantie(sHotelId, KategorieId, Anreise, Abreise) == true)
                {
                    // From here every path in this branch marks a guarantee as required. Only the
                    // kind of guarantee changes the text.
                    bGarantieErforderlich = true;
                    if (enumBuchungsgarantie == Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.Anzahlung)
                    {
                        // The space is added only when a payment text is already present, so a
                        // lone deposit text does not start with a space.
                        if (!string.IsNullOrWhiteSpace(sVorauszahlung))
                        {
                            sVorauszahlung += " ";
                        }
                        sVorauszahlung += sAnzahlung;
                        // A deposit of zero or less adds no amount. The text then reads only
                        // "Deposit required" (or the German text).
                        if (dAnzahlung > 0)
                        {
                            // Any currency not listed falls back to the euro sign, so the symbol
                            // is never empty.
                            switch (enumWaehrung)
                            {
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                                    sCurrency = "€";
                                    break;
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                                    sCurrency = "$";
                                    break;
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                                    sCurrency = "£";
                                    break;
                                case Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                                    sCurrency = "CHF";
                                    break;
                                default:
                                    sCurrency = "€";
                                    break;
                            }
                            // With 30 and Prozent the text becomes "Deposit required (30 %)". With
                            // 50 and Euro it becomes "Deposit required (50 € )". Any other deposit
                            // type adds no amount. The number uses the current culture's ToString
                            // format.
                            switch (enumAnzahlungArt)
                            {
                                case Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Euro:
                                    sVorauszahlung = sVorauszahlung + " (" + dAnzahlung.ToString() + " " + sCurrency + " )";
                                    break;
                                case Admin.Konfiguration.Allgemein.EnumAnzahlungArt.Prozent:
                                    sVorauszahlung = sVorauszahlung + " (" + dAnzahlung.ToString() + " %)";
                                    break;
                            }
                        }
                        // In the deposit case the text is in sVorauszahlung, so sBuchungsgarantie
                        // is cleared rather than kept from an earlier call.
                        sBuchungsgarantie = "";
                    }
                    else if (enumBuchungsgarantie == Admin.Konfiguration.Allgemein.EnumBuchungsgarantie.Kreditkarte)
                    {
                        // A credit card guarantee has no prepayment part, so sVorauszahlung keeps
                        // only the online payment text, if any.
                        sBuchungsgarantie = sKreditkarte;
                    }
                    else
                    {
                        // Any guarantee kind other than deposit or credit card gets the combined
                        // credit-card-or-deposit text.
                        sBuchungsgarantie = sKreditkarteOderAnzahlung;
                    }
                }
                else if (enumBuchungsart == Admin.Konfiguration.Allgemein.EnumBuchungsart.KeineAngabe)
                {
                    // KeineAngabe produces no guarantee text at all, unlike the other
                    // non-guaranteed booking types, which get the "No warranty required" text.
                    sBuchungsgarantie = "";
                    bGarantieErforderlich = false;
                }
                else
                {
                    // Every remaining booking type that the guarantee check did not flag ends
                    // here, with an explicit no-guarantee text.
                    sBuchungsgarantie = sKeineGarantie;
                    bGarantieErforderlich = false;
                }
            }
            catch (Exception ex)
            {
                // Logs with the hotel Id and method name, and then the exception is rethrown
                // unchanged.
                clsFunctions.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Writes sStornofrist (cancellation text) and Stornofrist (deadline) onto the room offer.
        /// The rule list is filtered by offer type, and only the first rule that names this room
        /// category is used. Up to three day-based tiers and one final percentage build a
        /// comma-separated text. iTageAnreise is compared with the tier day counts to decide which
        /// tiers are still ahead.
        /// </summary>
        private void Get_Stornofrist(
            ref ZimmerAngebote Zimmer_Temp,
            EnumAngebotArt enumAngebotArt,
            string sAnreise,
            Guid KategorieId,
            string sHotelId,
            int iTageAnreise,
            List<BusinessLayer.Admin.Zusatzoptionen.Stornofrist> List_Stornofrist,
            string sSprache)
        {
            // Created outside the try for the error log in the catch block.
            Functions FunctionsIBE = new Functions();
            try
            {
                string StornofristUhrzeit1 = "10:00 h";
                string StornofristUhrzeit2 = "11:00 h";
                string StornofristUhrzeit3 = "12:00 h";
                string StornofristUhrzeit4 = "13:00 h";
                string StornofristUhrzeit5 = "14:00 h";
                string StornofristUhrzeit6 = "15:00 h";
                string StornofristUhrzeit7 = "16:00 h";
                string StornofristUhrzeit8 = "17:00 h";
                string StornofristUhrzeit9 = "18:00 h";
                string StornofristUhrzeit10 = "19:00 h";
                string StornofristUhrzeit11 = "20:00 h";
                string StornofristUhrzeit12 = "23:59 h";
                // In the templates, #+# stands for the deadline date and time and #*# for a
                // percentage. In StornofristPo3, #+# holds the percentage instead.
                string StornofristFreePo = "can be cancelled free on charge up to";
                string StornofristPo = "for cancellations up to #+#, #*#% of the total price will be charged";
                string StornofristPo2 = "in case of later cancellation, #*#% of the total price will be charged";
                string StornofristPo3 = "in case of cancellation, #+#% of the total price will be charged";

                // The same DE test as in the guarantee texts. German clock times end in "Uhr"
                // instead of "h".
                if (sSprache.ToUpper().Contains("DE"))
                {
                    StornofristUhrzeit1 = "10:00 Uhr";
                    StornofristUhrzeit2 = "11:00 Uhr";
                    StornofristUhrzeit3 = "12:00 Uhr";
                    StornofristUhrzeit4 = "13:00 Uhr";
                    StornofristUhrzeit5 = "14:00 Uhr";
                    StornofristUhrzeit6 = "15:00 Uhr";
                    StornofristUhrzeit7 = "16:00 Uhr";
                    StornofristUhrzeit8 = "17:00 Uhr";
                    StornofristUhrzeit9 = "18:00 Uhr";
                    StornofristUhrzeit10 = "19:00 Uhr";
                    StornofristUhrzeit11 = "20:00 Uhr";
                    StornofristUhrzeit12 = "23:59 Uhr";
                    StornofristFreePo = "kostenfrei stornierbar bis";
                    StornofristPo = "bei Stornierung bis #+# werden #*#% des Gesamtpreises berechnet";
                    StornofristPo2 = "bei späterer Stornierung werden #*#% des Gesamtpreises berechnet";
                    StornofristPo3 = "bei einer Stornierung werden #+#% des Gesamtpreises berechnet";
                }

                string sStornofrist_Temp = "";
                // The default deadline is the arrival day at 23:59:59. It stays in force when no
                // rule matches the category or the list is null. In that case the text stays
                // empty.
                DateTime Stornofrist_Temp = new DateTime(FunctionsIBE.Get_Datetime(sAnreise).Year, FunctionsIBE.Get_Datetime(sAnreise).Month, FunctionsIBE.Get_Datetime(sAnreise).Day, 23, 59, 59);

                // A null rule list writes an empty text and the default deadline onto the offer.
                if (List_Stornofrist != null)
                {
                    List<BusinessLayer.Admin.Zusatzoptionen.Stornofrist> List_StornofristArt_Temp = new List<BusinessLayer.Admin.Zusatzoptionen.Stornofrist>();

                    // Fruehbucher offers use the same bTagespreis filter as Tagespreis offers. An
                    // offer type with no case leaves the filtered list empty, so no rule applies.
                    switch (enumAngebotArt)
                    {
                        case EnumAngebotArt.Tagespreis:
                            List_StornofristArt_Temp = List_Stornofrist.FindAll(o => o.bTagespreis == true);
                            break;
                        case EnumAngebotArt.Arrangement:
                            List_StornofristArt_Temp = List_Stornofrist.FindAll(o => o.bArrangement == true);
                            break;
                        case EnumAngebotArt.Fruehbucher:
                            List_StornofristArt_Temp = List_Stornofrist.FindAll(o => o.bTagespreis == true);
                            break;
                        case EnumAngebotArt.HotDeal:
                            List_StornofristArt_Temp = List_Stornofrist.FindAll(o => o.bHotDeal == true);
                            break;
                    }

                    // Rules are tried in list order, and the break at the end stops at the first
                    // one linked to this category.
                    for (int iListStornofrist = 0; iListStornofrist < List_StornofristArt_Temp.Count; iListStornofrist++)
                    {
                        // A rule without categories can never apply. It is skipped, not treated as
                        // applying to all categories.
                        if (List_StornofristArt_Temp[iListStornofrist].L_K != null && List_StornofristArt_Temp[iListStornofrist].L_K.Count > 0)
                        {
                            // The rule applies only if one of its categories has this room's
                            // KategorieId.
                            BusinessLayer.Kategorie Kategorie_Temp = List_StornofristArt_Temp[iListStornofrist].L_K.FirstOrDefault(o => o.KId == KategorieId);
                            if (Kategorie_Temp != null)
                            {
                                string StornofristUhrzeit_Temp = "";
                                int StornofristUhrzeit_Int_Temp = 0;

                                // Turns the configured cut-off into a display text and an hour. A
                                // value with no case leaves the text empty and the hour at 0. An
                                // empty text makes the day tiers below fall back to the end of the
                                // previous day.
                                switch (List_StornofristArt_Temp[iListStornofrist].enumFristUhrzeit)
                                {
                                    case Stornofrist.EnumFristUhrzeit.Bis10:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit1;
                                        StornofristUhrzeit_Int_Temp = 10;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis11:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit2;
                                        StornofristUhrzeit_Int_Temp = 11;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis12:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit3;
                                        StornofristUhrzeit_Int_Temp = 12;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis13:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit4;
                                        StornofristUhrzeit_Int_Temp = 13;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis14:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit5;
                                        StornofristUhrzeit_Int_Temp = 14;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis15:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit6;
                                        StornofristUhrzeit_Int_Temp = 15;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis16:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit7;
                                        StornofristUhrzeit_Int_Temp = 16;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis17:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit8;
                                        StornofristUhrzeit_Int_Temp = 17;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis18:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit9;
                                        StornofristUhrzeit_Int_Temp = 18;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis19:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit10;
                                        StornofristUhrzeit_Int_Temp = 19;
                                        break;
                                    case Stornofrist.EnumFristUhrzeit.Bis20:
                                        StornofristUhrzeit_Temp = StornofristUhrzeit11;
                                        StornofristUhrzeit_Int_Temp = 20;
                                        break;
                                }

                                // At least one day-based tier is set. Otherwise the else branch
                                // allows free cancellation until the arrival day itself.
                                if (List_StornofristArt_Temp[iListStornofrist].iStornofrist1Tage > 0 || List_StornofristArt_Temp[iListStornofrist].iStornofrist2Tage > 0 || List_StornofristArt_Temp[iListStornofrist].iStornofrist3Tage > 0)
                                {
                                    if (List_StornofristArt_Temp[iListStornofrist].iStornofrist1Tage > 0)
                                    {
                                        // The free period is shown only while arrival is more than
                                        // iStornofrist1Tage days away. With exactly that many days
                                        // left it is already over.
                                        if (List_StornofristArt_Temp[iListStornofrist].iStornofrist1Tage < iTageAnreise)
                                        {
                                            // Without a clock time, the deadline is the end of the
                                            // day before the cut-off day. With 7 days, this is
                                            // arrival minus 8 days at 23:59:59, shown as 23:59.
                                            DateTime DateTime_Temp = FunctionsIBE.Get_Datetime(sAnreise).Subtract(new TimeSpan(List_StornofristArt_Temp[iListStornofrist].iStornofrist1Tage + 1, 0, 0, 0));
                                            // An empty time text means the rule has no cut-off
                                            // hour.
                                            if (StornofristUhrzeit_Temp == "")
                                            {
                                                Stornofrist_Temp = new DateTime(DateTime_Temp.Year, DateTime_Temp.Month, DateTime_Temp.Day, 23, 59, 59);
                                                StornofristUhrzeit_Temp = StornofristUhrzeit12;
                                            }
                                            else
                                            {
                                                // With a cut-off hour, the deadline moves to arrival
                                                // minus exactly the tier days, at that hour. With 7
                                                // days and Bis18, it is arrival minus 7 days at
                                                // 18:00.
                                                DateTime_Temp = FunctionsIBE.Get_Datetime(sAnreise).Subtract(new TimeSpan(List_StornofristArt_Temp[iListStornofrist].iStornofrist1Tage, 0, 0, 0));
                                                Stornofrist_Temp = new DateTime(DateTime_Temp.Year, DateTime_Temp.Month, DateTime_Temp.Day, StornofristUhrzeit_Int_Temp, 0, 0);
                                            }

                                            // The text starts with the free-cancellation phrase,
                                            // and a trailing ", " separates it from the following
                                            // tiers.
                                            sStornofrist_Temp = StornofristFreePo + " " + DateTime_Temp.ToString("dd.MM.yyyy") + " " + StornofristUhrzeit_Temp + ", ";
                                        }
                                        else
                                        {
                                            // The free period has passed, so no free text is
                                            // written. The deadline becomes arrival minus days
                                            // plus one, with whatever time of day Get_Datetime
                                            // returns.
                                            Stornofrist_Temp = FunctionsIBE.Get_Datetime(sAnreise).Subtract(new TimeSpan(List_StornofristArt_Temp[iListStornofrist].iStornofrist1Tage + 1, 0, 0, 0));
                                        }
                                    }

                                    // Tier 2 is shown only with a positive percentage and while
                                    // its day count is at most the days left, which is a <= test
                                    // where tier 1 uses <.
                                    if (List_StornofristArt_Temp[iListStornofrist].iStornofrist2Tage > 0 && List_StornofristArt_Temp[iListStornofrist].iStornofrist2Tage <= iTageAnreise && List_StornofristArt_Temp[iListStornofrist].dStornofrist2Prozent > 0)
                                    {
                                        // The same date rule as tier 1: arrival minus days plus
                                        // one when there is no hour, and arrival minus the days at
                                        // the given hour otherwise.
                                        DateTime DateTime_Temp = FunctionsIBE.Get_Datetime(sAnreise).Subtract(new TimeSpan(List_StornofristArt_Temp[iListStornofrist].iStornofrist2Tage + 1, 0, 0, 0));
                                        if (StornofristUhrzeit_Temp != "")
                                        {
                                            DateTime_Temp = FunctionsIBE.Get_Datetime(sAnreise).Subtract(new TimeSpan(List_StornofristArt_Temp[iListStornofrist].iStornofrist2Tage, 0, 0, 0));
                                        }

                                        // The percentage is formatted with the pattern "#,00",
                                        // whereas the final percentage below uses a plain
                                        // ToString. This tier does not change the deadline on the
                                        // offer.
                                        sStornofrist_Temp = sStornofrist_Temp + StornofristPo.Replace("#+#", DateTime_Temp.ToString("dd.MM.yyyy") + " " + StornofristUhrzeit_Temp).Replace("#*#", List_StornofristArt_Temp[iListStornofrist].dStornofrist2Prozent.ToString("#,00")) + ", ";
                                    }

                                    // Tier 3 follows the same rules as tier 2 and appends after
                                    // it, so tiers come out in the order 1, 2, 3 in the text.
                                    if (List_StornofristArt_Temp[iListStornofrist].iStornofrist3Tage > 0 && List_StornofristArt_Temp[iListStornofrist].iStornofrist3Tage <= iTageAnreise && List_StornofristArt_Temp[iListStornofrist].dStornofrist3Prozent > 0)
                                    {
                                        DateTime DateTime_Temp = FunctionsIBE.Get_Datetime(sAnreise).Subtract(new TimeSpan(List_StornofristArt_Temp[iListStornofrist].iStornofrist3Tage + 1, 0, 0, 0));
                                        if (StornofristUhrzeit_Temp != "")
                                        {
                                            DateTime_Temp = FunctionsIBE.Get_Datetime(sAnreise).Subtract(new TimeSpan(List_StornofristArt_Temp[iListStornofrist].iStornofrist3Tage, 0, 0, 0));
                                        }

                                        sStornofrist_Temp = sStornofrist_Temp + StornofristPo.Replace("#+#", DateTime_Temp.ToString("dd.MM.yyyy") + " " + StornofristUhrzeit_Temp).Replace("#*#", List_StornofristArt_Temp[iListStornofrist].dStornofrist3Prozent.ToString("#,00")) + ", ";
                                    }

                                    // The last percentage applies after all earlier tiers. A value
                                    // of zero or less adds no final phrase.
                                    if (List_StornofristArt_Temp[iListStornofrist].dStornofrist4Prozent > 0)
                                    {
                                        // When no earlier tier produced any text, the stand-alone
                                        // "in case of cancellation" phrase is used. Otherwise the
                                        // "later cancellation" phrase follows the earlier ones.
                                        if (sStornofrist_Temp == "")
                                        {
                                            sStornofrist_Temp = sStornofrist_Temp + StornofristPo3.Replace("#+#", List_StornofristArt_Temp[iListStornofrist].dStornofrist4Prozent.ToString()) + ", ";
                                        }
                                        else
                                        {
                                            // StornofristPo2 has only the #*# placeholder, so only
                                            // the percentage is filled in.
                                            sStornofrist_Temp = sStornofrist_Temp + StornofristPo2.Replace("#*#", List_StornofristArt_Temp[iListStornofrist].dStornofrist4Prozent.ToString()) + ", ";
                                        }
                                    }
                                }
                                else
                                {
                                    // No day tiers: free cancellation until the arrival day at the
                                    // configured hour, or hour 0 when the rule has none.
                                    DateTime DateTime_Temp = FunctionsIBE.Get_Datetime(sAnreise);
                                    sStornofrist_Temp = StornofristFreePo + " " + DateTime_Temp.ToString("dd.MM.yyyy") + " " + StornofristUhrzeit_Temp + ", ";
                                    // This replaces the default deadline of 23:59:59 with the
                                    // rule's cut-off hour on the arrival day.
                                    Stornofrist_Temp = new DateTime(DateTime_Temp.Year, DateTime_Temp.Month, DateTime_Temp.Day, StornofristUhrzeit_Int_Temp, 0, 0);

                                    if (List_StornofristArt_Temp[iListStornofrist].dStornofrist4Prozent > 0)
                                    {
                                        sStornofrist_Temp = sStornofrist_Temp + StornofristPo2.Replace("#*#", List_StornofristArt_Temp[iListStornofrist].dStornofrist4Prozent.ToString()) + ", ";
                                    }
                                }

                                // Only the first matching rule for the category is applied. Later
                                // rules for the same category are ignored.
                                break;
                            }
                        }
                    }
                }

                if (sStornofrist_Temp.Length > 0)
                {
                    // Every phrase ends in ", ", so dropping the last two characters removes the
                    // final separator. An empty text is left as it is.
                    sStornofrist_Temp = sStornofrist_Temp.Substring(0, sStornofrist_Temp.Length - 2);
                }

                // Both values are written even when no rule matched, so an offer reused from an
                // earlier call is always overwritten.
                Zimmer_Temp.sStornofrist = sStornofrist_Temp;
                Zimmer_Temp.Stornofrist = Stornofrist_Temp;
            }
            catch (Exception ex)
            {
                FunctionsIBE.Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true only when every selected offer in every room is available for its nights.
        /// Offers that are not selected count as available. A null request, or one whose rooms hold
        /// no offers, returns false. Errors are logged and reported as false, not rethrown.
        /// </summary>
        public bool Check_Verfuegbarkeiten(IBE IBE_Temp)
        {
            // Created outside the try for logging in the catch block.
            Functions FunctionsIBE = new Functions();

            try
            {
                // Starts as false and is set to true only at the first offer of the first room.
                // After that any unavailable offer sets it back to false for good.
                bool bVerfuegbarkeit_Temp = false;
                // Passed by ref to every availability call, so the same list is shared across all
                // rooms, offers and years of this check.
                List<BusinessLayer.IBE.V5.Verfuegbarkeit> List_Verfuegbarkeit_Temp = new List<BusinessLayer.IBE.V5.Verfuegbarkeit>();

                if (IBE_Temp != null)
                {
                    // A null List_Zimmer throws here and goes to the catch block, which then
                    // returns false.
                    for (int iZimmer = 0; iZimmer < IBE_Temp.List_Zimmer.Count; iZimmer++)
                    {
                        if (IBE_Temp.List_Zimmer[iZimmer].List_Angebote != null)
                        {
                            for (int iAngebot = 0; iAngebot < IBE_Temp.List_Zimmer[iZimmer].List_Angebote.Count; iAngebot++)
                            {
                                bool bVerfuegbarkeit_Angebot = true;

                                // Only selected offers are checked. The others keep the initial
                                // true and cannot make the result false.
                                if (IBE_Temp.List_Zimmer[iZimmer].List_Angebote[iAngebot].bAusgewaehlt)
                                {
                                    DateTime DateTimeAnreise = IBE_Temp.List_Zimmer[iZimmer].DateTime_Anreise.Date;
                                    // The departure day is not a night of the stay, so the check
                                    // ends one day earlier. Arrival on day 1 and departure on day
                                    // 4 check days 1 to 3.
                                    DateTime DateTimeAbreise = IBE_Temp.List_Zimmer[iZimmer].DateTime_Abreise.Date.AddDays(-1);
                                    // A stay whose last night falls in a later year is split into
                                    // one call per calendar year, with each call bounded by that
                                    // year's first or last day.
                                    if (DateTimeAnreise.Year != DateTimeAbreise.Year)
                                    {
                                        for (int iJahr = DateTimeAnreise.Year; iJahr <= DateTimeAbreise.Year; iJahr++)
                                        {
                                            if (iJahr == DateTimeAnreise.Year)
                                            {
                                                // Each call is combined with the earlier ones, so
                                                // for a stay that crosses New Year every year
                                                // checked must be available for this offer.
                                                bVerfuegbarkeit_Angebot &= FunctionsIBE.Get_VerfuegbarkeitV5(ref List_Verfuegbarkeit_Temp, IBE_Temp.List_Zimmer[iZimmer].List_Angebote[iAngebot].KategorieId, IBE_Temp.sHotelId, DateTimeAnreise, new DateTime(DateTimeAnreise.Year, 12, 31), false);
                                            }
                                            else if (iJahr == DateTimeAbreise.Year)
                                            {
                                                bVerfuegbarkeit_Angebot &= FunctionsIBE.Get_VerfuegbarkeitV5(ref List_Verfuegbarkeit_Temp, IBE_Temp.List_Zimmer[iZimmer].List_Angebote[iAngebot].KategorieId, IBE_Temp.sHotelId, new DateTime(DateTimeAbreise.Year, 1, 1), DateTimeAbreise, false);
                                            }
                                            else
                                            {
                                                bVerfuegbarkeit_Angebot &= FunctionsIBE.Get_VerfuegbarkeitV5(ref List_Verfuegbarkeit_Temp, IBE_Temp.List_Zimmer[iZimmer].List_Angebote[iAngebot].KategorieId, IBE_Temp.sHotelId, new DateTime(iJahr, 1, 1), new DateTime(iJahr, 12, 31), false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A stay inside one year needs a single call, and its
                                        // result replaces the initial true.
                                        bVerfuegbarkeit_Angebot = FunctionsIBE.Get_VerfuegbarkeitV5(ref List_Verfuegbarkeit_Temp, IBE_Temp.List_Zimmer[iZimmer].List_Angebote[iAngebot].KategorieId, IBE_Temp.sHotelId, DateTimeAnreise, DateTimeAbreise, false);
                                    }
                                }

                                // Seeds the overall result from the first offer of the first room,
                                // before its own availability is applied below.
                                if (iZimmer == 0 && iAngebot == 0)
                                {
                                    bVerfuegbarkeit_Temp = true;
                                }

                                // One unavailable offer is enough to make the whole request
                                // unavailable. Later available offers do not set it back to true.
                                if (bVerfuegbarkeit_Angebot == false)
                                {
                                    bVerfuegbarkeit_Temp = false;
                                }
                            }
                        }
                    }
                }

                // An empty room list returns the initial false.
                return bVerfuegbarkeit_Temp;
            }
            catch (Exception ex)
            {
                // Logs with the request's hotel Id. With a null request this line itself throws,
                // and that exception leaves the method.
                FunctionsIBE.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer.Angebotmanager", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
            }

            // Reached only after a logged exception, so any error is reported as not available.
            return false;
        }

        #endregion
    }
}
