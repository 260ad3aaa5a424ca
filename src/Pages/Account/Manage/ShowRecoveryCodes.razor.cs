/*
 * Code-behind for a dialog that shows recovery codes held in the shared app state. On load it
 * requests the current user. Only when that request succeeds are the codes read from
 * AppStateManager.Value, treated as a sequence of strings, and copied into an array. An error
 * result goes to the server-side validator instead.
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
    public partial class ShowRecoveryCodes
    {
        [Inject]
        private IManageClient ManageClient { get; set; }

        [Inject]
        private IAppStateManager AppStateManager { get; set; }

        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }

        private ServerSideValidator ServerSideValidator { get; set; }
        private string[] RecoveryCode { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var user = await ManageClient.GetUser();
            if (user.Success)
            {
                // With no value in app state, RecoveryCode stays null and nothing is copied.
                if (AppStateManager.Value is not null)
                {
                    this.RecoveryCode = await Task.FromResult((AppStateManager.Value as IEnumerable<string>).ToArray());
                }
            }
            else
            {
                var exception = user.Response as ExceptionResult;
                this.ServerSideValidator.Validate(exception);
            }
        }

        private void Close()
        {
            MudDialog.Close();
        }
    }
}
