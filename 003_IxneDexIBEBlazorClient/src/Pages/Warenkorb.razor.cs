/*
 * Renders the booking cart sidebar from a booking object and step number passed in by the parent,
 * and lets the user jump back to earlier steps. OnParametersSet builds the children's-age summary
 * and zeroes the running total. BuildRenderTree then walks the active rooms, rate arrangements,
 * rates and extras, adding each price to the total as it writes the markup, and shows the total
 * only if it ends above zero. Which sections appear depends on how Schritt compares with
 * EnumIbeSchritt.AnAbreise. GoToCalendar clears the dates on the shared booking object and passes
 * it to UpdateIBE, and both edit handlers request a step change through UpdateSchritt.
 */
using IxneDex.BusinessLayer.IBE.V5;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    public class Warenkorb : ComponentBase
    {
        /// <summary>
        /// Current booking step. Arrival, departure, promo code and room details need a value above
        /// AnAbreise, and the offer line needs one at or below it; the ordering comes from the
        /// enum's underlying values.
        /// </summary>
        [Parameter]
        public EnumIbeSchritt Schritt { get; set; }

        /// <summary>
        /// Booking state read by every section of the cart. GoToCalendar changes its Anreise and
        /// Abreise in place before passing the same instance to UpdateIBE.
        /// </summary>
        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        /// <summary>
        /// Receives the booking object after GoToCalendar has cleared its dates.
        /// </summary>
        [Parameter]
        public EventCallback<IxneDex.BusinessLayer.IBE.V5.IBE> UpdateIBE { get; set; }

        /// <summary>
        /// Receives the step to switch to when an edit icon is clicked: Home for the guest rows and
        /// AnAbreise for the date rows.
        /// </summary>
        [Parameter]
        public EventCallback<EnumIbeSchritt> UpdateSchritt { get; set; }

        [Parameter]
        public EventCallback<bool> UpdateNavMenu { get; set; }

        /// <summary>
        /// Drives both CSS helper properties below, which decide whether the cart content is shown
        /// collapsed.
        /// </summary>
        [Parameter]
        public bool collapseNavMenu { get; set; }

        /// <summary>
        /// Running total in the booking's currency. OnParametersSet zeroes it and BuildRenderTree
        /// adds each shown room price and extra to it, so its value comes from the most recent
        /// render.
        /// </summary>
        public double dGesamtpreis { get; set; }
        public double dGesamtpreisRabatt { get; set; }

        /// <summary>
        /// Comma-separated children's ages followed by the localized word for years, wrapped in
        /// parentheses. It stays empty when there are no children or no active room lists an age.
        /// </summary>
        public string sAlterKinder { get; set; }

        /// <summary>
        /// Supplies every visible label by resource key. The Value of each lookup is taken when
        /// plain text is needed.
        /// </summary>
        [Inject]
        private IStringLocalizer<IxneDex.IBE.Blazor.Client.Resources.App> Localizer { get; set; }

        /// <summary>
        /// Appended to the outer div's class list. When the menu is not collapsed it returns null,
        /// and string concatenation turns that into nothing, leaving only a trailing space.
        /// </summary>
        private string CartCssClass
        {
            get
            {
                if (collapseNavMenu)
                    return "collapsePosition";

                return null;
            }
        }

        /// <summary>
        /// Class applied to each content block, so that one flag can hide them all. Callers test
        /// for null or whitespace to fall back to the expanded layout.
        /// </summary>
        private string CartContentCssClass
        {
            get
            {
                if (collapseNavMenu)
                    return "collapse";

                return null;
            }
        }

        /// <summary>
        /// Recomputes the values derived from the parameters each time the parent passes parameters
        /// in. The totals are reset here because BuildRenderTree only adds to them.
        /// </summary>
        protected override void OnParametersSet()
        {
            dGesamtpreis = 0;
            dGesamtpreisRabatt = 0;
            sAlterKinder = "";

            // Ages are only collected when the booking has at least one child. Otherwise
            // sAlterKinder stays empty and the children row is not rendered at all.
            if (IBE_Temp.iGesamtKinder > 0)
            {
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    // Only active rooms contribute. Each room lists ages in numbered fields, and
                    // the chain below reads as many of them as iAnzahlKinder says, up to ten. For
                    // example, 3 children reads iAlterKind1 to iAlterKind3, and any count above 10
                    // still stops at iAlterKind10.
                    for (int x = 0; x < IBE_Temp.List_BuchbareZimmer.Count; x++)
                    {
                        if (IBE_Temp.List_BuchbareZimmer[x].bAktiv)
                        {
                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 0)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind1.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 1)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind2.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 2)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind3.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 3)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind4.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 4)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind5.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 5)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind6.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 6)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind7.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 7)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind8.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 8)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind9.ToString() + ", ";

                            if (IBE_Temp.List_BuchbareZimmer[x].iAnzahlKinder > 9)
                                sAlterKinder += IBE_Temp.List_BuchbareZimmer[x].iAlterKind10.ToString() + ", ";
                        }
                    }
                }

                // The check keeps Substring from running on an empty string, which would throw for
                // a negative length when no active room contributed an age.
                if (!string.IsNullOrWhiteSpace(sAlterKinder))
                {
                    // Removes the trailing ", " left by the last age appended. For example, rooms
                    // with ages 4 and 7 and a second room with age 10 build "4, 7, 10, ", which
                    // becomes "4, 7, 10" and then "(4, 7, 10 " plus the localized years word plus
                    // ")".
                    sAlterKinder = sAlterKinder.Substring(0, sAlterKinder.Length - 2);
                    sAlterKinder = "(" + sAlterKinder + " " + Localizer["Jahre"] + ")";
                }
            }
        }

        /// <summary>
        /// Handler for the edit icons on the adult and child rows. It only asks the parent to
        /// switch to the Home step and leaves the booking object unchanged.
        /// </summary>
        private async Task GoToHome()
        {
            await UpdateSchritt.InvokeAsync(EnumIbeSchritt.Home);
        }

        /// <summary>
        /// Handler for the edit icons on the arrival and departure rows. Setting both dates to
        /// DateTime.MinValue marks them as unset, which is the value the arrival and departure
        /// blocks test for.
        /// </summary>
        private async Task GoToCalendar()
        {
            IBE_Temp.Anreise = DateTime.MinValue;
            IBE_Temp.Abreise = DateTime.MinValue;

            // The changed booking is sent before the step change, so the parent holds the cleared
            // dates by the time it is asked to switch to AnAbreise.
            await UpdateIBE.InvokeAsync(IBE_Temp);
            await UpdateSchritt.InvokeAsync(EnumIbeSchritt.AnAbreise);
        }

        /// <summary>
        /// Builds the markup by hand with fixed sequence numbers. Blazor's diffing matches frames
        /// by these numbers, so each call site keeps its own number even inside conditions and
        /// loops, and loop iterations reuse the same numbers. Every element carries the valueless
        /// warenkorb attribute, including those written as raw markup strings.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // Outer sidebar container. When the menu is collapsed, collapsePosition is added to
            // the base layout classes.
            builder.AddAttribute(1, "class", "cart sidebar d-flex flex-column overflow-hidden " + CartCssClass);
            builder.AddAttribute(2, "id", "area-cart");
            builder.AddAttribute(3, "warenkorb");

            builder.OpenElement(4, "div");
            // Expanded mode uses d-flex. Collapsed mode drops d-flex and adds the collapse class
            // instead, so the content block is not forced to display as flex.
            builder.AddAttribute(5, "class", string.IsNullOrWhiteSpace(CartContentCssClass)
                ? "cart-content d-flex flex-column"
                : "cart-content flex-column " + CartContentCssClass);
            builder.AddAttribute(6, "warenkorb");

            // Überschrift
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", CartContentCssClass);
            builder.AddAttribute(9, "warenkorb");
            builder.OpenElement(10, "label");
            builder.AddAttribute(11, "class", "text-uppercase font-bold d-flex");
            builder.AddAttribute(12, "warenkorb");
            builder.AddMarkupContent(13, "<span class=\"icon-cart icon align-self-center\" warenkorb></span>");
            builder.OpenElement(14, "span");
            builder.AddAttribute(15, "warenkorb");
            builder.AddContent(16, Localizer["Warenkorb"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n\r\n        ");

            // Erwachsene
            builder.OpenElement(18, "div");
            builder.AddAttribute(19, "class", "cart-content-text " + CartContentCssClass);
            builder.AddAttribute(20, "warenkorb");
            builder.OpenElement(21, "label");
            builder.AddAttribute(22, "class", "d-flex");
            builder.AddAttribute(23, "warenkorb");
            builder.AddMarkupContent(24, "<span class=\"icon-person-cart icon align-self-center\" warenkorb></span>");
            builder.OpenElement(25, "span");
            builder.AddAttribute(26, "warenkorb");
            builder.AddContent(27, IBE_Temp.iGesamtErwachsene);
            builder.AddContent(28, " ");
            // The singular label is used only for exactly one adult, and any other count,
            // including zero, gets the plural. bBezeichnungPersonen switches between the person
            // wording and the adult wording, so 1 gives Person or Erwachsener and 3 gives Personen
            // or Erwachsene.
            builder.AddContent(29, (IBE_Temp.iGesamtErwachsene == 1
                ? (IBE_Temp.bBezeichnungPersonen ? Localizer["Person"] : Localizer["Erwachsener"])
                : (IBE_Temp.bBezeichnungPersonen ? Localizer["Personen"] : Localizer["Erwachsene"])).Value);
            builder.CloseElement();
            builder.OpenElement(30, "span");
            builder.AddAttribute(31, "class", "icon-small icon-edit align-self-center");
            // EventCallback.Factory binds the click to this component, so Blazor re-renders the
            // component after GoToHome completes.
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToHome));
            builder.AddAttribute(33, "title", Localizer["PersonenZuruecksetzen"].Value);
            builder.AddAttribute(34, "warenkorb");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Kinder
            if (IBE_Temp.iGesamtKinder > 0)
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "class", "cart-content-text " + CartContentCssClass);
                builder.AddAttribute(37, "warenkorb");
                builder.OpenElement(38, "label");
                builder.AddAttribute(39, "class", "d-flex");
                builder.AddAttribute(40, "warenkorb");
                builder.AddMarkupContent(41, "<span class=\"icon-person-cart icon align-self-center\" warenkorb></span>");
                builder.OpenElement(42, "span");
                builder.AddAttribute(43, "warenkorb");
                // The child count is followed by the age summary prepared in OnParametersSet,
                // which may be empty if no active room supplied ages.
                builder.AddContent(44, IBE_Temp.iGesamtKinder);
                builder.AddContent(45, " ");
                // Exactly one child gets the singular label and any larger count gets the plural.
                // This branch only runs for counts above zero.
                builder.AddContent(46, (IBE_Temp.iGesamtKinder == 1 ? Localizer["Kind"] : Localizer["Kinder"]).Value);
                builder.AddContent(47, " ");
                builder.AddContent(48, sAlterKinder);
                builder.CloseElement();
                builder.OpenElement(49, "span");
                builder.AddAttribute(50, "class", "icon-small icon-edit align-self-center");
                builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToHome));
                builder.AddAttribute(52, "title", Localizer["PersonenZuruecksetzen"].Value);
                builder.AddAttribute(53, "warenkorb");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Anzahl Zimmer
            if (IBE_Temp.List_BuchbareZimmer.Count(x => x.bAktiv) > 1)
            {
                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "class", "cart-content-text " + CartContentCssClass);
                builder.AddAttribute(56, "warenkorb");
                builder.OpenElement(57, "label");
                builder.AddAttribute(58, "class", "d-flex");
                builder.AddAttribute(59, "warenkorb");
                builder.AddMarkupContent(60, "<span class=\"icon-bed icon align-self-center\" warenkorb></span>");
                builder.OpenElement(61, "span");
                builder.AddAttribute(62, "warenkorb");
                builder.AddContent(63, IBE_Temp.List_BuchbareZimmer.Count(x => x.bAktiv));
                builder.AddContent(64, " ");
                builder.AddContent(65, Localizer["Zimmer"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Anreise
            if (IBE_Temp.Anreise != DateTime.MinValue && Schritt > EnumIbeSchritt.AnAbreise)
            {
                builder.OpenElement(66, "div");
                builder.AddAttribute(67, "class", "cart-content-text " + CartContentCssClass);
                builder.AddAttribute(68, "warenkorb");
                builder.OpenElement(69, "label");
                builder.AddAttribute(70, "class", "d-flex");
                builder.AddAttribute(71, "warenkorb");
                builder.AddMarkupContent(72, "<span class=\"icon-arrival icon align-self-center\" warenkorb></span>");
                builder.OpenElement(73, "span");
                builder.AddAttribute(74, "warenkorb");
                builder.AddContent(75, Localizer["Anreise"].Value);
                builder.AddContent(76, ": ");
                // The fixed pattern gives a two-digit day, month and year separated by dots,
                // whatever the current culture.
                builder.AddContent(77, IBE_Temp.Anreise.ToString("dd.MM.yy"));
                builder.CloseElement();
                builder.OpenElement(78, "span");
                builder.AddAttribute(79, "class", "icon-small icon-edit align-self-center");
                builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToCalendar));
                builder.AddAttribute(81, "title", Localizer["AnreiseZuruecksetzen"].Value);
                builder.AddAttribute(82, "warenkorb");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Abreise
            if (IBE_Temp.Abreise != DateTime.MinValue && Schritt > EnumIbeSchritt.AnAbreise)
            {
                builder.OpenElement(83, "div");
                builder.AddAttribute(84, "class", "cart-content-text " + CartContentCssClass);
                builder.AddAttribute(85, "warenkorb");
                builder.OpenElement(86, "label");
                builder.AddAttribute(87, "class", "d-flex");
                builder.AddAttribute(88, "warenkorb");
                builder.AddMarkupContent(89, "<span class=\"icon-departure icon align-self-center\" warenkorb></span>");
                builder.OpenElement(90, "span");
                builder.AddAttribute(91, "warenkorb");
                builder.AddContent(92, Localizer["Abreise"].Value);
                builder.AddContent(93, ": ");
                builder.AddContent(94, IBE_Temp.Abreise.ToString("dd.MM.yy"));
                builder.CloseElement();
                builder.OpenElement(95, "span");
                builder.AddAttribute(96, "class", "icon-small icon-edit align-self-center");
                builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoToCalendar));
                builder.AddAttribute(98, "title", Localizer["AbreiseZuruecksetzen"].Value);
                builder.AddAttribute(99, "warenkorb");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Promotioncode
            if (!string.IsNullOrWhiteSpace(IBE_Temp.sBuchungsCode) && Schritt > EnumIbeSchritt.AnAbreise)
            {
                builder.OpenElement(100, "div");
                builder.AddAttribute(101, "class", "cart-content-text " + CartContentCssClass);
                builder.AddAttribute(102, "warenkorb");
                builder.OpenElement(103, "label");
                builder.AddAttribute(104, "class", "d-flex");
                builder.AddAttribute(105, "warenkorb");
                builder.OpenElement(106, "span");
                builder.AddAttribute(107, "warenkorb");
                builder.AddContent(108, Localizer["Promotioncode"].Value);
                builder.AddContent(109, ": ");
                builder.AddContent(110, IBE_Temp.bBuchungsCodeVorhanden ? IBE_Temp.sBuchungsCode : Localizer["Ungueltig"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Angebot
            if (!string.IsNullOrWhiteSpace(IBE_Temp.sArrangementId) && IBE_Temp.List_Arrangement != null && IBE_Temp.List_Arrangement.Count > 0 && Schritt <= EnumIbeSchritt.AnAbreise)
            {
                builder.OpenElement(111, "div");
                builder.AddAttribute(112, "class", "cart-content-text " + CartContentCssClass);
                builder.AddAttribute(113, "warenkorb");
                builder.OpenElement(114, "label");
                builder.AddAttribute(115, "class", "d-flex");
                builder.AddAttribute(116, "warenkorb");
                builder.OpenElement(117, "span");
                builder.AddAttribute(118, "warenkorb");
                builder.AddContent(119, Localizer["Angebot"].Value);
                builder.AddContent(120, ": ");
                builder.AddContent(121, IBE_Temp.List_Arrangement[0].sBezeichnung);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(122, "hr");
            builder.AddAttribute(123, "class", CartContentCssClass);
            builder.AddAttribute(124, "warenkorb");
            builder.CloseElement();
            builder.AddMarkupContent(125, "\r\n\r\n        ");

            // Gebuchte Zimmer
            builder.OpenElement(126, "div");
            // Scrollable middle area that takes the remaining height of the flex column, so that a
            // long room list does not push the total and hotel details out of the sidebar.
            builder.AddAttribute(127, "style", "flex:1; overflow-y:auto;");
            builder.AddAttribute(128, "class", CartContentCssClass);
            builder.AddAttribute(129, "warenkorb");

            // Room details and prices are built only after date selection, and only while the room
            // list exists.
            if (Schritt > EnumIbeSchritt.AnAbreise && IBE_Temp.List_BuchbareZimmer != null)
            {
                // Numbers active rooms from 1 in list order. It counts every active room even if
                // that room ends up with no active rate to display.
                int iZimmerNr = 0;

                foreach (BuchbareZimmer buchbareZimmer in IBE_Temp.List_BuchbareZimmer)
                {
                    if (!buchbareZimmer.bAktiv)
                        continue;

                    iZimmerNr++;

                    if (buchbareZimmer.List_Zimmer != null)
                    {
                        foreach (Zimmer zimmer in buchbareZimmer.List_Zimmer)
                        {
                            if (!zimmer.bAktiv || zimmer.List_RatenArrangement == null)
                                continue;

                            foreach (RatenArrangement ratenArrangement in zimmer.List_RatenArrangement)
                            {
                                if (!ratenArrangement.bAktiv || ratenArrangement.List_Raten == null)
                                    continue;

                                foreach (Raten rate in ratenArrangement.List_Raten)
                                {
                                    if (!rate.bAktiv)
                                        continue;

                                    // The discounted price is used only when it is positive and
                                    // differs from the full price. For example, full 200 with
                                    // discount 180 gives 180, while a discount of 0 or of 200
                                    // gives 200.
                                    double dZimmerpreis = rate.dGesamtpreis;

                                    if (rate.dGesamtpreisRabatt > 0 && rate.dGesamtpreisRabatt != rate.dGesamtpreis)
                                    {
                                        dZimmerpreis = rate.dGesamtpreisRabatt;
                                        dGesamtpreis += rate.dGesamtpreisRabatt;
                                    }
                                    else
                                    {
                                        dGesamtpreis += rate.dGesamtpreis;
                                    }

                                    // Extras are priced only from the step after AnAbreise onward.
                                    // Their cost is added inside the rate loop, so each active
                                    // rate of this room shows and totals the room's extras. For
                                    // example, a rate at 180 with an extra of 15 times quantity 2
                                    // shows 210.
                                    if (Schritt > EnumIbeSchritt.AnAbreise + 1 && buchbareZimmer.List_Extraleistungen != null)
                                    {
                                        foreach (Extraleistung extraleistung in buchbareZimmer.List_Extraleistungen)
                                        {
                                            // Entries with zero or negative quantity are skipped,
                                            // so they neither change the price nor appear in the
                                            // list below.
                                            if (extraleistung.iMenge > 0)
                                            {
                                                dZimmerpreis += extraleistung.dPreis * extraleistung.iMenge;
                                                dGesamtpreis += extraleistung.dPreis * extraleistung.iMenge;
                                            }
                                        }
                                    }

                                    // Header line for this rate showing the room number and the
                                    // price worked out above.
                                    builder.OpenElement(130, "div");
                                    builder.AddAttribute(131, "warenkorb");
                                    builder.OpenElement(132, "div");
                                    builder.AddAttribute(133, "class", "d-flex");
                                    builder.AddAttribute(134, "warenkorb");
                                    builder.OpenElement(135, "span");
                                    builder.AddAttribute(136, "class", "text-uppercase");
                                    builder.AddAttribute(137, "style", "flex:1; padding:0");
                                    builder.AddAttribute(138, "warenkorb");
                                    builder.AddContent(139, Localizer["Zimmer"].Value);
                                    builder.AddContent(140, " ");
                                    builder.AddContent(141, iZimmerNr);
                                    builder.CloseElement();
                                    builder.AddContent(142, " ");
                                    builder.OpenElement(143, "span");
                                    builder.AddAttribute(144, "class", "font-bold text-nowrap ms-2");
                                    builder.AddAttribute(145, "style", "padding:0");
                                    builder.AddAttribute(146, "warenkorb");
                                    // "N2" formats the price with two decimals and group
                                    // separators according to the current culture.
                                    builder.AddContent(147, dZimmerpreis.ToString("N2"));
                                    builder.AddContent(148, " ");
                                    builder.AddContent(149, IBE_Temp.sWaehrungSymbol);
                                    builder.CloseElement();
                                    builder.CloseElement();
                                    builder.CloseElement();

                                    builder.OpenElement(150, "div");
                                    builder.AddAttribute(151, "class", "cart-content-text mt-2 mb-3");
                                    builder.AddAttribute(152, "warenkorb");
                                    builder.OpenElement(153, "table");
                                    builder.AddAttribute(154, "warenkorb");

                                    builder.OpenElement(155, "tr");
                                    builder.AddAttribute(156, "warenkorb");
                                    // Each rate block counts as one unit of the room, so the
                                    // quantity text is fixed at 1x.
                                    builder.AddMarkupContent(157, "<td style=\"vertical-align:baseline\" warenkorb>1x </td>\r\n                                                                ");
                                    builder.OpenElement(158, "td");
                                    builder.AddAttribute(159, "warenkorb");
                                    builder.AddContent(160, zimmer.sBezeichnung);
                                    builder.CloseElement();
                                    builder.CloseElement();
                                    builder.AddMarkupContent(161, "\r\n                                                            ");

                                    builder.OpenElement(162, "tr");
                                    builder.AddAttribute(163, "warenkorb");
                                    builder.AddMarkupContent(164, "<td warenkorb></td>\r\n                                                                ");
                                    builder.OpenElement(165, "td");
                                    builder.AddAttribute(166, "warenkorb");
                                    builder.AddContent(167, ratenArrangement.sBezeichnung);
                                    builder.CloseElement();
                                    builder.CloseElement();

                                    // The extension-nights row appears only when the arrangement
                                    // adds nights. Exactly one night gets the singular label.
                                    if (ratenArrangement.iAnzahlVerlaengerung > 0)
                                    {
                                        builder.OpenElement(168, "tr");
                                        builder.AddAttribute(169, "warenkorb");
                                        builder.OpenElement(170, "td");
                                        builder.AddAttribute(171, "style", "vertical-align:baseline");
                                        builder.AddAttribute(172, "warenkorb");
                                        builder.AddContent(173, ratenArrangement.iAnzahlVerlaengerung.ToString() + "x ");
                                        builder.CloseElement();
                                        builder.AddMarkupContent(174, "\r\n                                                                    ");
                                        builder.OpenElement(175, "td");
                                        builder.AddAttribute(176, "warenkorb");
                                        builder.AddContent(177, (ratenArrangement.iAnzahlVerlaengerung == 1 ? Localizer["Verlaengerungsnacht"] : Localizer["Verlaengerungsnaechte"]).Value);
                                        builder.CloseElement();
                                        builder.CloseElement();
                                    }

                                    // Last row of the block names the selected rate.
                                    builder.OpenElement(178, "tr");
                                    builder.AddAttribute(179, "warenkorb");
                                    builder.AddMarkupContent(180, "<td warenkorb></td>\r\n                                                                ");
                                    builder.OpenElement(181, "td");
                                    builder.AddAttribute(182, "warenkorb");
                                    builder.AddContent(183, Localizer["Rate"].Value);
                                    builder.AddContent(184, ": ");
                                    builder.AddContent(185, rate.sBezeichnung);
                                    builder.CloseElement();
                                    builder.CloseElement();

                                    builder.CloseElement();
                                    builder.CloseElement();
                                }
                            }
                        }
                    }

                    // Lists the room's extras after its rate blocks. It uses the same step and
                    // quantity conditions as the price loop above, so the listed items match the
                    // amounts that were added.
                    if (Schritt > EnumIbeSchritt.AnAbreise + 1 && buchbareZimmer.List_Extraleistungen != null)
                    {
                        foreach (Extraleistung extraleistung in buchbareZimmer.List_Extraleistungen)
                        {
                            if (extraleistung.iMenge > 0)
                            {
                                builder.OpenElement(186, "div");
                                builder.AddAttribute(187, "class", "cart-content-text mt-2 mb-3");
                                builder.AddAttribute(188, "warenkorb");
                                builder.OpenElement(189, "label");
                                builder.AddAttribute(190, "warenkorb");
                                // Each line shows the quantity, then "x ", then the extra's name.
                                builder.AddContent(191, extraleistung.iMenge.ToString() + "x " + extraleistung.sBezeichnung);
                                builder.CloseElement();
                                builder.CloseElement();
                            }
                        }
                    }
                }
            }

            // Ends the scrollable room area opened before the room loop.
            builder.CloseElement();

            // Gesamtpreis
            if (dGesamtpreis > 0)
            {
                builder.OpenElement(192, "hr");
                builder.AddAttribute(193, "class", CartContentCssClass);
                builder.AddAttribute(194, "warenkorb");
                builder.CloseElement();
                builder.AddMarkupContent(195, "\r\n            ");
                builder.OpenElement(196, "div");
                // Expanded mode lays the label and amount side by side with d-flex. Collapsed mode
                // uses only the collapse class.
                builder.AddAttribute(197, "class", string.IsNullOrWhiteSpace(CartContentCssClass) ? "d-flex" : CartContentCssClass);
                builder.AddAttribute(198, "warenkorb");
                builder.OpenElement(199, "label");
                builder.AddAttribute(200, "style", "flex:1");
                builder.AddAttribute(201, "class", "cart-content-text");
                builder.AddAttribute(202, "warenkorb");
                builder.AddContent(203, Localizer["Gesamt"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(204, "\r\n                ");
                builder.OpenElement(205, "label");
                builder.AddAttribute(206, "class", "font-bold");
                builder.AddAttribute(207, "warenkorb");
                builder.AddContent(208, dGesamtpreis.ToString("N2"));
                builder.AddContent(209, " ");
                builder.AddContent(210, IBE_Temp.sWaehrungSymbol);
                builder.CloseElement();
                builder.CloseElement();
            }

            // Hoteldaten
            builder.OpenElement(211, "div");
            builder.AddAttribute(212, "class", "font-light mt-3");
            builder.AddAttribute(213, "warenkorb");
            builder.OpenElement(214, "label");
            builder.AddAttribute(215, "class", "d-block");
            builder.AddAttribute(216, "warenkorb");
            builder.AddContent(217, IBE_Temp.sHotelname);
            builder.CloseElement();
            builder.AddMarkupContent(218, "\r\n            ");
            builder.OpenElement(219, "label");
            builder.AddAttribute(220, "class", "d-block");
            builder.AddAttribute(221, "warenkorb");
            builder.AddContent(222, IBE_Temp.sStrasse);
            builder.CloseElement();
            builder.AddMarkupContent(223, "\r\n            ");
            builder.OpenElement(224, "label");
            builder.AddAttribute(225, "class", "d-block");
            builder.AddAttribute(226, "warenkorb");
            builder.AddContent(227, IBE_Temp.sPlzOrt);
            builder.CloseElement();
            builder.AddMarkupContent(228, "\r\n            ");
            builder.OpenElement(229, "a");
            builder.AddAttribute(230, "class", "d-block text-decoration-none");
            builder.AddAttribute(231, "style", "color: var(--color-font-cart)");
            // The tel: prefix turns the phone number into a dial link, and mailto: below does the
            // same for the email address.
            builder.AddAttribute(232, "href", "tel:" + IBE_Temp.sTelefon);
            builder.AddAttribute(233, "warenkorb");
            builder.AddContent(234, IBE_Temp.sTelefon);
            builder.CloseElement();
            builder.AddMarkupContent(235, "\r\n            ");
            builder.OpenElement(236, "a");
            builder.AddAttribute(237, "class", "d-block text-decoration-none");
            builder.AddAttribute(238, "style", "color: var(--color-font-cart)");
            builder.AddAttribute(239, "href", "mailto:" + IBE_Temp.sEmail);
            builder.AddAttribute(240, "warenkorb");
            builder.AddContent(241, IBE_Temp.sEmail);
            builder.CloseElement();
            builder.AddMarkupContent(242, "\r\n            ");
            builder.OpenElement(243, "a");
            builder.AddAttribute(244, "class", "d-block text-decoration-none");
            builder.AddAttribute(245, "style", "color: var(--color-font-cart)");
            // The homepage value is used unchanged as the link target and opens in a new browsing
            // context because of _blank.
            builder.AddAttribute(246, "href", IBE_Temp.sHomepage);
            builder.AddAttribute(247, "target", "_blank");
            builder.AddAttribute(248, "warenkorb");
            builder.AddContent(249, IBE_Temp.sHomepage);
            builder.CloseElement();
            builder.CloseElement();

            // Closes the cart-content div and then the outer sidebar div. These must match the two
            // OpenElement calls at the top.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
