/*
 * Exercises the admin configuration functions against the shared database. A category insert is
 * read back by its hotel id. A child price tier that encloses an existing one is refused. A
 * repeated insert of the same category returns false and leaves a line in the day's error log.
 * Each test uses its own hotel id, so rows from other tests in the collection do not interfere.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Functions = IxneDex.BusinessLayer.Functions;
using IxneDex.BusinessLayer.Admin.Konfiguration;
using Xunit;

namespace IxneDex.Tests
{
    /// <summary>
    /// Joining the "Database" collection makes the schema fixture run first, and keeps these tests
    /// from running in parallel with the other database test classes.
    /// </summary>
    [Collection("Database")]
    public class AdminTests
    {
        public AdminTests()
        {
            // Every test class sets the German culture in its constructor, so culture-dependent
            // formatting and parsing behave the same in each test.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        }

        [Fact]
        public void Kategorie_IsSavedAndListedForItsHotel()
        {
            KategorieFunctions cls_KategorieFunctions = new KategorieFunctions();
            Kategorie Kategorie_Temp = new Kategorie { sHotelId = "admintest", sBezDe = "Doppelzimmer Süd", iMin = 1, iStd = 2, iMax = 3, bBalkon = true, iSortierung = 1 };

            Assert.True(cls_KategorieFunctions.Insert_Kategorie(Kategorie_Temp, "test"));

            // The list is asked for "ADMINTEST" in upper case while the row was saved as
            // "admintest", so the lookup must match hotel ids case-insensitively; Assert.Single
            // also demands exactly one category for the hotel.
            Kategorie Kategorie_Gelesen = Assert.Single(cls_KategorieFunctions.Get_Kategorieliste("ADMINTEST"));
            // Id is compared right after the insert, so Insert_Kategorie must have filled it in on
            // the object passed to it.
            Assert.Equal(Kategorie_Temp.Id, Kategorie_Gelesen.Id);
            Assert.Equal("Doppelzimmer Süd", Kategorie_Gelesen.sBezDe);
            Assert.Equal(3, Kategorie_Gelesen.iMax);
            Assert.True(Kategorie_Gelesen.bBalkon);
            // bSauna was never set, so it must come back as false.
            Assert.False(Kategorie_Gelesen.bSauna);
        }

        [Fact]
        public void Kinderpreisstufe_DieEineVorhandeneUmschliesst_WirdAbgelehnt()
        {
            KinderpreisstufenFunctions cls_KinderpreisstufenFunctions = new KinderpreisstufenFunctions();
            // An empty string from InsertOrUpdateData means the tier was saved; any other text is
            // the refusal.
            Assert.Equal("", cls_KinderpreisstufenFunctions.InsertOrUpdateData(new Kinderpreisstufen { sHotelId = "i29g1-kps", iVon = 3, iBis = 5 }, "test"));

            // 0-10 encloses 3-5 with both ends outside it
            Assert.NotEqual("", cls_KinderpreisstufenFunctions.InsertOrUpdateData(new Kinderpreisstufen { sHotelId = "i29g1-kps", iVon = 0, iBis = 10 }, "test"));
            // After the refusal only the 3-5 tier is stored.
            Assert.Equal(3, Assert.Single(cls_KinderpreisstufenFunctions.Get_Kinderpreisstufenliste("i29g1-kps")).iVon);
        }

        [Fact]
        public void FailedSave_IsLoggedInTheDaysErrorLog()
        {
            KategorieFunctions cls_KategorieFunctions = new KategorieFunctions();
            Kategorie Kategorie_Temp = new Kategorie { sHotelId = "logtest" };
            Assert.True(cls_KategorieFunctions.Insert_Kategorie(Kategorie_Temp, "test"));

            // the same ID again: the insert fails, is logged and answered with false
            Assert.False(cls_KategorieFunctions.Insert_Kategorie(Kategorie_Temp, "test"));

            // The error log is the Fehler folder below the log folder, with one file per day named
            // yyyy-MM-dd.txt.
            string sLog = File.ReadAllText(Path.Combine(new Functions().Get_LogOrdner(), "Fehler", DateTime.Now.ToString("yyyy-MM-dd") + ".txt"));
            // The log is checked line by line, so the hotel id and the method name must appear on
            // the same line.
            Assert.Contains(sLog.Split('\n'), o => o.Contains("logtest") && o.Contains("Insert_Kategorie"));
        }
    }
}
