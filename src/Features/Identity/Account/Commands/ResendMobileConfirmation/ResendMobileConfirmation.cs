/*
 * Sends a new confirmation code to a mobile number, and the reply of that call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ResendMobileConfirmation
{
    public class ResendMobileConfirmationCommand
    {
    }

    public class ResendMobileConfirmationResponse
    {
    }
}
