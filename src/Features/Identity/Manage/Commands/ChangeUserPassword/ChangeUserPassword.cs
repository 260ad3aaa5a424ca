/*
 * Requests and replies of the ChangeUserPassword call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.ChangeUserPassword
{
    public class ChangeUserPasswordCommand
    {
        public string CurrentPassword { get; set; }

        public string NewPassword { get; set; }

        public string ConfirmNewPassword { get; set; }
    }
}
