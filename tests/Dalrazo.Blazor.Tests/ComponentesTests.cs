/*
 * Renders the library's components with bUnit and checks their markup and callbacks. They cover
 * BaseLayout's menu and drawer, DalrazoTabla's first load, header sorting and row and create
 * events, the column chooser's chips, and the filter bar chart's cap on bars. Table tests go
 * through Contexto's Tabla and CargaDeDatos, so loads can be counted in cargas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dalrazo.Blazor.Componentes;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Dalrazo.Blazor.Tests
{
    public class ComponentesTests : Contexto
    {
        [Fact]
        public void BaseLayout_PintaCuerpoMenuYBotonDelCajon()
        {
            var v_menu = new List<Menu.Elemento>
            {
                new Menu.Opcion { Titulo = "Inicio", Href = "/" },
                new Menu.Grupo { Titulo = "Datos", Elementos = { new Menu.Opcion { Titulo = "Tabla", Href = "/tabla" } } },
            };

            // The body is a render fragment that writes raw markup, found again by its id.
            var cut = RenderEnLayout(b => b.AddMarkupContent(0, "<p id='cuerpo'>Hola</p>"), v_menu);

            Assert.Equal("Hola", cut.Find("#cuerpo").TextContent);
            Assert.Contains(cut.FindAll("a.mud-nav-link"), a => a.GetAttribute("href") == "/" && a.TextContent.Contains("Inicio"));
            Assert.Contains("Datos", cut.Find(".mud-nav-group").TextContent);
            Assert.Contains(cut.FindAll(".mud-nav-group a.mud-nav-link"), a => a.GetAttribute("href") == "/tabla");
            // The drawer starts closed, and the header's button opens it.
            Assert.DoesNotContain(cut.FindAll(".mud-drawer"), d => d.ClassList.Contains("mud-drawer--open"));
            cut.Find("header button").Click();
            Assert.Contains(cut.FindAll(".mud-drawer"), d => d.ClassList.Contains("mud-drawer--open"));
        }

        [Fact]
        public void DalrazoTabla_CargaLaPrimeraPaginaYOrdenaAlPulsarLaCabecera()
        {
            var cut = RenderEnLayout(Tabla());

            // The first load asks for page 1 with 10 rows per page, so all four rows fit.
            Assert.Equal((1, 10), (cargas[0].Pagina, cargas[0].Tamano));
            Assert.Equal(new[] { "Ana", "Berta", "Carlos", "Dani" }, Nombres(cut));
            // The first row is Ana, and its cells show ValorTexto's output, here 30.
            Assert.Equal("30", cut.Find("tbody tr td[data-label='Edad']").TextContent);
            // Ciudad is declared with VisibleInicial = false, so it renders no cells.
            Assert.Empty(cut.FindAll("td[data-label='Ciudad']"));

            // The visible sort labels are Nombre, then Edad, so index 1 sorts by Edad ascending
            // and causes one more load.
            cut.FindAll(".mud-table-sort-label")[1].Click();

            Assert.Equal(2, cargas.Count);
            // Ages compare as numbers: 9, 25, 30, 100. Compared as text they would give Berta,
            // Dani, Ana, Carlos.
            Assert.Equal(new[] { "Carlos", "Dani", "Ana", "Berta" }, Nombres(cut));
        }

        [Fact]
        public void DalrazoTabla_DobleClicVeLaFilaOLaEditaYNuevoLaCrea()
        {
            var v_vistas = new List<Fila>();
            var v_editadas = new List<Fila>();
            var v_clics = 0;
            var v_creadas = 0;
            Func<Fila, Task> v_edita = f => { v_editadas.Add(f); return Task.CompletedTask; };
            var cut = RenderEnLayout(Tabla(new()
            {
                ["VerFila"] = (Func<Fila, Task>)(f => { v_vistas.Add(f); return Task.CompletedTask; }),
                ["EditarFila"] = v_edita,
                ["ClickFila"] = (Func<TableRowClickEventArgs<Fila>, Task>)(e => { v_clics++; return Task.CompletedTask; }),
                ["CrearFila"] = (Func<Task>)(() => { v_creadas++; return Task.CompletedTask; }),
            }));

            // Detail is the click count. One click reaches only ClickFila, and a second reaches
            // VerFila for the clicked row, where index 1 is Berta.
            cut.FindAll("tbody tr.mud-table-row")[1].Click(new MouseEventArgs { Detail = 1 });
            Assert.Empty(v_vistas);
            cut.FindAll("tbody tr.mud-table-row")[1].Click(new MouseEventArgs { Detail = 2 });
            Assert.Equal("Berta", Assert.Single(v_vistas).Nombre);
            // When VerFila is given, a double click doesn't call EditarFila, and ClickFila saw
            // both clicks.
            Assert.Empty(v_editadas);
            Assert.Equal(2, v_clics);

            cut.FindAll("button").Single(b => b.TextContent.Contains("Nuevo")).Click();
            Assert.Equal(1, v_creadas);

            // Without VerFila, a double click on row 0 falls back to EditarFila, which gets Ana.
            var cutSinVer = RenderEnLayout(Tabla(new() { ["EditarFila"] = v_edita }));
            cutSinVer.FindAll("tbody tr.mud-table-row")[0].Click(new MouseEventArgs { Detail = 2 });
            Assert.Equal("Ana", Assert.Single(v_editadas).Nombre);
        }

        [Fact]
        public void DalrazoTablaAccionColumnas_MueveColumnasEntreOcultasYVisiblesYLasOrdena()
        {
            var v_columnas = new List<InfoColumna<Fila>> { new() { Etiqueta = "A" }, new() { Etiqueta = "B" }, new() { Etiqueta = "C" } };
            var v_visibles = new List<InfoColumna<Fila>> { v_columnas[0], v_columnas[1] };
            // v_visibles is passed by reference and read after each click, so the component is
            // expected to change that list in place.
            var cut = Render<DalrazoTablaAccionColumnas<Fila>>(p => p.Add(c => c.Columnas, v_columnas).Add(c => c.ColumnasVisibles, v_visibles));
            string Visibles() => string.Concat(v_visibles.Select(c => c.Etiqueta));

            // Showing a hidden column appends it after the visible ones.
            cut.FindAll(".mud-chip").Single(c => c.TextContent.Contains("C")).Click();
            Assert.Equal("ABC", Visibles());

            // Each visible chip holds a down button, then an up button.
            cut.FindAll(".mud-chip")[0].QuerySelectorAll("button")[0].Click();
            // Moving A down swaps it with B.
            Assert.Equal("BAC", Visibles());
            // The visible chips now read B, A, C, and chip 2's up button moves C ahead of A.
            cut.FindAll(".mud-chip")[2].QuerySelectorAll("button")[1].Click();
            Assert.Equal("BCA", Visibles());

            // Clicking a visible chip hides it, and the hidden chip is then listed first.
            cut.FindAll(".mud-chip")[1].Click();
            Assert.Equal("BA", Visibles());
            Assert.Contains("C", cut.FindAll(".mud-chip")[0].TextContent);
        }

        [Fact]
        public void DalrazoTablaBarChartDeFiltro_GuardaDiezBarrasYSumaElRestoEnOtros()
        {
            // There are thirteen values, V1 to V13, with counts 1 to 13.
            var v_valores = Enumerable.Range(1, 13).Select(i => new EstadoValorDeFiltro { Valor = "V" + i, Cantidad = i }).ToList();

            var cut = Render<DalrazoTablaBarChartDeFiltro<Fila>>(p => p.Add(c => c.Valores, v_valores));

            var v_series = cut.FindComponent<MudChart>().Instance.ChartSeries;
            // The first ten values keep their bars in the given order, not the ten largest, and
            // V11 to V13 are summed into Otros (11 + 12 + 13 = 36), which makes 11 series.
            Assert.Equal(11, v_series.Count);
            Assert.Equal("V10", v_series[9].Name);
            Assert.Equal(("Otros", 11d + 12 + 13), (v_series[10].Name, v_series[10].Data.Single()));
        }
    }
}
