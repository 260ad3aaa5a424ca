/*
 * Confirms a user's e-mail address with the code sent to it.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ConfirmEmail
{
    public class ConfirmEmailCommand
    {
    }
}
