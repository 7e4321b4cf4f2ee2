// Stand-in for the maker's SpyApi sign-in server, which can't be had: it checks the users in its
// appsettings.json and hands out JWTs signed with the key in its settings. Not the real server.
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

ServidorDeAutenticacion.Crea(args).Run();

public static class ServidorDeAutenticacion
{
    private const string CLAIM_TIPO = "tipo";

    /// <summary>
    /// POST auth/login and POST auth/token; the users, the signing key and the tokens' lifetimes
    /// come from the "Autenticacion" section of the settings.
    /// </summary>
    public static WebApplication Crea(string[] p_args)
    {
        WebApplication v_app = WebApplication.CreateBuilder(p_args).Build();
        IConfigurationSection v_opciones = v_app.Configuration.GetSection("Autenticacion");
        var v_clave = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(v_opciones["ClaveDeFirma"]));
        var v_manejador = new JwtSecurityTokenHandler { MapInboundClaims = false };

        string CreaToken(string p_usuario, string p_tipo, TimeSpan p_duracion) => v_manejador.WriteToken(new JwtSecurityToken(
            claims: new[] { new Claim(JwtRegisteredClaimNames.Sub, p_usuario), new Claim(CLAIM_TIPO, p_tipo) },
            expires: DateTime.UtcNow.Add(p_duracion),
            signingCredentials: new SigningCredentials(v_clave, SecurityAlgorithms.HmacSha256)));

        string CreaTokenDeAcceso(string p_usuario) =>
            CreaToken(p_usuario, "acceso", TimeSpan.FromSeconds(v_opciones.GetValue<int>("SegundosTokenAcceso")));

        v_app.MapPost("/auth/login", (PeticionLogin p_peticion) =>
        {
            string v_password = v_opciones.GetSection("Usuarios")[p_peticion.Usuario ?? string.Empty];
            if (v_password == null || v_password != p_peticion.Password)
                return Results.Unauthorized();

            return Results.Ok(new
            {
                Token = CreaTokenDeAcceso(p_peticion.Usuario),
                TokenDeRefresco = CreaToken(p_peticion.Usuario, "refresco", TimeSpan.FromDays(v_opciones.GetValue<int>("DiasTokenRefresco")))
            });
        });

        v_app.MapPost("/auth/token", (PeticionToken p_peticion) =>
        {
            ClaimsPrincipal v_principal;
            try
            {
                v_principal = v_manejador.ValidateToken(p_peticion.TokenDeRefresco, new TokenValidationParameters
                {
                    IssuerSigningKey = v_clave,
                    ValidateIssuer = false,
                    ValidateAudience = false,
                    ClockSkew = TimeSpan.Zero
                }, out _);
            }
            catch (Exception)
            {
                return Results.Unauthorized();
            }

            if (v_principal.FindFirstValue(CLAIM_TIPO) != "refresco")
                return Results.Unauthorized();

            return Results.Ok(new { Token = CreaTokenDeAcceso(v_principal.FindFirstValue(JwtRegisteredClaimNames.Sub)) });
        });

        return v_app;
    }

    private record PeticionLogin(string Usuario, string Password, string Aplicacion);

    private record PeticionToken(string TokenActual, string TokenDeRefresco);
}
