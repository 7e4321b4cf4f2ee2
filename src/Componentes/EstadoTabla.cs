using MudBlazor;
using System.Collections.Generic;

namespace Dalrazo.Blazor.Componentes
{
    /// <summary>
    /// Datos de los estados de la tabla como busquedas, filtros, ordenacion o paginación
    /// </summary>
    public class EstadoTabla
    {
        /// <summary>
        /// Page number and page size both start at 0 until set.
        /// </summary>
        public int Pagina { get; set; }
        public int ElementosPagina { get; set; }
        public string NombreColumnaOrdenacion { get; set; }
        public SortDirection DireccionOrdenacion { get; set; }
        /// <summary>
        /// Both lists start empty, never null, so searches and filters can be added directly.
        /// </summary>
        public List<EstadoBusqueda> EstadoBusquedas { get; set; } = new List<EstadoBusqueda>();
        public List<EstadoFiltro> EstadoFiltros { get; set; } = new List<EstadoFiltro>();
    }

    /// <summary>
    /// DatosDeTabla pata mostrar filtros
    /// </summary>
    public class DatosDeTabla<T> : MudBlazor.TableData<T>
    {
        /// <summary>
        /// Adds filter options to MudBlazor's TableData, which carries the items and total count.
        /// </summary>
        public IEnumerable<DatoFiltro> Filtros { get; set; } = new List<DatoFiltro>();
    }


}
