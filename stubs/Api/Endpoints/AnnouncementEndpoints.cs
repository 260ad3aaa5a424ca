/*
 * Announcements: the staff list them (searched, ordered by Title, StartAt or EndAt, paged), add,
 * edit and delete them; any signed-in user reads the ones published and running today, together
 * with their own unread notifications.
 */
using System.Security.Claims;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Announcement;
using Taltelor.Application.Shared.Common;

namespace Taltelor.Api.Endpoints;

public static class AnnouncementEndpoints
{
    public class AnnouncementInput : CreateOrEditAnnouncementDto { public int Id { get; set; } }

    public static void MapAnnouncementEndpoints(this RouteGroupBuilder api)
    {
        var announcements = api.ApplicationGroup("/Announcement");
        var staff = announcements.MapGroup("").RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin"));
        staff.MapPost("/GetAll", (GetAllRecordInput input, Store store) =>
        {
            lock (store.Lock)
            {
                var rows = store.Announcements.Where(a => MasterDataEndpoints.Matches(input.SearchText, a.Title, a.Description, a.UriLink))
                    .OrderByDescending(a => a.StartAt);
                return MasterDataEndpoints.PageResult(MasterDataEndpoints.Page(rows, input.PageNumber, input.RowsPerPage, input.SortBy), input.SortBy);
            }
        });
        staff.MapGet("/GetForEdit", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var a = store.Announcements.FirstOrDefault(a => a.Id == id);
                return a == null ? ApiError.NotFound("No such announcement.")
                    : Results.Ok(new AnnouncementInput { Id = a.Id, Title = a.Title, Description = a.Description, UriLink = a.UriLink, StartAt = a.StartAt, EndAt = a.EndAt, IsActive = a.IsActive });
            }
        });
        staff.MapPost("/CreateOrEdit", (AnnouncementInput input, Store store) =>
        {
            if (string.IsNullOrWhiteSpace(input.Title))
                return ApiError.Invalid("Title", "Title is required.");
            if (input.StartAt == null)
                return ApiError.Invalid("StartAt", "The start date is required.");
            if (input.EndAt == null)
                return ApiError.Invalid("EndAt", "The end date is required.");
            if (input.EndAt < input.StartAt)
                return ApiError.Invalid("EndAt", "The end date cannot be before the start date.");
            if (!string.IsNullOrWhiteSpace(input.UriLink) && !(Uri.TryCreate(input.UriLink.Trim(), UriKind.Absolute, out var link) && (link.Scheme == "http" || link.Scheme == "https")))
                return ApiError.Invalid("UriLink", "The link must be a full http or https address.");
            lock (store.Lock)
            {
                var announcement = input.Id == 0
                    ? new AnnouncementDto { Id = Store.NextId(store.Announcements.Select(a => a.Id)), CretaedOn = DateTime.Now }
                    : store.Announcements.FirstOrDefault(a => a.Id == input.Id);
                if (announcement == null)
                    return ApiError.NotFound("No such announcement.");
                announcement.Title = input.Title.Trim();
                announcement.Description = input.Description?.Trim();
                announcement.UriLink = input.UriLink?.Trim();
                (announcement.StartAt, announcement.EndAt, announcement.IsActive) = (input.StartAt, input.EndAt, input.IsActive);
                if (input.Id == 0)
                    store.Announcements.Add(announcement);
                return Results.Ok(input.Id == 0 ? $"Announcement \"{announcement.Title}\" is added." : $"Announcement \"{announcement.Title}\" is updated.");
            }
        });
        staff.MapDelete("/Delete", (int id, Store store) =>
        {
            lock (store.Lock)
            {
                var announcement = store.Announcements.FirstOrDefault(a => a.Id == id);
                if (announcement == null)
                    return ApiError.NotFound("No such announcement.");
                store.Announcements.Remove(announcement);
                return Results.Ok($"Announcement \"{announcement.Title}\" is deleted.");
            }
        });
        announcements.MapGet("/GetAllAnnouncementsForRto", (Store store, ClaimsPrincipal user) =>
        {
            lock (store.Lock)
                return Results.Ok(new AnnoucementResponseDto
                {
                    Annoucements = store.Announcements
                        .Where(a => a.IsActive && a.StartAt?.Date <= DateTime.Today && (a.EndAt == null || a.EndAt.Value.Date >= DateTime.Today))
                        .OrderByDescending(a => a.StartAt).ToList(),
                    Notifications = AppNotificationEndpoints.Unread(store, user),
                });
        }).RequireAuthorization();
    }
}
