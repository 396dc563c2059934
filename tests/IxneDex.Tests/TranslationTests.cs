/*
 * xUnit tests that read localized strings from generated resource classes and check their German
 * texts, including country names returned by Functions.Get_LandBezeichnung for EnumLand values.
 */
using System.Globalization;
using IxneDex.Translation.Admin;
using Xunit;

namespace IxneDex.Tests
{
    public class TranslationTests
    {
        [Fact]
        public void Label_IsReadFromTheEmbeddedResource()
        {
            // Culture is a static property of the resource class, so each test sets it before
            // reading instead of relying on the thread's current culture.
            Beschriftung.Culture = new CultureInfo("de-DE");
            Assert.Equal("Babysitter", Beschriftung.Babysitter);
        }

        [Fact]
        public void HelpText_IsReadFromItsOwnResource()
        {
            Hilfe.Culture = new CultureInfo("de-DE");
            Assert.StartsWith("Bitte wählen Sie", Hilfe.Anreisetage1);
        }

        [Fact]
        public void BookingEngineLabel_IsReadFromTheIbeResource()
        {
            // No culture is set here, so the text read depends on whatever culture this resource
            // class currently uses.
            Assert.Equal("Reservierungsnummer", IxneDex.Translation.IBE.Beschriftung.Reservierungsnummer);
        }

        [Fact]
        public void CountryName_IsTheLabelOfItsCountry()
        {
            Beschriftung.Culture = new CultureInfo("de-DE");
            IxneDex.BusinessLayer.Functions Functions_Temp = new IxneDex.BusinessLayer.Functions();
            // The expected names are German, which is why the culture is set first.
            Assert.Equal("Österreich", Functions_Temp.Get_LandBezeichnung(IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.Oesterreich));
            Assert.Equal("Sint Maarten", Functions_Temp.Get_LandBezeichnung(IxneDex.BusinessLayer.Admin.Konfiguration.Allgemein.EnumLand.SintMaarten));
        }
    }
}
