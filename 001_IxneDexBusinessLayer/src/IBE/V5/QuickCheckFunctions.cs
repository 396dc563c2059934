/*
 * Builds the starting state of a booking engine request for one hotel. It loads hotel settings and
 * child price tiers, takes occupancy limits from category rows, applies an arrangement if one is
 * given, and copies hotel details, tracking keys and display settings onto the passed IBE object.
 * It then adds one room entry and fills the availability calendar before returning the object.
 * Private helpers fill the tracking keys, decide whether a booking code can be entered, and map
 * the configured room count. Errors in the public method and in the tracking helper are logged
 * with the hotel id, class and method name, then rethrown.
 */
using IxneDex.BusinessLayer.Admin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Portal;
using IxneDex.Database;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace IxneDex.BusinessLayer.IBE.V5
{
    public class QuickCheckFunctions
    {
        public QuickCheckFunctions()
        {
        }

        /// <summary>
        /// Fills and returns IBE_Temp, which must already carry sHotelId and sSprache, since every
        /// lookup is keyed on the hotel id. An empty sKategorieId widens the occupancy queries to
        /// all of the hotel's categories, and an empty sArrangementId skips the arrangement block.
        /// A malformed sAnreise makes Convert.ToDateTime throw, and that exception is logged and
        /// rethrown.
        /// </summary>
        public IBE Get_QuickCheck(IBE IBE_Temp, string sUser, string sKategorieId, string sArrangementId, string sAnreise, string sAbreise)
        {
            Functions Functions = new Functions();
            SqlFunctions SqlFunctions = new SqlFunctions();

            try
            {
                #region Check Eingaben

                Functions.Check_Sprache(IBE_Temp.sSprache);

                #endregion

                #region Init Variablen

                IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions AllgemeinFunctions = new Admin.Konfiguration.AllgemeinFunctions();
                KinderpreisstufenFunctions KinderpreisstufenFunctions = new KinderpreisstufenFunctions();
                BusinessLayer.IBE.V5.Konfiguration.ArrangementFunctions ArrangementFunctions = new BusinessLayer.IBE.V5.Konfiguration.ArrangementFunctions();

                #endregion

                #region Daten holen

                //Allgemein
                IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein Allgemein_Temp = AllgemeinFunctions.Get_Allgemein(IBE_Temp.sHotelId);
                //Kinderpreisstufen
                List<IxneDex.BusinessLayer.Admin.Konfiguration.Kinderpreisstufen> List_KinderpreisstufenListe = KinderpreisstufenFunctions.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);
                //vorausbuchungsfrist
                DateTime dtLetzterBuchbarerTag = Functions.Check_Vorausbuchungsfrist(Allgemein_Temp, IBE_Temp.sHotelId);

                #endregion

                #region Variablen vorbelegen
                // A fresh list is created on each call, so room entries from an earlier request
                // are dropped; the single default entry is added near the end.
                IBE_Temp.List_BuchbareZimmer = new List<BuchbareZimmer>();

                //Kategorie
                string sKategorie = "";
                if (!string.IsNullOrWhiteSpace(sKategorieId))
                {
                    // Builds an extra SQL condition that is appended to the category queries
                    // below, with single quotes doubled so the id stays inside its string literal;
                    // the id is also stored on IBE_Temp.
                    sKategorie = " and ID='" + sKategorieId.Replace("'", "''") + "' ";
                    IBE_Temp.sKategorieId = sKategorieId;
                }

                //Kategorie min
                DataTable List_Kate_Min = SqlFunctions.Get_DataFromDatabase("select top 1 BELEGUNG_MIN from KATEGORIE where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' " + sKategorie + " order by BELEGUNG_MIN");
                //Kategorie max
                DataTable List_Kate_Max = SqlFunctions.Get_DataFromDatabase("select top 1 BELEGUNG_MAX from KATEGORIE where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' " + sKategorie + " order by BELEGUNG_MAX desc");
                //Kinder Max
                DataTable List_KategorieKinderMax = SqlFunctions.Get_DataFromDatabase("select top 1 KINDER_MAX from KATEGORIE where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "' " + sKategorie + " order by KINDER_MAX desc");
                //Kinderpreisstufen max
                DataTable List_KinderpreisstufeMax = SqlFunctions.Get_DataFromDatabase("select top 1 KINDERPREISSTUFE_BIS from KINDERPREISSTUFEN where HOTEL_ID='" + Functions.Check_Eingaben(IBE_Temp.sHotelId, true, -1) + "'  order by KINDERPREISSTUFE_BIS desc");
               
                //Erwachsene min
                for (int a = 0; a < List_Kate_Min.Rows.Count; a++)
                {
                    // Each query above is ordered and limited with top 1, so each of these loops
                    // runs at most once. Min adults is the smallest BELEGUNG_MIN and the other
                    // three are the largest values; categories allowing 1 to 3 and 2 to 4 adults
                    // give 1 and 4. If a query returns no row, the field keeps whatever IBE_Temp
                    // already held.
                    IBE_Temp.iAnzahlErwachseneMin = Convert.ToInt32(List_Kate_Min.Rows[a]["BELEGUNG_MIN"]);
                }
                //Erwachsene max
                for (int a = 0; a < List_Kate_Max.Rows.Count; a++)
                {
                    IBE_Temp.iAnzahlErwachseneMax = Convert.ToInt32(List_Kate_Max.Rows[a]["BELEGUNG_MAX"]);
                }
                //Max Kinder
                for (int a = 0; a < List_KategorieKinderMax.Rows.Count; a++)
                {
                    IBE_Temp.iAnzahlKinderZusaetzlichMax = Convert.ToInt32(List_KategorieKinderMax.Rows[a]["KINDER_MAX"]);
                }
                //Alter Kind
                for (int a = 0; a < List_KinderpreisstufeMax.Rows.Count; a++)
                {
                    // The child age limit comes from the hotel's child price tiers and ignores the
                    // category filter.
                    IBE_Temp.iMaxAlterKind = Convert.ToInt32(List_KinderpreisstufeMax.Rows[a]["KINDERPREISSTUFE_BIS"]);
                }

                #endregion

                #region Arr prüfen

                if (!string.IsNullOrWhiteSpace(sArrangementId))
                {
                    IBE_Temp.sArrangementId = sArrangementId;

                    // The returned IBE replaces IBE_Temp, so all later assignments go to that
                    // instance; its List_Arrangement decides whether the requested arrangement is
                    // kept.
                    IBE_Temp = ArrangementFunctions.Get_VerfuegbareArrangementListe(IBE_Temp, "", sArrangementId);

                    if (IBE_Temp.List_Arrangement != null)
                    {
                        if (IBE_Temp.List_Arrangement.Count > 0)
                        {
                            // Only the first list entry supplies the mapping. If the list is null
                            // or empty the arrangement id is cleared, which also skips the
                            // arrangement block below.
                            IBE_Temp.sArrangementMapping = IBE_Temp.List_Arrangement[0].sMapping;
                        }
                        else
                        {
                            IBE_Temp.sArrangementId = "";
                        }
                    }
                    else
                    {
                        IBE_Temp.sArrangementId = "";
                    }
                }
                #endregion

                #region Kinder

                //Kinder SB?
                if (List_KinderpreisstufenListe.Count > 0)
                {
                    IBE_Temp.bKindSB = true;
                }

                //InitArr
                if (!string.IsNullOrWhiteSpace(IBE_Temp.sArrangementId) && IBE_Temp.List_Arrangement != null)
                {
                    // Ids are compared as trimmed Guid strings, so sArrangementId must use
                    // Guid.ToString's default form: lower case with dashes.
                    IxneDex.BusinessLayer.IBE.V5.Arrangement Arr_Temp = IBE_Temp.List_Arrangement.FirstOrDefault(o => o.Id.ToString().Trim() == IBE_Temp.sArrangementId.Trim());
                    if (Arr_Temp != null)
                    {
                        IBE_Temp.iAnzahlNaechte = Arr_Temp.iAnzahlNaechte;

                        if (!string.IsNullOrWhiteSpace(sAnreise))
                        {
                            DateTime dateTime = Convert.ToDateTime(sAnreise);
                            // An arrival before the arrangement's own arrival date is moved
                            // forward to that date, and later dates are taken as given. This parse
                            // uses the current culture, unlike the de-DE parse in Gast.
                            if (dateTime.Date < Arr_Temp.DateTime_Anreise)
                            {
                                IBE_Temp.Anreise = Arr_Temp.DateTime_Anreise;
                            }
                            else
                            {
                                IBE_Temp.Anreise = Convert.ToDateTime(sAnreise);
                            }
                        }

                        if (!string.IsNullOrWhiteSpace(sAbreise))
                        {
                            // Departure is arrival plus the arrangement's nights, so an arrival on
                            // the 10th with 3 nights gives the 13th. sAbreise is only checked for
                            // being non-empty and is never parsed.
                            IBE_Temp.Abreise = IBE_Temp.Anreise.AddDays(Arr_Temp.iAnzahlNaechte);
                        }

                        // The arrangement's own min and max replace the category-based adult
                        // limits, and this min becomes the adult count of the default room entry
                        // added below.
                        IBE_Temp.iAnzahlErwachseneMin = Arr_Temp.iMin;
                        IBE_Temp.iAnzahlErwachseneMax = Arr_Temp.iMax;
                        IBE_Temp.DateTime_Kalender = IBE_Temp.Anreise;

                        if (Arr_Temp.bOhneKinder)
                        {
                            IBE_Temp.bKindSB = false;
                        }
                    }
                }

                #endregion

                //Anzahl Zimmer
                IBE_Temp.iAnzahlZimmerMax = Get_AnzahlZimmerMax(Allgemein_Temp.enumZimmer);

                IBE_Temp.sHotelname = Allgemein_Temp.sHotelname;
                IBE_Temp.sStrasse = Allgemein_Temp.sStrasse;
                IBE_Temp.sPlzOrt = Allgemein_Temp.sPlz + " " + Allgemein_Temp.sOrt;
                IBE_Temp.sTelefon = Allgemein_Temp.sTelefon;
                IBE_Temp.sEmail = Allgemein_Temp.sEmail1;
                IBE_Temp.sHomepage = Allgemein_Temp.sHomepage;
                IBE_Temp.enumHotelLand = Allgemein_Temp.enumLand;
                IBE_Temp.sDomain = Allgemein_Temp.sHomepage.Replace("https://", "").Replace("http://", "").Replace("www.", "");
                IBE_Temp.bArrSB = Allgemein_Temp.bArrangements;
                IBE_Temp.bStornoSB = Allgemein_Temp.bStornierung;
                IBE_Temp.sLinkAgb = Allgemein_Temp.sLinkAgb;
                IBE_Temp.sLinkBuchBed = Allgemein_Temp.sLinkBuchBed;
                IBE_Temp.sLinkDatenschutz = Allgemein_Temp.sLinkDatenschutz;
                IBE_Temp.sLinkInfoblatt = Allgemein_Temp.sLinkInfoblatt;
                IBE_Temp.sLinkStornoBed = Allgemein_Temp.sLinkStornobed;
                IBE_Temp.bKorrektur = false;
                // sUser must be set before Get_Tracking, which passes it to the license lookup.
                IBE_Temp.sUser = sUser;
                IBE_Temp.iAnzahlNaechte = 1;
                IBE_Temp.enumBestellerLand = Allgemein_Temp.enumLand;
                IBE_Temp.enumRechnungLand = Allgemein_Temp.enumLand;
                Get_Tracking(ref IBE_Temp);

                //Buch Code SB
                IBE_Temp.bBuchCodeSB = Check_BuchungscodeSichtbar(IBE_Temp.sHotelId);

                //Lizenz
                IBE_Temp.bLizenzGarantie = Functions.Check_Lizenz(IBE_Temp.sHotelId, "KREDITKARTEN");

                //Kinder
                IBE_Temp.bKindSB = false;

                // Together with iAnzahlNaechte = 1 above, these set a one-night default stay
                // starting on the date from Check_Vorausbuchungsfrist, and the calendar opens on
                // that date. They run after the arrangement block, so they take precedence over
                // any dates set there.
                IBE_Temp.DateTime_Kalender = dtLetzterBuchbarerTag;
                IBE_Temp.enumDesign = Allgemein_Temp.enumDesign;
                IBE_Temp.Abreise = dtLetzterBuchbarerTag.AddDays(1);
                IBE_Temp.Anreise = dtLetzterBuchbarerTag;
                IBE_Temp.sBuchungsCode = "";
                IBE_Temp.enumReihenfolgeBuchungsvorgang = Allgemein_Temp.enumReihenfolgeBuchungsvorgang;

                //Sonstiges
                IBE_Temp.sDesign = Allgemein_Temp.sDesignV5;

                IBE_Temp.bAngebotdetailsImmerAnzeigen = Allgemein_Temp.bAngebotdetailsImmerAnzeigen;
                IBE_Temp.bWetterAusblenden = Allgemein_Temp.bWetterAusblenden;
                IBE_Temp.bBezeichnungPersonen = Allgemein_Temp.bBezeichnungPersonen;

                IBE_Temp.enumWaehrung = Allgemein_Temp.enumWaehrung;

                IBE_Temp.sPreisInfo = Allgemein_Temp.sPreisInfoEnglisch;
                // Language codes starting with DE in any case, such as de-AT, get the German price
                // text; null or any other code keeps the English one.
                if (IBE_Temp.sSprache != null && IBE_Temp.sSprache.ToUpper().StartsWith("DE"))
                {
                    IBE_Temp.sPreisInfo = Allgemein_Temp.sPreisInfoDeutsch;
                }

                #region Währung
                // Currency values not listed fall back to the euro sign.
                switch (IBE_Temp.enumWaehrung)
                {
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Euro:
                        IBE_Temp.sWaehrungSymbol = "€";
                        break;

                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.Dollar:
                        IBE_Temp.sWaehrungSymbol = "$";
                        break;

                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.BritischePfund:
                        IBE_Temp.sWaehrungSymbol = "£";
                        break;
                    case BusinessLayer.Admin.Konfiguration.Allgemein.EnumWaehrung.SchweizerFranken:
                        IBE_Temp.sWaehrungSymbol = "CHF";
                        break;

                    default:
                        IBE_Temp.sWaehrungSymbol = "€";
                        break;
                }
                #endregion

                // bKindSB was set to false unconditionally above, so this line alone fixes its
                // final value: true exactly when the hotel has at least one child price tier.
                if (List_KinderpreisstufenListe.Count > 0)
                {
                    IBE_Temp.bKindSB = true;
                }

                #region BzListe vorbeleben

                // Seeds one active room entry numbered 0, with the minimum adult count, no
                // children and all ten child ages at 0.
                IBE_Temp.List_BuchbareZimmer.Add(new BuchbareZimmer { iAnzahlErwachsene = IBE_Temp.iAnzahlErwachseneMin, iAnzahlKinder = 0, iNrZi = 0, iAlterKind1 = 0, iAlterKind2 = 0, iAlterKind3 = 0, iAlterKind4 = 0, iAlterKind5 = 0, iAlterKind6 = 0, iAlterKind7 = 0, iAlterKind8 = 0, iAlterKind9 = 0, iAlterKind10 = 0, bAktiv = true });

                #endregion

                #region Kalender

                new DateTime(dtLetzterBuchbarerTag.Year, dtLetzterBuchbarerTag.Month, 1);

                dtLetzterBuchbarerTag = dtLetzterBuchbarerTag.AddYears(2);

                new DateTime(dtLetzterBuchbarerTag.Year, 12, 31);

                // Fills the calendar from now until 31 December two years ahead: called in year Y,
                // it runs to the end of Y+2.
                Functions.Get_AbsageKalenderV5(ref IBE_Temp, DateTime.Now, new DateTime(DateTime.Now.AddYears(2).Year, 12, 31), "");

                #endregion

                return IBE_Temp;
            }
            catch (Exception ex)
            {
                // Logs the hotel id, class name, method name, message and stack trace, then
                // rethrows with throw; so the caller gets the original exception and stack.
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// For each of the four tracking systems, copies its keys onto IBE_Temp only when a license
        /// record exists, the system's record exists and is active, and the matching license flag
        /// is set; otherwise those fields keep their earlier values. All five records are loaded
        /// first, so a failure in any lookup stops the whole method.
        /// </summary>
        void Get_Tracking(ref IBE IBE_Temp)
        {
            Functions Functions = new Functions();
            try
            {
                Admin.MasterLogin.LizenzFunctions LizenzFunctions = new Admin.MasterLogin.LizenzFunctions();
                EtrackerFunctions EtrackerFunctions = new EtrackerFunctions();
                FacebookFunctions FacebookFunctions = new FacebookFunctions();
                GoogleFunctions GoogleFunctions = new GoogleFunctions();
                TrivagoFunctions TrivagoFunctions = new TrivagoFunctions();

                BusinessLayer.Admin.MasterLogin.Lizenz Lizenz_Temp = LizenzFunctions.Get_Lizenz(IBE_Temp.sHotelId, IBE_Temp.sUser, false);
                BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Etracker Etracker_Temp = EtrackerFunctions.Get_Etracker(IBE_Temp.sHotelId);
                BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Facebook Facebook_Temp = FacebookFunctions.Get_Facebook(IBE_Temp.sHotelId);
                BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Google Google_Temp = GoogleFunctions.Get_Google(IBE_Temp.sHotelId);
                BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Portal.Trivago Trivago_Temp = TrivagoFunctions.Get_Trivago(IBE_Temp.sHotelId);

                if (Lizenz_Temp != null)
                {
                    if (Etracker_Temp != null && Etracker_Temp.bAktiv && Lizenz_Temp.bEtracker)
                    {
                        IBE_Temp.sEtrackerKey = Etracker_Temp.sSchluessel;
                    }

                    if (Facebook_Temp != null && Facebook_Temp.bAktiv && Lizenz_Temp.bFacebook)
                    {
                        IBE_Temp.sFacebookKey = Facebook_Temp.sPixel;
                    }

                    if (Google_Temp != null && Google_Temp.bAktiv && Lizenz_Temp.bGoogle)
                    {
                        IBE_Temp.sGoogleAnalytics = Google_Temp.sAnalytics;
                        IBE_Temp.sGoogleConversionTrackerId = Google_Temp.sConversionTrackerId;
                        IBE_Temp.sGoogleConversionTrackerLabel = Google_Temp.sConversionTrackerLabel;
                        IBE_Temp.sGoogleTagManager = Google_Temp.sTagManager;
                        IBE_Temp.sGoogleUniversalAnalytics = Google_Temp.sUniversalAnalytics;
                    }

                    if (Trivago_Temp != null && Trivago_Temp.bAktiv && Lizenz_Temp.bTrivago)
                    {
                        IBE_Temp.sMyhotelshopKey = Trivago_Temp.sPartnerId;
                        IBE_Temp.sMyhotelshopApiKey = Trivago_Temp.sApiKey;
                        IBE_Temp.sMyhotelshopUserId = Trivago_Temp.sUserId;
                    }
                }
            }
            catch (Exception ex)
            {
                Functions.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true when the hotel has any bonus entry or any company entry, and the result
        /// becomes bBuchCodeSB. Both lists are loaded before either is checked.
        /// </summary>
        bool Check_BuchungscodeSichtbar(string sHotelId)
        {
            try
            {
                Admin.Rabatte.BonusFunctions BonusFunctions = new Admin.Rabatte.BonusFunctions();
                Admin.Rabatte.FirmenFunctions FirmenFunctions = new Admin.Rabatte.FirmenFunctions();

                List<Admin.Rabatte.Bonus> List_BonusListe = BonusFunctions.Get_BonusListe(sHotelId);
                List<Admin.Rabatte.Firmen> List_FirmenListe = FirmenFunctions.Get_FirmenListe(sHotelId);

                if (List_BonusListe.Count > 0)
                {
                    return true;
                }
                else if (List_FirmenListe.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // Nothing is logged here; the exception goes straight to Get_QuickCheck, whose
                // catch logs it.
                throw;
            }
        }

        /// <summary>
        /// Anzahl Zimmer max
        /// </summary>
        /// <param name="enumZimmer_Temp"></param>
        /// <returns></returns>
        int Get_AnzahlZimmerMax(BusinessLayer.Admin.Konfiguration.Allgemein.EnumZimmer enumZimmer_Temp)
        {
            // Maps the configured room-count enum to 1 through 5; any other value gives 3, and so
            // does any exception.
            try
            {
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
                        return 3;
                }
            }
            catch
            {
                return 3;
            }
        }

    }
}
