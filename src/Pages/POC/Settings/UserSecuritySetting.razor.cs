/*
 * Loads a CurrentUserForEdit for the security settings page and tracks which of three sections
 * (password, email, two-factor) is being edited. OnInitializedAsync sets the breadcrumb trail,
 * then calls ManageClient.GetUser and either keeps the returned user or passes the failure to
 * ServerSideValidator. Each Edit method clears one Filled flag and resets SubmittedSecurityDetail.
 */
using Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUser;
using Taltelor.EnterpriseBlazor.Helpers;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Services;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.POC.Settings
{
    [Route("/user/settings/securitysettings")]
    public partial class UserSecuritySetting
    {
        /// <summary>
        /// Starts true, and EditPassword sets it to false; nothing in this class sets it back to
        /// true.
        /// </summary>
        public bool IsPasswordFilled { get; set; } = true;


        [Inject]
        private IBreadcrumbService BreadcrumbService { get; set; }
        [Inject]
        private IManageClient ManageClient { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }
        private CurrentUserForEdit UserForEdit { get; set; }
        private EditContextServerSideValidator EditContextServerSideValidator { get; set; }
        /// <summary>
        /// Each Edit method sets this to false, so opening any section clears an earlier submitted
        /// state.
        /// </summary>
        public bool SubmittedSecurityDetail { get; set; } = false;
        public bool IsEmailFilled { get; set; } = true;
        public bool IsTwoFactorFilled { get; set; } = true;
        protected override async Task OnInitializedAsync()
        {
            BreadcrumbService.SetBreadcrumbItems(new List<BreadcrumbItem>()
            {
                new BreadcrumbItem("Settings", "/user/settings", false),
                new BreadcrumbItem("Security Setting", "#", true),
            });



            var result = await ManageClient.GetUser();
            if (result.Success)
            {
                // A successful result is expected to carry a SuccessResult<CurrentUserForEdit>;
                // until this line runs, UserForEdit is null.
                var response = result.Response as SuccessResult<CurrentUserForEdit>;
                UserForEdit = response.Result;

            }
            else
            {
                // On failure the ExceptionResult goes to the validator and UserForEdit stays null.
                var response = result.Response as ExceptionResult;
                ServerSideValidator.Validate(response);

            }
        }

        /// <summary>
        /// This method only changes flags and makes no server call; EditEmail and EditTwoFactor do
        /// the same for their own sections.
        /// </summary>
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

    }
}
