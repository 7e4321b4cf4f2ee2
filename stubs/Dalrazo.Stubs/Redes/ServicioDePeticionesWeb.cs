// Stand-in for the maker's Dalrazo.Redes library, which can't be had: web requests on HttpClient.
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;

namespace Dalrazo.Redes.Servicios
{
    public interface IServicioDePeticionesWeb
    {
        Task<string> EnviaAsync(HttpMethod p_metodo, string p_url, string p_cuerpo, string p_tipoDeContenido, IDictionary<string, string> p_cabeceras);
        Task<T> EnvioSpyApiJsonAsync<T>(HttpMethod p_metodo, string p_url, object p_cuerpo);
    }

    /// <summary>
    /// Both methods throw HttpRequestException on an unsuccessful status.
    /// </summary>
    public class ServicioDePeticionesWeb : IServicioDePeticionesWeb
    {
        private readonly HttpClient cliente;

        public ServicioDePeticionesWeb(HttpClient p_cliente)
        {
            cliente = p_cliente;
        }

        public async Task<string> EnviaAsync(HttpMethod p_metodo, string p_url, string p_cuerpo, string p_tipoDeContenido, IDictionary<string, string> p_cabeceras)
        {
            using var v_peticion = new HttpRequestMessage(p_metodo, p_url);

            if (p_cuerpo != null)
                v_peticion.Content = new StringContent(p_cuerpo, Encoding.UTF8, p_tipoDeContenido ?? "text/plain");

            foreach (var v_cabecera in p_cabeceras ?? new Dictionary<string, string>())
                v_peticion.Headers.TryAddWithoutValidation(v_cabecera.Key, v_cabecera.Value);

            using var v_respuesta = await cliente.SendAsync(v_peticion);
            v_respuesta.EnsureSuccessStatusCode();

            return await v_respuesta.Content.ReadAsStringAsync();
        }

        public async Task<T> EnvioSpyApiJsonAsync<T>(HttpMethod p_metodo, string p_url, object p_cuerpo)
        {
            using var v_peticion = new HttpRequestMessage(p_metodo, p_url) { Content = JsonContent.Create(p_cuerpo) };

            using var v_respuesta = await cliente.SendAsync(v_peticion);
            v_respuesta.EnsureSuccessStatusCode();

            return await v_respuesta.Content.ReadFromJsonAsync<T>();
        }
    }
}
