/*
 * Data shared by the portal and its API: Attachments.
 */
namespace Taltelor.Application.Shared.Attachments
{
    public class AttachmentDto
    {
    }
}
