using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace Dalrazo.Blazor
{
    // This class provides an example of how JavaScript functionality can be wrapped
    // in a .NET class for easy consumption. The associated JavaScript module is
    // loaded on demand when first needed.
    //
    // This class can be registered as scoped DI service and then injected into Blazor
    // components for use.
    //
    // De: https://docs.microsoft.com/es-es/aspnet/core/host-and-deploy/blazor/class-libraries?view=aspnetcore-5.0

    public class ExampleJsInterop : IAsyncDisposable
    {
        /// <summary>
        /// Lazy so the module import runs only once, on first use, and every caller awaits that
        /// same task.
        /// </summary>
        private readonly Lazy<Task<IJSObjectReference>> moduleTask;

        public ExampleJsInterop(IJSRuntime jsRuntime)
        {
            moduleTask = new (() => jsRuntime.InvokeAsync<IJSObjectReference>(
                "import", "./_content/Dalrazo.Blazor/exampleJsInterop.js").AsTask());
        }

        public async ValueTask<string> Prompt(string message)
        {
            var module = await moduleTask.Value;
            return await module.InvokeAsync<string>("showPrompt", message);
        }

        public async ValueTask DisposeAsync()
        {
            // Skips disposal when Prompt was never called, so disposing never starts an import
            // only to release it.
            if (moduleTask.IsValueCreated)
            {
                var module = await moduleTask.Value;
                await module.DisposeAsync();
            }
        }
    }
}
