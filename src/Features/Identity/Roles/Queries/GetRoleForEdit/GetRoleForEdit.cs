/*
 * Requests and replies of the GetRoleForEdit call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Roles.Queries.GetRoleForEdit
{
    public class GetRoleForEditQuery
    {
    }

    public class GetRolePermissionsForEditQuery
    {
    }
}
