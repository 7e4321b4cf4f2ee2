/*
 * Renders an indeterminate MudBlazor circular progress indicator in the theme's primary colour,
 * inside two nested divs with the classes loading-wrap and loading-icon-wrap.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
namespace Dalrazo.Blazor.Componentes
{
public class LoadingIcon : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "loading-wrap");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "loading-icon-wrap");
        builder.OpenComponent<MudProgressCircular>(4);
        builder.AddAttribute(5, "Color", Color.Primary);
        // Indeterminate makes it animate continuously without a progress value.
        builder.AddAttribute(6, "Indeterminate", true);
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
    }
}
}
