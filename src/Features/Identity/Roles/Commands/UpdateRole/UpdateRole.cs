/*
 * Requests and replies of the UpdateRole call.
 */
namespace Taltelor.EnterpriseBlazor.Features.Identity.Roles.Commands.UpdateRole
{
    public class UpdateRoleCommand
    {
    }
}
