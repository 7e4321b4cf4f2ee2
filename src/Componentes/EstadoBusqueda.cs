/*
 * Holds the state of one search over a table column: the search kind, the column's label and key,
 * the search text, and whether the search is selected, which starts as true.
 */
namespace Dalrazo.Blazor.Componentes
{
    /// <summary>
    /// Estado de kas busquedas
    /// </summary>
    public class EstadoBusqueda
    {
        public TipoBusqueda TipoBusqueda { get; set; }
        public string EtiquetaColumna { get; set; }
        public string NombreColumna { get; set; }
        public string Busqueda { get; set; }
        public bool Seleccionado { get; set; } = true;
    }
}
