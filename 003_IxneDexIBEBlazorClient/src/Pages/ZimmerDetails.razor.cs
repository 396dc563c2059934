/*
 * Renders a room's detail panel by building the render tree by hand: the name and HTML
 * description, a picture carousel, the list of amenities that are present, and an accordion of
 * rate groups, each holding its rates with prices and a select button. BuildRenderTree calls the
 * helpers in a fixed nesting order. Every helper reads the Zimmer_Temp parameter, and they share
 * the currency symbol, the night count and the scope attribute. The VerpflegungId and
 * ArrangementId parameters decide which accordion panels start expanded. A rate's button passes
 * that group and rate back to the parent through ChangeRate. After the first render, JSHelper
 * scrolls the page to the panel.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    public class ZimmerDetails : ComponentBase
    {
        /// <summary>
        /// Attribute name set with no value on every rendered element. The literal markup strings
        /// further down spell it out by hand, so they must be edited along with this constant or
        /// those elements will lose it.
        /// </summary>
        private const string ScopeAttribute = "zimmerDetails";

        /// <summary>
        /// Prefix joined to each picture's sPfad and to the placeholder file name when no pictures
        /// exist.
        /// </summary>
        private const string ImageBaseUrl = "https://images.booking.example/Images/";

        [Inject]
        private IStringLocalizer<Resources.App> Localizer { get; set; }

        [Parameter]
        public Zimmer Zimmer_Temp { get; set; }

        [Parameter]
        public string sWaehrungSymbol { get; set; }

        [Parameter]
        public int anzahlNaechte { get; set; }

        [Parameter]
        public Guid VerpflegungId { get; set; }

        [Parameter]
        public Guid ArrangementId { get; set; }

        [Parameter]
        public EventCallback<(RatenArrangement RateArrangement_Temp, Raten Rate_Temp)> ChangeRate { get; set; }

        [Inject]
        public IJSHelper JSHelper { get; set; }

        /// <summary>
        /// Index of the carousel slide and indicator marked active. It starts at 0, and a value
        /// outside 0..Count-1 leaves no slide active.
        /// </summary>
        public int PictureIndex { get; set; }

        /// <summary>
        /// Packs the clicked group and rate into the tuple that ChangeRate expects and awaits the
        /// parent's handler. If the parent bound no handler, the call completes without doing
        /// anything.
        /// </summary>
        private async Task OnChangeRate(RatenArrangement RateArrangement_Temp, Raten Rate_Temp)
        {
            await ChangeRate.InvokeAsync((RateArrangement_Temp, Rate_Temp));
        }

        protected override async Task OnParametersSetAsync()
        {
            StateHasChanged();
        }

        /// <summary>
        /// The id passed here must match the id set on the outer div in BuildRenderTree. Scrolling
        /// happens on the first render only, so later re-renders leave the page position alone.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                await JSHelper.ScrollToElement("area-room-details");
            }
        }

        /// <summary>
        /// Opens the outer container and an inner wrapper. Description and carousel go inside the
        /// content div, and facilities and rates follow as its siblings. Each OpenElement needs a
        /// matching CloseElement or the tree nests wrongly. Each source position keeps a constant
        /// sequence number, and each helper uses its own range so that Blazor's diff can match
        /// frames between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "room-details-container text-start");
            builder.AddAttribute(2, "id", "area-room-details");
            builder.AddAttribute(3, ScopeAttribute);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, ScopeAttribute);

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "room-details-content");
            builder.AddAttribute(8, ScopeAttribute);
            BuildDescription(builder);
            BuildCarousel(builder);
            builder.CloseElement();

            BuildFacilities(builder);
            BuildRates(builder);

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Renders the room name as escaped text. The description is cast to MarkupString, so any
        /// HTML it contains goes into the page as markup rather than text.
        /// </summary>
        private void BuildDescription(RenderTreeBuilder builder)
        {
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "room-details");
            builder.AddAttribute(11, ScopeAttribute);

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, ScopeAttribute);
            builder.OpenElement(14, "label");
            builder.AddAttribute(15, "class", "text-uppercase font-bold");
            builder.AddAttribute(16, ScopeAttribute);
            builder.AddContent(17, Zimmer_Temp.sBezeichnung);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "room-details-description");
            builder.AddAttribute(21, ScopeAttribute);
            builder.OpenElement(22, "label");
            builder.AddAttribute(23, ScopeAttribute);
            builder.AddContent(24, (MarkupString)Zimmer_Temp.sBeschreibung);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Emits a Bootstrap carousel. With pictures present it builds one indicator and one slide
        /// per picture. With a null or empty list it writes a fixed single-slide placeholder
        /// instead. The previous and next controls are written in both cases.
        /// </summary>
        private void BuildCarousel(RenderTreeBuilder builder)
        {
            bool hasPictures = Zimmer_Temp.List_Bilder != null && Zimmer_Temp.List_Bilder.Count > 0;

            builder.OpenElement(26, "div");
            builder.AddAttribute(27, "class", "room-pictures");
            builder.AddAttribute(28, ScopeAttribute);
            builder.OpenElement(29, "div");
            builder.AddAttribute(30, "id", "carouselPictures");
            builder.AddAttribute(31, "class", "carousel slide");
            builder.AddAttribute(32, "data-ride", "carousel");
            builder.AddAttribute(33, ScopeAttribute);

            if (hasPictures)
            {
                builder.OpenElement(34, "ol");
                builder.AddAttribute(35, "class", "carousel-indicators");
                builder.AddAttribute(36, ScopeAttribute);
                // Indicators and slides come from two loops over the same list, so indicator i
                // always targets slide i.
                for (int i = 0; i < Zimmer_Temp.List_Bilder.Count; i++)
                {
                    builder.OpenElement(37, "li");
                    builder.AddAttribute(38, "data-target", "#carouselPictures");
                    builder.AddAttribute(39, "data-slide-to", i);
                    builder.AddAttribute(40, "class", i == PictureIndex ? "active" : "");
                    builder.AddAttribute(41, ScopeAttribute);
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "class", "carousel-inner");
                builder.AddAttribute(44, ScopeAttribute);
                for (int i = 0; i < Zimmer_Temp.List_Bilder.Count; i++)
                {
                    builder.OpenElement(45, "div");
                    builder.AddAttribute(46, "class", i == PictureIndex ? "active carousel-item" : "carousel-item");
                    builder.AddAttribute(47, ScopeAttribute);
                    builder.OpenElement(48, "img");
                    builder.AddAttribute(49, "class", "d-block w-100");
                    builder.AddAttribute(50, "src", ImageBaseUrl + Zimmer_Temp.List_Bilder[i].sPfad);
                    builder.AddAttribute(51, ScopeAttribute);
                    builder.CloseElement();
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            else
            {
                // Fallback slide, already marked active, so the carousel still shows one image.
                builder.AddMarkupContent(52, "<div class=\"carousel-inner\" zimmerDetails><div class=\"carousel-item active\" zimmerDetails><img class=\"d-block w-100\" src=\"" + ImageBaseUrl + "no_image_800x500.jpg\" zimmerDetails></div></div>");
            }

            builder.AddMarkupContent(53, "<a class=\"carousel-control-prev\" href=\"#carouselPictures\" role=\"button\" data-slide=\"prev\" zimmerDetails><span class=\"carousel-control-prev-icon\" aria-hidden=\"true\" zimmerDetails></span></a>\r\n");
            builder.AddMarkupContent(54, "<a class=\"carousel-control-next\" href=\"#carouselPictures\" role=\"button\" data-slide=\"next\" zimmerDetails><span class=\"carousel-control-next-icon\" aria-hidden=\"true\" zimmerDetails></span></a>");

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Pairs each amenity flag with its resource key. The array order is the display order.
        /// </summary>
        private void BuildFacilities(RenderTreeBuilder builder)
        {
            var facilities = new (bool Vorhanden, string Key)[]
            {
                (Zimmer_Temp.bAllergikerbettwaesche, "Allergikerbettwaesche"),
                (Zimmer_Temp.bBadewanne, "Badewanne"),
                (Zimmer_Temp.bBalkon, "Balkon"),
                (Zimmer_Temp.bBarrierefrei, "Barrierefrei"),
                (Zimmer_Temp.bDoppelbett, "Doppelbett"),
                (Zimmer_Temp.bDusche, "Dusche"),
                (Zimmer_Temp.bEinzelbett, "Einzelbett"),
                (Zimmer_Temp.bFoehn, "Foehn"),
                (Zimmer_Temp.bInternet, "Internet"),
                (Zimmer_Temp.bKaffeemaschine, "Kaffeemaschine"),
                (Zimmer_Temp.bKingSizeBett, "KingSizeBett"),
                (Zimmer_Temp.bKlimaanlage, "Klimaanlage"),
                (Zimmer_Temp.bKueche, "Kueche"),
                (Zimmer_Temp.bKuehlschrank, "Kuehlschrank"),
                (Zimmer_Temp.bMikrowelle, "Mikrowelle"),
                (Zimmer_Temp.bMinibar, "Minibar"),
                (Zimmer_Temp.bNichtraucherzimmer, "Nichtraucherzimmer"),
                (Zimmer_Temp.bRaucherzimmer, "Raucherzimmer"),
                (Zimmer_Temp.bSafe, "Safe"),
                (Zimmer_Temp.bSauna, "Sauna"),
                (Zimmer_Temp.bSitzbereich, "Sitzbereich"),
                (Zimmer_Temp.bSpuelmaschine, "Spuelmaschine"),
                (Zimmer_Temp.bTerrasse, "Terrasse"),
                (Zimmer_Temp.bTv, "TV"),
                (Zimmer_Temp.bWaschmaschine, "Waschmaschine"),
                (Zimmer_Temp.bWasserkocher, "Wasserkocher"),
                (Zimmer_Temp.bWhirlpool, "Whirlpool")
            };

            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "room-details-facilities-container");
            builder.AddAttribute(58, ScopeAttribute);

            builder.OpenElement(59, "div");
            builder.AddAttribute(60, "class", "mb-3");
            builder.AddAttribute(61, ScopeAttribute);
            builder.OpenElement(62, "label");
            builder.AddAttribute(63, "class", "text-uppercase");
            builder.AddAttribute(64, ScopeAttribute);
            // The heading is rendered even when no flag is true, which leaves an empty list under
            // it.
            builder.AddContent(65, (string)Localizer["Ausstattung"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(67, "div");
            builder.AddAttribute(68, "class", "room-details-facilities d-flex flex-wrap");
            builder.AddAttribute(69, ScopeAttribute);
            foreach (var facility in facilities)
            {
                // Only amenities whose flag is true get a label. The localizer looks up the text
                // by the key in the array.
                if (!facility.Vorhanden)
                {
                    continue;
                }

                builder.OpenElement(70, "label");
                builder.AddAttribute(71, "class", "d-block");
                builder.AddAttribute(72, ScopeAttribute);
                builder.AddMarkupContent(73, "<span class=\"oi oi-check\" zimmerDetails></span> ");
                builder.AddContent(74, (string)Localizer[facility.Key]);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Builds one accordion card per rate group. Each card's header shows the group name and
        /// its starting price, and its collapsible body lists the group's rates.
        /// </summary>
        private void BuildRates(RenderTreeBuilder builder)
        {
            string zimmerId = Zimmer_Temp.Id.ToString();

            builder.OpenElement(206, "div");
            builder.AddAttribute(207, "class", "room-rates accordion p-3");
            builder.AddAttribute(208, "id", "accordionRates-" + zimmerId);
            builder.AddAttribute(209, ScopeAttribute);

            foreach (RatenArrangement rateArrangement in Zimmer_Temp.List_RatenArrangement)
            {
                // Chooses the expanded panels. With neither id set, only the first group opens;
                // its index 0 is read only inside the loop, so the list has at least one element.
                // Otherwise any group matching a set id opens, so several panels can start open.
                // For example, with VerpflegungId empty and ArrangementId X, exactly the groups
                // whose ArrangementId is X open.
                bool on = (VerpflegungId == Guid.Empty && ArrangementId == Guid.Empty && ReferenceEquals(rateArrangement, Zimmer_Temp.List_RatenArrangement[0]))
                    || (VerpflegungId != Guid.Empty && VerpflegungId == rateArrangement.VerpflegungId)
                    || (ArrangementId != Guid.Empty && ArrangementId == rateArrangement.ArrangementId);

                // Room id, meal id and arrangement id joined with hyphens. This gives the header,
                // button target and collapse body ids that link them. The ids stay distinct within
                // the page as long as no two groups in a room share both ids.
                string suffix = zimmerId + "-" + rateArrangement.VerpflegungId.ToString() + "-" + rateArrangement.ArrangementId.ToString();

                builder.OpenElement(210, "div");
                builder.AddAttribute(211, "class", "card");
                builder.AddAttribute(212, ScopeAttribute);

                builder.OpenElement(213, "div");
                builder.AddAttribute(214, "class", "card-header");
                builder.AddAttribute(215, "id", "header-" + suffix);
                builder.AddAttribute(216, ScopeAttribute);
                builder.OpenElement(217, "button");
                // The collapsed class and aria-expanded mirror the panel's initial open state.
                builder.AddAttribute(218, "class", on ? "btn btn-link text-start" : "btn btn-link text-start collapsed");
                builder.AddAttribute(219, "type", "button");
                builder.AddAttribute(220, "data-toggle", "collapse");
                builder.AddAttribute(221, "data-target", "#collapse-" + suffix);
                builder.AddAttribute(222, "aria-expanded", on ? "true" : "false");
                builder.AddAttribute(223, "aria-controls", "collapseOne");
                builder.AddAttribute(224, ScopeAttribute);
                builder.OpenElement(225, "span");
                builder.AddAttribute(226, "class", "align-self-center font-bold");
                builder.AddAttribute(227, ScopeAttribute);
                builder.AddContent(228, rateArrangement.sBezeichnung);
                builder.CloseElement();
                builder.OpenElement(230, "span");
                builder.AddAttribute(231, "class", "font-bold align-self-center text-end");
                builder.AddAttribute(232, "style", "white-space:nowrap");
                builder.AddAttribute(233, ScopeAttribute);
                builder.AddContent(234, (string)Localizer["Ab"]);
                builder.AddContent(235, " ");
                // N2 gives two decimals with group separators in the current culture, e.g. 1234.5
                // becomes 1,234.50 under an English culture.
                builder.AddContent(236, rateArrangement.dPreisAb.ToString("N2"));
                builder.AddContent(237, " ");
                builder.AddContent(238, sWaehrungSymbol);
                builder.CloseElement();
                builder.AddMarkupContent(239, "\r\n<span class=\"oi ms-2 align-self-center text-end\" zimmerDetails></span>");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(241, "div");
                builder.AddAttribute(242, "class", on ? "collapse show" : "collapse");
                builder.AddAttribute(243, "id", "collapse-" + suffix);
                builder.AddAttribute(244, "aria-labelledby", "header-" + suffix);
                // data-parent ties every panel to this room's accordion, so Bootstrap closes the
                // other panels when one opens.
                builder.AddAttribute(245, "data-parent", "#accordionRates-" + zimmerId);
                builder.AddAttribute(246, ScopeAttribute);
                builder.OpenElement(247, "div");
                builder.AddAttribute(248, "class", "card-body");
                builder.AddAttribute(249, ScopeAttribute);
                foreach (Raten rate in rateArrangement.List_Raten)
                {
                    BuildRate(builder, rateArrangement, rate);
                }
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders one rate: its name and per-night price, an optional description, its conditions,
        /// the total price, and the select button.
        /// </summary>
        private void BuildRate(RenderTreeBuilder builder, RatenArrangement rateArrangement, Raten rate)
        {
            // Uses the discounted total when it is positive and the full total otherwise. For
            // example, totals of 300 and 270 give a preis of 270.
            double preis = rate.dGesamtpreis;
            if (rate.dGesamtpreisRabatt > 0d)
            {
                preis = rate.dGesamtpreisRabatt;
            }

            builder.OpenElement(250, "div");
            builder.AddAttribute(251, "class", rate.bAktiv ? "p-3 rate-active" : "p-3");
            builder.AddAttribute(252, ScopeAttribute);

            builder.OpenElement(253, "div");
            builder.AddAttribute(254, "class", "room-rate-header d-flex mb-3");
            builder.AddAttribute(255, ScopeAttribute);
            builder.OpenElement(256, "div");
            builder.AddAttribute(257, ScopeAttribute);
            builder.OpenElement(258, "label");
            builder.AddAttribute(259, "class", "text-uppercase");
            builder.AddAttribute(260, ScopeAttribute);
            builder.AddContent(261, rate.sBezeichnung);
            builder.AddContent(262, " ");
            // The suffix appears in parentheses only when it has visible text.
            builder.AddContent(263, !string.IsNullOrWhiteSpace(rate.sBezeichnungZusatz) ? "(" + rate.sBezeichnungZusatz + ")" : "");
            builder.CloseElement();
            builder.OpenElement(265, "label");
            builder.AddAttribute(266, "class", "text-nowrap d-block");
            builder.AddAttribute(267, ScopeAttribute);
            builder.AddContent(268, (string)Localizer["PreisProNacht"]);
            builder.AddContent(269, " ");
            // Per-night price is preis divided by the night count and rounded to cents. For
            // example, 270 over 3 nights gives 90.00. A night count of 0 gives Infinity, or NaN
            // for a zero price, because the division is done in double.
            builder.AddContent(270, Math.Round(preis / anzahlNaechte, 2).ToString("N2"));
            builder.AddContent(271, " ");
            builder.AddContent(272, sWaehrungSymbol);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(274, "div");
            builder.AddAttribute(275, "class", "room-rate-description");
            builder.AddAttribute(276, ScopeAttribute);
            // The rate description is shown only for groups with a non-empty ArrangementId. It is
            // inserted as raw markup and followed by a rule.
            if (rateArrangement.ArrangementId != Guid.Empty && !string.IsNullOrWhiteSpace(rate.sBeschreibung))
            {
                builder.OpenElement(277, "label");
                builder.AddAttribute(278, "class", "me-3");
                builder.AddAttribute(279, ScopeAttribute);
                builder.AddContent(280, (MarkupString)rate.sBeschreibung);
                builder.CloseElement();
                builder.AddMarkupContent(281, "\r\n<hr class=\"me-3\" zimmerDetails>");
            }
            // Base sequences step by 5 because BuildCondition uses base to base+4. For example,
            // 282 covers 282 to 286, so the four calls never overlap.
            BuildCondition(builder, 282, "me-3 d-flex", rate.sBuchungsgarantie);
            BuildCondition(builder, 287, "me-3 d-flex", rate.sRabatt);
            BuildCondition(builder, 292, "me-3 d-flex", rate.sStornofrist);
            BuildCondition(builder, 297, "d-flex", rate.sVorauszahlung);
            builder.CloseElement();

            builder.OpenElement(303, "div");
            builder.AddAttribute(304, "class", "text-end room-rate-price");
            builder.AddAttribute(305, ScopeAttribute);
            builder.OpenElement(306, "label");
            builder.AddAttribute(307, "class", "font-bold d-block");
            builder.AddAttribute(308, ScopeAttribute);
            builder.AddContent(309, preis.ToString("N2"));
            builder.AddContent(310, " ");
            builder.AddContent(311, sWaehrungSymbol);
            builder.CloseElement();
            // When a discount applies, the full total appears under the discounted one with a line
            // through it, e.g. 270.00 in bold above 300.00.
            if (rate.dGesamtpreisRabatt > 0d)
            {
                builder.OpenElement(312, "label");
                builder.AddAttribute(313, "class", "d-block");
                builder.AddAttribute(314, "style", "text-decoration:line-through; font-size: 10pt");
                builder.AddAttribute(315, ScopeAttribute);
                builder.AddContent(316, rate.dGesamtpreis.ToString("N2"));
                builder.AddContent(317, " ");
                builder.AddContent(318, sWaehrungSymbol);
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.OpenElement(320, "div");
            builder.AddAttribute(321, "class", "room-rate-button d-flex");
            builder.AddAttribute(322, ScopeAttribute);
            builder.OpenElement(323, "button");
            // The lambda captures this iteration's group and rate, so each button reports its own
            // pair. Using this as the receiver makes the component re-render after the handler
            // finishes.
            builder.AddAttribute(324, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnChangeRate(rateArrangement, rate)));
            builder.AddAttribute(325, "class", "font-semibold text-uppercase");
            builder.AddAttribute(326, ScopeAttribute);
            builder.AddContent(327, (string)Localizer["Waehlen"]);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Skips null, empty or whitespace-only text. Otherwise it writes a check icon followed by
        /// the text as escaped content. It uses five consecutive sequence numbers starting at the
        /// one passed in.
        /// </summary>
        private static void BuildCondition(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            builder.OpenElement(sequence, "label");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, ScopeAttribute);
            builder.AddMarkupContent(sequence + 3, "<span class=\"oi oi-check me-1\" zimmerDetails></span> ");
            builder.AddContent(sequence + 4, text);
            builder.CloseElement();
        }
    }
}
