/*
 * What the application lifecycle routes share: paging and sorting of GetAllRecordInput, the paged
 * reply shape, reading an uploaded file from a multipart form, the staff roles, the seeding filter
 * on their route groups, and the route that serves stored files back at /files/{id}/{fileName}.
 */
using System.Globalization;
using System.Reflection;
using Taltelor.Api.Data;
using Taltelor.Application.Shared.Common;

namespace Taltelor.Api.Endpoints;

public static class ApplicationSupport
{
    public static readonly string[] StaffRoles = { "Super-Admin", "Admin", "Approver", "Validator" };

    public class Paged<T>
    {
        public int TotalRows { get; set; }
        public List<T> Items { get; set; } = new();
    }

    /// <summary>A route group whose first request seeds the application data.</summary>
    public static RouteGroupBuilder ApplicationGroup(this RouteGroupBuilder api, string prefix)
    {
        var group = api.MapGroup(prefix);
        group.AddEndpointFilter(async (context, next) =>
        {
            context.HttpContext.RequestServices.GetRequiredService<Store>().EnsureApplicationData(context.HttpContext.Request);
            return await next(context);
        });
        return group;
    }

    public static RouteHandlerBuilder Staff(this RouteHandlerBuilder route, params string[] extraRoles) =>
        route.RequireAuthorization(p => p.RequireRole(StaffRoles.Concat(extraRoles)));

    /// <summary>Orders rows by SortBy ("{Field} {Ascending|Descending}", else the given default).</summary>
    public static IEnumerable<T> Sorted<T>(this IEnumerable<T> rows, GetAllRecordInput input, Func<IEnumerable<T>, IOrderedEnumerable<T>> byDefault)
    {
        var parts = (input?.SortBy ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var property = parts.Length > 0 ? typeof(T).GetProperty(parts[0], BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) : null;
        if (property == null) return byDefault(rows);
        var descending = parts.Length > 1 && parts[1].StartsWith("Desc", StringComparison.OrdinalIgnoreCase);
        return descending ? rows.OrderByDescending(r => property.GetValue(r)) : rows.OrderBy(r => property.GetValue(r));
    }

    /// <summary>One page (PageNumber is 1-based) of the rows, with the count of all of them.</summary>
    public static Paged<T> Page<T>(this IEnumerable<T> rows, GetAllRecordInput input)
    {
        var all = rows.ToList();
        var size = input?.RowsPerPage > 0 ? input.RowsPerPage : 50;
        var page = input?.PageNumber > 0 ? input.PageNumber : 1;
        return new Paged<T> { TotalRows = all.Count, Items = all.Skip((page - 1) * size).Take(size).ToList() };
    }

    public static bool Matches(string search, params string[] values) =>
        string.IsNullOrWhiteSpace(search) || values.Any(v => v?.Contains(search.Trim(), StringComparison.OrdinalIgnoreCase) == true);

    /// <summary>The first file of a multipart form, stored; null when the form has none.</summary>
    public static async Task<StoredFile> SaveUpload(this Store store, IFormCollection form)
    {
        var upload = form.Files.FirstOrDefault(f => f.Length > 0);
        if (upload == null) return null;
        using var buffer = new MemoryStream();
        await upload.CopyToAsync(buffer);
        lock (store.Lock)
            return store.SaveFile(upload.FileName, upload.ContentType, buffer.ToArray());
    }

    public static decimal? ParseAmount(string text) =>
        decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var a) ? a
        : decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out a) ? a : null;

    public static void MapStoredFiles(this IEndpointRouteBuilder app)
    {
        app.MapGet("/files/{id}/{fileName}", (string id, string fileName, Store store) =>
        {
            StoredFile file;
            lock (store.Lock)
                store.Files.TryGetValue(id, out file);
            return file == null ? ApiError.NotFound("No such file.") : Results.File(file.Bytes, file.ContentType, file.FileName);
        });
    }
}
