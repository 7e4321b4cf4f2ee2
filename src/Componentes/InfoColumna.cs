/*
 * Two descriptors used to configure a table for rows of type T. InfoColumna gives a column its
 * initial visibility and sort, plus functions for rendered cell content, raw value and text value.
 * InfoFiltro gives a filter the same value functions without rendering.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System;

namespace Dalrazo.Blazor.Componentes
{
    public class InfoColumna<T>
    {
        public string Nombre { get; set; }
        public string Etiqueta { get; set; }
        public bool VisibleInicial { get; set; } = true;
        public SortDirection OrdenacionInicial { get; set; } = SortDirection.None;
        public Func<T, RenderFragment> Contenido { get; set; }
        public Func<T, object> Valor { get; set; }
        public Func<T, string> ValorTexto { get; set; }
    }

    public class InfoFiltro<T>
    {
        public string Nombre { get; set; }
        public string Etiqueta { get; set; }
        public Func<T, object> Valor { get; set; }
        public Func<T, string> ValorTexto { get; set; }
    }
}
