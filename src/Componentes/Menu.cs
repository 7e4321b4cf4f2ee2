/*
 * Renders a navigation tree from a list of elements. Each Opcion becomes a MudNavLink, and each
 * Grupo becomes a MudNavGroup whose content is another Menu built from the group's own children.
 * Each group's expanded state is stored on its Grupo object, so it persists across re-renders for
 * as long as the same instances are passed in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Collections.Generic;
namespace Dalrazo.Blazor.Componentes
{
public class Menu : ComponentBase
{
    /// <summary>
    /// Enumerated without a null check. An empty list renders nothing.
    /// </summary>
    [Parameter]
    public List<Elemento> Elementos { get; set; }
    /// <summary>
    /// Only Opcion and Grupo are rendered. An element of any other subclass produces no output.
    /// </summary>
    public abstract class Elemento
    {
        public string Titulo { get; set; }
        public string Icono { get; set; }
    }
    public class Grupo : Elemento
    {
        public bool Expanded { get; set; }
        /// <summary>
        /// Starts empty, so a group with no children renders a nested Menu that outputs nothing.
        /// </summary>
        public List<Elemento> Elementos { get; set; } = new List<Elemento>();
    }
    public class Opcion : Elemento
    {
        public string Href { get; set; }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var elemento in Elementos)
        {
            if (elemento is Opcion opcion)
            {
                builder.OpenComponent<MudNavLink>(0);
                builder.AddAttribute(1, "Href", opcion.Href);
                builder.AddAttribute(2, "Icon", opcion.Icono);
                builder.AddAttribute(3, "IconColor", Color.Inherit);
                builder.AddAttribute(4, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddContent(5, opcion.Titulo);
                }));
                builder.CloseComponent();
            }
            else if (elemento is Grupo grupo)
            {
                builder.OpenComponent<MudNavGroup>(6);
                builder.AddAttribute(7, "Title", grupo.Titulo);
                builder.AddAttribute(8, "Icon", grupo.Icono);
                builder.AddAttribute(9, "IconColor", Color.Inherit);
                builder.AddAttribute(10, "Expanded", grupo.Expanded);
                // Records the user's expand or collapse on the Grupo itself, so the next render
                // passes the same value back to Expanded.
                builder.AddAttribute(11, "ExpandedChanged", EventCallback.Factory.Create<bool>(this, value => grupo.Expanded = value));
                builder.AddAttribute(12, "ChildContent", (RenderFragment)(group =>
                {
                    // Recursion: each level of Grupo nesting adds one nested Menu component.
                    group.OpenComponent<Menu>(13);
                    group.AddAttribute(14, "Elementos", grupo.Elementos);
                    group.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }
    }
}
}
