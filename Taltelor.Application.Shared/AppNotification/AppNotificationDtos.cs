/*
 * Data shared by the portal and its API: AppNotification.
 */
namespace Taltelor.Application.Shared.AppNotification
{
    public class AppNotificationDto
    {
        public DateTime CreateOn { get; set; }

        public string Data { get; set; }

        public int Id { get; set; }

        public int State { get; set; }
    }
}
