using System.Collections.Generic;

namespace Dalrazo.Blazor.Componentes
{
    /// <summary>
    /// Datos de la consulta que se devuelven al llenar la tabla.
    /// </summary>
    /// <typeparam name="T">Tipo de entidad de la tabla</typeparam>
    public class DatosTabla<T>
    {
        /// <summary>
        /// Defaults to empty lists so a result with no rows or filters can be enumerated without
        /// null checks.
        /// </summary>
        public IEnumerable<T> Datos { get; set; } = new List<T>();
        public IEnumerable<DatoFiltro> Filtros { get; set; } = new List<DatoFiltro>();
        public int TotalElementos { get; set; }
    }

    /// <summary>
    /// Filtro para mostrar en el filtros de seleccion.
    /// </summary>
    public class DatoFiltro
    {
        public string Nombre { get; set; }
        public string Etiqueta { get; set; }
        /// <summary>
        /// Unlike the lists in DatosTabla, Valores has no default and is null until set.
        /// </summary>
        public IEnumerable<DatoValorDeFiltro> Valores { get; set; }
    }

    /// <summary>
    /// valores del filtro
    /// </summary>
    public class DatoValorDeFiltro
    {
        public string Valor { get; set; }
        public int Cantidad { get; set; }
    }
}
