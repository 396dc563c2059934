/*
 * Static error page that shows the logo image from css/Icons/Logo.png and the localized
 * "FehlerReservierung" text, centred vertically in a column. It takes no parameters and has no
 * state, so each render is identical apart from the localized text for the current culture.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    public class Error : ComponentBase
    {
        [Inject]
        private IStringLocalizer<IxneDex.IBE.Blazor.Client.Resources.App> Localizer { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "error-container d-flex flex-column justify-content-center");
            builder.AddMarkupContent(2, "<div class=\"m-3 text-center\"><img src=\"css/Icons/Logo.png\"></div>");
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "m-3 text-center");
            builder.OpenElement(5, "label");
            builder.AddContent(6, Localizer["FehlerReservierung"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
