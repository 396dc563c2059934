/*
 * Shows a single summary label, but only when the booking source is "google" in any letter case;
 * otherwise the component renders nothing. The summary string is built by concatenation in a fixed
 * order: hotel and place, stay dates, adult count, then active rooms, each followed by its active
 * rate arrangements. The finished string is written into one label element.
 */
using IxneDex.BusinessLayer.IBE.V5;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using System;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    /// <summary>
    /// No markup file backs this component, so its output comes entirely from the hand-written
    /// render tree below.
    /// </summary>
    public class Google : ComponentBase
    {
        #region Injections
        [Inject]
        private IStringLocalizer<Resources.App> Localizer { get; set; }
        #endregion

        /// <summary>
        /// If this is null or has no source set, the render tree stays empty.
        /// </summary>
        [Parameter]
        public IxneDex.BusinessLayer.IBE.V5.IBE IBE_Temp { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The null checks come first so that ToLower never runs on a null source.
            if (IBE_Temp != null &&
                IBE_Temp.sQuelleKunde != null &&
                IBE_Temp.sQuelleKunde.ToLower() == "google")
            {
                // Ausgabestring erstellen
                String sOutput = IBE_Temp.sHotelname + " - " + IBE_Temp.sPlzOrt;

                // Anreise/ Abreise
                if (IBE_Temp.Anreise != DateTime.MinValue && IBE_Temp.Abreise != DateTime.MinValue)
                {
                    // Dates are added only when both are set (not MinValue), so a lone arrival
                    // date is never shown.
                    sOutput += String.Format(", {0}: {1}", Localizer["Anreise"], IBE_Temp.Anreise.ToString("dd.MM.yy"));
                    sOutput += String.Format(", {0}: {1}", Localizer["Abreise"], IBE_Temp.Abreise.ToString("dd.MM.yy"));
                }

                // Erwachsene
                if (IBE_Temp.iGesamtErwachsene > 0)
                {
                    // The count picks the singular key only for exactly 1. For example, 2 with
                    // bBezeichnungPersonen false appends ", 2 " followed by the localized
                    // "Erwachsene".
                    sOutput += String.Format(", {0} {1}",
                        IBE_Temp.iGesamtErwachsene,
                        IBE_Temp.iGesamtErwachsene == 1 ? (IBE_Temp.bBezeichnungPersonen ? Localizer["Person"] : Localizer["Erwachsener"]) : (IBE_Temp.bBezeichnungPersonen ? Localizer["Personen"] : Localizer["Erwachsene"]));
                }

                //ggf. gewählte Zimmer in Ausgabe darstellen
                // BuchbareZimmer
                if (IBE_Temp.List_BuchbareZimmer != null)
                {
                    foreach (BuchbareZimmer BuchbaresZimmer in IBE_Temp.List_BuchbareZimmer)
                    {
                        if (BuchbaresZimmer.bAktiv && BuchbaresZimmer.List_Zimmer != null)
                        {
                            foreach (Zimmer Zimmer in BuchbaresZimmer.List_Zimmer)
                            {
                                if (Zimmer.bAktiv && Zimmer.List_RatenArrangement != null)
                                {
                                    // The room name is appended even when none of its arrangements
                                    // qualify; a non-null list is enough.
                                    sOutput += ", " + Zimmer.sBezeichnung;
                                    foreach (RatenArrangement RatenArrangement in Zimmer.List_RatenArrangement)
                                    {
                                        // Arrangements follow their room in list order, and only
                                        // active ones with a non-null rate list are added.
                                        if (RatenArrangement.bAktiv && RatenArrangement.List_Raten != null)
                                        {
                                            //Ausgabe nur, wenn auch ein Raten-Eintrag vorhanden ist/ Raten-Arrangement aktiv ist
                                            sOutput += ", " + RatenArrangement.sBezeichnung;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Sequence numbers are constant literals, as Blazor's diffing expects. The summary
                // goes in as plain text content.
                builder.OpenElement(0, $"label");
                builder.AddAttribute(1, $"class", $"d-block ms-3");
                builder.AddContent(2, sOutput);
                builder.CloseElement();
            }            
        }

    }
}
