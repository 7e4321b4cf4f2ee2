/*
 * Tests Blazor-layer services against faked transports: a cookie service and a JS module wrapper
 * through bUnit's JS interop mock, a route provider through an HttpClient whose handler records
 * each requested URL, and a module's service registrations. Each test builds its own objects. The
 * JS tests share the context's JSInterop, and their setups must be registered before the code
 * under test calls into JavaScript.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dalrazo.Blazor.Configuraciones;
using Dalrazo.Blazor.Servicios;
using Dalrazo.Inyecciones.Configuraciones;
using Dalrazo.Inyecciones.Modelos;
using Dalrazo.Redes.Configuraciones;
using Dalrazo.Redes.Servicios;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using MudBlazor;

namespace Dalrazo.Blazor.Tests
{
    /// <summary>
    /// Answers each request with what the given function returns, as the server would.
    /// </summary>
    public class ManejadorHttp : HttpMessageHandler
    {
        /// <summary>
        /// Produces every response in place of the network; the cancellation token passed to
        /// SendAsync is ignored.
        /// </summary>
        private readonly Func<HttpRequestMessage, Task<HttpResponseMessage>> respuesta;

        public ManejadorHttp(Func<HttpRequestMessage, Task<HttpResponseMessage>> p_respuesta) => respuesta = p_respuesta;

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage p_peticion, CancellationToken p_cancelacion) => respuesta(p_peticion);
    }

    public class ServiciosTests : BunitContext
    {
        [Fact]
        public async Task ServicioDeCookies_EscribeConLaExpiracionYLeeLoEscrito()
        {
            // The predicate matches any arguments, and SetResult(null) completes the call so the
            // await in EscribeAsync can finish.
            var v_escritura = JSInterop.Setup<object>("WriteCookie.WriteCookie", _ => true);
            v_escritura.SetResult(null);
            var v_servicio = new ServicioDeCookies(JSInterop.JSRuntime, Options.Create(new OpcionesDeCookies { MinutosExpiracion = 30 }));

            await v_servicio.EscribeAsync("clave", "valor");

            var v_argumentos = Assert.Single(v_escritura.Invocations).Arguments;
            Assert.Equal(new object[] { "clave", "valor" }, new[] { v_argumentos[0], v_argumentos[1] });
            // The expiry is the write time plus 30 minutes, measured here slightly later, so the
            // gap falls just under 30; the range allows up to a minute of delay.
            Assert.InRange((DateTime)v_argumentos[2] - DateTime.Now, TimeSpan.FromMinutes(29), TimeSpan.FromMinutes(30));

            // Sets up the read with the value that was written, so this checks the read call's
            // name, key and result rather than real cookie storage.
            JSInterop.Setup<string>("ReadCookie.ReadCookie", "clave").SetResult((string)v_argumentos[1]);
            Assert.Equal("valor", await v_servicio.LeeAsync("clave"));
        }

        [Fact]
        public async Task ProveedorDeRutasDeApiHosted_PideLasRutasAlHost()
        {
            var v_urls = new List<string>();
            var v_cliente = new HttpClient(new ManejadorHttp(p =>
            {
                v_urls.Add(p.RequestUri.ToString());
                // An empty query answers "api/" and any query answers "auth/", so the two provider
                // methods get different results.
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(p.RequestUri.Query == "" ? "api/" : "auth/") });
            }));
            var v_proveedor = new ProveedorDeRutasDeApiHosted(new ServicioDePeticionesWeb(v_cliente),
                Options.Create(new OpcionesDeClienteHttp { RutaBase = "http://127.0.0.1:5000/" }));

            Assert.Equal("api/", await v_proveedor.DameRutaBaseDeApiAsync());
            Assert.Equal("auth/", await v_proveedor.DameRutaBaseDeApiAuthAsync());
            // Both requests append "Api" to RutaBase, and the auth request adds the query
            // api=auth; the order follows the two awaited calls.
            Assert.Equal(new[] { "http://127.0.0.1:5000/Api", "http://127.0.0.1:5000/Api?api=auth" }, v_urls);
        }

        [Fact]
        public void Modulo_RegistraLosServiciosDeMudBlazor()
        {
            var v_servicios = new ServiceCollection();
            IModulo v_modulo = new Modulo();

            // Runs with an empty configuration and the "Development" environment name.
            v_modulo.ConfiguraServicios(new ProveedorDeOpcionesDeInyeccion(v_servicios), new ConfigurationBuilder().Build(), "Development");

            Assert.Contains(v_servicios, s => s.ServiceType == typeof(IDialogService));
            Assert.Contains(v_servicios, s => s.ServiceType == typeof(ISnackbar));
        }

        [Fact]
        public async Task ExampleJsInterop_PromptLlamaAShowPrompt()
        {
            // The module is matched by its import path, and showPrompt only by the argument
            // "¿Nombre?".
            var v_modulo = JSInterop.SetupModule("./_content/Dalrazo.Blazor/exampleJsInterop.js");
            v_modulo.Setup<string>("showPrompt", "¿Nombre?").SetResult("Ana");
            await using var v_interop = new ExampleJsInterop(JSInterop.JSRuntime);

            Assert.Equal("Ana", await v_interop.Prompt("¿Nombre?"));
        }
    }
}
