/*
 * Data shared by the portal and its API: Announcement.
 */
namespace Taltelor.Application.Shared.Announcement
{
    public class AnnoucementResponseDto
    {
    }

    public class AnnouncementDto
    {
    }

    public class CreateOrEditAnnouncementDto
    {
    }
}
