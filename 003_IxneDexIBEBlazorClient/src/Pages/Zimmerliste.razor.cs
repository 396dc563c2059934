/*
 * Renders the room choice for one unit of the booking and turns a clicked rate into that unit's
 * selection. The parent passes the shared IBE object and this unit's BuchbareZimmer. This
 * component changes flags and prices on those same objects in place, then hands the IBE back
 * through UpdateIBE and NextStep. The three details fields are the only state the component keeps
 * itself. ShowDetails sets them, ChangeRate clears them, and BuildRenderTree reads them on each
 * render to decide which card gets a ZimmerDetails panel below it.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// The rooms offered for one unit (one BuchbareZimmer of the booking), each drawn as a
    /// ZimmerElement. "Zimmerdetails" or a rate group with several rates opens ZimmerDetails below
    /// the card. Choosing a rate marks room, rate group and rate as the unit's choice and moves
    /// the booking on to the extra services; Index decides from there which unit comes next.
    /// </summary>
    public class Zimmerliste : ComponentBase
    {
        /// <summary>
        /// Zero-based position of this unit in the booking; it builds the element id, and plus one
        /// it gives the unit number in the heading.
        /// </summary>
        [Parameter]
        public int RoomIndex { get; set; }

        /// <summary>
        /// Booking state shared with the parent; ChangeRate writes enumSchritt on it and passes
        /// this same object to both UpdateIBE and NextStep.
        /// </summary>
        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        /// <summary>
        /// The unit rendered here; its List_Zimmer is walked both to draw the cards and to reset
        /// the selection flags, and ChangeRate writes the chosen rate's totals onto it.
        /// </summary>
        [Parameter]
        public BuchbareZimmer BuchbareZimmer_Temp { get; set; }

        [Parameter]
        public EnumIbeSchritt Schritt { get; set; }

        [Parameter]
        public EventCallback<(EnumIbeSchritt, IxneDex.BusinessLayer.IBE.V5.IBE)> NextStep { get; set; }

        [Parameter]
        public EventCallback<IxneDex.BusinessLayer.IBE.V5.IBE> UpdateIBE { get; set; }

        [Parameter]
        public EventCallback<EnumIbeSchritt> UpdateSchritt { get; set; }

        [Parameter]
        public bool collapseNavMenu { get; set; }

        [Parameter]
        public EventCallback<bool> UpdateNavMenu { get; set; }

        [Inject]
        private IStringLocalizer<Resources.App> Localizer { get; set; }

        [Inject]
        public IJSHelper JSHelper { get; set; }

        /// <summary>
        /// The room whose details are open, with the board and package of the clicked rate group
        /// (Guid.Empty for both when opened from the card itself). Null when no details are open.
        /// </summary>
        private Zimmer detailsZimmer;
        /// <summary>
        /// Together with detailsArrangementId this tells which rate group of detailsZimmer opened
        /// the panel. A click on another group of the same room therefore switches the panel
        /// instead of closing it.
        /// </summary>
        private Guid detailsVerpflegungId;
        private Guid detailsArrangementId;

        /// <summary>
        /// Bound to ZimmerElement's ShowDetails callback; it only changes fields, and the re-render
        /// Blazor runs after an EventCallback handler shows or hides ZimmerDetails. Example:
        /// clicking group A and then group B of one room moves the panel from A to B, and clicking
        /// B again closes it.
        /// </summary>
        private Task ShowDetails((Zimmer Zimmer_Temp, Guid VerpflegungId, Guid ArrangementId) auswahl)
        {
            // A second click on the same room closes its details again.
            if (ReferenceEquals(detailsZimmer, auswahl.Zimmer_Temp) && detailsVerpflegungId == auswahl.VerpflegungId && detailsArrangementId == auswahl.ArrangementId)
            {
                // Only detailsZimmer is cleared; the two ids keep their old values, and
                // BuildRenderTree checks detailsZimmer before it uses them.
                detailsZimmer = null;
            }
            else
            {
                detailsZimmer = auswahl.Zimmer_Temp;
                detailsVerpflegungId = auswahl.VerpflegungId;
                detailsArrangementId = auswahl.ArrangementId;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only one room, one rate group and one rate can be active per unit, so every other flag
        /// of the unit is cleared first.
        /// </summary>
        private async Task ChangeRate(Zimmer zimmer, RatenArrangement ratenArrangement, Raten raten)
        {
            // Rooms whose List_RatenArrangement is null, and groups whose List_Raten is null,
            // still get their own flag cleared; only their inner loop is skipped, so the walk goes
            // on to the remaining entries.
            foreach (Zimmer zi in BuchbareZimmer_Temp.List_Zimmer)
            {
                zi.bAktiv = false;
                if (zi.List_RatenArrangement == null)
                {
                    continue;
                }
                foreach (RatenArrangement ra in zi.List_RatenArrangement)
                {
                    ra.bAktiv = false;
                    if (ra.List_Raten == null)
                    {
                        continue;
                    }
                    foreach (Raten r in ra.List_Raten)
                    {
                        r.bAktiv = false;
                    }
                }
            }

            // Set only after the reset pass; in the other order the reset would clear the new
            // choice as well.
            zimmer.bAktiv = true;
            ratenArrangement.bAktiv = true;
            raten.bAktiv = true;

            // The unit takes over the chosen rate's full and discounted totals, so it always
            // carries the price of its current choice; choosing another rate overwrites both
            // values.
            BuchbareZimmer_Temp.dGesamtpreis = raten.dGesamtpreis;
            BuchbareZimmer_Temp.dGesamtpreisRabatt = raten.dGesamtpreisRabatt;

            // Closes any open details panel on this list once a rate has been chosen.
            detailsZimmer = null;

            // The step is set on the shared object before both callbacks, so the parent receives
            // it already at Extraleistung. UpdateIBE is awaited before NextStep, so the parent
            // holds the updated booking before it moves on.
            IBE_Temp.enumSchritt = EnumIbeSchritt.Extraleistung;
            await UpdateIBE.InvokeAsync(IBE_Temp);
            await NextStep.InvokeAsync((EnumIbeSchritt.Extraleistung, IBE_Temp));
        }

        /// <summary>
        /// Sequence numbers are fixed per source position, not per loop pass. The repeated
        /// ZimmerElement and ZimmerDetails entries are therefore matched by their SetKey values
        /// when the tree is diffed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "room-list d-flex flex-column");
            // RoomIndex in the id keeps each unit's list addressable on its own when several units
            // are shown on one page.
            builder.AddAttribute(2, "id", "area-room-list-" + RoomIndex.ToString());

            // Heading: unit number (only when several units are booked) and its occupancy.
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "room-list-header p-3 text-uppercase font-semibold");
            builder.OpenElement(5, "label");
            // Example: with BuchenMehrererZimmer set and RoomIndex 1, the heading starts with the
            // localized Zimmer text followed by " 2: ". With a single unit it starts directly with
            // the adult count.
            builder.AddContent(6, IBE_Temp.BuchenMehrererZimmer ? Localizer["Zimmer"].Value + " " + (RoomIndex + 1).ToString() + ": " : "");
            builder.AddContent(7, BuchbareZimmer_Temp.iAnzahlErwachsene);
            builder.AddContent(8, " ");
            // Exactly one adult takes the singular text, and any other count (zero included) takes
            // the plural; bBezeichnungPersonen swaps the adult wording for the person wording.
            builder.AddContent(9, (BuchbareZimmer_Temp.iAnzahlErwachsene == 1
                ? (IBE_Temp.bBezeichnungPersonen ? Localizer["Person"] : Localizer["Erwachsener"])
                : (IBE_Temp.bBezeichnungPersonen ? Localizer["Personen"] : Localizer["Erwachsene"])).Value);
            // The children part is written only for a positive count; for example 1 child appends
            // ", 1 " and the Kind text.
            if (BuchbareZimmer_Temp.iAnzahlKinder > 0)
            {
                builder.AddContent(10, ", " + BuchbareZimmer_Temp.iAnzahlKinder.ToString() + " ");
                builder.AddContent(11, (BuchbareZimmer_Temp.iAnzahlKinder == 1 ? Localizer["Kind"] : Localizer["Kinder"]).Value);
            }
            builder.CloseElement();
            builder.CloseElement();

            // A null list and an empty list both show the no-availability text instead of cards.
            if (BuchbareZimmer_Temp.List_Zimmer == null || BuchbareZimmer_Temp.List_Zimmer.Count == 0)
            {
                builder.OpenElement(12, "div");
                builder.AddAttribute(13, "class", "room-list-empty p-3");
                builder.AddContent(14, Localizer["KeineVerfuegbarkeit"].Value);
                builder.CloseElement();
            }
            else
            {
                // nummer counts only the rooms that are listed. Example: for rooms A (no rates), B
                // and C, the cards are numbered 1 and 2.
                int nummer = 0;
                foreach (Zimmer zimmer in BuchbareZimmer_Temp.List_Zimmer)
                {
                    // Rooms without any rate cannot be booked and are not listed.
                    if (zimmer.List_RatenArrangement == null || zimmer.List_RatenArrangement.Count == 0)
                    {
                        continue;
                    }
                    nummer++;
                    // Per-iteration local, so each ChangeRate lambda below is bound to this room.
                    Zimmer zimmerAuswahl = zimmer;
                    // Reference comparison: the panel belongs to this exact Zimmer object, not to
                    // any room with equal values.
                    bool details = ReferenceEquals(detailsZimmer, zimmer);

                    builder.OpenComponent<ZimmerElement>(15);
                    // Keying by the room object keeps each card's component instance tied to its
                    // room when the list changes between renders.
                    builder.SetKey(zimmer);
                    builder.AddAttribute(16, "Zimmer_Temp", zimmer);
                    builder.AddAttribute(17, "sWaehrungSymbol", IBE_Temp.sWaehrungSymbol);
                    builder.AddAttribute(18, "nummer", nummer);
                    builder.AddAttribute(19, "anzahlNaechte", IBE_Temp.iAnzahlNaechte);
                    builder.AddAttribute(20, "isShowDetails", details);
                    builder.AddAttribute(21, "showAlwaysDetails", IBE_Temp.bAngebotdetailsImmerAnzeigen);
                    builder.AddAttribute(22, "ShowDetails", EventCallback.Factory.Create<(Zimmer Zimmer_Temp, Guid VerpflegungId, Guid ArrangementId)>(this, ShowDetails));
                    // ZimmerElement reports only the rate group and the rate; the room comes from
                    // the captured zimmerAuswahl.
                    builder.AddAttribute(23, "ChangeRate", EventCallback.Factory.Create<(RatenArrangement ratenArrangement, Raten raten)>(this, auswahl => ChangeRate(zimmerAuswahl, auswahl.ratenArrangement, auswahl.raten)));
                    builder.CloseComponent();

                    // The panel is rendered directly after its own card, inside the same list
                    // container.
                    if (details)
                    {
                        builder.OpenComponent<ZimmerDetails>(24);
                        // The key holds the room id and both group ids. Switching to another rate
                        // group of the same room therefore yields a new key and a fresh
                        // ZimmerDetails instance rather than the old one with new parameters.
                        builder.SetKey(zimmer.Id.ToString() + "-" + detailsVerpflegungId.ToString() + "-" + detailsArrangementId.ToString());
                        builder.AddAttribute(25, "Zimmer_Temp", zimmer);
                        builder.AddAttribute(26, "sWaehrungSymbol", IBE_Temp.sWaehrungSymbol);
                        builder.AddAttribute(27, "anzahlNaechte", IBE_Temp.iAnzahlNaechte);
                        builder.AddAttribute(28, "VerpflegungId", detailsVerpflegungId);
                        builder.AddAttribute(29, "ArrangementId", detailsArrangementId);
                        // The tuple field names differ from ZimmerElement's, but both callbacks
                        // end in the same ChangeRate call with the captured room.
                        builder.AddAttribute(30, "ChangeRate", EventCallback.Factory.Create<(RatenArrangement RateArrangement_Temp, Raten Rate_Temp)>(this, auswahl => ChangeRate(zimmerAuswahl, auswahl.RateArrangement_Temp, auswahl.Rate_Temp)));
                        builder.CloseComponent();
                    }
                }
            }

            builder.CloseElement();
        }
    }
}
