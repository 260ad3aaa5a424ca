/*
 * Data shared by the portal and its API: AppNotification.
 */
namespace Taltelor.Application.Shared.AppNotification
{
    public class AppNotificationDto
    {
    }
}
