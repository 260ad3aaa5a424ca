/*
 * Sign-in, sign-out and the signed-in user: the login page, the token chain it starts, the menus
 * and the partner's certificate check.
 */
using System.Security.Claims;
using System.Text.Json;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.Account;
using Taltelor.EnterpriseBlazor.Pages.FPI;
using Taltelor.EnterpriseBlazor.Providers;
using Taltelor.EnterpriseBlazor.Shared;

namespace Taltelor.EnterpriseBlazor.Tests;

/// <summary>
/// Tests start anonymous. Each one signs in through SignIn or sets a token in browser storage by
/// hand before it renders.
/// </summary>
public class SignInTests : PortalTestContext
{
    public SignInTests(ApiFactory api) : base(api)
    {
    }

    /// <summary>
    /// Signs in through the login page and hands the stored token back to the browser-storage
    /// reads, as the browser would on the next read.
    /// </summary>
    private string SignIn(string email, bool rememberMe = false)
    {
        // Login's inputs are read by position: email, password, then the remember-me checkbox.
        var page = Render<Login>();
        page.FindAll("input")[0].Change(email);
        page.FindAll("input")[1].Change("Passw0rd!");
        if (rememberMe)
            page.FindAll("input")[2].Change(true);
        page.Find("form").Submit();
        // Remember me sends the tokens to localStorage and otherwise to sessionStorage. The access
        // token is found among that store's setItem calls.
        var store = rememberMe ? "localStorage" : "sessionStorage";
        page.WaitForAssertion(() => Assert.NotEmpty(JSInterop.Invocations[store + ".setItem"]));
        var token = JSInterop.Invocations[store + ".setItem"]
            .Select(i => i.Arguments).First(a => (string)a[0] == TokenType.AccessToken)[1] as string;
        // A quoted, JSON-encoded value is unwrapped so that the returned token is raw. It is
        // serialized again for getItem, as a stored string would be.
        token = token.StartsWith('"') ? JsonSerializer.Deserialize<string>(token) : token;
        JSInterop.Setup<string>(store + ".getItem", TokenType.AccessToken).SetResult(JsonSerializer.Serialize(token));
        return token;
    }

    /// <summary>
    /// There is one row for each seeded role and the route that role must land on.
    /// </summary>
    [Theory]
    [InlineData("admin@portal.test", "/dashboard")]
    [InlineData("validator@portal.test", "/dashboard")]
    [InlineData("company@portal.test", "/cs/dashboard")]
    [InlineData("fpis@portal.test", "/")]
    public void Each_role_lands_on_its_home(string email, string home)
    {
        // Right after sign-in the portal is at its root. The role's home is reached only once the
        // Index page renders and redirects.
        SignIn(email);
        Assert.EndsWith("/", Navigation.Uri);

        Render<Pages.Index>();

        // AbsolutePath drops the test host so that only the route is compared. For the partner
        // role it stays "/".
        Assert.Equal(home, new Uri(Navigation.Uri).AbsolutePath);
    }

    [Fact]
    public void The_menu_shows_the_links_of_the_role()
    {
        SignIn("validator@portal.test");

        // The menu reads the signed-in state through the cascade. The first wait covers the
        // asynchronous load, and the later checks read the same markup.
        var menu = Render<CascadingAuthenticationState>(p => p.AddChildContent<NavMenu>());

        menu.WaitForAssertion(() => Assert.Contains("/admin/applications/approved", menu.Markup));
        Assert.Contains("/admin/applications/certified", menu.Markup);
        Assert.DoesNotContain("/admin/applications/awaiting", menu.Markup);
        Assert.DoesNotContain("Master Data", menu.Markup);
    }

    [Fact]
    public void A_wrong_password_is_refused_with_the_api_message()
    {
        var page = Render<Login>();
        // A wrong password must show the API's message, store nothing in session storage and leave
        // the provider anonymous.
        page.FindAll("input")[0].Change("admin@portal.test");
        page.FindAll("input")[1].Change("wrong");
        page.Find("form").Submit();

        page.WaitForAssertion(() => Assert.Contains("Invalid e-mail or password.", page.Markup));
        Assert.Empty(JSInterop.Invocations["sessionStorage.setItem"]);
        Assert.False(Services.GetRequiredService<AuthStateProvider>().GetAuthenticationStateAsync().Result.User.Identity.IsAuthenticated);
    }

    [Fact]
    public async Task Remember_me_keeps_the_tokens_in_local_storage_and_a_reload_stays_signed_in()
    {
        // With remember me the tokens go only to local storage.
        SignIn("admin@portal.test", rememberMe: true);

        Assert.Empty(JSInterop.Invocations["sessionStorage.setItem"]);
        // A new AuthStateProvider over the same token provider stands for a reload. It must
        // rebuild the role and email claims from the stored token.
        var reloaded = new AuthStateProvider(Services.GetRequiredService<IAccessTokenProvider>(), new HttpClient());
        var user = (await reloaded.GetAuthenticationStateAsync()).User;
        Assert.True(user.IsInRole("Admin"));
        Assert.Equal("admin@portal.test", user.FindFirst(ClaimTypes.Email).Value);
    }

    [Fact]
    public void Sign_out_removes_the_tokens_and_ends_the_session()
    {
        var token = SignIn("company@portal.test");

        // The navigation comes first so that the Logout page runs at its own route. It must then
        // send the user to the root.
        Navigation.NavigateTo("/account/Logout");
        var page = Render<Logout>();

        page.WaitForAssertion(() => Assert.Equal("/", new Uri(Navigation.Uri).AbsolutePath));
        // Sign-out removes the access token from both storages, the API records the token as
        // ended, and the shared HttpClient loses its Authorization header.
        Assert.Contains(JSInterop.Invocations["sessionStorage.removeItem"], i => (string)i.Arguments[0] == TokenType.AccessToken);
        Assert.Contains(JSInterop.Invocations["localStorage.removeItem"], i => (string)i.Arguments[0] == TokenType.AccessToken);
        Assert.Contains(token, Api.Store.EndedSessions);
        Assert.Null(Services.GetRequiredService<HttpClient>().DefaultRequestHeaders.Authorization);
    }

    [Fact]
    public async Task Sign_out_of_an_anonymous_user_does_nothing()
    {
        // With no token, Logout must not touch local storage.
        await Services.GetRequiredService<IAuthenticationService>().Logout();

        Assert.Empty(JSInterop.Invocations["localStorage.removeItem"]);
    }

    [Fact]
    public async Task Redirect_to_logout_ends_a_signed_in_session_and_leaves_an_anonymous_one_alone()
    {
        // The same service instance is used for both phases. While anonymous, RedirectToLogout
        // removes nothing.
        var auth = Services.GetRequiredService<IAuthenticationService>();
        await auth.RedirectToLogout();
        Assert.Empty(JSInterop.Invocations["localStorage.removeItem"]);

        // Once signed in, RedirectToLogout ends the session just as the Logout page does.
        var token = SignIn("company@portal.test");
        await auth.RedirectToLogout();

        Assert.Contains(JSInterop.Invocations["sessionStorage.removeItem"], i => (string)i.Arguments[0] == TokenType.AccessToken);
        Assert.Contains(token, Api.Store.EndedSessions);
        Assert.Null(Services.GetRequiredService<HttpClient>().DefaultRequestHeaders.Authorization);
    }

    [Fact]
    public void A_customer_user_lands_on_the_customer_dashboard()
    {
        // A hand-built token carries the Customer_user role and an expiry one hour ahead, with no
        // login behind it.
        var payload = JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object> { [ClaimTypes.Role] = "Customer_user", ["exp"] = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds() });
        // The token is a fixed first segment, the payload as base64url (padding trimmed, + and /
        // swapped for - and _) and a literal last segment.
        var token = "e30." + Convert.ToBase64String(payload).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".sig";
        // Only the session-storage read is set, so rendering Index must be enough to redirect this
        // role to the customer dashboard.
        JSInterop.Setup<string>("sessionStorage.getItem", TokenType.AccessToken).SetResult(JsonSerializer.Serialize(token));

        Render<Pages.Index>();

        Assert.Equal("/cs/dashboard", new Uri(Navigation.Uri).AbsolutePath);
    }

    [Fact]
    public void The_user_card_shows_the_name_job_title_and_avatar()
    {
        // Each parameter must appear in the card's markup.
        var card = Render<PersonCard>(p => p.Add(c => c.FullName, "Ada Obi").Add(c => c.JobTitle, "Director").Add(c => c.AvatarUri, "/images/ada.png"));

        Assert.Contains("Ada Obi", card.Markup);
        Assert.Contains("Director", card.Markup);
        Assert.Contains("/images/ada.png", card.Markup);
    }

    [Fact]
    public void An_anonymous_visit_to_a_protected_page_goes_to_login()
    {
        // The router of App must send an anonymous visit to this protected route to the login
        // page.
        Navigation.NavigateTo("/search-certificate");

        Render<App>();

        Assert.Equal("/account/login", new Uri(Navigation.Uri).AbsolutePath);
    }

    [Fact]
    public void Token_parsing_reads_roles_and_refuses_expired_or_malformed_tokens()
    {
        // This helper builds tokens in the same format as the customer test, so BuildState can be
        // fed any payload.
        static string Token(object payload) => "e30." + Convert.ToBase64String(JsonSerializer.SerializeToUtf8Bytes(payload)).TrimEnd('=').Replace('+', '-').Replace('/', '_') + ".sig";
        var future = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds();
        var past = DateTimeOffset.UtcNow.AddHours(-1).ToUnixTimeSeconds();

        // A role given as an array must become one role claim for each entry.
        var user = AuthStateProvider.BuildState(Token(new Dictionary<string, object> { [ClaimTypes.Role] = new[] { "Admin", "Approver" }, ["exp"] = future })).User;
        Assert.True(user.IsInRole("Admin") && user.IsInRole("Approver"));
        // An expired token, a malformed string and null must each give an anonymous user rather
        // than an exception.
        Assert.False(AuthStateProvider.BuildState(Token(new Dictionary<string, object> { [ClaimTypes.Role] = "Admin", ["exp"] = past })).User.Identity.IsAuthenticated);
        Assert.False(AuthStateProvider.BuildState("not-a-token").User.Identity.IsAuthenticated);
        Assert.False(AuthStateProvider.BuildState(null).User.Identity.IsAuthenticated);
    }

    /// <summary>
    /// The rows are a known active number, a known expired one and an unknown one, which must show
    /// "Not Exist".
    /// </summary>
    [Theory]
    [InlineData("OBM-2026-0001", "Falcon Offshore Services Ltd")]
    [InlineData("OBM-2024-0007", "Harbor Marine Ltd")]
    [InlineData("NOPE-1", "Not Exist")]
    public void A_partner_checks_a_certificate_number(string number, string expected)
    {
        // The button is found with Single, so the page must hold exactly one Verify button.
        var page = Render<VerifyCertificate>();

        page.Find("input").Change(number);
        page.FindAll("button").Single(b => b.TextContent.Contains("Verify")).Click();

        page.WaitForAssertion(() => Assert.Contains(expected, page.Markup));
    }

    [Fact]
    public void A_partner_check_refuses_an_empty_number()
    {
        var page = Render<VerifyCertificate>();

        // Clicking with the number left empty must show the validator's message instead of calling
        // the check.
        page.FindAll("button").Single(b => b.TextContent.Contains("Verify")).Click();

        page.WaitForAssertion(() => Assert.Contains("Certificate no must not be empty", page.Markup));
    }
}
