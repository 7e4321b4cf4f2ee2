/*
 * Obtains the API's base address by asking the hosting server. Each method sends a GET with no
 * body to a URL built from the configured base path, and returns the response text as the address.
 */
using Microsoft.Extensions.Options;
using Dalrazo.Redes.Configuraciones;
using Dalrazo.Redes.Servicios;
using System.Threading.Tasks;

namespace Dalrazo.Blazor.Servicios
{
    public class ProveedorDeRutasDeApiHosted : IProveedorDeRutasDeApi
    {
        private readonly IServicioDePeticionesWeb servicio;
        private readonly string rutaBase;

        public ProveedorDeRutasDeApiHosted(IServicioDePeticionesWeb p_servicio,
            IOptions<OpcionesDeClienteHttp> p_opciones)
        {
            servicio = p_servicio;
            // The base path is read once, at construction. Because "Api" is appended to it
            // directly, the path must end with its separator: a base of "/app/" gives "/app/Api".
            rutaBase = p_opciones.Value.RutaBase;
        }

        public async Task<string> DameRutaBaseDeApiAsync() 
        {
            string v_cuerpo = null;

            return await servicio.EnviaAsync(System.Net.Http.HttpMethod.Get, rutaBase + "Api", v_cuerpo, null, null);
        }

        public async Task<string> DameRutaBaseDeApiAuthAsync() 
        {
            string v_cuerpo = null;

            // Same request with the query api=auth added; the authorization service appends
            // "login" or "token" to the address this returns.
            return await servicio.EnviaAsync(System.Net.Http.HttpMethod.Get, rutaBase + "Api?api=auth", v_cuerpo, null, null);
        }

    }
}
