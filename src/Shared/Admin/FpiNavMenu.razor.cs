/*
 * Renders a navigation fragment whose content depends on the visitor's sign-in state, using two
 * independent AuthorizeView blocks that each read the cascaded authentication state. The first
 * shows login and register chips only to anonymous visitors and only on the smallest screens,
 * while its Authorized branch renders nothing. The second shows links to the API key and
 * certificate verification pages only to signed-in users and has no anonymous branch. All markup
 * is built by hand in BuildRenderTree, so the integer given to each builder call is the sequence
 * number Blazor uses to match frames between one render and the next.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Taltelor.EnterpriseBlazor.Interfaces;
using MudBlazor.Utilities;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Shared.Admin
{
    public class FpiNavMenu : ComponentBase
    {
        /// <summary>
        /// Each sequence number must stay unique and fixed for its call site, counting on through
        /// nested fragments (the NotAuthorized content uses 3 to 26); reusing or shifting numbers
        /// makes the diff match the wrong frames, so a new element needs fresh numbers.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            builder.OpenComponent<AuthorizeView>(0);
            // The empty fragment gives signed-in users no output from this block; their links come
            // from the second AuthorizeView.
            builder.AddAttribute(1, "Authorized", (Microsoft.AspNetCore.Components.RenderFragment<AuthenticationState>)((context) => (builder2) =>
            {
            }
            ));
            builder.AddAttribute(2, "NotAuthorized", (Microsoft.AspNetCore.Components.RenderFragment<AuthenticationState>)((context) => (builder2) =>
            {
                // MudHidden hides its content at the given breakpoint, so with SmAndUp the
                // shortcut chips show only on extra-small screens.
                builder2.OpenComponent<MudBlazor.MudHidden>(3);
                builder2.AddAttribute(4, "Breakpoint", global::MudBlazor.Breakpoint.SmAndUp);
                builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder3) =>
                {
                    builder3.OpenComponent<MudBlazor.MudGrid>(6);
                    builder3.AddAttribute(7, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder4) =>
                    {
                        builder4.OpenComponent<MudBlazor.MudItem>(8);
                        // On MudBlazor's 12-column grid an xs of 6 gives each of the two items
                        // half the row, so the login and register chips sit side by side.
                        builder4.AddAttribute(9, "xs", 6);
                        builder4.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder5) =>
                        {
                            builder5.OpenComponent<MudBlazor.MudChip<string>>(11);
                            // Giving the chip a Link makes a click navigate to the sign-in route;
                            // its label is read from the resource class rather than written here.
                            builder5.AddAttribute(12, "Href", "/account/login");
                            builder5.AddAttribute(13, "Icon", global::MudBlazor.Icons.Material.Filled.Login);
                            builder5.AddAttribute(14, "Color", global::MudBlazor.Color.Info);
                            builder5.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder6) =>
                            {
                                builder6.AddContent(16, global::Taltelor.FrontendResources.Resource.Login);
                            }
                            ));
                            builder5.CloseComponent();
                        }
                        ));
                        builder4.CloseComponent();
                        // Inserts only whitespace text between the two grid items.
                        builder4.AddMarkupContent(17, "\r\n                ");
                        builder4.OpenComponent<MudBlazor.MudItem>(18);
                        builder4.AddAttribute(19, "xs", 6);
                        builder4.AddAttribute(20, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder5) =>
                        {
                            builder5.OpenComponent<MudBlazor.MudChip<string>>(21);
                            // Same pattern as the login chip, pointing at the registration route
                            // with the success colour.
                            builder5.AddAttribute(22, "Href", "/account/register");
                            builder5.AddAttribute(23, "Icon", global::MudBlazor.Icons.Material.Filled.PersonAdd);
                            builder5.AddAttribute(24, "Color", global::MudBlazor.Color.Success);
                            builder5.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder6) =>
                            {
                                builder6.AddContent(26, global::Taltelor.FrontendResources.Resource.Register);
                            }
                            ));
                            builder5.CloseComponent();
                        }
                        ));
                        builder4.CloseComponent();
                    }
                    ));
                    builder3.CloseComponent();
                }
                ));
                builder2.CloseComponent();
            }
            ));
            builder.CloseComponent();
            builder.AddMarkupContent(27, "\r\n\r\n");
            // With no NotAuthorized fragment, this block renders nothing for anonymous visitors.
            builder.OpenComponent<AuthorizeView>(28);
            builder.AddAttribute(29, "Authorized", (Microsoft.AspNetCore.Components.RenderFragment<AuthenticationState>)((context) => (builder2) =>
            {
                builder2.OpenComponent<MudBlazor.MudNavMenu>(30);
                builder2.AddAttribute(31, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder3) =>
                {
                    builder3.OpenComponent<global::MudBlazor.MudNavLink>(32);
                    // Unlike the chips, these link labels are literal strings, so they do not
                    // change with the resource class.
                    builder3.AddAttribute(33, "Href", "/fpi/apiKeys");
                    builder3.AddAttribute(34, "Icon", global::MudBlazor.Icons.Material.Filled.Key);
                    builder3.AddAttribute(35, "IconColor", global::MudBlazor.Color.Primary);
                    builder3.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder4) =>
                    {
                        builder4.AddContent(37, "Api Keys");
                    }
                    ));
                    builder3.CloseComponent();
                    builder3.AddMarkupContent(38, "\r\n            ");
                    builder3.OpenComponent<global::MudBlazor.MudNavLink>(39);
                    // The certificate verification page is reached through this link, labelled
                    // "Search" with an image-search icon.
                    builder3.AddAttribute(40, "Href", "/search-certificate");
                    builder3.AddAttribute(41, "Icon", global::MudBlazor.Icons.Material.Filled.ImageSearch);
                    builder3.AddAttribute(42, "IconColor", global::MudBlazor.Color.Primary);
                    builder3.AddAttribute(43, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((builder4) =>
                    {
                        builder4.AddContent(44, "Search");
                    }
                    ));
                    builder3.CloseComponent();
                }
                ));
                builder2.CloseComponent();
            }
            ));
            builder.CloseComponent();
        }
    }
}
