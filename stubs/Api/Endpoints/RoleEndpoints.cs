/*
 * Roles and permissions: the staff page the roles (searched by name), and a signed-in user reads
 * the permissions of their own role.
 */
using System.Security.Claims;
using Taltelor.Api.Data;

namespace Taltelor.Api.Endpoints;

public static class RoleEndpoints
{
    public record GetRolesQuery(string SearchText, int PageNumber, int RowsPerPage);
    public record RoleItem(string Name, bool IsStatic, bool IsDefault);

    public static void MapRoleEndpoints(this RouteGroupBuilder api)
    {
        api.MapPost("/permissions/GetPermissions", (ClaimsPrincipal principal, Store store) =>
        {
            lock (store.Lock)
            {
                var user = store.UserOf(principal);
                var role = store.Roles.FirstOrDefault(r => r.Name == user?.Role);
                return Results.Ok(new { role = role?.Name, permissions = role?.Permissions.Select(p => $"Permissions.{p}").ToList() ?? new() });
            }
        }).RequireAuthorization();
        api.MapPost("/Roles/GetRoles", (GetRolesQuery query, Store store) =>
        {
            lock (store.Lock)
            {
                var rows = store.Roles.Where(r => MasterDataEndpoints.Matches(query.SearchText, r.Name)).Select(r => new RoleItem(r.Name, r.IsStatic, r.IsDefault));
                return Results.Ok(new { roles = MasterDataEndpoints.Page(rows, query.PageNumber, query.RowsPerPage, null) });
            }
        }).RequireAuthorization(p => p.RequireRole("Super-Admin", "Admin"));
    }
}
