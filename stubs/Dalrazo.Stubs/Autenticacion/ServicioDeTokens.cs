// Stand-in for the maker's Dalrazo.Autenticacion library, which can't be had: checks a JWT on the
// client side. A client holds no signing key, so the signature is not checked here.
using System;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;

namespace Dalrazo.Autenticacion.Servicios
{
    public interface IServicioDeTokens
    {
        void ValidaToken(string p_token, bool p_validaExpiracion);
    }

    public class ServicioDeTokens : IServicioDeTokens
    {
        /// <summary>
        /// Throws on a missing or malformed token, and SecurityTokenExpiredException when it has
        /// expired and p_validaExpiracion is set.
        /// </summary>
        public void ValidaToken(string p_token, bool p_validaExpiracion)
        {
            JwtSecurityToken v_token = new JwtSecurityTokenHandler().ReadJwtToken(p_token);

            if (p_validaExpiracion && v_token.ValidTo < DateTime.UtcNow)
                throw new SecurityTokenExpiredException($"El token expiró el {v_token.ValidTo:u}") { Expires = v_token.ValidTo };
        }
    }
}
