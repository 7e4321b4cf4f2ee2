/*
 * Describes one table column for rows of type T: its key, label, initial visibility and sort, and
 * a function producing the cell's text.
 */
using System;

namespace Dalrazo.Blazor.Componentes
{
    public class DatoColumna<T>
    {
        public string Nombre { get; set; }
        public string Etiqueta { get; set; }
        public bool VisibleInicial { get; set; } = true;
        public MudBlazor.SortDirection OrdenacionInicial { get; set; } = MudBlazor.SortDirection.None;
        public Func<T, string> Contenido { get; set; }
    }
}
