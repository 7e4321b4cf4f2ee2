/*
 * Turns filter value counts into a bar chart, with one single-point series per value, values past
 * the tenth summed into an "Otros" bar, and a y-axis tick derived from the largest count.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dalrazo.Blazor.Componentes
{
    public partial class DalrazoTablaBarChartDeFiltro<T>
    {
        [Parameter]
        public List<EstadoValorDeFiltro> Valores { get; set; } = new List<EstadoValorDeFiltro>();

        private List<ChartSeries> series = new List<ChartSeries>();

        string[] etiquetasEjeX = new string[] { };
        private ChartOptions opciones = new ChartOptions();

        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            // With more than ten values, the first ten keep their given order and the rest become
            // one extra bar, so at most eleven bars are drawn.
            var v_datos =
                Valores.Count <= 10 ?
                    Valores :
                    Valores.Take(10)
                        .Append(new EstadoValorDeFiltro
                        {
                            Valor = "Otros",
                            Cantidad = Valores.Skip(10).Sum(d => d.Cantidad)
                        });

            series = v_datos.Select(d =>
            {
                var c = new ChartSeries();
                // Values that are null are labeled "-".
                c.Name = d.Valor ?? "-";
                c.Data = new double[] { d.Cantidad};

                return c;
            }).ToList();

            // A single empty x-axis label, because every series holds exactly one point.
            etiquetasEjeX = new string[] { "" };

            var v_max = series.Count > 0 ? series.Max(c => c.Data.Max()) : 0d;

            var v_tick = 1;
            // Divides the maximum by ten until it is at most 10, so 2500 becomes 250, 25, 2.5 and
            // gives a tick of 1000; with no series the tick stays 1.
            while (v_max > 10)
            {
                v_max = v_max / 10;
                v_tick *= 10;
            }

            opciones = new ChartOptions
            {
                YAxisTicks = v_tick,
                InterpolationOption = InterpolationOption.Straight
            };
        }
    }
}
