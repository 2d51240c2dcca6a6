using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace LogSearchClient
{
    public class Program
    {
        /// <summary>
        /// Base URL of the log search server, ending in "/"; from the setting HostUrl in
        /// wwwroot/appsettings.json.
        /// </summary>
        public static string hostUrl = string.Empty;

        public static async Task Main(string[] args)
        {
            var builder = WebAssemblyHostBuilder.CreateDefault(args);
            hostUrl = builder.Configuration["HostUrl"]!;

            builder.RootComponents.Add<App>("#app");
            builder.RootComponents.Add<HeadOutlet>("head::after");
            builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(hostUrl) });

            await builder.Build().RunAsync();
        }
    }
}
