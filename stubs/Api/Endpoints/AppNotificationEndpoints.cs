/*
 * Notifications of the signed-in user (AppNotification/*, AppNotificationClient): the paged and
 * searched list, the unread ones, marking read, deleting, and a company's audit trail (one entry per
 * status change, remark and other step, recorded as it happens).
 */
using System.Security.Claims;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.AppNotification;
using Taltelor.Application.Shared.Common;

namespace Taltelor.Api.Endpoints;

public static class AppNotificationEndpoints
{
    static AppNotificationDto Plain(AppNotificationDto n) => new() { Id = n.Id, State = n.State, Data = n.Data, CreateOn = n.CreateOn };

    static List<UserNotification> Mine(Store store, ClaimsPrincipal user)
    {
        var me = store.UserOf(user);
        return store.AppNotifications.Where(n => n.UserId == me?.Id).ToList();
    }

    /// <summary>The signed-in user's unread notifications, newest first.</summary>
    public static List<AppNotificationDto> Unread(Store store, ClaimsPrincipal user) =>
        Mine(store, user).Where(n => n.State == 0).OrderByDescending(n => n.CreateOn).ThenByDescending(n => n.Id).Select(Plain).ToList();

    public static void MapAppNotificationEndpoints(this RouteGroupBuilder api)
    {
        var notifications = api.ApplicationGroup("/AppNotification").RequireAuthorization();

        notifications.MapPost("/GetAll", (GetAllRecordInput input, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
                return Results.Ok(Mine(store, user).Select(Plain)
                    .Where(n => ApplicationSupport.Matches(input.SearchText, n.Data))
                    .Sorted(input, rows => rows.OrderByDescending(n => n.CreateOn).ThenByDescending(n => n.Id)).Page(input));
        });

        notifications.MapGet("/GetUnReadNotifications", (Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
                return Results.Ok(Unread(store, user));
        });

        notifications.MapGet("/MarkAsRead", (int id, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var notification = Mine(store, user).FirstOrDefault(n => n.Id == id);
                if (notification == null)
                    return ApiError.NotFound("No such notification.");
                notification.State = 1;
                return Results.Ok("Marked as read.");
            }
        });

        notifications.MapGet("/MarkAllAsRead", (bool isCheckAll, Store store, ClaimsPrincipal user) =>
        {
            if (!isCheckAll)
                return Results.Ok("Nothing was marked.");
            lock (store.Lock)
            {
                var unread = Mine(store, user).Where(n => n.State == 0).ToList();
                unread.ForEach(n => n.State = 1);
                return Results.Ok($"{unread.Count} notification(s) marked as read.");
            }
        });

        notifications.MapDelete("/Delete", (int id, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                var notification = Mine(store, user).FirstOrDefault(n => n.Id == id);
                if (notification == null)
                    return ApiError.NotFound("No such notification.");
                store.AppNotifications.Remove(notification);
                return Results.Ok("Notification deleted.");
            }
        });

        // The staff read any company's trail (and the partner institutions, who open the same file); a company its own.
        notifications.MapGet("/GetAuditTrail", (int id, Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
            {
                if (user.IsInRole("Company") && store.CompanyOf(user)?.Id != id)
                    return ApiError.Create(StatusCodes.Status403Forbidden, "This is not your company's trail.");
                return Results.Ok(store.AuditTrail.Where(a => a.CompanyId == id).OrderBy(a => a.CreateOn).ThenBy(a => a.Id).Select(Plain).ToList());
            }
        });
    }
}
