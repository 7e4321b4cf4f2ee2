// Stand-in for the maker's Dalrazo.Filtros library, which can't be had: sorts a list by one of
// its items' public properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrazo.Filtros
{
    /// <summary>
    /// Ordenación con el formato "Nombre:asc" o "Nombre:desc"; "" deja el orden tal como está.
    /// </summary>
    public class Ordenacion
    {
        private readonly string nombre;
        private readonly bool descendente;

        private Ordenacion(string p_nombre, bool p_descendente)
        {
            nombre = p_nombre;
            descendente = p_descendente;
        }

        public static Ordenacion Crea(string p_texto)
        {
            string[] v_partes = (p_texto ?? string.Empty).Split(':');

            return new Ordenacion(v_partes[0], v_partes.Length > 1 && v_partes[1].Equals("desc", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Values are compared as themselves (numbers as numbers, text as text), not as text.
        /// </summary>
        public IEnumerable<T> Aplica<T>(IEnumerable<T> p_elementos)
        {
            if (string.IsNullOrEmpty(nombre))
                return p_elementos;

            var v_propiedad = typeof(T).GetProperty(nombre)
                ?? throw new ArgumentException($"{typeof(T).Name} no tiene la propiedad {nombre}");

            return descendente
                ? p_elementos.OrderByDescending(e => v_propiedad.GetValue(e), Comparer<object>.Default)
                : p_elementos.OrderBy(e => v_propiedad.GetValue(e), Comparer<object>.Default);
        }
    }
}
