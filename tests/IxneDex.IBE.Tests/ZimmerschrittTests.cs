/*
 * Renders the client's Index page with bUnit, opened through calendar-link parameters, and checks
 * that the room step shows what the server sent. The fixture builds the rendering context. The
 * test waits until the room cards appear, then compares the rooms and rate groups in the page's
 * IBE_Temp with the card markup, matched by room name.
 */
using System;
using System.Linq;
using AngleSharp.Dom;
using Bunit;
using IxneDex.BusinessLayer.IBE.V5;
using Xunit;

namespace IxneDex.IBE.Tests
{
    using IBE = IxneDex.BusinessLayer.IBE.V5.IBE;
    using Index = IxneDex.IBE.Blazor.Client.Pages.Index;

    /// <summary>
    /// The client's page Index (003) rendered with bUnit, its services wired as the client's
    /// Program.cs wires them, on an HttpClient to the server in the test process.
    /// </summary>
    [Collection("IBE")]
    public class ZimmerschrittTests
    {
        private readonly IbeFixture f;

        public ZimmerschrittTests(IbeFixture Fixture)
        {
            f = Fixture;
            IbeFixture.Deutsch();
        }

        [Fact]
        public void Index_ZeigtImZimmerschrittDieKategorienUndPreiseDesServers()
        {
            using BunitContext Context = f.Create_BunitContext();

            // a calendar link with dates and two adults opens directly at the room step
            DateTime Anreise = DateTime.Today.AddDays(50);
            // Dates run from Today+50 for two nights, so start and end are both set; erwachsene 2
            // and kinder 0 give the occupancy the page needs to skip its earlier steps.
            IRenderedComponent<Index> Seite = Context.Render<Index>(p => p
                .Add(o => o.sHotelId, IbeFixture.sHotelId)
                .Add(o => o.start, Anreise.ToString("dd.MM.yyyy"))
                .Add(o => o.end, Anreise.AddDays(2).ToString("dd.MM.yyyy"))
                .Add(o => o.erwachsene, 2)
                .Add(o => o.kinder, 0));
            // Waits for both the step and at least one rendered card, for up to 60 seconds, so the
            // DOM queries below see the cards; on timeout bUnit throws and the test fails.
            Seite.WaitForState(() => Seite.Instance.Schritt == EnumIbeSchritt.Verfuegbarkeiten && Seite.FindAll(".room-item-container").Count > 0, TimeSpan.FromSeconds(60));

            // the server's answer: both demo categories, each rate group with a price
            IBE IBE_Temp = Seite.Instance.IBE_Temp;
            // Both sides are sorted, so the order in which the server lists the rooms does not
            // matter.
            Assert.Equal(new[] { IbeFixture.DoppelzimmerId, IbeFixture.JuniorSuiteId }.OrderBy(o => o), IBE_Temp.List_BuchbareZimmer[0].List_Zimmer.Select(o => o.Id).OrderBy(o => o));
            Assert.Equal(new[] { "Doppelzimmer Classic", "Junior Suite" }, Seite.FindAll(".room-item-room label.font-medium").Select(o => o.TextContent.Trim()).OrderBy(o => o));

            foreach (Zimmer Zimmer_Temp in IBE_Temp.List_BuchbareZimmer[0].List_Zimmer)
            {
                // Finds each room's card by its label text, so room names must be unique; Single
                // fails on zero or two matches.
                IElement Karte = Seite.FindAll(".room-item-container").Single(o => o.QuerySelector(".room-item-room label.font-medium").TextContent.Trim() == Zimmer_Temp.sBezeichnung);
                string[] Raten = Karte.QuerySelectorAll(".room-item-rates > div:not(.d-none)").Select(o => o.TextContent).ToArray();
                // Only rate rows without d-none count as shown, and the expected count is capped
                // at three; for example, five rate groups give three rows.
                Assert.Equal(Math.Min(3, Zimmer_Temp.List_RatenArrangement.Count), Raten.Length);
                for (int i = 0; i < Raten.Length; i++)
                {
                    RatenArrangement RatenArrangement_Temp = Zimmer_Temp.List_RatenArrangement[i];
                    Assert.True(RatenArrangement_Temp.dPreisAb > 0, Zimmer_Temp.sBezeichnung + " / " + RatenArrangement_Temp.sBezeichnung + " without a price");
                    Assert.Contains(RatenArrangement_Temp.sBezeichnung, Raten[i]);
                    // The price appears as dPreisAb formatted with N2 in the current culture,
                    // followed by a space and the currency symbol.
                    Assert.Contains(RatenArrangement_Temp.dPreisAb.ToString("N2") + " " + IBE_Temp.sWaehrungSymbol, Raten[i]);
                }
            }
        }
    }
}
