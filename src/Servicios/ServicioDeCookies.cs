/*
 * Reads and writes browser cookies by calling JavaScript functions through IJSRuntime. Each write
 * sets an expiry a configured number of minutes after the moment of writing.
 */
using Microsoft.JSInterop;
using Microsoft.Extensions.Options;
using Dalrazo.Blazor.Configuraciones;
using System;
using System.Threading.Tasks;

namespace Dalrazo.Blazor.Servicios
{
    public class ServicioDeCookies : IServicioDeCookies
    {
        private readonly IJSRuntime jsRuntime;
        private readonly OpcionesDeCookies opciones;

        public ServicioDeCookies(IJSRuntime p_jsRuntime, IOptions<OpcionesDeCookies> p_opciones)
        {
            jsRuntime = p_jsRuntime;
            opciones = p_opciones.Value;
        }

        public async Task EscribeAsync(string p_clave, string p_valor)
        {
            // The expiry comes from the local clock plus MinutosExpiracion: with 30, a cookie
            // written at 10:00 expires at 10:30.
            await jsRuntime.InvokeAsync<object>("WriteCookie.WriteCookie", p_clave, p_valor,
                DateTime.Now.AddMinutes(opciones.MinutosExpiracion));
        }

        public async Task<string> LeeAsync(string p_clave)
        {
            // The value is whatever the ReadCookie JavaScript function returns for the key,
            // deserialized as a string.
            return await jsRuntime.InvokeAsync<string>("ReadCookie.ReadCookie", p_clave);
        }
    }
}
