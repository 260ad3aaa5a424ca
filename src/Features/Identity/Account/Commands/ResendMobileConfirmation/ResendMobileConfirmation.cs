/*
 * Requests and replies of the ResendMobileConfirmation call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Account.Commands.ResendMobileConfirmation
{
    public class ResendMobileConfirmationCommand
    {
        public string MobileNumber { get; set; }
    }

    public class ResendMobileConfirmationResponse
    {
        public string Secret { get; set; }
    }
}
