/*
 * Requests and replies of the UpdateUserAvatar call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Manage.Commands.UpdateUserAvatar
{
    public class UpdateUserAvatarCommand
    {
        public string AvatarUri { get; set; }

        public bool IsAvatarAdded { get; set; }
    }
}
