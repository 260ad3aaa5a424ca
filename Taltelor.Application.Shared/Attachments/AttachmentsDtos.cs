/*
 * Data shared by the portal and its API: Attachments.
 */
namespace Taltelor.Application.Shared.Attachments
{
    public class AttachmentDto
    {
        public string DocumentType { get; set; }

        public string FileUri { get; set; }

        public int Id { get; set; }

        public bool IsVerified { get; set; }
    }
}
