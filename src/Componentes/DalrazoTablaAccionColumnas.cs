/*
 * Renders a picker for table columns inside a card. Columns in Columnas that are not in
 * ColumnasVisibles appear on the left. The ColumnasVisibles list appears on the right in its own
 * order, and buttons between the two lists move every column across at once. Each click handler
 * changes the ColumnasVisibles list object in place by adding, removing, clearing or reordering.
 * The hidden side is worked out again from both parameters on every render, so it needs no state
 * of its own. Handlers are created with this component as receiver, so Blazor re-renders it after
 * each one runs.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrazo.Blazor.Componentes
{
    public class DalrazoTablaAccionColumnas<T> : ComponentBase
    {

        /// <summary>
        /// The full set of columns the picker offers. It is only read here, never changed.
        /// </summary>
        [Parameter]
        public IEnumerable<InfoColumna<T>> Columnas { get; set; } = new List<InfoColumna<T>>();
        /// <summary>
        /// The ordered selection. The component mutates this same list instance, so any holder of
        /// the same reference sees the new contents and order.
        /// </summary>
        [Parameter]
        public List<InfoColumna<T>> ColumnasVisibles { get; set; } = new List<InfoColumna<T>>();

        /// <summary>
        /// Lays out a 12-unit grid as 5 + 2 + 5: hidden list, move buttons, visible list. Each
        /// section is built by its own method, and its sequence numbers start again at 0 because
        /// each RenderFragment gets its own builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "px-4");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(tarjeta =>
            {
                tarjeta.OpenComponent<MudGrid>(3);
                tarjeta.AddAttribute(4, "Justify", Justify.SpaceBetween);
                tarjeta.AddAttribute(5, "ChildContent", (RenderFragment)(rejilla =>
                {
                    rejilla.OpenComponent<MudItem>(6);
                    rejilla.AddAttribute(7, "xs", 5);
                    rejilla.AddAttribute(8, "ChildContent", (RenderFragment)RenderOcultas);
                    rejilla.CloseComponent();

                    rejilla.OpenComponent<MudItem>(9);
                    rejilla.AddAttribute(10, "xs", 2);
                    rejilla.AddAttribute(11, "ChildContent", (RenderFragment)RenderBotones);
                    rejilla.CloseComponent();

                    rejilla.OpenComponent<MudItem>(12);
                    rejilla.AddAttribute(13, "xs", 5);
                    rejilla.AddAttribute(14, "ChildContent", (RenderFragment)RenderVisibles);
                    rejilla.CloseComponent();
                }));
                tarjeta.CloseComponent();

                // An empty actions area is placed under the grid.
                tarjeta.OpenComponent<MudCardActions>(15);
                tarjeta.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderOcultas(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h3);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(texto => texto.AddContent(3, "Ocultas:")));
            builder.CloseComponent();

            builder.OpenComponent<MudPaper>(4);
            builder.AddAttribute(5, "Height", "250px");
            builder.AddAttribute(6, "Style", "overflow-y:auto; background-color:#00000022;");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(papel =>
            {
                // A column is hidden when ColumnasVisibles.Contains returns false for it.
                // Membership therefore follows InfoColumna<T>'s equality, and the hidden list
                // keeps Columnas order.
                foreach (var column in Columnas.Where(c => !ColumnasVisibles.Contains(c)))
                {
                    papel.OpenComponent<MudChip<string>>(8);
                    papel.AddAttribute(9, "Style", "width: calc(100% - 10px)");
                    papel.AddAttribute(10, "CloseIcon", Icons.Material.Filled.ChevronRight);
                    // Clicking a hidden chip appends that column to the end of the visible list.
                    // With visible [A, B], clicking C gives [A, B, C].
                    papel.AddAttribute(11, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ColumnasVisibles.Add(column)));
                    papel.AddAttribute(12, "ChildContent", (RenderFragment)(chip => chip.AddContent(13, column.Etiqueta)));
                    papel.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        private void RenderBotones(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "Justify", Justify.Center);
            builder.AddAttribute(2, "Style", "align-items:center;height:100%;text-align: center;");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(rejilla =>
            {
                rejilla.OpenComponent<MudItem>(4);
                rejilla.AddAttribute(5, "xs", 12);
                rejilla.AddAttribute(6, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudButton>(7);
                    // Appends, in Columnas order, every column not yet visible. The existing
                    // visible columns keep their order at the front.
                    item.AddAttribute(8, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ColumnasVisibles.AddRange(Columnas.Where(c => !ColumnasVisibles.Contains(c)))));
                    item.AddAttribute(9, "ChildContent", (RenderFragment)(boton =>
                    {
                        boton.OpenComponent<MudIcon>(10);
                        boton.AddAttribute(11, "Icon", Icons.Material.Filled.DoubleArrow);
                        boton.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                rejilla.CloseComponent();

                rejilla.OpenComponent<MudItem>(12);
                rejilla.AddAttribute(13, "xs", 12);
                rejilla.AddAttribute(14, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudButton>(15);
                    // Clear is bound as a method group, so it targets the list object held in
                    // ColumnasVisibles at render time. Emptying it sends every column back to the
                    // hidden side.
                    item.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ColumnasVisibles.Clear));
                    item.AddAttribute(17, "ChildContent", (RenderFragment)(boton =>
                    {
                        boton.OpenComponent<MudIcon>(18);
                        boton.AddAttribute(19, "Icon", Icons.Material.Filled.DoubleArrow);
                        // Same icon as the move-all button, rotated to point the other way.
                        boton.AddAttribute(20, "Style", "transform:rotate(180deg)");
                        boton.CloseComponent();
                    }));
                    item.CloseComponent();
                }));
                rejilla.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderVisibles(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h3);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(texto => texto.AddContent(3, "Visibles:")));
            builder.CloseComponent();

            builder.OpenComponent<MudPaper>(4);
            builder.AddAttribute(5, "Height", "250px");
            builder.AddAttribute(6, "Style", "overflow-y: auto;background-color: #00000022;");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(papel =>
            {
                foreach (var column in ColumnasVisibles)
                {
                    // The position is captured at render time for the reorder handlers and the
                    // disabled states. IndexOf returns the first match, so a column listed twice
                    // gets the earlier position for both entries.
                    int index = ColumnasVisibles.IndexOf(column);
                    papel.OpenComponent<MudChip<string>>(8);
                    papel.AddAttribute(9, "Color", Color.Primary);
                    papel.AddAttribute(10, "Style", "width:calc(100% - 10px)");
                    papel.AddAttribute(11, "CloseIcon", Icons.Material.Filled.ChevronLeft);
                    // Clicking the chip itself removes the column from the visible list, which
                    // returns it to the hidden side.
                    papel.AddAttribute(12, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ColumnasVisibles.Remove(column)));
                    papel.AddAttribute(13, "ChildContent", (RenderFragment)(chip =>
                    {
                        chip.OpenComponent<MudButton>(14);
                        // The last visible column cannot move down, since index + 1 would be past
                        // the end.
                        chip.AddAttribute(15, "Disabled", index == ColumnasVisibles.Count - 1);
                        chip.AddAttribute(16, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                        {
                            // Moving down is a remove followed by an insert one place later. With
                            // [A, B, C] and A at 0, Remove gives [B, C] and Insert(1, A) gives [B,
                            // A, C].
                            ColumnasVisibles.Remove(column);
                            ColumnasVisibles.Insert(index + 1, column);
                        }));
                        chip.AddAttribute(17, "ChildContent", (RenderFragment)(boton =>
                        {
                            boton.OpenComponent<MudIcon>(18);
                            boton.AddAttribute(19, "Icon", Icons.Material.Filled.ArrowDropDown);
                            boton.CloseComponent();
                        }));
                        chip.CloseComponent();

                        // The label sits between the down button and the up button.
                        chip.AddContent(20, column.Etiqueta);

                        chip.OpenComponent<MudButton>(21);
                        chip.AddAttribute(22, "Size", Size.Small);
                        // The first visible column cannot move up, since index - 1 would be
                        // negative.
                        chip.AddAttribute(23, "Disabled", index == 0);
                        chip.AddAttribute(24, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, e =>
                        {
                            // Moving up works the same way one place earlier. With [A, B, C] and C
                            // at 2, Remove gives [A, B] and Insert(1, C) gives [A, C, B].
                            ColumnasVisibles.Remove(column);
                            ColumnasVisibles.Insert(index - 1, column);
                        }));
                        chip.AddAttribute(25, "ChildContent", (RenderFragment)(boton =>
                        {
                            boton.OpenComponent<MudIcon>(26);
                            boton.AddAttribute(27, "Icon", Icons.Material.Filled.ArrowDropUp);
                            boton.CloseComponent();
                        }));
                        chip.CloseComponent();
                    }));
                    papel.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

    }
}
