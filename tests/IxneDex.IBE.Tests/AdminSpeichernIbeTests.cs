/*
 * Two xUnit tests save admin data for the demo hotel through the business-layer functions and read
 * the results back. The first builds a new cancellation rule from the empty template, switches on
 * one room category and five days, inserts it and compares the reloaded rule field by field. The
 * second creates an allotment with a booking code and gives it two rooms per category for two
 * nights. It then checks the booking engine through the fixture's HomeService: without the code
 * the allotment's rooms are held back, and with the code a booking draws on the allotment. The
 * allotment is deleted in a finally block whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen;
using IxneDex.BusinessLayer.Admin.Zusatzoptionen.Kontingent;
using IxneDex.BusinessLayer.IBE.V5;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;

    /// <summary>
    /// Admin saves whose calls run in a TransactionScope, on the demo hotel, each limited to the
    /// stays from Today+45 to Today+59: a cancellation rule for chosen days, an allotment with its
    /// booking code in the booking engine.
    /// </summary>
    [Collection("IBE")]
    public class AdminSpeichernIbeTests
    {
        /// <summary>
        /// The fixture is shared by the "IBE" collection, and xUnit runs the tests of one
        /// collection one after another, so they take turns on the same demo hotel.
        /// </summary>
        private readonly IbeFixture f;

        public AdminSpeichernIbeTests(IbeFixture Fixture)
        {
            f = Fixture;
            // xUnit builds a new instance for each test, so this call runs before every test of
            // the class.
            IbeFixture.Deutsch();
        }

        [Fact]
        public void Stornofrist_FuerGewaehlteTage_GespeichertUndGelesen()
        {
            StornofristFunctions cls_StornofristFunctions = new StornofristFunctions();
            // Enumerable.Range(55, 5) yields 55 to 59, so the rule's days are Today+55 to Today+59
            // in ascending order, which the final comparison relies on.
            List<DateTime> List_Tage = Enumerable.Range(55, 5).Select(o => DateTime.Today.AddDays(o)).ToList();

            // a new rule as the admin form gets it: every category and day off
            Stornofrist Stornofrist_Temp = cls_StornofristFunctions.Get_Stornofrist(Guid.Empty, "test", IbeFixture.sHotelId);
            Stornofrist_Temp.sBez = "Storno 14 Tage";
            Stornofrist_Temp.bAktiv = true;
            Stornofrist_Temp.iStornofrist1Tage = 14;
            // First throws if the template has no Doppelzimmer entry, which fails the test before
            // anything is inserted.
            Stornofrist_Temp.L_K.First(o => o.KId == IbeFixture.DoppelzimmerId).bAktiv = true;
            // The day entries sit under each L_Z entry, and only those whose date is one of the
            // five days are switched on.
            Stornofrist_Temp.L_Z.SelectMany(o => o.L_A).Where(o => List_Tage.Contains(o.Datum.Date)).ToList().ForEach(o => o.bAktiv = true);

            // The rule is passed by ref, so the insert can write back into the variable, and the
            // read below takes its Id from it.
            Assert.True(cls_StornofristFunctions.Insert_Stornofrist(ref Stornofrist_Temp, "test"));

            Stornofrist Stornofrist_Gelesen = cls_StornofristFunctions.Get_Stornofrist(Stornofrist_Temp.Id, "test", IbeFixture.sHotelId);
            Assert.Equal("Storno 14 Tage", Stornofrist_Gelesen.sBez);
            Assert.Equal(14, Stornofrist_Gelesen.iStornofrist1Tage);
            // Assert.Single with a predicate fails unless exactly one category is active, and that
            // category must be the Doppelzimmer.
            Assert.Equal(IbeFixture.DoppelzimmerId, Assert.Single(Stornofrist_Gelesen.L_K, o => o.bAktiv).KId);
            // The active dates are sorted and compared element by element with the five days, so a
            // missing, extra or duplicated day fails.
            Assert.Equal(List_Tage, Stornofrist_Gelesen.L_Z.SelectMany(o => o.L_A).Where(o => o.bAktiv).Select(o => o.Datum.Date).OrderBy(o => o));
        }

        [Fact]
        public async Task Kontingent_MitBuchungscodeGebucht_OhneZurueckgehalten()
        {
            DateTime Anreise = DateTime.Today.AddDays(45);
            KontingentDatenFunctions cls_KontingentDatenFunctions = new KontingentDatenFunctions();
            KontingentVerfuegbarkeitFunctions cls_KontingentVerfuegbarkeitFunctions = new KontingentVerfuegbarkeitFunctions();
            KontingentDaten Kontingent_Temp = cls_KontingentDatenFunctions.Get_Kontingent(Guid.Empty, "test", IbeFixture.sHotelId);
            Kontingent_Temp.sBez = "Reisegruppe";
            Kontingent_Temp.bAktiv = true;
            Kontingent_Temp.sBuchungscode = "GRUPPE45";
            // The expiry is 14 days after arrival, written as dd.MM.yyyy.
            Kontingent_Temp.sVerfallsdatum = Anreise.AddDays(14).ToString("dd.MM.yyyy");
            Assert.True(cls_KontingentDatenFunctions.Insert_Kontingent(Kontingent_Temp, "test"));
            // Everything after the insert sits inside try, so the allotment is deleted even when
            // an assertion fails.
            try
            {
                // two rooms of each category in the allotment for the two nights
                foreach (DateTime Monat in new[] { Anreise, Anreise.AddDays(1) }.Select(o => new DateTime(o.Year, o.Month, 1)).Distinct())
                {
                    KontingentVerfuegbarkeitListe Liste_Temp = cls_KontingentVerfuegbarkeitFunctions.Get_KontingentVerfuegbarkeitListe(IbeFixture.sHotelId, "test", Kontingent_Temp.Id, Monat.Year, Monat.Month);
                    // Only entries that fall on the two nights change, for every category; in a
                    // month holding just one of the nights, the other date matches nothing.
                    Liste_Temp.L_K.SelectMany(o => o.L_V).Where(o => o.Datum.Date == Anreise || o.Datum.Date == Anreise.AddDays(1)).ToList().ForEach(o => o.iAnz = 2);
                    Assert.True(cls_KontingentVerfuegbarkeitFunctions.Update_Verfuegbarkeiten(Liste_Temp, "test"));
                }

                // without the code: 6 - 2 Doppelzimmer are offered, the 2 Junior Suites are the allotment's
                IBE IBE_Temp = (await f.HomeService.Initialize_IBE(IbeFixture.sHotelId, Anreise.ToString("dd.MM.yyyy"), Anreise.AddDays(2).ToString("dd.MM.yyyy"))).Value;
                IBE_Temp.List_BuchbareZimmer[0].iAnzahlErwachsene = 2;
                IBE_Temp = (await f.HomeService.Get_Belegung(IBE_Temp, IbeFixture.sHotelId)).Value;
                IBE_Temp = (await f.HomeService.Get_BuchbareZimmer(IBE_Temp, null, IbeFixture.sHotelId, IBE_Temp.sKategorieId, IBE_Temp.sArrangementId, IBE_Temp.bNoArrangement)).Value;
                // Assert.Single fails if the Junior Suite is offered as well.
                Zimmer Zimmer_Temp = Assert.Single(IBE_Temp.List_BuchbareZimmer[0].List_Zimmer);
                Assert.Equal(IbeFixture.DoppelzimmerId, Zimmer_Temp.Id);
                Assert.Equal(4, Zimmer_Temp.iVerfuegbarkeit);

                // with the code both categories are offered from the allotment, and the booking takes its room
                IBE_Temp = await new BuchungTests(f).Buchen(Anreise, 2, "GRUPPE45");
                Assert.True(IBE_Temp.bBuchungsCodeVorhanden);
                Assert.False(string.IsNullOrEmpty(IBE_Temp.sReservierungsNr));
                KontingentVerfuegbarkeitListe Liste_Gelesen = cls_KontingentVerfuegbarkeitFunctions.Get_KontingentVerfuegbarkeitListe(IbeFixture.sHotelId, "test", Kontingent_Temp.Id, Anreise.Year, Anreise.Month);
                // Booking one room lowers the Doppelzimmer allotment on the arrival night from 2
                // to 1, while the Junior Suite keeps 2; only the arrival month is read because
                // only that night is checked.
                Assert.Equal(1, Liste_Gelesen.L_K.First(o => o.KId == IbeFixture.DoppelzimmerId).L_V.First(o => o.Datum.Date == Anreise).iAnz);
                Assert.Equal(2, Liste_Gelesen.L_K.First(o => o.KId == IbeFixture.JuniorSuiteId).L_V.First(o => o.Datum.Date == Anreise).iAnz);
            }
            finally
            {
                // other tests of the demo hotel see no allotment
                cls_KontingentDatenFunctions.Delete_Kontingent(Kontingent_Temp, "test");
            }
        }
    }
}
