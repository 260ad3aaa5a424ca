/*
 * Requests and replies of the GetPermissions call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Permissions.Queries.GetPermissions
{
    public class GetPermissionsQuery
    {
    }

    public class PermissionsResponse
    {
    }
}
