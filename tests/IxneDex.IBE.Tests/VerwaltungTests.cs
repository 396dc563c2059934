/*
 * Changes the hotel's settings through the admin function classes and checks the result where the
 * guest sees it: in the offer, or in the saved booking. Get_Angebot builds the offer for two
 * adults directly through BuchbareZimmerFunctions and returns the first unit's rooms. Im_Angebot
 * only asks whether the Doppelzimmer is among them. The booking tests go through
 * BuchungTests.Buchen and read the saved rows with Abfrage and Zeilen, which both bind their
 * parameters through Befehl. Nothing set here is deleted afterwards, so each test keeps to its own
 * nights.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using IxneDex.BusinessLayer.IBE.V5;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;
    using Home = IxneDex.BusinessLayer.Admin.Home.Home;
    using HomeFunctions = IxneDex.BusinessLayer.Admin.Home.HomeFunctions;
    using Preislisten = IxneDex.BusinessLayer.Admin.Arrangements.Preislisten;
    using ReservierungListe = IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungListe;
    using ReservierungenFunctions = IxneDex.BusinessLayer.Admin.Verwaltung.ReservierungenFunctions;
    using Statistik = IxneDex.BusinessLayer.Admin.Verwaltung.Statistik;
    using StatistikFunctions = IxneDex.BusinessLayer.Admin.Verwaltung.StatistikFunctions;

    /// <summary>
    /// The hotel's administration (001 Admin) as the admin site calls it, seen where the guest sees
    /// it: in the booking engine's offer and booking. Every stay date and every rule set here lies
    /// between DateTime.Today+120 and +179, each test on its own nights.
    /// </summary>
    [Collection("IBE")]
    public class VerwaltungTests
    {
        /// <summary>
        /// The shared collection fixture, used for the HomeService routes and to create
        /// BuchungTests.
        /// </summary>
        private readonly IbeFixture f;
        /// <summary>
        /// Passed as the user to every admin Get and Update call in this class.
        /// </summary>
        private const string sUser = "VerwaltungTests";

        /// <summary>
        /// Runs before each test, because xUnit builds a new instance per test method.
        /// </summary>
        public VerwaltungTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public async Task Buchung_MitExtraleistungenGeschenkUndWunsch()
        {
            // the demo hotel's extras, gifts and wishes in the Extraleistung step; the guest takes
            // one of each extra, a gift and a wish (ZusatzleistungListe.ChangeMenge, ToggleGeschenk, ToggleWunsch)
            double dExtraleistungen = 0;
            // Books two nights from day 120. The lambda receives the unit, makes the guest's
            // choices on it, and stores the extras' total in dExtraleistungen for the checks after
            // the booking.
            IBE IBE_Temp = await new BuchungTests(f).Buchen(DateTime.Today.AddDays(120), 2, null, Einheit =>
            {
                // Names are compared in list order, so the extras' order in the offer is checked
                // too.
                Assert.Equal(new[] { "Wellness-Eintritt", "Parkplatz" }, Einheit.List_Extraleistungen.Select(o => o.sBezeichnung));
                Assert.Equal(new[] { "Flasche Sekt", "Pralinen" }, Einheit.List_Geschenke.Select(o => o.sBezeichnung));
                Assert.Equal(new[] { "Ruhiges Zimmer", "Späte Anreise" }, Einheit.List_Wuensche.Select(o => o.sBezeichnung));
                // 15 per person for two adults, 8 per room and night for two nights
                Assert.Equal(new[] { 30.0, 16.0 }, Einheit.List_Extraleistungen.Select(o => o.dPreis));
                // A quantity of 1 for each extra; each dPreis is already the line total for that
                // one (30 and 16).
                foreach (Extraleistung Extraleistung_Temp in Einheit.List_Extraleistungen)
                {
                    Extraleistung_Temp.iMenge = 1;
                }
                // 30 + 16 = 46, later compared with the stored GESAMTPREIS_EXTRALEISTUNG.
                dExtraleistungen = Einheit.List_Extraleistungen.Sum(o => o.dPreis);
                // A gift counts as chosen through both its bAktiv flag and the unit's GeschenkId.
                // Index 1 is Pralinen.
                Einheit.List_Geschenke[1].bAktiv = true;
                Einheit.GeschenkId = Einheit.List_Geschenke[1].Id;
                // The wish is chosen the same way. Index 0 is Ruhiges Zimmer.
                Einheit.List_Wuensche[0].bAktiv = true;
                Einheit.WunschId = Einheit.List_Wuensche[0].Id;
            });
            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));

            // the saved booking holds the extras with their prices, the gift, the wish and the extras' total
            using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
            {
                // Looks up the row's ID by reservation number. Because Befehl binds a Guid as @ID,
                // the queries that follow go by that ID.
                Guid ReservierungId = (Guid)Abfrage(sqlConnection, "select ID from RESERVIERUNG where HOTEL_ID = @HOTEL_ID and RESERVIERUNGSNUMMER = @NR", IBE_Temp.sReservierungsNr);
                Assert.Equal(dExtraleistungen, Convert.ToDouble(Abfrage(sqlConnection, "select GESAMTPREIS_EXTRALEISTUNG from RESERVIERUNG where ID = @ID", ReservierungId)));
                // Zeilen renders each row as name, count and price, ordered by SORTIERUNG.
                // Decimals are printed as doubles, so 30.00 becomes "30".
                Assert.Equal(new[] { "Wellness-Eintritt 1 30", "Parkplatz 1 16" }, Zeilen(sqlConnection,
                    "select BEZEICHNUNG_DEUTSCH, RESERVIERUNG_EXTRALEISTUNG.ANZAHL, RESERVIERUNG_EXTRALEISTUNG.PREIS from RESERVIERUNG_EXTRALEISTUNG join EXTRALEISTUNG on EXTRALEISTUNG.ID = EXTRALEISTUNG_ID where RESERVIERUNG_ID = @ID order by SORTIERUNG", ReservierungId));
                // Exactly the chosen gift and wish are stored under their German names;
                // ExecuteScalar returns the first row's value.
                Assert.Equal("Pralinen", Abfrage(sqlConnection, "select BEZEICHNUNG_DEUTSCH from RESERVIERUNG_GESCHENK join GESCHENK on GESCHENK.ID = GESCHENK_ID where RESERVIERUNG_ID = @ID", ReservierungId));
                Assert.Equal("Ruhiges Zimmer", Abfrage(sqlConnection, "select BEZEICHNUNG_DEUTSCH from RESERVIERUNG_WUNSCH join WUNSCH on WUNSCH.ID = WUNSCH_ID where RESERVIERUNG_ID = @ID", ReservierungId));
            }
        }

        [Fact]
        public async Task Buchung_InReservierungslisteStatistikUndStartseite_StornierungGezaehlt()
        {
            // Snapshots are taken before the booking, and only the differences are compared, so
            // bookings counted earlier do not matter.
            Statistik Statistik_Vorher = Get_Statistik();
            Home Home_Vorher = new HomeFunctions().Get_Home(IbeFixture.sHotelId);

            // a booking and its confirmation, which counts it
            IBE IBE_Temp = await new BuchungTests(f).Buchen(DateTime.Today.AddDays(124), 3);
            Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));
            await f.HomeService.Send_Bestaetigung(IBE_Temp, IbeFixture.sHotelId);
            // The price of the nights as Buchen returned it; both the list and the statistics are
            // compared against it.
            double dPreis = IBE_Temp.dGesamtpreis;

            // the reservations list finds it by the guest's name
            ReservierungListe ReservierungListe_Temp = new ReservierungenFunctions().Get_Reservierungliste(new ReservierungListe { sHotelId = IbeFixture.sHotelId, sNachname = "Musterm" });
            IxneDex.BusinessLayer.Admin.Verwaltung.Reservierung Reservierung_Liste = ReservierungListe_Temp.L_R.Single(o => o.sResNr == IBE_Temp.sReservierungsNr);
            // Compared as one tuple: first name, last name, arrival day 124, departure day 127
            // (three nights) and the nights' price.
            Assert.Equal(("Max", "Mustermann", DateTime.Today.AddDays(124), DateTime.Today.AddDays(127), dPreis), (Reservierung_Liste.sReVorname, Reservierung_Liste.sReNachname, Reservierung_Liste.Anreise.Date, Reservierung_Liste.Abreise.Date, Reservierung_Liste.dPreisNaechte));

            // the statistics of this month and the dashboard count it
            Statistik Statistik_Nachher = Get_Statistik();
            // One booking, three nights and one more in total, relative to the snapshot.
            Assert.Equal((Statistik_Vorher.dAnzBuch + 1, Statistik_Vorher.dNaechteBuch + 3, Statistik_Vorher.dAnzGes + 1), (Statistik_Nachher.dAnzBuch, Statistik_Nachher.dNaechteBuch, Statistik_Nachher.dAnzGes));
            // Revenue grows by the booking's price, compared to two decimals.
            Assert.Equal(Statistik_Vorher.dUmsBuch + dPreis, Statistik_Nachher.dUmsBuch, 2);
            Home Home_Nachher = new HomeFunctions().Get_Home(IbeFixture.sHotelId);
            // The dashboard counts the same booking, its nights and one more booking in its own
            // total.
            Assert.Equal((Home_Vorher.dAnzahl + 1, Home_Vorher.dNaechte + 3, Home_Vorher.dAnzahlIxneDex + 1), (Home_Nachher.dAnzahl, Home_Nachher.dNaechte, Home_Nachher.dAnzahlIxneDex));
            Assert.Equal(Home_Vorher.dUmsatz + dPreis, Home_Nachher.dUmsatz, 2);

            // the guest cancels it in the booking engine: counted as a cancellation, no longer as a booking
            Reservierung Reservierung_Temp = (await f.HomeService.Get_Reservierung(new Stornierung { sHotelId = IbeFixture.sHotelId, sResNr = IBE_Temp.sReservierungsNr, sResCode = IBE_Temp.sReservierungsCode })).Value;
            Assert.True((await f.HomeService.Delete_Reservierung(Reservierung_Temp)).Value);
            Statistik Statistik_Storno = Get_Statistik();
            // After the cancellation there is one more cancellation with three nights, while the
            // booking count and the total are back at the snapshot.
            Assert.Equal((Statistik_Vorher.dAnzStorno + 1, Statistik_Vorher.dNaechteStorno + 3, Statistik_Vorher.dAnzBuch, Statistik_Vorher.dAnzGes), (Statistik_Storno.dAnzStorno, Statistik_Storno.dNaechteStorno, Statistik_Storno.dAnzBuch, Statistik_Storno.dAnzGes));
            Home Home_Storno = new HomeFunctions().Get_Home(IbeFixture.sHotelId);
            // The dashboard's counts drop back; its nights and revenue are not checked after the
            // cancellation.
            Assert.Equal((Home_Vorher.dAnzahl, Home_Vorher.dAnzahlIxneDex), (Home_Storno.dAnzahl, Home_Storno.dAnzahlIxneDex));
            // The reservation is still listed, now flagged bStorno.
            Assert.True(new ReservierungenFunctions().Get_Reservierungliste(new ReservierungListe { sHotelId = IbeFixture.sHotelId, sNachname = "Mustermann" }).L_R.Single(o => o.sResNr == IBE_Temp.sReservierungsNr).bStorno);
        }

        [Fact]
        public void Preise_ArrangementUndNurArrangements_ErreichenDasAngebot()
        {
            // Day 130 with two nights, the first of them given a new day price.
            DateTime Anreise = DateTime.Today.AddDays(130);

            // a day price of the Doppelzimmer Classic for two adults, changed in the month's price list
            IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions PreiseFunctions_Temp = new IxneDex.BusinessLayer.Admin.Preise.PreiseFunctions();
            // The list for the arrival's year and month. Only the Doppelzimmer's two-adult row on
            // the arrival day is changed.
            IxneDex.BusinessLayer.Admin.Preise.Preisliste Preisliste_Temp = PreiseFunctions_Temp.Get_Preiseliste(IbeFixture.sHotelId, sUser, Anreise.Year, Anreise.Month);
            List<IxneDex.BusinessLayer.Admin.Preise.PreisDatum> List_Preise = Preisliste_Temp.L_P.Single(o => o.KId == IbeFixture.DoppelzimmerId).L_P.Single(o => o.iAnz == 2).L_PD;
            // Dates are matched with ==, so the list's dates must have no time part, like Anreise.
            List_Preise.Single(o => o.Datum == Anreise).dPreis = 111.5;
            Assert.True(PreiseFunctions_Temp.Update_Preise(Preisliste_Temp, IbeFixture.sHotelId, sUser));
            // The second night's price is read back unchanged, to form the expected two-night
            // total.
            double dPreisZweiteNacht = PreiseFunctions_Temp.Get_Preiseliste(IbeFixture.sHotelId, sUser, Anreise.AddDays(1).Year).L_P.Single(o => o.KId == IbeFixture.DoppelzimmerId).L_P.Single(o => o.iAnz == 2).L_PD.Single(o => o.Datum == Anreise.AddDays(1)).dPreis;

            // a new arrangement of two nights, valid on these two nights, and its price for two adults
            IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten Arrangement_Temp = new IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDaten
            {
                sHotelId = IbeFixture.sHotelId, bAktiv = true, sBezDe = "Frühlingstage", sBesDe = "Zwei Nächte im Frühling.", iSortierung = 2,
                iMin = 1, iStd = 2, iMax = 3, iAnzNaechte = 2, bAnMo = true, bAnDi = true, bAnMi = true, bAnDo = true, bAnFr = true, bAnSa = true, bAnSo = true,
                L_Z = Naechte(Anreise, 2).GroupBy(o => o.Year).Select(o => new IxneDex.BusinessLayer.Zulassen { iJahr = o.Key, L_A = o.Select(p => new IxneDex.BusinessLayer.Aktiv { Datum = p, bAktiv = true }).ToList() }).ToList()
            };
            // In the object above, L_Z gets one entry per calendar year of the two nights, with
            // both nights active. From here on Arrangement_Temp.Id is used to find the new
            // arrangement.
            Assert.True(new IxneDex.BusinessLayer.Admin.Arrangements.ArrangementDatenFunctions().Insert_Arrangement(Arrangement_Temp, sUser));
            IxneDex.BusinessLayer.Admin.Arrangements.ArrangementPreiseFunctions ArrangementPreiseFunctions_Temp = new IxneDex.BusinessLayer.Admin.Arrangements.ArrangementPreiseFunctions();
            // The arrangement's price list for the arrival's month; Single below requires exactly
            // one arrangement entry in it.
            Preislisten Preislisten_Temp = ArrangementPreiseFunctions_Temp.Get_Preisliste(IbeFixture.sHotelId, sUser, Arrangement_Temp.Id, Anreise.Year, Anreise.Month);
            // 345 on the arrival day for two adults in the Doppelzimmer; the offer's total for the
            // arrangement is expected to be exactly 345.
            Preislisten_Temp.L_P[0].L_PA.Single().L_K.Single(o => o.KId == IbeFixture.DoppelzimmerId).L_P.Single(o => o.iAnz == 2).L_PD.Single(o => o.Datum == Anreise).dPreis = 345;
            Assert.True(ArrangementPreiseFunctions_Temp.Update_Preise(Preislisten_Temp, IbeFixture.sHotelId, sUser));

            // the offer: the overnight stay at the new day price, the new arrangement at its price
            Zimmer Doppelzimmer = Get_Angebot(Anreise, 2).Single(o => o.Id == IbeFixture.DoppelzimmerId);
            // The overnight rate's dPreisAb is 111.5 plus the unchanged second night, compared to
            // two decimals.
            Assert.Equal(111.5 + dPreisZweiteNacht, Doppelzimmer.List_RatenArrangement.Single(o => o.ArrangementId == Guid.Empty && o.VerpflegungId == Guid.Empty).dPreisAb, 2);
            // The new arrangement must appear exactly once, with its name and 345.
            Assert.Equal(("Frühlingstage", 345.0), Doppelzimmer.List_RatenArrangement.Where(o => o.ArrangementId == Arrangement_Temp.Id).Select(o => (o.sBezeichnung, o.List_Raten[0].dGesamtpreis)).Single());

            // only arrangements on these nights: no day price is offered, the arrangements are
            IxneDex.BusinessLayer.Admin.Arrangements.ArrangementZulassenFunctions ArrangementZulassenFunctions_Temp = new IxneDex.BusinessLayer.Admin.Arrangements.ArrangementZulassenFunctions();
            // Loads the calendar of nights on which only arrangements are offered.
            IxneDex.BusinessLayer.Admin.Arrangements.ArrangementZulassenListe Zulassen_Temp = ArrangementZulassenFunctions_Temp.Get_ArrangementZulassenListe(IbeFixture.sHotelId, sUser);
            // Sets the flag to true on both nights of this stay.
            foreach (IxneDex.BusinessLayer.Aktiv Aktiv_Temp in Zulassen_Temp.L_Z.SelectMany(o => o.L_A).Where(o => Naechte(Anreise, 2).Contains(o.Datum)))
            {
                Aktiv_Temp.bAktiv = true;
            }
            // Once this is saved, the overnight rate must vanish from the offer for these nights.
            ArrangementZulassenFunctions_Temp.Update_ArrangementZulassen(Zulassen_Temp, IbeFixture.sHotelId, sUser);
            Doppelzimmer = Get_Angebot(Anreise, 2).Single(o => o.Id == IbeFixture.DoppelzimmerId);
            // Both sides are sorted, so order does not matter. Only the two arrangements remain;
            // the overnight rate's Guid.Empty must be gone.
            Assert.Equal(new[] { IbeFixture.ArrangementId, Arrangement_Temp.Id }.OrderBy(o => o), Doppelzimmer.List_RatenArrangement.Select(o => o.ArrangementId).OrderBy(o => o));
        }

        [Fact]
        public void Verfuegbarkeiten_UndAusfuellhilfe_ErreichenDasAngebot()
        {
            // Day 140, used for the first two-night stay; the fill helper below covers days 141
            // and 142.
            DateTime Anreise = DateTime.Today.AddDays(140);
            IxneDex.BusinessLayer.Admin.Verfuegbarkeiten.VerfuegbarkeitenFunctions VerfuegbarkeitenFunctions_Temp = new IxneDex.BusinessLayer.Admin.Verfuegbarkeiten.VerfuegbarkeitenFunctions();

            // no Doppelzimmer Classic left on the first night: the category drops out of the offer
            IxneDex.BusinessLayer.Admin.Verfuegbarkeiten.Verfuegbarkeitenliste Liste_Temp = VerfuegbarkeitenFunctions_Temp.Get_Verfuegbarkeitenliste(IbeFixture.sHotelId, sUser, Anreise.Year);
            // Zero on the first night alone is enough to take the category out of a stay that
            // includes that night.
            Liste_Temp.L_V.Single(o => o.KId == IbeFixture.DoppelzimmerId).L_V.Single(o => o.Datum == Anreise).iAnz = 0;
            Assert.True(VerfuegbarkeitenFunctions_Temp.Update_Verfuegbarkeiten(Liste_Temp, IbeFixture.sHotelId, sUser));
            List<Guid> List_Kategorien = Get_Angebot(Anreise, 2).Select(o => o.Id).ToList();
            Assert.DoesNotContain(IbeFixture.DoppelzimmerId, List_Kategorien);
            // The Junior Suite is still offered, so the change reached only one category.
            Assert.Contains(IbeFixture.JuniorSuiteId, List_Kategorien);

            // the fill helper: one Doppelzimmer Classic on every day of the next two nights
            Liste_Temp = VerfuegbarkeitenFunctions_Temp.Get_Verfuegbarkeitenliste(IbeFixture.sHotelId, sUser, Anreise.AddDays(1).Year);
            Liste_Temp.Ausfuellhilfe_Von = Anreise.AddDays(1);
            Liste_Temp.Ausfuellhilfe_Bis = Anreise.AddDays(2);
            Liste_Temp.L_V.Single(o => o.KId == IbeFixture.DoppelzimmerId).sAnz = "1";
            Assert.True(VerfuegbarkeitenFunctions_Temp.Update_VerfuegbarkeitenAusfuellhilfe(Liste_Temp, IbeFixture.sHotelId, sUser));
            // A stay from day 141 for two nights covers exactly the two filled days.
            List<Zimmer> List_Zimmer = Get_Angebot(Anreise.AddDays(1), 2);
            // The offer shows the one room set by the fill helper as the Doppelzimmer's
            // availability.
            Assert.Equal(1, List_Zimmer.Single(o => o.Id == IbeFixture.DoppelzimmerId).iVerfuegbarkeit);
            Assert.Equal(2, List_Zimmer.Single(o => o.Id == IbeFixture.JuniorSuiteId).iVerfuegbarkeit);
        }

        [Fact]
        public void Verfuegbarkeiten_AusfuellhilfeUeberNeujahr_SchreibtDasZweiteJahr()
        {
            // the fill helper from 31 December to 1 January (+300 days on), one Junior Suite: 1 January lands in its own year's row
            int iJahr = DateTime.Today.AddDays(300).Year;
            // The list is loaded for the year of Today+300, while the Bis day lies in the
            // following year.
            IxneDex.BusinessLayer.Admin.Verfuegbarkeiten.VerfuegbarkeitenFunctions VerfuegbarkeitenFunctions_Temp = new IxneDex.BusinessLayer.Admin.Verfuegbarkeiten.VerfuegbarkeitenFunctions();
            IxneDex.BusinessLayer.Admin.Verfuegbarkeiten.Verfuegbarkeitenliste Liste_Temp = VerfuegbarkeitenFunctions_Temp.Get_Verfuegbarkeitenliste(IbeFixture.sHotelId, sUser, iJahr);
            Liste_Temp.Ausfuellhilfe_Von = new DateTime(iJahr, 12, 31);
            Liste_Temp.Ausfuellhilfe_Bis = new DateTime(iJahr + 1, 1, 1);
            Liste_Temp.L_V.Single(o => o.KId == IbeFixture.JuniorSuiteId).sAnz = "1";
            Assert.True(VerfuegbarkeitenFunctions_Temp.Update_VerfuegbarkeitenAusfuellhilfe(Liste_Temp, IbeFixture.sHotelId, sUser));
            // Reloads the following year's list. The 1 for 1 January must have been written there,
            // not into the list that was passed in.
            Liste_Temp = VerfuegbarkeitenFunctions_Temp.Get_Verfuegbarkeitenliste(IbeFixture.sHotelId, sUser, iJahr + 1);
            Assert.Equal(1, Liste_Temp.L_V.Single(o => o.KId == IbeFixture.JuniorSuiteId).L_V.Single(o => o.Datum == new DateTime(iJahr + 1, 1, 1)).iAnz);
        }

        [Fact]
        public void Mindestaufenthalt_AnreisetagUndAbreisetag_NehmenDasZimmerAusDemAngebot()
        {

            // a minimum stay of three nights from this arrival day: two nights are no longer offered, three are
            DateTime Anreise = DateTime.Today.AddDays(146);
            // Minimum stay for the arrival's month, set to 3 on the arrival day of the
            // Doppelzimmer only.
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions MindestaufenthaltFunctions_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.MindestaufenthaltFunctions();
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.Mindestaufenthalt.Mindestaufenthalt Mindestaufenthalt_Temp = MindestaufenthaltFunctions_Temp.Get_Mindestaufenthalt(IbeFixture.sHotelId, sUser, Anreise.Year, Anreise.Month);
            Mindestaufenthalt_Temp.L_MK.Single(o => o.KId == IbeFixture.DoppelzimmerId).L_MD.Single(o => o.Datum == Anreise).iAnz = 3;
            Assert.True(MindestaufenthaltFunctions_Temp.Update_Mindestaufenthalt(Mindestaufenthalt_Temp, IbeFixture.sHotelId, sUser));
            // 2 nights is less than 3, so the room is left out; 3 nights meets the minimum.
            Assert.False(Im_Angebot(Anreise, 2));
            Assert.True(Im_Angebot(Anreise, 3));

            // no arrival on this day; a day later is
            Anreise = DateTime.Today.AddDays(150);
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageFunctions AnreisetageFunctions_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.AnreisetageFunctions();
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.Anreisetage Anreisetage_Temp = AnreisetageFunctions_Temp.Get_Anreisetage(Anreise.Year, IbeFixture.sHotelId, sUser);
            // Setting this day's flag to true bars arrival on day 150, as the assertions below
            // show.
            Anreisetage_Temp.L_AnK.Single(o => o.KId == IbeFixture.DoppelzimmerId).L_A.Single(o => o.Datum == Anreise).bAktiv = true;
            Assert.True(AnreisetageFunctions_Temp.Update_Anreisetage(Anreisetage_Temp, IbeFixture.sHotelId, sUser));
            Assert.False(Im_Angebot(Anreise, 2));
            // The same two nights from day 151 are offered again.
            Assert.True(Im_Angebot(Anreise.AddDays(1), 2));

            // no departure on this day; a day earlier is
            DateTime Abreise = DateTime.Today.AddDays(156);
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageFunctions AbreisetageFunctions_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.AbreisetageFunctions();
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.Abreisetage Abreisetage_Temp = AbreisetageFunctions_Temp.Get_Abreisetage(Abreise.Year, IbeFixture.sHotelId, sUser);
            // Setting this day's flag to true bars departure on day 156.
            Abreisetage_Temp.L_AbK.Single(o => o.KId == IbeFixture.DoppelzimmerId).L_A.Single(o => o.Datum == Abreise).bAktiv = true;
            Assert.True(AbreisetageFunctions_Temp.Update_Abreisetage(Abreisetage_Temp, IbeFixture.sHotelId, sUser));
            // Day 154 plus 2 nights ends on day 156 and is left out; day 154 plus 1 night ends on
            // day 155 and is offered.
            Assert.False(Im_Angebot(Abreise.AddDays(-2), 2));
            Assert.True(Im_Angebot(Abreise.AddDays(-2), 1));
        }

        [Fact]
        public void Halbpension_PreisGibtDerRateIhrenPreis()
        {
            // Day 160 with two nights.
            DateTime Anreise = DateTime.Today.AddDays(160);

            // half board for the Doppelzimmer Classic, valid on these two nights, at 25.50 per adult and night
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten Zuschlag_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDaten
            {
                sHotelId = IbeFixture.sHotelId, sBezDe = "Halbpension", sBezEn = "Half board", sMapping = "HP",
                enumZuschlagTyp = IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.EnumZuschlagTyp.Halbpension,
                L_K = new List<IxneDex.BusinessLayer.Kategorie> { new IxneDex.BusinessLayer.Kategorie { KId = IbeFixture.DoppelzimmerId, bAktiv = true } },
                L_Z = new List<IxneDex.BusinessLayer.Zulassen> { new IxneDex.BusinessLayer.Zulassen { iJahr = Anreise.Year, L_A = Naechte(Anreise, 2).Select(o => new IxneDex.BusinessLayer.Aktiv { Datum = o, bAktiv = true }).ToList() } }
            };
            // The category and validity lists are built by hand here: the Doppelzimmer only, and
            // both nights under Anreise's year.
            Assert.True(new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagDatenFunctions().Insert_HpVpZuschlag(Zuschlag_Temp, sUser));
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions HpVpZuschlagPreiseFunctions_Temp = new IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.HpVpZuschlagPreiseFunctions();
            // The surcharges' price list for the year. The new surcharge's row is found by VId
            // equal to its Id, and only its two nights are priced.
            IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.Preisliste Preisliste_Temp = HpVpZuschlagPreiseFunctions_Temp.Get_Preisliste(IbeFixture.sHotelId, sUser, Anreise.Year);
            foreach (IxneDex.BusinessLayer.Admin.Zusatzoptionen.HpVpZuschlag.PreisDatum PreisDatum_Temp in Preisliste_Temp.L_P.Single(o => o.VId == Zuschlag_Temp.Id).L_PD.Where(o => Naechte(Anreise, 2).Contains(o.Datum)))
            {
                PreisDatum_Temp.dPreis = 25.5;
            }
            Assert.True(HpVpZuschlagPreiseFunctions_Temp.Update_Preise(Preisliste_Temp, IbeFixture.sHotelId, sUser));

            // the offer: "Übernachtung Halbpension" costs the overnight stay plus two adults' half board on both nights
            Zimmer Doppelzimmer = Get_Angebot(Anreise, 2).Single(o => o.Id == IbeFixture.DoppelzimmerId);
            // The plain overnight rate, used as the base of the half-board price.
            double dUebernachtung = Doppelzimmer.List_RatenArrangement.Single(o => o.ArrangementId == Guid.Empty && o.VerpflegungId == Guid.Empty).List_Raten[0].dGesamtpreis;
            RatenArrangement Halbpension = Doppelzimmer.List_RatenArrangement.Single(o => o.VerpflegungId == Zuschlag_Temp.Id);
            Assert.Equal("Übernachtung Halbpension", Halbpension.sBezeichnung);
            // 2 adults × 2 nights × 25.50 = 102 on top of the overnight total, compared to two
            // decimals.
            Assert.Equal(dUebernachtung + 2 * 2 * 25.5, Halbpension.List_Raten[0].dGesamtpreis, 2);
        }

        /// <summary>True when the offer for two adults from Anreise for iNaechte nights holds the Doppelzimmer Classic.</summary>
        private static bool Im_Angebot(DateTime Anreise, int iNaechte)
        {
            // True when any room in the offer has the Doppelzimmer Id.
            return Get_Angebot(Anreise, iNaechte).Any(o => o.Id == IbeFixture.DoppelzimmerId);
        }

        /// <summary>The booking engine's offer (Get_BuchbareZimmer) for two adults from Anreise for iNaechte nights.</summary>
        private static List<Zimmer> Get_Angebot(DateTime Anreise, int iNaechte)
        {
            // Builds the IBE directly, without the server routes: German, one active unit for two
            // adults.
            IBE IBE_Temp = new IBE
            {
                sHotelId = IbeFixture.sHotelId,
                sSprache = "de-DE",
                Anreise = Anreise,
                Abreise = Anreise.AddDays(iNaechte),
                List_BuchbareZimmer = new List<BuchbareZimmer> { new BuchbareZimmer { bAktiv = true, iAnzahlErwachsene = 2 } }
            };
            // Empty strings and false for the filters. Only the first unit's rooms are returned.
            return new BuchbareZimmerFunctions().Get_BuchbareZimmer(IBE_Temp, "", "", "", false).List_BuchbareZimmer[0].List_Zimmer;
        }

        private static List<DateTime> Naechte(DateTime Anreise, int iNaechte)
        {
            // The nights from Anreise, excluding the departure day: arrival 140 with 2 nights
            // gives 140 and 141. 0 gives an empty list.
            return Enumerable.Range(0, iNaechte).Select(o => Anreise.AddDays(o)).ToList();
        }

        /// <summary>The booking engine's statistics of this month, as the admin's statistics page asks for them.</summary>
        private static Statistik Get_Statistik()
        {
            // The year and month come from DateTime.Now, so the counts compared are the current
            // month's, whatever the booking's arrival date.
            return new StatistikFunctions().Get_Statistik(new Statistik
            {
                sHotelId = IbeFixture.sHotelId,
                enumSystem = IxneDex.BusinessLayer.Admin.Verwaltung.EnumSystem.IxneDex,
                iJahrAkt = DateTime.Now.Year,
                EnumMonat_Akt = (IxneDex.BusinessLayer.Admin.Verwaltung.EnumMonat)DateTime.Now.Month
            });
        }

        /// <summary>The first value of sSql with @HOTEL_ID the demo hotel and @NR or @ID the given value.</summary>
        private static object Abfrage(SqlConnection sqlConnection, string sSql, object Wert)
        {
            // Returns the first column of the first row, or null when there is no row.
            return Befehl(sqlConnection, sSql, Wert).ExecuteScalar();
        }

        /// <summary>The rows of sSql (parameters as Abfrage), each as its values joined by blanks (numbers in invariant form).</summary>
        private static List<string> Zeilen(SqlConnection sqlConnection, string sSql, object Wert)
        {
            List<string> List_Zeilen = new List<string>();
            using (SqlDataReader Reader = Befehl(sqlConnection, sSql, Wert).ExecuteReader())
            {
                while (Reader.Read())
                {
                    // Decimals become doubles before ToString with the invariant culture, so
                    // trailing zeros drop (30.00 becomes "30"). Other values use their own
                    // ToString.
                    List_Zeilen.Add(string.Join(" ", Enumerable.Range(0, Reader.FieldCount).Select(i => Reader.GetValue(i) is decimal d ? ((double)d).ToString(System.Globalization.CultureInfo.InvariantCulture) : Reader.GetValue(i).ToString())));
                }
            }
            return List_Zeilen;
        }

        private static SqlCommand Befehl(SqlConnection sqlConnection, string sSql, object Wert)
        {
            SqlCommand sqlCommand = new SqlCommand(sSql, sqlConnection);
            sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
            // A Guid is bound as @ID and any other value as @NR. @HOTEL_ID is added to every
            // command.
            sqlCommand.Parameters.AddWithValue(Wert is Guid ? "@ID" : "@NR", Wert);
            return sqlCommand;
        }
    }
}
