/*
 * Requests and replies of the GetUserForEdit call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Users.Queries.GetUserForEdit
{
    /// <summary>
    /// AssignedUserAttachmentItem describes one file attached to a user: a Guid Id, the file's name
    /// and address, and its document type. UserForEdit has no members.
    /// </summary>
    public class AssignedUserAttachmentItem
    {
        public Guid Id { get; set; }

        public string FileName { get; set; }

        public string FileUri { get; set; }

        public string DocumentType { get; set; }
    }

    public class UserForEdit
    {
    }
}
