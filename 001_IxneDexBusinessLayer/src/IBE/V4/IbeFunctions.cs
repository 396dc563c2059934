/*
 * Builds and updates the booking session object IBE, which each method takes in, changes in place
 * and hands back. HomeFunctions.Get_Home prepares the start step. It copies hotel settings,
 * tracking keys and payment-provider flags into the session, settles arrival and departure, and
 * fills one room slot per allowed room, reusing earlier slots by position.
 * GastdatenFunctions.Get_Gastdaten later walks the active slots of that room list. For each one it
 * rebuilds the total from the chosen offer, the extra beds and a single meal surcharge, and adds
 * numbered guest placeholders where none exist. Most methods log failures through
 * Functions.Write_ProtokollFehler and rethrow, while Check_Gutschein and Get_AnzahlZimmerMax fall
 * back to false and 3.
 */
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.IBE.V4.Konfiguration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.IBE.V4
{
    /// <summary>
    /// Recomputes room totals and guest lists for the room slots of a session. It has no fields, so
    /// every method call builds its own helpers.
    /// </summary>
    public class GastdatenFunctions
    {
        public GastdatenFunctions()
        {
            /* EMPTY */
        }

        /// <summary>
        /// Ausgewählte Sonderangebote und bei allen Zimmern ggf. Zusatzoptionen herausfiltern
        /// </summary>
        public IBE Get_Gastdaten(IBE IBE_Temp)
        {
            // Created before the try block so that the catch block can use it to write the error
            // log.
            Functions fun = new Functions();
            try
            {
                //Ausgewählte Sonderangebote herausfiltern
                if (IBE_Temp.L_BZ != null)
                {
                    // Only slots with bAktiv set are processed. Inactive slots keep their old
                    // total, guests and meal entries untouched.
                    for (int iZaehler_ZiSB = 0; iZaehler_ZiSB < IBE_Temp.L_BZ.Count; iZaehler_ZiSB++)
                    {
                        if (IBE_Temp.L_BZ[iZaehler_ZiSB].bAktiv == true)
                        {
                            //Auswahl Kategorie / Arrangement
                            IBE_Temp.L_BZ[iZaehler_ZiSB].dGesamtpreis = 0;
                            // The total was reset to zero just above, so each call rebuilds it
                            // from scratch: offer price, then extra beds, then one meal surcharge.
                            // Calling the method twice therefore does not double the amount.
                            if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z != null)
                            {
                                if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z.Count > 0)
                                {
                                    for (int iZaehler_ZiAuswahl = 0; iZaehler_ZiAuswahl < IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z.Count; iZaehler_ZiAuswahl++)
                                    {
                                        // sZiAuswahl is parsed to an integer on every pass and
                                        // compared with the loop index, so only the offer at that
                                        // position is priced. A parsed value that matches no index
                                        // leaves the offer part of the total at zero.
                                        if (iZaehler_ZiAuswahl == fun.Get_Integer(fun.Check_Eingaben(IBE_Temp.L_BZ[iZaehler_ZiSB].sZiAuswahl, true)))
                                        {
                                            //Auswahl anrechnen
                                            if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z[iZaehler_ZiAuswahl].dGesamtpreisRabatt > 0)
                                            {
                                                // The discounted total is used whenever it is above
                                                // zero, and otherwise the normal total. Example:
                                                // normal 400 with discounted 360 adds 360, while
                                                // normal 400 with discounted 0 adds 400.
                                                IBE_Temp.L_BZ[iZaehler_ZiSB].dGesamtpreis += IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z[iZaehler_ZiAuswahl].dGesamtpreisRabatt;
                                            }
                                            else
                                            {
                                                IBE_Temp.L_BZ[iZaehler_ZiSB].dGesamtpreis += IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z[iZaehler_ZiAuswahl].dGesamtpreis;
                                            }
                                            //Prüfung ob ein HotDeal oder eine Garantie ausgewählt wurde und ob der Provider-Service aktiv ist
                                            if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z[iZaehler_ZiAuswahl].enumAngebotArt == EnumAngebotArt.HotDeal || (IBE_Temp.L_BZ[iZaehler_ZiSB].L_Z[iZaehler_ZiAuswahl].bGarantie && IBE_Temp.enumGarantie != Allgemein.EnumBuchungsgarantie.Anzahlung))
                                            {
                                                // A hot deal, or a guarantee offer while the
                                                // guarantee mode is not Anzahlung, makes payment
                                                // mandatory only if the Six, Concardis or Hobex flag
                                                // set in Get_Home is on. This branch only sets
                                                // bZahlungPflicht to true and never clears it.
                                                if (IBE_Temp.bSixAktiv || IBE_Temp.bConcardisAktiv || IBE_Temp.bHobexAktiv)
                                                {
                                                    IBE_Temp.bZahlungPflicht = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //Gäste einfügen falls nötig
                            if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_G == null || IBE_Temp.L_BZ[iZaehler_ZiSB].L_G.Count == 0)
                            {
                                // Placeholders are created only when the slot has no guests, so
                                // guest data entered earlier survives later calls. Changing the
                                // adult or child count afterwards does not resize an existing
                                // list.
                                IBE_Temp.L_BZ[iZaehler_ZiSB].L_G = new List<Gast>();
                                for (int iZaehler_Gaeste = 0; iZaehler_Gaeste < (IBE_Temp.L_BZ[iZaehler_ZiSB].iAnzErwachsene + IBE_Temp.L_BZ[iZaehler_ZiSB].iAnzKinder); iZaehler_Gaeste++)
                                {
                                    // iNummer is taken from the list size before each add, which
                                    // gives 1-based numbers. Example: 2 adults and 1 child yield
                                    // guests 1, 2 and 3.
                                    IBE_Temp.L_BZ[iZaehler_ZiSB].L_G.Add(new Gast
                                    {
                                        iNummer = (IBE_Temp.L_BZ[iZaehler_ZiSB].L_G.Count + 1)
                                    });
                                }
                            }

                            //Zusatzbetten
                            if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_E != null)
                            {
                                for (int iZaehler_ZB = 0; iZaehler_ZB < IBE_Temp.L_BZ[iZaehler_ZiSB].L_E.Count; iZaehler_ZB++)
                                {
                                    if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_E[iZaehler_ZB].iMenge > 0)
                                    {
                                        // Each extra bed with a positive quantity adds price times
                                        // quantity, e.g. 2 beds at 15 add 30. A zero or negative
                                        // quantity adds nothing.
                                        IBE_Temp.L_BZ[iZaehler_ZiSB].dGesamtpreis += IBE_Temp.L_BZ[iZaehler_ZiSB].L_E[iZaehler_ZB].dPreis * IBE_Temp.L_BZ[iZaehler_ZiSB].L_E[iZaehler_ZB].iMenge;
                                    }
                                }
                            }

                            //Nur einen kostenpflichtigen Verpflegungszuschlag einfügen
                            if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_V != null)
                            {
                                // enumZuschlagTyp holds the highest meal level kept so far. The
                                // ranking enforced below is: no meals, breakfast, half board, full
                                // board, all inclusive.
                                Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp enumZuschlagTyp = Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung;
                                // The list position of the kept entry, or -1 while nothing is
                                // kept. The removal branches check for -1 before calling RemoveAt.
                                int iIndex = -1;
                                for (int iZaehler_V = 0; iZaehler_V < IBE_Temp.L_BZ[iZaehler_ZiSB].L_V.Count; iZaehler_V++)
                                {
                                    // Only entries the guest selected or that must be booked take
                                    // part. All other entries stay in the list and are never
                                    // priced.
                                    if (IBE_Temp.L_BZ[iZaehler_ZiSB].L_V[iZaehler_V].bAktiv || IBE_Temp.L_BZ[iZaehler_ZiSB].L_V[iZaehler_V].bBuchungPflicht)
                                    {
                                        switch (IBE_Temp.L_BZ[iZaehler_ZiSB].L_V[iZaehler_V].enumZuschlagTyp)
                                        {
                                            case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung:
                                                //Wenn bereits ein anderer Zuschlag existiert, wird er aus der Liste entfernt
                                                if (enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung)
                                                {
                                                    // A no-meal entry met after a higher level was kept
                                                    // is removed from the list. The counter steps back
                                                    // because RemoveAt moves the next entry into the
                                                    // current position, which the loop would otherwise
                                                    // skip.
                                                    IBE_Temp.L_BZ[iZaehler_ZiSB].L_V.RemoveAt(iZaehler_V);
                                                    iZaehler_V--;
                                                    break;
                                                }
                                                // While no higher level has been kept, the no-meal
                                                // entry becomes the kept one, so a later higher
                                                // level can remove it.
                                                iIndex = iZaehler_V;
                                                break;
                                            case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck:
                                                //Wenn bereits ein WICHTIGERER Zuschlag existiert, wird dieser Zuschlag ignoriert
                                                if (enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung)
                                                {
                                                    // A breakfast entry met after breakfast or any
                                                    // higher level stays in the list but is neither kept
                                                    // nor priced.
                                                    break;
                                                }
                                                //Wenn noch der NICHTS-Zuschlag aktiv ist, wird er aus der Liste entfernt und der Frühstücks-Zuschlag aufgenommen. 
                                                enumZuschlagTyp = Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck;
                                                if (iIndex != -1)
                                                {
                                                    // The kept entry always lies before the current one,
                                                    // so removing it shifts the current entry down by
                                                    // one. The counter is decremented so that iIndex
                                                    // below points at the current entry and the loop
                                                    // does not skip the next one.
                                                    IBE_Temp.L_BZ[iZaehler_ZiSB].L_V.RemoveAt(iIndex);
                                                    iZaehler_V--;
                                                }
                                                // Example: [no meals, breakfast, half board], all
                                                // selected. Pass 0 keeps no meals at position 0.
                                                // Pass 1 removes it and keeps breakfast at 0. The
                                                // next pass finds half board at 1, removes breakfast
                                                // and keeps half board at 0, leaving [half board].
                                                iIndex = iZaehler_V;
                                                break;
                                            case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension:
                                                //Wenn bereits ein WICHTIGERER Zuschlag existiert, wird dieser Zuschlag ignoriert
                                                if (enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung && enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck)
                                                {
                                                    // Half board is skipped when half board, full board
                                                    // or all inclusive is already kept, so a second
                                                    // half-board entry is ignored.
                                                    break;
                                                }
                                                //Wenn noch der NICHTS-Zuschlag oder der Frühstück-Zuschlag aktiv ist, wird er aus der Liste entfernt und der Halbpensions-Zuschlag aufgenommen. 
                                                enumZuschlagTyp = Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension;
                                                if (iIndex != -1)
                                                {
                                                    // Same removal and counter step as for breakfast,
                                                    // here replacing a kept no-meal or breakfast entry.
                                                    IBE_Temp.L_BZ[iZaehler_ZiSB].L_V.RemoveAt(iIndex);
                                                    iZaehler_V--;
                                                }
                                                iIndex = iZaehler_V;
                                                break;
                                            case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Vollpension:
                                                //Wenn bereits ein WICHTIGERER Zuschlag existiert, wird dieser Zuschlag ignoriert
                                                if (enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung && enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck && enumZuschlagTyp != Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension)
                                                {
                                                    // Full board is skipped only when full board or all
                                                    // inclusive is already kept.
                                                    break;
                                                }
                                                //Wenn noch der NICHTS-Zuschlag, der Frühstück-Zuschlag oder der Halbpensions-Zuschlag aktiv ist, wird er aus der Liste entfernt und der Vollpensions-Zuschlag aufgenommen. 
                                                enumZuschlagTyp = Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Vollpension;
                                                if (iIndex != -1)
                                                {
                                                    // Same removal and counter step, replacing a kept
                                                    // no-meal, breakfast or half-board entry.
                                                    IBE_Temp.L_BZ[iZaehler_ZiSB].L_V.RemoveAt(iIndex);
                                                    iZaehler_V--;
                                                }
                                                iIndex = iZaehler_V;
                                                break;
                                            case Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.AllInclusive:
                                                //Wenn noch der NICHTS-Zuschlag, der Frühstücks-Zuschlag, der Halbpensios-Zuschlag oder der Vollpensions-Zuschlag aktiv ist, wird er aus der Liste entfernt und der All-Inclusive-Zuschlag aufgenommen. 
                                                if (enumZuschlagTyp == Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.KeineVerpflegung || enumZuschlagTyp == Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Fruehstueck || enumZuschlagTyp == Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension || enumZuschlagTyp == Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Vollpension)
                                                {
                                                    // All inclusive replaces any lower kept level. A
                                                    // second all-inclusive entry matches none of the
                                                    // four checks and is left unpriced.
                                                    enumZuschlagTyp = Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.AllInclusive;
                                                    if (iIndex != -1)
                                                    {
                                                        IBE_Temp.L_BZ[iZaehler_ZiSB].L_V.RemoveAt(iIndex);
                                                        iZaehler_V--;
                                                    }
                                                    iIndex = iZaehler_V;
                                                }
                                                break;
                                        }
                                    }
                                }
                                //Vorbereiteten Kostenpflichtigen Verpflegungszuschlag in den Gesamtpreis einrechnen
                                if (iIndex != -1)
                                {
                                    // Only the kept entry's price is added. Later removals of
                                    // no-meal entries happen at positions after iIndex, so the
                                    // stored position is still valid here.
                                    IBE_Temp.L_BZ[iZaehler_ZiSB].dGesamtpreis += IBE_Temp.L_BZ[iZaehler_ZiSB].L_V[iIndex].dPreis;
                                }
                            }
                        }
                    }
                }

                // The object that came in is returned, changed in place.
                return IBE_Temp;
            }
            catch (Exception e)
            {
                fun.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // The error is logged with hotel id, class and method name, then rethrown with its
                // original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Passes the session by reference to VoucherFunctions.Check_Gutschein, so anything that
        /// call assigns to IBE_Temp reaches this method's caller.
        /// </summary>
        public bool Check_Gutschein(ref IBE IBE_Temp)
        {
            Functions fun = new Functions();
            try
            {
                VoucherFunctions voucherFunctions = new VoucherFunctions();
                return voucherFunctions.Check_Gutschein(ref IBE_Temp);
            }
            catch (Exception e)
            {
                fun.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
            }

            // Reached only after an exception, which is logged but not rethrown. Callers then see
            // false, just as for a voucher that fails the check.
            return false;
        }
    }

    /// <summary>
    /// Prepares the session for the first booking step. It has no fields, and each method creates
    /// its helpers per call.
    /// </summary>
    public class HomeFunctions
    {
        public HomeFunctions()
        {
            /* EMPTY */
        }

        /// <summary>
        /// Startwerte erfassen
        /// </summary>
        /// <param name="IBE_Temp">Aktuelle Session</param>
        public IBE Get_Home(IBE IBE_Temp, string sUser, string sAnreise, string sAbreise, string sKategorieId, string sArrangementId)
        {
            // Both helpers are created before the try block so that the catch block can log
            // through fun.
            Functions fun = new Functions();
            SqlFunctions sqlFun = new SqlFunctions();
            try
            {
                AllgemeinFunctions allFun = new AllgemeinFunctions();
                KinderpreisstufenFunctions kpsFun = new KinderpreisstufenFunctions();
                ArrangementFunctions arrFun = new ArrangementFunctions();

                Admin.Konfiguration.Allgemein all = allFun.Get_Allgemein(IBE_Temp.sHotelId);
                List<Admin.Konfiguration.Kinderpreisstufen> L_Kps = kpsFun.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);
                Admin.MasterLogin.Lizenz lic = fun.Get_AktiveSchnittstellen(IBE_Temp.sHotelId);

                // The earliest arrival the calendar allows. It serves as the default arrival, as
                // the lower bound that a past arrival is moved up to, and as the start of the
                // unavailability calendar at the end.
                DateTime anreise_kalender = fun.Check_Vorausbuchungsfrist(all, IBE_Temp.sHotelId);

                List<BuchbareZimmer> L_BZ_Temp = new List<BuchbareZimmer>();
                if (IBE_Temp.L_BZ != null)
                {
                    // The previous room list is set aside so that slots the guest already filled
                    // in can be reused below. The session then gets an empty list.
                    L_BZ_Temp = IBE_Temp.L_BZ;
                }
                IBE_Temp.L_BZ = new List<BuchbareZimmer>();

                string sAddKat = "";
                if (!String.IsNullOrWhiteSpace(sKategorieId))
                {
                    // Single quotes in the category id are doubled before the id goes into the SQL
                    // text. Without a category id the filter is left out and all categories of the
                    // hotel count.
                    sAddKat = " and ID='" + sKategorieId.Replace("'", "''") + "' ";
                }

                // The query returns at most one row: the largest BELEGUNG_MAX of the hotel, or of
                // the given category. With no row, iAnzErwMax keeps the value it already had.
                DataTable ds_KAT_BL = sqlFun.Get_DataFromDatabase("select top 1 BELEGUNG_MAX from KATEGORIE where HOTEL_ID='" + fun.Check_Eingaben(IBE_Temp.sHotelId, true) + "' " + sAddKat + " order by BELEGUNG_MAX desc");
                for (int i = 0; i < ds_KAT_BL.Rows.Count; i++)
                {
                    IBE_Temp.iAnzErwMax = Convert.ToInt32(ds_KAT_BL.Rows[i]["BELEGUNG_MAX"]);
                }

                // The number of room slots built below comes from the hotel's room setting.
                IBE_Temp.iAnzZiMax = Get_AnzahlZimmerMax(all.enumZimmer);
                IBE_Temp.sHotelname = all.sHotelname;
                IBE_Temp.sStrasse = all.sStrasse;
                IBE_Temp.sPlzOrt = all.sPlz + " " + all.sOrt;
                IBE_Temp.sTelefon = all.sTelefon;
                IBE_Temp.sEmail = all.sEmail1;
                IBE_Temp.sHomepage = all.sHomepage;
                IBE_Temp.enumHotelLand = all.enumLand;
                IBE_Temp.sDomain = all.sHomepage.Replace("https://", "").Replace("http://", "").Replace("www.", "");

                IBE_Temp.bArrSB = all.bArrangements;
                IBE_Temp.bStornoSB = all.bStornierung;

                IBE_Temp.sLinkAgb = all.sLinkAgb;
                IBE_Temp.sLinkBuchBed = all.sLinkBuchBed;
                IBE_Temp.sLinkDatenschutz = all.sLinkDatenschutz;
                IBE_Temp.sLinkInfoblatt = all.sLinkInfoblatt;
                IBE_Temp.sLinkStornoBed = all.sLinkStornobed;

                // Per-visit defaults: correction mode off, one night, and the billing country
                // preset to the hotel's country.
                IBE_Temp.bKorrektur = false;
                IBE_Temp.sUser = sUser;
                IBE_Temp.iAnzNaechte = 1;
                IBE_Temp.enumReLand = all.enumLand;

                // Called after sUser is assigned because Get_Tracking loads the license with
                // IBE_Temp.sUser.
                Get_Tracking(ref IBE_Temp);

                IBE_Temp.bBuchCodeSB = Check_BuchungscodeSichtbar(IBE_Temp.sHotelId);
                IBE_Temp.bLizenzGarantie = fun.Check_Lizenz(IBE_Temp.sHotelId, "KREDITKARTEN");
                // Hidden by default. It is switched on below only when child price levels exist,
                // and switched off again for an arrangement marked bOhneKinder.
                IBE_Temp.bKindSB = false;

                IBE_Temp.DateTime_Kalender = anreise_kalender;

                IBE_Temp.enumDesign = all.enumDesign;
                IBE_Temp.iSchritt = 1;
                IBE_Temp.sLogo = all.sLogoDateiname;
                IBE_Temp.bVoucher = lic.bVoucher;

                #region Preisinfo je nach Sprache
                // English price text is the default. German is used when the language code starts
                // with DE in any letter case, e.g. "de-CH".
                IBE_Temp.sPreisInfo = all.sPreisInfoEnglisch;
                if (IBE_Temp.sSprache != null && IBE_Temp.sSprache.ToUpper().StartsWith("DE"))
                {
                    IBE_Temp.sPreisInfo = all.sPreisInfoDeutsch;
                }
                #endregion

                #region Prüfung ob Zahlungs-Provider aktiv ist
                // Provider flags are read only when a license exists and the session is not
                // request-only. Each licensed provider reads AKTIV and ZAHLUNG_PFLICHT from the
                // first row of its own table.
                if (lic != null && !IBE_Temp.bNurAnfrage)
                {
                    #region SIX
                    if (lic.bSix)
                    {
                        DataTable ds_Six = fun.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_SIX", "");
                        if (ds_Six != null)
                        {
                            if (ds_Six.Rows.Count > 0)
                            {
                                IBE_Temp.bSixAktiv = Convert.ToBoolean(fun.Check_NullValues(ds_Six.Rows[0]["AKTIV"], "BOOL").ToString());
                                // bZahlungPflicht is overwritten by every licensed provider that
                                // has a row, in the order Six, Concardis, Hobex, Adyen, so the
                                // last of these decides the final value.
                                IBE_Temp.bZahlungPflicht = Convert.ToBoolean(fun.Check_NullValues(ds_Six.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                            }
                        }
                    }
                    #endregion
                    #region CONCARDIS
                    if (lic.bConcardis)
                    {
                        DataTable ds_Concardis = fun.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_CONCARDIS", "");
                        if (ds_Concardis != null)
                        {
                            if (ds_Concardis.Rows.Count > 0)
                            {
                                IBE_Temp.bConcardisAktiv = Convert.ToBoolean(fun.Check_NullValues(ds_Concardis.Rows[0]["AKTIV"], "BOOL").ToString());
                                IBE_Temp.bZahlungPflicht = Convert.ToBoolean(fun.Check_NullValues(ds_Concardis.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                            }
                        }
                    }
                    #endregion
                    #region HOBEX
                    if (lic.bHobex)
                    {
                        DataTable ds_Hobex = fun.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_HOBEX", "");
                        if (ds_Hobex != null)
                        {
                            if (ds_Hobex.Rows.Count > 0)
                            {
                                IBE_Temp.bHobexAktiv = Convert.ToBoolean(fun.Check_NullValues(ds_Hobex.Rows[0]["AKTIV"], "BOOL").ToString());
                                IBE_Temp.bZahlungPflicht = Convert.ToBoolean(fun.Check_NullValues(ds_Hobex.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                            }
                        }
                    }
                    #endregion
                    #region ADYEN
                    if (lic.bAdyen)
                    {
                        DataTable ds_Adyen = fun.Get_DatenAusDatenbank(IBE_Temp.sHotelId, "SCHNITTSTELLE_ADYEN", "");
                        if (ds_Adyen != null)
                        {
                            if (ds_Adyen.Rows.Count > 0)
                            {
                                IBE_Temp.bAdyenAktiv = Convert.ToBoolean(fun.Check_NullValues(ds_Adyen.Rows[0]["AKTIV"], "BOOL").ToString());
                                // Adyen additionally stores its merchant id in the session, read
                                // as a string through Check_NullValues.
                                IBE_Temp.sAdyenMerchantId = fun.Check_NullValues(ds_Adyen.Rows[0]["MERCHANTID"], "STRING").ToString();
                                IBE_Temp.bZahlungPflicht = Convert.ToBoolean(fun.Check_NullValues(ds_Adyen.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());
                            }
                        }
                    }
                    #endregion
                }
                #endregion

                //Prüfung Arrangement
                if (!String.IsNullOrWhiteSpace(sArrangementId))
                {
                    // IBE_Temp is reassigned because the arrangement lookup returns the session.
                    // If the filtered list comes back null or empty, sArrId is cleared and the
                    // request continues without an arrangement.
                    IBE_Temp.sArrId = sArrangementId;
                    IBE_Temp = arrFun.Get_VerfuegbareArrangementListe(IBE_Temp, "", sArrangementId);
                    if (IBE_Temp.L_Arr != null)
                    {
                        if (IBE_Temp.L_Arr.Count > 0)
                        {
                            IBE_Temp.sArrMap = IBE_Temp.L_Arr[0].sMap;
                        }
                        else
                        {
                            IBE_Temp.sArrId = "";//Stimmt was nicht
                        }
                    }
                    else
                    {
                        IBE_Temp.sArrId = "";//Stimmt was nicht
                    }
                }

                // Child selection is shown as soon as at least one child price level exists for
                // the hotel.
                if (L_Kps.Count > 0)
                {
                    IBE_Temp.bKindSB = true;
                }

                // A missing or invalid arrival becomes the earliest bookable day. A missing or
                // invalid departure becomes the day after it. Both are written as dd.MM.yyyy.
                if (String.IsNullOrWhiteSpace(sAnreise) || !fun.Check_Datum(sAnreise))
                {
                    sAnreise = anreise_kalender.ToString("dd.MM.yyyy");
                }
                if (String.IsNullOrWhiteSpace(sAbreise) || !fun.Check_Datum(sAbreise))
                {
                    sAbreise = anreise_kalender.AddDays(1).ToString("dd.MM.yyyy");
                }

                //Falls Anreise in der Vergangenheit aber Nächte in der Zukunft -> Anreisedatum anpassen
                if (Convert.ToDateTime(sAnreise) < anreise_kalender)
                {
                    // An arrival before the earliest day is moved to that day while the stay
                    // length is kept. Example: arrival two days early with three nights becomes
                    // earliest day to earliest day plus three.
                    int diff = Convert.ToDateTime(sAbreise).Subtract(Convert.ToDateTime(sAnreise)).Days;
                    sAnreise = anreise_kalender.ToString("dd.MM.yyyy");
                    sAbreise = anreise_kalender.AddDays(diff).ToString("dd.MM.yyyy");
                }

                // A found arrangement overrides both dates and the night count with its own start
                // and length. This runs after the past-date shift, so the arrangement's dates win.
                if (!String.IsNullOrWhiteSpace(IBE_Temp.sArrId))
                {
                    if (IBE_Temp.L_Arr != null)
                    {
                        Arrangement arr = IBE_Temp.L_Arr.FirstOrDefault(o => o.Id.ToString().Trim() == IBE_Temp.sArrId.Trim());
                        if (arr != null)
                        {
                            IBE_Temp.iAnzNaechte = arr.iAnzNaechte;
                            sAnreise = arr.DateTime_Anreise.ToString("dd.MM.yyyy");
                            sAbreise = arr.DateTime_Anreise.AddDays(arr.iAnzNaechte).ToString("dd.MM.yyyy");

                            if (arr.bOhneKinder)
                            {
                                IBE_Temp.bKindSB = false;
                            }
                        }
                    }
                }

                // One slot per allowed room. A new slot gets 2 adults, 0 children and all ten
                // child ages at 0, and only the first slot is active.
                for (int i = 0; i < IBE_Temp.iAnzZiMax; i++)
                {
                    BuchbareZimmer newBz = new BuchbareZimmer()
                    {
                        sAbreise = sAbreise,
                        sAnreise = sAnreise,
                        iAnzErwachsene = 2,
                        iAnzKinder = 0,
                        sBuCode = "",
                        iNrZi = i,

                        iAltK1 = 0,
                        iAltK2 = 0,
                        iAltK3 = 0,
                        iAltK4 = 0,
                        iAltK5 = 0,
                        iAltK6 = 0,
                        iAltK7 = 0,
                        iAltK8 = 0,
                        iAltK9 = 0,
                        iAltK10 = 0,
                        bAktiv = false
                    };

                    if (i == 0)
                    {
                        newBz.bAktiv = true;
                    }

                    if (L_BZ_Temp != null && L_BZ_Temp.Count > i)
                    {
                        // A slot that existed at the same position is reused as it is, keeping
                        // guests, ages and active state, but gets the current dates. Old slots
                        // beyond iAnzZiMax are dropped.
                        newBz = L_BZ_Temp[i];
                        newBz.sAbreise = sAbreise;
                        newBz.sAnreise = sAnreise;
                    }

                    IBE_Temp.L_BZ.Add(newBz);
                }

                IBE_Temp = fun.Get_AktiveSprachen(IBE_Temp, IBE_Temp.sHotelId);

                //Max Datum für Kalender bestimmen.
                DateTime sDatumMax;
                // Calendar end: 31 December of the year two years after the earliest arrival, e.g.
                // an earliest day in year N gives 31.12. of year N+2.
                sDatumMax = anreise_kalender.AddYears(2);
                sDatumMax = new DateTime(sDatumMax.Year, 12, 31);

                //Absage-Kalender abfüllen. 
                fun.Get_AbsageKalenderV4(ref IBE_Temp, anreise_kalender, sDatumMax, false, sKategorieId);
                

                return IBE_Temp;
            }
            catch (Exception e)
            {
                fun.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Logged with hotel id and method name, then rethrown.
                throw;
            }
        }

        /// <summary>
        /// Tracking-ID zur Zählung der BuchungenId holen
        /// </summary>
        /// <param name="IBE_Temp">Aktuelle Session</param>
        public void Get_Tracking(ref IBE IBE_Temp)
        {
            Functions fun = new Functions();
            try
            {
                //Lizenz
                Admin.MasterLogin.LizenzFunctions licFun = new Admin.MasterLogin.LizenzFunctions();
                // The license is loaded for the session's hotel and user. A null license leaves
                // every tracking field unchanged.
                Admin.MasterLogin.Lizenz lic = licFun.Get_Lizenz(IBE_Temp.sHotelId, IBE_Temp.sUser, false);
                //Schnittstellen
                Admin.Schnittstellen.WeitereSysteme.EtrackerFunctions etrFun = new Admin.Schnittstellen.WeitereSysteme.EtrackerFunctions();
                Admin.Schnittstellen.WeitereSysteme.FacebookFunctions faceFun = new Admin.Schnittstellen.WeitereSysteme.FacebookFunctions();
                Admin.Schnittstellen.WeitereSysteme.GoogleFunctions gFun = new Admin.Schnittstellen.WeitereSysteme.GoogleFunctions();
                Admin.Schnittstellen.WeitereSysteme.Portal.TrivagoFunctions trivFun = new Admin.Schnittstellen.WeitereSysteme.Portal.TrivagoFunctions();
                // All four configurations are loaded up front, whether or not the license allows
                // them.
                Admin.Schnittstellen.WeitereSysteme.Etracker etr = etrFun.Get_Etracker(IBE_Temp.sHotelId);
                Admin.Schnittstellen.WeitereSysteme.Facebook face = faceFun.Get_Facebook(IBE_Temp.sHotelId);
                Admin.Schnittstellen.WeitereSysteme.Google google = gFun.Get_Google(IBE_Temp.sHotelId);
                Admin.Schnittstellen.WeitereSysteme.Portal.Trivago triv = trivFun.Get_Trivago(IBE_Temp.sHotelId);
                // A key is copied only when the license exists, the configuration exists and is
                // active, and the license grants that service. Otherwise the session fields keep
                // what they held before.
                if (lic != null)
                {
                    if (etr != null)
                    {
                        if (etr.bAktiv == true && lic.bEtracker)
                        {
                            IBE_Temp.sEtrackerKey = etr.sSchluessel;
                        }
                    }

                    if (face != null)
                    {
                        if (face.bAktiv == true && lic.bFacebook)
                        {
                            IBE_Temp.sFacebookKey = face.sPixel;
                        }
                    }

                    if (google != null)
                    {
                        if (google.bAktiv == true && lic.bGoogle)
                        {
                            // All five Google values are copied together, so they are set or left
                            // as they were as one group.
                            IBE_Temp.sGoogleAnalytics = google.sAnalytics;
                            IBE_Temp.sGoogleConversionTrackerId = google.sConversionTrackerId;
                            IBE_Temp.sGoogleConversionTrackerLabel = google.sConversionTrackerLabel;
                            IBE_Temp.sGoogleTagManager = google.sTagManager;
                            IBE_Temp.sGoogleUniversalAnalytics = google.sUniversalAnalytics;
                        }
                    }

                    if (triv != null)
                    {
                        if (triv.bAktiv == true && lic.bTrivago)
                        {
                            // The Trivago configuration fills the sMyhotelshop fields: partner id,
                            // API key and user id.
                            IBE_Temp.sMyhotelshopKey = triv.sPartnerId;
                            IBE_Temp.sMyhotelshopApiKey = triv.sApiKey;
                            IBE_Temp.sMyhotelshopUserId = triv.sUserId;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                fun.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, e.Message, e.StackTrace);
                // Logged with hotel id and method name, then rethrown to Get_Home, whose own catch
                // logs it again.
                throw;
            }
        }

        /// <summary>
        /// Prüfen ob der Buchungscode in der IBE sichtbar ist
        /// </summary>
        public bool Check_BuchungscodeSichtbar(string sHotelId)
        {
            try
            {
                Admin.Rabatte.BonusFunctions bFun = new Admin.Rabatte.BonusFunctions();
                Admin.Rabatte.FirmenFunctions fFun = new Admin.Rabatte.FirmenFunctions();
                // Both lists are loaded before any check.
                List<Admin.Rabatte.Bonus> L_Bonus = bFun.Get_BonusListe(sHotelId);
                List<Admin.Rabatte.Firmen> L_Firmen = fFun.Get_FirmenListe(sHotelId);

                // The booking-code field is shown as soon as at least one bonus or one company
                // discount exists. With both lists empty it is hidden.
                if (L_Bonus.Count > 0)
                {
                    return true;
                }

                if (L_Firmen.Count > 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception)
            {
                // Rethrown unchanged without writing the error log.
                throw;
            }
        }

        /// <summary>
        /// Anzahl verfügbare Zimmer bestimmen
        /// </summary>
        /// <param name="enumZimmer_Temp">Einstellung Anzahl Zimmer</param>
        public int Get_AnzahlZimmerMax(Admin.Konfiguration.Allgemein.EnumZimmer enumZimmer_Temp)
        {
            try
            {
                // Maps the settings eins to fuenf onto 1 to 5 room slots.
                switch (enumZimmer_Temp)
                {
                    case Admin.Konfiguration.Allgemein.EnumZimmer.eins:
                        return 1;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.zwei:
                        return 2;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.drei:
                        return 3;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.vier:
                        return 4;
                    case Admin.Konfiguration.Allgemein.EnumZimmer.fuenf:
                        return 5;
                    default:
                        // Any other setting value gives 3 slots.
                        return 3;
                }
            }
            catch (Exception)
            {
                // An exception also gives 3, so callers always receive a slot count between 1 and
                // 5.
                return 3;
            }
        }
    }
}
