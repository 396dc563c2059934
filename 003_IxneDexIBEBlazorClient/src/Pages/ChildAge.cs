/*
 * Shows one child's age with minus and plus buttons and reports every change to the parent through
 * ChangeAge. A "Kind" heading with Index appears only when there is more than one child, so a
 * single child gets no number. The age unit is singular only for an age of exactly 1. Age is kept
 * between 0 and maxAge.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace IxneDex.IBE.Blazor.Client.Pages
{
    public class ChildAge : ComponentBase
    {
        [Parameter] public int maxAge { get; set; }
        [Parameter] public int age { get; set; }
        [Parameter] public int AnzahlKinder { get; set; }
        [Parameter] public int Index { get; set; }

        /// <summary>
        /// Receives the new age after each accepted click, not on clicks that hit a limit.
        /// </summary>
        [Parameter] public EventCallback<int> ChangeAge { get; set; }


        [Inject]
        private IStringLocalizer<IxneDex.IBE.Blazor.Client.Resources.App> Localizer { get; set; }


        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "home-content-age text-start");
            if (AnzahlKinder > 1)
            {
                builder.OpenElement(2, "div");
                builder.OpenElement(3, "label");
                builder.AddContent(4, Localizer["Kind"].Value);
                builder.AddContent(5, " ");
                builder.AddContent(6, Index);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "d-flex flex-row");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "align-self-center me-3 text-start");
            builder.OpenElement(11, "label");
            builder.AddContent(12, age);
            builder.AddContent(13, " ");
            builder.AddContent(14, (age == 1 ? Localizer["Jahr"] : Localizer["Jahre"]).Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "d-flex flex-row");
            builder.OpenElement(17, "button");
            builder.AddAttribute(18, "class", "me-2");
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveAge()));
            builder.AddContent(20, "-");
            builder.CloseElement();
            builder.OpenElement(21, "button");
            builder.AddAttribute(22, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddAge()));
            builder.AddContent(23, "+");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Changes the local age and then notifies the parent. If the parent later passes a
        /// different age, that value replaces this one on the next parameter set. At age equal to
        /// maxAge a click does nothing and raises no callback.
        /// </summary>
        private async Task AddAge()
        {
            if (age < maxAge)
            {
                age++;
                await ChangeAge.InvokeAsync(age);
            }
        }

        /// <summary>
        /// Stops at 0, so the age never goes negative and no callback is raised at the lower limit.
        /// </summary>
        private async Task RemoveAge()
        {
            if (age > 0)
            {
                age--;
                await ChangeAge.InvokeAsync(age);
            }
        }
    }
}
