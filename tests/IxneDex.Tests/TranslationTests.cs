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
            Assert.Equal("Reservierungsnummer", IxneDex.Translation.IBE.Beschriftung.Reservierungsnummer);
        }
    }
}
