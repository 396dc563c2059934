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
    }
}
