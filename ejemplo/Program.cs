/*
 * Builds the example's interactive Blazor Server host. The library's Modulo is driven through
 * IModulo in two steps: ConfiguraServicios runs before builder.Build(), while services can still
 * be added, and ConfiguraAplicacion runs after it. GET /Api answers with Api:RutaAuth when
 * api=auth, and with Api:RutaBase for any other value or for none.
 */
using Dalrazo.Autenticacion.Servicios;
using Dalrazo.Blazor;
using Dalrazo.Blazor.Configuraciones;
using Dalrazo.Blazor.Servicios;
using Dalrazo.Inyecciones.Configuraciones;
using Dalrazo.Inyecciones.Modelos;
using Dalrazo.Redes.Configuraciones;
using Dalrazo.Redes.Servicios;
using Ejemplo.Componentes;

var builder = WebApplication.CreateBuilder(args);
// Serves the referenced libraries' _content files under `dotnet run` in any environment.
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents();

// The library's module is loaded as its host loads it, through IModulo.
IModulo modulo = new Modulo();
// It gets builder.Services wrapped, so the module registers into the same collection that Build
// turns into the container.
modulo.ConfiguraServicios(new ProveedorDeOpcionesDeInyeccion(builder.Services), builder.Configuration, builder.Environment.EnvironmentName);

// Each section is named after its options type, and a missing section leaves the options at their
// defaults.
builder.Services.Configure<OpcionesDeCookies>(builder.Configuration.GetSection(nameof(OpcionesDeCookies)));
builder.Services.Configure<OpcionesDeClienteHttp>(builder.Configuration.GetSection(nameof(OpcionesDeClienteHttp)));
// This registers a typed client, so the HttpClient factory gives each resolved
// ServicioDePeticionesWeb its HttpClient.
builder.Services.AddHttpClient<IServicioDePeticionesWeb, ServicioDePeticionesWeb>();
builder.Services.AddSingleton<IServicioDeTokens, ServicioDeTokens>();
// Under interactive server rendering a scope lasts for one circuit, so each connection keeps its
// own cookies and authorization state, while the singleton ServicioDeTokens above is shared by
// all.
builder.Services.AddScoped<IServicioDeCookies, ServicioDeCookies>();
builder.Services.AddScoped<IProveedorDeRutasDeApi, ProveedorDeRutasDeApiHosted>();
builder.Services.AddScoped<IServicioDeAutorizacionSpyApi, ServicioDeAutorizacionSpyApiDeCookie>();
builder.Services.AddScoped<ExampleJsInterop>();

var app = builder.Build();

modulo.ConfiguraAplicacion(new ProveedorDeOpcionesDeConfiguracion(), app.Environment);

app.UseAntiforgery();
app.MapStaticAssets();

// The host's API routes, which ProveedorDeRutasDeApiHosted asks for.
app.MapGet("/Api", (string api = null) =>
    api == "auth" ? app.Configuration["Api:RutaAuth"] : app.Configuration["Api:RutaBase"]);

app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode();

app.Run();
