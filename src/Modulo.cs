/*
 * Module hook for the injection framework. When services are configured, it registers the
 * MudBlazor services through the options provider. It adds nothing when the application is
 * configured, and it ignores the configuration and environment arguments.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using MudBlazor.Services;
using Dalrazo.Inyecciones.Configuraciones;
using Dalrazo.Inyecciones.Modelos;
using System.Net.Http;

namespace Dalrazo.Blazor
{
    public class Modulo : IModulo
    {
        public void ConfiguraServicios(ProveedorDeOpcionesDeInyeccion p_opciones,
            IConfiguration p_configuracion, string p_entorno)
        {
            p_opciones.Inyecciones()
                .Usa(s => s.AddMudServices());
        }

        public void ConfiguraAplicacion(ProveedorDeOpcionesDeConfiguracion p_opciones, IHostEnvironment p_entorno)
        {
        }
    }
}
