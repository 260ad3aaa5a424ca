/*
 * Requests and replies of the GetUserAvatar call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Manage.Queries.GetUserAvatar
{
    public class UserAvatarForEdit
    {
        public string AvatarUri { get; set; }

        public bool IsAvatarAdded { get; set; }
    }
}
