using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dalrazo.Autenticacion.Servicios;
using Dalrazo.Blazor.Servicios;
using Dalrazo.Redes.Configuraciones;
using Dalrazo.Redes.Servicios;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Options;

namespace Dalrazo.Blazor.Tests
{
    /// <summary>
    /// The browser's cookies, kept in memory.
    /// </summary>
    public class CookiesEnMemoria : Dictionary<string, string>, IServicioDeCookies
    {
        /// <summary>
        /// The assignment yields p_valor, so the returned Task&lt;string&gt; completes at once;
        /// writing the same key again overwrites it.
        /// </summary>
        public Task EscribeAsync(string p_clave, string p_valor) => Task.FromResult(this[p_clave] = p_valor);
        /// <summary>
        /// An unknown key reads as null instead of throwing.
        /// </summary>
        public Task<string> LeeAsync(string p_clave) => Task.FromResult(this.GetValueOrDefault(p_clave));
    }

    /// <summary>
    /// Login and refresh through the library's classes against the sign-in stand-in, started on a
    /// loopback port with a 3-second access token. The host's GET Api?api=auth is answered here.
    /// </summary>
    public class AutenticacionTests : IAsyncLifetime
    {
        private WebApplication servidor;
        private readonly CookiesEnMemoria cookies = new();
        private readonly List<string> rutasPedidas = new();
        private ServicioDeAutorizacionSpyApiDeCookie servicio;

        public async Task InitializeAsync()
        {
            servidor = ServidorDeAutenticacion.Crea(new[] { "--urls", "http://127.0.0.1:0", "--contentRoot", AppContext.BaseDirectory, "--Autenticacion:SegundosTokenAcceso=3" });
            await servidor.StartAsync();
            string v_urlAuth = servidor.Urls.First() + "/auth/";
            var v_red = new HttpMessageInvoker(new SocketsHttpHandler());
            var v_peticiones = new ServicioDePeticionesWeb(new HttpClient(new ManejadorHttp(p =>
            {
                rutasPedidas.Add(p.RequestUri.PathAndQuery);
                return p.RequestUri.PathAndQuery == "/Api?api=auth"
                    ? Task.FromResult(new HttpResponseMessage { Content = new StringContent(v_urlAuth) })
                    : v_red.SendAsync(p, default);
            })));
            servicio = new ServicioDeAutorizacionSpyApiDeCookie(cookies,
                new ProveedorDeRutasDeApiHosted(v_peticiones, Options.Create(new OpcionesDeClienteHttp { RutaBase = "http://host/" })),
                new ServicioDeTokens(), v_peticiones);
        }

        public async Task DisposeAsync() => await servidor.DisposeAsync();

        [Fact]
        public async Task LoginAsync_EscribeLosDosTokensOFallaConOtraPassword()
        {
            // A wrong password returns false and writes no cookie. With no access token stored,
            // asking for the parameter throws ArgumentException or a subclass of it.
            Assert.False(await servicio.LoginAsync("demo", "empresa", "otra"));
            Assert.Empty(cookies);
            await Assert.ThrowsAnyAsync<ArgumentException>(servicio.DameValorDeParametroAsync);

            Assert.True(await servicio.LoginAsync("demo", "empresa", "demo"));

            Assert.Equal(new[] { "token_spyapi_acceso", "token_spyapi_refresco" }, cookies.Keys.Order());
            // Each LoginAsync asks for the auth route before posting, so the failed login and the
            // successful one give two pairs of requests; DameValorDeParametroAsync above added no
            // request.
            Assert.Equal(new[] { "/Api?api=auth", "/auth/login", "/Api?api=auth", "/auth/login" }, rutasPedidas);
        }

        [Fact]
        public async Task DameValorDeParametroAsync_RenuevaElTokenDeAccesoCuandoExpira()
        {
            Assert.True(await servicio.LoginAsync("demo", "empresa", "demo"));
            string v_token = cookies["token_spyapi_acceso"];
            string v_refresco = cookies["token_spyapi_refresco"];

            // A token that is still valid is returned from the cookie with no request, so the
            // count stays at the two from the login.
            Assert.Equal(v_token, await servicio.DameValorDeParametroAsync());
            Assert.Equal(2, rutasPedidas.Count);

            // Four seconds outlast the 3-second lifetime set in InitializeAsync, so the access
            // token has now expired.
            await Task.Delay(TimeSpan.FromSeconds(4));
            cookies["token_spyapi_refresco"] = "no-es-un-token";
            // With a malformed refresh token the service throws before any call to /auth/token.
            await Assert.ThrowsAnyAsync<ArgumentException>(servicio.DameValorDeParametroAsync);
            Assert.DoesNotContain("/auth/token", rutasPedidas);

            cookies["token_spyapi_refresco"] = v_refresco;
            string v_nuevo = await servicio.DameValorDeParametroAsync();

            // The new token differs because its expiry is at least four seconds later, and only
            // the access cookie is replaced.
            Assert.NotEqual(v_token, v_nuevo);
            Assert.Equal(v_nuevo, cookies["token_spyapi_acceso"]);
            Assert.Equal(v_refresco, cookies["token_spyapi_refresco"]);
            Assert.Equal("/auth/token", rutasPedidas.Last());
            // With expiry checking on, ValidaToken throws on an expired token, so returning
            // normally shows the renewed token is current.
            new ServicioDeTokens().ValidaToken(v_nuevo, true);
            // From here on the renewed token is used as it is, without another renewal.
            Assert.Equal(v_nuevo, await servicio.DameValorDeParametroAsync());
        }
    }
}
