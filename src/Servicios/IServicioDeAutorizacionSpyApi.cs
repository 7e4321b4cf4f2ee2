/*
 * Extends the authorization provider with an asynchronous login that takes a user, a database and
 * a password and returns a bool.
 */
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Dalrazo.Redes.Servicios;

namespace Dalrazo.Blazor.Servicios
{
    public interface IServicioDeAutorizacionSpyApi
        : IProveedorDeAutorizacionSpyApi
    {
        Task<bool> LoginAsync(string p_usuario, string p_baseDeDatos, string p_password);
    }
}
