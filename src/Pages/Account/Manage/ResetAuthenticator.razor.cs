/*
 * Code-behind for a dialog that resets the user's authenticator app through the manage client. On
 * load it requests the current user and passes any error result to the server-side validator. A
 * successful reset re-authenticates with the auth response the server returns, closes the dialog
 * with an Ok result and shows the returned status message. A failed reset is validated, and a 401
 * status also cancels the dialog.
 */
using Taltelor.EnterpriseBlazor.Interfaces;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Taltelor.FrontendResources;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace Taltelor.EnterpriseBlazor.Pages.Account.Manage
{
    public partial class ResetAuthenticator {

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IManageClient ManageClient { get; set; }

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; }

        [CascadingParameter] 
        private MudDialogInstance MudDialog { get; set; }

        private ServerSideValidator ServerSideValidator { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var response = await ManageClient.GetUser();

            if (!response.Success)
            {
                var exception = response.Response as ExceptionResult;
                this.ServerSideValidator.Validate(exception);
            }
        }

        private async Task ResetAuthenticatorApp()
        {
            var response = await ManageClient.ResetAuthenticator();

            if (response.Success)
            {
                var success = response.Response as SuccessResult<Features.Identity.Manage.Commands.ResetAuthenticator.ResetAuthenticatorResponse>;
                // Re-authentication runs before the dialog closes, so the session already uses the
                // auth response returned by the reset when the caller receives the Ok result.
                await AuthenticationService.ReAuthenticate(success.Result.AuthResponse);
                MudDialog.Close(DialogResult.Ok("success"));
                Snackbar.Add(success.Result.StatusMessage, Severity.Success);
            }
            else
            {
                var exception = response.Response as ExceptionResult;
                this.ServerSideValidator.Validate(exception);
                // A 401 status dismisses the dialog after validation. Any other status leaves the
                // dialog open.
                if (exception is not null) if (exception.Status == 401) MudDialog.Cancel();
            }
        }

        private void Cancel()
        {
            MudDialog.Cancel();
        }
    }
}
