/*
 * Lays out public pages. It sets up the MudBlazor theme, dialog and snackbar providers, then
 * renders a fixed top navbar, the routed page body and a static footer. The navbar's last entry is
 * chosen from the user's roles through AuthorizeView, and its Guidelines item opens a modal dialog
 * through the injected dialog service. On initialisation the component reads the authentication
 * state once and stores the user's claims when the user is signed in.
 */
using System.Security.Claims;
using Blazored.LocalStorage;
using Taltelor.EnterpriseBlazor.Pages;
using Taltelor.EnterpriseBlazor.Providers;
using Taltelor.EnterpriseBlazor.Theme;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared;

/// <summary>
/// Layout component: the routed page is handed in as Body and placed inside MudMainContent.
/// </summary>
public class LandingPageLayout : LayoutComponentBase
{
    /// <summary>
    /// Used only by OpenGuideLineDialog. Dialogs shown through it need the MudDialogProvider that
    /// this layout renders further down.
    /// </summary>
    [Inject] private IDialogService DialogService { get; set; }

    /// <summary>
    /// Created once per layout instance and passed to MudThemeProvider on every render.
    /// </summary>
    private MudTheme _currentTheme = new MudBlazorAdminDashboard();

    /// <summary>
    /// Read once, in GetUserClaims, to get the current authentication state.
    /// </summary>
    [Inject] private AuthStateProvider _authStateProvider { get; set; }
    /// <summary>
    /// Starts empty and is replaced only for an authenticated user, so it is never null.
    /// </summary>
    private IEnumerable<Claim> Claims { get; set; } = Enumerable.Empty<Claim>();

    /// <summary>
    /// Blazor can render once before this awaited call finishes, so Claims may still be empty
    /// during that first render.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetUserClaims();
    }
    
    private async Task GetUserClaims()
    {
        var authState = await _authStateProvider.GetAuthenticationStateAsync();
        var user = authState.User;

        // An unauthenticated user leaves Claims at its empty default instead of receiving the
        // anonymous identity's claims.
        if (user.Identity.IsAuthenticated)
        {
            Claims = user.Claims;
        }
    }

    /// <summary>
    /// Opens the Guidelines component as a full-width modal titled Guidelines, waits until it
    /// closes, then writes the outcome to the browser console.
    /// </summary>
    private async Task OpenGuideLineDialog()
    {
        var dialog = DialogService.Show<Guidelines>("Guidelines",
            new DialogOptions()
            {
                FullWidth = true,
                MaxWidth = MaxWidth.ExtraExtraLarge,
                CloseButton = true
            }
        );
        // The method stays pending until the dialog closes. In MudBlazor, closing through the
        // close button is reported as cancelled.
        var result = await dialog.Result;

        if (!result.Canceled)
        {
            Console.WriteLine("Dialog closed with success");
        }
        else
        {
            Console.WriteLine("Dialog cancelled");
        }    
    }
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The theme, dialog and snackbar providers must be in the tree for themed styling, dialogs
        // and snackbars to appear. They sit outside MudLayout so that layout content does not wrap
        // them.
        __builder.OpenComponent<global::MudBlazor.MudThemeProvider>(0);
        __builder.AddAttribute(1, "Theme", _currentTheme);
        __builder.CloseComponent();
        __builder.OpenComponent<global::MudBlazor.MudPopoverProvider>(45);
        __builder.CloseComponent();
        __builder.AddMarkupContent(2, "\r\n");
        __builder.OpenComponent<global::MudBlazor.MudDialogProvider>(3);
        __builder.CloseComponent();
        __builder.AddMarkupContent(4, "\r\n");
        __builder.OpenComponent<global::MudBlazor.MudSnackbarProvider>(5);
        __builder.CloseComponent();
        __builder.AddMarkupContent(6, "\r\n");
        __builder.OpenComponent<global::MudBlazor.MudLayout>(7);
        __builder.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.OpenElement(9, "nav");
            // The Bootstrap classes keep the menu expanded from the md breakpoint up and pin the
            // navbar to the top of the viewport.
            __builder2.AddAttribute(10, "class", "navbar navbar-expand-md navbar-expand-lg navbar-expand-xl navbar-expand-xxl  header navbar-light bg-white fixed-top");
            __builder2.OpenElement(11, "div");
            __builder2.AddAttribute(12, "class", "container");
            __builder2.AddMarkupContent(13, "<a class=\"navbar-brand\" href=\"/\"><img src=\"/images/logo.png\" alt style=\"max-height:50px\"></a>\r\n\r\n            ");
            // The toggler uses Bootstrap data attributes to collapse the element whose id is
            // navbarSupportedContent. That id must stay in step with the div below, or the mobile
            // menu will not open.
            __builder2.AddMarkupContent(14, "<button class=\"navbar-toggler\" type=\"button\" data-bs-toggle=\"collapse\" data-bs-target=\"#navbarSupportedContent\" aria-controls=\"navbarSupportedContent\" aria-expanded=\"false\" aria-label=\"Toggle navigation\"><span class=\"navbar-toggler-icon\"></span></button>\r\n\r\n            ");
            __builder2.OpenElement(15, "div");
            __builder2.AddAttribute(16, "class", "collapse navbar-collapse auto bg-white");
            __builder2.AddAttribute(17, "id", "navbarSupportedContent");
            __builder2.OpenElement(18, "ul");
            __builder2.AddAttribute(19, "class", "navbar-nav ms-auto mb-2 mb-lg-0 d-flex align-items-lg-center");
            __builder2.OpenElement(20, "li");
            __builder2.OpenElement(21, "a");
            __builder2.AddAttribute(22, "class", "nav-link scrollto");
            // The callback is created with this component as its receiver, so the component
            // re-renders after OpenGuideLineDialog completes.
            __builder2.AddAttribute(23, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
                          OpenGuideLineDialog
            ));
            __builder2.AddContent(24, "Guidelines");
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(25, "\r\n                    ");
            // The in-page fragments #about and #contact scroll only if the current page body
            // contains elements with those ids.
            __builder2.AddMarkupContent(26, "<li><a class=\"nav-link scrollto\" href=\"#about\">About Us</a></li>\r\n                    ");
            __builder2.AddMarkupContent(27, "<li><a class=\"nav-link scrollto\" href=\"#contact\">Contact Us</a></li>\r\n                    ");
            // The FAQ link opens an external page in a new tab.
            __builder2.AddMarkupContent(28, "<li><a class=\"nav-link scrollto\" href=\"https://obmetia.gov.ng/faq\" target=\"_blank\">FAQ</a></li>\r\n                    ");
            // AuthorizeView reads the cascaded authentication state and renders either the
            // Authorized or the NotAuthorized fragment.
            __builder2.OpenComponent<global::Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(29);
            __builder2.AddAttribute(30, "Authorized", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder3) =>
            {
                // The first matching role wins. A user who is both Admin and Company gets
                // /dashboard. An FPIs user gets Logout and Search instead of a dashboard. A
                // signed-in user with none of these roles gets a Dashboard link to the root path.
                if (context.User.IsInRole("Admin") || context.User.IsInRole("Super-Admin") || context.User.IsInRole("Approver") || context.User.IsInRole("Validator"))
                {
                    __builder3.AddMarkupContent(31, "<li><a class=\"getstarted scrollto\" href=\"/dashboard\"><i class=\"fas fa-house\"></i> &nbsp; Dashboard</a></li>");
                }
                else if (context.User.IsInRole("Company"))
                {
                    __builder3.AddMarkupContent(32, "<li><a class=\"getstarted scrollto\" href=\"/cs/dashboard\"><i class=\"fas fa-house\"></i> &nbsp; Dashboard</a></li>");
                }
                else if (context.User.IsInRole("FPIs"))
                {
                    __builder3.AddMarkupContent(33, "<li><a class=\"nav-link scrollto\" href=\"/account/Logout\">Logout</a></li>\r\n                                ");
                    __builder3.AddMarkupContent(34, "<li><a class=\"getstarted scrollto\" href=\"/search-certificate\"><i class=\"fas fa-search\"></i> &nbsp; Search</a></li>");
                }
                else
                {
                    __builder3.AddMarkupContent(35, "<li><a class=\"getstarted scrollto\" href=\"/\"><i class=\"fas fa-house\"></i> &nbsp; Dashboard</a></li>");
                }
            }
            ));
            __builder2.AddAttribute(36, "NotAuthorized", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder3) =>
            {
                // Anonymous visitors see only a Login link.
                __builder3.AddMarkupContent(37, "<li><a class=\"getstarted scrollto\" href=\"/account/login\">Login</a></li>");
            }
            ));
            __builder2.CloseComponent();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.CloseElement();
            __builder2.AddMarkupContent(38, "\r\n\r\n    ");
            // pt-0 removes the top padding of the main content area.
            __builder2.OpenComponent<global::MudBlazor.MudMainContent>(39);
            __builder2.AddAttribute(40, "Class", "pt-0");
            __builder2.AddAttribute(41, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.AddContent(42, 
                 Body
                );
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(43, "\r\n\r\n\r\n    ");
            // The footer is static markup. Its About and Contact links use the same in-page
            // fragments as the navbar, and Terms and Privacy policy are site-relative paths.
            __builder2.AddMarkupContent(44, "<footer class=\"footer dark-mode bg-dark pb-3 pt-sm-3 py-md-4 py-lg-5\"><div class=\"container pb-4 pt-5\"><div class=\"d-md-flex align-items-center justify-content-between pb-1 pb-md-0 mb-4 mb-md-5\"><nav class=\"nav justify-content-center justify-content-md-start pb-sm-2 pb-md-0 mb-4 mb-md-0 ms-md-n3\"><a class=\"nav-link py-1 px-0 mx-3\" href=\"#about\">About</a><a class=\"nav-link py-1 px-0 mx-3\" href=\"#contact\">Contact</a><a class=\"nav-link py-1 px-0 mx-3\" href=\"/terms\">Terms</a></nav>\r\n                <div class=\"d-flex justify-content-center justify-content-md-start me-md-n2\"><a class=\"btn btn-icon btn-sm btn-secondary btn-instagram rounded-circle mx-2\" href=\"#\"><i class=\"fab fa-instagram\"></i></a>\r\n                    <a class=\"btn btn-icon btn-sm btn-secondary btn-facebook rounded-circle mx-2\" href=\"#\"><i class=\"fab fa-facebook\"></i></a>\r\n                    <a class=\"btn btn-icon btn-sm btn-secondary btn-twitter rounded-circle mx-2\" href=\"#\"><i class=\"fab fa-twitter\"></i></a>\r\n                    <a class=\"btn btn-icon btn-sm btn-secondary btn-linkedin rounded-circle mx-2\" href=\"#\"><i class=\"fab fa-linkedin\"></i></a></div></div>\r\n            <div class=\"d-md-flex align-items-center justify-content-between text-center text-md-start\"><div class=\"d-flex order-md-2 justify-content-center justify-content-md-start me-md-n2\"><a class=\"nav-link text-muted fs-sm text-decoration-none mr-5\" href=\"/privacy-policy\">Privacy policy</a></div>\r\n                <p class=\"fs-sm order-md-1 mb-0\"><span class=\"opacity-70\">Copyright © 2023 OBMETIA | All Rights Reserved</span></p></div></div></footer>");
        }));
        __builder.CloseComponent();
    }
}
