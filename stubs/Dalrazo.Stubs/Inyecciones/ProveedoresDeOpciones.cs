// Stand-in for the maker's Dalrazo.Inyecciones library, which can't be had: what a host hands to
// a module so that it registers its services.
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Dalrazo.Inyecciones.Configuraciones
{
    /// <summary>
    /// Made on the host's IServiceCollection: Inyecciones().Usa(...) registers into that collection.
    /// </summary>
    public class ProveedorDeOpcionesDeInyeccion
    {
        private readonly IServiceCollection servicios;

        public ProveedorDeOpcionesDeInyeccion(IServiceCollection p_servicios)
        {
            servicios = p_servicios;
        }

        public ProveedorDeOpcionesDeInyeccion Inyecciones() => this;

        public ProveedorDeOpcionesDeInyeccion Usa(Action<IServiceCollection> p_registro)
        {
            p_registro(servicios);
            return this;
        }
    }

    /// <summary>
    /// Handed to ConfiguraAplicacion; no module here reads it.
    /// </summary>
    public class ProveedorDeOpcionesDeConfiguracion
    {
    }
}
