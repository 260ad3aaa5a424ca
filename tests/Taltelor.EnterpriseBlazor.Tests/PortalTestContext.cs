/*
 * Renders the portal's pages with the services the program itself registers (AddPortalServices),
 * their HttpClient sent to the stand-in API running in process, and the dialog and popover
 * providers that the layouts hold.
 */
using Bunit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Taltelor.Api.Data;

namespace Taltelor.EnterpriseBlazor.Tests;

public class ApiFactory : WebApplicationFactory<Store>
{
    public Store Store => Services.GetRequiredService<Store>();

    public HttpClient CreateApiClient()
    {
        var client = CreateDefaultClient();
        client.BaseAddress = new Uri(client.BaseAddress!, "api/");
        return client;
    }
}

public abstract class PortalTestContext : BunitContext, IClassFixture<ApiFactory>
{
    protected ApiFactory Api { get; }

    protected PortalTestContext(ApiFactory api)
    {
        Api = api;
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton<IConfiguration>(new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["BaseHubUrl"] = "http://localhost" }).Build());
        Services.AddPortalServices(new Uri("http://localhost/api/"));
        Services.AddScoped(_ => api.CreateApiClient());
        Services.AddTransient<IAuthorizationService, DefaultAuthorizationService>();
        Render<MudPopoverProvider>();
        Dialogs = Render<MudDialogProvider>();
    }

    protected IRenderedComponent<MudDialogProvider> Dialogs { get; }

    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    /// <summary>The messages of every snackbar shown so far.</summary>
    protected IEnumerable<string> Snackbars => Services.GetRequiredService<ISnackbar>().ShownSnackbars.Select(s => s.Message);

    /// <summary>Clicks the first element the selector finds whose text is the given one, once it shows.</summary>
    protected static void Click<T>(IRenderedComponent<T> page, string selector, string text) where T : IComponent =>
        page.WaitForAssertion(() => page.FindAll(selector).First(b => b.TextContent.Trim().Equals(text, StringComparison.OrdinalIgnoreCase)).Click());

    /// <summary>Clicks the button inside the element whose text is the given one.</summary>
    protected static void Button(AngleSharp.Dom.IElement root, string text) =>
        root.QuerySelectorAll("button").First(b => b.TextContent.Trim().Equals(text, StringComparison.OrdinalIgnoreCase)).Click();

    /// <summary>Renders a page without a session, so that the API refuses its calls, once the refusal shows.</summary>
    protected IRenderedComponent<T> Refused<T>() where T : IComponent
    {
        var page = Render<T>();
        page.WaitForAssertion(() => Assert.Contains("Unauthorized", page.Find(".mud-alert").TextContent));
        return page;
    }

    /// <summary>Signs a seeded user in through the login page and hands the token back to the session-storage reads.</summary>
    protected void SignInAs(string email)
    {
        var stored = JSInterop.Invocations["sessionStorage.setItem"].Count;
        var page = Render<Pages.Account.Login>();
        page.FindAll("input")[0].Change(email);
        page.FindAll("input")[1].Change("Passw0rd!");
        page.Find("form").Submit();
        page.WaitForAssertion(() => Assert.True(JSInterop.Invocations["sessionStorage.setItem"].Count > stored));
        var token = JSInterop.Invocations["sessionStorage.setItem"].Select(i => i.Arguments).Last(a => (string)a[0] == Models.TokenType.AccessToken)[1] as string;
        JSInterop.Setup<string>("sessionStorage.getItem", Models.TokenType.AccessToken).SetResult(token.StartsWith('"') ? token : System.Text.Json.JsonSerializer.Serialize(token));
    }

    /// <summary>
    /// Fires an event on the element that the selector finds in the latest render: the landing page
    /// re-renders when its first-render loading ends, which retires the handlers of earlier renders.
    /// </summary>
    protected static void Fire<T>(IRenderedComponent<T> page, string selector, Action<AngleSharp.Dom.IElement> fire)
        where T : Microsoft.AspNetCore.Components.IComponent
    {
        page.WaitForAssertion(() => fire(page.Find(selector)));
    }

    // MudBlazor's services dispose only asynchronously, and xunit disposes test classes synchronously.
    protected override void Dispose(bool disposing)
    {
        if (disposing)
            DisposeAsync().AsTask().GetAwaiter().GetResult();
        else
            base.Dispose(false);
    }
}
