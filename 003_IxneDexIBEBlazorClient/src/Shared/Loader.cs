using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace IxneDex.IBE.Blazor.Client.Shared
{
    /// <summary>
    /// Full-page overlay with a spinner, shown while the pages wait for the server. It takes no
    /// parameters; the pages decide when to render it.
    /// </summary>
    public class Loader : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "loader-container d-flex");
            builder.AddAttribute(2, "id", "loader");
            builder.AddMarkupContent(3, "<div class=\"loader align-self-center\"></div>");
            builder.CloseElement();
        }
    }
}
