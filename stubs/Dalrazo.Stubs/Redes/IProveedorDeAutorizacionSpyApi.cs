// Stand-in for the maker's Dalrazo.Redes library, which can't be had: what gives the scheme and
// the parameter of the Authorization header for the SpyApi.
using System.Threading.Tasks;

namespace Dalrazo.Redes.Servicios
{
    public interface IProveedorDeAutorizacionSpyApi
    {
        string DameValorDeEsquema();
        string DameValorDeParametro();
        Task<string> DameValorDeEsquemaAsync();
        Task<string> DameValorDeParametroAsync();
    }
}
