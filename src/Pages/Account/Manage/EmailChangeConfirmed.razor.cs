/*
 * Renders the page shown after an email address is confirmed, under the account layout. It shows a
 * heading, then a thank-you sentence built from localized resource strings with an inline link.
 * Clicking the link calls RedirectToLogin, which uses the injected NavigationManager to move to
 * the login page.
 */
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Account.Manage
{
    /// <summary>
    /// Both routes render this same component, so either address shows identical content.
    /// </summary>
    [Layout(typeof(Shared.AccountLayout))]
    [Route("/account/manage/EmailChangeConfirmed")]
    [Route("/account/emailConfirmed")]
    public class EmailChangeConfirmed : ComponentBase
    {
        [Parameter] public string ReturnUrl { get; set; } = null!;

        [Inject] private NavigationManager NavigationManager { get; set; } = null!;

        void RedirectToLogin()
        {
            // The path has no leading slash, so NavigationManager resolves it against the app's
            // base URI.
            NavigationManager.NavigateTo("account/login");
        }

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diffing can match frames between
        /// renders; keep them constant rather than computed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h4);
            builder.AddAttribute(2, "GutterBottom", true);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(title =>
            {
                title.AddContent(4, Resource.Email_Confirmed);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(5, "\r\n");

            builder.OpenComponent<MudText>(6);
            builder.AddAttribute(7, "Typo", Typo.body2);
            builder.AddAttribute(8, "Style", "text-align:justify");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(message =>
            {
                message.AddContent(10, Resource.Thank_you_for_confirming_your_email);
                message.AddContent(11, " ");
                message.AddContent(12, Resource.Click);
                message.AddContent(13, " ");
                message.OpenComponent<MudLink>(14);
                // This href does not navigate by itself, so the onclick handler is what performs
                // the redirect.
                message.AddAttribute(15, "Href", "javascript:void(0)");
                // Passing this as the receiver ties the callback to this component, which
                // re-renders after the handler runs.
                message.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RedirectToLogin));
                message.AddAttribute(17, "ChildContent", (RenderFragment)(link =>
                {
                    link.AddContent(18, Resource.here);
                }));
                message.CloseComponent();
                message.AddContent(19, " ");
                message.AddContent(20, Resource.to_login);
                message.AddMarkupContent(21, ".\r\n");
            }));
            builder.CloseComponent();
        }
    }
}
