/*
 * Reads one stored booking back out of the database and shapes it for display to a guest or sales
 * agent, in two forms. Get_BuchungV5 first fills a V5 IBE object from the hotel's general
 * configuration, licence and interface settings. It then walks the reservation rows returned by
 * ReservierungenFunctions.Get_ReservierungZahlung and turns each row into a bookable room holding
 * one room type, one rate arrangement and one rate. Get_ReservierungAltV4 runs a filtered SELECT
 * on the RESERVIERUNG table and copies row columns into a V4 Reservierung. The V5 method logs
 * errors and returns whatever it has built so far, while the V4 method logs, sends an error e-mail
 * and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using IxneDex.Database;

using System.Xml.Serialization;

using IxneDex.BusinessLayer.Admin.MasterLogin;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using IxneDex.BusinessLayer.Admin.Verwaltung;
using IxneDex.BusinessLayer.IBE.V4;
namespace IxneDex.BusinessLayer
{
    public partial class Functions
    {

        /// <summary>
        /// Liefert eine Reservierung V5 (Auszug aus der Datenbank) zur Anzeige für den Gast bzw. für den Verkaufsagenten.
        /// </summary>
        /// <param name="sReservierungsnummer">Reservierungsnummer</param>
        /// <param name="sHotelId">Hotel ID</param>
        /// <param name="sSprache">Sprachkürzel (deu,eng,esp)</param>
        /// <returns>Eine Reservierung V5 (Auszug aus der Datenbank)</returns>
        public IxneDex.BusinessLayer.IBE.V5.IBE Get_BuchungV5(string sReservierungsnummer,string sHotelId,string sSprache)
        {
            // The result object is created before the try block so the catch handler can still
            // read sHotelId for logging. It also means the method always returns an object, which
            // may be only partly filled if an exception stopped it midway.
            IxneDex.BusinessLayer.IBE.V5.IBE oIBE = new IxneDex.BusinessLayer.IBE.V5.IBE();
            oIBE.sHotelId = sHotelId;
            oIBE.sUser = sHotelId;
            oIBE.sSprache = sSprache;
            
            try
            {
            // These helper objects for configuration, V5 home logic, reservations and child price
            // tiers are created fresh on each call and used only inside this method.
            IxneDex.BusinessLayer.Admin.Konfiguration.AllgemeinFunctions oAllgFunc = new Admin.Konfiguration.AllgemeinFunctions();
            IxneDex.BusinessLayer.IBE.V5.HomeFunctions oHomeFunc = new IxneDex.BusinessLayer.IBE.V5.HomeFunctions();
            IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungenFunctions oResFunc = new ReservierungenFunctions();
            IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungListe oL_R = new IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungListe();

            IxneDex.BusinessLayer.Admin.Konfiguration.KinderpreisstufenFunctions oKinderpreisstufenFunc = new Admin.Konfiguration.KinderpreisstufenFunctions();

            // The hotel id is set on the list object before the lookup, which also receives the
            // reservation number. The object the lookup returns replaces oL_R, and its L_R list is
            // what the room loop below reads.
            oL_R.sHotelId = sHotelId;

            oL_R = oResFunc.Get_ReservierungZahlung(oL_R, sReservierungsnummer);


            // Allgemein holds the hotel's general settings. Nearly every assignment below copies
            // one of its fields onto oIBE, so it must be loaded before those lines.
            Allgemein oAllg = oAllgFunc.Get_Allgemein(oIBE.sHotelId);
            System.Collections.Generic.List<Kinderpreisstufen> oL_Kinderpreisstufen = oKinderpreisstufenFunc.Get_Kinderpreisstufenliste(oIBE.sHotelId);
            Admin.MasterLogin.Lizenz oMasterlogin = Get_AktiveSchnittstellen(oIBE.sHotelId);
            // The calendar end derived from the advance-booking window is stored later on
            // oIBE.DateTime_Kalender.
            DateTime oKalenderEnde = Check_Vorausbuchungsfrist(oAllg, oIBE.sHotelId);
           
            // The step counter is fixed at 4 for a loaded booking.
            oIBE.iSchritt = 4;
            oIBE.iAnzahlZimmerMax = oHomeFunc.Get_AnzahlZimmerMax(oAllg.enumZimmer);
            oIBE.sHotelname = oAllg.sHotelname;
            oIBE.sStrasse = oAllg.sStrasse;
            oIBE.sPlzOrt = oAllg.sPlz + " " + oAllg.sOrt;
            oIBE.sTelefon = oAllg.sTelefon;
            oIBE.sEmail = oAllg.sEmail1;
            oIBE.sHomepage = oAllg.sHomepage;
            oIBE.sHotelname = oAllg.sHotelname;
            oIBE.enumHotelLand = oAllg.enumLand;
            oIBE.sDomain = oAllg.sHomepage.Replace("https://", "").Replace("http://", "").Replace("www.", "");
            oIBE.bArrSB = oAllg.bArrangements;
            oIBE.bStornoSB = oAllg.bStornierung;
            oIBE.sLinkAgb = oAllg.sLinkAgb;
            oIBE.sLinkBuchBed = oAllg.sLinkBuchBed;
            oIBE.sLinkDatenschutz = oAllg.sLinkDatenschutz;
            oIBE.sLinkInfoblatt = oAllg.sLinkInfoblatt;
            oIBE.sLinkStornoBed = oAllg.sLinkStornobed;
            oIBE.bKorrektur = false;
            oIBE.sUser = oIBE.sHotelId;
            // The night count is fixed at 1 here and is not computed from Anreise and Abreise,
            // which are copied per row inside the loop.
            oIBE.iAnzahlNaechte = 1;
            // The orderer's country defaults to the hotel's country, and the first sorted
            // reservation row replaces it in the i == 0 block below.
            oIBE.enumBestellerLand = oAllg.enumLand;


            // Get_Tracking receives oIBE by reference, so it can fill tracking fields on this same
            // object.
            oHomeFunc.Get_Tracking(ref oIBE);
            oIBE.bBuchCodeSB = oHomeFunc.Check_BuchungscodeSichtbar(oIBE.sHotelId);
            // The guarantee licence flag is the result of the licence check for "KREDITKARTEN".
            oIBE.bLizenzGarantie = Check_Lizenz(oIBE.sHotelId, "KREDITKARTEN");
            // Child selection starts hidden. It is switched on just before the room loop only if
            // the hotel's child price tier list has at least one entry.
            oIBE.bKindSB = false;
            oIBE.DateTime_Kalender = oKalenderEnde;

            oIBE.enumDesign = oAllg.enumDesign;
            oIBE.enumWaehrung = oAllg.enumWaehrung;
            oIBE.enumKomplett = oAllg.enumKomplettauslastung;
            oIBE.enumFristNGarBuchung = oAllg.enumFristNGarantBuchung;
            oIBE.enumBuchungsart = oAllg.enumBuchungsart;
            oIBE.enumGarantie = oAllg.enumGarantie;
            oIBE.enumAnzArt = oAllg.enumAnzahlungArt;
            oIBE.enumZimmerMeldung = oAllg.enumZimmerMeldung;
            oIBE.enumSprache = oAllg.enumSprache;
            oIBE.dAnzahlung = oAllg.dAnzahlungHoehe;
            oIBE.bNewsSB = oAllg.bNewsletter;
            // Each address field has a PF, SB and Index value, all copied unchanged from the
            // configuration. The same pattern repeats for the orderer fields, the Gast fields and
            // the Rechnung fields.
            oIBE.bAnredePF = oAllg.bAnredePF;
            oIBE.bAnredeSB = oAllg.bAnredeSB;
            oIBE.iAnredeIndex = oAllg.iAnredeIndex;
            oIBE.bEmailPF = oAllg.bEmailPF;
            oIBE.bEmailSB = oAllg.bEmailSB;
            oIBE.iEmailIndex = oAllg.iEmailIndex;
            oIBE.bFaxPF = oAllg.bFaxPF;
            oIBE.bFaxSB = oAllg.bFaxSB;
            oIBE.iFaxIndex = oAllg.iFaxIndex;
            oIBE.bFirmaPF = oAllg.bFirmaPF;
            oIBE.bFirmaSB = oAllg.bFirmaSB;
            oIBE.iFirmaIndex = oAllg.iFirmaIndex;
            oIBE.bNachnamePF = oAllg.bNachnamePF;
            oIBE.bNachnameSB = oAllg.bNachnameSB;
            oIBE.iNachnameIndex = oAllg.iNachnameIndex;
            oIBE.bOrtPF = oAllg.bOrtPF;
            oIBE.bOrtSB = oAllg.bOrtSB;
            oIBE.iOrtIndex = oAllg.iOrtIndex;
            oIBE.bPlzPF = oAllg.bPlzPF;
            oIBE.bPlzSB = oAllg.bPlzSB;
            oIBE.iPlzIndex = oAllg.iPlzIndex;
            oIBE.bStrassePF = oAllg.bStrassePF;
            oIBE.bStrasseSB = oAllg.bStrasseSB;
            oIBE.iStrasseIndex = oAllg.iStrasseIndex;
            oIBE.bLandSB = oAllg.bLandSB;
            oIBE.bLandPF = oAllg.bLandPF;
            oIBE.iLandIndex = oAllg.iLandIndex;
            oIBE.bTelefonPF = oAllg.bTelefonPF;
            oIBE.bTelefonSB = oAllg.bTelefonSB;
            oIBE.iTelefonIndex = oAllg.iTelefonIndex;
            oIBE.bTitelPF = oAllg.bTitelPF;
            oIBE.bTitelSB = oAllg.bTitelSB;
            oIBE.iTitelIndex = oAllg.iTitelIndex;
            oIBE.bVornamePF = oAllg.bVornamePF;
            oIBE.bVornameSB = oAllg.bVornameSB;
            oIBE.iVornameIndex = oAllg.iVornameIndex;
            // Gast
            oIBE.bGastAnredePF = oAllg.bGastAnredePF;
            oIBE.bGastAnredeSB = oAllg.bGastAnredeSB;
            oIBE.iGastAnredeIndex = oAllg.iGastAnredeIndex;
            oIBE.bGastVornamePF = oAllg.bGastVornamePF;
            oIBE.bGastVornameSB = oAllg.bGastVornameSB;
            oIBE.iGastVornameIndex = oAllg.iGastVornameIndex;
            oIBE.bGastNachnamePF = oAllg.bGastNachnamePF;
            oIBE.bGastNachnameSB = oAllg.bGastNachnameSB;
            oIBE.iGastNachnameIndex = oAllg.iGastNachnameIndex;
            oIBE.bGastEmailPF = oAllg.bGastEmailPF;
            oIBE.bGastEmailSB = oAllg.bGastEmailSB;
            oIBE.iGastEmailIndex = oAllg.iGastEmailIndex;
            oIBE.bGastGeburtsdatumPF = oAllg.bGastGeburtsdatumPF;
            oIBE.bGastGeburtsdatumSB = oAllg.bGastGeburtsdatumSB;
            oIBE.iGastGeburtsdatumIndex = oAllg.iGastGeburtsdatumIndex;
            // Each accepted card brand is a separate flag copied from the configuration.
            oIBE.bKK_AmericanExpress = oAllg.bKK_AmericanExpress;
            oIBE.bKK_Bancontact = oAllg.bKK_Bancontact;
            oIBE.bKK_DinersClub = oAllg.bKK_DinersClub;
            oIBE.bKK_Discover = oAllg.bKK_Discover;
            oIBE.bKK_Jcb = oAllg.bKK_Jcb;
            oIBE.bKK_Maestro = oAllg.bKK_Maestro;
            oIBE.bKK_Mastercard = oAllg.bKK_Mastercard;
            oIBE.bKK_UnionPay = oAllg.bKK_UnionPay;
            oIBE.bKK_Visa = oAllg.bKK_Visa;
            oIBE.bNurAnfrage = oAllg.bNurAnfragen;
            //Voucher
            oIBE.bVoucher = oMasterlogin.bVoucher;

            //Rechnungsadresse
            oIBE.bRechnungAnredePF = oAllg.bRechnungAnredePF;
            oIBE.bRechnungAnredeSB = oAllg.bRechnungAnredeSB;
            oIBE.iRechnungAnredeIndex = oAllg.iRechnungAnredeIndex;
            oIBE.bRechnungFirmaPF = oAllg.bRechnungFirmaPF;
            oIBE.bRechnungFirmaSB = oAllg.bRechnungFirmaSB;
            oIBE.iRechnungFirmaIndex = oAllg.iRechnungFirmaIndex;
            oIBE.bRechnungNachnamePF = oAllg.bRechnungNachnamePF;
            oIBE.bRechnungNachnameSB = oAllg.bRechnungNachnameSB;
            oIBE.iRechnungNachnameIndex = oAllg.iRechnungNachnameIndex;
            oIBE.bRechnungOrtPF = oAllg.bRechnungOrtPF;
            oIBE.bRechnungOrtSB = oAllg.bRechnungOrtSB;
            oIBE.iRechnungOrtIndex = oAllg.iRechnungOrtIndex;
            oIBE.bRechnungLandPF = oAllg.bRechnungLandPF;
            oIBE.bRechnungLandSB = oAllg.bRechnungLandSB;
            oIBE.iRechnungLandIndex = oAllg.iRechnungLandIndex;
            oIBE.bRechnungPlzPF = oAllg.bRechnungPlzPF;
            oIBE.bRechnungPlzSB = oAllg.bRechnungPlzSB;
            oIBE.iRechnungPlzIndex = oAllg.iRechnungPlzIndex;
            oIBE.bRechnungStrassePF = oAllg.bRechnungStrassePF;
            oIBE.bRechnungStrasseSB = oAllg.bRechnungStrasseSB;
            oIBE.iRechnungStrasseIndex = oAllg.iRechnungStrasseIndex;
            oIBE.bRechnungVornamePF = oAllg.bRechnungVornamePF;
            oIBE.bRechnungVornameSB = oAllg.bRechnungVornameSB;
            oIBE.iRechnungVornameIndex = oAllg.iRechnungVornameIndex;
            // The billing country starts as the hotel's country and is replaced by the first row's
            // enumRe2Land in the i == 0 block.
            oIBE.enumRechnungLand = oAllg.enumLand;
            oIBE.enumReihenfolgeBuchungsvorgang = oAllg.enumReihenfolgeBuchungsvorgang;
            oIBE.sDesign = oAllg.sDesignV5;
            oIBE.bAngebotdetailsImmerAnzeigen = oAllg.bAngebotdetailsImmerAnzeigen;
            oIBE.bWetterAusblenden = oAllg.bWetterAusblenden;
            oIBE.bBezeichnungPersonen = oAllg.bBezeichnungPersonen;

            // Maps the configured currency to a display symbol. Euro, and any value not listed
            // here, yields "€".
            switch (oIBE.enumWaehrung)
            {
                case Allgemein.EnumWaehrung.Euro:
                    oIBE.sWaehrungSymbol = "€";
                    break;
                case Allgemein.EnumWaehrung.Dollar:
                    oIBE.sWaehrungSymbol = "$";
                    break;
                case Allgemein.EnumWaehrung.BritischePfund:
                    oIBE.sWaehrungSymbol = "£";
                    break;
                case Allgemein.EnumWaehrung.SchweizerFranken:
                    oIBE.sWaehrungSymbol = "CHF";
                    break;
                default:
                    oIBE.sWaehrungSymbol = "€";
                    break;
            }

            //Siteminder Schnittstelle
            if (Check_Schnittstelle(oIBE.sHotelId, "SITEMINDER", "", false))
            {
                // When the SITEMINDER interface check succeeds, the SB and PF flags for first and
                // last name are forced to true for both guest and orderer. This overrides the
                // values just copied from the configuration, so the block must stay after those
                // assignments.
                oIBE.bGastVornameSB = true;
                oIBE.bGastVornamePF = true;
                oIBE.bGastNachnameSB = true;
                oIBE.bGastNachnamePF = true;

                oIBE.bVornameSB = true;
                oIBE.bVornamePF = true;
                oIBE.bNachnameSB = true;
                oIBE.bNachnamePF = true;

            }
            //Absage
            oIBE.bAbsage = false;
            // Together with bAbsage just above, these cancellation and correction flags are always
            // false on return; bKorrektur is cleared a second time here.
            oIBE.bAbsageZimmer = false;
            oIBE.bAbsageLinkDatum = false;
            oIBE.bKorrektur = false;

            //Adyen Schnittstellen Daten auslesen

            if(oMasterlogin != null && !oIBE.bNurAnfrage)
            {
                // Adyen settings are read only when a licence object exists, the hotel is not in
                // request-only mode and the licence enables Adyen. Otherwise bAdyenAktiv and
                // bZahlungPflicht keep their defaults.
                if (oMasterlogin.bAdyen)
                {
                    DataTable oAdyenSchnittstelle = Get_DatenAusDatenbank(oIBE.sHotelId, "SCHNITTSTELLE_ADYEN", "");

                    if (oAdyenSchnittstelle != null)
                    {
                        // Only the first row of the Adyen interface table is used.
                        // Check_NullValues supplies each value for "BOOL", which is turned into
                        // text and parsed back by Convert.ToBoolean; that call accepts "True" and
                        // "False" in any casing.
                        if (oAdyenSchnittstelle.Rows.Count > 0)
                        {
                            oIBE.bAdyenAktiv = Convert.ToBoolean(Check_NullValues(oAdyenSchnittstelle.Rows[0]["AKTIV"], "BOOL").ToString());
                            oIBE.bZahlungPflicht = Convert.ToBoolean(Check_NullValues(oAdyenSchnittstelle.Rows[0]["ZAHLUNG_PFLICHT"], "BOOL").ToString());

                        }
                    }
                }
            }
           

            // Kinderpreisstufen Informationen auslesen
            if(oL_Kinderpreisstufen.Count > 0) { oIBE.bKindSB = true; }

        // When no reservation rows come back, List_BuchbareZimmer is not assigned here and all
        // booking-specific fields keep their defaults.
        if (oL_R.L_R != null)
        {
            oIBE.List_BuchbareZimmer = new System.Collections.Generic.List<IBE.V5.BuchbareZimmer>();
            // Rows are sorted by reservation suffix, so rooms appear in suffix order and index 0
            // is the lowest suffix. That first row supplies the orderer and billing data at the
            // end of the first iteration.
            oL_R.L_R = oL_R.L_R.OrderBy(o => o.iResZusatz).ToList();
            for (int i = 0; i < oL_R.L_R.Count; i++)
            {
                // Je Zimmer in den Reservierungen werden die zugehörigen Informationen hinzugefügt
                IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer oBuchbares = new IxneDex.BusinessLayer.IBE.V5.BuchbareZimmer();
                // Each reservation row becomes one bookable room containing exactly one Zimmer,
                // one RatenArrangement and one Raten. Their lists are created empty and are linked
                // together only at the end of the iteration.
                IxneDex.BusinessLayer.IBE.V5.Zimmer oZimmer = new IxneDex.BusinessLayer.IBE.V5.Zimmer();
                IxneDex.BusinessLayer.IBE.V5.RatenArrangement oRatenArrangements = new IxneDex.BusinessLayer.IBE.V5.RatenArrangement();
                IxneDex.BusinessLayer.IBE.V5.Raten oRaten = new IxneDex.BusinessLayer.IBE.V5.Raten();


                oBuchbares.List_Zimmer = new System.Collections.Generic.List<IxneDex.BusinessLayer.IBE.V5.Zimmer>();
                oZimmer.List_RatenArrangement = new System.Collections.Generic.List<IxneDex.BusinessLayer.IBE.V5.RatenArrangement>();
                oRatenArrangements.List_Raten = new System.Collections.Generic.List<IxneDex.BusinessLayer.IBE.V5.Raten>();

                // Informationen für BuchbareZimmer
                oIBE.bBezahlt = oL_R.L_R[i].bBezahlt;
                // These top-level oIBE fields are overwritten on every iteration. After the loop
                // they therefore hold the values of the last row, which is the one with the
                // highest suffix.
                oIBE.Anreise = oL_R.L_R[i].Anreise;
                oIBE.Abreise = oL_R.L_R[i].Abreise;
                // Kreditkarteninformationen
                oIBE.sBuchungsCode = oL_R.L_R[i].sBuchungscode;
                // The total adds nights, extras and board; for example, 200 + 30 + 40 gives 270.
                // The same sum is stored on the room as oBuchbares.dGesamtpreis.
                oIBE.dGesamtpreis = oL_R.L_R[i].dPreisNaechte + oL_R.L_R[i].dPreisExtra + oL_R.L_R[i].dPreisVerpf;
                oIBE.sKKBetrag = oL_R.L_R[i].sKKBetrag;
                oIBE.sKKInhaber = oL_R.L_R[i].sKKInhaber;
                oIBE.sKKTyp = oL_R.L_R[i].sKKTyp;
                oIBE.sKKWaehrung = oL_R.L_R[i].sKKWaehrung;
                // The card expiry is formatted as a two-digit month followed by a four-digit year,
                // six characters with no separator.
                oIBE.sKKGueltigBis = oL_R.L_R[i].KKGueltigBis.ToString("MMyyyy");
                oIBE.dGutscheinBetrag = oL_R.L_R[i].dGutscheinBetrag;
                oIBE.sGutscheinNr = oL_R.L_R[i].sGutscheinNummer;
                // Informationen für Zimmer
                oBuchbares.sSonderwuensche = oL_R.L_R[i].sSonderwuensche;
                // Number and code get the suffix appended after a hyphen; for example, number
                // "4711" with suffix 2 gives "4711-2". oIBE.sReservierungsNr, set in the i == 0
                // block, keeps the bare number.
                oBuchbares.sReservierungsNr = oL_R.L_R[i].sResNr + "-" + oL_R.L_R[i].iResZusatz.ToString();
                oBuchbares.sReservierungsCode = oL_R.L_R[i].sResCode + "-" + oL_R.L_R[i].iResZusatz.ToString();
                oBuchbares.iAnzahlErwachsene = oL_R.L_R[i].iAnzErw;
                oBuchbares.iAnzahlKinder = oL_R.L_R[i].iAnzKind;
                // All ten child-age slots are copied one to one, whatever the value of iAnzKind.
                oBuchbares.iAlterKind1 = oL_R.L_R[i].iAltK1;
                oBuchbares.iAlterKind2 = oL_R.L_R[i].iAltK2;
                oBuchbares.iAlterKind3 = oL_R.L_R[i].iAltK3;
                oBuchbares.iAlterKind4 = oL_R.L_R[i].iAltK4;
                oBuchbares.iAlterKind5 = oL_R.L_R[i].iAltK5;
                oBuchbares.iAlterKind6 = oL_R.L_R[i].iAltK6;
                oBuchbares.iAlterKind7 = oL_R.L_R[i].iAltK7;
                oBuchbares.iAlterKind8 = oL_R.L_R[i].iAltK8;
                oBuchbares.iAlterKind9 = oL_R.L_R[i].iAltK9;
                oBuchbares.iAlterKind10 = oL_R.L_R[i].iAltK10;
                oBuchbares.dGesamtpreis = oL_R.L_R[i].dPreisNaechte + oL_R.L_R[i].dPreisExtra + oL_R.L_R[i].dPreisVerpf;
                oBuchbares.bAktiv = true;

                // Informationen für Zimmer
                oBuchbares.sKKBetrag = oL_R.L_R[i].sKKBetragZimmer;
                // Informationen für Zimmerart
                oZimmer.sArrangementBezeichnung = oL_R.L_R[i].sABez;
                oZimmer.sArrangementBeschreibung = oL_R.L_R[i].sABes;
                oZimmer.sArrangementMapping = oL_R.L_R[i].sAMap;
                oZimmer.sBeschreibung = oL_R.L_R[i].sKBes;
                oZimmer.sBezeichnung = oL_R.L_R[i].sKBez;
                oZimmer.sMapping = oL_R.L_R[i].sKMap;
                oZimmer.Id = oL_R.L_R[i].KId;
                // Total occupancy is adults plus children; for example, 2 adults and 1 child give
                // 3.
                oZimmer.iBelegungGesamt = oL_R.L_R[i].iAnzErw + oL_R.L_R[i].iAnzKind;
                oZimmer.iBelegungErwachsene = oL_R.L_R[i].iAnzErw;
                oZimmer.iBelegungKinder = oL_R.L_R[i].iAnzKind;
                oZimmer.bAktiv = true;

                // Informationen für Rate / Arrangement
                oRatenArrangements.ArrangementId = oL_R.L_R[i].AId;
                oRatenArrangements.VerpflegungId = oL_R.L_R[i].VId;
                oRatenArrangements.sVerpflegung = oL_R.L_R[i].sVBez;
                oRatenArrangements.bAktiv = true;

                // The arrangement's label reuses the arrangement name sABez, which is also set on
                // the room as sArrangementBezeichnung.
                oRatenArrangements.sBezeichnung = oL_R.L_R[i].sABez;
                // Informationen für Rate
                oRaten.sVorauszahlung = oL_R.L_R[i].sVorauszahlung;
                oRaten.sBuchungsgarantie = oL_R.L_R[i].sBuchungsgarantie;
                oRaten.sStornofrist = oL_R.L_R[i].sStornofrist;
                // The rate total leaves extras out. With nights 200, extras 30 and board 40 it is
                // 240, while the room and top-level totals are 270.
                oRaten.dGesamtpreis = oL_R.L_R[i].dPreisNaechte + oL_R.L_R[i].dPreisVerpf;
                oRaten.dPreisanteilVerpflegung = oL_R.L_R[i].dPreisVerpf;
                oRaten.enumAngebotArt = oL_R.L_R[i].enumAngebotArt;
                oRaten.bGarantie = oL_R.L_R[i].bGarantie;
                oRaten.enumGarantie = oL_R.L_R[i].enumGarantie;
                oRaten.bStornoVersAnz = true; // Siehe Variablenbeschreibung
                oRaten.Stornofrist = oL_R.L_R[i].Stornofrist;
                oRaten.sRabatt = oL_R.L_R[i].sRabatt;

                oRaten.dAnzahlung = oL_R.L_R[i].dAnzahlung;
                oRaten.sBezeichnung = oL_R.L_R[i].sRate;
                oRaten.bAktiv = true;

                // The rate description reuses the arrangement description sABes, the same text set
                // on the room.
                oRaten.sBeschreibung = oL_R.L_R[i].sABes;
                // Informationen für Preis
                if (oL_R.L_R[i].L_P != null)
                {
                    // Daily prices are sorted by date, and then each entry's Datum and dPreis are
                    // copied into a new Preis as Datum and dPreisNormal. Other Preis fields stay
                    // at their defaults, and when L_P is null, List_Preise is not assigned.
                    oRaten.List_Preise = new System.Collections.Generic.List<IxneDex.BusinessLayer.IBE.V5.Preis>();
                    oL_R.L_R[i].L_P = oL_R.L_R[i].L_P.OrderBy(o => o.Datum).ToList();
                    for (int i1 = 0; i1 < oL_R.L_R[i].L_P.Count; i1++)
                    {
                        IxneDex.BusinessLayer.IBE.V5.Preis oPreis = new IxneDex.BusinessLayer.IBE.V5.Preis();
                        oPreis.Datum = oL_R.L_R[i].L_P[i1].Datum;
                        oPreis.dPreisNormal = oL_R.L_R[i].L_P[i1].dPreis;
                        oRaten.List_Preise.Add(oPreis);
                    }

                }
                // Informationen für Verpflegung

                if (oL_R.L_R[i].VId !=  Guid.Empty)
                {
                    // Board is added only when the row has a non-empty board id, and then as a
                    // single-entry list. Rows with Guid.Empty leave List_Verpflegungen unassigned.
                    oBuchbares.List_Verpflegungen = new System.Collections.Generic.List<IxneDex.BusinessLayer.IBE.V5.Verpflegung>();
                    IxneDex.BusinessLayer.IBE.V5.Verpflegung oVerpflegung = new IxneDex.BusinessLayer.IBE.V5.Verpflegung();
                    oVerpflegung.bAktiv = true;
                    oVerpflegung.sBezeichnung = oL_R.L_R[i].sVBez;
                    oVerpflegung.dPreis = oL_R.L_R[i].dPreisVerpf;
                    oVerpflegung.bBuchungPflicht = oL_R.L_R[i].bVerpfBuchPflicht;
                    oVerpflegung.Id = oL_R.L_R[i].VId;
                    oVerpflegung.sMapping = oL_R.L_R[i].sVMap;
                    oVerpflegung.enumZuschlagTyp = oL_R.L_R[i].enumZuschlagTyp;
                    oBuchbares.List_Verpflegungen.Add(oVerpflegung);
                }

                // Informationen für Extraleistung
                if (oL_R.L_R[i].L_E != null && oL_R.L_R[i].L_E.Count > 0)
                {
                    // The extras list is created only when at least one extra exists, so an empty
                    // source list leaves List_Extraleistungen unassigned. The guest list below is
                    // created even when its source is empty.
                    oBuchbares.List_Extraleistungen = new System.Collections.Generic.List<IxneDex.BusinessLayer.IBE.V5.Extraleistung>();
                    for (int i1 = 0; i1 < oL_R.L_R[i].L_E.Count; i1++)
                    {
                        IxneDex.BusinessLayer.IBE.V5.Extraleistung oExtraleistung = new IxneDex.BusinessLayer.IBE.V5.Extraleistung();
                        oExtraleistung.sBezeichnung = oL_R.L_R[i].L_E[i1].sBez;
                        oExtraleistung.iMenge = oL_R.L_R[i].L_E[i1].iAnzahl;
                        oExtraleistung.dPreis = oL_R.L_R[i].L_E[i1].dPreis;
                        oExtraleistung.enumPreisgestaltung = oL_R.L_R[i].L_E[i1].enumPreisArt;
                        oExtraleistung.Id = oL_R.L_R[i].L_E[i1].EId;
                        oExtraleistung.iMengeMax = oL_R.L_R[i].L_E[i1].iMengeMax;
                        oExtraleistung.sBeschreibung = oL_R.L_R[i].L_E[i1].sBes;
                        oExtraleistung.sMapping = oL_R.L_R[i].L_E[i1].sMap;
                        oBuchbares.List_Extraleistungen.Add(oExtraleistung);
                    }
                }
                // Informationen für Gast
                if (oL_R.L_R[i].L_G != null)
                {
                    // The guest list is created whenever L_G is non-null, so an empty source
                    // yields an empty list.
                    oBuchbares.List_Gaeste = new System.Collections.Generic.List<IxneDex.BusinessLayer.IBE.V5.Gast>();
                    for (int i1 = 0; i1 < oL_R.L_R[i].L_G.Count; i1++)
                    {
                        IxneDex.BusinessLayer.IBE.V5.Gast oGast = new IxneDex.BusinessLayer.IBE.V5.Gast();
                        oGast.enumAnrede = oL_R.L_R[i].L_G[i1].enumAnrede;
                        oGast.sVorname = oL_R.L_R[i].L_G[i1].sVorname;
                        oGast.sNachname = oL_R.L_R[i].L_G[i1].sNachname;
                        oGast.sGeburtsdatum = oL_R.L_R[i].L_G[i1].sGeburtstag;
                        oGast.sEmail = oL_R.L_R[i].L_G[i1].sEmail;
                        oGast.iNummer = oL_R.L_R[i].L_G[i1].iNummer;
                        // Wenn kein Geburtstag angegeben wurde, wird ein Konstante geschrieben, die diesen Fatc abfängt sonst werden falsche Daten angezeigt
                        if (!string.IsNullOrWhiteSpace(oGast.sGeburtsdatum)) // Wurde etwas angegeben?
                        {
                            // Each non-blank birthday is parsed here, twice. Text that
                            // Convert.ToDateTime cannot parse throws FormatException, which ends
                            // the loop through the catch block below and returns the partly built
                            // oIBE.
                            if(Convert.ToDateTime(oGast.sGeburtsdatum) == DateTime.MinValue || Convert.ToDateTime(oGast.sGeburtsdatum) == new DateTime(1900,1,1))
                            {
                                oGast.sGeburtsdatum = "";
                            }
                        }

                            oBuchbares.List_Gaeste.Add(oGast);
                    }
                }

                // Alle Informationen in die einzelnen Ebenen hinzufügen
                oRatenArrangements.List_Raten.Add(oRaten);
                // With the rate already added to its arrangement, these lines link the arrangement
                // into the room type, the room type into the bookable room and the bookable room
                // into oIBE. The result is one List_BuchbareZimmer entry per reservation row.
                oZimmer.List_RatenArrangement.Add(oRatenArrangements);
                oBuchbares.List_Zimmer.Add(oZimmer);
                oIBE.List_BuchbareZimmer.Add(oBuchbares);


                //Informationen für IBE
                if (i == 0)
                {
                    // Infomationen für Besteller
                    oIBE.enumBestellerAnrede = oL_R.L_R[i].enumRechnungAnrede;
                    // Orderer address, billing address, card token and newsletter choice are taken
                    // only from the first sorted row, so values in later rows are ignored for
                    // these fields.
                    oIBE.sBestellerVorname = oL_R.L_R[i].sReVorname;
                    oIBE.sBestellerNachname = oL_R.L_R[i].sReNachname;
                    oIBE.sBestellerStrasse = oL_R.L_R[i].sReStrasse;
                    oIBE.sBestellerPlz = oL_R.L_R[i].sRePlz;
                    oIBE.sBestellerOrt = oL_R.L_R[i].sReOrt;
                    oIBE.enumBestellerLand = oL_R.L_R[i].enumReLand;
                    oIBE.sBestellerEmail = oL_R.L_R[i].sReEmail;
                    oIBE.sBestellerFirma = oL_R.L_R[i].sReFirma;
                    oIBE.sBestellerTitel = oL_R.L_R[i].sReTitel;
                    oIBE.sBestellerTelefon = oL_R.L_R[i].sReTelefon;
                    oIBE.sBestellerFax = oL_R.L_R[i].sReFax;
                    oIBE.sTokenKK = oL_R.L_R[i].sTokenKK;
                    oIBE.bNews = oL_R.L_R[i].bNewsletter;
                    //Informationen allgemein
                    oIBE.sReservierungsNr = oL_R.L_R[i].sResNr;
                    // Rechnungsinformationen
                    oIBE.sRechnungFirma = oL_R.L_R[i].sRe2Firma;
                    oIBE.sRechnungNachname = oL_R.L_R[i].sRe2Nachname;
                    oIBE.sRechnungOrt = oL_R.L_R[i].sRe2Ort;
                    oIBE.enumRechnungLand = oL_R.L_R[i].enumRe2Land;
                    oIBE.sRechnungPlz = oL_R.L_R[i].sRe2Plz;
                    oIBE.sRechnungStrasse = oL_R.L_R[i].sRe2Strasse;
                    oIBE.sRechnungVorname = oL_R.L_R[i].sRe2Vorname;
                    oIBE.enumRechnungAnrede = oL_R.L_R[i].enumRechnung2Anrede;
                    // Zahlungsinformationen
                    oIBE.bBezahlt = oL_R.L_R[i].bBezahlt;
                    // bBezahlt, sKKBetrag and sKKTyp are also assigned at the top of every
                    // iteration. When there is more than one row, later rows overwrite what is set
                    // here.
                    oIBE.sKKBetrag = oL_R.L_R[i].sKKBetrag;
                    oIBE.sKKTyp = oL_R.L_R[i].sKKTyp;
                }
                   
            }
        }
        }
        catch (Exception ex)
        {
            // The error is logged with hotel id, layer name, class and method, and then swallowed.
            // The caller gets no exception and can only tell a failed load by inspecting the
            // returned fields.
            Write_ProtokollFehler(oIBE.sHotelId, "IxneDex.BusinessLayer/IBE", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
        }
            // This is returned both on success and after a logged exception.
            return oIBE;
        }

        /// <summary>
        /// Liefert eine Reservierung der alten Datenbank (Auszug aus der Datenbank) zur Anzeige für den Gast bzw. für den Verkaufsagenten.
        /// </summary>
        /// <param name="sReservierungsnummer">Reservierungsnummer</param>
        /// <param name="sHotelId">Hotel ID</param>
        /// <param name="sReservierungId">Reservierung ID</param>
        /// <param name="sReservierungszusatz">Reservierungszusatz</param>
        /// <param name="bVormerkungZahlung">Vormerkung Zahlung</param>
        /// <returns>Eine Reservierung der alten Datenbank (Auszug aus der Datenbank) zur Anzeige für den Gast bzw. für den Verkaufsagenten</returns>
        public IxneDex.BusinessLayer.IBE.V4.Reservierung Get_ReservierungAltV4(string sReservierungsnummer,string sHotelId = "",string sReservierungId = "", string sReservierungszusatz = "", bool bVormerkungZahlung = false)
        {
            
            // The SQL helper is created outside the try block, and its query runs inside it.
            SqlFunctions oSQL = new SqlFunctions();

            try
            {
                // Starts from a default Reservierung, which is returned unchanged when the query
                // finds no rows.
                IxneDex.BusinessLayer.IBE.V4.Reservierung oRes = new IxneDex.BusinessLayer.IBE.V4.Reservierung();
                #region Reservierung
                // Selects rows that are neither processed nor cancelled, whose VORMERKUNG_ZAHLUNG
                // matches the flag, and whose own or foreign-system reservation number equals the
                // checked input. The booleans are written as their .NET text, "False" or "True",
                // so the columns are compared against that text.
                string sSQLSelect = "select * from RESERVIERUNG where BEARBEITET='" + false.ToString() + "' and VORMERKUNG_ZAHLUNG='" + bVormerkungZahlung.ToString() + "' and STORNIERT='" + false.ToString() + "' and (RESERVIERUNGSNUMMER='" + Check_Eingaben(sReservierungsnummer, true, -1) + "' or FREMDSYSTEM_RESERVIERUNG_NUMMER='" + Check_Eingaben(sReservierungsnummer, true, -1) + "')";

                // Each optional filter is appended only when its argument is not blank. Single
                // quotes in the value are doubled, the standard way to write a quote inside an SQL
                // string literal. With the default arguments, none of these three filters is
                // added.
                if (!string.IsNullOrWhiteSpace(sReservierungId)) { sSQLSelect = sSQLSelect + " and FREMDSYSTEM_RESERVIERUNG_ID='" + sReservierungId.Replace("'", "''") + "'"; }
                if (!string.IsNullOrWhiteSpace(sHotelId)) {sSQLSelect = sSQLSelect + " and HOTEL_ID='" + sHotelId.Replace("'", "''") + "'"; }
                if (!string.IsNullOrWhiteSpace(sReservierungszusatz)) {sSQLSelect = sSQLSelect + " and RESERVIERUNGSZUSATZ='" + sReservierungszusatz.Replace("'", "''") + "'"; }

                DataTable dt = oSQL.Get_DataFromDatabase(sSQLSelect);

                // Every row overwrites the same oRes, so when several rows match, the result holds
                // the values of the last row in the order the database returned them.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Check_NullValues is given a type name for each column, and its result is
                    // cast or converted to the field's type.
                    oRes.Id = (Guid)Check_NullValues(dt.Rows[i]["ID"], "GUID");
                    oRes.AId = (Guid)Check_NullValues(dt.Rows[i]["ARRANGEMENT_ID"], "GUID");
                    oRes.KId = (Guid)Check_NullValues(dt.Rows[i]["KATEGORIE_ID"], "GUID");
                    oRes.sHotelId = Check_NullValues(dt.Rows[i]["HOTEL_ID"], "STRING").ToString();
                    oRes.sResNr = Check_NullValues(dt.Rows[i]["RESERVIERUNGSNUMMER"], "STRING").ToString();
                    oRes.sResCode = Check_NullValues(dt.Rows[i]["RESERVIERUNGSCODE"], "STRING").ToString();
                    oRes.Anreise = Convert.ToDateTime(Check_NullValues(dt.Rows[i]["ANREISE"], "DATETIME"));
                    oRes.Abreise = Convert.ToDateTime(Check_NullValues(dt.Rows[i]["ABREISE"], "DATETIME"));
                    oRes.Buchungsdatum = Convert.ToDateTime(Check_NullValues(dt.Rows[i]["BUCHUNGSDATUM"], "DATETIME"));
                    oRes.dPreisUebernachtung = Convert.ToDouble(Check_NullValues(dt.Rows[i]["GESAMTPREIS_UEBERNACHTUNG"], "DOUBLE"));
                    oRes.dPreisVerpflegung = Convert.ToDouble(Check_NullValues(dt.Rows[i]["GESAMTPREIS_VERPFLEGUNG"], "DOUBLE"));
                    oRes.dPreisExtraleistung = Convert.ToDouble(Check_NullValues(dt.Rows[i]["GESAMTPREIS_EXTRALEISTUNG"], "DOUBLE"));
                    // The category label is looked up with the sHotelId argument passed twice, not
                    // with the row's HOTEL_ID. An empty sHotelId argument therefore reaches that
                    // lookup as empty.
                    oRes.sKBez = Get_BezeichnungKategorieZumAnzeigen(oRes.KId, sHotelId, sHotelId);
                    oRes.sReAnrede = Check_NullValues(dt.Rows[i]["RECHNUNG_ANREDE"], "STRING").ToString();
                    oRes.sReVorname = Check_NullValues(dt.Rows[i]["RECHNUNG_VORNAME"], "STRING").ToString();
                    oRes.sReNachname = Check_NullValues(dt.Rows[i]["RECHNUNG_NACHNAME"], "STRING").ToString();
                    oRes.sReEmail = Check_NullValues(dt.Rows[i]["RECHNUNG_EMAIL"], "STRING").ToString();
                    oRes.sReFax = Check_NullValues(dt.Rows[i]["RECHNUNG_FAX"], "STRING").ToString();
                    oRes.sReFirma = Check_NullValues(dt.Rows[i]["RECHNUNG_FIRMA"], "STRING").ToString();
                    oRes.sReOrt = Check_NullValues(dt.Rows[i]["RECHNUNG_ORT"], "STRING").ToString();
                    // The stored integer is cast directly to EnumLand; C# accepts any integer in
                    // such a cast, even one with no named member.
                    oRes.enumReLand = (Admin.Konfiguration.Allgemein.EnumLand)Check_NullValues(dt.Rows[i]["RECHNUNG_LAND"], "INT");
                    oRes.sRePlz = Check_NullValues(dt.Rows[i]["RECHNUNG_PLZ"], "STRING").ToString();
                    oRes.sReStrasse = Check_NullValues(dt.Rows[i]["RECHNUNG_STRASSE"], "STRING").ToString();
                    oRes.sReTelefon = Check_NullValues(dt.Rows[i]["RECHNUNG_TELEFON"], "STRING").ToString();
                    oRes.sReTitel = Check_NullValues(dt.Rows[i]["RECHNUNG_TITEL"], "STRING").ToString();
                }
                #endregion
                // Only the fields copied above are set; all other members keep their defaults.
                return oRes;

            }
            catch (Exception ex)
            {
                // Unlike Get_BuchungV5, this method logs, sends an error e-mail and then rethrows
                // with throw;, which keeps the original stack trace. Callers must handle the
                // exception.
                Write_ProtokollFehler(sHotelId, "IxneDex.BusinessLayer", this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                Write_EmailFehler(sHotelId, this.GetType().ToString(), System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message, ex.StackTrace);
                throw;
            }
        }

    }
}
