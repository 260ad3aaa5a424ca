/*
 * Renders the customer security settings page. It sets breadcrumbs, loads the current user through
 * ManageClient.GetUser, and only once that user is present shows the ChangePassword component and
 * a button that opens the ResetAuthenticator dialog. A load failure goes to the page-level
 * ServerSideValidator. The loaded user is only checked for null here; none of its fields are read.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUser;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Pages.Account.Manage;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Taltelor.EnterpriseBlazor.Pages.Customer.Settings
{
    [Layout(typeof(Shared.CustomerLayout))]
    [Route("/cs/settings/securitysettings")]
    public class CustomerSecuritySettings : ComponentBase
    {
        [Inject] private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject] private IManageClient ManageClient { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }
        private CurrentUserForEdit UserForEdit { get; set; }
        private Helpers.EditContextServerSideValidator EditContextServerSideValidator { get; set; }

        /// <summary>
        /// On success it stores the loaded user, which lets BuildRenderTree show the security
        /// controls. On failure UserForEdit stays null and the error result goes to the validator.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem> {
                       new BreadcrumbItem(Resource.Home, href: $"/", disabled: false),
                       new BreadcrumbItem("Settings", href: $"/cs/settings", disabled: false),
                       new BreadcrumbItem("Security Setting", href: "#", disabled: true),

            });

            HttpResponseWrapper<object> response = await ManageClient.GetUser();
            if (response.Success)
            {
                var successResult = response.Response as SuccessResult<CurrentUserForEdit>;
                UserForEdit = successResult.Result;
            }
            else
            {
                var errors = response.Response as ExceptionResult;
                ServerSideValidator.Validate(errors);
            }
        }

        public bool IsPasswordFilled { get; set; } = true;
        public bool SubmittedSecurityDetail { get; set; } = false;
        public bool IsEmailFilled { get; set; } = true;
        public bool IsTwoFactorFilled { get; set; } = true;

        public async Task EditPassword()
        {
            IsPasswordFilled = false;
            SubmittedSecurityDetail = false;
        }
        public async Task EditEmail()
        {
            IsEmailFilled = false;
            SubmittedSecurityDetail = false;
        }
        public async Task EditTwoFactor()
        {
            IsTwoFactorFilled = false;
            SubmittedSecurityDetail = false;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The validator is rendered outside the null check, so its reference is captured
            // whether or not the user loaded.
            builder.OpenComponent<ServerSideValidator>(7);
            builder.AddComponentReferenceCapture(8, value => ServerSideValidator = (ServerSideValidator)value);
            builder.CloseComponent();
            // Until GetUser succeeds, only the validator renders.
            if (UserForEdit != null)
            {
                builder.OpenComponent<ChangePassword>(0);
                builder.CloseComponent();
                builder.OpenComponent<MudButton>(1);
                builder.AddAttribute(2, "Variant", Variant.Outlined);
                builder.AddAttribute(3, "Color", Color.Error);
                // Clicking opens ResetAuthenticator as a dialog titled with
                // Resource.Reset_2FA_App. Nothing here waits for its result.
                builder.AddAttribute(4, "OnClick", EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => DialogService.Show<ResetAuthenticator>(Resource.Reset_2FA_App)));
                builder.AddAttribute(5, "ChildContent", (RenderFragment)(b => b.AddContent(6, Resource.Reset_Authenticator_App)));
                builder.CloseComponent();
            }
        }
    }
}
