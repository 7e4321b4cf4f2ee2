/*
 * Types into the search box, picks a column and ticks filter checkboxes of a DalrazoTabla rendered
 * in BaseLayout, then reads the names shown through Contexto.Nombres. The rows come from
 * Contexto.CargaDeDatos.
 */
using System.Linq;
using AngleSharp.Dom;
using Dalrazo.Blazor.Componentes;

namespace Dalrazo.Blazor.Tests
{
    /// <summary>
    /// Searches and filters of DalrazoTabla reach CargaDeDatos, whose Condicion is applied to the
    /// rows: Ana (Madrid), Berta (Anglesola), Carlos (Sevilla), Dani (Madrid).
    /// </summary>
    public class BusquedaTests : Contexto
    {
        /// <summary>
        /// The ^= selector matches any placeholder that begins with this text.
        /// </summary>
        private const string CAMPO = "input[placeholder^='Nueva busqueda']";

        /// <summary>
        /// Single throws unless exactly one drawer checkbox contains the value.
        /// </summary>
        private static IElement Filtro(IRenderedComponent<BaseLayout> p_cut, string p_valor) =>
            p_cut.FindAll(".mud-drawer .mud-checkbox").Single(c => c.TextContent.Contains(p_valor));

        [Fact]
        public void Busqueda_FiltraLasFilasYSuChipLaDesactivaOLaQuita()
        {
            var cut = RenderEnLayout(Tabla());

            cut.Find(CAMPO).Change("an");

            // 'an' matches anywhere in the row and ignores case: Ana and Dani match by name, and
            // Berta matches through Anglesola in the hidden Ciudad column. Carlos, 9, Sevilla has
            // no match.
            Assert.Equal(new[] { "Ana", "Berta", "Dani" }, Nombres(cut));
            Assert.Contains("La fila contiene 'an'", cut.Find(".mud-chip").TextContent);
            // The box is cleared after the search is applied, so the assertion is retried until it
            // holds.
            cut.WaitForAssertion(() => Assert.Null(cut.Find(CAMPO).GetAttribute("value")));

            // The chip's checkbox switches the search off and on without removing it, and the
            // chip's button removes it.
            cut.Find(".mud-chip input").Change(false);
            Assert.Equal(4, Nombres(cut).Length);
            cut.Find(".mud-chip input").Change(true);
            Assert.Equal(3, Nombres(cut).Length);

            cut.Find(".mud-chip button").Click();
            Assert.Empty(cut.FindAll(".mud-chip"));
            Assert.Equal(4, Nombres(cut).Length);
        }

        [Fact]
        public void Busqueda_EnUnaColumnaNoEncuentraElTextoDeOtra()
        {
            var cut = RenderEnLayout(Tabla());

            cut.Find(".mud-select .mud-input-control").Click();
            // Choosing the Nombre column limits the search to that property, so Berta, whose 'an'
            // is only in Anglesola, drops out.
            cut.FindAll(".mud-popover .mud-list-item").Single(i => i.TextContent.Trim() == "Nombre").Click();
            cut.Find(CAMPO).Change("an");

            Assert.Equal(new[] { "Ana", "Dani" }, Nombres(cut));
            Assert.Contains("Nombre contiene 'an'", cut.Find(".mud-chip").TextContent);
        }

        [Fact]
        public void Filtros_MarcarValoresFiltraLasFilasYLasMarcasSobrevivenALaRecarga()
        {
            var cut = RenderEnLayout(Tabla());

            Filtro(cut, "Madrid").QuerySelector("input").Change(true);
            Assert.Equal(new[] { "Ana", "Dani" }, Nombres(cut));

            Filtro(cut, "Sevilla").QuerySelector("input").Change(true);
            // Ticked values of one filter add up: Madrid or Sevilla keeps three rows.
            Assert.Equal(new[] { "Ana", "Carlos", "Dani" }, Nombres(cut));
            // CargaDeDatos returns new Filtros on each call, so the ticks seen here are kept by
            // the table across the reload.
            Assert.Equal("true", Filtro(cut, "Madrid").QuerySelector("input").GetAttribute("aria-checked"));
            Assert.Equal("false", Filtro(cut, "Anglesola").QuerySelector("input").GetAttribute("aria-checked"));
        }
    }
}
