/*
 * Requests and replies of the ConfirmEmail call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ConfirmEmail
{
    public class ConfirmEmailCommand
    {
        public string UserId { get; set; }

        public string Code { get; set; }
    }
}
