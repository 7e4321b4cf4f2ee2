/*
 * Shows a generic MudBlazor table whose rows come page by page from the CargaDeDatos callback,
 * filtered by the user's text searches and selected filter values. MudTable calls _CargarDatos
 * with its page and sort state, which fetches only when that state has changed or a reload was
 * requested, and otherwise serves the last response again. After each fetch the filter state is
 * rebuilt from the response, and earlier selections and expansions are carried over. Searches and
 * filter toggles change the shared estado and then call RecargarDatos. Row clicks go to the
 * parent's callbacks, and dialogs show column choice and per-filter bar charts.
 */
using MudBlazor;
using Dalrazo.Filtros;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace Dalrazo.Blazor.Componentes
{

    public partial class DalrazoTabla<T>:ComponentBase
    {

        /// <summary>
        /// Shows the column-choice and bar-chart dialogs; each caller awaits the dialog's result
        /// before returning.
        /// </summary>
        [Inject] private IDialogService Dialogs { get; set; }

        #region Parámetros

        [Parameter]
        public Func<T, Task> EditarFila { get; set; }
        [Parameter]
        public Func<T, Task> VerFila { get; set; }
        [Parameter]
        public Func<Task> CrearFila { get; set; }

        [Parameter]
        public Func<TableRowClickEventArgs<T>, Task> ClickFila { get; set; }

        [Parameter]
        public IEnumerable<InfoColumna<T>> Columnas { get; set; } = new List<InfoColumna<T>>();
        [Parameter]
        public IEnumerable<InfoFiltro<T>> Filtros { get; set; } = new List<InfoFiltro<T>>();
        /// <summary>
        /// Receives the condition, the ordering, the one-based page number and the page size; the
        /// returned DatosTabla supplies the rows, the total count and the filters with their value
        /// counts.
        /// </summary>
        [Parameter]
        public Func<Condicion, Ordenacion, int, int, Task<DatosTabla<T>>> CargaDeDatos { get; set; }
        [Parameter]
        public bool AccionColumnasDisponible { get; set; } = true;



        #endregion

        #region Atributos de clase

        private MudTextField<string> campoBusqueda;

        /// <summary>
        /// RecargarDatos asks this table to load again, and MudTable then calls _CargarDatos.
        /// </summary>
        private MudTable<T> tabla;

        private TipoBusqueda tipoBusqueda;

        /// <summary>
        /// Column given to the next search that NuevaBusqueda adds; while it is null, that search
        /// gets a null column name and label.
        /// </summary>
        private InfoColumna<T> columnaBusqueda;

        private bool cargando = true;

        /// <summary>
        /// Keeps the page, sort, searches and filter selections across reloads, so CreaCondicion
        /// always reads the user's current choices.
        /// </summary>
        private EstadoTabla estado = new EstadoTabla();

        private bool filtrosAbiertos;

        /// <summary>
        /// Starts true so the first load fetches; while false, _CargarDatos returns the cached
        /// datos without calling CargaDeDatos.
        /// </summary>
        private bool actualizarDatos = true;

        private List<InfoColumna<T>> columnasVisibles;

        /// <summary>
        /// Last server response, served again by _CargarDatos when no fetch is needed.
        /// </summary>
        private DatosTabla<T> datos;

        public async Task RecargarDatos()
        {
            // Without this flag, a reload with unchanged page and sort would serve the cached rows
            // and ignore new searches or filters.
            this.actualizarDatos = true;
            await tabla.ReloadServerData();
        }

        #endregion

        #region Métodos de ciclo de vida de Blazor

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
        }


        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();

            // Rebuilt on every parameter set, so any change made to the previous list is replaced
            // by the columns marked VisibleInicial.
            columnasVisibles = Columnas.Where(c => c.VisibleInicial).ToList();
        }

        #endregion


        #region Métodos privados


        /// <summary>
        /// Crea la condición a partir de los filtros seleccionados actualmente, y la devuelve
        /// </summary>
        /// <returns>Devuelve la condición a partir de los filtros seleccionados</returns>
        private Condicion CreaCondicion()
        {
            // Format of Dalrazo.Filtros: terms "Nombre:Tipo:valor1|valor2" joined by ';', each
            // value escaped. A selected search gives its column (empty for the whole row), its
            // type and its text; a filter with selected values gives its name, EsIgualA and them.
            IEnumerable<string> v_terminos = estado.EstadoBusquedas
                .Where(b => b.Seleccionado)
                .Select(b => $"{b.NombreColumna}:{b.TipoBusqueda}:{Uri.EscapeDataString(b.Busqueda)}")
                .Concat(estado.EstadoFiltros
                    .Where(f => f.Valores.Any(v => v.Seleccionado))
                    .Select(f => $"{f.Nombre}:{TipoBusqueda.EsIgualA}:" + string.Join("|",
                        f.Valores.Where(v => v.Seleccionado).Select(v => Uri.EscapeDataString(v.Valor ?? string.Empty)))));

            Condicion v_condicion = Condicion.Crea(string.Join(";", v_terminos));

            return v_condicion;
        }

        /// <summary>
        /// Crea la ordenación a partir de la columna y la dirección almacenadas en el estado
        /// </summary>
        /// <returns>Devuelve una ordenación</returns>
        private Ordenacion CreaOrdenacion()
        {
            // Builds an ordering only when both a column and a direction are set, e.g. column
            // "Precio" with Descending gives "Precio:desc"; any other case gives an empty
            // ordering.
            Ordenacion v_ordenacion = !string.IsNullOrEmpty(estado.NombreColumnaOrdenacion) && estado.DireccionOrdenacion != SortDirection.None ? Ordenacion.Crea($"{estado.NombreColumnaOrdenacion}:"
                 + (estado.DireccionOrdenacion == SortDirection.Ascending ? "asc" : "desc")) : Ordenacion.Crea(string.Empty);

            return v_ordenacion;
        }



        private async Task<TableData<T>> _CargarDatos(TableState p_estado, System.Threading.CancellationToken p_cancelacion)
        {
            // MudTable counts pages from zero while estado counts from one, so Page 0 is stored as
            // Pagina 1; any difference from the stored values forces a fetch.
            if (estado.Pagina != p_estado.Page + 1       || 
                estado.ElementosPagina != p_estado.PageSize  || 
                estado.NombreColumnaOrdenacion != p_estado.SortLabel     || 
                estado.DireccionOrdenacion != p_estado.SortDirection)
            {
                estado.Pagina = p_estado.Page + 1;
                estado.ElementosPagina = p_estado.PageSize;
                estado.NombreColumnaOrdenacion = p_estado.SortLabel;
                estado.DireccionOrdenacion = p_estado.SortDirection;
                actualizarDatos = true;
            }


            if (actualizarDatos)
            {

                cargando = true;

                Condicion v_condicion = CreaCondicion();

                Ordenacion v_ordenacion = CreaOrdenacion();

                // The condition is built from the selections in the filter state that existed
                // before this response arrives.
                datos = await CargaDeDatos(v_condicion, v_ordenacion, estado.Pagina, estado.ElementosPagina);


                // The old list is kept so its selections can be copied onto the rebuilt filters.
                List<EstadoFiltro> v_filtrosAnteriores = estado.EstadoFiltros;

                // The new state objects start unexpanded and unselected, and each value's Cantidad
                // comes from this response.
                estado.EstadoFiltros = datos.Filtros.Select(f => new EstadoFiltro
                {
                    Nombre = f.Nombre,
                    Etiqueta = f.Etiqueta,
                    Valores = f.Valores.Select(v => new EstadoValorDeFiltro
                    {
                        Valor = v.Valor,
                        Cantidad = v.Cantidad
                    }).ToList()
                }).ToList();

                foreach (EstadoFiltro v_filtroAnterior in v_filtrosAnteriores)
                {
                    // Filters are matched by Nombre; a filter missing from the new response is
                    // dropped along with its selections.
                    EstadoFiltro v_filtro = estado.EstadoFiltros.FirstOrDefault(f => f.Nombre == v_filtroAnterior.Nombre);
                    if (v_filtro == null)
                        continue;

                    if (v_filtroAnterior.Expandido)
                        v_filtro.Expandido = true;

                    foreach (EstadoValorDeFiltro v_valorAnterior in v_filtroAnterior.Valores)
                    {
                        if (!v_valorAnterior.Seleccionado)
                            continue;

                        // Values are matched by Valor, e.g. a selected "Madrid" stays selected
                        // only if the new response still lists "Madrid" for that filter.
                        EstadoValorDeFiltro v_valor = v_filtro.Valores.FirstOrDefault(v => v.Valor == v_valorAnterior.Valor);
                        if (v_valor == null)
                            continue;

                        v_valor.Seleccionado = true;
                    }

                }



                cargando = false;
                actualizarDatos = false;
            }

            // When no fetch ran, this rebuilds the result from the cached datos, so the rows shown
            // stay the same.
            TableData<T> v_tableData = new TableData<T>()
            {
                Items = datos.Datos,
                TotalItems = datos.TotalElementos
            };



            return v_tableData;
        }

        private async Task _ClickFila(TableRowClickEventArgs<T> p_args)
        {
            // The parent's click handler runs for every click, before the single-click check.
            if (ClickFila != null)
                await ClickFila(p_args);

            // Detail is the click count, so a single click stops here; any other count, such as 2
            // for a double click, opens the row.
            if (p_args.MouseEventArgs.Detail == 1)
                return;

            
            // VerFila takes precedence, and EditarFila is used only when no VerFila is given.
            if(VerFila != null)
                await VerFila(p_args.Item);
            else if (EditarFila != null)
                await EditarFila(p_args.Item);

        }

        private async Task NuevaBusqueda(string p_busqueda)
        {
            // An empty or null text adds no search and causes no reload.
            if (string.IsNullOrEmpty(p_busqueda))
                return;

            // Each submitted text adds a new entry, even if the same text is already listed.
            estado.EstadoBusquedas.Add(new EstadoBusqueda
            {
                EtiquetaColumna = columnaBusqueda?.Etiqueta,
                NombreColumna = columnaBusqueda?.Nombre,
                Busqueda = p_busqueda,
                TipoBusqueda = tipoBusqueda
            });

            await RecargarDatos();

            // The clear waits 10 ms and is not awaited, so this method returns without waiting for
            // the field to be emptied. It runs on another thread, so it goes back through the
            // renderer's dispatcher.
            Task.Run(async () => {
                await Task.Delay(10);
                await InvokeAsync(campoBusqueda.Clear);
            });
        }

        private async Task EliminarBusqueda(EstadoBusqueda p_estadoBusqueda)
        {
            // Removing the entry drops its term from the next condition.
            estado.EstadoBusquedas.Remove(p_estadoBusqueda);

            await RecargarDatos();
        }
        private async Task ToggleBusqueda(EstadoBusqueda p_estadoBusqueda)
        {
            // An unselected search stays listed but is left out of the condition by CreaCondicion.
            p_estadoBusqueda.Seleccionado = !p_estadoBusqueda.Seleccionado;

            await RecargarDatos();
        }
        private async Task ToggleFiltros(EstadoValorDeFiltro p_estadoValorDeFiltro)
        {
            // The selection is kept by Valor, so it carries over to the rebuilt filter state after
            // the reload.
            p_estadoValorDeFiltro.Seleccionado = !p_estadoValorDeFiltro.Seleccionado;

            await RecargarDatos();
        }

        private async Task ClickAccionColumnas()
        {
            DialogParameters parametros = new DialogParameters();
            parametros.Add("Columnas", Columnas);
            // The same list instance held by this component is handed to the dialog.
            parametros.Add("ColumnasVisibles", columnasVisibles);

            var dialog = Dialogs.Show<DalrazoTablaAccionColumnas<T>>("Elegir columnas", parametros, new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.Medium });
            await dialog.Result;
        }

        private async Task AbrirBarChartDeFiltro(EstadoFiltro p_estadoFiltro)
        {

            DialogParameters v_parametros = new DialogParameters();
            // The filter's values with their counts from the last response are passed to the chart
            // dialog, which is titled with the filter's label.
            v_parametros.Add("Valores", p_estadoFiltro.Valores);


            var v_dialog = Dialogs.Show<DalrazoTablaBarChartDeFiltro<T>>(p_estadoFiltro.Etiqueta, v_parametros, new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.Medium });
            await v_dialog.Result;
        }

        #endregion


    }
}
