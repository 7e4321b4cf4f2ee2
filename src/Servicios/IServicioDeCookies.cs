/*
 * Writes and reads a cookie value by its key, asynchronously.
 */
using System.Threading.Tasks;

namespace Dalrazo.Blazor.Servicios
{
    public interface IServicioDeCookies
    {
        Task EscribeAsync(string p_clave, string p_valor);
        Task<string> LeeAsync(string p_clave);
    }
}
