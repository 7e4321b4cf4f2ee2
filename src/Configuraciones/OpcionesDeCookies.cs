/*
 * Cookie settings: the number of minutes a written cookie lasts.
 */
namespace Dalrazo.Blazor.Configuraciones
{
    public class OpcionesDeCookies
    {
        public int MinutosExpiracion { get; set; }
    }
}
