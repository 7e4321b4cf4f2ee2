using System.Collections.Generic;

namespace Dalrazo.Blazor.Componentes
{
    /// <summary>
    /// Estado de los filtros
    /// </summary>
    public class EstadoFiltro
    {
        public string Nombre { get; set; }
        public string Etiqueta { get; set; }
        public bool Expandido { get; set; }
        /// <summary>
        /// Starts empty so values can be added without a null check.
        /// </summary>
        public List<EstadoValorDeFiltro> Valores { get; set; } = new List<EstadoValorDeFiltro>();
    }

    /// <summary>
    /// Estado del valor de los filtros
    /// </summary>
    public class EstadoValorDeFiltro
    {
        /// <summary>
        /// Filter values start unselected, unlike EstadoBusqueda, which starts selected.
        /// </summary>
        public bool Seleccionado { get; set; }
        public string Valor { get; set; }
        public int Cantidad { get; set; }
    }
}
