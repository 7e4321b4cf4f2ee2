// Stand-in for the maker's Dalrazo.Inyecciones library, which can't be had: the contract through
// which a host loads a module.
using Dalrazo.Inyecciones.Configuraciones;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Dalrazo.Inyecciones.Modelos
{
    public interface IModulo
    {
        void ConfiguraServicios(ProveedorDeOpcionesDeInyeccion p_opciones, IConfiguration p_configuracion, string p_entorno);
        void ConfiguraAplicacion(ProveedorDeOpcionesDeConfiguracion p_opciones, IHostEnvironment p_entorno);
    }
}
