/*
 * Renders the extra-service step for one unit of a booking. Each entry of List_Extraleistungen
 * becomes a row with an optional group heading, a picture, text, a price and a minus/plus quantity
 * control. The unit's gift and wish checkboxes and a continue button follow the rows. Every
 * handler changes the shared BuchbareZimmer or IBE objects in place and reports the whole IBE
 * through UpdateIBE, so the parent holds the state this view renders from. On its first render
 * during the Extraleistung step, the view scrolls itself into sight through JSHelper.
 */
using IxneDex.BusinessLayer.IBE.V5;
using IxneDex.IBE.Blazor.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// The extra services of one unit (List_Extraleistungen, as the server loaded them), with a
    /// quantity each, followed by the unit's gifts and wishes. Mandatory extras keep at least one.
    /// "Weiter" moves on; Index decides whether the next unit or the guest data follows.
    /// </summary>
    public class ZusatzleistungListe : ComponentBase
    {
        /// <summary>
        /// Base address; each row's first picture path is escaped and appended to it to build the
        /// CSS background image.
        /// </summary>
        private const string BilderUrl = "https://images.booking.example/Images/";

        /// <summary>
        /// Zero-based unit position; used in the element id that OnAfterRenderAsync scrolls to and,
        /// plus one, in the heading.
        /// </summary>
        [Parameter]
        public int RoomIndex { get; set; }

        [Parameter]
        public BuchbareZimmer BuchbareZimmer_Temp { get; set; }

        /// <summary>
        /// Shared booking state; the quantity and checkbox handlers pass this same object to
        /// UpdateIBE after changing part of it.
        /// </summary>
        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        [Parameter]
        public EnumIbeSchritt Schritt { get; set; }

        /// <summary>
        /// Raised only by Weiter, carrying Gastdaten and the booking.
        /// </summary>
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

        /// <summary>
        /// Used here only for the first-render scroll.
        /// </summary>
        [Inject]
        public IJSHelper JSHelper { get; set; }

        /// <summary>
        /// Clamps the requested quantity into a range instead of rejecting it, so the minus and
        /// plus buttons never need their own bounds checks.
        /// </summary>
        private async Task ChangeMenge(Extraleistung extraleistung, int menge)
        {
            // Mandatory extras cannot drop below one; all others may go down to zero.
            int min = extraleistung.bBuchungPflicht ? 1 : 0;
            // An iMengeMax of zero or less allows at most one, so such an extra behaves like an
            // on/off choice.
            int max = extraleistung.iMengeMax > 0 ? extraleistung.iMengeMax : 1;
            // Example: with iMengeMax 3 and a current quantity of 3, plus asks for 4, which is
            // clamped to 3. For a mandatory extra at 1, minus asks for 0, which is clamped to 1.
            extraleistung.iMenge = Math.Max(min, Math.Min(max, menge));
            // UpdateIBE is raised even when the clamp left the quantity unchanged.
            await UpdateIBE.InvokeAsync(IBE_Temp);
        }

        /// <summary>
        /// Gifts and wishes: with multiple choice each entry toggles on its own; otherwise the
        /// clicked one becomes the only one and its id is kept on the unit.
        /// </summary>
        private async Task ToggleGeschenk(Geschenk geschenk)
        {
            if (!BuchbareZimmer_Temp.bGeschenkMehrfachauswahl)
            {
                // Every gift other than the clicked one is cleared before the clicked one flips.
                // Clicking the active gift in single-choice mode therefore leaves none active and
                // sets GeschenkId to Guid.Empty.
                foreach (Geschenk g in BuchbareZimmer_Temp.List_Geschenke.Where(x => x != geschenk))
                {
                    g.bAktiv = false;
                }
            }
            geschenk.bAktiv = !geschenk.bAktiv;
            // GeschenkId follows the last click: the clicked gift's Id when it was switched on,
            // and Guid.Empty when it was switched off.
            BuchbareZimmer_Temp.GeschenkId = geschenk.bAktiv ? geschenk.Id : Guid.Empty;
            await UpdateIBE.InvokeAsync(IBE_Temp);
        }

        /// <summary>
        /// Same rules as ToggleGeschenk, applied to List_Wuensche, bWunschMehrfachauswahl and
        /// WunschId.
        /// </summary>
        private async Task ToggleWunsch(Wunsch wunsch)
        {
            if (!BuchbareZimmer_Temp.bWunschMehrfachauswahl)
            {
                foreach (Wunsch w in BuchbareZimmer_Temp.List_Wuensche.Where(x => x != wunsch))
                {
                    w.bAktiv = false;
                }
            }
            wunsch.bAktiv = !wunsch.bAktiv;
            BuchbareZimmer_Temp.WunschId = wunsch.bAktiv ? wunsch.Id : Guid.Empty;
            await UpdateIBE.InvokeAsync(IBE_Temp);
        }

        /// <summary>
        /// Sets the step on the shared object before NextStep, so the parent receives it already at
        /// Gastdaten; no UpdateIBE is raised here.
        /// </summary>
        private async Task Weiter()
        {
            IBE_Temp.enumSchritt = EnumIbeSchritt.Gastdaten;
            await NextStep.InvokeAsync((EnumIbeSchritt.Gastdaten, IBE_Temp));
        }

        /// <summary>
        /// Scrolls only on the first render and only while the booking is at the Extraleistung
        /// step. Later re-renders caused by quantity or checkbox clicks therefore do not move the
        /// page. The id matches the one on this component's outer div.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender && IBE_Temp.enumSchritt == EnumIbeSchritt.Extraleistung)
            {
                await JSHelper.ScrollToElement("area-service-list-" + RoomIndex.ToString());
            }
        }

        /// <summary>
        /// Sequence numbers are fixed per position in this method; the rows, gift entries and wish
        /// entries reuse the same numbers on every loop pass.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "service-list d-flex flex-column");
            builder.AddAttribute(2, "id", "area-service-list-" + RoomIndex.ToString());

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "service-list-header p-3 text-uppercase font-semibold");
            // Example: with several units and RoomIndex 0, the heading is the Zusatzleistungen
            // text, " - ", the Zimmer text and " 1". With one unit it is the Zusatzleistungen text
            // alone.
            builder.AddContent(5, Localizer["Zusatzleistungen"].Value + (IBE_Temp.BuchenMehrererZimmer ? " - " + Localizer["Zimmer"].Value + " " + (RoomIndex + 1).ToString() : ""));
            builder.CloseElement();

            // With a null list only the heading, the gift and wish blocks and the button are
            // rendered.
            if (BuchbareZimmer_Temp.List_Extraleistungen != null)
            {
                foreach (Extraleistung extraleistung in BuchbareZimmer_Temp.List_Extraleistungen)
                {
                    // Per-iteration local captured by the minus and plus lambdas.
                    Extraleistung auswahl = extraleistung;
                    // The group heading (List_ExtraleistungGruppe) is written before the first
                    // extra of each group.
                    builder.OpenRegion(6);
                    // The region gives BuildGruppe its own sequence-number space. Its frames
                    // numbered from 0 therefore do not clash with the numbers of the row that
                    // follows.
                    BuildGruppe(builder, extraleistung);
                    builder.CloseRegion();

                    builder.OpenElement(7, "div");
                    // Keys the row by the extra object, so each row stays matched to its extra
                    // across renders.
                    builder.SetKey(extraleistung);
                    // A row counts as selected as soon as its quantity is above zero.
                    builder.AddAttribute(8, "class", extraleistung.iMenge > 0 ? "service-item d-flex p-3 service-selected" : "service-item d-flex p-3");

                    // Only the first picture of the list is shown; rows without pictures get no
                    // picture element.
                    if (extraleistung.List_Bilder != null && extraleistung.List_Bilder.Count > 0)
                    {
                        builder.OpenElement(9, "div");
                        builder.AddAttribute(10, "class", "service-item-picture");
                        builder.AddAttribute(11, "style", "background-image: url('" + BilderUrl + Uri.EscapeUriString(extraleistung.List_Bilder[0].sPfad) + "')");
                        builder.CloseElement();
                    }

                    builder.OpenElement(12, "div");
                    builder.AddAttribute(13, "class", "service-item-text flex-grow-1");
                    builder.OpenElement(14, "label");
                    builder.AddAttribute(15, "class", "font-medium d-block");
                    builder.AddContent(16, extraleistung.sBezeichnung);
                    builder.CloseElement();
                    if (!string.IsNullOrWhiteSpace(extraleistung.sBeschreibung))
                    {
                        builder.OpenElement(17, "div");
                        builder.AddAttribute(18, "class", "service-item-description");
                        // The description is inserted as markup, not as text, so any tags it
                        // contains are rendered.
                        builder.AddContent(19, (MarkupString)extraleistung.sBeschreibung);
                        builder.CloseElement();
                    }
                    builder.CloseElement();

                    builder.OpenElement(20, "div");
                    builder.AddAttribute(21, "class", "service-item-price text-end");
                    builder.OpenElement(22, "label");
                    builder.AddAttribute(23, "class", "font-bold d-block");
                    // A positive dEinzelpreis takes precedence; otherwise dPreis is shown. Under
                    // the de-DE culture set in Program, N2 turns 12.5 into "12,50", followed by
                    // the currency symbol.
                    builder.AddContent(24, (extraleistung.dEinzelpreis > 0 ? extraleistung.dEinzelpreis : extraleistung.dPreis).ToString("N2") + " " + IBE_Temp.sWaehrungSymbol);
                    builder.CloseElement();
                    builder.OpenElement(25, "div");
                    builder.AddAttribute(26, "class", "service-item-amount d-flex justify-content-end");
                    builder.OpenElement(27, "button");
                    builder.AddAttribute(28, "type", "button");
                    builder.AddAttribute(29, "class", "me-2");
                    // The lambda reads auswahl.iMenge at click time rather than the value that was
                    // rendered, so each click steps from the current quantity.
                    builder.AddAttribute(30, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeMenge(auswahl, auswahl.iMenge - 1)));
                    builder.AddContent(31, "-");
                    builder.CloseElement();
                    builder.OpenElement(32, "label");
                    builder.AddAttribute(33, "class", "align-self-center me-2");
                    builder.AddContent(34, extraleistung.iMenge);
                    builder.CloseElement();
                    builder.OpenElement(35, "button");
                    builder.AddAttribute(36, "type", "button");
                    builder.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeMenge(auswahl, auswahl.iMenge + 1)));
                    builder.AddContent(38, "+");
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                }
            }

            // Gifts
            if (BuchbareZimmer_Temp.List_Geschenke != null && BuchbareZimmer_Temp.List_Geschenke.Count > 0)
            {
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "service-choice p-3");
                builder.OpenElement(41, "label");
                builder.AddAttribute(42, "class", "text-uppercase font-semibold d-block mb-2");
                // The block heading is the unit's own sGeschenkUeberschrift text.
                builder.AddContent(43, BuchbareZimmer_Temp.sGeschenkUeberschrift);
                builder.CloseElement();
                foreach (Geschenk geschenk in BuchbareZimmer_Temp.List_Geschenke)
                {
                    Geschenk auswahl = geschenk;
                    builder.OpenElement(44, "label");
                    builder.AddAttribute(45, "class", "d-flex me-3");
                    builder.OpenElement(46, "input");
                    builder.AddAttribute(47, "type", "checkbox");
                    builder.AddAttribute(48, "class", "me-2");
                    // The checked state comes from bAktiv on every render, so gifts cleared by
                    // ToggleGeschenk uncheck on the re-render after the callback.
                    builder.AddAttribute(49, "checked", geschenk.bAktiv);
                    // The event's new value is ignored; ToggleGeschenk flips bAktiv from the model
                    // instead.
                    builder.AddAttribute(50, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ToggleGeschenk(auswahl)));
                    builder.CloseElement();
                    builder.AddContent(51, geschenk.sBezeichnung);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            // Wishes
            if (BuchbareZimmer_Temp.List_Wuensche != null && BuchbareZimmer_Temp.List_Wuensche.Count > 0)
            {
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "service-choice p-3");
                builder.OpenElement(54, "label");
                builder.AddAttribute(55, "class", "text-uppercase font-semibold d-block mb-2");
                builder.AddContent(56, BuchbareZimmer_Temp.sWunschUeberschrift);
                builder.CloseElement();
                foreach (Wunsch wunsch in BuchbareZimmer_Temp.List_Wuensche)
                {
                    Wunsch auswahl = wunsch;
                    builder.OpenElement(57, "label");
                    builder.AddAttribute(58, "class", "d-flex me-3");
                    builder.OpenElement(59, "input");
                    builder.AddAttribute(60, "type", "checkbox");
                    builder.AddAttribute(61, "class", "me-2");
                    // As with gifts, the box mirrors bAktiv, so wishes cleared in single-choice
                    // mode uncheck on the next render.
                    builder.AddAttribute(62, "checked", wunsch.bAktiv);
                    builder.AddAttribute(63, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => ToggleWunsch(auswahl)));
                    builder.CloseElement();
                    builder.AddContent(64, wunsch.sBezeichnung);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }

            builder.OpenElement(65, "div");
            builder.AddAttribute(66, "class", "service-list-button text-center p-3 font-semibold text-uppercase");
            builder.OpenElement(67, "button");
            builder.AddAttribute(68, "type", "button");
            builder.AddAttribute(69, "class", "text-uppercase");
            // The continue button is always rendered, whatever quantities, gifts or wishes are
            // selected.
            builder.AddAttribute(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Weiter));
            builder.AddContent(71, Localizer["Weiter"].Value);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Writes the name of the extra's group when the extra is the first of its group in the
        /// unit's list.
        /// </summary>
        private void BuildGruppe(RenderTreeBuilder builder, Extraleistung extraleistung)
        {
            // Extras with an empty GruppeId, or a booking without a group list, get no heading.
            if (IBE_Temp.List_ExtraleistungGruppe == null || extraleistung.GruppeId == Guid.Empty)
            {
                return;
            }
            // First cannot fail here, because the current extra itself matches. Only the first
            // extra of a group in the unit's list writes the heading. Example: groups A, A, B, A
            // give headings before the first A and before B only.
            if (BuchbareZimmer_Temp.List_Extraleistungen.First(x => x.GruppeId == extraleistung.GruppeId) != extraleistung)
            {
                return;
            }
            // A GruppeId with no matching entry in List_ExtraleistungGruppe writes no heading.
            var gruppe = IBE_Temp.List_ExtraleistungGruppe.FirstOrDefault(x => x.Id == extraleistung.GruppeId);
            if (gruppe == null)
            {
                return;
            }
            // Numbered from 0 because the caller wraps this call in its own region.
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "class", "service-group text-uppercase font-semibold ps-3 pt-3");
            builder.AddContent(2, gruppe.sBezDe);
            builder.CloseElement();
        }
    }
}
