/*
 * Requests and replies of the GetRoles call.
 */
using Taltelor.EnterpriseBlazor.Models;

namespace Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoles
{
    /// <summary>
    /// GetRolesQuery asks for one page of roles matching SearchText, and RolesResponse returns that
    /// page as a PagedList of RoleItem rows. The PagedList also carries TotalRows, which a pager
    /// needs.
    /// </summary>
    public class GetRolesQuery
    {
        public string SearchText { get; set; }

        public int PageNumber { get; set; }

        public int RowsPerPage { get; set; }
    }

    public class RoleItem
    {
        public string Name { get; set; }

        public bool IsStatic { get; set; }

        public bool IsDefault { get; set; }
    }

    public class RolesResponse
    {
        public PagedList<RoleItem> Roles { get; set; }
    }
}
