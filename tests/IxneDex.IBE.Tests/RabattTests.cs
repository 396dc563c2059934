/*
 * Saves discount, surcharge and company-price rules through the admin function classes, then asks
 * the server routes for an offer and compares the Doppelzimmer's overnight rate before and after
 * each change. Each rule test saves its rule first and asserts that the insert succeeded. Its
 * checks run inside try, and the rule is deleted in finally, so a failing assertion still removes
 * it. Get_Angebot calls Initialize_IBE, Get_Belegung and Get_BuchbareZimmer in that order, each
 * call receiving the previous call's IBE. Uebernachtung then picks out the one plain overnight
 * rate. The bonus test works only through the admin functions and reads the stored day calendar
 * back with SQL.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using IxneDex.BusinessLayer;
using IxneDex.BusinessLayer.Admin.Rabatte;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.IBE.V5;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// The offer of BuchbareZimmerFunctions.Get_BuchbareZimmer (issue 14) with the hotel's discount
    /// rules, saved by the admin functions and each limited by its validity days to the stay it is
    /// tested with (DateTime.Today+60 to +89; other tests price other dates); each rule is deleted
    /// again at the end of its test.
    /// </summary>
    [Collection("IBE")]
    public class RabattTests
    {
        /// <summary>
        /// The shared collection fixture; its HomeService carries every server route called in this
        /// class.
        /// </summary>
        private readonly IbeFixture f;
        /// <summary>
        /// Passed as the user to every admin Get, Insert and Delete call, so the rows these tests
        /// write are marked with this class's name.
        /// </summary>
        private const string sUser = "RabattTests";

        /// <summary>
        /// xUnit builds a new instance for each test method, so IbeFixture.Deutsch runs before
        /// every test in this class.
        /// </summary>
        public RabattTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public async Task Fruehbucher_SenktDasAngebotUndDieGespeicherteReservierung()
        {
            // Day 60 with three nights stays inside this class's window of days 60 to 89.
            DateTime Anreise = DateTime.Today.AddDays(60);
            Raten Vorher = Uebernachtung(await Get_Angebot(Anreise, 3, ""));
            // The baseline is read before the rule is saved, so it must show no discount yet. The
            // discounted price below is measured against its dGesamtpreis.
            Assert.Equal(0, Vorher.dGesamtpreisRabatt);

            // 15 % for the Doppelzimmer when booked at least 30 days ahead
            Fruehbucher_LastMinuteFunctions Functions_Temp = new Fruehbucher_LastMinuteFunctions();
            // Called with Guid.Empty rather than with a saved rule's Id. The lists on the returned
            // object are edited in place and then passed to Insert.
            Fruehbucher_LastMinute Regel = Functions_Temp.Get_FruehbucherLastminute(Guid.Empty, sUser, IbeFixture.sHotelId);
            Regel.bAktiv = Regel.bTagespreis = true;
            Regel.sBezDe = "Frühbucher 15 %";
            Regel.enumBerechnung = Fruehbucher_LastMinute.EnumBerechnung.Komplett;
            Regel.iMindestaufenthalt = 1;
            // With EnumFrist.Bis and 30 days, the rule applies to bookings made at least 30 days
            // ahead, as the comment above says. An arrival 60 days from today meets that.
            Regel.enumFrist = Fruehbucher_LastMinute.EnumFrist.Bis;
            Regel.iFristTage = 30;
            Regel.enumPreisart = EnumPreisart.Prozent;
            // 15 goes into the price entry whose KId is the Doppelzimmer, and every other entry
            // gets 0. With EnumPreisart.Prozent this is read as 15 percent.
            Set_Doppelzimmer(Regel.L_K, Regel.L_P, 15);
            // Active on days 60, 61 and 62, the three nights of the stay; the departure day 63 is
            // excluded.
            Set_Gueltigkeit(Regel.L_Z, Anreise, Anreise.AddDays(3));
            // The try block starts only after a successful insert, so Delete is never called for a
            // rule that was not saved.
            Assert.True(Functions_Temp.Insert_FruehbucherLastminute(Regel, sUser));
            try
            {
                IBE IBE_Temp = await Get_Angebot(Anreise, 3, "");
                Raten Raten_Temp = Uebernachtung(IBE_Temp);
                // The full price stays as it was; only dGesamtpreisRabatt carries the reduction.
                Assert.Equal(Vorher.dGesamtpreis, Raten_Temp.dGesamtpreis);
                // Rounded to two places. Example: a stay of 300.00 gives 300.00 × 0.85 = 255.00.
                Assert.Equal(Math.Round(Vorher.dGesamtpreis * 0.85, 2), Raten_Temp.dGesamtpreisRabatt);
                Assert.Equal("Frühbucher 15 %", Raten_Temp.sRabatt);
                // The nightly dPreis values add up to the discounted total, and each night's
                // dPreisRabatt holds that night's reduction. In the example above the reductions
                // add up to 300 − 255 = 45. Both sums are compared to two decimals.
                Assert.Equal(Raten_Temp.dGesamtpreisRabatt, Raten_Temp.List_Preise.Sum(o => o.dPreis), 2);
                Assert.Equal(Vorher.dGesamtpreis - Raten_Temp.dGesamtpreisRabatt, Raten_Temp.List_Preise.Sum(o => o.dPreisRabatt), 2);

                // booked as the client's pages do: the guest pays and the reservation keeps the discounted price
                BuchbareZimmer Einheit = IBE_Temp.List_BuchbareZimmer[0];
                // Single is not used here: First takes the first room with the Doppelzimmer Id.
                Zimmer Zimmer_Temp = Einheit.List_Zimmer.First(o => o.Id == IbeFixture.DoppelzimmerId);
                // The arrangement is matched with == against the rate that Uebernachtung returned
                // from this same IBE_Temp.
                RatenArrangement RatenArrangement_Temp = Zimmer_Temp.List_RatenArrangement.First(o => o.List_Raten[0] == Raten_Temp);
                // Marks the room, the arrangement and the rate active, the way a guest's choice
                // would. The unit is given the rate's full and discounted totals before the next
                // routes run on it.
                Zimmer_Temp.bAktiv = RatenArrangement_Temp.bAktiv = Raten_Temp.bAktiv = true;
                Einheit.dGesamtpreis = Raten_Temp.dGesamtpreis;
                Einheit.dGesamtpreisRabatt = Raten_Temp.dGesamtpreisRabatt;
                // Each route is handed the previous route's result: extras, then guest data, then
                // summary, then save.
                IBE_Temp = (await f.HomeService.Get_BuchbareExtraleistung(IBE_Temp, IbeFixture.sHotelId)).Value;
                IBE_Temp = (await f.HomeService.Get_Gastdaten(IBE_Temp, IbeFixture.sHotelId)).Value;
                // After the guest-data step, the booking's total must already be the discounted
                // price.
                Assert.Equal(Raten_Temp.dGesamtpreisRabatt, IBE_Temp.dGesamtpreis);
                IBE_Temp.enumBestellerAnrede = IxneDex.BusinessLayer.Admin.Verwaltung.EnumAnrede.Frau;
                IBE_Temp.sBestellerVorname = "Erika";
                IBE_Temp.sBestellerNachname = "Fruehbucher";
                IBE_Temp.sBestellerStrasse = "Hauptstraße 5";
                IBE_Temp.sBestellerPlz = "10115";
                IBE_Temp.sBestellerOrt = "Berlin";
                IBE_Temp.sBestellerTelefon = "+49 30 0000";
                IBE_Temp.sBestellerEmail = "erika.fruehbucher@demo-gast.example";
                IBE_Temp.bDatenschutz = true;
                IBE_Temp = (await f.HomeService.Get_Zusammenfassung(IBE_Temp, IbeFixture.sHotelId)).Value;
                IBE_Temp = (await f.HomeService.Save_Reservierung(IBE_Temp, IbeFixture.sHotelId, false)).Value;
                Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));

                using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
                {
                    // Looks the row up by hotel and reservation number, with both values bound as
                    // parameters.
                    SqlCommand sqlCommand = new SqlCommand("select GESAMTPREIS_UEBERNACHTUNG, RABATT from RESERVIERUNG where HOTEL_ID = @HOTEL_ID and RESERVIERUNGSNUMMER = @NR", sqlConnection);
                    sqlCommand.Parameters.AddWithValue("@HOTEL_ID", IbeFixture.sHotelId);
                    sqlCommand.Parameters.AddWithValue("@NR", IBE_Temp.sReservierungsNr);
                    using (SqlDataReader Reader = sqlCommand.ExecuteReader())
                    {
                        Assert.True(Reader.Read(), "no RESERVIERUNG row for " + IBE_Temp.sReservierungsNr);
                        // The stored overnight total is the discounted price, compared to two
                        // decimals, and RABATT holds the rule's name.
                        Assert.Equal(Raten_Temp.dGesamtpreisRabatt, Convert.ToDouble(Reader[0]), 2);
                        Assert.Equal("Frühbucher 15 %", Reader[1].ToString());
                    }
                }
            }
            finally
            {
                // Runs whether the assertions pass or fail, so the rule cannot change prices for
                // later runs on these nights.
                Functions_Temp.Delete_FruehbucherLastminute(Regel, sUser);
            }
        }

        [Fact]
        public async Task Firmencode_GibtDenFirmenpreis()
        {
            // Day 70 with three nights, inside this class's window.
            DateTime Anreise = DateTime.Today.AddDays(70);
            FirmenFunctions Functions_Temp = new FirmenFunctions();
            Firmen Regel = Functions_Temp.Get_Firmen(Guid.Empty, sUser, IbeFixture.sHotelId);
            Regel.bAktiv = true;
            Regel.sFirma = "Muster GmbH";
            Regel.sFirmencode = "MUSTER-H14";
            Regel.enumBerechnung = Firmen.EnumBerechnung.Komplett;
            // With NurFirmenpreis, the company's prices replace the room's price. The offer is
            // asked for two adults, so the two-person price of 90 applies.
            Regel.enumBuchungsauswahl = Firmen.EnumBuchungsauswahl.NurFirmenpreis;
            Regel.dPreis1Person = 70;
            Regel.dPreis2Personen = 90;
            // The null price list is skipped through the ?. in Set_Doppelzimmer. Only the category
            // flags are set; the prices come from dPreis1Person and dPreis2Personen.
            Set_Doppelzimmer(Regel.L_K, null, 0);
            Set_Gueltigkeit(Regel.L_Z, Anreise, Anreise.AddDays(3));
            Assert.True(Functions_Temp.Insert_Firmen(Regel, sUser));
            try
            {
                // without the code the room has its own price, with it the company's 90 a night for two
                Raten Ohne = Uebernachtung(await Get_Angebot(Anreise, 3, ""));
                Assert.Equal(0, Ohne.dGesamtpreisRabatt);
                // The same stay is asked for once more, now with the rule's code as the booking
                // code.
                IBE IBE_Temp = await Get_Angebot(Anreise, 3, "MUSTER-H14");
                Raten Mit = Uebernachtung(IBE_Temp);
                Assert.Equal(Ohne.dGesamtpreis, Mit.dGesamtpreis);
                // 3 nights × 90 = 270.
                Assert.Equal(270, Mit.dGesamtpreisRabatt);
                Assert.Equal("Muster GmbH", Mit.sRabatt);
                // Every night carries the company price of 90.
                Assert.All(Mit.List_Preise, o => Assert.Equal(90, o.dPreis));
                // bBuchungsCodeVorhanden is expected to be true once a matching code has been
                // entered.
                Assert.True(IBE_Temp.bBuchungsCodeVorhanden);
            }
            finally
            {
                Functions_Temp.Delete_Firmen(Regel, sUser);
            }
        }

        [Fact]
        public async Task Kurzzeitaufpreis_AufEineNacht()
        {
            // Day 80 with a single night. The baseline is read before the rule exists.
            DateTime Anreise = DateTime.Today.AddDays(80);
            Raten Vorher = Uebernachtung(await Get_Angebot(Anreise, 1, ""));

            // 20 per night on stays of one night
            KurzzeitFunctions Functions_Temp = new KurzzeitFunctions();
            Kurzzeit Regel = Functions_Temp.Get_Kurzzeit(Guid.Empty, sUser, IbeFixture.sHotelId);
            Regel.bAktiv = Regel.bTagespreis = true;
            Regel.sBez = "Kurzaufenthalt";
            // EnumPreisart.Betrag adds a fixed amount rather than a percentage. iAnzahlNaechte 1
            // matches this one-night stay.
            Regel.enumBerechnung = Kurzzeit.EnumBerechnung.Teil;
            Regel.iAnzahlNaechte = 1;
            Regel.enumPreisart = Kurzzeit.EnumPreisart.Betrag;
            Set_Doppelzimmer(Regel.L_K, Regel.L_P, 20);
            // Active on the arrival night only (day 80); day 81 is the departure.
            Set_Gueltigkeit(Regel.L_Z, Anreise, Anreise.AddDays(1));
            Assert.True(Functions_Temp.Insert_Kurzzeit(Regel, sUser));
            try
            {
                Raten Raten_Temp = Uebernachtung(await Get_Angebot(Anreise, 1, ""));
                // A surcharge raises the full price itself, not dGesamtpreisRabatt. Example: a
                // baseline of 120 becomes 140.
                Assert.Equal(Vorher.dGesamtpreis + 20, Raten_Temp.dGesamtpreis, 2);
                // There is only one night, so that night's dPreisAufpreis holds the whole 20 and
                // its dPreis equals the stay's total.
                Assert.Equal(20, Raten_Temp.List_Preise[0].dPreisAufpreis);
                Assert.Equal(Raten_Temp.dGesamtpreis, Raten_Temp.List_Preise[0].dPreis, 2);
            }
            finally
            {
                Functions_Temp.Delete_Kurzzeit(Regel, sUser);
            }
        }

        [Fact]
        public async Task Arrangement_ZaehltDieVerlaengerungsnaechteDesAufenthalts()
        {
            // three nights in the two-night arrangement (extendable by up to three): one extension night
            IBE IBE_Temp = await Get_Angebot(DateTime.Today.AddDays(85), 3, "");
            Zimmer Zimmer_Temp = IBE_Temp.List_BuchbareZimmer[0].List_Zimmer.Single(o => o.Id == IbeFixture.DoppelzimmerId);
            Assert.Equal(1, Zimmer_Temp.List_RatenArrangement.Single(o => o.ArrangementId == IbeFixture.ArrangementId).iAnzahlVerlaengerung);
        }

        [Fact]
        public void Bonus_DurchgehendGueltig_AusfuellhilfeSchreibtDenGespeichertenKalender()
        {
            // an inactive bonus valid throughout, its stored calendar active on one day; the fill helper (bAktiv false) clears that day
            DateTime Tag = DateTime.Today.AddDays(300);
            BonusFunctions Functions_Temp = new BonusFunctions();
            Bonus Regel = Functions_Temp.Get_Bonus(Guid.Empty, sUser, IbeFixture.sHotelId);
            Regel.sBezDe = "i29g2-Bonus";
            // The rule is marked valid throughout while its stored calendar is active on Tag
            // alone. bAktiv is left unset, so the fill helper writes false.
            Regel.bDurchgehendGueltig = true;
            Set_Gueltigkeit(Regel.L_Z, Tag, Tag.AddDays(1));
            Assert.True(Functions_Temp.Insert_Bonus(Regel, sUser));
            try
            {
                // Read back by the Id that the insert gave Regel, so the fill helper starts from
                // the stored state.
                Bonus Gelesen = Functions_Temp.Get_Bonus(Regel.Id, sUser, IbeFixture.sHotelId);
                // Von and Bis are both Tag, so the fill helper covers exactly that one day.
                Gelesen.Ausfuellhilfe_Von = Gelesen.Ausfuellhilfe_Bis = Tag;
                Assert.True(Functions_Temp.Update_BonusAusfuellhilfe(Gelesen, sUser));
                using (SqlConnection sqlConnection = IbeFixture.Open_Verbindung())
                {
                    // The calendar has one column per day of the year: TAG followed by the day
                    // number in three digits, so day 45 is TAG045. The row is chosen by rule Id
                    // and year.
                    SqlCommand sqlCommand = new SqlCommand("select TAG" + Tag.DayOfYear.ToString("000") + " from BONUS_AKTIV where BONUS_ID = @ID and JAHR = @JAHR", sqlConnection);
                    sqlCommand.Parameters.AddWithValue("@ID", Regel.Id);
                    sqlCommand.Parameters.AddWithValue("@JAHR", Tag.Year);
                    // The cast to bool fails if the column is NULL or no row is found. The day's
                    // flag must now be false.
                    Assert.False((bool)sqlCommand.ExecuteScalar());
                }
            }
            finally
            {
                // Deletes the bonus even if the read-back fails.
                Functions_Temp.Delete_Bonus(Regel, sUser);
            }
        }

        /// <summary>
        /// The rooms for two adults from Anreise for iNaechte nights, through the server's routes as
        /// Index.razor.cs asks for them, with the booking code the guest entered.
        /// </summary>
        private async Task<IBE> Get_Angebot(DateTime Anreise, int iNaechte, string sBuchungsCode)
        {
            // Dates go to the route as dd.MM.yyyy strings; departure is arrival plus iNaechte
            // days.
            IBE IBE_Temp = (await f.HomeService.Initialize_IBE(IbeFixture.sHotelId, Anreise.ToString("dd.MM.yyyy"), Anreise.AddDays(iNaechte).ToString("dd.MM.yyyy"))).Value;
            // Two adults are set on the first unit before Get_Belegung runs. Only the booking code
            // changes between calls.
            IBE_Temp.List_BuchbareZimmer[0].iAnzahlErwachsene = 2;
            IBE_Temp.sBuchungsCode = sBuchungsCode;
            IBE_Temp = (await f.HomeService.Get_Belegung(IBE_Temp, IbeFixture.sHotelId)).Value;
            // The category Id, arrangement Id and bNoArrangement are taken from the IBE that
            // Get_Belegung returned; the second argument is null.
            return (await f.HomeService.Get_BuchbareZimmer(IBE_Temp, null, IbeFixture.sHotelId, IBE_Temp.sKategorieId, IBE_Temp.sArrangementId, IBE_Temp.bNoArrangement)).Value;
        }

        /// <summary>The Doppelzimmer's overnight rate (no board, no arrangement).</summary>
        private static Raten Uebernachtung(IBE IBE_Temp)
        {
            // Single fails the test if the Doppelzimmer is missing or appears twice.
            Zimmer Zimmer_Temp = IBE_Temp.List_BuchbareZimmer[0].List_Zimmer.Single(o => o.Id == IbeFixture.DoppelzimmerId);
            // The rate has no arrangement and no board, and its first rate is not a HotDeal.
            // Single throws if none or more than one rate matches.
            return Zimmer_Temp.List_RatenArrangement.Single(o => o.ArrangementId == Guid.Empty && o.VerpflegungId == Guid.Empty && o.List_Raten[0].enumAngebotArt != EnumAngebotArt.HotDeal).List_Raten[0];
        }

        /// <summary>The rule applies to the Doppelzimmer only, with dPreis for it.</summary>
        private static void Set_Doppelzimmer(List<Kategorie> L_K, List<IxneDex.BusinessLayer.Preis> L_P, double dPreis)
        {
            // Only the entry whose KId is the Doppelzimmer stays active; every other entry is
            // switched off.
            L_K.ForEach(o => o.bAktiv = o.KId == IbeFixture.DoppelzimmerId);
            // A null list is skipped. Otherwise the Doppelzimmer gets dPreis and every other entry
            // gets 0.
            L_P?.ForEach(o => o.dPreis = o.KId == IbeFixture.DoppelzimmerId ? dPreis : 0);
        }

        /// <summary>The rule is valid on the nights from Anreise to before Abreise only.</summary>
        private static void Set_Gueltigkeit(List<Zulassen> L_Z, DateTime Anreise, DateTime Abreise)
        {
            // A half-open range in every year's list. For arrival 60 and departure 63, days 60, 61
            // and 62 are set active and every other day, the departure day included, is set
            // inactive.
            L_Z.ForEach(o => o.L_A.ForEach(a => a.bAktiv = a.Datum.Date >= Anreise && a.Datum.Date < Abreise));
        }
    }
}
