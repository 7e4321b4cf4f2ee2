/*
 * Supplies the base route of the API and of its authentication API, both asynchronously.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace Dalrazo.Blazor.Servicios
{
    public interface IProveedorDeRutasDeApi
    {
        Task<string> DameRutaBaseDeApiAsync();
        Task<string> DameRutaBaseDeApiAuthAsync();
    }
}
