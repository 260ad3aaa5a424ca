/*
 * Confirms a user's email address as soon as the page loads from a confirmation link. It reads
 * userId and code from the query string, sends them to the accounts client as a confirm-email
 * command, and reports the outcome in a snackbar. On success it moves to the email-confirmed page;
 * on failure it shows the server's message, or a fixed expiry message if there is none, and moves
 * to the resend-confirmation page.
 */
using Taltelor.EnterpriseBlazor.Extensions;
using Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ConfirmEmail;
using Taltelor.EnterpriseBlazor.Interfaces.Consumers;
using Taltelor.EnterpriseBlazor.Models;
using Taltelor.EnterpriseBlazor.Shared;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Taltelor.FrontendResources;

namespace Taltelor.EnterpriseBlazor.Pages.Account
{
    [Route("/account/ConfirmEmail")]
    [Layout(typeof(AccountLayout))]
    public partial class ConfirmEmail
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IAccountsClient AccountsClient { get; set; }
        private ServerSideValidator ServerSideValidator { get; set; }

        private ConfirmEmailCommand ConfirmEmailCommand { get; set; } = new();
        private bool isConfirmed = true;

        private string _userId;
        private string _code;
        private string _returnUrl;

        protected override async Task OnInitializedAsync()
        {
             NavigationManager.TryGetQueryString<string>("userId" , out _userId);
             NavigationManager.TryGetQueryString<string>("code", out _code);
             NavigationManager.TryGetQueryString<string>("returnUrl", out _returnUrl);

             ConfirmEmailCommand = new ConfirmEmailCommand()
             {
                 Code = _code,
                 UserId = _userId
             };

             var responseWrapper = await AccountsClient.ConfirmEmail(ConfirmEmailCommand);

             if (responseWrapper.Success)
             {

                 // A successful response is treated as holding a SuccessResult<string>, and its
                 // Result text is shown as the success message.
                 var successResult = responseWrapper.Response as SuccessResult<string>;
                 Snackbar.Add(successResult.Result, Severity.Success);
                 
                 NavigationManager.NavigateTo("account/emailConfirmed");
             }
             else
             {
                 var exceptionResult = responseWrapper.Response as ExceptionResult;
                 // The fallback text covers two cases: a failure whose Response is not an
                 // ExceptionResult, so the as-cast gives null, and an ExceptionResult whose
                 // Message is null.
                 Snackbar.Add(exceptionResult?.Message ?? "Confirmation link has been Expired", Severity.Error);
                 NavigationManager.NavigateTo("/account/resendEmailConfirmation");
             }
        }


        private void ResendConfirmationLink()
        {
            NavigationManager.NavigateTo("account/login");
        }

        
    }
}
