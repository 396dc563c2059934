using System;
using System.Linq;
using System.Threading.Tasks;
using Bunit;
using IxneDex.IBE.Blazor.Client.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using Index = IxneDex.IBE.Blazor.Client.Pages.Index;

    /// <summary>
    /// The client's pages (003) rendered with bUnit on the server in the test process: the links
    /// that hand the guest on lead to this booking engine's own routes on the address it is served
    /// from (bUnit's base address http://localhost/).
    /// </summary>
    [Collection("IBE")]
    public class ClientSeitenTests
    {
        private readonly IbeFixture f;

        public ClientSeitenTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public void Startseite_BuchungStornierenFuehrtZurStornierungDieserBuchungsmaschine()
        {
            using BunitContext Context = f.Create_BunitContext();
            string sBasis = Context.Services.GetRequiredService<NavigationManager>().BaseUri;

            IRenderedComponent<Index> Seite = Context.Render<Index>(p => p.Add(o => o.sHotelId, IbeFixture.sHotelId));
            Seite.WaitForState(() => Seite.FindAll(".header-cancellation a").Count > 0, TimeSpan.FromSeconds(60));

            Assert.Equal(sBasis + "cancellation/" + IbeFixture.sHotelId + "/true", Seite.Find(".header-cancellation a").GetAttribute("href"));
        }

        [Fact]
        public async Task QuickCheck_GewaehlteTageOeffnenDenQuickCheckDieserBuchungsmaschine()
        {
            using BunitContext Context = f.Create_BunitContext();
            string sBasis = Context.Services.GetRequiredService<NavigationManager>().BaseUri;
            DateTime Anreise = DateTime.Today.AddDays(240);
            DateTime Abreise = Anreise.AddDays(3);

            IRenderedComponent<QuickCheckQuer> Seite = Context.Render<QuickCheckQuer>(p => p
                .Add(o => o.sHotelId, IbeFixture.sHotelId)
                .Add(o => o.showDeparture, true)
                .Add(o => o.showChildren, false)
                .Add(o => o.showBookingCode, false));
            Seite.WaitForState(() => Seite.FindAll("#Anreise").Count > 0, TimeSpan.FromSeconds(60));

            // the picker writes the chosen days into the fields, then the guest checks availability
            await Seite.Find("#Anreise").ChangeAsync(Anreise.ToString("dd.MM.yyyy"));
            await Seite.Find("#Abreise").ChangeAsync(Abreise.ToString("dd.MM.yyyy"));
            await Seite.Find("button").ClickAsync(new MouseEventArgs());

            JSRuntimeInvocation Oeffnen = Context.JSInterop.Invocations["open"].Single();
            Assert.Equal(sBasis + "ibe/" + IbeFixture.sHotelId + "/quickcheck/" + Anreise.ToString("dd-MM-yyyy") + "/" + Abreise.ToString("dd-MM-yyyy") + "/1", Oeffnen.Arguments[0]);
        }
    }
}
