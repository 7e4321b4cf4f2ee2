/*
 * Supplies the Bearer scheme and access token for SpyApi calls, and keeps the access and refresh
 * tokens in browser cookies. LoginAsync posts the credentials to the authorization endpoint and
 * stores both tokens, so it must run before DameValorDeParametroAsync can find a token in the
 * cookies. DameValorDeParametroAsync reads and validates the access token. When validation reports
 * expiry, it validates the refresh token, posts both tokens to the token endpoint and saves the
 * new access token. The authorization base address is fetched from IProveedorDeRutasDeApi on every
 * login or refresh.
 */
using Microsoft.IdentityModel.Tokens;
using Dalrazo.Autenticacion.Servicios;
using Dalrazo.Redes.Servicios;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Dalrazo.Blazor.Servicios
{
    public class ServicioDeAutorizacionSpyApiDeCookie : IServicioDeAutorizacionSpyApi, IProveedorDeAutorizacionSpyApi
    {
        /// <summary>
        /// LoginAsync writes both cookies; a refresh rewrites only the access cookie.
        /// </summary>
        private const string NOMBRE_COOKIE_TOKEN_ACCESO = "token_spyapi_acceso";
        private const string NOMBRE_COOKIE_TOKEN_REFRESCO = "token_spyapi_refresco";

        private readonly IServicioDeCookies servicioDeCookies;
        private readonly IProveedorDeRutasDeApi proveedorDeRutasDeApi;
        private readonly IServicioDeTokens servicioDeTokens;
        private readonly IServicioDePeticionesWeb servicioDePeticionesWeb;

        public ServicioDeAutorizacionSpyApiDeCookie(IServicioDeCookies p_servicioDeCookies,
            IProveedorDeRutasDeApi p_proveedorDeRutasDeApi,
            IServicioDeTokens p_servicioDeTokens,
            IServicioDePeticionesWeb p_servicioDePeticionesWeb)
        {
            servicioDeCookies = p_servicioDeCookies;
            proveedorDeRutasDeApi = p_proveedorDeRutasDeApi;
            servicioDeTokens = p_servicioDeTokens;
            servicioDePeticionesWeb = p_servicioDePeticionesWeb;
        }

        public string DameValorDeEsquema()
        {
            return "Bearer";
        }

        public string DameValorDeParametro()
        {
            // The synchronous form is unsupported because reading the cookie needs an awaited
            // JavaScript call; callers must use DameValorDeParametroAsync.
            throw new NotImplementedException("Usa DameValorDeParametroAsync");
        }

        public Task<string> DameValorDeEsquemaAsync()
        {
            return Task.FromResult(DameValorDeEsquema());
        }

        public async Task<string> DameValorDeParametroAsync()
        {
            string v_token = await servicioDeCookies.LeeAsync(NOMBRE_COOKIE_TOKEN_ACCESO);

            try
            {
                // Only SecurityTokenExpiredException leads to the refresh below; any other
                // validation failure propagates to the caller.
                servicioDeTokens.ValidaToken(v_token, true);
                return v_token;
            }
            catch (SecurityTokenExpiredException)
            {
                // Refresco
                string v_tokenRefresco = await servicioDeCookies.LeeAsync(NOMBRE_COOKIE_TOKEN_REFRESCO);

                // If the refresh token is also invalid, this throws out of the method before the
                // server is contacted.
                servicioDeTokens.ValidaToken(v_tokenRefresco, true);

                string v_urlAuth = await proveedorDeRutasDeApi.DameRutaBaseDeApiAuthAsync();

                // The expired access token is sent along with the refresh token. The returned
                // Token replaces the access cookie, while the refresh cookie keeps its old value.
                RespuestaRefresco v_respuesta = await servicioDePeticionesWeb.EnvioSpyApiJsonAsync<RespuestaRefresco>(HttpMethod.Post,
                    v_urlAuth + "token",
                    new { TokenActual = v_token, TokenDeRefresco = v_tokenRefresco });

                await servicioDeCookies.EscribeAsync(NOMBRE_COOKIE_TOKEN_ACCESO, v_respuesta.Token);

                return v_respuesta.Token;
            }
        }

        public async Task<bool> LoginAsync(string p_usuario, string p_baseDeDatos, string p_password)
        {
            // The route lookup sits outside the try, so its failures propagate instead of becoming
            // false.
            string v_urlAuth = await proveedorDeRutasDeApi.DameRutaBaseDeApiAuthAsync();

            try
            {
                // The user field joins user and database with a slash: user "u1" and database
                // "db1" become "u1/db1".
                RespuestaLogin v_respuesta = await servicioDePeticionesWeb.EnvioSpyApiJsonAsync<RespuestaLogin>(HttpMethod.Post,
                    v_urlAuth + "login",
                    new { Usuario = p_usuario + "/" + p_baseDeDatos, Password = p_password, Aplicacion = "Dalrazo" });

                await servicioDeCookies.EscribeAsync(NOMBRE_COOKIE_TOKEN_ACCESO, v_respuesta.Token);
                await servicioDeCookies.EscribeAsync(NOMBRE_COOKIE_TOKEN_REFRESCO, v_respuesta.TokenDeRefresco);

                return true;
            }
            catch (Exception)
            {
                // Any exception from the request or from either cookie write becomes false, so a
                // rejected login looks the same as a network error.
                return false;
            }


        }

        /// <summary>
        /// Shapes deserialized from the JSON replies of the token and login endpoints.
        /// </summary>
        private class RespuestaRefresco
        {
            public string Token { get; set; }
        }

        private class RespuestaLogin
        {
            public string Token { get; set; }
            public string TokenDeRefresco { get; set; }
        }
    }
}
