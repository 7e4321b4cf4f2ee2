// Stand-in for the maker's Dalrazo.Redes library, which can't be had: the HTTP client's settings.
namespace Dalrazo.Redes.Configuraciones
{
    public class OpcionesDeClienteHttp
    {
        /// <summary>
        /// Base address of the host, with a trailing slash.
        /// </summary>
        public string RutaBase { get; set; }
    }
}
