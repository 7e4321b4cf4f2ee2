/*
 * Fills BaseLayout's menu in the constructor with two top-level options, for the table at "/" and
 * for the session page, and a JavaScript group whose one option leads to "/prompt".
 */
using System.Collections.Generic;
using Dalrazo.Blazor.Componentes;
using MudBlazor;

namespace Ejemplo.Componentes
{
    /// <summary>
    /// The library's BaseLayout with this example's menu.
    /// </summary>
    public class Layout : BaseLayout
    {
        public Layout()
        {
            // Elementos is filled by a collection initializer, which calls Add on the list the
            // Grupo already holds, so that list must exist as soon as the Grupo is created.
            OpcionesDeMenu = new List<Menu.Elemento>
            {
                new Menu.Opcion { Titulo = "Tabla", Href = "/", Icono = Icons.Material.Filled.TableChart },
                new Menu.Opcion { Titulo = "Sesión", Href = "/sesion", Icono = Icons.Material.Filled.Login },
                new Menu.Grupo
                {
                    Titulo = "JavaScript", Icono = Icons.Material.Filled.Code,
                    Elementos = { new Menu.Opcion { Titulo = "Prompt", Href = "/prompt", Icono = Icons.Material.Filled.QuestionAnswer } }
                },
            };
        }
    }
}
