using global::System.Net.Http;

using global::Humanizer;

using global::MudBlazor;
