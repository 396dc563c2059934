/*
 * Prepares an IBE booking object for a hotel's quick check form. Get_QuickCheck loads the hotel's
 * general configuration and child price levels, then copies contact data, links, design and price
 * note onto the object. It also derives the maximum adults and rooms and presets one bookable room
 * for two adults and one night, starting at the earliest bookable date. Get_Tracking copies
 * analytics and partner keys when both the provider record and the license allow it, and
 * Check_BuchungscodeSichtbar decides whether the booking code is shown. Finally
 * Get_AbsageKalenderV4 runs for the span from now to 31 December two years ahead, and any error is
 * logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme;
using IxneDex.BusinessLayer.Admin.Schnittstellen.WeitereSysteme.Portal;
using IxneDex.Database;

namespace IxneDex.BusinessLayer.IBE.V4
{
    public class QuickCheckFunctions
    {
        public QuickCheckFunctions()
        {
        }

        /// <summary>
        /// Fills and returns the same IBE instance it receives. sHotelId must already be set
        /// because every lookup is keyed by it, and sSprache, if set, picks the language of the
        /// price note.
        /// </summary>
        public IBE Get_QuickCheck(IBE IBE_Temp, string sUser)
        {
            Functions FU_Aufruf = new Functions();
            SqlFunctions SQL_Aufruf = new SqlFunctions();
            try
            {
                // Hotelkonfigurationsdaten holen
                AllgemeinFunctions AF_Aufruf = new AllgemeinFunctions();
                KinderpreisstufenFunctions KPSF_Aufruf = new KinderpreisstufenFunctions();
                Allgemein A_Temp = AF_Aufruf.Get_Allgemein(IBE_Temp.sHotelId);
                List<Kinderpreisstufen> L_KPS = KPSF_Aufruf.Get_Kinderpreisstufenliste(IBE_Temp.sHotelId);

                // The returned date is used twice: as the preset arrival of the default room and
                // as DateTime_Kalender.
                DateTime DateTime_Zw = FU_Aufruf.Check_Vorausbuchungsfrist(A_Temp, IBE_Temp.sHotelId);

                // Replaces any rooms the caller passed in, so on success the result holds exactly
                // the one default room added below.
                IBE_Temp.L_BZ = new List<BuchbareZimmer>();

                // maximal Anzahl Personen
                DataTable DT_Temp = SQL_Aufruf.Get_DataFromDatabase("select top 1 BELEGUNG_MAX from KATEGORIE where HOTEL_ID='" + FU_Aufruf.Check_Eingaben(IBE_Temp.sHotelId) + "' order by BELEGUNG_MAX desc");
                // The query returns at most one row, the highest BELEGUNG_MAX over the hotel's
                // categories, so the loop runs once or not at all. With no categories, iAnzErwMax
                // keeps whatever value it already had.
                for (int i = 0; i < DT_Temp.Rows.Count; i++)
                {
                    IBE_Temp.iAnzErwMax = Convert.ToInt32(DT_Temp.Rows[i]["BELEGUNG_MAX"]);
                }

                // maximal Anzahl Zimmer
                IBE_Temp.iAnzZiMax = Get_AnzahlZimmerMax(A_Temp.enumZimmer);

                IBE_Temp.sHotelname = A_Temp.sHotelname;
                IBE_Temp.sStrasse = A_Temp.sStrasse;
                IBE_Temp.sPlzOrt = A_Temp.sPlz + " " + A_Temp.sOrt;
                IBE_Temp.sTelefon = A_Temp.sTelefon;
                IBE_Temp.sEmail = A_Temp.sEmail1;
                IBE_Temp.sHomepage = A_Temp.sHomepage;
                IBE_Temp.enumHotelLand = A_Temp.enumLand;
                IBE_Temp.sDomain = A_Temp.sHomepage.Replace("https://", "").Replace("http://", "").Replace("www.", "");
                // Buchung ohne Arrangement
                IBE_Temp.bArrSB = A_Temp.bArrangements;
                // Stornierung möglich
                IBE_Temp.bStornoSB = A_Temp.bStornierung;
                // Link zur AGB Seite
                IBE_Temp.sLinkAgb = A_Temp.sLinkAgb;
                // Link zur Datenschutz Seite
                IBE_Temp.sLinkDatenschutz = A_Temp.sLinkDatenschutz;
                // Link zur Infoblatt Seite
                IBE_Temp.sLinkInfoblatt = A_Temp.sLinkInfoblatt;
                // Link zur Buchungsbedingungen Seite
                IBE_Temp.sLinkBuchBed = A_Temp.sLinkBuchBed;
                // Link zur Stornobedingungen Seite
                IBE_Temp.sLinkStornoBed = A_Temp.sLinkStornobed;
                IBE_Temp.bKorrektur = false;
                // sUser must be set before Get_Tracking runs, because the license lookup there
                // reads IBE_Temp.sUser.
                IBE_Temp.sUser = sUser;
                // One night matches the default room below, whose departure is one day after
                // arrival.
                IBE_Temp.iAnzNaechte = 1;

                // Vorbelegung des Landes
                IBE_Temp.enumReLand = Allgemein.EnumLand.Deutschland;

                // Tracking holen
                Get_Tracking(ref IBE_Temp);

                // Buchungscode sichtbar
                IBE_Temp.bBuchCodeSB = Check_BuchungscodeSichtbar(IBE_Temp.sHotelId);

                // Garantiepflicht: Lizenz Kreditkarten
                IBE_Temp.bLizenzGarantie = FU_Aufruf.Check_Lizenz(IBE_Temp.sHotelId, "KREDITKARTEN");

                // Cleared first and switched on further down only when the hotel has at least one
                // child price level.
                IBE_Temp.bKindSB = false;

                IBE_Temp.DateTime_Kalender = DateTime_Zw;

                // Design
                IBE_Temp.enumDesign = A_Temp.enumDesign;

                // Preisangaben
                IBE_Temp.sPreisInfo = A_Temp.sPreisInfoEnglisch;
                // The price note stays English unless the language code starts with DE in any
                // letter case; e.g. de-DE selects the German text, and a null language keeps
                // English.
                if (IBE_Temp.sSprache != null)
                {
                    if (IBE_Temp.sSprache.ToUpper().StartsWith("DE"))
                    {
                        IBE_Temp.sPreisInfo = A_Temp.sPreisInfoDeutsch;
                    }
                }

                if (L_KPS.Count > 0)
                {
                    IBE_Temp.bKindSB = true;
                }

                // Startdaten vorbelegen
                BuchbareZimmer BZ_Temp = new BuchbareZimmer();
                // Departure is arrival plus one day, both formatted as dd.MM.yyyy. AddDays rolls
                // over month and year ends, so the last day of a month yields the first of the
                // next.
                BZ_Temp.sAbreise = DateTime_Zw.AddDays(1).ToString("dd.MM.yyyy");
                BZ_Temp.sAnreise = DateTime_Zw.ToString("dd.MM.yyyy");
                // Defaults to two adults and no children, so all ten child age slots are zero.
                BZ_Temp.iAnzErwachsene = 2;
                BZ_Temp.iAnzKinder = 0;
                BZ_Temp.sBuCode = "";
                BZ_Temp.bAktiv = true;
                BZ_Temp.iNrZi = 0;
                BZ_Temp.iAltK1 = 0;
                BZ_Temp.iAltK2 = 0;
                BZ_Temp.iAltK3 = 0;
                BZ_Temp.iAltK4 = 0;
                BZ_Temp.iAltK5 = 0;
                BZ_Temp.iAltK6 = 0;
                BZ_Temp.iAltK7 = 0;
                BZ_Temp.iAltK8 = 0;
                BZ_Temp.iAltK9 = 0;
                BZ_Temp.iAltK10 = 0;

                IBE_Temp.L_BZ.Add(BZ_Temp);

                // Absagekalender generieren
                FU_Aufruf.Get_AbsageKalenderV4(ref IBE_Temp, DateTime.Now, new DateTime(DateTime.Now.AddYears(2).Year, 12, 31));

                return IBE_Temp;
            }
            catch (Exception EX_Fehler)
            {
                // Logs hotel id, class name, method name, message and stack trace, then rethrows
                // with a bare throw, so the caller still sees the original exception and stack.
                FU_Aufruf.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, EX_Fehler.Message, EX_Fehler.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Copies tracking keys onto the IBE object. A provider's keys are set only when the
        /// license exists, the provider record exists and is active, and the license flag for that
        /// provider is true; otherwise the fields keep their previous values. All five records are
        /// loaded before any check, so one failing lookup aborts the whole method.
        /// </summary>
        private void Get_Tracking(ref IBE IBE_Temp)
        {
            Functions FU_Aufruf = new Functions();
            try
            {
                LizenzFunctions LF_Aufruf = new LizenzFunctions();
                EtrackerFunctions ETF_Aufruf = new EtrackerFunctions();
                FacebookFunctions FBF_Aufruf = new FacebookFunctions();
                GoogleFunctions GF_Aufruf = new GoogleFunctions();
                TrivagoFunctions TF_Aufruf = new TrivagoFunctions();

                // Lizenz holen
                Lizenz LI_Temp = LF_Aufruf.Get_Lizenz(IBE_Temp.sHotelId, IBE_Temp.sUser, false);
                // Etracker holen
                Etracker ET_Temp = ETF_Aufruf.Get_Etracker(IBE_Temp.sHotelId);
                // Facebook holen
                Facebook FACE_Temp = FBF_Aufruf.Get_Facebook(IBE_Temp.sHotelId);
                // Google holen
                Google GO_Temp = GF_Aufruf.Get_Google(IBE_Temp.sHotelId);
                // Trivago holen
                Trivago TRI_Temp = TF_Aufruf.Get_Trivago(IBE_Temp.sHotelId);

                // Without a license record, no tracking key is copied at all.
                if (LI_Temp != null)
                {
                    // Etracker:
                    if (ET_Temp != null)
                    {
                        if (ET_Temp.bAktiv == true && LI_Temp.bEtracker == true)
                        {
                            IBE_Temp.sEtrackerKey = ET_Temp.sSchluessel;
                        }
                    }

                    //Facebook:
                    if (FACE_Temp != null)
                    {
                        if (FACE_Temp.bAktiv == true && LI_Temp.bFacebook == true)
                        {
                            IBE_Temp.sFacebookKey = FACE_Temp.sPixel;
                        }
                    }

                    //Google:
                    if (GO_Temp != null)
                    {
                        if (GO_Temp.bAktiv == true && LI_Temp.bGoogle == true)
                        {
                            IBE_Temp.sGoogleAnalytics = GO_Temp.sAnalytics;
                            IBE_Temp.sGoogleConversionTrackerId = GO_Temp.sConversionTrackerId;
                            IBE_Temp.sGoogleConversionTrackerLabel = GO_Temp.sConversionTrackerLabel;
                            IBE_Temp.sGoogleTagManager = GO_Temp.sTagManager;
                            IBE_Temp.sGoogleUniversalAnalytics = GO_Temp.sUniversalAnalytics;
                        }
                    }

                    // My-Hotelshops:
                    if (TRI_Temp != null)
                    {
                        // The Trivago record and the bTrivago license flag feed the sMyhotelshop
                        // fields.
                        if (TRI_Temp.bAktiv == true && LI_Temp.bTrivago == true)
                        {
                            IBE_Temp.sMyhotelshopKey = TRI_Temp.sPartnerId;
                            IBE_Temp.sMyhotelshopApiKey = TRI_Temp.sApiKey;
                            IBE_Temp.sMyhotelshopUserId = TRI_Temp.sUserId;
                        }
                    }
                }
            }
            catch (Exception EX_Fehler)
            {
                FU_Aufruf.Write_ProtokollFehler(IBE_Temp.sHotelId, "IxneDex.BusinessLayer/IBE", GetType().ToString(), MethodBase.GetCurrentMethod().Name, EX_Fehler.Message, EX_Fehler.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Returns true when the hotel has at least one bonus or at least one company entry, and
        /// false when both lists are empty. Both lists are fetched before either is tested.
        /// </summary>
        private bool Check_BuchungscodeSichtbar(string sHotelId)
        {
            try
            {
                BonusFunctions BF_Aufruf = new BonusFunctions();
                FirmenFunctions FF_Aufruf = new FirmenFunctions();

                List<Bonus> L_B = BF_Aufruf.Get_BonusListe(sHotelId);
                List<Firmen> L_F = FF_Aufruf.Get_FirmenListe(sHotelId);

                if (L_B.Count > 0)
                {
                    return true;
                }

                if (L_F.Count > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps the configured room limit to a count from 1 to 5. Any other enum value, and any
        /// exception, falls back to 3.
        /// </summary>
        private int Get_AnzahlZimmerMax(Allgemein.EnumZimmer enumZimmer_Temp)
        {
            try
            {
                switch (enumZimmer_Temp)
                {
                    case Allgemein.EnumZimmer.eins:
                        return 1;
                    case Allgemein.EnumZimmer.zwei:
                        return 2;
                    case Allgemein.EnumZimmer.drei:
                        return 3;
                    case Allgemein.EnumZimmer.vier:
                        return 4;
                    case Allgemein.EnumZimmer.fuenf:
                        return 5;
                    default:
                        return 3;
                }
            }
            catch (Exception)
            {
                return 3;
            }
        }
    }
}
