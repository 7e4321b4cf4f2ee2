/*
 * Holds the shared fixture for component tests. CargaDeDatos stands in for a server: it filters
 * the four rows with the Condicion, sorts them with the Ordenacion, pages the result and records
 * each call in cargas. Tabla builds a DalrazoTabla on it with three columns and any extra
 * parameters, and Nombres reads the names shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalrazo.Blazor.Componentes;
using Dalrazo.Filtros;
using Dalrazo.Inyecciones.Configuraciones;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;

namespace Dalrazo.Blazor.Tests
{
    /// <summary>
    /// The properties are public because Condicion and Ordenacion find them by reflection on public
    /// instance properties.
    /// </summary>
    public class Fila
    {
        public string Nombre { get; set; }
        public int Edad { get; set; }
        public string Ciudad { get; set; }
    }

    /// <summary>
    /// Registers MudBlazor through Modulo, as a host does, with only the browser's JS replaced,
    /// and renders pages inside BaseLayout, which hosts MudBlazor's providers.
    /// </summary>
    public abstract class Contexto : BunitContext, IAsyncLifetime
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so these rows and cargas start fresh every
        /// time.
        /// </summary>
        protected readonly List<Fila> filas = new()
        {
            new Fila { Nombre = "Ana", Edad = 30, Ciudad = "Madrid" },
            new Fila { Nombre = "Berta", Edad = 100, Ciudad = "Anglesola" },
            new Fila { Nombre = "Carlos", Edad = 9, Ciudad = "Sevilla" },
            new Fila { Nombre = "Dani", Edad = 25, Ciudad = "Madrid" },
        };

        /// <summary>
        /// Holds one entry per call to CargaDeDatos, in call order.
        /// </summary>
        protected readonly List<(Condicion Condicion, Ordenacion Ordenacion, int Pagina, int Tamano)> cargas = new();

        protected Contexto()
        {
            // Loose mode makes unplanned JS calls return defaults instead of failing the test.
            JSInterop.Mode = JSRuntimeMode.Loose;
            new Modulo().ConfiguraServicios(new ProveedorDeOpcionesDeInyeccion(Services), new ConfigurationBuilder().Build(), "Development");
        }

        // MudBlazor's services dispose only asynchronously.
        Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;
        Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();

        /// <summary>
        /// A null menu becomes an empty list.
        /// </summary>
        protected IRenderedComponent<BaseLayout> RenderEnLayout(RenderFragment p_cuerpo, List<Menu.Elemento> p_menu = null) =>
            Render<BaseLayout>(p => p.Add(l => l.OpcionesDeMenu, p_menu ?? new List<Menu.Elemento>()).Add(l => l.Body, p_cuerpo));

        protected Task<DatosTabla<Fila>> CargaDeDatos(Condicion p_condicion, Ordenacion p_ordenacion, int p_pagina, int p_tamano)
        {
            cargas.Add((p_condicion, p_ordenacion, p_pagina, p_tamano));
            // Filters first, then sorts, then pages.
            var v_filas = p_ordenacion.Aplica(p_condicion.Aplica(filas)).ToList();

            // Pages start at 1, so page 2 of size 10 skips 10 rows. TotalElementos counts every
            // filtered row, not only those on the page.
            return Task.FromResult(new DatosTabla<Fila>
            {
                Datos = v_filas.Skip((p_pagina - 1) * p_tamano).Take(p_tamano),
                TotalElementos = v_filas.Count,
                Filtros = new[]
                {
                    new DatoFiltro
                    {
                        // The values are counted over all rows, not only the filtered ones, so
                        // Madrid stays at 2 and Anglesola and Sevilla at 1, in first-seen order.
                        Nombre = "Ciudad", Etiqueta = "Ciudad",
                        Valores = filas.GroupBy(f => f.Ciudad).Select(g => new DatoValorDeFiltro { Valor = g.Key, Cantidad = g.Count() }).ToList()
                    }
                }
            });
        }

        protected RenderFragment Tabla(Dictionary<string, object> p_parametros = null) => b =>
        {
            b.OpenComponent<DalrazoTabla<Fila>>(0);
            b.AddAttribute(1, "Columnas", new List<InfoColumna<Fila>>
            {
                new() { Nombre = "Nombre", Etiqueta = "Nombre", ValorTexto = f => f.Nombre },
                new() { Nombre = "Edad", Etiqueta = "Edad", ValorTexto = f => f.Edad.ToString() },
                new() { Nombre = "Ciudad", Etiqueta = "Ciudad", ValorTexto = f => f.Ciudad, VisibleInicial = false },
            });
            // The cast turns the method group into a delegate, which AddAttribute's object
            // parameter needs.
            b.AddAttribute(2, "CargaDeDatos", (Func<Condicion, Ordenacion, int, int, Task<DatosTabla<Fila>>>)CargaDeDatos);
            // Adds the test's extra callbacks; a null dictionary adds nothing.
            b.AddMultipleAttributes(3, p_parametros);
            b.CloseComponent();
        };

        /// <summary>
        /// Reads each body row's Nombre cell, trimmed, in the order shown.
        /// </summary>
        protected static string[] Nombres(IRenderedComponent<BaseLayout> p_cut) =>
            p_cut.FindAll("tbody tr.mud-table-row").Select(tr => tr.QuerySelector("td[data-label='Nombre']").TextContent.Trim()).ToArray();
    }
}
