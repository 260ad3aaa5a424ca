/*
 * Requests and replies of the GetUserForEdit call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Users.Queries.GetUserForEdit
{
    public class AssignedUserAttachmentItem
    {
    }

    public class UserForEdit
    {
    }
}
