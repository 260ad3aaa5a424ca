/*
 * Renders the account area of a header. A signed-in user sees an avatar that opens a dropdown with
 * a profile card built from their claims, a role-dependent Account link and a Logout link.
 * Anonymous visitors see Login and Register buttons instead. All user data comes from the cascaded
 * authentication state that AuthorizeView supplies, and the labels come from the Resource strings.
 */
using System.Security.Claims;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Shared;

public class LoginLinks : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // AuthorizeView needs cascading authentication state from an ancestor in order to pick a
        // fragment.
        __builder.OpenComponent<global::Microsoft.AspNetCore.Components.Authorization.AuthorizeView>(0);
        __builder.AddAttribute(1, "Authorized", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder2) =>
        {
            __builder2.OpenComponent<global::MudBlazor.MudMenu>(2);
            // The menu opens to the left of the avatar, is offset horizontally and is anchored at
            // the avatar's bottom centre.
            __builder2.AddAttribute(5, "Dense", true);
            __builder2.AddAttribute(6, "Class", "ml-4");
            __builder2.AddAttribute(7, "AnchorOrigin", global::MudBlazor.Origin.BottomCenter);
            __builder2.AddAttribute(8, "ActivatorContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::MudBlazor.MudAvatar>(9);
                // If there is no AvatarUri claim, FirstOrDefault yields null, the ?. keeps it
                // null, and ?? substitutes the default avatar image.
                __builder3.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)(a => { a.OpenComponent<global::MudBlazor.MudImage>(0); a.AddAttribute(1, "Src", context.User.Claims.FirstOrDefault(c => c.Type == "AvatarUri")?.Value ?? "/images/default-avatar.jpg"); a.CloseComponent(); }));
                __builder3.CloseComponent();
            }));
            __builder2.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<global::Taltelor.EnterpriseBlazor.Shared.PersonCard>(12);
                // Each value is the first claim of that type. A missing claim passes null to
                // PersonCard.
                __builder3.AddAttribute(13, "FullName", context.User.Claims.FirstOrDefault(c => c.Type == "FullName")?.Value);
                __builder3.AddAttribute(14, "AvatarUri", context.User.Claims.FirstOrDefault(c => c.Type == "AvatarUri")?.Value);
                __builder3.AddAttribute(15, "JobTitle", context.User.Claims.FirstOrDefault(c => c.Type == "JobTitle")?.Value);
                // The email is looked up by the standard ClaimTypes.Email URI, not by a plain name
                // like the claims above.
                __builder3.AddAttribute(16, "Email", context.User.Claims.FirstOrDefault(c => c.Type == ClaimTypes.Email)?.Value);
                __builder3.AddAttribute(17, "Class", "mt-n2");
                __builder3.CloseComponent();
                __builder3.AddMarkupContent(18, "\r\n\r\n                ");
                __builder3.OpenComponent<global::MudBlazor.MudDivider>(19);
                __builder3.AddAttribute(20, "Class", "mb-2");
                __builder3.CloseComponent();
                // Company users get /cs/settings. Otherwise, Super-Admin or Admin users get
                // /account/manage/index. Any other role gets no Account item from this chain.
                if (context.User.IsInRole("Company"))
                {
                    __builder3.OpenComponent<global::MudBlazor.MudListItem<string>>(21);
                    __builder3.AddAttribute(22, "Text", Resource.Account);
                    __builder3.AddAttribute(23, "Icon", global::MudBlazor.Icons.Material.Outlined.Person);
                    __builder3.AddAttribute(24, "Href", "/cs/settings");
                    __builder3.CloseComponent();
                }
                else if (context.User.IsInRole("Super-Admin") || context.User.IsInRole("Admin"))
                {
                    __builder3.OpenComponent<global::MudBlazor.MudListItem<string>>(25);
                    __builder3.AddAttribute(26, "Text", Resource.Account);
                    __builder3.AddAttribute(27, "Icon", global::MudBlazor.Icons.Material.Outlined.Person);
                    __builder3.AddAttribute(28, "Href", "/account/manage/index");
                    __builder3.CloseComponent();
                }
                // This check stands apart from the chain above and runs whatever that chain
                // matched. FPIs users get the same /cs/settings Account item as Company users.
                if (context.User.IsInRole("FPIs"))
                {
                    __builder3.OpenComponent<global::MudBlazor.MudListItem<string>>(29);
                    __builder3.AddAttribute(30, "Text", Resource.Account);
                    __builder3.AddAttribute(31, "Icon", global::MudBlazor.Icons.Material.Outlined.Person);
                    __builder3.AddAttribute(32, "Href", "/cs/settings");
                    __builder3.CloseComponent();
                }
                // Every signed-in user gets Logout as the last menu item, whatever their roles.
                __builder3.OpenComponent<global::MudBlazor.MudListItem<string>>(33);
                __builder3.AddAttribute(34, "Text", Resource.Logout);
                __builder3.AddAttribute(35, "Icon", global::MudBlazor.Icons.Material.Outlined.Login);
                __builder3.AddAttribute(36, "Href", "/account/Logout");
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }
        ));
        __builder.AddAttribute(37, "NotAuthorized", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Authorization.AuthenticationState>)((context) => (__builder2) =>
        {
            // Anonymous visitors get two text buttons, Login and Register. Only the Login button
            // carries the mx-2 horizontal margin.
            __builder2.OpenComponent<global::MudBlazor.MudButton>(38);
            __builder2.AddAttribute(39, "Href", "/account/login");
            __builder2.AddAttribute(40, "Variant", global::MudBlazor.Variant.Text);
            __builder2.AddAttribute(41, "Color", global::MudBlazor.Color.Dark);
            __builder2.AddAttribute(42, "Class", "mx-2");
            __builder2.AddAttribute(43, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.AddContent(44, Resource.Login);
            }));
            __builder2.CloseComponent();
            __builder2.AddMarkupContent(45, "\r\n        ");
            __builder2.OpenComponent<global::MudBlazor.MudButton>(46);
            __builder2.AddAttribute(47, "Href", "/account/register");
            __builder2.AddAttribute(48, "Variant", global::MudBlazor.Variant.Text);
            __builder2.AddAttribute(49, "Color", global::MudBlazor.Color.Dark);
            __builder2.AddAttribute(50, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
            {
                __builder3.AddContent(51, Resource.Register);
            }));
            __builder2.CloseComponent();
        }
        ));
        __builder.CloseComponent();
    }
}
