namespace Dalrazo.Blazor.Componentes
{
    /// <summary>
    /// Tipos de busqueda; Contiene es el primero, y por tanto el de por defecto.
    /// </summary>
    public enum TipoBusqueda
    {
        Contiene,
        EmpiezaPor,
        TerminaEn,
        EsIgualA
    }
}
