// Stand-in for the maker's Dalrazo.Filtros library, which can't be had: keeps the items of a
// list that meet a condition given as text.
//
// Format of the text:
//   ""                            no condition: every item is kept.
//   term;term;...                 every term must hold.
//   Nombre:Tipo:valor1|valor2     holds when the public property Nombre, read as text, matches
//                                 any of the values by Tipo: Contiene, EmpiezaPor, TerminaEn or
//                                 EsIgualA, ignoring case. An empty Nombre means any public
//                                 property of the item.
// Each value is escaped with Uri.EscapeDataString, so ':', ';' and '|' inside a value are safe.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dalrazo.Filtros
{
    public class Condicion
    {
        private readonly List<(string Nombre, string Tipo, string[] Valores)> terminos;

        private Condicion(List<(string, string, string[])> p_terminos)
        {
            terminos = p_terminos;
        }

        public static Condicion Crea(string p_texto)
        {
            var v_terminos = (p_texto ?? string.Empty)
                .Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(t => t.Split(':'))
                .Select(p => p.Length == 3
                    ? (p[0], p[1], p[2].Split('|').Select(Uri.UnescapeDataString).ToArray())
                    : throw new FormatException($"Término de condición no válido: {string.Join(':', p)}"))
                .ToList();

            return new Condicion(v_terminos);
        }

        public IEnumerable<T> Aplica<T>(IEnumerable<T> p_elementos)
        {
            var v_terminos = terminos.Select(t => (Propiedades: Propiedades<T>(t.Nombre), t.Tipo, t.Valores)).ToList();

            return p_elementos.Where(e => v_terminos.All(t =>
                t.Propiedades.Any(p => t.Valores.Any(v => Cumple(p.GetValue(e)?.ToString() ?? string.Empty, t.Tipo, v)))));
        }

        private static PropertyInfo[] Propiedades<T>(string p_nombre)
        {
            if (string.IsNullOrEmpty(p_nombre))
                return typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);

            return new[] { typeof(T).GetProperty(p_nombre) ?? throw new ArgumentException($"{typeof(T).Name} no tiene la propiedad {p_nombre}") };
        }

        private static bool Cumple(string p_texto, string p_tipo, string p_valor)
        {
            const StringComparison v_comparacion = StringComparison.OrdinalIgnoreCase;

            return p_tipo switch
            {
                "Contiene" => p_texto.Contains(p_valor, v_comparacion),
                "EmpiezaPor" => p_texto.StartsWith(p_valor, v_comparacion),
                "TerminaEn" => p_texto.EndsWith(p_valor, v_comparacion),
                "EsIgualA" => p_texto.Equals(p_valor, v_comparacion),
                _ => throw new FormatException($"Tipo de condición no válido: {p_tipo}")
            };
        }
    }
}
