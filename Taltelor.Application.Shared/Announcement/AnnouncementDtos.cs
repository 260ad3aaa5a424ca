/*
 * Data shared by the portal and its API: Announcement.
 */
using Taltelor.Application.Shared.AppNotification;

namespace Taltelor.Application.Shared.Announcement
{
    /// <summary>
    /// Pairs the announcement list with the notification list in one reply. Both lists are null
    /// until set, so check them before iterating.
    /// </summary>
    public class AnnoucementResponseDto
    {
        public List<AnnouncementDto> Annoucements { get; set; }

        public List<AppNotificationDto> Notifications { get; set; }
    }

    public class AnnouncementDto
    {
        /// <summary>
        /// CretaedOn exists only on this read shape; CreateOrEditAnnouncementDto has no creation
        /// time.
        /// </summary>
        public DateTime CretaedOn { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// StartAt and EndAt are nullable, so an announcement may leave either bound unset.
        /// </summary>
        public DateTime? EndAt { get; set; }

        public int Id { get; set; }

        public bool IsActive { get; set; }

        public DateTime? StartAt { get; set; }

        public string Title { get; set; }

        public string UriLink { get; set; }
    }

    public class CreateOrEditAnnouncementDto
    {
        public int Id { get; set; }

        public string Description { get; set; }

        public DateTime? EndAt { get; set; }

        public bool IsActive { get; set; }

        public DateTime? StartAt { get; set; }

        public string Title { get; set; }

        public string UriLink { get; set; }
    }
}
