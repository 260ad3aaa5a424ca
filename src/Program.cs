/*
 * Starts the portal: the root component, then every service the pages use (ServiceRegistration),
 * with the API address read from wwwroot/appsettings.json.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Taltelor.EnterpriseBlazor;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddPortalServices(new Uri(builder.Configuration["BaseApiUrl"]));

await builder.Build().RunAsync();
